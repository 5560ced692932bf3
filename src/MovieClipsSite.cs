/*
 * Resolves a page URL to a single RTMP stream entry. GetVideoId takes the id from the URL with a
 * regex, and ParseSingleVideo builds an XML URL from it and reads three fields from a node through
 * HtmlHelper.parseXML. If that read fails, the same URL is read again for its status field alone.
 * LastError becomes ERROR_COUNTRY_BLOCK only when a status message is present and the status
 * equals the expected value; otherwise it becomes UNKNOWN_ERROR. On success the SingleVideoInfo is
 * filled and one QualityInfo is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class MovieClipsSite : SiteBase
{
	protected override bool isSingleVideo(PageData pageData)
	{
		return true;
	}

	protected override void ParseSingleVideo(PageData pageData, SingleVideoInfo videoInfo)
	{
		string videoId = GetVideoId(pageData.Url);
		// A URL without an id returns here without setting LastError or any field of videoInfo.
		if (videoId == null)
			return;

		string xmlUrl = string.Format(CryptoHelper.movieClips_XmlUrlFormat, videoId);
		List<string> fields = new List<string>();
		fields.Add(CryptoHelper.movieClips_XmlField1);
		fields.Add(CryptoHelper.movieClips_XmlField2);
		fields.Add(CryptoHelper.movieClips_XmlField3);
		Hashtable values = null;

		// When the node cannot be read, a second pass reads only the status field, so a country
		// block can be told apart from other failures.
		if (!HtmlHelper.parseXML(xmlUrl, CryptoHelper.movieClips_XmlNode, fields, ref values))
		{
			fields = new List<string>();
			fields.Add(CryptoHelper.movieClips_StatusField);
			values = new Hashtable();
			if (!HtmlHelper.parseXmlValues(xmlUrl, fields, ref values))
			{
				LastError = ErrorCode.UNKNOWN_ERROR;
				return;
			}

			// A missing status message or status key reads as an empty string, so it gives 76.
			if (values == null || values.Count <= 0
				|| string.IsNullOrEmpty(Convert.ToString(values[CryptoHelper.movieClips_StatusMessageKey]))
				|| !Convert.ToString(values[CryptoHelper.movieClips_StatusKey]).Equals(CryptoHelper.movieClips_StatusValue))
			{
				LastError = ErrorCode.UNKNOWN_ERROR;
				return;
			}

			LastError = ErrorCode.ERROR_COUNTRY_BLOCK;
			return;
		}

		// A successful read that yields no values also returns silently and leaves videoInfo
		// unchanged.
		if (values == null || values.Count <= 0)
			return;

		videoInfo.IsUnknown = false;
		videoInfo.Site = SiteKind.MOVIECLIPS;
		videoInfo.VideoInfoUrl = Convert.ToString(values[CryptoHelper.movieClips_InfoUrlKey]);
		videoInfo.TargetFileName = Convert.ToString(values[CryptoHelper.movieClips_FileNameKey]);
		videoInfo.PageUrl = pageData.Url;

		// Convert.ToString of a missing key gives an empty string, so in that case the link is the
		// prefix alone.
		QualityInfo quality = new QualityInfo(CryptoHelper.movieClips_StreamPrefix + Convert.ToString(values[CryptoHelper.movieClips_StreamKey]));
		quality.Referer = pageData.Url;
		quality.Protocol = LinkProtocol.RTMP;
		quality.Format = FormatType.FLV;
		quality.IsAvailable = false;
		videoInfo.AddVideoLinkInfo(quality);
	}

	private string GetVideoId(string url)
	{
		if (string.IsNullOrEmpty(url))
			return null;

		try
		{
			// A URL with no match gives an empty group, which becomes null below; an exception
			// from the regex also gives null.
			string videoId = Regex.Match(url, CryptoHelper.rexMovieClips_VideoId, RegexOptions.Singleline).Groups[1].ToString();
			if (string.IsNullOrEmpty(videoId))
				return null;
			return videoId;
		}
		catch
		{
			return null;
		}
	}

	public override SiteKind SiteID
	{
		get { return SiteKind.MOVIECLIPS; }
	}
}
