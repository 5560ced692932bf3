/// <summary>
/// Strings of ScrapedVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string aek = "<h1 class=\"videoTitle\">";
	public const string ael = "</h1>";
	public const string aem = "<li class=\"duration\">";
	public const string aen = "</li>";
	public const string aeo = "Runtime: ";
	public const string aep = "<meta name=\"description\" content=\"";
	public const string aeq = "\"";
	public const string aer = "videoId: \"";
	public const string aes = "\"";
	public const string aet = "mediaHost: \"";
	public const string aeu = "\"";
	public const string aev = "/flv/";
}
