using System;
using System.Collections.Generic;

namespace Downloader.Core.Interface
{
	/// <summary>
	/// Одно видео страницы и ссылки на его качества
	/// </summary>
	public class SingleVideoInfo : AbstractInfo
	{
		public List<QualityInfo> VideoLink = new List<QualityInfo>();

		/// <summary>
		/// Описание
		/// </summary>
		public string VideoDescription;

		/// <summary>
		/// Картинка видео
		/// </summary>
		public string ImageUrl;

		/// <summary>
		/// Длительность в секундах
		/// </summary>
		public long Duration;

		public DateTime VideoPublishDate;
		public int VideoViews;
		public string PageData;
		public bool IsPartOfPlaylist;
		public bool IsUnknown = true;
		public string VideoInfoUrl;

		public void AddVideoLinkInfo(QualityInfo quality)
		{
			VideoLink.Add(quality);
		}

		// Other names of the title.
		public ref string sVideoTitle { get { return ref m_title; } }
		public string title { get { return m_title; } set { m_title = value; } }
		public string VideoTitle { get { return m_title; } set { m_title = value; } }
		public string TargetFileName { get { return m_title; } set { m_title = value; } }

		// Other names of the link to the page on another site.
		public string Link { get { return RedirectedUrl; } set { RedirectedUrl = value; } }
		public string sUrlVideoHTML { get { return RedirectedUrl; } set { RedirectedUrl = value; } }

		// Other names of the thumbnail, the duration and the site.
		public string sUrlVideoImage { get { return ImageUrl; } set { ImageUrl = value; } }
		public string ThumbnailUrl { get { return ImageUrl; } set { ImageUrl = value; } }
		public long m_duration { get { return Duration; } set { Duration = value; } }
		public double fDuration { get { return Duration; } set { Duration = (long)value; } }
		public SiteKind Site { get { return SiteID; } set { SiteID = value; } }
		public SiteKind WebSiteID { get { return SiteID; } set { SiteID = value; } }
	}
}
