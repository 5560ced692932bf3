/*
 * Parses a single-video page. It downloads the page HTML, finds a video id in the page, the URL or
 * a redirect header, and queries two XML sources keyed by that id. From the first source it takes
 * the title, the duration and the data for a key-based link. From the second it takes an optional
 * direct link. Both links are added as non-adaptive FLV entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;
using Downloader.Core.JScriptModule;

public class SingleVideoSite : SiteBase
{
    public SingleVideoSite()
    {
    }

    /// <summary>
    /// Any page is treated as a single video.
    /// </summary>
    protected override bool isSingleVideo(SiteBase.PageData page)
    {
        return true;
    }

    protected override void ParseSingleVideo(SiteBase.PageData page, SingleVideoInfo info)
    {
        // The result is stored in the inherited m_error rather than thrown.
        m_error = Process(page, info);
    }

    // Downloads the page, finds the video id and collects title, duration and links
    public static uint Process(SiteBase.PageData page, SingleVideoInfo info)
    {
        string encryptedKey = null;
        int keyParam1 = -1;
        int keyParam2 = -1;
        string host = null;
        string videoId = null;

        HttpWebRequest request = HttpSession.Instance().CreateRequest(page.Url);
        HttpWebResponse response = HttpSession.Instance().GetResponse(request);

        using (Stream stream = response.GetResponseStream())
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                // The HTML is kept on the page object, so the caller can reuse it.
                page.Html = reader.ReadToEnd();
            }
        }

        // Looks in three places in turn (the page body, the request URL and the response Location
        // header), using capture group 1 of the first match.
        Match match = Regex.Match(page.Html, "");
        if (!match.Success)
        {
            match = Regex.Match(page.Url, "");
            if (!match.Success)
            {
                match = Regex.Match(response.Headers[HttpResponseHeader.Location] ?? string.Empty, "");
                if (!match.Success)
                    return ErrorCode.VIDEO_FILE_NOT_FOUND;
            }
        }
        videoId = match.Groups[1].ToString();

        bool decoded = false;
        List<string> keys = new List<string>();
        keys.Add("");
        keys.Add("");
        keys.Add("");
        keys.Add("");
        keys.Add("");
        keys.Add("");
        keys.Add("");
        keys.Add("");
        Hashtable values = new Hashtable();

        // The second source is queried only when the first fails, and the method gives up only
        // when both fail.
        if (!HtmlHelper.parseXML("" + videoId, "", keys, ref values) &&
            !HtmlHelper.parseXML("" + videoId, "", keys, ref values))
            return ErrorCode.VIDEO_FILE_NOT_FOUND;

        info.m_title = Convert.ToString(values[""]);
        // Plus signs become spaces before decoding. The decoded flag is checked only after the
        // duration and key fields are read, so on failure info can still hold a title and a
        // duration.
        info.m_title = info.m_title.Replace('+', ' ');
        decoded = TextUtil.fromUTF8toString(info.m_title, ref info.m_title);

        string duration = Convert.ToString(values[""]);
        if (!string.IsNullOrEmpty(duration))
            info.m_duration = Convert.ToInt64(duration);

        encryptedKey = Convert.ToString(values[""]);
        // Convert.ToInt32 turns a missing value into 0 instead of throwing.
        keyParam1 = Convert.ToInt32(values[""]);
        keyParam2 = Convert.ToInt32(values[""]);
        host = Convert.ToString(values[""]);

        if (!decoded)
            return ErrorCode.VIDEO_FILE_NOT_FOUND;

        string key = new Decrypter().decrypt(encryptedKey, keyParam1, keyParam2);

        // The key-based link is added only when decryption yields a non-empty key.
        if (!string.IsNullOrEmpty(key))
        {
            QualityInfo keyedLink = new QualityInfo("" + host + "" + key + "");
            keyedLink.Format = FormatType.FLV;
            keyedLink.IsAdaptive = false;
            info.AddVideoLinkInfo(keyedLink);
        }

        keys = new List<string>();
        keys.Add("");
        values = new Hashtable();

        // The fallback's own result is ignored. If both lookups fail, values stays empty,
        // Convert.ToString gives an empty string, and no direct link is added.
        if (!HtmlHelper.parseXML("" + videoId, "", keys, ref values))
            HtmlHelper.parseXML("" + videoId, "", keys, ref values);

        string directUrl = Uri.UnescapeDataString(Convert.ToString(values[""]));
        if (!string.IsNullOrEmpty(directUrl))
        {
            QualityInfo directLink = new QualityInfo(directUrl);
            directLink.Format = FormatType.FLV;
            directLink.IsAdaptive = false;
            info.AddVideoLinkInfo(directLink);
        }

        // Success is returned even when no link was added; HtmlParser treats a single-video result
        // with zero links as a case for its fallback.
        return (uint) ErrorCodes.NoError;
    }

    public override SiteKind SiteID
    {
        get
        {
            return SiteKind.SINGLE_VIDEO;
        }
    }
}
