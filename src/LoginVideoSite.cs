using System.Text;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;
using System;

/// <summary>
/// Download class for a video site with an account login.
/// </summary>
public class LoginVideoSite : SiteBase
{

	/// <summary>
	/// Extracts the flik variable which is necessary for the login request from html source.
	/// </summary>
	/// <param name="html">html source containing login form</param>
	/// <returns></returns>
	private string Blip_GetLoginFlick(string html)
	{
		// Groups[1] of a failed match is an empty string, so a page without the login form yields
		// "" here rather than null.
		return Regex.Match(html, CryptoHelper.rexBlip_LoginFlick, RegexOptions.Singleline).Groups[1].ToString();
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
		// The login page is fetched outside the try, so a network failure here propagates to the
		// caller instead of making Login return false.
		using (var resp = (System.Net.HttpWebResponse)HttpSession.Instance().CreateRequest(CryptoHelper.blip_LoginUrl).GetResponse())
		{
			using (var sr = new System.IO.StreamReader(resp.GetResponseStream()))
				sourceLogin = sr.ReadToEnd();
		}

		try {
			// A missing entry for SiteKind.BLIP throws KeyNotFoundException, which the catch turns into a
			// false return; LoginInfoExists checks the same key.
			var loginInfo = HttpSession.Instance().GlobalInfo.LoginInfoTable[SiteKind.BLIP];
			string flick = Blip_GetLoginFlick(sourceLogin);
			Blip_UpdateLoginString(ref flick, loginInfo.UserName, loginInfo.Password);
			Blip_UpdateLoginCache(flick);
		}
		catch { ret = false; }

		return ret;
	}

	/// <summary>
	/// Tests if login information exist
	/// </summary>
	/// <returns></returns>
	public override bool LoginInfoExists()
	{
		return HttpSession.Instance().GlobalInfo.LoginInfoTable.ContainsKey(SiteKind.BLIP);
	}


	protected override void ParseSingleVideo(PageData pageData, SingleVideoInfo videoInfo)
	{
		// RightToLeft makes the regex take the last match in the URL rather than the first.
		string htmlVideoPage = Regex.Match(pageData.Url, CryptoHelper.rexBlip_HtmlPageLink, RegexOptions.RightToLeft).Groups[1].ToString();
		string htmlPage = null;

		string ssTarget = Regex.Match(htmlVideoPage, CryptoHelper.rexBlip_SSTargetID, RegexOptions.RightToLeft).Groups[1].ToString();

		if (pageData.Url.Contains(CryptoHelper.blip_HostSubForder))
		{
			// For sub-folder URLs the target ID is re-read with a different pattern, replacing the
			// value found above.
			ssTarget = Regex.Match(htmlVideoPage, CryptoHelper.rexBlip_SSTargetSubFolderID).Groups[1].ToString();
			htmlPage = HttpFetcher.Instance.RequestSource(string.Format(CryptoHelper.blip_GetPageSubfolderFormat, htmlVideoPage), null, null);
		}
		else if (pageData.Url.Contains(CryptoHelper.blip_HostDefault))
			htmlPage = HttpFetcher.Instance.RequestSource(string.Format(CryptoHelper.blip_GetPageDefaultFormat, htmlVideoPage), null, null);
		else {
			// URLs on neither known host are handled by the player-settings path, whose return
			// code becomes LastError.
			LastError = Blip_ParseSecondFormat(pageData, videoInfo);
			return;
		}

		var feedList = new System.Collections.Generic.List<string>();
		var contentList = new System.Collections.Generic.List<string>();

		foreach (Match m in Regex.Matches(htmlPage, CryptoHelper.rexBlip_MatchFeedCont))
		{
			feedList.Add(m.Groups[1].ToString());
			contentList.Add(m.Groups[2].ToString());
		}

		// The loop runs from the end, so removing at i never shifts an entry that is still to be
		// checked.
		for (int i = contentList.Count - 1; i >= 0; i--)
		{
			//Remove all the listed entries that are not included in allowedContent
			if (!contentList[i].Contains(CryptoHelper.blip_MContentFlash) &&
				 !contentList[i].Contains(CryptoHelper.blip_MContentFlashVnd) &&
					 !contentList[i].Contains(CryptoHelper.blip_MContentFlv) &&
							!contentList[i].Contains(CryptoHelper.blip_MContentX_Flv))
			{
				// Both lists are removed from together so that feedList and contentList stay
				// index-aligned.
				contentList.RemoveAt(i);
				feedList.RemoveAt(i);
			}
		}

		var idList = new System.Collections.Generic.List<string>();
		foreach (Match m in Regex.Matches(htmlPage, CryptoHelper.rexBlip_MatchIDs))
			idList.Add(m.Groups[1].ToString());

		
		// If ssTarget is not among the IDs, id stays 0 and the first content entry is used.
		int id = 0;
		for (int i = 0; i < idList.Count; i++)
			if (idList[i] == ssTarget)
			{
				id = i;
				break;
			}

		if (pageData.Url.Contains(CryptoHelper.blip_LinkHostDefault)) {
			if (pageData.Url == CryptoHelper.blip_MSecond)
				videoInfo.Link = contentList[0];
			else
				videoInfo.Link = contentList[int.Parse(ssTarget) - 1];
		}
		else if(pageData.Url.Contains(CryptoHelper.blip_LinkHostSubFolder))
			videoInfo.Link = contentList[id];

		// If neither link host matched, Link is still unset here.
		videoInfo.Link = videoInfo.Link.Replace(CryptoHelper.UnnecessaryText, "");

		LastError = ErrorCode.VIDEO_FROM_OTHER_SITE;
	}



