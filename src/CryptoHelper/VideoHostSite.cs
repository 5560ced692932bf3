/// <summary>
/// Strings of VideoHostSite
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// There is no separator between {1} and {2}. Each quality suffix below begins with its own dot
	/// or extension, so it joins straight onto {1}.
	/// </summary>
	public const string VideoHostQualityLinkFormat = "{0}videos/{1}{2}";
	public const string VideoHostVideoContentType = "video/";
	/// <summary>
	/// Only http sources match; an https src is not captured.
	/// </summary>
	public const string VideoHostMobileLinkPattern = @"<source src=""(http://[^""]+)""";
	public const string VideoHostDesktopHostPart = "://vk.com/";
	public const string VideoHostMobileHostPart = "://m.vk.com/";
	public const string VideoHostMobileUserAgent = "Opera/9.80 (J2ME/MIDP; Opera Mini/9.80 (S60; SymbOS; Opera Mobi/23.348; U; ru) Presto/2.5.25 Version/10.54";
	public const string VideoHostMobileAccept = "text/html, application/xml;q=0.9, application/xhtml+xml, */*;q=0.1";
	public const string VideoHostUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:12.0) Gecko/20100101 Firefox/12.0";
	public const string VideoHostAccept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string VideoHostQualitySuffix1 = ".240.mp4";
	public const string VideoHostQualitySuffix2 = ".360.mp4";
	public const string VideoHostQualitySuffix3 = ".480.mp4";
	public const string VideoHostQualitySuffix4 = ".720.mp4";
	public const string VideoHostQualitySuffix5 = ".flv";
	public const string VideoHostLoginUrl = "https://login.vk.com/?act=login";
	public const string VideoHostLoginMethod = "POST";
	public const string VideoHostLoginContentType = "application/x-www-form-urlencoded";
	public const string VideoHostLoginUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:12.0) Gecko/20100101 Firefox/12.0";
	public const string VideoHostLoginAccept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string VideoHostLoginHostMarker = "vk.com";
	/// <summary>
	/// The _origin value is already percent-encoded, and {0} and {1} go into a form-urlencoded
	/// body. The two post formats differ only in _origin.
	/// </summary>
	public const string VideoHostLoginPostFormat = "act=login&role=al_frame&expire=&_origin=http%3A%2F%2Fvk.com&email={0}&pass={1}";
	public const string VideoHostLoginPostFormatAlt = "act=login&role=al_frame&expire=&_origin=http%3A%2F%2Fvkontakte.ru&email={0}&pass={1}";
	public const string VideoHostLoginFailedMarker = "onLoginFailed";
	/// <summary>
	/// This matches ids such as "video-123_456" and "video123_456"; the hyphen is optional.
	/// </summary>
	public const string VideoHostVideoPathPattern = @"video-?\d+_\d+";
	public const string VideoHostPageUrlPrefix = "http://";
	public const string VideoHostPageUrlInfix = "/";
	/// <summary>
	/// This Russian page text is matched literally, so the source file's encoding must keep the
	/// Cyrillic characters, and the same holds for the next marker.
	/// </summary>
	public const string VideoHostPrivateMarker = "Видеозапись скрыта владельцем";
	public const string VideoHostAccessDeniedMarker = "Доступ к видеозаписи ограничен";
	/// <summary>
	/// Only lowercase hex digits are captured.
	/// </summary>
	public const string VideoHostVtagPattern = @"""vtag"":""([0-9a-f]+)""";
	public const string VideoHostVtagElement = "<param name=\"vtag\" value=\"";
	public const string VideoHostVtagAttribute = "\"";
	public const string VideoHostImagePattern = @"""thumb"":""([^""]+)""";
	/// <summary>
	/// This turns the JSON-escaped "\/" back into "/".
	/// </summary>
	public const string VideoHostImageFrom = @"\/";
	public const string VideoHostImageTo = "/";
	public const string VideoHostImageElement = "<img class=\"video_thumb\" src=\"";
	public const string VideoHostImageAttribute = "\"";
	/// <summary>
	/// This turns the HTML-escaped "&amp;amp;" in an attribute back into "&amp;".
	/// </summary>
	public const string VideoHostImageElementFrom = "&amp;";
	public const string VideoHostImageElementTo = "&";
	public const string VideoHostBaseUrlPattern = @"^(https?://[^/]+/u\d+/)video/";
	/// <summary>
	/// The two From/To pairs replace one host name with another and turn https into http.
	/// </summary>
	public const string VideoHostBaseUrlFrom1 = "userapi.com";
	public const string VideoHostBaseUrlTo1 = "vk.com";
	public const string VideoHostBaseUrlFrom2 = "https://";
	public const string VideoHostBaseUrlTo2 = "http://";
	public const string VideoHostTitlePattern = @"""md_title"":""([^""]*)""";
	public const string VideoHostTitleElement = "<title>";
	/// <summary>
	/// This is the separator inside the page title text.
	/// </summary>
	public const string VideoHostTitleAttribute = " | ";
	/// <summary>
	/// The group captures a path starting with "/video". The mobile prefixes below have no trailing
	/// slash, so joining them gives a single slash.
	/// </summary>
	public const string VideoHostMobileHdPattern = @"<a class=""mv_hd"" href=""(/video-?\d+_\d+[^""]*)""";
	public const string VideoHostMobileSdPattern = @"<a class=""mv_sd"" href=""(/video-?\d+_\d+[^""]*)""";
	public const string VideoHostMobileHdPrefix = "http://m.vk.com";
	public const string VideoHostMobileSdPrefix = "http://m.vk.com";
}
