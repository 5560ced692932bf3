/// <summary>
/// Strings of HashedTokenParser
/// </summary>
public static partial class CryptoHelper
{
	public const string USER_AGENT = "";
	public const string REDTUBE_TITLE_FIND_REGEX = "";
	public const string REDTUBE_REPLACE_NEW_LINE = "";
	public const string REDTUBE_ID_FIND_REGEX = "";
	public const string REDTUBE_REPLACE_APIID = "";
	public const string REDTUBE_JSON_API_URL = "";
	public const string REDTUBE_REPLACE_API_JSON = "";
	public const string REDTUBE_VIDEOURL_FIND_REGEX = "";
	public const string REDTUBE_NEW_USER_AGENT = "";
	public const string REDTUBE_HASH_SEPARATOR = "";
}
