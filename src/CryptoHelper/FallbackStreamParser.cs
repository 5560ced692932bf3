/// <summary>
/// Strings of FallbackStreamParser
/// </summary>
public static partial class CryptoHelper
{
	public const string FALLBACK_TITLE_BLOCK_REGEX = "";
	public const string FALLBACK_TITLE_FIND_REGEX = "";
	public const string FALLBACK_TYPE_1 = "";
	public const string FALLBACK_LINK_PREFIX_1 = "";
	public const string FALLBACK_TYPE_2 = "";
	public const string FALLBACK_LINK_PREFIX_2 = "";
	public const string FALLBACK_TYPE_3 = "";
	public const string FALLBACK_LINK_PREFIX_3 = "";
	public const string FALLBACK_STREAM_BLOCK_REGEX = "";
	public const string FALLBACK_STREAM_ID_REGEX = "";
	public const string FALLBACK_STREAM_REQUEST_URL = "";
	public const string FALLBACK_STREAM_REMOVE_1 = "";
	public const string FALLBACK_STREAM_REMOVE_2 = "";
	public const string FALLBACK_ID_FIND_REGEX = "";
	public const string FALLBACK_TYPE_FIND_REGEX = "";
}
