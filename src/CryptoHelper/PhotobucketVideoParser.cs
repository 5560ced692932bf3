/// <summary>
/// Strings of PhotobucketVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string apc = "";
	public const string apd = "";
	public const string ape = "";
	public const string apf = "";
	public const string apg = "";
	public const string aph = "";
	public const string apa = "";
	public const string apb = "";
}
