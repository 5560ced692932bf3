/// <summary>
/// Номер сайта; приводится к int и uint (ключ таблицы учетных данных) и обратно
/// </summary>
public class SiteKind
{
	/// <summary>
	/// UNKNOWN is 0, the same value a new SiteKind holds before any number is assigned.
	/// </summary>
	public const int UNKNOWN = 0;
	public const int YOUTUBE_COM = 1;
	public const int BLIP = 38;
	public const int MYSPACE = 41;
	public const int VKONTAKTE = 50;
	/// <summary>
	/// VIDEOHOST equals VKONTAKTE (50), so both select the same credential entry.
	/// </summary>
	public const int VIDEOHOST = VKONTAKTE;
	public const int VIDEOMAIL = 51;
	public const int VideoSource = 52;
	public const int RUTUBE = 53;
	public const int VIMEO_COM = 54;
	public const int MOVIECLIPS = 55;
	public const int XML_PLAYLIST = 56;
	public const int BREAK_COM = 57;
	public const int PHOTOBUCKET_COM = 58;
	public const int SCRAPED_SITE = 59;
	public const int EMBEDDED_SITE = 60;
	public const int FALLBACK_SITE = 61;
	public const int REDTUBE = 62;
	public const int PANDORA_TV = 63;
	public const int MYVIDEO = 64;
	public const int FALLBACK_STREAM = 65;
	public const int SINGLE_VIDEO = 66;
	public const int PLAYLIST_PAGE = 67;

	private int site;

	/// <summary>
	/// Converting a null SiteKind throws NullReferenceException, because s.site is read without a
	/// check.
	/// </summary>
	public static implicit operator int(SiteKind s)
	{
		return s.site;
	}

	/// <summary>
	/// In an unchecked context a negative number wraps, so -1 becomes 4294967295.
	/// </summary>
	public static implicit operator uint(SiteKind s)
	{
		return (uint)s.site;
	}

	/// <summary>
	/// Each conversion creates a new object, and no == operator is defined, so two SiteKind objects
	/// made from the same number are unequal as objects. Compare them as int.
	/// </summary>
	public static implicit operator SiteKind(int s)
	{
		SiteKind kind = new SiteKind();
		kind.site = s;
		return kind;
	}
}
