/// <summary>
/// Strings of FallbackVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string FallbackVideoOgTitleStart = "<meta property=\"og:title\" content=\"";
	public const string FallbackVideoOgTitleEnd = "\"";
	public const string FallbackVideoTitleStart = "<title>";
	public const string FallbackVideoTitleEnd = "</title>";
	public const string FallbackVideoDescriptionPattern = "<meta name=\"description\" content=\"([^\"]*)\"";
	/// <summary>
	/// Group 1 is the first absolute http or https src in a video, source or embed tag. \b after
	/// the tag name rejects longer names such as "videos".
	/// </summary>
	public const string FallbackVideoMediaLinkPattern = @"<(?:video|source|embed)\b[^>]*?\bsrc=""(https?://[^""]+)""";
}
