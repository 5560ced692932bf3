/// <summary>
/// Strings of VimeoSite
/// </summary>
public static partial class CryptoHelper
{
	public const string rexVimeo_ClipCheck = "";
	public const string rexVimeo_ClipId = "";
	public const string rexVimeo_ClipCheckAlt = "";
	public const string rexVimeo_ClipIdAlt = "";
	public const string rexVimeo_FileName = "";
	public const string rexVimeo_Signature = "";
	public const string rexVimeo_Timestamp = "";
	public const string vimeo_PlayUrlFormat = "";
	public const string vimeo_UserAgent = "";
	public const string vimeo_Accept = "";
	public const string vimeo_AcceptLanguage = "";
	public const string vimeo_AcceptEncoding = "";
	public const string vimeo_DownloadUserAgent = "";
	public const string vimeo_DownloadAccept = "";
	public const string vimeo_HdPlayUrlFormat = "";
	public const string vimeo_HdUserAgent = "";
	public const string vimeo_HdAccept = "";
	public const string vimeo_HdAcceptLanguage = "";
	public const string vimeo_HdAcceptEncoding = "";
	public const string vimeo_HdDownloadUserAgent = "";
	public const string vimeo_HdDownloadAccept = "";
}
