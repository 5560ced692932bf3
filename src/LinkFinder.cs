using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

/// <summary>
/// Находит на странице ссылки на страницы поддерживаемых сайтов
/// </summary>
public class LinkFinder
{
	public List<string> link = new List<string>();
	public string title;

	/// <summary>
	/// Загружает страницу и собирает адреса из href и src, для которых есть парсер сайта
	/// </summary>
	public void FindLinks(string url)
	{
		string html = HttpFetcher.Instance.RequestSource(url, null, null);
		title = WebUtility.HtmlDecode(Regex.Match(html, "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value.Trim());
		foreach (Match match in Regex.Matches(html, "(?:href|src)\\s*=\\s*[\"'](https?://[^\"']+)[\"']", RegexOptions.IgnoreCase))
		{
			string found = WebUtility.HtmlDecode(match.Groups[1].Value);
			if (!link.Contains(found) && SiteLocator.Find(found) != null)
				link.Add(found);
		}
	}
}
