/// <summary>
/// Strings of ScrapedVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string ScrapedTitleStart = "<h1 class=\"videoTitle\">";
	public const string ScrapedTitleEnd = "</h1>";
	public const string ScrapedDurationStart = "<li class=\"duration\">";
	public const string ScrapedDurationEnd = "</li>";
	/// <summary>
	/// Unlike the other markers in this group, this one has no End partner.
	/// </summary>
	public const string ScrapedRuntimeStart = "Runtime: ";
	public const string ScrapedDescriptionStart = "<meta name=\"description\" content=\"";
	public const string ScrapedDescriptionEnd = "\"";
	/// <summary>
	/// The video id and the media host are both read as quoted script values up to the next quote.
	/// </summary>
	public const string ScrapedVideoIdStart = "videoId: \"";
	public const string ScrapedVideoIdEnd = "\"";
	public const string ScrapedMediaHostStart = "mediaHost: \"";
	public const string ScrapedMediaHostEnd = "\"";
	public const string ScrapedFlvPath = "/flv/";
}
