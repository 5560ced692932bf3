using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Downloader.Core.HtmlParser;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	/// <summary>
	/// Vimeo, MySpace, Blip, MovieClips and the XML playlist site (Brightcove).
	/// </summary>
	public class LoginSitesTests
	{
		static AbstractInfo Parse(string url, uint error = 0)
		{
			HtmlParser parser = new HtmlParser(url);
			parser.Open();
			Assert.True(Ui.WaitFor(() => parser.isCompleted));
			Assert.Equal(error, parser.Error);
			return parser.MediaInfo;
		}

		static void WithAccount(uint site, string login, string password, Action action)
		{
			var table = HttpSession.Instance().GlobalInfo.Entries;
			table[site] = new AccountCredentials { UserName = login, Password = password };
			try { action(); }
			finally { table.Remove(site); }
		}

		/// <summary>
		/// Opens the address as the user does, checks title and list, and saves the chosen quality.
		/// </summary>
		static void ShowsAndDownloads(string url, string title, string[] qualities, int index, string key, int size, Action<FormVideoDownloader> setUp = null)
		{
			using (FormVideoDownloader form = new FormVideoDownloader())
			{
				form.Show();
				if (setUp != null)
					setUp(form);
				Clipboard.SetText(url);
				Assert.Empty(Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click")));
				Assert.Equal(title, Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(qualities, form.cmbQuality.Items.Cast<string>().ToArray());
				form.cmbQuality.SelectedIndex = index;
				string file = form.txtOutputPath.Text.Replace('\\', '/');
				File.Delete(file);
				Assert.Single(Ui.AnswerBoxes(() =>
				{
					Ui.Click(form, "m_btnSettings_Click");
					Assert.True(Ui.WaitFor(() => !Ui.Field<Thread>(form, "m_dataReceivingThread").IsAlive));
				}));
				byte[] unit = Encoding.UTF8.GetBytes(key + "\n");
				Assert.Equal(Enumerable.Range(0, size).Select(i => unit[i % unit.Length]), File.ReadAllBytes(file));
				File.Delete(file);
			}
		}

		[Fact]
		public void VimeoGivesSdAndHdFromThePlayRedirect()
		{
			ShowsAndDownloads("http://vimeo.com/48213377", "Northern Lights over Tromsø", new[] { "MP4", "MP4" }, 1, "vimeo:48213377:hd", 420000);
			// The channel page carries the clip id in its player; this clip has no HD.
			SingleVideoInfo info = (SingleVideoInfo)Parse("http://vimeo.com/channels/staffpicks/29950141");
			Assert.Equal("Street Piano in Lisbon", info.Title);
			Assert.StartsWith("http://av.vimeo.com/29950141/sd.mp4?token=", info.VideoLink.Single().Link);
		}

		[Fact]
		public void MySpaceLogsInToShowAPrivateVideo()
		{
			// The window hands its own account table to the session.
			try
			{
				ShowsAndDownloads("http://www.myspace.com/thegardenband/video/backstage-diary/104523790", "Backstage Diary", new[] { "FLV" }, 0,
					"myspace:104523790", 95000, form => form.coreConfig.Entries[SiteKind.MYSPACE] = new AccountCredentials { UserName = "fan@example.com", Password = "pa$$word" });
			}
			finally { HttpSession.Instance().GlobalInfo.Entries.Remove(SiteKind.MYSPACE); }
			WithAccount(SiteKind.MYSPACE, "fan@example.com", "pa$$w0rd", () => Parse("http://www.myspace.com/thegardenband/video/backstage-diary/104523790", ErrorCode.LOGIN_FAILED));
		}

		[Fact]
		public void MySpaceVideoFromAnotherSiteIsParsedThere()
		{
			SingleVideoInfo info = (SingleVideoInfo)Parse("http://www.myspace.com/thegardenband/video/aurora-clip/104523791");
			Assert.Equal(new[] { "Northern Lights over Tromsø", "http://vimeo.com/48213377" }, new[] { info.Title, info.RedirectedUrl });
			Assert.Equal(SiteKind.MYSPACE, (int)info.SiteID);
			Assert.Equal(2, info.VideoLink.Count);
		}

		[Fact]
		public void BlipFeedsLeadToThePlayerQualitiesAfterLogin()
		{
			WithAccount(SiteKind.BLIP, "chef@example.com", "s3cret$1", () =>
			{
				// The first episode's feed entry follows two removed ones (source and portable).
				SingleVideoInfo info = (SingleVideoInfo)Parse("http://blip.tv/file/4876565");
				Assert.Equal("Pasta Basics", info.Title);
				Assert.Equal(new[] { "flv", "mov", "m4v", "flv", "flv" }, info.VideoLink.Select(q => q.Extension));
				Assert.Equal("http://j1.blip.tv/file/get/Cookingclass-PastaBasics4876565_hd.flv?referrer=blip.tv&source=1", info.VideoLink[4].Link);
				Assert.Equal(new[] { 320, 1024 }, new[] { info.VideoLink[3].VideoCodec.Width, info.VideoLink[4].VideoCodec.Width });
				Assert.Equal(new[] { "Knife Skills", "Members Q&A", "Pasta Basics" }, new[] { "http://blip.tv/file/4876590/",
					"http://cookingclass.blip.tv/episode/3", "http://www.blip.tv/" }.Select(url => Parse(url).Title));
			});
			WithAccount(SiteKind.BLIP, "chef@example.com", "wrong", () => Parse("http://blip.tv/file/4876565", ErrorCode.LOGIN_FAILED));
		}

		[Fact]
		public void MovieClipsGivesItsRtmpLinkAsNotAvailable()
		{
			SingleVideoInfo info = (SingleVideoInfo)Parse("http://movieclips.com/Zxy7-the-lighthouse-keeper-storm-scene/");
			QualityInfo link = info.VideoLink.Single();
			Assert.Equal("The Lighthouse Keeper: Storm Scene", info.Title);
			Assert.Equal("rtmp://stream.movieclips.com/ondemand/clips/Zxy7/the-lighthouse-keeper-storm-scene_700.flv", link.Link);
			Assert.Equal(LinkProtocol.RTMP, link.Protocol);
			Assert.False(link.IsAvailable);
		}

		[Fact]
		public void BrightcoveVideoAndPlaylistComeFromTheXmlApi()
		{
			SingleVideoInfo video = (SingleVideoInfo)Parse("http://link.brightcove.com/services/player/bcpid1?bctid=1002");
			Assert.Equal("Customer Story: Bakery & Café", video.Title);
			Assert.Equal(128, video.Duration);
			Assert.Equal("http://media.brightcove.com/media/videos/1002.mp4", video.VideoLink.Single().Link);
			MultiVideoInfo list = (MultiVideoInfo)Parse("http://link.brightcove.com/services/player/bcpid1?bclid=2001");
			Assert.Equal("Getting Started", list.Title);
			Assert.Equal(new[] { "Product Tour", "Customer Story: Bakery & Café" }, list.m_videoInfo.Select(v => v.Title));
			Assert.Equal("http://media.brightcove.com/media/videos/1001.mp4", list.m_videoInfo[0].VideoLink.Single().Link);
		}

		[Theory]
		[InlineData("http://movieclips.com/Qm3p-harbor-nights-final-chase/", ErrorCode.ERROR_COUNTRY_BLOCK)]
		[InlineData("http://movieclips.com/Nope-no-such-clip/", ErrorCode.UNKNOWN_ERROR)]
		[InlineData("http://link.brightcove.com/services/player/bcpid1?bctid=9999", ErrorCode.PARSING_ERROR)]
		[InlineData("http://link.brightcove.com/services/player/bcpid1?bctid=1003", ErrorCode.PARSING_ERROR)]
		[InlineData("http://www.myspace.com/thegardenband/video/backstage-diary/104523790", ErrorCode.AUTH_NEEDED)]
		[InlineData("http://cookingclass.blip.tv/episode/3", ErrorCode.AUTH_NEEDED)]
		public void SiteErrorsAreReported(string url, uint error)
		{
			Parse(url, error);
		}

		[Fact]
		public void BrightcovePlaylistKeepsTheEntriesBeforeABadOneAndAnUnmatchedAddressIsAnInputError()
		{
			MultiVideoInfo list = (MultiVideoInfo)Parse("http://link.brightcove.com/services/player/bcpid1?bclid=2002", ErrorCode.PARSING_ERROR);
			Assert.Equal("Customer Story: Bakery & Café", list.m_videoInfo.Single().Title);
			// No address reaches this: Parse picks the single-video path only when the pattern matches.
			XmlPlaylistSite site = new XmlPlaylistSite();
			Ui.Call(site, "ParseSingleVideo", new SiteBase.PageData { PageUrl = "http://link.brightcove.com/x" }, new SingleVideoInfo());
			Assert.Equal(ErrorCode.INPUT_URL_ERROR, Ui.Field<uint>(site, "m_error"));
		}
	}
}
