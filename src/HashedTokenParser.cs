/*
 * Builds a direct video link by hashing the page's id into an API token. ParseSingleVideo takes
 * the id from the URL and appends a fixed suffix, and GetSecurityCode turns that into lowercase
 * SHA-256 hex. The id and the hash form the JSON API URL, which GetJsonData fetches with the page
 * URL as referer. The video URL is pulled from that JSON, while GetTitle fetches the page itself
 * in a separate request.
 */
using System;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

#pragma warning disable 612,618
public class HashedTokenParser : SiteBase
{
    private string GetJsonData(string url, string referer)
    {
        WebRequest request = WebRequest.Create(url);
        HttpWebRequest httpwebReq = (HttpWebRequest)request;
        httpwebReq.Referer = referer;
        httpwebReq.UserAgent = CryptoHelper.USER_AGENT;

        // GetResponse throws WebException on HTTP error statuses, so a failed API call propagates
        // to the caller.
        using (WebResponse response = request.GetResponse())
        using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
            return (readStream.ReadToEnd());
    }

    private string GetTitle(string url)
    {

        string urladata = HttpFetcher.Instance.RequestSource(url, null, null);
        return Regex.Match(urladata, CryptoHelper.REDTUBE_TITLE_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString().Replace(CryptoHelper.REDTUBE_REPLACE_NEW_LINE, "");
    }

    #region single Video
    protected override bool isSingleVideo(PageData data)
    {
        return true;
    }

    protected override void ParseSingleVideo(PageData data, SingleVideoInfo single)
    {
        string url_ID = Regex.Match(data.url, CryptoHelper.REDTUBE_ID_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        string tokenSource = url_ID + CryptoHelper.REDTUBE_REPLACE_APIID;
        string secureCode = GetSecurityCode(tokenSource);
        string jsonUrl = CryptoHelper.REDTUBE_JSON_API_URL + url_ID + CryptoHelper.REDTUBE_REPLACE_API_JSON + secureCode;
        string jsonContent = GetJsonData(jsonUrl, data.url);

        string rawVideoUrl = Regex.Match(jsonContent, CryptoHelper.REDTUBE_VIDEOURL_FIND_REGEX, RegexOptions.Singleline).Groups[1].ToString();
        single.title = GetTitle(data.url);
        QualityInfo quality = new QualityInfo(rawVideoUrl);
        quality.chagedReferer = false;
        quality.headers[HttpRequestHeader.UserAgent] = CryptoHelper.REDTUBE_NEW_USER_AGENT;
        single.AddVideoLinkInfo(quality);
    }
    #endregion

    private string GetSecurityCode(string text)
    {
        // Encoding.Default depends on the system code page, so ids with non-ASCII characters can
        // hash differently across machines.
        byte[] bytes = Encoding.Default.GetBytes(text);
        // BitConverter.ToString produces uppercase hex pairs joined by hyphens; the separator
        // constant is stripped and the result lowercased.
        return BitConverter.ToString(new SHA256Managed().ComputeHash(bytes)).Replace(CryptoHelper.REDTUBE_HASH_SEPARATOR, "").ToLower();
    }

    public override SiteKind SiteID
    {
        get { return SiteKind.REDTUBE; }
    }
}
#pragma warning restore 612,618
