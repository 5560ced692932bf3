using System;
using System.Collections.Generic;

namespace Downloader.Core.Interface
{
	/// <summary>
	/// Результат разбора страницы: видео, плейлист, список плейлистов или канал
	/// </summary>
	public abstract class AbstractInfo
	{
		public SiteKind SiteID;
		public string m_title;
		public string OriginalUrl;
		public string RedirectedUrl;

		/// <summary>
		/// Заголовок; null означает, что видео на странице нет
		/// </summary>
		public string Title { get { return m_title; } set { m_title = value; } }

		/// <summary>
		/// Адрес страницы (тот же, что OriginalUrl)
		/// </summary>
		public string PageUrl { get { return OriginalUrl; } set { OriginalUrl = value; } }
	}

	/// <summary>
	/// Список видео: плейлист, поиск или канал
	/// </summary>
	public class MultiVideoInfo : AbstractInfo
	{
		public List<SingleVideoInfo> m_videoInfo = new List<SingleVideoInfo>();
		public string m_pagePath;
		public string m_playlistTitle;
		public ref string m_pageTitle { get { return ref m_title; } }
		public string TargetFileName { get { return m_title; } set { m_title = value; } }
		public string VideoInfoUrl;
		public SiteKind Site { get { return SiteID; } set { SiteID = value; } }
	}

	/// <summary>
	/// Список плейлистов
	/// </summary>
	public class ListInfo : AbstractInfo
	{
		public List<MultiVideoInfo> m_listInfo = new List<MultiVideoInfo>();
		public string m_pagePath;
		public string m_channelTitle;
		public string m_channelThumbnailUrl;
		public string m_pageTitle { get { return m_title; } set { m_title = value; } }
	}

	/// <summary>
	/// Канал пользователя
	/// </summary>
	public class ChannelInfo : AbstractInfo
	{
		public MultiVideoInfo m_videoInfo = new MultiVideoInfo();
		public string m_pagePath;
		public string m_channelTitle;
		public string m_channelThumbnailUrl;
		public ref string m_pageTitle { get { return ref m_title; } }
	}
}
