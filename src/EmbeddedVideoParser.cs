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
    private string ext(string input)
    {
        string[] array = new[] {CryptoHelper.sf};
        string result = input.Split(array, StringSplitOptions.RemoveEmptyEntries).ToList().Last();
        return result;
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
        HtmlHelper.isExpressionExist(page.eh, CryptoHelper.tg, ref hasEmbed);
        if (hasEmbed)
        {
            string embedId = null;
            HtmlHelper.GetHtmlElement(page.eh, CryptoHelper.th, CryptoHelper.ti, ref embedId);
            if (!string.IsNullOrEmpty(embedId))
            {
                video.em = CryptoHelper.tj + embedId;
                eg = 74u;
                return;
            }
        }

        page.ei = HttpFetcher.Instance.RequestSource(page.eh, null, null);

        // A marker in the fetched page means the video is hosted elsewhere. Code 74 means an embed
        // was found; 76 means the marker was there but no embed URL could be read.
        if (page.ei.Contains(CryptoHelper.tl))
        {
            string embedUrl = null;
            if (HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.tm, CryptoHelper.tn, ref embedUrl) &&
                !string.IsNullOrEmpty(embedUrl))
            {
                video.em = string.Format(CryptoHelper.tk, embedUrl);
                eg = 74u;
                return;
            }

            eg = 76u;
            return;
        }

        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.sg, CryptoHelper.sh, ref video.ep);
        if (video.ep == null)
            HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.si, CryptoHelper.sj, ref video.ep);
        string s = null;
        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.sk, CryptoHelper.sl, ref s);
        video.ex = HtmlHelper.TotalSeconds(s);

        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.sm, CryptoHelper.sn, ref video.eo);
        string key = null;
        string source = null;
        // The direct-source branch returns without reaching the hash/file branch below, so the two
        // never mix.
        if (HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.so, CryptoHelper.sp, ref source))
        {
            TextUtil.fromUTF8toString(source, ref source);
            HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.to, CryptoHelper.tp, ref key);
            // A direct link is added only when both the source and the key are non-empty.
            if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(key))
            {
                QualityInfo directInfo = new QualityInfo(source + CryptoHelper.tq + key);
                video.AddVideoLinkInfo(directInfo);
            }

            bool hasAlternative = false;
            HtmlHelper.isExpressionExist(page.ei, CryptoHelper.tr, ref hasAlternative);
            if (hasAlternative)
            {
                string altHash = null;
                string altFile = null;
                // This reuses source. The direct value is already consumed, so overwriting it with
                // the alternative block is harmless.
                HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.ts, CryptoHelper.tt, ref source);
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

        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.sq, CryptoHelper.sr, ref source);
        TextUtil.fromUTF8toString(source, ref source);
        string hash = null;
        HtmlHelper.GetHtmlElement(source, CryptoHelper.ss, CryptoHelper.st, ref hash);
        string file = null;
        HtmlHelper.GetHtmlElement(source, CryptoHelper.su, CryptoHelper.sv, ref file);
        if (!string.IsNullOrEmpty(hash) && !string.IsNullOrEmpty(file))
        {
            // Only the file's last segment is kept, which yields the name at the end of the path.
            QualityInfo qualityInfo = new QualityInfo(CryptoHelper.sw + hash + CryptoHelper.sx + ext(file));
            qualityInfo.ff = FormatType.MP4;
            video.AddVideoLinkInfo(qualityInfo);
        }

        bool flag = false;
        HtmlHelper.isExpressionExist(source, CryptoHelper.sy, ref flag);
        if (!flag)
        {
            return;
        }

        // Narrows source to the second block, so the hash and file read below belong to the second
        // quality and not the first.
        HtmlHelper.GetHtmlElement(source, CryptoHelper.sz, (string) null, ref source);
        HtmlHelper.GetHtmlElement(source, CryptoHelper.ta, CryptoHelper.tb, ref hash);
        HtmlHelper.GetHtmlElement(source, CryptoHelper.tc, CryptoHelper.td, ref file);
        // The second quality is skipped unless both parts were found. The first quality, if added,
        // stays in place.
        if (string.IsNullOrEmpty(hash) || string.IsNullOrEmpty(file))
        {
            return;
        }

        QualityInfo qualityInfo2 = new QualityInfo(CryptoHelper.te + hash + CryptoHelper.tf + ext(file));
        qualityInfo2.ff = FormatType.MP4;
        video.AddVideoLinkInfo(qualityInfo2);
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
