using System;
using System.Linq;
using Downloader.Core.Interface;

/// <summary>
/// Parser for a site whose pages can redirect to an embed, hold a direct source plus key, or hold
/// hashed file entries for one or two MP4 qualities.
/// </summary>
public class EmbeddedVideoParser : SiteBase {
    /// <summary>
    /// Returns the last non-empty segment after splitting on the separator. An input made only of
    /// separators leaves an empty list, and Last throws.
    /// </summary>
    private string LastPathSegment(string input)
    {
        string[] separators = new[] {CryptoHelper.sf};
        return input.Split(separators, StringSplitOptions.RemoveEmptyEntries).ToList().Last();
    }

    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        // The page URL itself is checked for an embed id, so no page fetch is needed when one is
        // found.
        bool hasEmbed = false;
        HtmlHelper.isExpressionExist(page.PageUrl, CryptoHelper.tg, ref hasEmbed);
        if (hasEmbed)
        {
            string embedId = null;
            HtmlHelper.GetHtmlElement(page.PageUrl, CryptoHelper.th, CryptoHelper.ti, ref embedId);
            if (!string.IsNullOrEmpty(embedId))
            {
                video.RedirectedUrl = CryptoHelper.tj + embedId;
                m_error = ErrorCode.VIDEO_FROM_OTHER_SITE;
                return;
            }
        }

        page.PageHtml = HttpFetcher.Instance.RequestSource(page.PageUrl, null, null);

        // A marker in the fetched page means the video is hosted elsewhere. Code 74 means an embed
        // was found; 76 means the marker was there but no embed URL could be read.
        if (page.PageHtml.Contains(CryptoHelper.tl))
        {
            string embedUrl = null;
            if (HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.tm, CryptoHelper.tn, ref embedUrl) &&
                !string.IsNullOrEmpty(embedUrl))
            {
                video.RedirectedUrl = string.Format(CryptoHelper.tk, embedUrl);
                m_error = ErrorCode.VIDEO_FROM_OTHER_SITE;
                return;
            }

            m_error = ErrorCode.UNKNOWN_ERROR;
            return;
        }

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.sg, CryptoHelper.sh, ref video.m_title);
        if (video.m_title == null)
            HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.si, CryptoHelper.sj, ref video.m_title);
        string duration = null;
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.sk, CryptoHelper.sl, ref duration);
        video.fDuration = HtmlHelper.TotalSeconds(duration);

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.sm, CryptoHelper.sn, ref video.VideoDescription);
        string key = null;
        string source = null;
        // The direct-source branch returns without reaching the hash/file branch below, so the two
        // never mix.
        if (HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.so, CryptoHelper.sp, ref source))
        {
            TextUtil.fromUTF8toString(source, ref source);
            HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.to, CryptoHelper.tp, ref key);
            // A direct link is added only when both the source and the key are non-empty.
            if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(key))
            {
                QualityInfo directInfo = new QualityInfo(source + CryptoHelper.tq + key);
                video.AddVideoLinkInfo(directInfo);
            }

            bool hasAlternative = false;
            HtmlHelper.isExpressionExist(page.PageHtml, CryptoHelper.tr, ref hasAlternative);
            if (hasAlternative)
            {
                string altHash = null;
                string altFile = null;
                // This reuses source. The direct value is already consumed, so overwriting it with
                // the alternative block is harmless.
                HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.ts, CryptoHelper.tt, ref source);
                TextUtil.fromUTF8toString(source, ref source);
                HtmlHelper.GetHtmlElement(source, CryptoHelper.tu, CryptoHelper.tv, ref altHash);
                HtmlHelper.GetHtmlElement(source, CryptoHelper.tw, CryptoHelper.tx, ref altFile);
                if (!string.IsNullOrEmpty(altHash) && !string.IsNullOrEmpty(altFile))
                {
                    QualityInfo alternativeInfo = new QualityInfo(CryptoHelper.ty + altHash + CryptoHelper.tz + altFile);
                    video.AddVideoLinkInfo(alternativeInfo);
                }
            }

            return;
        }

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.sq, CryptoHelper.sr, ref source);
        TextUtil.fromUTF8toString(source, ref source);
        string hash = null;
        HtmlHelper.GetHtmlElement(source, CryptoHelper.ss, CryptoHelper.st, ref hash);
        string file = null;
        HtmlHelper.GetHtmlElement(source, CryptoHelper.su, CryptoHelper.sv, ref file);
        if (!string.IsNullOrEmpty(hash) && !string.IsNullOrEmpty(file))
        {
            // Only the file's last segment is kept, which yields the name at the end of the path.
            QualityInfo qualityInfo = new QualityInfo(CryptoHelper.sw + hash + CryptoHelper.sx + LastPathSegment(file));
            qualityInfo.Format = FormatType.MP4;
            video.AddVideoLinkInfo(qualityInfo);
        }

        bool hasSecondQuality = false;
        HtmlHelper.isExpressionExist(source, CryptoHelper.sy, ref hasSecondQuality);
        if (!hasSecondQuality)
        {
            return;
        }

        // Narrows source to the second block, so the hash and file read below belong to the second
        // quality and not the first.
        HtmlHelper.GetHtmlElement(source, CryptoHelper.sz, null, ref source);
        HtmlHelper.GetHtmlElement(source, CryptoHelper.ta, CryptoHelper.tb, ref hash);
        HtmlHelper.GetHtmlElement(source, CryptoHelper.tc, CryptoHelper.td, ref file);
        // The second quality is skipped unless both parts were found. The first quality, if added,
        // stays in place.
        if (string.IsNullOrEmpty(hash) || string.IsNullOrEmpty(file))
        {
            return;
        }

        QualityInfo secondQualityInfo = new QualityInfo(CryptoHelper.te + hash + CryptoHelper.tf + LastPathSegment(file));
        secondQualityInfo.Format = FormatType.MP4;
        video.AddVideoLinkInfo(secondQualityInfo);
    }

    public override SiteKind SiteID
    {
        get
        {
            return SiteKind.EMBEDDED_SITE;
        }
    }

    public EmbeddedVideoParser()
    {
    }
}
