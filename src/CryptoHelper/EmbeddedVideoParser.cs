/// <summary>
/// Strings of EmbeddedVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string EmbeddedPathSeparator = "/";
	/// <summary>
	/// Only lowercase letters and digits may follow, so "/embed/video/x7ab-c" matches just
	/// "/embed/video/x7ab", and a capital letter also ends the match.
	/// </summary>
	public const string EmbeddedPlayerUrlPattern = "/embed/video/[a-z0-9]+";
	/// <summary>
	/// The id is the text between this marker and the next "?".
	/// </summary>
	public const string EmbeddedPlayerIdStart = "/embed/video/";
	public const string EmbeddedPlayerIdEnd = "?";
	public const string EmbeddedVideoUrlPrefix = "https://www.dailymotion.com/video/";
	public const string EmbeddedExternalPlayerMarker = "class=\"external_player\"";
	public const string EmbeddedExternalIdStart = "data-video-id=\"";
	public const string EmbeddedExternalIdEnd = "\"";
	/// <summary>
	/// {0} is the only slot, so this format takes exactly one value.
	/// </summary>
	public const string EmbeddedExternalUrlFormat = "https://www.youtube.com/watch?v={0}";
	public const string EmbeddedOgTitleStart = "<meta property=\"og:title\" content=\"";
	public const string EmbeddedOgTitleEnd = "\"";
	public const string EmbeddedTitleStart = "<h1 class=\"title\">";
	public const string EmbeddedTitleEnd = "</h1>";
	public const string EmbeddedDurationStart = "<meta property=\"video:duration\" content=\"";
	public const string EmbeddedDurationEnd = "\"";
	public const string EmbeddedDescriptionStart = "<meta property=\"og:description\" content=\"";
	public const string EmbeddedDescriptionEnd = "\"";
	/// <summary>
	/// The End quote is the first quote after the Start marker, so a value holding an escaped \" is
	/// cut at that point.
	/// </summary>
	public const string EmbeddedSourceStart = "\"video_url\":\"";
	public const string EmbeddedSourceEnd = "\"";
	public const string EmbeddedKeyStart = "\"key\":\"";
	public const string EmbeddedKeyEnd = "\"";
	/// <summary>
	/// This begins with "?", so it fits only a link that has no query string yet.
	/// </summary>
	public const string EmbeddedKeyParameter = "?key=";
	/// <summary>
	/// The value must be non-empty: "hd_video":"" does not match.
	/// </summary>
	public const string EmbeddedHdVideoPattern = "\"hd_video\":\"[^\"]+\"";
	public const string EmbeddedHdVideoStart = "\"hd_video\":\"";
	public const string EmbeddedHdVideoEnd = "\"";
	/// <summary>
	/// The hash and file markers here have the same text as those in the SD and HQ groups below.
	/// Searching from the same point in the page therefore finds the same value, and only the
	/// starting point tells the blocks apart.
	/// </summary>
	public const string EmbeddedHdHashStart = "\"hash\":\"";
	public const string EmbeddedHdHashEnd = "\"";
	public const string EmbeddedHdFileStart = "\"file\":\"";
	public const string EmbeddedHdFileEnd = "\"";
	public const string EmbeddedHdUrlPrefix = "http://vid.dailymotion.com/hd/";
	public const string EmbeddedHdUrlSeparator = "/";
	public const string EmbeddedSequenceStart = "var sequence = \"";
	public const string EmbeddedSequenceEnd = "\"";
	public const string EmbeddedSdHashStart = "\"hash\":\"";
	public const string EmbeddedSdHashEnd = "\"";
	public const string EmbeddedSdFileStart = "\"file\":\"";
	public const string EmbeddedSdFileEnd = "\"";
	public const string EmbeddedSdUrlPrefix = "http://vid.dailymotion.com/sd/";
	public const string EmbeddedSdUrlSeparator = "/";
	public const string EmbeddedHqMarker = "\"name\":\"hq\"";
	/// <summary>
	/// This has the same text as EmbeddedHqMarker.
	/// </summary>
	public const string EmbeddedHqBlockStart = "\"name\":\"hq\"";
	public const string EmbeddedHqHashStart = "\"hash\":\"";
	public const string EmbeddedHqHashEnd = "\"";
	public const string EmbeddedHqFileStart = "\"file\":\"";
	public const string EmbeddedHqFileEnd = "\"";
	public const string EmbeddedHqUrlPrefix = "http://vid.dailymotion.com/hq/";
	public const string EmbeddedHqUrlSeparator = "/";
}
