/// <summary>
/// Strings of FallbackVideoParser
/// </summary>
public static partial class CryptoHelper
{
	public const string ua = "<meta property=\"og:title\" content=\"";
	public const string ub = "\"";
	public const string uc = "<title>";
	public const string ud = "</title>";
	public const string ue = "<meta name=\"description\" content=\"([^\"]*)\"";
	public const string uf = @"<(?:video|source|embed)\b[^>]*?\bsrc=""(https?://[^""]+)""";
}
