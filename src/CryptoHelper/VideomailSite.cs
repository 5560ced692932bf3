/// <summary>
/// Strings of VideomailSite
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// Group 1 is the form named auth, up to the first &lt;/form&gt;; crossing line breaks needs
	/// RegexOptions.Singleline.
	/// </summary>
	public const string VideomailLoginFormPattern = @"(<form[^>]*name=""auth"".*?</form>)";
	public const string VideomailLoginPageUrl = "http://video.mail.ru/login";
	/// <summary>
	/// Group 1 is the path between the domain and ".html", so ".../mail/user/folder/123.html" gives
	/// "mail/user/folder/123". Only the four listed first segments match.
	/// </summary>
	public const string VideomailObjectIdPattern = @"video\.mail\.ru/((?:mail|bk|inbox|list)/[^/]+/[^/]+/\d+)\.html";
	public const string VideomailUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:12.0) Gecko/20100101 Firefox/12.0";
	public const string VideomailAccept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string VideomailPrivateMarker = "Автор ограничил доступ к этому видео";
	public const string VideomailAccessDeniedMarker = "Видео заблокировано";
	public const string VideomailTitlePattern = @"<h1 class=""video_title"">([^<]*)</h1>";
	public const string VideomailTitlePatternAlt = @"<meta name=""title"" content=""([^""]+)""";
	public const string VideomailUntitledMarker = @"<h1 class=""video_title untitled"">";
	/// <summary>
	/// This Cyrillic title is used as text and is matched nowhere.
	/// </summary>
	public const string VideomailUntitledTitle = "Без названия";
	/// <summary>
	/// The lazy group drops an optional trailing site suffix before &lt;/title&gt;. Without that
	/// suffix, the whole title is kept.
	/// </summary>
	public const string VideomailTitlePatternFallback = @"<title>([^<]*?)(?: - Видео@Mail\.Ru)?</title>";
	/// <summary>
	/// {0} takes the object path and {1} the rnd value.
	/// </summary>
	public const string VideomailMetaUrlFormat = "http://video.mail.ru/{0}.lite?rnd={1}";
	public const string VideomailUrlHashPattern = @"\$urlhash=(\w+)";
	public const string VideomailExternalIdPattern = @"\$external=([\w/]+)";
	public const string VideomailImagePattern = @"<link rel=""image_src"" href=""([^""]+)""";
	/// <summary>
	/// The greedy (.+) runs to the last slash, so "mail/user/folder/123" splits into
	/// "mail/user/folder" and "123".
	/// </summary>
	public const string VideomailOwnerPattern = @"^(.+)/(\d+)$";
	public const string VideomailSignPattern = @"\$vsign=(\w+)";
	/// <summary>
	/// The SD and HD links are each four pieces joined in order. They differ only in "/v-" with
	/// ".flv" versus "/hv-" with ".mp4".
	/// </summary>
	public const string VideomailSdLinkPart1 = "http://content.video.mail.ru/";
	public const string VideomailSdLinkPart2 = "/v-";
	public const string VideomailSdLinkPart3 = ".flv?h=";
	public const string VideomailSdLinkPart4 = "&u=";
	/// <summary>
	/// This is a literal "$hd=1", not a regex.
	/// </summary>
	public const string VideomailHdMarker = "$hd=1";
	public const string VideomailHdLinkPart1 = "http://content.video.mail.ru/";
	public const string VideomailHdLinkPart2 = "/hv-";
	public const string VideomailHdLinkPart3 = ".mp4?h=";
	public const string VideomailHdLinkPart4 = "&u=";
	public const string VideomailExternalMetaUrlFormat = "http://api.video.mail.ru/videos/{0}.xml?rnd={1}";
	public const string VideomailExternalImagePattern = @"<thumb>([^<]*)</thumb>";
	public const string VideomailExternalLinkPattern = @"<file[^>]*>([^<]+)</file>";
	public const string VideomailRtmpIdPattern = @"<param name=""movieId"" value=""(\w+)""";
	public const string VideomailRtmpImagePattern = @"<link rel=""image_src"" href=""([^""]+)""";
	public const string VideomailRtmpDurationPattern = @"<span class=""duration"">([\d:]+)</span>";
	public const string VideomailRtmpInfoUrlPrefix = "http://video.mail.ru/rtmp/info.xml?id=";
	public const string VideomailRtmpServerPattern = @"<server>([^<]+)</server>";
	/// <summary>
	/// Group 1 is the bitrate digits and group 2 is the stream name.
	/// </summary>
	public const string VideomailRtmpStreamPattern = @"<stream bitrate=""(\d+)"">([^<]+)</stream>";
	public const string VideomailLoginFieldPattern = @"<input type=""text"" name=""Login"" value=""[^""]*"">";
	public const string VideomailLoginFieldPrefix = "<input type=\"text\" name=\"Login\" value=\"";
	public const string VideomailLoginFieldSuffix = "\">";
	public const string VideomailPasswordFieldPattern = @"<input type=""password"" name=""Password"" value=""[^""]*"">";
	public const string VideomailPasswordFieldPrefix = "<input type=\"password\" name=\"Password\" value=\"";
	public const string VideomailPasswordFieldSuffix = "\">";
	public const string VideomailFormActionPattern = @"action=""([^""]+)""";
	/// <summary>
	/// Attributes must come in the order type, name, value, with a name of word characters only. An
	/// input in any other order, or with extra attributes in between, does not match.
	/// </summary>
	public const string VideomailFormFieldPattern = @"<input type=""\w+"" name=""(\w+)"" value=""([^""]*)"">";
	public const string VideomailFormValueSeparator = "=";
	public const string VideomailFormFieldSeparator = "&";
	/// <summary>
	/// This flag is added after the joined form fields.
	/// </summary>
	public const string VideomailFormPostSuffix = "&saveauth=1";
	public const string VideomailPostUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:12.0) Gecko/20100101 Firefox/12.0";
	public const string VideomailPostAccept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string VideomailPostMethod = "POST";
	public const string VideomailPostContentType = "application/x-www-form-urlencoded";
	/// <summary>
	/// The text "fail=1" signals a failed login.
	/// </summary>
	public const string VideomailLoginFailedMarker = "fail=1";
}
