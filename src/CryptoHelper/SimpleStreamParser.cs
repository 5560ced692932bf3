/// <summary>
/// Strings of SimpleStreamParser
/// </summary>
public static partial class CryptoHelper
{
	public const string MYVIDEO_TITLE_FIND_REGEX = "<meta property=\"og:title\" content=\"([^\"]*)\"";
	public const string MYVIDEO_REQUEST_HTTP_ID_FIND_REGEX = "request_id=(\\w+)";
	public const string MYVIDEO_FIND_LOCATION_URL = "http://www.myvideo.de/dynamic/get_player_video_xml.php?request_id=";
	public const string MYVIDEO_FILEHEAD_FIND_REGEX = "<filehead>(.*?)</filehead>";
	/// <summary>
	/// \w+ takes a quality name of letters, digits and underscores.
	/// </summary>
	public const string MYVIDEO_QUALITY_FIND_REGEX = "<quality name=\"(\\w+)\"";
	/// <summary>
	/// The square brackets are part of the text. A plain string replace needs no escaping, but as a
	/// regex the brackets would form a character class.
	/// </summary>
	public const string MYVIDEO_REPLACE_QUALITY_KEYWORD = "[quality]";
	public const string MYVIDEO_REPLACE_MP4_KEYWORD = "mp4:";
}
