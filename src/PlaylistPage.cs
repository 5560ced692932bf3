using System.Collections.Generic;
using Downloader.Core.Interface;

/// <summary>
/// Страница другого сайта со ссылками на страницы поддерживаемых сайтов; HtmlParser разбирает
/// каждую ссылку отдельно
/// </summary>
public class PlaylistPage : SiteBase
{
	public List<string> Link;
	public string Title;

	public PlaylistPage(List<string> links, string title)
	{
		Link = links;
		Title = title;
	}

	protected override bool isSingleVideo(PageData pageData)
	{
		return false;
	}

	protected override void ParseSingleVideo(PageData pageData, SingleVideoInfo info)
	{
	}

	public override SiteKind SiteID
	{
		get { return SiteKind.UNKNOWN; }
	}
}
