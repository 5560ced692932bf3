/// <summary>
/// Strings of FallbackVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string ua = "";
	public const string ub = "";
	public const string uc = "";
	public const string ud = "";
	public const string ue = "";
	public const string uf = "";
}
