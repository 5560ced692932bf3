/// <summary>
/// Strings of EmbeddedVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string sf = "/";
	public const string tg = "/embed/video/[a-z0-9]+";
	public const string th = "/embed/video/";
	public const string ti = "?";
	public const string tj = "https://www.dailymotion.com/video/";
	public const string tl = "class=\"external_player\"";
	public const string tm = "data-video-id=\"";
	public const string tn = "\"";
	public const string tk = "https://www.youtube.com/watch?v={0}";
	public const string sg = "<meta property=\"og:title\" content=\"";
	public const string sh = "\"";
	public const string si = "<h1 class=\"title\">";
	public const string sj = "</h1>";
	public const string sk = "<meta property=\"video:duration\" content=\"";
	public const string sl = "\"";
	public const string sm = "<meta property=\"og:description\" content=\"";
	public const string sn = "\"";
	public const string so = "\"video_url\":\"";
	public const string sp = "\"";
	public const string to = "\"key\":\"";
	public const string tp = "\"";
	public const string tq = "?key=";
	public const string tr = "\"hd_video\":\"[^\"]+\"";
	public const string ts = "\"hd_video\":\"";
	public const string tt = "\"";
	public const string tu = "\"hash\":\"";
	public const string tv = "\"";
	public const string tw = "\"file\":\"";
	public const string tx = "\"";
	public const string ty = "http://vid.dailymotion.com/hd/";
	public const string tz = "/";
	public const string sq = "var sequence = \"";
	public const string sr = "\"";
	public const string ss = "\"hash\":\"";
	public const string st = "\"";
	public const string su = "\"file\":\"";
	public const string sv = "\"";
	public const string sw = "http://vid.dailymotion.com/sd/";
	public const string sx = "/";
	public const string sy = "\"name\":\"hq\"";
	public const string sz = "\"name\":\"hq\"";
	public const string ta = "\"hash\":\"";
	public const string tb = "\"";
	public const string tc = "\"file\":\"";
	public const string td = "\"";
	public const string te = "http://vid.dailymotion.com/hq/";
	public const string tf = "/";
}
