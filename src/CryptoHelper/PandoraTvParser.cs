/// <summary>
/// Strings of PandoraTvParser
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// Each quality check looks for the number between slashes, so "/480/" matches neither "/4800/"
	/// nor "/480p/".
	/// </summary>
	public const string PANDORA_CHECK_QUALITY_480 = "/480/";
	public const string PANDORA_REPLACE_HQ_KEYWORD = "480";
	public const string PANDORA_CHECK_QUALITY_360 = "/360/";
	public const string PANDORA_REPLACE_SQ_KEYWORD = "360";
	public const string PANDORA_CHECK_QUALITY_960 = "/960/";
	public const string PANDORA_REPLACE_FQ_KEYWORD = "960";
	/// <summary>
	/// There is no check constant for 720; this default keyword is its only entry.
	/// </summary>
	public const string PANDORA_DEFAULT_QUALITY_KEYWORD = "720";
	public const string PANDORA_CHECK_HOST_KEYWORD = "//flvs.";
	/// <summary>
	/// Each _SAME_ and _OTHER_ pair finds the same text and differs only in the replacement, org
	/// versus trans.
	/// </summary>
	public const string PANDORA_HOST_SAME_FIND = "/flv2pan/";
	public const string PANDORA_HOST_SAME_REPLACE = "/flv2pan/org/";
	public const string PANDORA_HOST_OTHER_FIND = "/flv2pan/";
	public const string PANDORA_HOST_OTHER_REPLACE = "/flv2pan/trans/";
	public const string PANDORA_PATH_SAME_FIND = "/flvs/flv2pan/";
	public const string PANDORA_PATH_SAME_REPLACE = "/flvs/org/";
	public const string PANDORA_PATH_OTHER_FIND = "/flvs/flv2pan/";
	public const string PANDORA_PATH_OTHER_REPLACE = "/flvs/trans/";
	public const string PANDORA_QUALITY_PREFIX = "/";
	public const string PANDORA_QUALITY_SUFFIX = "/";
	public const string PANDORA_NEW_QUALITY_PREFIX = "/";
	/// <summary>
	/// With these two strings, quality 480 reads "/480p/", while the old prefix and suffix give
	/// "/480/".
	/// </summary>
	public const string PANDORA_NEW_QUALITY_SUFFIX = "p/";
	/// <summary>
	/// Group 1 is one brace-delimited object and cannot contain "}", so a nested object ends the
	/// capture early.
	/// </summary>
	public const string PANDORA_QUALITY_BTN_DATA_SELECT = "\"qualityBtn\":(\\{[^}]*\\})";
	public const string PANDORA_SECRET_1 = "http://www.pandora.tv/external/getVideoInfo.ptv?";
	public const string PANDORA_SECRET_2 = "&";
	public const string PANDORA_SECRET_3 = "&format=js";
	/// <summary>
	/// The quotes are inside the group, so "title":"Abc" captures "Abc" with both quote characters
	/// kept, as a JSON string literal; the flvUrl pattern below does the same.
	/// </summary>
	public const string PANDORA_TITLE_FIND_REGEX = "\"title\":(\"[^\"]*\")";
	public const string PANDORA_DATAURL_FIND_REGEX = "\"flvUrl\":(\"[^\"]*\")";
	public const string PANDORA_REPLACE_HTTPHOST = "/";
	/// <summary>
	/// The host text flvr is replaced by flvs.
	/// </summary>
	public const string PANDORA_HOST_FIND = "flvr";
	public const string PANDORA_HOST_REPLACE = "flvs";
	public const string PANDORA_REPLACE_EXCEPT_QUALITY_KEYWORD = ".flv";
	public const string PANDORA_FIND_VIDEOHASH = "prgid=";
	public const string PANDORA_FIND_VIEWKEY = "ch_userid=";
}
