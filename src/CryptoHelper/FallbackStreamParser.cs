/// <summary>
/// Strings of FallbackStreamParser
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// Without RegexOptions.Singleline the "." in (.*?) stops at line breaks, so a title block
	/// spread over lines does not match. The lazy group ends at the first closing tag.
	/// </summary>
	public const string FALLBACK_TITLE_BLOCK_REGEX = "<div class=\"video_title\">(.*?)</div>";
	public const string FALLBACK_TITLE_FIND_REGEX = "<h1>(.*?)</h1>";
	public const string FALLBACK_TYPE_1 = "youtube";
	public const string FALLBACK_LINK_PREFIX_1 = "https://www.youtube.com/watch?v=";
	public const string FALLBACK_TYPE_2 = "dailymotion";
	public const string FALLBACK_LINK_PREFIX_2 = "http://www.dailymotion.com/video/";
	public const string FALLBACK_TYPE_3 = "vimeo";
	public const string FALLBACK_LINK_PREFIX_3 = "https://vimeo.com/";
	public const string FALLBACK_STREAM_BLOCK_REGEX = "<object id=\"kplayer\"(.*?)</object>";
	/// <summary>
	/// \w+ takes only letters, digits and underscores, so "sig=ab12&amp;x=1" yields "ab12".
	/// </summary>
	public const string FALLBACK_STREAM_ID_REGEX = "sig=(\\w+)";
	public const string FALLBACK_STREAM_REQUEST_URL = "http://api.kewego.co.uk/video/getStream/?format=normal&sig=";
	/// <summary>
	/// These two strings are the opening and closing wrappers of a CDATA section.
	/// </summary>
	public const string FALLBACK_STREAM_REMOVE_1 = "<![CDATA[";
	public const string FALLBACK_STREAM_REMOVE_2 = "]]>";
	public const string FALLBACK_ID_FIND_REGEX = "<meta name=\"kewego:video_id\" content=\"([^\"]+)\"";
	public const string FALLBACK_TYPE_FIND_REGEX = "<meta name=\"kewego:source\" content=\"([^\"]+)\"";
}
