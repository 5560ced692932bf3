/*
 * Turns a video page URL into one download URL per quality listed in the site's info response.
 * ParseSingleVideo pulls two query segments from the page URL, requests the info text once and
 * reads the title from it. GetQualityUrls parses the quality button data into QualityEntry pairs.
 * For each pair, FillQualityData rebuilds the base video URL and rewrites its quality marker to
 * name that entry. The resulting URLs keep the entry order and are each added as a QualityInfo.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using Downloader.Core.Interface;

public class PandoraTvParser : SiteBase
{

    //generate quality standard
    private string GetQulityStandard(string url)
    {
        // Checks run in order and the first marker found wins, so a URL containing both the 480
        // and 360 markers gets the HQ keyword; if none is found the default keyword is returned.
        if (url.Contains(CryptoHelper.PANDORA_CHECK_QUALITY_480))
        {
            return CryptoHelper.PANDORA_REPLACE_HQ_KEYWORD;
        }
        if (url.Contains(CryptoHelper.PANDORA_CHECK_QUALITY_360))
        {
            return CryptoHelper.PANDORA_REPLACE_SQ_KEYWORD;
        }
        if (url.Contains(CryptoHelper.PANDORA_CHECK_QUALITY_960))
        {
            return CryptoHelper.PANDORA_REPLACE_FQ_KEYWORD;
        }
        return CryptoHelper.PANDORA_DEFAULT_QUALITY_KEYWORD;
    }

    private void ReplaceQualityStandard(ref string url, QualityEntry quality)
    {
        string standard = GetQulityStandard(url);
        // There are four rewrite cases, chosen by whether the URL has the host keyword and whether
        // the requested quality equals the URL's current standard.
        if (url.Contains(CryptoHelper.PANDORA_CHECK_HOST_KEYWORD))
        {
            if (quality.Quality == standard)
            {
                url = url.Replace(CryptoHelper.PANDORA_HOST_SAME_FIND, CryptoHelper.PANDORA_HOST_SAME_REPLACE);
            }
            else
            {
                url = url.Replace(CryptoHelper.PANDORA_HOST_OTHER_FIND, CryptoHelper.PANDORA_HOST_OTHER_REPLACE);
            }
        }
        else
        {
            if (quality.Quality == standard)
            {
                url = url.Replace(CryptoHelper.PANDORA_PATH_SAME_FIND, CryptoHelper.PANDORA_PATH_SAME_REPLACE);
            }
            else
            {
                url = url.Replace(CryptoHelper.PANDORA_PATH_OTHER_FIND, CryptoHelper.PANDORA_PATH_OTHER_REPLACE);
            }
        }
        // This runs after the host or path rewrite, but the marker it looks for comes from the
        // standard computed before that rewrite.
        url = url.Replace(CryptoHelper.PANDORA_QUALITY_PREFIX + standard + CryptoHelper.PANDORA_QUALITY_SUFFIX, CryptoHelper.PANDORA_NEW_QUALITY_PREFIX + quality.Quality + CryptoHelper.PANDORA_NEW_QUALITY_SUFFIX);
    }

    //select quality btn
    private List<QualityEntry> GetQualityEntries(string dataSource)
    {
        string qualityBlock = Regex.Match(dataSource, CryptoHelper.PANDORA_QUALITY_BTN_DATA_SELECT, RegexOptions.Singleline).Groups[1].ToString();
        // Takes the text between the first '{' and '}' and splits it on commas. A block without
        // braces makes index 1 throw IndexOutOfRangeException, and a comma inside a value would
        // split one pair in two.
        string[] qualityPairs = qualityBlock.Split(new char[] { '{', '}' })[1].Split(new char[] { ',' });

        List<QualityEntry> qualityEntries = new List<QualityEntry>();
        foreach (string pair in qualityPairs)
        {
            // For a pair "x":"y", splitting on quotes gives ["", x, :, y, ""], so the value y
            // becomes Quality and the name x becomes Url.
            string quality = pair.Split(new char[] { '"' })[3];
            string key = pair.Split(new char[] { '"' })[1];
            qualityEntries.Add(new QualityEntry(quality, key));
        }
        return qualityEntries;
    }

    private List<string> GetQualityUrls(string dataSource)
    {
        List<QualityEntry> qualityEntries = GetQualityEntries(dataSource);
        System.Collections.Generic.List<string> qualityUrls = new List<string>();
        qualityEntries.ForEach(delegate(QualityEntry quality)
        {
            string qualityUrl = FillQualityData(dataSource, quality);
            qualityUrls.Add(qualityUrl);
        });
        return qualityUrls;
    }

    private string RequestVideoInfo(string videoHash, string viewKey)
    {
        // ParseSingleVideo passes the video hash first, but the view key goes first in the request
        // URL.
        using (WebResponse response = WebRequest.Create(CryptoHelper.PANDORA_SECRET_1 + viewKey + CryptoHelper.PANDORA_SECRET_2 + videoHash + CryptoHelper.PANDORA_SECRET_3).GetResponse())
        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            return sr.ReadToEnd();
    }

    private string GetTitle(string dataSource)
    {
        string titleFind = Regex.Match(dataSource, CryptoHelper.PANDORA_TITLE_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        // The element after the first quote is returned; a title block with no quote throws
        // IndexOutOfRangeException.
        return titleFind.Split(new char[] { '"' })[1];
    }

    private string GetBaseVideoUrl(string dataSource)
    {
        var videoUrlFind = Regex.Match(dataSource, CryptoHelper.PANDORA_DATAURL_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        return (videoUrlFind.Split(new char[] { '"' })[1] + CryptoHelper.PANDORA_REPLACE_HTTPHOST).Replace(CryptoHelper.PANDORA_HOST_FIND, CryptoHelper.PANDORA_HOST_REPLACE);
    }

    protected override bool isSingleVideo(PageData data)
    {
        return true;
    }

    private string FillQualityData(string data, QualityEntry quality)
    {
        // The base URL is rebuilt from the data source on every call, so each entry's rewrite
        // starts from an unmodified URL rather than from a previous entry's result.
        string video = GetBaseVideoUrl(data);
        ReplaceQualityStandard(ref video, quality);
        // The entry's Url, which holds the name read before the colon, is appended unchanged after
        // the rewritten base.
        string qualityUrl = video + quality.Url + CryptoHelper.PANDORA_REPLACE_EXCEPT_QUALITY_KEYWORD;
        return qualityUrl;
    }


    protected override void ParseSingleVideo(PageData data, SingleVideoInfo single)
    {
        string videoHash = "";
        string viewKey = "";
        SplitUrlKeys(data.url, ref videoHash, ref viewKey);
        string dataSource = RequestVideoInfo(videoHash, viewKey);
        single.title = GetTitle(dataSource);

        List<string> qualitys = GetQualityUrls(dataSource);
        qualitys.ForEach(delegate(string qualityItem)
        {
            QualityInfo quality = new QualityInfo(qualityItem);
            single.AddVideoLinkInfo(quality);
        });
    }

    private void SplitUrlKeys(string url, ref string videoHash, ref string viewKey)
    {
        // Each stored value is the whole name=value segment, not just the value. If several
        // segments match, the last one wins; if none match, the empty strings from the caller
        // remain.
        string[] tempUrlString = url.Split(new char[] { '?', '&' });
        foreach (string urlItem in tempUrlString)
        {
            if (urlItem.Contains(CryptoHelper.PANDORA_FIND_VIDEOHASH))
            {
                videoHash = urlItem;
            }
            if (urlItem.Contains(CryptoHelper.PANDORA_FIND_VIEWKEY))
            {
                viewKey = urlItem;
            }
        }
    }

    public override SiteKind SiteID
    {
        get { return SiteKind.PANDORA_TV; }
    }

    private class QualityEntry
    {
        private string quality;
        private string url;

        public QualityEntry(string quality, string url)
        {
            this.quality = quality;
            this.url = url;
        }

        public string Quality
        {
            get { return quality; }
        }

        public string Url
        {
            get { return url; }
        }
    }
}
