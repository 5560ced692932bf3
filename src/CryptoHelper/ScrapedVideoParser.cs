/// <summary>
/// Strings of ScrapedVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string aek = "";
	public const string ael = "";
	public const string aem = "";
	public const string aen = "";
	public const string aeo = "";
	public const string aep = "";
	public const string aeq = "";
	public const string aer = "";
	public const string aes = "";
	public const string aet = "";
	public const string aeu = "";
	public const string aev = "";
}
