/// <summary>
/// Strings of VideoHostSite
/// </summary>
public static partial class CryptoHelper
{
	public const string VideoHostQualityLinkFormat = "";
	public const string VideoHostVideoContentType = "";
	public const string VideoHostMobileLinkPattern = "";
	public const string VideoHostDesktopHostPart = "";
	public const string VideoHostMobileHostPart = "";
	public const string VideoHostMobileUserAgent = "";
	public const string VideoHostMobileAccept = "";
	public const string VideoHostUserAgent = "";
	public const string VideoHostAccept = "";
	public const string VideoHostQualitySuffix1 = "";
	public const string VideoHostQualitySuffix2 = "";
	public const string VideoHostQualitySuffix3 = "";
	public const string VideoHostQualitySuffix4 = "";
	public const string VideoHostQualitySuffix5 = "";
	public const string VideoHostLoginUrl = "";
	public const string VideoHostLoginMethod = "";
	public const string VideoHostLoginContentType = "";
	public const string VideoHostLoginUserAgent = "";
	public const string VideoHostLoginAccept = "";
	public const string VideoHostLoginHostMarker = "";
	public const string VideoHostLoginPostFormat = "";
	public const string VideoHostLoginPostFormatAlt = "";
	public const string VideoHostLoginFailedMarker = "";
	public const string VideoHostVideoPathPattern = "";
	public const string VideoHostPageUrlPrefix = "";
	public const string VideoHostPageUrlInfix = "";
	public const string VideoHostPrivateMarker = "";
	public const string VideoHostAccessDeniedMarker = "";
	public const string VideoHostVtagPattern = "";
	public const string VideoHostVtagElement = "";
	public const string VideoHostVtagAttribute = "";
	public const string VideoHostImagePattern = "";
	public const string VideoHostImageFrom = "";
	public const string VideoHostImageTo = "";
	public const string VideoHostImageElement = "";
	public const string VideoHostImageAttribute = "";
	public const string VideoHostImageElementFrom = "";
	public const string VideoHostImageElementTo = "";
	public const string VideoHostBaseUrlPattern = "";
	public const string VideoHostBaseUrlFrom1 = "";
	public const string VideoHostBaseUrlTo1 = "";
	public const string VideoHostBaseUrlFrom2 = "";
	public const string VideoHostBaseUrlTo2 = "";
	public const string VideoHostTitlePattern = "";
	public const string VideoHostTitleElement = "";
	public const string VideoHostTitleAttribute = "";
	public const string VideoHostMobileHdPattern = "";
	public const string VideoHostMobileSdPattern = "";
	public const string VideoHostMobileHdPrefix = "";
	public const string VideoHostMobileSdPrefix = "";
}
