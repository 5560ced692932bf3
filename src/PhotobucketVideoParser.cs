/*
 * Fetches a page, reads its title, description and one link, and adds that link as a single FLV
 * quality. The title comes from the plain title markers, or from the og title markers only when
 * the first lookup leaves it null. Both the description and the link are percent-decoded. A page
 * without a link gets VIDEO_FILE_NOT_FOUND and no quality.
 */
using System;
using Downloader.Core.Interface;

public class PhotobucketVideoParser : SiteBase {
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        page.PageHtml = HttpFetcher.Instance.RequestSource(page.PageUrl, null, null);

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.PhotobucketTitleStart, CryptoHelper.PhotobucketTitleEnd, ref video.m_title);
        if (video.m_title == null)
            HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.PhotobucketOgTitleStart, CryptoHelper.PhotobucketOgTitleEnd, ref video.m_title);
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.PhotobucketDescriptionStart, CryptoHelper.PhotobucketDescriptionEnd, ref video.VideoDescription);
        // Uri.UnescapeDataString throws ArgumentNullException on null, so it runs only when a
        // description was found.
        if (video.VideoDescription != null)
        {
            video.VideoDescription = Uri.UnescapeDataString(video.VideoDescription);
        }

        string videoUrl = null;
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.PhotobucketLinkStart, CryptoHelper.PhotobucketLinkEnd, ref videoUrl);
        // A page without the link pattern has no video.
        if (videoUrl == null)
        {
            m_error = ErrorCode.VIDEO_FILE_NOT_FOUND;
            return;
        }
        // Only a null link counts as missing above; an empty capture still gets here and yields an
        // empty URL. The link is decoded and tagged FLV.
        QualityInfo qualityInfo = new QualityInfo(Uri.UnescapeDataString(videoUrl));
        qualityInfo.Format = FormatType.FLV;
        video.AddVideoLinkInfo(qualityInfo);
    }

    public override SiteKind SiteID
    {
        get
        {
            return SiteKind.PHOTOBUCKET_COM;
        }
    }

    public PhotobucketVideoParser()
    {
    }
}
