/*
 * Fetches a page and builds one FLV link by joining a media host, a fixed path and a video id. The
 * title, duration and description are read along the way. There is no error path: a link is added
 * even when the host or the id is not found.
 */
using System;
using Downloader.Core.Interface;

public class ScrapedVideoParser : SiteBase {
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        page.PageHtml = HttpFetcher.Instance.RequestSource(page.PageUrl, null, null);

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.ScrapedTitleStart, CryptoHelper.ScrapedTitleEnd, ref video.m_title);

        string duration = null;
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.ScrapedDurationStart, CryptoHelper.ScrapedDurationEnd, ref duration);
        // With no end marker, duration is narrowed to the text after the runtime marker, reusing
        // the same variable.
        HtmlHelper.GetHtmlElement(duration, CryptoHelper.ScrapedRuntimeStart, null, ref duration);
        // parseSec rewrites duration in place, and the value is stored only when it reports
        // success.
        if (HtmlHelper.parseSec(ref duration))
        {
            video.fDuration = Convert.ToInt32(duration);
        }

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.ScrapedDescriptionStart, CryptoHelper.ScrapedDescriptionEnd, ref video.VideoDescription);

        string videoId = null;
        string host = null;
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.ScrapedVideoIdStart, CryptoHelper.ScrapedVideoIdEnd, ref videoId);
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.ScrapedMediaHostStart, CryptoHelper.ScrapedMediaHostEnd, ref host);

        // In C#, concatenating null yields "", so a missing host or id still produces a link, only
        // a shorter one.
        QualityInfo qualityInfo = new QualityInfo(host + CryptoHelper.ScrapedFlvPath + videoId);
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
