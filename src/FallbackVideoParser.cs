using System;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

/// <summary>
/// Generic parser used when no site-specific parser applies. It keeps the first media link that a
/// pattern finds.
/// </summary>
public class FallbackVideoParser : SiteBase {
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        page.ei = HttpFetcher.Instance.RequestSource(page.eh, null, null);

        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.ua, CryptoHelper.ub, ref video.ep);
        // The alternate title pattern runs only when the first pattern set nothing.
        if (video.ep == null)
            HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.uc, CryptoHelper.ud, ref video.ep);
        Match match = Regex.Match(page.ei, CryptoHelper.ue);
        if (match.Success)
        {
            video.eo = Uri.UnescapeDataString(match.Groups[1].ToString());
        }

        string input2 = null;
        Match match2 = Regex.Match(page.ei, CryptoHelper.uf);
        if (match2.Success)
        {
            input2 = match2.Groups[1].ToString();
        }

        // A match that captures an empty string counts as not found, so the code falls through to
        // failure code 68 and no link is added.
        if (!string.IsNullOrEmpty(input2))
        {
            QualityInfo qualityInfo = new QualityInfo(input2);
            video.AddVideoLinkInfo(qualityInfo);
            return;
        }

        eg = 68u;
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
