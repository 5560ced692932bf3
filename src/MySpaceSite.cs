/*
 * Logs into one site account and resolves video pages from it. Login fetches the login page,
 * MySpace_GetLoginForm cuts out the form, and MySpace_UpdateLoginString writes the stored user
 * name and password into it. MySpace_UpdateLoginCache then posts the form's inputs and follows the
 * single redirect, all through HttpSession.Instance(). ParseSingleVideo has three outcomes:
 * AUTH_NEEDED for a page with the private marker, a link found behind a redirect reported as
 * VIDEO_FROM_OTHER_SITE, or a file name, info URL and stream link read from a second page.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class MySpaceSite : SiteBase
{
	/// <summary>
	/// Extracts the login form from html source.
	/// </summary>
	/// <param name="source">html source containing login form</param>
	/// <returns></returns>
	private string MySpace_GetLoginForm(string source)
	{
		// If nothing matches, Groups[1] of the failed match is an empty string, not null.
		return Regex.Match(source, CryptoHelper.rexMySpace_LoginForm, RegexOptions.Singleline).Groups[1].ToString();
	}

	protected override bool isSingleVideo(PageData pageData)
	{
		return true;
	}

	/// <summary>
	/// Updates the login info cache for this particular site.
	/// </summary>
	/// <param name="url"></param>
	/// <returns>true, if the login was successful</returns>
	public override bool Login(string url)
	{
		bool ret = true;
		string sourceLogin = null;
		// This fetch is outside the try, so a network failure here throws out of Login instead of
		// returning false.
		using (HttpWebResponse resp = (HttpWebResponse)HttpSession.Instance().CreateRequest(CryptoHelper.mySpace_LoginUrl).GetResponse())
		{
			using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
				sourceLogin = sr.ReadToEnd();
		}

		try
		{
			// A missing entry for SiteKind.MYSPACE throws inside the try, so Login returns false;
			// LoginInfoExists checks the same key.
			var loginInfo = HttpSession.Instance().GlobalInfo.LoginInfoTable[SiteKind.MYSPACE];
			// The order is fixed: the form is cut out, then filled, then posted. Any exception in
			// these steps, including the throw on a non-302 response, makes Login return false.
			string form = MySpace_GetLoginForm(sourceLogin);
			MySpace_UpdateLoginString(ref form, loginInfo.UserName, loginInfo.Password);
			MySpace_UpdateLoginCache(form);
		}
		catch { ret = false; }

		return ret;
	}

	public override bool LoginInfoExists()
	{
		return HttpSession.Instance().GlobalInfo.LoginInfoTable.ContainsKey(SiteKind.MYSPACE);
	}

	protected override void ParseSingleVideo(PageData pageData, SingleVideoInfo videoInfo)
	{
		pageData.HtmlText = HttpFetcher.Instance.RequestSource(pageData.Url, null, null);
		// The private marker is checked on the first page before any id is looked for.
		if (pageData.HtmlText.Contains(CryptoHelper.mySpace_PrivateMarker))
		{
			LastError = ErrorCode.AUTH_NEEDED;
			return;
		}

		Match match;
		string videoId = Regex.Match(pageData.HtmlText, CryptoHelper.rexMySpace_VideoId, RegexOptions.IgnoreCase).Groups[1].ToString();
		// A page with no video id is treated as a pointer to a video hosted elsewhere.
		if (string.IsNullOrEmpty(videoId))
		{
			string redirectLink = Regex.Match(pageData.HtmlText, CryptoHelper.rexMySpace_RedirectLink).Groups[1].ToString();
			HttpWebRequest request = HttpSession.Instance().CreateRequest(redirectLink);
			// Redirects are turned off so the target can be read from the Location header instead
			// of being followed.
			request.AllowAutoRedirect = false;
			// Only the Location header of this response is read.
			string location;
			using (HttpWebResponse response = HttpSession.Instance().GetResponse(request))
				location = response.Headers[HttpResponseHeader.Location];
			// The real target is pulled from the Location value by regex and URL-unescaped before
			// it is fetched.
			string target = Uri.UnescapeDataString(Regex.Match(location, CryptoHelper.rexMySpace_RedirectTarget).Groups[1].ToString());
			match = Regex.Match(HttpFetcher.Instance.RequestSource(target, null, null), CryptoHelper.rexMySpace_MediaLink);
			videoInfo.Link = match.Groups[1].ToString();
			LastError = ErrorCode.VIDEO_FROM_OTHER_SITE;
			return;
		}

		string channelId = Regex.Match(pageData.HtmlText, CryptoHelper.rexMySpace_ChannelId, RegexOptions.IgnoreCase).Groups[1].ToString();
		// The second page is built from both ids; a channel id with no match is passed in as an
		// empty string.
		pageData.HtmlText = HttpFetcher.Instance.RequestSource(string.Format(CryptoHelper.mySpace_VideoPageFormat, videoId, channelId), null, null);

		// The file name, info URL and stream link below are searched only inside this block, not
		// in the whole page.
		string videoBlock = Regex.Match(pageData.HtmlText, CryptoHelper.rexMySpace_VideoBlock, RegexOptions.Singleline).Groups[1].ToString();
		match = Regex.Match(videoBlock, CryptoHelper.rexMySpace_FileName, RegexOptions.Singleline);
		videoInfo.TargetFileName = WebUtility.HtmlDecode(match.Groups[1].ToString());

		match = Regex.Match(videoBlock, CryptoHelper.rexMySpace_InfoUrl, RegexOptions.Singleline);
		videoInfo.VideoInfoUrl = WebUtility.HtmlDecode(match.Groups[1].ToString());

		QualityInfo quality = new QualityInfo(Regex.Match(videoBlock, CryptoHelper.rexMySpace_StreamLink, RegexOptions.Singleline).Groups[1].ToString());
		videoInfo.AddVideoLinkInfo(quality);
	}

	/// <summary>
	/// Puts the login information into the login form
	/// </summary>
	/// <param name="form">Extracted from HTML form</param>
	/// <param name="_username">Filled out from user login information</param>
	/// <param name="_password">Filled out from user login information</param>
	private void MySpace_UpdateLoginString(ref string form, string _username, string _password)
	{
		// Doubling each $ stops Regex.Replace from reading it as a group substitution; for example
		// "a$1b" becomes "a$$1b" and is inserted as "a$1b".
		string username = _username == null ? null : _username.Replace("$", "$$");
		string password = _password == null ? null : _password.Replace("$", "$$");
		form = Regex.Replace(form, CryptoHelper.rexMySpace_PutInUsername, CryptoHelper.mySpace_PutInUsername + username + CryptoHelper.mySpace_PutInUsernameSuffix, RegexOptions.Singleline);
		form = Regex.Replace(form, CryptoHelper.rexMySpace_PutInPassword, CryptoHelper.mySpace_PutInPassword + password + CryptoHelper.mySpace_PutInPasswordSuffix, RegexOptions.Singleline);
	}

	/// <summary>
	/// Sends the filled login form to the form's target and follows the returned redirection.
	/// </summary>
	/// <param name="form">Extracted from HTML form.</param>
	private void MySpace_UpdateLoginCache(string form)
	{
		Match m = Regex.Match(form, CryptoHelper.rexMySpace_FormAction);
		string loginUrl = null;
		if (m.Success) loginUrl = m.Groups[1].ToString();

		string sendData = null;
		// Each input adds its name, the equals constant, its escaped value if a value attribute
		// matched (otherwise nothing), and the separator constant.
		foreach (Match inputMatch in Regex.Matches(form, CryptoHelper.rexMySpace_FormInput, RegexOptions.Singleline))
		{
			string input = inputMatch.Groups[1].ToString();
			string name = Regex.Match(input, CryptoHelper.rexMySpace_InputName).Groups[1].ToString();
			sendData = sendData + name + CryptoHelper.mySpace_SendDataEqual;
			Match value = Regex.Match(input, CryptoHelper.rexMySpace_InputValue);
			if (value.Success) sendData += Uri.EscapeDataString(value.Groups[1].ToString());
			sendData += CryptoHelper.mySpace_SendDataNextVariable;
		}
		// Trailing '&' characters left after the last field are removed. If no input matched,
		// sendData is still null and this throws, which Login turns into false.
		sendData = sendData.TrimEnd('&');
		byte[] postBytes = Encoding.ASCII.GetBytes(sendData);

		HttpWebRequest loginRequest = HttpSession.Instance().CreateRequest(loginUrl);
		// Auto-redirect is off so the 302 status can be checked and its Location read.
		loginRequest.AllowAutoRedirect = false;
		loginRequest.UserAgent = CryptoHelper.mySpace_UserAgent;
		loginRequest.Accept = CryptoHelper.mySpace_Accept;
		loginRequest.Method = CryptoHelper.mySpace_PostMethod;
		loginRequest.ContentType = CryptoHelper.mySpace_ContentType;
		loginRequest.ContentLength = postBytes.Length;

		using (Stream requestStream = loginRequest.GetRequestStream())
			requestStream.Write(postBytes, 0, postBytes.Length);

		string redirectUrl = null;

		using (HttpWebResponse loginResponse = HttpSession.Instance().GetResponse(loginRequest))
		{
			// Any status other than 302 Found counts as a failed login; the exception reaches
			// Login's catch.
			if (loginResponse.StatusCode != HttpStatusCode.Found)
				throw new Exception();

			redirectUrl = loginResponse.Headers[HttpResponseHeader.Location];
		}

		loginRequest = HttpSession.Instance().CreateRequest(redirectUrl);
		using (HttpWebResponse loginResponse = HttpSession.Instance().GetResponse(loginRequest))
		{
			// The body of the redirect target is read to the end, but its content is not used.
			new StreamReader(loginResponse.GetResponseStream()).ReadToEnd();
		}
	}

	public override SiteKind SiteID
	{
		get { return SiteKind.MYSPACE; }
	}
}
