/*
 * Resolves single videos and playlists from an XML API. The static constructor copies the URL
 * bases, regexes and XPath strings from CryptoHelper into static fields before first use.
 * isPlaylist and isSingleVideo test the page URL against the two patterns. The matching Parse
 * method takes the id from the pattern's one group, fetches and loads the XML, and passes each
 * video node to FillVideoInfo, which reads text by XPath and adds one HTTP MP4 QualityInfo.
 * Failures become LastError, either from a SiteErrorException's code or as PARSING_ERROR for any
 * other exception.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using Downloader.Core.Interface;

public class XmlPlaylistSite : SiteBase
{
	private static string s_apiBaseUrl;
	private static string s_mediaBaseUrl;
	private static string s_playlistPattern;
	private static string s_playlistInfoUrlPath;
	private static string s_playlistFileNamePath;
	private static string s_playlistVideosPath;
	private static string s_infoUrlPath;
	private static string s_fileNamePath;
	private static string s_durationPath;
	private static string s_thumbnailPath;
	private static string s_videoPattern;
	private static string s_videoNodePath;
	private static string s_mediaUrlPath;
	private static string s_descriptionPath;

	/// <summary>
	/// Playlists pass absoluteUrl true and use the media URL as given; single videos pass false and
	/// join it to the media base.
	/// </summary>
	private void FillVideoInfo(string pageUrl, XmlNode node, SingleVideoInfo videoInfo, bool absoluteUrl = false)
	{
		string mediaUrl = GetNodeText(node, s_mediaUrlPath);
		string infoUrl = GetNodeText(node, s_infoUrlPath);
		string fileName = GetNodeText(node, s_fileNamePath);
		string duration = GetNodeText(node, s_durationPath);

		// A node without a media URL aborts parsing; the calling Parse method catches this and
		// stores PARSING_ERROR.
		if (string.IsNullOrEmpty(mediaUrl))
			throw new SiteErrorException(ErrorCode.PARSING_ERROR);

		if (!absoluteUrl)
			mediaUrl = s_mediaBaseUrl + CryptoHelper.xmlPlaylist_PathSeparator + mediaUrl.TrimStart('\\', '/');

		videoInfo.Site = SiteID;
		videoInfo.PageUrl = pageUrl;
		videoInfo.TargetFileName = fileName;
		videoInfo.VideoInfoUrl = infoUrl;
		// long.Parse throws on a missing or non-numeric duration after the fields above are set
		// but before any QualityInfo is added; the caller maps this to PARSING_ERROR.
		videoInfo.Duration = long.Parse(duration);

		QualityInfo quality = new QualityInfo(mediaUrl);
		quality.Referer = videoInfo.PageUrl;
		quality.Site = videoInfo.Site;
		quality.Protocol = LinkProtocol.HTTP;
		quality.Format = FormatType.MP4;
		videoInfo.AddVideoLinkInfo(quality);
	}

	private static string GetNodeText(XmlNode node, string path)
	{
		// The XPath is evaluated relative to the given node; a path that finds nothing gives null
		// instead of throwing.
		XmlNode found = node.SelectSingleNode(path);
		if (found == null)
			return null;
		return found.InnerText;
	}

	protected override bool isPlaylist(PageData pageData)
	{
		return Regex.Match(pageData.Url, s_playlistPattern).Success;
	}

	protected override bool isSingleVideo(PageData pageData)
	{
		return Regex.Match(pageData.Url, s_videoPattern).Success;
	}

	protected override void ParsePlaylist(PageData pageData, MultiVideoInfo playlistInfo)
	{
		try
		{
			Match match = Regex.Match(pageData.Url, s_playlistPattern);
			// The pattern must have exactly one capture group; a URL that does not match, or any
			// other group count, is reported as INPUT_URL_ERROR.
			if (!match.Success || match.Groups.Count != 2)
				throw new SiteErrorException(ErrorCode.INPUT_URL_ERROR);

			string playlistId = match.Groups[1].Value;
			string requestUrl = string.Format(CryptoHelper.xmlPlaylist_PlaylistUrlFormat, s_apiBaseUrl, playlistId);
			string responseXml = HttpFetcher.Instance.RequestSource(requestUrl, null, null);
			if (responseXml == null)
				throw new SiteErrorException(ErrorCode.PARSING_ERROR);

			XmlDocument document = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
			// response.
			document.XmlResolver = null;
			document.LoadXml(responseXml);

			string infoUrl = GetNodeText(document.DocumentElement, s_playlistInfoUrlPath);
			string fileName = GetNodeText(document.DocumentElement, s_playlistFileNamePath);
			playlistInfo.TargetFileName = fileName;
			playlistInfo.VideoInfoUrl = infoUrl;

			SingleVideoInfo videoInfo;
			// A failure on any node stops the loop. Videos already added stay in m_videoInfo, and
			// Site and PageUrl below are left unset.
			foreach (XmlNode node in document.DocumentElement.SelectNodes(s_playlistVideosPath))
			{
				videoInfo = new SingleVideoInfo();
				FillVideoInfo(pageData.Url, node, videoInfo, true);
				playlistInfo.m_videoInfo.Add(videoInfo);
			}

			playlistInfo.Site = SiteID;
			playlistInfo.PageUrl = pageData.Url;
		}
		catch (SiteErrorException ex)
		{
			LastError = ex.ErrorCode;
		}
		catch
		{
			LastError = ErrorCode.PARSING_ERROR;
		}
	}

	protected override void ParseSingleVideo(PageData pageData, SingleVideoInfo videoInfo)
	{
		try
		{
			Match match = Regex.Match(pageData.Url, s_videoPattern);
			if (!match.Success || match.Groups.Count != 2)
				throw new SiteErrorException(ErrorCode.INPUT_URL_ERROR);

			string videoId = match.Groups[1].Value;
			string requestUrl = string.Format(CryptoHelper.xmlPlaylist_VideoUrlFormat, s_apiBaseUrl, videoId);
			string responseXml = HttpFetcher.Instance.RequestSource(requestUrl, null, null);
			if (responseXml == null)
				throw new SiteErrorException(ErrorCode.PARSING_ERROR);

			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(responseXml);

			// The single video node is looked up relative to the document root; without it, the
			// result is PARSING_ERROR.
			XmlNode videoNode = document.DocumentElement.SelectSingleNode(s_videoNodePath);
			if (videoNode == null)
				throw new SiteErrorException(ErrorCode.PARSING_ERROR);

			FillVideoInfo(pageData.Url, videoNode, videoInfo, false);
		}
		catch (SiteErrorException ex)
		{
			LastError = ex.ErrorCode;
		}
		catch
		{
			LastError = ErrorCode.PARSING_ERROR;
		}
	}

	public override SiteKind SiteID
	{
		get { return SiteKind.XML_PLAYLIST; }
	}

	static XmlPlaylistSite()
	{
		s_apiBaseUrl = CryptoHelper.xmlPlaylist_ApiBaseUrl;
		s_mediaBaseUrl = CryptoHelper.xmlPlaylist_MediaBaseUrl;
		s_playlistPattern = CryptoHelper.rexXmlPlaylist_Playlist;
		s_playlistInfoUrlPath = CryptoHelper.xmlPlaylist_PlaylistInfoUrlPath;
		s_playlistFileNamePath = CryptoHelper.xmlPlaylist_PlaylistFileNamePath;
		s_playlistVideosPath = CryptoHelper.xmlPlaylist_PlaylistVideosPath;
		s_infoUrlPath = CryptoHelper.xmlPlaylist_InfoUrlPath;
		s_fileNamePath = CryptoHelper.xmlPlaylist_FileNamePath;
		s_durationPath = CryptoHelper.xmlPlaylist_DurationPath;
		s_thumbnailPath = CryptoHelper.xmlPlaylist_ThumbnailPath;
		s_videoPattern = CryptoHelper.rexXmlPlaylist_Video;
		s_videoNodePath = CryptoHelper.xmlPlaylist_VideoNodePath;
		s_mediaUrlPath = CryptoHelper.xmlPlaylist_MediaUrlPath;
		s_descriptionPath = CryptoHelper.xmlPlaylist_DescriptionPath;
	}

	/// <summary>
	/// Carries an error code from inside a Parse method to its catch, which copies the code into
	/// LastError.
	/// </summary>
	internal class SiteErrorException : ApplicationException
	{
		private uint m_errorCode;

		public SiteErrorException(uint errorCode)
		{
			m_errorCode = errorCode;
		}

		public uint ErrorCode
		{
			get { return m_errorCode; }
		}
	}
}
