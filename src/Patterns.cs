/// <summary>
/// Образцы в адресах и текстах страниц
/// </summary>
public static class PATTERNS
{
	public const string FB_SLASH_STRING = "\\/";
	public const string URL_PREFIX = "http";
	public const string VKCOM_URL_PREFIX = "http://vk.com";
}

/// <summary>
/// Специальные символы
/// </summary>
public static class SPECIAL_SYMBOLS
{
	public const string SLASH = "/";
}

/// <summary>
/// Вид дорожки
/// </summary>
public enum TrackCategory
{
	Video,
	Audio
}
