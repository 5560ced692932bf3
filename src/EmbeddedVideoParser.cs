/*
 * Turns a page into either a redirect to another site or one or more download links. The URL
 * itself is checked first for an embedded player, and when an id is found the page is redirected
 * without being fetched. Otherwise the page is fetched. If the page carries an external player
 * marker, the result is a redirect or UNKNOWN_ERROR. If it has a source element, it yields a keyed
 * direct link and possibly an HD link. Any other page is read from a decoded sequence block for an
 * SD MP4 link and possibly an HQ MP4 link. LastPathSegment reduces file paths to their final part.
 */
using System;
using System.Linq;
using Downloader.Core.Interface;

public class EmbeddedVideoParser : SiteBase {
    /// <summary>
    /// Splits on the separator, drops empty pieces and keeps the last one. For pieces "x", "", "y"
    /// the result is "y", and a trailing separator is ignored. Input made only of separators leaves
    /// no pieces, and then Last() throws InvalidOperationException.
    /// </summary>
    private string LastPathSegment(string input)
    {
        string[] separators = new[] {CryptoHelper.EmbeddedPathSeparator};
        return input.Split(separators, StringSplitOptions.RemoveEmptyEntries).ToList().Last();
    }

    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo video)
    {
        bool hasEmbed = false;
        // This check runs on the URL before any request, so an embed URL with an id costs no
        // fetch.
        HtmlHelper.isExpressionExist(page.PageUrl, CryptoHelper.EmbeddedPlayerUrlPattern, ref hasEmbed);
        if (hasEmbed)
        {
            string embedId = null;
            HtmlHelper.GetHtmlElement(page.PageUrl, CryptoHelper.EmbeddedPlayerIdStart, CryptoHelper.EmbeddedPlayerIdEnd, ref embedId);
            // An empty id falls through to the normal fetch-and-parse path.
            if (!string.IsNullOrEmpty(embedId))
            {
                video.RedirectedUrl = CryptoHelper.EmbeddedVideoUrlPrefix + embedId;
                m_error = ErrorCode.VIDEO_FROM_OTHER_SITE;
                return;
            }
        }

        page.PageHtml = HttpFetcher.Instance.RequestSource(page.PageUrl, null, null);

        if (page.PageHtml.Contains(CryptoHelper.EmbeddedExternalPlayerMarker))
        {
            string embedUrl = null;
            // Both a successful extraction and a non-empty value are needed. Otherwise the page
            // gets UNKNOWN_ERROR and no links.
            if (HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedExternalIdStart, CryptoHelper.EmbeddedExternalIdEnd, ref embedUrl) &&
                !string.IsNullOrEmpty(embedUrl))
            {
                video.RedirectedUrl = string.Format(CryptoHelper.EmbeddedExternalUrlFormat, embedUrl);
                m_error = ErrorCode.VIDEO_FROM_OTHER_SITE;
                return;
            }

            m_error = ErrorCode.UNKNOWN_ERROR;
            return;
        }

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedOgTitleStart, CryptoHelper.EmbeddedOgTitleEnd, ref video.m_title);
        // The plain title is tried only when the og title is null; an empty og title is kept.
        if (video.m_title == null)
            HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedTitleStart, CryptoHelper.EmbeddedTitleEnd, ref video.m_title);
        string duration = null;
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedDurationStart, CryptoHelper.EmbeddedDurationEnd, ref duration);
        video.fDuration = HtmlHelper.TotalSeconds(duration);

        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedDescriptionStart, CryptoHelper.EmbeddedDescriptionEnd, ref video.VideoDescription);
        string key = null;
        string source = null;
        // Whatever happens inside this branch, it returns. So the sequence path below runs only
        // for pages without this element.
        if (HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedSourceStart, CryptoHelper.EmbeddedSourceEnd, ref source))
        {
            // Decodes in place, writing the result back into source.
            TextUtil.fromUTF8toString(source, ref source);
            HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedKeyStart, CryptoHelper.EmbeddedKeyEnd, ref key);
            // The direct link needs both the source and the key; the key is appended with its
            // parameter name.
            if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(key))
            {
                QualityInfo directInfo = new QualityInfo(source + CryptoHelper.EmbeddedKeyParameter + key);
                video.AddVideoLinkInfo(directInfo);
            }

            bool hasAlternative = false;
            HtmlHelper.isExpressionExist(page.PageHtml, CryptoHelper.EmbeddedHdVideoPattern, ref hasAlternative);
            if (hasAlternative)
            {
                string altHash = null;
                string altFile = null;
                // source is overwritten with the HD block here, after the direct link has already
                // been built. An HD link can therefore be added even when no direct link was.
                HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedHdVideoStart, CryptoHelper.EmbeddedHdVideoEnd, ref source);
                TextUtil.fromUTF8toString(source, ref source);
                HtmlHelper.GetHtmlElement(source, CryptoHelper.EmbeddedHdHashStart, CryptoHelper.EmbeddedHdHashEnd, ref altHash);
                HtmlHelper.GetHtmlElement(source, CryptoHelper.EmbeddedHdFileStart, CryptoHelper.EmbeddedHdFileEnd, ref altFile);
                if (!string.IsNullOrEmpty(altHash) && !string.IsNullOrEmpty(altFile))
                {
                    QualityInfo alternativeInfo = new QualityInfo(CryptoHelper.EmbeddedHdUrlPrefix + altHash + CryptoHelper.EmbeddedHdUrlSeparator + altFile);
                    video.AddVideoLinkInfo(alternativeInfo);
                }
            }

            return;
        }

        // The sequence block is decoded and then searched on its own, not the whole page.
        HtmlHelper.GetHtmlElement(page.PageHtml, CryptoHelper.EmbeddedSequenceStart, CryptoHelper.EmbeddedSequenceEnd, ref source);
        TextUtil.fromUTF8toString(source, ref source);
        string hash = null;
        HtmlHelper.GetHtmlElement(source, CryptoHelper.EmbeddedSdHashStart, CryptoHelper.EmbeddedSdHashEnd, ref hash);
        string file = null;
        HtmlHelper.GetHtmlElement(source, CryptoHelper.EmbeddedSdFileStart, CryptoHelper.EmbeddedSdFileEnd, ref file);
        if (!string.IsNullOrEmpty(hash) && !string.IsNullOrEmpty(file))
        {
            // The SD link joins a prefix, the hash and only the last segment of the file path, and
            // is tagged MP4.
            QualityInfo qualityInfo = new QualityInfo(CryptoHelper.EmbeddedSdUrlPrefix + hash + CryptoHelper.EmbeddedSdUrlSeparator + LastPathSegment(file));
            qualityInfo.Format = FormatType.MP4;
            video.AddVideoLinkInfo(qualityInfo);
        }

        bool hasSecondQuality = false;
        // The HQ marker is looked for inside the decoded sequence. Without it, the SD link is the
        // only result.
        HtmlHelper.isExpressionExist(source, CryptoHelper.EmbeddedHqMarker, ref hasSecondQuality);
        if (!hasSecondQuality)
        {
            return;
        }

        // With no end marker, source is narrowed to the text after the HQ block start. hash and
        // file are then reassigned; the SD link was already added and keeps its own URL.
        HtmlHelper.GetHtmlElement(source, CryptoHelper.EmbeddedHqBlockStart, null, ref source);
        HtmlHelper.GetHtmlElement(source, CryptoHelper.EmbeddedHqHashStart, CryptoHelper.EmbeddedHqHashEnd, ref hash);
        HtmlHelper.GetHtmlElement(source, CryptoHelper.EmbeddedHqFileStart, CryptoHelper.EmbeddedHqFileEnd, ref file);
        // If either HQ value is missing, only the SD link remains.
        if (string.IsNullOrEmpty(hash) || string.IsNullOrEmpty(file))
        {
            return;
        }

        QualityInfo secondQualityInfo = new QualityInfo(CryptoHelper.EmbeddedHqUrlPrefix + hash + CryptoHelper.EmbeddedHqUrlSeparator + LastPathSegment(file));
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