	/// <summary>
	/// Extracts videos from the second page format and adds the found links.
	/// </summary>
	/// <param name="pageData">Its Url member is requested to read the player settings.</param>
	/// <param name="videoInfo">SingleVideoInfo object to set new values</param>
	private uint Blip_ParseSecondFormat(PageData pageData, SingleVideoInfo videoInfo)
	{
		string source = HttpFetcher.Instance.RequestSource(pageData.Url, null, null);
		string player = Regex.Match(source, CryptoHelper.rexBlip_MPlayerSettings, RegexOptions.Singleline).Groups[1].ToString();

		videoInfo.VideoInfoUrl = CryptoHelper.blip_MPlayerPrefix + player + CryptoHelper.blip_MPlayerSuffix;
		string response = null;
		// Only this request is guarded; failures in the later requests are not caught in this
		// method.
		try { response = HttpFetcher.Instance.RequestSource(CryptoHelper.blip_MFormatBase + player, null, null); }
		catch { return ErrorCode.AUTH_NEEDED; }

		// The title match replaces the whole response, and that value is then used as a URL part
		// in every quality request below.
		response = Regex.Match(response, CryptoHelper.rexBlip_MPageTitle).Groups[1].ToString();
		string final = HttpFetcher.Instance.RequestSource(CryptoHelper.m_FormatThemoment + player + CryptoHelper.m_FlashvarsJschtml, null, null);
		var m = Regex.Match(final, CryptoHelper.rexBlip_MThemomentLink);
		videoInfo.TargetFileName = m.Groups[1].ToString();
		
		// The first quality link is always added, even when the encoded-link match fails and the
		// decoded text is empty.
		QualityInfo qi = new QualityInfo(System.Net.WebUtility.HtmlDecode(Regex.Match(HttpFetcher.Instance.RequestSource(CryptoHelper.m_FormatBlip + player +
			CryptoHelper.m_jsconfigformatlink + response, null, null), CryptoHelper.rexBlip_MEncodedLink).Groups[1].ToString()));

		videoInfo.AddVideoLinkInfo(qi);

		if (final.Contains(CryptoHelper.blip_MAvailableFormat))
		{
			QualityInfo quality = new QualityInfo(System.Net.WebUtility.HtmlDecode(Regex.Match(HttpFetcher.Instance.RequestSource(CryptoHelper.m_FormatBlipAvailable + player +
				CryptoHelper.blip_MSecondFormat + response + CryptoHelper.blip_MSecondFormatSuffix, null, null), CryptoHelper.rexBlip_MEncodedLinkAvailable).Groups[1].ToString()));
			videoInfo.AddVideoLinkInfo(quality);
		}
		if (final.Contains(CryptoHelper.blip_MAlternateFormat))
		{
			QualityInfo quality = new QualityInfo(System.Net.WebUtility.HtmlDecode(Regex.Match(HttpFetcher.Instance.RequestSource(CryptoHelper.m_FormatBlipAlternate + player +
				CryptoHelper.blip_MAlternateFormatPart + response + CryptoHelper.blip_MAlternateFormatSuffix, null, null), CryptoHelper.rexBlip_MEncodedLinkAlternate).Groups[1].ToString()));
			videoInfo.AddVideoLinkInfo(quality);
		}
		if (final.Contains(CryptoHelper.blip_MLQFlv))
		{
			QualityInfo quality = new QualityInfo(System.Net.WebUtility.HtmlDecode(Regex.Match(HttpFetcher.Instance.RequestSource(CryptoHelper.m_FormatBlipLQ + player +
					CryptoHelper.blip_MLQFormat + response + CryptoHelper.blip_MLQFormatSuffix, null, null), CryptoHelper.rexBlip_MEncodedLinkLQ).Groups[1].ToString()));
			// The low and high quality links get fixed sizes here (320x240 and 1024x768) because
			// no size is read from the response.
			quality.VideoProperties.VideoWidth = 320;
			quality.VideoProperties.VideoHeight = 240;
			videoInfo.AddVideoLinkInfo(quality);
			videoInfo.IsUnknown = false;
		}
		if (final.Contains(CryptoHelper.blip_MHQFlv))
		{
			QualityInfo quality = new QualityInfo(System.Net.WebUtility.HtmlDecode(Regex.Match(HttpFetcher.Instance.RequestSource(CryptoHelper.m_FormatBlipHQ + player +
				CryptoHelper.blip_MHQFormat + response + CryptoHelper.blip_MHQFormatSuffix, null, null), CryptoHelper.rexBlip_MEncodedLinkHQ).Groups[1].ToString()));
			quality.VideoProperties.VideoWidth = 1024;
			quality.VideoProperties.VideoHeight = 768;
			videoInfo.AddVideoLinkInfo(quality);
			videoInfo.IsUnknown = false;
		}


		return (uint) ErrorCodes.NoError;
	}

