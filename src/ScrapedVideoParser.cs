using System;
using Downloader.Core.Interface;

/// <summary>
/// Parser for one hosting site. Every page is treated as a single video; the page is fetched once
/// and title, duration, description and one FLV link are cut out of it.
/// </summary>
public class ScrapedVideoParser : SiteBase {
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        page.PageHtml = HttpFetcher.Instance.RequestSource(page.PageUrl, null, null);

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.aek, CryptoHelper.ael, ref video.m_title);

        string duration = null;
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.aem, CryptoHelper.aen, ref duration);
        // This narrows the fragment from the step above. If that step found nothing, duration
        // stays null here.
        HtmlHelper.GetHtmlElement(duration, CryptoHelper.aeo, null, ref duration);
        // The duration is set only when parseSec succeeds, so a page without a readable duration
        // leaves the previous value in place.
        if (HtmlHelper.parseSec(ref duration))
        {
            video.fDuration = Convert.ToInt32(duration);
        }

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.aep, CryptoHelper.aeq, ref video.VideoDescription);

        string videoId = null;
        string host = null;
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.aer, CryptoHelper.aes, ref videoId);
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.aet, CryptoHelper.aeu, ref host);

        // The download address is joined from two separate page values. If either is missing the
        // link is still built, just from a partial string.
        QualityInfo qualityInfo = new QualityInfo(host + CryptoHelper.aev + videoId);
        qualityInfo.Format = FormatType.FLV;
        video.AddVideoLinkInfo(qualityInfo);
    }

    public override SiteKind SiteID
    {
        get
        {
            return SiteKind.SCRAPED_SITE;
        }
    }

    public ScrapedVideoParser()
    {
    }
}
