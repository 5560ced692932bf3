/// <summary>
/// Strings of BreakVideoParser
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// Each Start marker ends at the opening quote of a content attribute and each End marker is a
	/// lone quote, so the text between them is the attribute value.
	/// </summary>
	public const string BreakEmbedTitleStart = "<meta name=\"embed_video_title\" content=\"";
	public const string BreakEmbedTitleEnd = "\"";
	public const string BreakOgTitleStart = "<meta property=\"og:title\" content=\"";
	public const string BreakOgTitleEnd = "\"";
	public const string BreakDescriptionStart = "<meta name=\"description\" content=\"";
	public const string BreakDescriptionEnd = "\"";
	/// <summary>
	/// Group 1 captures the embed id made of word characters and hyphens; an src ending in
	/// "/embed/ab_c-1" yields "ab_c-1".
	/// </summary>
	public const string BreakYouTubeEmbedPattern = @"<iframe[^>]+src=""https?://www\.youtube\.com/embed/([\w-]+)""";
	public const string BreakYouTubeWatchPrefix = "https://www.youtube.com/watch?v=";
	/// <summary>
	/// Each of these four patterns captures a single-quoted script value; spaces are allowed around
	/// "=", and an empty value still matches.
	/// </summary>
	public const string BreakContentPathPattern = @"var sGlobalContentFilePath\s*=\s*'([^']*)'";
	public const string BreakFileNamePattern = @"var sGlobalFileName\s*=\s*'([^']*)'";
	public const string BreakFileHashPattern = @"var sGlobalFileHash\s*=\s*'([^']*)'";
	public const string BreakMediaHostPattern = @"var sGlobalMediaHost\s*=\s*'([^']*)'";
	public const string BreakShortLinkHashSeparator = ".flv?ec=";
	public const string BreakLinkPathSeparator = "/";
	/// <summary>
	/// This has the same text as BreakShortLinkHashSeparator.
	/// </summary>
	public const string BreakLinkHashSeparator = ".flv?ec=";
}
