/// <summary>
/// Strings of EmbeddedVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string sf = "";
	public const string tg = "";
	public const string th = "";
	public const string ti = "";
	public const string tj = "";
	public const string tl = "";
	public const string tm = "";
	public const string tn = "";
	public const string tk = "";
	public const string sg = "";
	public const string sh = "";
	public const string si = "";
	public const string sj = "";
	public const string sk = "";
	public const string sl = "";
	public const string sm = "";
	public const string sn = "";
	public const string so = "";
	public const string sp = "";
	public const string to = "";
	public const string tp = "";
	public const string tq = "";
	public const string tr = "";
	public const string ts = "";
	public const string tt = "";
	public const string tu = "";
	public const string tv = "";
	public const string tw = "";
	public const string tx = "";
	public const string ty = "";
	public const string tz = "";
	public const string sq = "";
	public const string sr = "";
	public const string ss = "";
	public const string st = "";
	public const string su = "";
	public const string sv = "";
	public const string sw = "";
	public const string sx = "";
	public const string sy = "";
	public const string sz = "";
	public const string ta = "";
	public const string tb = "";
	public const string tc = "";
	public const string td = "";
	public const string te = "";
	public const string tf = "";
}
