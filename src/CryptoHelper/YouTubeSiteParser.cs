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
	public const string StreamKeyItag = "";
	public const string StreamKeyUrl = "";
	public const string StreamKeyQuality = "";
	public const string StreamKeySig = "";
	public const string StreamKeyFallbackHost = "";
	public const string StreamKeyType = "";
	public const string SignatureParameter = "";
	public const string SearchResultLimit = "";
}
