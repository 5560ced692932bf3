/// <summary>
/// Strings of PandoraTvParser
/// </summary>
public static partial class CryptoHelper
{
	public const string PANDORA_CHECK_QUALITY_480 = "";
	public const string PANDORA_REPLACE_HQ_KEYWORD = "";
	public const string PANDORA_CHECK_QUALITY_360 = "";
	public const string PANDORA_REPLACE_SQ_KEYWORD = "";
	public const string PANDORA_CHECK_QUALITY_960 = "";
	public const string PANDORA_REPLACE_FQ_KEYWORD = "";
	public const string PANDORA_DEFAULT_QUALITY_KEYWORD = "";
	public const string PANDORA_CHECK_HOST_KEYWORD = "";
	public const string PANDORA_HOST_SAME_FIND = "";
	public const string PANDORA_HOST_SAME_REPLACE = "";
	public const string PANDORA_HOST_OTHER_FIND = "";
	public const string PANDORA_HOST_OTHER_REPLACE = "";
	public const string PANDORA_PATH_SAME_FIND = "";
	public const string PANDORA_PATH_SAME_REPLACE = "";
	public const string PANDORA_PATH_OTHER_FIND = "";
	public const string PANDORA_PATH_OTHER_REPLACE = "";
	public const string PANDORA_QUALITY_PREFIX = "";
	public const string PANDORA_QUALITY_SUFFIX = "";
	public const string PANDORA_NEW_QUALITY_PREFIX = "";
	public const string PANDORA_NEW_QUALITY_SUFFIX = "";
	public const string PANDORA_QUALITY_BTN_DATA_SELECT = "";
	public const string PANDORA_SECRET_1 = "";
	public const string PANDORA_SECRET_2 = "";
	public const string PANDORA_SECRET_3 = "";
	public const string PANDORA_TITLE_FIND_REGEX = "";
	public const string PANDORA_DATAURL_FIND_REGEX = "";
	public const string PANDORA_REPLACE_HTTPHOST = "";
	public const string PANDORA_HOST_FIND = "";
	public const string PANDORA_HOST_REPLACE = "";
	public const string PANDORA_REPLACE_EXCEPT_QUALITY_KEYWORD = "";
	public const string PANDORA_FIND_VIDEOHASH = "";
	public const string PANDORA_FIND_VIEWKEY = "";
}