	/// <summary>
	/// Puts the login information into the login form
	/// </summary>
	/// <param name="flick">Extracted from HTML form</param>
	/// <param name="_username">Filled out from user login information</param>
	/// <param name="_password">Filled out from user login information</param>
	private void Blip_UpdateLoginString(ref string flick, string _username, string _password)
	{
		// In a Regex.Replace replacement "$" starts a group reference, so "$$" keeps a literal
		// dollar; for example "a$1" becomes "a$$1" and is inserted as "a$1".
		string username = _username == null ? null : _username.Replace("$", "$$");
		string password = _password == null ? null : _password.Replace("$", "$$");
		flick = Regex.Replace(flick, CryptoHelper.rexBlip_PutInUsername, CryptoHelper.blip_MPutInUsername + username + CryptoHelper.blip_MPutInUsernameSuffix, RegexOptions.Singleline);
		flick = Regex.Replace(flick, CryptoHelper.rexBlip_PutInPassword, CryptoHelper.blip_MPutInPassword + password + CryptoHelper.blip_MPutInPasswordSuffix, RegexOptions.Singleline);
	}//end function Blip_UpdateLoginString

	/// <summary>
	/// Sends the filled login form to the form's target and follows the returned redirection.
	/// </summary>
	/// <param name="flick">Extracted from HTML form.</param>
	private void Blip_UpdateLoginCache(string flick)
	{
		Match m = Regex.Match(flick, CryptoHelper.rexBlip_FlicktValue);
		string loginUrl = null;
		// When the form target is not found, loginUrl stays null and is still passed to
		// CreateRequest.
		if (m.Success) loginUrl = m.Groups[1].ToString();

		string sendData = null;
		foreach (Match field in Regex.Matches(flick, CryptoHelper.rexBlip_DataUpdate, RegexOptions.Singleline))
		{
			if (field.Success)
			{
				string tagname = field.Groups[1].ToString();
				string content = field.Groups[2].ToString();

				// Each field is appended as name, separator, escaped value and next-variable
				// separator; the trailing separator is trimmed below.
				sendData += tagname + CryptoHelper.blip_MSendDataEqual + Uri.EscapeDataString(content)
					+ CryptoHelper.blip_MSendDataNextVariable;
			}
		}
		// With no matched fields sendData stays null and TrimEnd throws, which Login reports as a
		// failed login.
		sendData = sendData.TrimEnd('&');
		byte[] postBytes = Encoding.ASCII.GetBytes(sendData);

		var loginRequest = HttpSession.Instance().CreateRequest(loginUrl);

		// Auto-redirect is off so the 302 and its Location header can be read directly.
		loginRequest.AllowAutoRedirect = false;

		loginRequest.UserAgent = CryptoHelper.firepaths;
		loginRequest.Accept = CryptoHelper.blip_LCACCEPT;
		loginRequest.Method = CryptoHelper.blip_PostMethod;
		loginRequest.ContentType = CryptoHelper.blip_PURLENCODED;
		loginRequest.ContentLength = postBytes.Length;

		using (System.IO.Stream requestStream = loginRequest.GetRequestStream())
			requestStream.Write(postBytes, 0, postBytes.Length);


		string redirectUrl = null;
		
		using(System.Net.HttpWebResponse loginResponse = HttpSession.Instance().GetResponse(loginRequest)) 
		{
			// Only a 302 Found counts as a successful login; any other status throws and Login
			// returns false.
			if(loginResponse.StatusCode != System.Net.HttpStatusCode.Found)
				throw new Exception();

			redirectUrl = loginResponse.Headers[System.Net.HttpResponseHeader.Location];
		} //end using loginResponse

		loginRequest = HttpSession.Instance().CreateRequest(redirectUrl);
		using (System.Net.HttpWebResponse loginResponse = HttpSession.Instance().GetResponse(loginRequest))
		{
			// The redirect target is read to the end only so that the request completes within the
			// session.
			new System.IO.StreamReader(loginResponse.GetResponseStream()).ReadToEnd();
			
		}//end using loginResponse
	}

	public override SiteKind SiteID
	{
		get { return SiteKind.BLIP; }
	}
}
