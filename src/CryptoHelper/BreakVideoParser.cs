/// <summary>
/// Strings of BreakVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string ra = "";
	public const string rb = "";
	public const string rc = "";
	public const string rd = "";
	public const string re = "";
	public const string rf = "";
	public const string rg = "";
	public const string rh = "";
	public const string ri = "";
	public const string rj = "";
	public const string rk = "";
	public const string rl = "";
	public const string rm = "";
	public const string rn = "";
	public const string ro = "";
}
