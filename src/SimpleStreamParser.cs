/*
 * Resolves a page into quality-specific file URLs, or falls back to a hand-off link. The page is
 * fetched and its title read. If the page carries a request id, a second request returns a file
 * URL template and a set of quality codes, and each code is substituted into the template. Without
 * the id, LinkFinder scans the page URL and its first link is used with a warning status.
 */
using System;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class SimpleStreamParser : SiteBase
{
    protected override void ParseSingleVideo(PageData data, SingleVideoInfo single)
    {
        data.page = HttpFetcher.Instance.RequestSource(data.url, null, null);
        single.title = Regex.Match(data.page, CryptoHelper.MYVIDEO_TITLE_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();

        string requestId = Regex.Match(data.page, CryptoHelper.MYVIDEO_REQUEST_HTTP_ID_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        if (!String.IsNullOrEmpty(requestId))
        {
            data.page = HttpFetcher.Instance.RequestSource(CryptoHelper.MYVIDEO_FIND_LOCATION_URL + requestId, null, null);

            string fileHeadUrl = Regex.Match(data.page, CryptoHelper.MYVIDEO_FILEHEAD_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();
            foreach (Match qualityMatch in Regex.Matches(data.page, CryptoHelper.MYVIDEO_QUALITY_FIND_REGEX, RegexOptions.Singleline))
            {
                QualityInfo quality = new QualityInfo(fileHeadUrl.Replace(CryptoHelper.MYVIDEO_REPLACE_QUALITY_KEYWORD, qualityMatch.Groups[1].ToString()).Replace(CryptoHelper.MYVIDEO_REPLACE_MP4_KEYWORD, ""));
                single.AddVideoLinkInfo(quality);
            }
        }
        else
        {
            LinkFinder linkFinder = new LinkFinder();
            linkFinder.FindLinks(data.url);
            // If LinkFinder finds no links, neither the link nor the status is changed.
            if (linkFinder.link.Count != 0)
            {
                single.Link = linkFinder.link[0];
                status = STATUS.WARNNING;
            }
        }
    }

    protected override bool isSingleVideo(PageData data)
    {
        return true;
    }

    public override SiteKind SiteID
    {
        get { return SiteKind.MYVIDEO; }
    }
}
