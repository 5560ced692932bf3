/*
 * Turns a video page into up to two direct links. The page is fetched and the clip id is taken
 * from whichever of two markup forms is present, along with the file name, signature and
 * timestamp. Two play URLs, normal and HD, are built from those values and each is requested
 * without following redirects. A 302 Found with a Location header adds a QualityInfo for that URL
 * with its own download headers. Only a failure of the first request sets LastError to
 * VIDEO_FILE_NOT_FOUND; a missing HD link adds nothing and reports nothing.
 */
using System.Net;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class VimeoSite : SiteBase
{
	protected override bool isSingleVideo(PageData pageData)
	{
		return true;
	}

	protected override void ParseSingleVideo(PageData pageData, SingleVideoInfo videoInfo)
	{
		string clipId = null;
		pageData.HtmlText = HttpFetcher.Instance.RequestSource(pageData.Url, null, null);

		// If neither check matches, clipId stays null, and string.Format puts an empty string
		// where it belongs.
		if (Regex.Match(pageData.HtmlText, CryptoHelper.rexVimeo_ClipCheck, RegexOptions.Singleline).Success)
			clipId = Regex.Match(pageData.HtmlText, CryptoHelper.rexVimeo_ClipId, RegexOptions.Singleline).Groups[1].ToString();
		else if (Regex.Match(pageData.HtmlText, CryptoHelper.rexVimeo_ClipCheckAlt, RegexOptions.Singleline).Success)
			clipId = Regex.Match(pageData.HtmlText, CryptoHelper.rexVimeo_ClipIdAlt, RegexOptions.Singleline).Groups[1].ToString();

		videoInfo.TargetFileName = Regex.Match(pageData.HtmlText, CryptoHelper.rexVimeo_FileName, RegexOptions.Singleline).Groups[1].ToString();
		string signature = Regex.Match(pageData.HtmlText, CryptoHelper.rexVimeo_Signature, RegexOptions.Singleline).Groups[1].ToString();
		string timestamp = Regex.Match(pageData.HtmlText, CryptoHelper.rexVimeo_Timestamp, RegexOptions.Singleline).Groups[1].ToString();

		string playUrl = string.Format(CryptoHelper.vimeo_PlayUrlFormat, clipId, signature, timestamp);
		HttpWebRequest request = HttpSession.Instance().CreateRequest(playUrl);
		// The link is the Location of the redirect, so the request must not follow it.
		request.AllowAutoRedirect = false;
		request.UserAgent = CryptoHelper.vimeo_UserAgent;
		request.Accept = CryptoHelper.vimeo_Accept;
		request.Headers[HttpRequestHeader.AcceptLanguage] = CryptoHelper.vimeo_AcceptLanguage;
		request.Headers[HttpRequestHeader.AcceptEncoding] = CryptoHelper.vimeo_AcceptEncoding;

		using (HttpWebResponse response = HttpSession.Instance().GetResponse(request))
		{
			if (response.StatusCode != HttpStatusCode.Found || response.Headers[HttpResponseHeader.Location] == null)
				LastError = ErrorCode.VIDEO_FILE_NOT_FOUND;
			else
			{
				QualityInfo quality = new QualityInfo(response.Headers[HttpResponseHeader.Location]);
				// These download headers are stored on the QualityInfo and differ from the ones
				// used for this request.
				quality.Headers[HttpRequestHeader.UserAgent] = CryptoHelper.vimeo_DownloadUserAgent;
				quality.Headers[HttpRequestHeader.Accept] = CryptoHelper.vimeo_DownloadAccept;
				videoInfo.AddVideoLinkInfo(quality);
			}
		}

		// The HD request is made even when the first one failed, with the same clip id, signature
		// and timestamp.
		playUrl = string.Format(CryptoHelper.vimeo_HdPlayUrlFormat, clipId, signature, timestamp);
		request = HttpSession.Instance().CreateRequest(playUrl);
		request.AllowAutoRedirect = false;
		request.UserAgent = CryptoHelper.vimeo_HdUserAgent;
		request.Accept = CryptoHelper.vimeo_HdAccept;
		request.Headers[HttpRequestHeader.AcceptLanguage] = CryptoHelper.vimeo_HdAcceptLanguage;
		request.Headers[HttpRequestHeader.AcceptEncoding] = CryptoHelper.vimeo_HdAcceptEncoding;

		using (HttpWebResponse response = HttpSession.Instance().GetResponse(request))
		{
			if (response.StatusCode == HttpStatusCode.Found && response.Headers[HttpResponseHeader.Location] != null)
			{
				QualityInfo quality = new QualityInfo(response.Headers[HttpResponseHeader.Location]);
				quality.Headers[HttpRequestHeader.UserAgent] = CryptoHelper.vimeo_HdDownloadUserAgent;
				quality.Headers[HttpRequestHeader.Accept] = CryptoHelper.vimeo_HdDownloadAccept;
				videoInfo.AddVideoLinkInfo(quality);
			}
		}
	}

	public override SiteKind SiteID
	{
		get { return SiteKind.VIMEO_COM; }
	}
}
