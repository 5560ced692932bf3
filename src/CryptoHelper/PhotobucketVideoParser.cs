/// <summary>
/// Strings of PhotobucketVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string apc = "<meta name=\"title\" content=\"";
	public const string apd = "\"";
	public const string ape = "<meta property=\"og:title\" content=\"";
	public const string apf = "\"";
	public const string apg = "\"description\":\"";
	public const string aph = "\"";
	public const string apa = "<link rel=\"video_src\" href=\"http://static.photobucket.com/player.swf?file=";
	public const string apb = "\"";
}
