/// <summary>
/// Strings of SimpleStreamParser
/// </summary>
public static partial class CryptoHelper
{
	public const string MYVIDEO_TITLE_FIND_REGEX = "";
	public const string MYVIDEO_REQUEST_HTTP_ID_FIND_REGEX = "";
	public const string MYVIDEO_FIND_LOCATION_URL = "";
	public const string MYVIDEO_FILEHEAD_FIND_REGEX = "";
	public const string MYVIDEO_QUALITY_FIND_REGEX = "";
	public const string MYVIDEO_REPLACE_QUALITY_KEYWORD = "";
	public const string MYVIDEO_REPLACE_MP4_KEYWORD = "";
}
