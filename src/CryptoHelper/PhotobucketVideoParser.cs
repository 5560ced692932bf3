/// <summary>
/// Strings of PhotobucketVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string PhotobucketTitleStart = "<meta name=\"title\" content=\"";
	public const string PhotobucketTitleEnd = "\"";
	public const string PhotobucketOgTitleStart = "<meta property=\"og:title\" content=\"";
	public const string PhotobucketOgTitleEnd = "\"";
	/// <summary>
	/// This reads a JSON field, not a meta tag like the two title markers.
	/// </summary>
	public const string PhotobucketDescriptionStart = "\"description\":\"";
	public const string PhotobucketDescriptionEnd = "\"";
	/// <summary>
	/// The Start marker runs up to "file=", so the text up to the next quote is the value of the
	/// file parameter alone.
	/// </summary>
	public const string PhotobucketLinkStart = "<link rel=\"video_src\" href=\"http://static.photobucket.com/player.swf?file=";
	public const string PhotobucketLinkEnd = "\"";
}
