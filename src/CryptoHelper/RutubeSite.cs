/// <summary>
/// Strings of RutubeSite
/// </summary>
public static partial class CryptoHelper
{
	public const string RutubeUserAgent = "";
	public const string RutubeAccept = "";
	public const string RutubeEncoding = "";
	public const string RutubeVideoUrlMarker = "";
	public const string RutubeVideoIdPattern = "";
	public const string RutubeCanonicalUrlPattern = "";
	public const string RutubeInfoUrlPrefix = "";
	public const string RutubeInfoUrlSuffix = "";
	public const string RutubeRtmpLinkPattern = "";
	public const string RutubeRtmpPartsPattern = "";
	public const string RutubeSizePattern = "";
	public const string RutubeRtmpApp = "";
	public const string RutubeHttpLinkPattern = "";
	public const string RutubeHttpSizePattern = "";
	public const string RutubeTitlePattern = "";
	public const string RutubeImagePattern = "";
	public const string RutubeDurationPattern = "";
}
