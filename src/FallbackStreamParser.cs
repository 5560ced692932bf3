/*
 * Resolves a video page into either a hand-off link or a direct stream URL. ParseSingleVideo
 * fetches the page and reads an id and a type from it. It first asks BuildEmbeddedLink whether the
 * type maps to a known link prefix; a hit sets single.Link and a warning status. Otherwise
 * RequestStreamUrl makes a second request keyed by a stream id taken from the page, and GetTitle
 * names the result. An empty stream URL sets an error status.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class FallbackStreamParser : SiteBase
{
    /// <summary>
    /// Two-stage search: narrow the page to a block, then find the title inside it; any failed
    /// match yields an empty string, not null.
    /// </summary>
    private string GetTitle(string page)
    {
        string titleBlock = Regex.Match(page, CryptoHelper.FALLBACK_TITLE_BLOCK_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        return Regex.Match(titleBlock, CryptoHelper.FALLBACK_TITLE_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();
    }

    private string BuildEmbeddedLink(string type, string id)
    {
        // Checks run in order and the first contained marker wins; no match returns null, which
        // the caller treats as the cue to try the stream request instead.
        if (type.Contains(CryptoHelper.FALLBACK_TYPE_1))
        {
            return CryptoHelper.FALLBACK_LINK_PREFIX_1 + id;
        }
        if (type.Contains(CryptoHelper.FALLBACK_TYPE_2))
        {
            return CryptoHelper.FALLBACK_LINK_PREFIX_2 + id;
        }
        if (type.Contains(CryptoHelper.FALLBACK_TYPE_3))
        {
            return CryptoHelper.FALLBACK_LINK_PREFIX_3 + id;
        }
        return null;
    }

    private string RequestStreamUrl(string page)
    {
        string streamBlock = Regex.Match(page, CryptoHelper.FALLBACK_STREAM_BLOCK_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        string streamId = Regex.Match(streamBlock, CryptoHelper.FALLBACK_STREAM_ID_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        return HttpFetcher.Instance.RequestSource(CryptoHelper.FALLBACK_STREAM_REQUEST_URL + streamId, new WebHeaderCollection(), null)
            .Replace(CryptoHelper.FALLBACK_STREAM_REMOVE_1, "")
            .Replace(CryptoHelper.FALLBACK_STREAM_REMOVE_2, "");
    }

    protected override bool isSingleVideo(PageData data)
    {
        return true;
    }

    protected override void ParseSingleVideo(PageData data, SingleVideoInfo single)
    {
        data.page = HttpFetcher.Instance.RequestSource(data.url, new WebHeaderCollection(), null);

        Match idMatch = Regex.Match(data.page, CryptoHelper.FALLBACK_ID_FIND_REGEX, RegexOptions.Singleline);
        Match typeMatch = Regex.Match(data.page, CryptoHelper.FALLBACK_TYPE_FIND_REGEX, RegexOptions.Singleline);
        string id = idMatch.Groups[1].Value;
        string type = typeMatch.Groups[1].Value;
        // Both matches are required; if either fails the method returns without touching the link,
        // the qualities or the status.
        if (!idMatch.Success || !typeMatch.Success)
        {
            return;
        }

        string videoUrl = BuildEmbeddedLink(type, id);
        if (!String.IsNullOrEmpty(videoUrl))
        {
            single.Link = videoUrl;
            status = STATUS.WARNNING;
            return;
        }

        videoUrl = RequestStreamUrl(data.page);
        if (!String.IsNullOrEmpty(videoUrl))
        {
            single.title = GetTitle(data.page);
            QualityInfo quality = new QualityInfo(videoUrl);
            single.AddVideoLinkInfo(quality);
        }
        else
        {
            status = STATUS.ERROR;
        }
    }

    public override SiteKind SiteID
    {
        get { return SiteKind.FALLBACK_STREAM; }
    }
}
