/// <summary>
/// Strings of BreakVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string ra = "<meta name=\"embed_video_title\" content=\"";
	public const string rb = "\"";
	public const string rc = "<meta property=\"og:title\" content=\"";
	public const string rd = "\"";
	public const string re = "<meta name=\"description\" content=\"";
	public const string rf = "\"";
	public const string rg = @"<iframe[^>]+src=""https?://www\.youtube\.com/embed/([\w-]+)""";
	public const string rh = "https://www.youtube.com/watch?v=";
	public const string ri = @"var sGlobalContentFilePath\s*=\s*'([^']*)'";
	public const string rj = @"var sGlobalFileName\s*=\s*'([^']*)'";
	public const string rk = @"var sGlobalFileHash\s*=\s*'([^']*)'";
	public const string rl = @"var sGlobalMediaHost\s*=\s*'([^']*)'";
	public const string rm = ".flv?ec=";
	public const string rn = "/";
	public const string ro = ".flv?ec=";
}
