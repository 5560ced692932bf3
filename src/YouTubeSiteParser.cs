/*
 * Classifies a page URL by matching it against a set of patterns, fetches the matching pages
 * through m_fetcher and scrapes their HTML with regular expressions into SingleVideoInfo,
 * MultiVideoInfo, ListInfo or ChannelInfo results. Single videos are read from a get_video_info
 * response. The stream map in that response is split into YouTubeEntry records, and each record's
 * itag is mapped to fixed format and codec values. Lists, playlists, searches and channels all end
 * in CollectVideos, which pages through result pages 50 entries at a time. Failures are reported
 * by setting the inherited errorCode field, not by throwing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;

using Downloader.Core.Interface;

/// <summary>
/// Site parser whose is* predicates each test PageData.PageUrl against one EnterRegexes pattern;
/// the Parse* overrides fill the result object they are given.
/// </summary>
public class YouTubeSiteParser : SiteBase
{
	/// <summary>
	/// URL patterns for the is* predicates; capture groups are reused by the Parse* methods to pull
	/// the list id, search text, show name or user name.
	/// </summary>
	public struct EnterRegexes
	{
		public static readonly Regex SingleVideoRegex;
		public static readonly Regex PlaylistRegex;
		public static readonly Regex SearchQueryRegex;
		public static readonly Regex SearchQuerySpecConstructionRegex;
		public static readonly Regex ShowRegex;
		public static readonly Regex UserChannelRegex;

		static EnterRegexes()
		{
			SingleVideoRegex = new Regex(@"^https?://(?:[^.]+\.)?(?:youtube\.com/watch\?(?:.+)?v=.{11}|youtu\.be/.{11})");
			PlaylistRegex = new Regex(@"^https?://(?:[^.]+\.)?youtube\.com/playlist\?list=(.+)");
			// Group 1 is the search text, taken lazily up to &sm=digits, sm=digits or the end; for
			// results?search_query=cats it is cats.
			SearchQueryRegex = new Regex(@"^https?://(?:[^.]+\.)?youtube\.com/results\?search_query=(.+?)((&sm=\d+)|(sm=\d+)|$)");
			// Has no URL prefix: it matches text such as rating:cats, where the word before the
			// colon is one of four sort names.
			SearchQuerySpecConstructionRegex = new Regex(@"^(upload-date|view-count|rating|relevance):(.+)");
			// Group 1 holds the name after /show/; the second alternative has no capture group, so
			// for that fixed playlist URL group 1 is empty.
			ShowRegex = new Regex(@"^https?://(?:[^.]+\.)?youtube\.com/show/(.+)|https?://(?:[^.]+\.)?youtube\.com/playlist\?list=PLf4afJvGZRJqj3j4V703EyGyF3pttUwFj");
			UserChannelRegex = new Regex(@"^https?://(?:[^.]+\.)?youtube\.com/(?:(?:(?:user/([^\?\s&/]+))))");
		}
	}

	/// <summary>
	/// Fetcher used for every page request except the one made by Login.
	/// </summary>
	private readonly HttpFetcherBase m_fetcher;
	
	/// <summary>
	/// Uses the shared HttpFetcher.Instance.
	/// </summary>
	public YouTubeSiteParser() : this(HttpFetcher.Instance)
	{
	}
	
	/// <summary>
	/// Lets a caller supply any HttpFetcherBase; the reference is stored as given.
	/// </summary>
	public YouTubeSiteParser(HttpFetcherBase fetcher)
	{
		m_fetcher = fetcher;
	}
	
	protected override bool isSingleVideo(PageData pageData)
	{
		return EnterRegexes.SingleVideoRegex.Match(pageData.PageUrl).Success;
	}

	protected override bool isPlaylist(PageData pageData)
	{
		return EnterRegexes.PlaylistRegex.Match(pageData.PageUrl).Success;
	}

	protected override bool isSearchQuery(PageData pageData)
	{
		return EnterRegexes.SearchQueryRegex.Match(pageData.PageUrl).Success;
	}

	/// <summary>
	/// Unlike the other predicates, this one succeeds on a PageUrl that is not a URL at all, such
	/// as view-count:cats.
	/// </summary>
	protected override bool isSearchQuerySpecConstruction(PageData pageData)
	{
		return EnterRegexes.SearchQuerySpecConstructionRegex.Match(pageData.PageUrl).Success;
	}

	protected override bool isListPlaylist(PageData pageData)
	{
		return EnterRegexes.ShowRegex.Match(pageData.PageUrl).Success;
	}

	protected override bool isUserChannel(PageData pageData)
	{
		return EnterRegexes.UserChannelRegex.Match(pageData.PageUrl).Success;
	}

	/// <summary>
	/// Copies the scraped fields of one VideoMetadata into a new SingleVideoInfo tagged with this
	/// site's SiteID.
	/// </summary>
	private Downloader.Core.Interface.SingleVideoInfo ToSingleVideoInfo(VideoMetadata video)
	{
		Downloader.Core.Interface.SingleVideoInfo result = new Downloader.Core.Interface.SingleVideoInfo();
		result.WebSiteID = SiteID;
		result.PageUrl = video.Url;
		result.VideoTitle = video.Title;
		result.ThumbnailUrl = video.ThumbnailUrl;
		result.Duration = video.Duration;
		result.VideoPublishDate = video.Date;
		result.VideoDescription = video.Description;
		result.VideoViews = video.Views;
		return result;
	}
	/// <summary>
	/// Adds a video only when its Url is non-empty, the list does not already contain it (by
	/// VideoMetadata equality) and the list holds fewer than maxCount items; with maxCount 1 the
	/// second distinct video is dropped.
	/// </summary>
	private static void AddVideoIfNew(ref List<VideoMetadata> videos, VideoMetadata video, int maxCount)
	{
		if (!string.IsNullOrEmpty(video.Url) && !videos.Contains(video) && videos.Count < maxCount)
		{
			videos.Add(video);
		}
	}
	/// <summary>
	/// Appends the converted videos to pageInfo.m_videoInfo in the order they were collected.
	/// </summary>
	private void AddVideos(ref MultiVideoInfo pageInfo, IEnumerable<VideoMetadata> videos)
	{
		pageInfo.m_videoInfo.AddRange(from video in videos
		select ToSingleVideoInfo(video));
	}
	/// <summary>
	/// Turns the limit text into maxCount for CollectVideos: "all" in any case gives 1000, a number
	/// from 1 to 999 is used as is, and 1000 or more stays 1000. For example, limit "20" gives
	/// maxCount 20, so one page is fetched.
	/// </summary>
	private void SearchVideos(MultiVideoInfo pageInfo, string query, string limit = "all")
	{
		string searchUrl = CryptoHelper.SearchUrlPrefix + query;
		int maxCount = 1000;
		if (!string.IsNullOrEmpty(limit))
		{
			if (limit.ToLower() == "all")
			{
				maxCount = 1000;
			}
			else
			{
				// Convert.ToInt32 throws FormatException for text that is not a number.
				int requestedCount = Convert.ToInt32(limit);
				// A count of zero or less sets errorCode; maxCount keeps 1000.
				if (requestedCount <= 0)
				{
					errorCode = ErrorCode.INPUT_URL_ERROR;
				}
				else if (requestedCount < 1000)
				{
					maxCount = requestedCount;
				}
			}
		}
		else
		{
			// A null or empty limit means a count of 1.
			maxCount = 1;
		}
		// The search page fills pageInfo.m_pageTitle only if it is still empty.
		CollectVideos(pageInfo, searchUrl, ref pageInfo.m_pageTitle, maxCount);
	}
	/// <summary>
	/// Fetches result pages of url, scrapes each lockup entry into VideoMetadata and appends the
	/// surviving, de-duplicated videos to pageInfo once all pages are read. An empty page ends the
	/// loop early.
	/// </summary>
	private void CollectVideos(MultiVideoInfo pageInfo, string url, ref string pageTitle, int maxCount = 100000)
	{
		List<VideoMetadata> videos = new List<VideoMetadata>();
		// Pages are requested 50 entries at a time; paging is the 1-based index of the first
		// entry, so page i starts at i*50+1 (1, 51, 101, ...). The loop stops before a page whose
		// first entry would lie past maxCount, so maxCount 100 fetches two pages and maxCount 1
		// fetches one.
		for (int i = 0; i * 50 < maxCount; i++)
		{
			int paging = i * 50 + 1;
			// The extra parameters are joined with '&' when url already has a query string and
			// with '?' otherwise; for example, a playlist URL gets &gl=US... while a bare path
			// gets ?gl=US...
			string pageUrl = url + ((url.Contains('?') ? "&" : "?") + "gl=US&hl=en&persist_gl=1&persist_hl=1" + "&sort=dd&page_size=" + 50 + "&flow=list&paging=" + paging);
			string html = m_fetcher.RequestSource(pageUrl, null, null);
			// Only the first page that yields a title sets it, and a title set by the caller
			// beforehand is kept.
			if (string.IsNullOrEmpty(pageTitle))
			{
				pageTitle = ExtractPageTitle(html);
			}
			// Group 1 is the inner HTML of each entry's h3 heading; Singleline lets the heading
			// span lines.
			MatchCollection matchCollection = Regex.Matches(html, "<div class=\"yt-lockup-content\">\\s*<h3.*?>\\s*(.+?)\\s*</h3>", RegexOptions.Singleline);
			if (matchCollection.Count == 0)
			{
				break;
			}
			foreach (Match entryMatch in matchCollection)
			{
				VideoMetadata video = ParseVideoEntry(entryMatch.Groups[1].ToString());
				// Entries without a title or with a zero duration are skipped.
				if (video.Title != null && !string.IsNullOrEmpty(pageUrl) && video.Duration != 0)
				{
					AddVideoIfNew(ref videos, video, maxCount);
				}
			}
		}
		AddVideos(ref pageInfo, videos);
	}

	/// <summary>
	/// Sets container format and fixed audio and video codec values from the stream's itag. Both
	/// codec adapters are always replaced with new ones, so an itag not listed below leaves empty
	/// adapters and Format unset. For example, itag 22 gives MP4 with H264 video at 1280x720 and
	/// 2000000 bit/s and AAC stereo audio at 192000 bit/s and 44100 Hz.
	/// </summary>
	private static void FillFormatInfo(Downloader.Core.Interface.QualityInfo qualityInfo)
	{
		qualityInfo.AudioCodec = new Downloader.Core.Interface.FormatCodecAudioAdapter();
		qualityInfo.VideoCodec = new Downloader.Core.Interface.FormatCodecVideoAdapter();
		switch (qualityInfo.Itag)
		{
			case 5:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.FLV;
				qualityInfo.AudioCodec.Bitrate = 64000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_H263;
				qualityInfo.VideoCodec.Bitrate = 250000;
				qualityInfo.VideoCodec.Width = 400;
				qualityInfo.VideoCodec.Height = 240;
				break;
			case 34:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.FLV;
				qualityInfo.AudioCodec.Bitrate = 128000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_H264;
				qualityInfo.VideoCodec.Bitrate = 500000;
				qualityInfo.VideoCodec.Width = 640;
				qualityInfo.VideoCodec.Height = 360;
				break;
			case 35:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.FLV;
				qualityInfo.AudioCodec.Bitrate = 128000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_H264;
				qualityInfo.VideoCodec.Bitrate = 1000000;
				qualityInfo.VideoCodec.Width = 854;
				qualityInfo.VideoCodec.Height = 480;
				break;
			case 18:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.MP4;
				qualityInfo.AudioCodec.Bitrate = 128000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_H264;
				qualityInfo.VideoCodec.Bitrate = 500000;
				qualityInfo.VideoCodec.Width = 640;
				qualityInfo.VideoCodec.Height = 360;
				// Itag 18 is the only case that marks the stream as preferred.
				qualityInfo.IsPreferred = true;
				break;
			case 22:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.MP4;
				qualityInfo.AudioCodec.Bitrate = 192000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_H264;
				qualityInfo.VideoCodec.Bitrate = 2000000;
				qualityInfo.VideoCodec.Width = 1280;
				qualityInfo.VideoCodec.Height = 720;
				break;
			case 37:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.MP4;
				qualityInfo.AudioCodec.Bitrate = 192000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_H264;
				qualityInfo.VideoCodec.Bitrate = 4000000;
				qualityInfo.VideoCodec.Width = 1920;
				qualityInfo.VideoCodec.Height = 1080;
				break;
			case 38:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.MP4;
				qualityInfo.AudioCodec.Bitrate = 192000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_H264;
				qualityInfo.VideoCodec.Bitrate = 5000000;
				qualityInfo.VideoCodec.Width = 4096;
				qualityInfo.VideoCodec.Height = 2304;
				break;
			case 43:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.WEBM;
				qualityInfo.AudioCodec.Bitrate = 128000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_VORBIS;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_VP8;
				qualityInfo.VideoCodec.Bitrate = 1000000;
				qualityInfo.VideoCodec.Width = 640;
				qualityInfo.VideoCodec.Height = 360;
				break;
			case 44:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.WEBM;
				qualityInfo.AudioCodec.Bitrate = 128000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_VORBIS;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_VP8;
				qualityInfo.VideoCodec.Bitrate = 1000000;
				qualityInfo.VideoCodec.Width = 854;
				qualityInfo.VideoCodec.Height = 480;
				break;
			case 45:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.WEBM;
				qualityInfo.AudioCodec.Bitrate = 192000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_VORBIS;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_VP8;
				qualityInfo.VideoCodec.Bitrate = 2000000;
				qualityInfo.VideoCodec.Width = 1280;
				qualityInfo.VideoCodec.Height = 720;
				break;
			case 46:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.WEBM;
				qualityInfo.AudioCodec.Bitrate = 192000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_VORBIS;
				qualityInfo.AudioCodec.SampleRate = 44100;
				qualityInfo.AudioCodec.Channels = 2;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_VP8;
				qualityInfo.VideoCodec.Bitrate = 2000000;
				qualityInfo.VideoCodec.Width = 1920;
				qualityInfo.VideoCodec.Height = 1080;
				break;
			case 36:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.THREEGP;
				qualityInfo.AudioCodec.Bitrate = 38000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 22050;
				qualityInfo.AudioCodec.Channels = 1;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_MPEG4;
				qualityInfo.VideoCodec.Bitrate = 170000;
				qualityInfo.VideoCodec.Width = 320;
				qualityInfo.VideoCodec.Height = 240;
				break;
			case 17:
				qualityInfo.Format = Downloader.Core.Interface.FormatType.THREEGP;
				qualityInfo.AudioCodec.Bitrate = 24000;
				qualityInfo.AudioCodec.CodecID = CodecId.FM_CODEC_ID_AAC;
				qualityInfo.AudioCodec.SampleRate = 22050;
				qualityInfo.AudioCodec.Channels = 1;
				qualityInfo.VideoCodec.CodecID = CodecId.FM_CODEC_ID_MPEG4;
				qualityInfo.VideoCodec.Bitrate = 50000;
				qualityInfo.VideoCodec.Width = 176;
				qualityInfo.VideoCodec.Height = 144;
				break;
		}
	}

	/// <summary>
	/// Tries four URL shapes in a fixed order and returns the 11 characters after v=, youtu.be/ or
	/// embed/, or null when none match. An embedded-player watch URL satisfies both of the first
	/// two patterns; the first wins because it is checked first.
	/// </summary>
	private static string ExtractVideoKey(string url)
	{
		Match match1 = VideoPageRegexes.KeyInUrl1.Match(url);
		Match match2 = VideoPageRegexes.KeyInUrl2.Match(url);
		Match match3 = VideoPageRegexes.KeyInUrl3.Match(url);
		Match match4 = VideoPageRegexes.KeyInUrl4.Match(url);
		if (match1.Success)
			return match1.Groups[1].ToString();
		if (match2.Success)
			return match2.Groups[1].ToString();
		if (match3.Success)
			return match3.Groups[1].ToString();
		if (match4.Success)
			return match4.Groups[1].ToString();
		return null;
	}

	private static string ExtractFormatMap(string html)
	{
		// When the map is absent the empty group gives an empty string.
		return Uri.UnescapeDataString(VideoPageRegexes.FmtMap.Match(html).Groups[1].ToString());
	}

	/// <summary>
	/// Finds the channel header block, then the thumbnail URL inside it; returns an empty string if
	/// either match fails.
	/// </summary>
	private static string ExtractChannelThumbnail(string html)
	{
		Match match = Regex.Match(html, CryptoHelper.ChannelHeaderPattern, RegexOptions.Singleline);
		if (match.Success)
		{
			Match thumbnailMatch = Regex.Match(match.Groups[1].ToString(), CryptoHelper.ChannelThumbnailPattern);
			if (thumbnailMatch.Success)
			{
				string thumbnailUrl = thumbnailMatch.Groups[1].ToString();
				// A URL lacking ThumbnailSchemeMarker gets ThumbnailSchemePrefix put in front of
				// it.
				if (!thumbnailUrl.Contains(CryptoHelper.ThumbnailSchemeMarker))
					return CryptoHelper.ThumbnailSchemePrefix + thumbnailUrl;
				return thumbnailUrl;
			}
		}
		return "";
	}

	/// <summary>
	/// Returns an empty string for null, empty or whitespace HTML and when the title pattern does
	/// not match.
	/// </summary>
	private string ExtractPlaylistTitle(string html)
	{
		if (string.IsNullOrWhiteSpace(html))
			return string.Empty;
		Match match = Regex.Match(html, CryptoHelper.PlaylistTitlePattern, RegexOptions.Singleline);
		if (!match.Success)
			return string.Empty;
		return match.Groups[1].Value;
	}

	/// <summary>
	/// Tries three title patterns in turn and returns group 1 of the first that matches, or an
	/// empty string if none does.
	/// </summary>
	private static string ExtractPageTitle(string html)
	{
		Match match = Regex.Match(html, CryptoHelper.PageTitlePattern);
		if (!match.Success)
		{
			match = Regex.Match(html, CryptoHelper.PageTitleFallbackPattern);
			if (!match.Success)
				match = Regex.Match(html, CryptoHelper.PageTitleLastPattern);
		}
		if (!match.Success)
			return "";
		return match.Groups[1].ToString();
	}

	/// <summary>
	/// Each VideoInfoRegexes pattern pulls one field from the entry HTML; how the captures are
	/// converted is up to VideoMetadata.
	/// </summary>
	private static VideoMetadata ParseVideoEntry(string html)
	{
		return new VideoMetadata(html, VideoInfoRegexes.Url, VideoInfoRegexes.Title, VideoInfoRegexes.Thumbnail, VideoInfoRegexes.Duration, VideoInfoRegexes.Date, VideoInfoRegexes.Description, VideoInfoRegexes.Views);
	}

	/// <summary>
	/// Splits the stream map on ',' into entries and each entry on '&amp;' into key=value pairs,
	/// keeping the six recognised keys. Other keys are ignored; parts[1] is read only for a
	/// recognised key, so such a key without '=' throws IndexOutOfRangeException.
	/// </summary>
	private static bool ParseFormatMap(string formatMap, List<YouTubeEntry> entries)
	{
		foreach (string item in formatMap.Split(','))
		{
			YouTubeEntry entry = new YouTubeEntry();
			foreach (string pair in item.Split('&'))
			{
				string[] parts = pair.Split('=');
				string key = parts[0];
				if (key == CryptoHelper.StreamKeyItag)
					entry.Itag = parts[1];
				else if (key == CryptoHelper.StreamKeyUrl)
					entry.Url = parts[1];
				else if (key == CryptoHelper.StreamKeyQuality)
					entry.Quality = parts[1];
				else if (key == CryptoHelper.StreamKeySig)
					entry.Sig = parts[1];
				else if (key == CryptoHelper.StreamKeyFallbackHost)
					entry.FallbackHost = parts[1];
				else if (key == CryptoHelper.StreamKeyType)
					entry.Type = parts[1];
			}
			// The URL is unescaped once here and the signature is appended; ParseSingleVideo
			// unescapes it a second time.
			entry.Url = Uri.UnescapeDataString(entry.Url);
			// An entry with no signature key still gets SignatureParameter appended, followed by
			// nothing.
			entry.Url = entry.Url + CryptoHelper.SignatureParameter + entry.Sig;
			entries.Add(entry);
		}
		// Always returns true; the caller ignores the result.
		return true;
	}

	/// <summary>
	/// Reads a page of related playlists, builds a playlist URL from each heading and parses each
	/// through ParsePlaylist into its own MultiVideoInfo, then fills the list's path, title,
	/// channel title and thumbnail from the same page.
	/// </summary>
	protected override void ParseListOfPlaylists(PageData pageData, ListInfo pageInfo)
	{
		pageData.PageHtml = m_fetcher.RequestSource(pageData.PageUrl, null, null);
		// Without Singleline, only headings whose content stays on one line are found.
		MatchCollection matchCollection = Regex.Matches(pageData.PageHtml, "<h2 class=\"branded-page-box-title branded-page-related-playlists-title\">(.+?)</h2>");
		List<string> playlistUrls = new List<string>();
		foreach (object heading in matchCollection)
		{
			// Group 1 is the text after six digits, a dash, one digit and a dash, up to the next
			// double quote; it gets PL prefixed to form the list id.
			Match match = Regex.Match(heading.ToString(), "\\d{6}-\\d-(.+?)\"");
			if (match.Success)
			{
				playlistUrls.Add("https://www.youtube.com/playlist?list=PL" + match.Groups[1]);
			}
		}
		foreach (string playlistUrl in playlistUrls)
		{
			MultiVideoInfo playlistInfo = new MultiVideoInfo();
			// A new PageData holds only the URL, so ParsePlaylist does its own fetching.
			PageData playlistPageData = new PageData
			{
				PageUrl = playlistUrl
			};
			ParsePlaylist(playlistPageData, playlistInfo);
			pageInfo.m_listInfo.Add(playlistInfo);
		}
		pageInfo.m_pagePath = pageData.PageUrl;
		// The page title is the busername value from the page's script data, or empty if absent.
		Match userNameMatch = Regex.Match(pageData.PageHtml, "\"busername\":\"(.+?)\"");
		pageInfo.m_pageTitle = userNameMatch.Success ? userNameMatch.Groups[1].ToString() : "";
		// For a /show/ URL this is the show name; for other URLs group 1 is empty.
		pageInfo.m_channelTitle = YouTubeSiteParser.EnterRegexes.ShowRegex.Match(pageData.PageUrl).Groups[1].Value;
		if (string.IsNullOrEmpty(pageInfo.m_channelTitle))
		{
			pageInfo.m_channelTitle = YouTubeSiteParser.EnterRegexes.ShowRegex.Match(pageData.PageUrl).Groups[2].Value;
		}
		pageInfo.m_channelThumbnailUrl = ExtractChannelThumbnail(pageData.PageHtml);
	}
	/// <summary>
	/// Picks the URL to collect from based on the list id's length and its first two characters,
	/// then collects up to 100000 videos. The result's path is the requested URL and its playlist
	/// title is the raw list id.
	/// </summary>
	protected override void ParsePlaylist(PageData pageData, MultiVideoInfo playlistInfo)
	{
		// Group 1 is everything after list=, including any later query parameters; if
		// PlaylistRegex does not match it is empty, and Substring(0, 2) below then throws
		// ArgumentOutOfRangeException.
		string listId = YouTubeSiteParser.EnterRegexes.PlaylistRegex.Match(pageData.PageUrl).Groups[1].Value;
		string videosUrl;
		// Only 24-character ids fetch the page first and build videosUrl from its contents.
		if (listId.Length == 24)
		{
			pageData.PageHtml = m_fetcher.RequestSource(pageData.PageUrl, null, null);
			// For an id starting with UU, the last space-separated word of the firstVideoId value
			// is used as the user name.
			if (listId.Substring(0, 2) == "UU")
			{
				string[] firstVideoIdWords = Regex.Match(pageData.PageHtml, "\"firstVideoId\":\"(.+?)\"").Groups[1].ToString().Split(' ');
				string userName = firstVideoIdWords[firstVideoIdWords.Length - 1];
				videosUrl = "https://www.youtube.com/user/" + userName + "\",\"t\":\"feed_title\",\"i\":\"[^\"]+\"},{\"title\":\"(.+?)\"";
			}
			else
			{
				string listTitle = Regex.Match(Regex.Match(pageData.PageHtml, "\"lists\":\\[{\"title\":\\{\"simpleText\":\"(.+?)\"\\]", RegexOptions.Singleline).Groups[1].ToString(), "\"simpleText\":\"(.+?)\"").Groups[1].ToString();
				videosUrl = "(?<=. )" + listTitle + "(?= - )";
			}
		}
		else if (listId.Substring(0, 2) == "LL")
		{
			// An LL list takes its title from its own page before CollectVideos runs, so
			// CollectVideos keeps that title.
			pageData.PageHtml = m_fetcher.RequestSource(pageData.PageUrl, null, null);
			playlistInfo.m_pageTitle = ExtractPlaylistTitle(pageData.PageHtml);
			videosUrl = "https://www.youtube.com/playlist?list=UU" + listId.Substring(2) + ".html";
		}
		else if (listId.Substring(0, 2) == "RD")
		{
			// Rebuilds the same RD list URL from the id.
			videosUrl = "https://www.youtube.com/playlist?list=RD" + listId.Substring(2);
		}
		else
		{
			videosUrl = "https://www.youtube.com/playlist?list=" + listId;
		}
		// Passing the title by reference lets CollectVideos fill it from the first result page
		// when no earlier step has set it.
		CollectVideos(playlistInfo, videosUrl, ref playlistInfo.m_pageTitle, 100000);
		playlistInfo.m_pagePath = pageData.PageUrl;
		playlistInfo.m_playlistTitle = listId;
	}

	/// <summary>
	/// Maps a failed info request to errorCode: no response body means VIDEO_FILE_NOT_FOUND, and a
	/// body is read only to look for the temporary IP ban text.
	/// </summary>
	private void HandleWebException(WebException exception)
	{
		if (exception.Response == null)
		{
			errorCode = ErrorCode.VIDEO_FILE_NOT_FOUND;
			return;
		}
		// Disposing the response also releases the connection held by the failed request.
		using (WebResponse webResponse = exception.Response)
		{
			using (Stream stream = webResponse.GetResponseStream())
			{
				StreamReader streamReader = new StreamReader(stream);
				string responseText = streamReader.ReadToEnd();
				bool hasLoginInfo = HttpSession.Instance().GlobalInfo.LoginInfo.ContainsKey(SiteKind.YOUTUBE_COM);
				if (responseText.Contains("Your IP is temporarily banned"))
				{
					// A temporary IP ban maps to 71 when stored login data exists for
					// SiteKind.YOUTUBE_COM and to 70 otherwise.
					errorCode = (hasLoginInfo ? ErrorCode.LOGIN_NOT_CORRESPONDED : ErrorCode.AUTH_NEEDED);
				}
				else
				{
					errorCode = ErrorCode.VIDEO_FILE_NOT_FOUND;
				}
			}
		}
	}
	/// <summary>
	/// Field patterns for search and list entries; each captures lazily up to the next '&amp;', so
	/// title=Cats&amp;x gives Cats, and a field at the end with no '&amp;' after it is not
	/// captured.
	/// </summary>
	private struct VideoInfoRegexes
	{
		public static readonly Regex Url;
		public static readonly Regex Title;
		public static readonly Regex Thumbnail;
		public static readonly Regex Duration;
		public static readonly Regex Date;
		public static readonly Regex Description;
		public static readonly Regex Views;

		static VideoInfoRegexes()
		{
			Url = new Regex("url=(.+?)&");
			Title = new Regex("title=(.+?)&");
			Thumbnail = new Regex("iurl=(.+?)&");
			Duration = new Regex("length_seconds=(.+?)&");
			Date = new Regex("published date:(.+?)&");
			Description = new Regex("description:(.+?)&");
			Views = new Regex("view count:(.+?)&");
		}
	}
	/// <summary>
	/// Patterns for single-video pages: four video-key shapes, the stream map, and title, thumbnail
	/// and duration patterns that each have a script alternative and a meta-tag alternative in
	/// separate groups.
	/// </summary>
	private struct VideoPageRegexes
	{
		public static readonly Regex KeyInUrl1;
		public static readonly Regex KeyInUrl2;
		public static readonly Regex KeyInUrl3;
		public static readonly Regex KeyInUrl4;
		public static readonly Regex FmtMap;
		public static readonly Regex Title;
		public static readonly Regex Thumbnail;
		public static readonly Regex Duration;

		static VideoPageRegexes()
		{
			KeyInUrl1 = new Regex(@"https?://(?:[^.]+\.)?youtube.com/watch\?feature=player_embedded(?:.+?)v=(.{11})");
			KeyInUrl2 = new Regex(@"https?://(?:[^.]+\.)?youtube.com/watch\?(?:.+)?v=(.{11})");
			KeyInUrl3 = new Regex(@"https?://(?:[^.]+\.)?youtu.be/(.{11})");
			KeyInUrl4 = new Regex(@"https?://(?:[^.]+\.)?youtube.com/embed/(.{11})");
			// Group 1 is the stream map text up to the next double quote, still percent-encoded.
			FmtMap = new Regex(@"""url_encoded_fmt_stream_map""\s*:\s*""([^""]+)");
			Title = new Regex(@"(?:^ytplayer.config = (?:.+?)""args""\s*:(?:.+?)""title""\s*:\s*""?([^""]+)""?,|<meta property=""og:title""\s*content=""?([^""]*)""?)");
			Thumbnail = new Regex(@"(?:^ytplayer.config = (?:.+?)""args""\s*:(?:.+?)""iurlsd""\s*:\s*""([^""]+)""?,|<meta property=""og:image""\s*content=""?([^""]*)""?)\s*/>");
			// The meta-tag alternative reads seconds from a content value such as T123S, giving
			// 123.
			Duration = new Regex(@"(?:^ytplayer.config = (?:.+?)""args""\s*:(?:.+?)""length_seconds""\s*:\s*?(\d+)?,|<meta itemprop=""duration""\s*content=""?T(\d+)S""?)");
		}
	}

	/// <summary>
	/// One stream from the format map; every field holds the raw text after its key's '='.
	/// </summary>
	public class YouTubeEntry
	{
		public string FallbackHost;
		public string Itag;
		public string Quality;
		public string Sig;
		public string Type;
		public string Url;
	}

	/// <summary>
	/// Resolves a google.com link to its final URL, extracts the video key, requests the info
	/// response and fills title, thumbnail, duration and one QualityInfo per stream. Each failure
	/// sets errorCode and returns before any links are added.
	/// </summary>
	protected override void ParseSingleVideo(PageData pageData, Downloader.Core.Interface.SingleVideoInfo singleVideoInfo)
	{
		// For a google.com link the response's final URI replaces PageUrl, so a redirect to a
		// watch URL becomes the key source.
		if (pageData.PageUrl.Contains("google.com/"))
		{
			HttpWebRequest httpWebRequest = HttpSession.Instance().CreateRequest(pageData.PageUrl);
			HttpWebResponse response = HttpSession.Instance().GetResponse(httpWebRequest);
			try
			{
				pageData.PageUrl = response.ResponseUri.ToString();
			}
			finally
			{
				if (response != null)
				{
					response.Dispose();
				}
			}
		}
		// Without an 11-character key no request is made.
		string videoKey = ExtractVideoKey(pageData.PageUrl);
		if (string.IsNullOrEmpty(videoKey))
		{
			errorCode = ErrorCode.VIDEO_FILE_NOT_FOUND;
			return;
		}
		string videoInfoHtml;
		try
		{
			string url = "https://www.youtube.com/get_video_info?video_id=" + videoKey + "&asv=3&el=embedded&hl=US&sts=";
			videoInfoHtml = m_fetcher.RequestSource(url, null, null);
			// An errorcode=150 response is reported as AUTH_NEEDED instead of being parsed.
			if (videoInfoHtml.Contains("errorcode=150"))
			{
				errorCode = ErrorCode.AUTH_NEEDED;
				return;
			}
		}
		catch (WebException ex)
		{
			HandleWebException(ex);
			return;
		}
		if (string.IsNullOrEmpty(videoInfoHtml))
		{
			errorCode = ErrorCode.VIDEO_FILE_NOT_FOUND;
			return;
		}
		singleVideoInfo.PageData = pageData.PageHtml;
		// Either marker in the info text flags the video as part of a playlist.
		if (videoInfoHtml.Contains("shortclip") || videoInfoHtml.Contains("list_related"))
		{
			singleVideoInfo.IsPartOfPlaylist = true;
		}
		// Only title, thumbnail and duration are read; the null patterns stand for fields an info
		// response is not scraped for.
		VideoMetadata videoInfo = new VideoMetadata(videoInfoHtml, null, VideoPageRegexes.Title, VideoPageRegexes.Thumbnail, VideoPageRegexes.Duration, null, null, null);
		singleVideoInfo.VideoTitle = videoInfo.Title;
		singleVideoInfo.ThumbnailUrl = videoInfo.ThumbnailUrl;
		singleVideoInfo.Duration = videoInfo.Duration;
		string formatMap = ExtractFormatMap(videoInfoHtml);
		// An info response without a format stream map has no video to offer.
		if (string.IsNullOrEmpty(formatMap))
		{
			errorCode = ErrorCode.VIDEO_FILE_NOT_FOUND;
			return;
		}
		List<YouTubeEntry> entries = new List<YouTubeEntry>();
		ParseFormatMap(formatMap, entries);
		entries.ForEach(delegate(YouTubeEntry entry)
		{
			// The entry URL is unescaped a second time here, after ParseFormatMap's first pass; a
			// missing itag converts to 0, which FillFormatInfo leaves without a format.
			Downloader.Core.Interface.QualityInfo qualityInfo = new Downloader.Core.Interface.QualityInfo(Uri.UnescapeDataString(entry.Url))
			{
				Itag = Convert.ToInt32(entry.Itag)
			};
			FillFormatInfo(qualityInfo);
			singleVideoInfo.AddVideoLinkInfo(qualityInfo);
		}
			);
	}

	protected override void ParseSearchQuery(PageData pageData, MultiVideoInfo pageInfo)
	{
		// The captured search text is passed on as it appears in the URL, without further
		// escaping.
		string query = YouTubeSiteParser.EnterRegexes.SearchQueryRegex.Match(pageData.PageUrl).Groups[1].ToString();
		SearchVideos(pageInfo, query, CryptoHelper.SearchResultLimit);
	}
	/// <summary>
	/// Handles text such as rating:funny cats; the query becomes funny%20cats.
	/// </summary>
	protected override void ParseSearchQuerySpecConstruction(PageData pageData, MultiVideoInfo pageInfo)
	{
		string pageUrl = pageData.PageUrl;
		// The count of 2 keeps colons after the first inside the query.
		string[] parts = pageUrl.Split(new[] { ':' }, 2);
		// The part before the first colon names the sort order, not a count, so the result limit is
		// the one of the plain search.
		string limit = CryptoHelper.SearchResultLimit;
		// Everything after the first colon becomes the query.
		string query = Uri.EscapeDataString(parts[1]);
		SearchVideos(pageInfo, query, limit);
	}
	/// <summary>
	/// Fetches the channel page for its thumbnail, then collects up to 100000 videos from the
	/// user's videos listing, newest first by sort=dd.
	/// </summary>
	protected override void ParseUserChannel(PageData pageData, ChannelInfo pageInfo)
	{
		pageData.PageHtml = m_fetcher.RequestSource(pageData.PageUrl, null, null);
		string userName = YouTubeSiteParser.EnterRegexes.UserChannelRegex.Match(pageData.PageUrl).Groups[1].ToString();
		// The user name comes from the URL, not from the fetched page.
		string videosUrl = "https://www.youtube.com/user/" + userName + "/videos?sort=dd&view=0";
		CollectVideos(pageInfo.m_videoInfo, videosUrl, ref pageInfo.m_pageTitle, 100000);
		pageInfo.m_channelThumbnailUrl = ExtractChannelThumbnail(pageData.PageHtml);
		pageInfo.m_pagePath = pageData.PageUrl;
		pageInfo.m_channelTitle = userName;
	}
	/// <summary>
	/// Same check HandleWebException uses to choose between its two ban error codes.
	/// </summary>
	public override bool LoginInfoExists()
	{
		return HttpSession.Instance().GlobalInfo.LoginInfo.ContainsKey(SiteKind.YOUTUBE_COM);
	}


	public override bool Login(string suggestedLogin = "")
	{
		// The indexer throws KeyNotFoundException when no login data is stored under
		// SiteKind.YOUTUBE_COM; LoginInfoExists checks this.
		AccountCredentials loginInfo = HttpSession.Instance().GlobalInfo.LoginInfo[SiteKind.YOUTUBE_COM];
		YouTubeAuthenticator authenticator = new YouTubeAuthenticator();
		// Signs in through HttpFetcher.Instance, not through m_fetcher; the authenticator's result
		// is returned as is.
		return authenticator.Login(loginInfo, HttpFetcher.Instance);
	}

	/// <summary>
	/// Identifies this parser's results; ToSingleVideoInfo stamps it on every video.
	/// </summary>
	public override SiteKind SiteID
	{
		get
		{
			return SiteKind.YOUTUBE_COM;
		}
	}
}
