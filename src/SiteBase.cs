/*
 * Parses one site's pages. Parse builds a PageData from the address and tries the page-kind
 * predicates in a fixed order. The first one that returns true picks the info object, which is
 * stamped with SiteID and the address and then filled by the matching subclass method. Subclasses
 * report failures by setting m_error, directly or through its alias properties or status, and
 * Parse returns that code. Only the single-video predicate and parser are required; every other
 * kind is off by default.
 */
using Downloader.Core.Interface;

/// <summary>
/// Разбор страниц одного сайта: Parse выбирает вид страницы и вызывает нужный метод подкласса
/// </summary>
public abstract class SiteBase
{
	/// <summary>
	/// Адрес и текст страницы
	/// </summary>
	public class PageData
	{
		public string PageUrl;
		public string PageHtml;

		// Other names of the address.
		public string url { get { return PageUrl; } set { PageUrl = value; } }
		public string Url { get { return PageUrl; } set { PageUrl = value; } }
		public string URL { get { return PageUrl; } set { PageUrl = value; } }
		public string sUrlOriginal { get { return PageUrl; } set { PageUrl = value; } }

		// Other names of the text.
		public string page { get { return PageHtml; } set { PageHtml = value; } }
		public string HtmlText { get { return PageHtml; } set { PageHtml = value; } }
		public string Html { get { return PageHtml; } set { PageHtml = value; } }
		public string HTML { get { return PageHtml; } set { PageHtml = value; } }
		public string sHtmlPage { get { return PageHtml; } set { PageHtml = value; } }
	}

	/// <summary>
	/// Код ошибки последнего разбора (0 - успех)
	/// </summary>
	protected uint m_error;

	// Other names of the error code.
	protected ErrorCode ErrorCode { get { return m_error; } set { m_error = value.m_error; } }
	/// <summary>
	/// LastError and errorCode write the same field that Parse returns.
	/// </summary>
	protected uint LastError { get { return m_error; } set { m_error = value; } }
	protected uint errorCode { get { return m_error; } set { m_error = value; } }

	/// <summary>
	/// WARNNING: the video is on another site (code 74); ERROR: a parse error
	/// </summary>
	protected STATUS status
	{
		// Zero reads as OK, VIDEO_FROM_OTHER_SITE reads as WARNNING, and any other nonzero code
		// reads as ERROR.
		get { return m_error == 0 ? STATUS.OK : m_error == ErrorCode.VIDEO_FROM_OTHER_SITE ? STATUS.WARNNING : STATUS.ERROR; }
		// Setting ERROR always stores PARSING_ERROR, which replaces any more specific code set
		// earlier.
		set { m_error = value == STATUS.OK ? 0 : value == STATUS.WARNNING ? ErrorCode.VIDEO_FROM_OTHER_SITE : ErrorCode.PARSING_ERROR; }
	}

	public abstract SiteKind SiteID { get; }

	/// <summary>
	/// With these defaults a site needs no login. Parse never calls Login itself, so callers must
	/// do it first.
	/// </summary>
	public virtual bool MandatoryLogin { get { return false; } }

	public virtual bool LoginInfoExists()
	{
		return false;
	}

	public virtual bool Login(string url)
	{
		return true;
	}

	/// <summary>
	/// Разобрать страницу по адресу; возвращает код ошибки (0 - успех)
	/// </summary>
	public uint Parse(string url, out AbstractInfo info)
	{
		// Resets the code so an error from a previous Parse on the same object does not leak into
		// this result.
		m_error = 0;
		// Only the address is filled in. PageHtml stays null unless a subclass predicate or parser
		// loads it.
		PageData page = new PageData { PageUrl = url };
		// Order matters: a page that several predicates accept is parsed as the earliest one. For
		// example, single video wins over playlist.
		if (isSingleVideo(page))
		{
			SingleVideoInfo single = new SingleVideoInfo();
			// Prepare runs before parsing, so the subclass can already read SiteID and OriginalUrl
			// from info.
			info = Prepare(single, url);
			ParseSingleVideo(page, single);
		}
		else if (isListPlaylist(page))
		{
			ListInfo list = new ListInfo();
			info = Prepare(list, url);
			ParseListOfPlaylists(page, list);
		}
		else if (isPlaylist(page))
		{
			MultiVideoInfo playlist = new MultiVideoInfo();
			info = Prepare(playlist, url);
			ParsePlaylist(page, playlist);
		}
		else if (isUserChannel(page))
		{
			ChannelInfo channel = new ChannelInfo();
			info = Prepare(channel, url);
			ParseUserChannel(page, channel);
		}
		else if (isSearchQuery(page))
		{
			MultiVideoInfo search = new MultiVideoInfo();
			info = Prepare(search, url);
			ParseSearchQuery(page, search);
		}
		else if (isSearchQuerySpecConstruction(page))
		{
			MultiVideoInfo search = new MultiVideoInfo();
			info = Prepare(search, url);
			ParseSearchQuerySpecConstruction(page, search);
		}
		else
		{
			// This is the only path that returns a null info. On every other path info is returned
			// even when parsing set an error.
			info = null;
			m_error = ErrorCode.VIDEO_FILE_NOT_FOUND;
		}
		return m_error;
	}

	/// <summary>
	/// Returns its argument so each branch can assign and prepare in one step.
	/// </summary>
	private AbstractInfo Prepare(AbstractInfo info, string url)
	{
		info.SiteID = SiteID;
		info.OriginalUrl = url;
		return info;
	}

	protected abstract bool isSingleVideo(PageData pageData);
	protected abstract void ParseSingleVideo(PageData pageData, SingleVideoInfo info);

	/// <summary>
	/// With these defaults, a subclass that overrides only isSingleVideo makes Parse return
	/// VIDEO_FILE_NOT_FOUND for every other page.
	/// </summary>
	protected virtual bool isPlaylist(PageData pageData) { return false; }
	protected virtual bool isListPlaylist(PageData pageData) { return false; }
	protected virtual bool isUserChannel(PageData pageData) { return false; }
	protected virtual bool isSearchQuery(PageData pageData) { return false; }
	protected virtual bool isSearchQuerySpecConstruction(PageData pageData) { return false; }

	protected virtual void ParsePlaylist(PageData pageData, MultiVideoInfo info) { }
	protected virtual void ParseListOfPlaylists(PageData pageData, ListInfo info) { }
	protected virtual void ParseUserChannel(PageData pageData, ChannelInfo info) { }
	protected virtual void ParseSearchQuery(PageData pageData, MultiVideoInfo info) { }
	protected virtual void ParseSearchQuerySpecConstruction(PageData pageData, MultiVideoInfo info) { }
}
