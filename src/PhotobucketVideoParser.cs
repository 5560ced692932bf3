using System;
using Downloader.Core.Interface;

/// <summary>
/// Parser for Photobucket pages. Each page yields one FLV link.
/// </summary>
public class PhotobucketVideoParser : SiteBase {
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        bool result = true;
        return result;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        page.ei = HttpFetcher.Instance.RequestSource(page.eh, null, null);

        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.apc, CryptoHelper.apd, ref video.ep);
        // A second pattern is tried only when the first found nothing at all; an empty string does
        // not trigger it.
        if (video.ep == null)
            HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.ape, CryptoHelper.apf, ref video.ep);
        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.apg, CryptoHelper.aph, ref video.eo);
        if (video.eo != null)
        {
            // The page holds the description URL-escaped, so it is unescaped before it is stored.
            video.eo = Uri.UnescapeDataString(video.eo);
        }

        string input = null;
        HtmlHelper.GetHtmlElement(page.ei, CryptoHelper.apa, CryptoHelper.apb, ref input);
        // A page without the link pattern has no video.
        if (input == null)
        {
            eg = 68u;
            return;
        }
        QualityInfo qualityInfo = new QualityInfo(Uri.UnescapeDataString(input));
        qualityInfo.ff = FormatType.FLV;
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
