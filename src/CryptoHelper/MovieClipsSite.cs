/// <summary>
/// Strings of MovieClipsSite
/// </summary>
public static partial class CryptoHelper
{
	public const string movieClips_XmlUrlFormat = "";
	public const string movieClips_XmlField1 = "";
	public const string movieClips_XmlField2 = "";
	public const string movieClips_XmlField3 = "";
	public const string movieClips_XmlNode = "";
	public const string movieClips_StatusField = "";
	public const string movieClips_StatusMessageKey = "";
	public const string movieClips_StatusKey = "";
	public const string movieClips_StatusValue = "";
	public const string movieClips_InfoUrlKey = "";
	public const string movieClips_FileNameKey = "";
	public const string movieClips_StreamPrefix = "";
	public const string movieClips_StreamKey = "";
	public const string rexMovieClips_VideoId = "";
}
