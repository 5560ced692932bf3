/// <summary>
/// Strings of VideoSource (SingleVideoParser)
/// </summary>
public static partial class CryptoHelper
{
	public const string Mail_Title_Filter = @"<meta property=""og:title"" content=""(.*?)""\s*/?>";
	/// <summary>
	/// This class holds the characters Windows forbids in file names; each one becomes "_", so
	/// "a:b?" becomes "a_b_".
	/// </summary>
	public const string Mail_File_Sanitaze_Filter = @"[\\/:*?""<>|]";
	public const string Sanitaze_Filter_Replace = "_";
}
