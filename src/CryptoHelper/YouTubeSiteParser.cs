/// <summary>
/// Strings of YouTubeSiteParser
/// </summary>
public static partial class CryptoHelper
{
	public const string SearchUrlPrefix = "";
	public const string ChannelHeaderPattern = "";
	public const string ChannelThumbnailPattern = "";
	public const string ThumbnailSchemeMarker = "";
	public const string ThumbnailSchemePrefix = "";
	public const string PlaylistTitlePattern = "";
	public const string PageTitlePattern = "";
	public const string PageTitleFallbackPattern = "";
	public const string PageTitleLastPattern = "";
	public const string StreamKeyItag = "itag";
	public const string StreamKeyUrl = "url";
	public const string StreamKeyQuality = "quality";
	public const string StreamKeySig = "sig";
	public const string StreamKeyFallbackHost = "fallback_host";
	public const string StreamKeyType = "type";
	public const string SignatureParameter = "&signature=";
	public const string SearchResultLimit = "";
}
