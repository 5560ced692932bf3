/// <summary>
/// Strings of YouTubeSiteParser
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// Query text is appended directly after "search_query=", so it has to be URL-encoded before it
	/// is joined.
	/// </summary>
	public const string SearchUrlPrefix = "https://www.youtube.com/results?search_query=";
	/// <summary>
	/// The lazy group stops at the first &lt;/div&gt;, so a nested div inside the header ends the
	/// capture early.
	/// </summary>
	public const string ChannelHeaderPattern = "<div class=\"channel-header\">(.+?)</div>";
	public const string ChannelThumbnailPattern = "<img class=\"channel-header-profile-image\" src=\"([^\"]+)\"";
	public const string ThumbnailSchemeMarker = "http";
	public const string ThumbnailSchemePrefix = "https:";
	public const string PlaylistTitlePattern = "<h1 class=\"pl-header-title\">\\s*(.+?)\\s*</h1>";
	/// <summary>
	/// [^"]* also matches empty content, so an empty title still counts as a match with an empty
	/// capture.
	/// </summary>
	public const string PageTitlePattern = "<meta name=\"title\" content=\"([^\"]*)\"";
	public const string PageTitleFallbackPattern = "<meta property=\"og:title\" content=\"([^\"]*)\"";
	/// <summary>
	/// The optional group strips a trailing site suffix: "&lt;title&gt; Cats - YouTube
	/// &lt;/title&gt;" captures "Cats".
	/// </summary>
	public const string PageTitleLastPattern = "<title>\\s*(.+?)(?:\\s+-\\s+YouTube)?\\s*</title>";
	public const string StreamKeyItag = "itag";
	public const string StreamKeyUrl = "url";
	public const string StreamKeyQuality = "quality";
	public const string StreamKeySig = "sig";
	public const string StreamKeyFallbackHost = "fallback_host";
	public const string StreamKeyType = "type";
	/// <summary>
	/// Includes the leading ampersand, so it must be appended to a URL that already has a query
	/// string.
	/// </summary>
	public const string SignatureParameter = "&signature=";
	public const string SearchResultLimit = "all";
}
