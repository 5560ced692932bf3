/*
 * Generic parser for sites without their own parser. It fetches the page, takes the og title or
 * else the plain title, and reads a regex-captured description. It adds the first matched media
 * link as the only link. When no link is found it sets VIDEO_FILE_NOT_FOUND and adds nothing.
 */
using System;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class FallbackVideoParser : SiteBase {
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        page.PageHtml = HttpFetcher.Instance.RequestSource(page.PageUrl, null, null);

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.FallbackVideoOgTitleStart, CryptoHelper.FallbackVideoOgTitleEnd, ref video.m_title);
        // The fallback title is tried only when the og title is null, not when it is empty.
        if (video.m_title == null)
            HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.FallbackVideoTitleStart, CryptoHelper.FallbackVideoTitleEnd, ref video.m_title);
        Match descriptionMatch = Regex.Match(page.PageHtml, CryptoHelper.FallbackVideoDescriptionPattern);
        if (descriptionMatch.Success)
        {
            // The capture is percent-decoded, so for example "%20" becomes a space.
            video.VideoDescription = Uri.UnescapeDataString(descriptionMatch.Groups[1].ToString());
        }

        string mediaUrl = null;
        Match mediaMatch = Regex.Match(page.PageHtml, CryptoHelper.FallbackVideoMediaLinkPattern);
        if (mediaMatch.Success)
        {
            mediaUrl = mediaMatch.Groups[1].ToString();
        }

        // An empty capture is treated the same as no match.
        if (!string.IsNullOrEmpty(mediaUrl))
        {
            QualityInfo qualityInfo = new QualityInfo(mediaUrl);
            video.AddVideoLinkInfo(qualityInfo);
            return;
        }

        m_error = ErrorCode.VIDEO_FILE_NOT_FOUND;
    }

    public override SiteKind SiteID
    {
        get
        {
            return SiteKind.FALLBACK_SITE;
        }
    }

    public FallbackVideoParser()
    {
    }
}
