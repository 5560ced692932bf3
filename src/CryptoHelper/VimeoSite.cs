/// <summary>
/// Strings of VimeoSite
/// </summary>
public static partial class CryptoHelper
{
	/// <summary>
	/// Each Check pattern confirms that a clip id is present in one page layout, and the matching
	/// Id pattern captures its digits.
	/// </summary>
	public const string rexVimeo_ClipCheck = @"<meta property=""og:video"" content=""[^""]*moogaloop\.swf\?clip_id=\d+";
	public const string rexVimeo_ClipId = @"moogaloop\.swf\?clip_id=(\d+)";
	public const string rexVimeo_ClipCheckAlt = @"<div class=""player""[^>]*data-clip-id=""\d+""";
	public const string rexVimeo_ClipIdAlt = @"data-clip-id=""(\d+)""";
	public const string rexVimeo_FileName = @"""title"":""([^""]*)""";
	/// <summary>
	/// The signature is lowercase hex, and the timestamp below is an unquoted number.
	/// </summary>
	public const string rexVimeo_Signature = @"""signature"":""([0-9a-f]+)""";
	public const string rexVimeo_Timestamp = @"""timestamp"":(\d+)";
	/// <summary>
	/// {0} takes the clip id, {1} the signature and {2} the timestamp. The HD format differs only
	/// in quality=hd.
	/// </summary>
	public const string vimeo_PlayUrlFormat = "http://player.vimeo.com/play_redirect?clip_id={0}&sig={1}&time={2}&quality=sd&codecs=H264,VP8,VP6&type=moogaloop_local&embed_location=";
	public const string vimeo_UserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:5.0) Gecko/20100101 Firefox/5.0";
	public const string vimeo_Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string vimeo_AcceptLanguage = "en-us,en;q=0.5";
	/// <summary>
	/// Asking for gzip or deflate lets the server send a compressed body, which must be
	/// decompressed before its text is searched.
	/// </summary>
	public const string vimeo_AcceptEncoding = "gzip, deflate";
	public const string vimeo_DownloadUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:5.0) Gecko/20100101 Firefox/5.0";
	public const string vimeo_DownloadAccept = "video/mp4,video/*;q=0.9,*/*;q=0.8";
	public const string vimeo_HdPlayUrlFormat = "http://player.vimeo.com/play_redirect?clip_id={0}&sig={1}&time={2}&quality=hd&codecs=H264,VP8,VP6&type=moogaloop_local&embed_location=";
	/// <summary>
	/// The HD header values have the same text as the SD ones above.
	/// </summary>
	public const string vimeo_HdUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:5.0) Gecko/20100101 Firefox/5.0";
	public const string vimeo_HdAccept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
	public const string vimeo_HdAcceptLanguage = "en-us,en;q=0.5";
	public const string vimeo_HdAcceptEncoding = "gzip, deflate";
	public const string vimeo_HdDownloadUserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:5.0) Gecko/20100101 Firefox/5.0";
	public const string vimeo_HdDownloadAccept = "video/mp4,video/*;q=0.9,*/*;q=0.8";
}
