/*
 * Logs in by scraping the login page's first form, copying its hidden inputs, adding the account's
 * e-mail and password, and posting that body to the form's action address. Success is judged only
 * by whether the POST's own response sets an SID cookie.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Вход в аккаунт YouTube через форму входа
/// </summary>
public class YouTubeAuthenticator
{
	private const string LoginPageUrl = "https://accounts.google.com/ServiceLogin?service=youtube";

	/// <summary>
	/// Отправляет форму входа со скрытыми полями страницы; true, если сервер выдал cookie сессии
	/// </summary>
	public bool Login(AccountCredentials account, HttpFetcherBase fetcher)
	{
		string page = fetcher.RequestSource(LoginPageUrl, null, null);
		// Singleline lets the lazy .*? run across line breaks and stop at the first </form>; group
		// 1 is the action, group 2 the form body searched for inputs.
		Match form = Regex.Match(page, "<form[^>]*action=\"([^\"]+)\"(.*?)</form>", RegexOptions.Singleline);
		if (!form.Success)
			return false;
		StringBuilder post = new StringBuilder();
		// Only inputs written exactly as type, name, value in that order are copied; each pair
		// ends with '&', so Email follows directly.
		foreach (Match input in Regex.Matches(form.Groups[2].Value, "<input type=\"hidden\" name=\"([^\"]+)\" value=\"([^\"]*)\""))
			post.Append(input.Groups[1].Value).Append('=').Append(Uri.EscapeDataString(input.Groups[2].Value)).Append('&');
		post.Append("Email=").Append(Uri.EscapeDataString(account.UserName)).Append("&Passwd=").Append(Uri.EscapeDataString(account.Password));
		byte[] body = Encoding.ASCII.GetBytes(post.ToString());

		HttpWebRequest request = HttpSession.Instance().CreateRequest(new Uri(new Uri(LoginPageUrl), WebUtility.HtmlDecode(form.Groups[1].Value)).ToString());
		request.Method = "POST";
		request.ContentType = "application/x-www-form-urlencoded";
		// Redirects stay off so the cookies checked below belong to this response, not to a page
		// it redirects to.
		request.AllowAutoRedirect = false;
		request.ContentLength = body.Length;
		using (Stream stream = request.GetRequestStream())
			stream.Write(body, 0, body.Length);
		using (HttpWebResponse response = HttpSession.Instance().GetResponse(request))
			return response.Cookies["SID"] != null;
	}
}
