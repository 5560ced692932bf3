using System;
using System.Collections.Generic;

/// <summary>
/// Выбор парсера по адресу страницы
/// </summary>
public static class SiteLocator
{
	/// <summary>
	/// Парсеры по имени хоста (поддомены тоже подходят)
	/// </summary>
	private static readonly Dictionary<string, Func<SiteBase>> s_hosts = new Dictionary<string, Func<SiteBase>>
	{
		{ "youtube.com", () => new YouTubeSiteParser() },
		{ "youtu.be", () => new YouTubeSiteParser() },
		{ "vimeo.com", () => new VimeoSite() },
		{ "rutube.ru", () => new RutubeSite() },
		{ "video.mail.ru", () => new VideomailSite() },
		{ "my.mail.ru", () => new SingleVideoParser() },
		{ "vk.com", () => new VideoHostSite() },
		{ "vkontakte.ru", () => new VideoHostSite() },
		{ "blip.tv", () => new LoginVideoSite() },
		{ "myspace.com", () => new MySpaceSite() },
		{ "movieclips.com", () => new MovieClipsSite() },
		{ "break.com", () => new BreakVideoParser() },
		{ "redtube.com", () => new HashedTokenParser() },
		{ "pandora.tv", () => new PandoraTvParser() },
		{ "photobucket.com", () => new PhotobucketVideoParser() },
		{ "myvideo.de", () => new SimpleStreamParser() },
		{ "dailymotion.com", () => new EmbeddedVideoParser() },
		{ "kewego.co.uk", () => new FallbackStreamParser() },
		{ "ifilm.com", () => new ScrapedVideoParser() },
		{ "brightcove.com", () => new XmlPlaylistSite() },
		{ "screenr.com", () => new SingleVideoSite() },
	};

	/// <summary>
	/// Парсер для адреса: сайта из таблицы, страницы со ссылками на такие сайты
	/// (<see cref="PlaylistPage"/>) или любой другой страницы
	/// </summary>
	public static void TryFind(ref string url, out SiteBase parser, bool tryVK)
	{
		url = url.Trim();
		CheckAccessToUrl(url);
		parser = Find(url);
		if (parser != null)
			return;
		LinkFinder finder = new LinkFinder();
		finder.FindLinks(url);
		if (finder.link.Count > 0)
			parser = new PlaylistPage(finder.link, finder.title);
		else if (tryVK)
			parser = new SingleVideoParser();
		else
			parser = new FallbackVideoParser();
	}

	/// <summary>
	/// Парсер сайта из таблицы или null
	/// </summary>
	public static SiteBase Find(string url)
	{
		string host = new Uri(url).Host.ToLowerInvariant();
		foreach (KeyValuePair<string, Func<SiteBase>> site in s_hosts)
			if (host == site.Key || host.EndsWith("." + site.Key))
				return site.Value();
		return null;
	}

	/// <summary>
	/// Поддерживаются только абсолютные адреса http и https
	/// </summary>
	public static void CheckAccessToUrl(string url)
	{
		Uri uri;
		if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
			throw new SourceParseException();
	}
}
