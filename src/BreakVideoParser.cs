/*
 * Fetches a page, reads its title and description, and produces either a YouTube redirect or one
 * direct download link. The HTML is fetched once and stored on page, and every later lookup reads
 * that stored copy. The title comes from the embed title markers, or from the og title markers
 * when that finds nothing. An embed match ends parsing with m_error set. Otherwise four regex
 * captures build the direct link.
 */
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class BreakVideoParser : SiteBase {
    /// <summary>
    /// Reports every page as a single video, whatever its content.
    /// </summary>
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        // All extraction below reads page.PageHtml, so this fetch must come first.
        page.PageHtml = HttpFetcher.Instance.RequestSource(page.PageUrl, null, null);

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.BreakEmbedTitleStart, CryptoHelper.BreakEmbedTitleEnd, ref video.m_title);
        // The og title is tried only when the embed title is null or empty.
        if (string.IsNullOrEmpty(video.m_title))
            HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.BreakOgTitleStart, CryptoHelper.BreakOgTitleEnd, ref video.m_title);
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.BreakDescriptionStart, CryptoHelper.BreakDescriptionEnd, ref video.VideoDescription);
        // An embed match wins over a direct link. Code 74 together with RedirectedUrl hands the page to the
        // embed target, and no quality is added.
        Match match = Regex.Match(page.PageHtml, CryptoHelper.BreakYouTubeEmbedPattern);
        if (match.Success)
        {
            video.RedirectedUrl = CryptoHelper.BreakYouTubeWatchPrefix + match.Groups[1].ToString();
            m_error = ErrorCode.VIDEO_FROM_OTHER_SITE;
            return;
        }

        // A failed Regex.Match still has a Groups[1] whose value is "", so each missing field
        // becomes an empty string, not null.
        string contentPath = Regex.Match(page.PageHtml, CryptoHelper.BreakContentPathPattern).Groups[1].ToString();

        string fileName = Regex.Match(page.PageHtml, CryptoHelper.BreakFileNamePattern).Groups[1].ToString();

        string fileHash = Regex.Match(page.PageHtml, CryptoHelper.BreakFileHashPattern).Groups[1].ToString();

        string mediaHost = Regex.Match(page.PageHtml, CryptoHelper.BreakMediaHostPattern).Groups[1].ToString();

        string videoUrl = null;
        // The short form is used only when both host and path are empty. For example, finding only
        // a file name and a hash gives fileName + separator + fileHash. In the full form, any
        // missing piece adds "" to the concatenation.
        if (string.IsNullOrEmpty(mediaHost) && string.IsNullOrEmpty(contentPath))
        {
            videoUrl = fileName + CryptoHelper.BreakShortLinkHashSeparator + fileHash;
        }
        else
        {
            videoUrl = string.Concat(new[]
            {
                mediaHost,
                contentPath,
                CryptoHelper.BreakLinkPathSeparator,
                fileName,
                CryptoHelper.BreakLinkHashSeparator,
                fileHash
            });
        }

        // One link is added with no format set.
        QualityInfo qualityInfo = new QualityInfo(videoUrl);
        video.AddVideoLinkInfo(qualityInfo);
    }

    public override SiteKind SiteID
    {
        get
        {
            return SiteKind.BREAK_COM;
        }
    }

    public BreakVideoParser()
    {
    }
}
