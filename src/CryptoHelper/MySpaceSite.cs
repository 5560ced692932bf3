/// <summary>
/// Strings of MySpaceSite
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// The "." in (.*?) crosses line breaks only with RegexOptions.Singleline. Group 1 holds the
	/// whole form, from its opening tag to the first &lt;/form&gt;.
	/// </summary>
	public const string rexMySpace_LoginForm = @"(<form id=""LoginForm"".*?</form>)";
	public const string mySpace_LoginUrl = "https://secure.myspace.com/index.cfm?fuseaction=login.simpleform";
	public const string mySpace_PrivateMarker = @"<div class=""privateVideo"">";
	public const string rexMySpace_VideoId = @"videoid=(\d+)";
	public const string rexMySpace_RedirectLink = @"<a class=""externalVideo"" href=""([^""]+)""";
	/// <summary>
	/// Group 1 is the url query parameter up to the next "&amp;", still percent-encoded as it
	/// appears in the link.
	/// </summary>
	public const string rexMySpace_RedirectTarget = @"[?&]url=([^&]+)";
	public const string rexMySpace_MediaLink = @"<meta property=""og:url"" content=""([^""]+)""";
	public const string rexMySpace_ChannelId = @"channelid=(\d+)";
	public const string mySpace_VideoPageFormat = "http://mediaservices.myspace.com/services/rss.ashx?type=video&videoID={0}&channelID={1}";
	public const string rexMySpace_VideoBlock = @"<item>(.*?)</item>";
	public const string rexMySpace_FileName = @"<title>(.*?)</title>";
	public const string rexMySpace_InfoUrl = @"<link>(.*?)</link>";
	public const string rexMySpace_StreamLink = @"<media:content url=""([^""]+)""";
	/// <summary>
	/// This matches the email input's value attribute whatever it held, even an empty value. The
	/// prefix, a new value and the suffix joined together rebuild the attribute, and the password
	/// constants below work the same way.
	/// </summary>
	public const string rexMySpace_PutInUsername = @"name=""email"" value=""[^""]*""";
	public const string mySpace_PutInUsername = @"name=""email"" value=""";
	public const string mySpace_PutInUsernameSuffix = @"""";
	public const string rexMySpace_PutInPassword = @"name=""password"" value=""[^""]*""";
	public const string mySpace_PutInPassword = @"name=""password"" value=""";
	public const string mySpace_PutInPasswordSuffix = @"""";
	public const string rexMySpace_FormAction = @"action=""([^""]+)""";
	/// <summary>
	/// Group 1 is the attribute text of one input tag. rexMySpace_InputName and
	/// rexMySpace_InputValue each capture one attribute from such text, and joining pairs with "="
	/// and "&amp;" gives name=value&amp;name=value, the layout the form-urlencoded content type
	/// expects.
	/// </summary>
	public const string rexMySpace_FormInput = @"<input([^>]*)>";
	public const string rexMySpace_InputName = @"name=""([^""]*)""";
	public const string mySpace_SendDataEqual = "=";
	public const string rexMySpace_InputValue = @"value=""([^""]*)""";
	public const string mySpace_SendDataNextVariable = "&";
	public const string mySpace_UserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:5.0) Gecko/20100101 Firefox/5.0";
	public const string mySpace_Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string mySpace_PostMethod = "POST";
	public const string mySpace_ContentType = "application/x-www-form-urlencoded";
}
