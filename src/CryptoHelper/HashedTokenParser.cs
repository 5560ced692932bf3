/// <summary>
/// Strings of HashedTokenParser
/// </summary>
public static partial class CryptoHelper
{
	public const string USER_AGENT = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:24.0) Gecko/20100101 Firefox/24.0";
	public const string REDTUBE_TITLE_FIND_REGEX = "<h1 class=\"videoTitle\">(.*?)</h1>";
	public const string REDTUBE_REPLACE_NEW_LINE = "\n";
	/// <summary>
	/// Group 1 is the run of digits right after the domain and slash, so a path "/12345?x" gives
	/// "12345".
	/// </summary>
	public const string REDTUBE_ID_FIND_REGEX = "redtube\\.com/(\\d+)";
	public const string REDTUBE_REPLACE_APIID = "rt-player-9f3c";
	public const string REDTUBE_JSON_API_URL = "https://www.redtube.com/api/player?id=";
	public const string REDTUBE_REPLACE_API_JSON = "&token=";
	/// <summary>
	/// \s* allows whitespace after the colon, and group 1 is the quoted value without its quotes.
	/// </summary>
	public const string REDTUBE_VIDEOURL_FIND_REGEX = "\"video_url\":\\s*\"([^\"]+)\"";
	public const string REDTUBE_NEW_USER_AGENT = "Mozilla/5.0 (iPad; CPU OS 7_0 like Mac OS X) AppleWebKit/537.51.1 (KHTML, like Gecko) Version/7.0 Mobile/11A465 Safari/9537.53";
	public const string REDTUBE_HASH_SEPARATOR = "-";
}
