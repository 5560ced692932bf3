/// <summary>
/// Strings of VideomailSite
/// </summary>
public static partial class CryptoHelper
{
	public const string VideomailLoginFormPattern = "";
	public const string VideomailLoginPageUrl = "";
	public const string VideomailObjectIdPattern = "";
	public const string VideomailUserAgent = "";
	public const string VideomailAccept = "";
	public const string VideomailPrivateMarker = "";
	public const string VideomailAccessDeniedMarker = "";
	public const string VideomailTitlePattern = "";
	public const string VideomailTitlePatternAlt = "";
	public const string VideomailUntitledMarker = "";
	public const string VideomailUntitledTitle = "";
	public const string VideomailTitlePatternFallback = "";
	public const string VideomailMetaUrlFormat = "";
	public const string VideomailUrlHashPattern = "";
	public const string VideomailExternalIdPattern = "";
	public const string VideomailImagePattern = "";
	public const string VideomailOwnerPattern = "";
	public const string VideomailSignPattern = "";
	public const string VideomailSdLinkPart1 = "";
	public const string VideomailSdLinkPart2 = "";
	public const string VideomailSdLinkPart3 = "";
	public const string VideomailSdLinkPart4 = "";
	public const string VideomailHdMarker = "";
	public const string VideomailHdLinkPart1 = "";
	public const string VideomailHdLinkPart2 = "";
	public const string VideomailHdLinkPart3 = "";
	public const string VideomailHdLinkPart4 = "";
	public const string VideomailExternalMetaUrlFormat = "";
	public const string VideomailExternalImagePattern = "";
	public const string VideomailExternalLinkPattern = "";
	public const string VideomailRtmpIdPattern = "";
	public const string VideomailRtmpImagePattern = "";
	public const string VideomailRtmpDurationPattern = "";
	public const string VideomailRtmpInfoUrlPrefix = "";
	public const string VideomailRtmpServerPattern = "";
	public const string VideomailRtmpStreamPattern = "";
	public const string VideomailLoginFieldPattern = "";
	public const string VideomailLoginFieldPrefix = "";
	public const string VideomailLoginFieldSuffix = "";
	public const string VideomailPasswordFieldPattern = "";
	public const string VideomailPasswordFieldPrefix = "";
	public const string VideomailPasswordFieldSuffix = "";
	public const string VideomailFormActionPattern = "";
	public const string VideomailFormFieldPattern = "";
	public const string VideomailFormValueSeparator = "";
	public const string VideomailFormFieldSeparator = "";
	public const string VideomailFormPostSuffix = "";
	public const string VideomailPostUserAgent = "";
	public const string VideomailPostAccept = "";
	public const string VideomailPostMethod = "";
	public const string VideomailPostContentType = "";
	public const string VideomailLoginFailedMarker = "";
}
