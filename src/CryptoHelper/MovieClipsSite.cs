/// <summary>
/// Strings of MovieClipsSite
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// {0} is the single slot, and the address ends with a slash.
	/// </summary>
	public const string movieClips_XmlUrlFormat = "http://config.movieclips.com/player/config/{0}/";
	public const string movieClips_XmlField1 = "title";
	public const string movieClips_XmlField2 = "link";
	public const string movieClips_XmlField3 = "stream";
	public const string movieClips_XmlNode = "video";
	public const string movieClips_StatusField = "status";
	/// <summary>
	/// movieClips_StatusField, movieClips_StatusMessageKey and movieClips_StatusKey all hold the
	/// text "status".
	/// </summary>
	public const string movieClips_StatusMessageKey = "status";
	public const string movieClips_StatusKey = "status";
	public const string movieClips_StatusValue = "geo_blocked";
	public const string movieClips_InfoUrlKey = "link";
	public const string movieClips_FileNameKey = "title";
	public const string movieClips_StreamPrefix = "rtmp://stream.movieclips.com/ondemand/";
	public const string movieClips_StreamKey = "stream";
	/// <summary>
	/// Group 1 is the letters and digits right after the domain and before the first hyphen, so
	/// "/Ab12-some-title" gives "Ab12".
	/// </summary>
	public const string rexMovieClips_VideoId = @"movieclips\.com/([A-Za-z0-9]+)-";
}
