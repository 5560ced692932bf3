/// <summary>
/// Strings of RutubeSite
/// </summary>
public static partial class CryptoHelper
{
	public const string RutubeUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:12.0) Gecko/20100101 Firefox/12.0";
	public const string RutubeAccept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string RutubeEncoding = "utf-8";
	public const string RutubeVideoUrlMarker = "?v=";
	/// <summary>
	/// This takes exactly 32 lowercase hex digits after "v=".
	/// </summary>
	public const string RutubeVideoIdPattern = @"v=([0-9a-f]{32})";
	public const string RutubeCanonicalUrlPattern = @"<link rel=""canonical"" href=""([^""]+)""";
	public const string RutubeInfoUrlPrefix = "http://bl.rutube.ru/";
	public const string RutubeInfoUrlSuffix = ".xml";
	/// <summary>
	/// The CDATA brackets are escaped, and [^\]]+ stops at the first "]".
	/// </summary>
	public const string RutubeRtmpLinkPattern = @"<finalAddress><!\[CDATA\[(rtmp://[^\]]+)\]\]></finalAddress>";
	public const string RutubeRtmpPartsPattern = @"^(rtmp://[^/]+/[^/]+/(mp4:.+))$";
	public const string RutubeSizePattern = @"data-rtmp-size=""(\d+)""";
	public const string RutubeRtmpApp = "rutube_vod";
	public const string RutubeHttpLinkPattern = @"<finalAddress><!\[CDATA\[(http://[^\]]+)\]\]></finalAddress>";
	public const string RutubeHttpSizePattern = @"data-http-size=""(\d+)""";
	public const string RutubeTitlePattern = @"<meta property=""og:title"" content=""([^""]*)""";
	public const string RutubeImagePattern = @"<meta property=""og:image"" content=""([^""]+)""";
	/// <summary>
	/// The duration is kept as text of digits and colons, such as "12:34".
	/// </summary>
	public const string RutubeDurationPattern = @"<span class=""duration"">([\d:]+)</span>";
}
