/*
 * Drives the VK, video.mail.ru, Rutube and capture-service parsers, some through the main window
 * with its account dialog and some through Ui.Parse. The checks cover titles, links, link sizes,
 * RTMP details, login outcomes and timed retries. Three helpers parse an address to a single
 * video, list its link addresses and fetch a link's length.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	public class MailRuVkTests
	{
		static SingleVideoInfo Video(string url)
		{
			return (SingleVideoInfo)Ui.Parse(url);
		}

		static string[] Links(SingleVideoInfo info)
		{
			return info.VideoLink.Select(q => q.Link).ToArray();
		}

		/// <summary>
		/// Gives ContentLength for a 200 answer and -1 otherwise, so comparing a list of lengths
		/// checks both that each link answers and its size.
		/// </summary>
		static long Length(string url)
		{
			using (HttpWebResponse response = HttpSession.Instance().GetResponse(HttpSession.Instance().CreateRequest(url)))
				return response.StatusCode == HttpStatusCode.OK ? response.ContentLength : -1;
		}

		[Fact]
		public void VkAsksForTheAccountThenListsTheProbedQualitiesAndOneDownloads()
		{
			// A WinForms timer ticks on the UI thread, so it still fires while the account dialog
			// runs modally and can fill in and confirm that dialog.
			System.Windows.Forms.Timer dialog = new System.Windows.Forms.Timer { Interval = 200 };
			int asked = 0;
			dialog.Tick += delegate
			{
				// ToList copies the open forms first, since confirming a dialog closes it and
				// would change OpenForms during the loop.
				foreach (FormAccount account in Application.OpenForms.OfType<FormAccount>().ToList())
				{
					asked++;
					Ui.Field<TextBox>(account, "m_login").Text = "vkfan@example.com";
					Ui.Field<TextBox>(account, "m_password").Text = "лето2012";
					Ui.Click(account, "m_okButton_Click");
				}
			};
			using (FormVideoDownloader form = new FormVideoDownloader())
			{
				form.Show();
				Clipboard.SetText("http://vk.com/video1432_160987");
				dialog.Start();
				try
				{
					// The first click ends with one message box, the second with none; asked equal
					// to 2 below shows the dialog was filled twice.
					Assert.Single(Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click")));
					Assert.Equal("лето2012", form.coreConfig.Entries[SiteKind.VKONTAKTE].Password);
					Assert.Empty(Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click")));
				}
				finally
				{
					dialog.Stop();
					// Removing the stored account lets the next tests start without one.
					form.coreConfig.Entries.Remove(SiteKind.VKONTAKTE);
				}
				Assert.Equal(2, asked);
				Assert.Equal(new object[] { "MP4", "MP4", "MP4" }, form.cmbQuality.Items.Cast<object>());
				Assert.Equal("Белые ночи Петербурга", Ui.Field<Label>(form, "m_labelName").Text);
				SingleVideoInfo info = form.mediaInfo;
				// Each link's ending runs from the first dot after its last slash, e.g.
				// .../abc.240.mp4 gives .240.mp4.
				Assert.Equal(new[] { ".240.mp4", ".360.mp4", ".480.mp4" }, Links(info).Select(l => l.Substring(l.IndexOf('.', l.LastIndexOf('/')))));
				string path = form.txtOutputPath.Text;
				Ui.Download(form);
				try
				{
					// The saved file is the 240 media, the first listed quality.
					Assert.Equal(Ui.Media("vk:1432_160987:240", 90000), File.ReadAllBytes(path));
				}
				finally { File.Delete(path); }
			}
		}

		[Fact]
		public void VkWrongPasswordFailsTheLogin()
		{
			Ui.WithAccount(SiteKind.VKONTAKTE, "vkfan@example.com", "лето2013", () => Ui.Parse("http://vkontakte.ru/video1432_160987", ErrorCode.LOGIN_FAILED));
		}

		[Fact]
		public void VkPrivateDeniedMobileOnlyElsewhereStoredAndUnpicturedVideosTakeTheirPaths()
		{
			Ui.WithAccount(SiteKind.VKONTAKTE, "vkfan@example.com", "лето2012", () =>
			{
				// With the account stored, one video still reports AUTH_NEEDED and another
				// LOGIN_NOT_CORRESPONDED.
				Ui.Parse("http://vk.com/video903_12", ErrorCode.AUTH_NEEDED);
				Ui.Parse("http://vk.com/video903_13", ErrorCode.LOGIN_NOT_CORRESPONDED);
				SingleVideoInfo mobile = Video("http://vk.com/video5811_77");
				// The mobile-only video is read from the mobile page, with hd=1 in its address,
				// and gives its one 480 link.
				Assert.Equal("http://m.vk.com/video5811_77?hd=1", mobile.RedirectedUrl);
				Assert.EndsWith(".480.mp4", Assert.Single(Links(mobile)));
				// For the video with a negative owner id, every link sits under the storage host's
				// u2204 folder.
				Assert.All(Links(Video("http://vk.com/video-2204_1105")), l => Assert.StartsWith("http://cs504.vk.me/u2204/videos/", l));
				// Without a picture there is no base address, so the links come from the mobile page.
				SingleVideoInfo unpictured = Video("http://vk.com/video1432_161002");
				Assert.Null(unpictured.ImageUrl);
				Assert.EndsWith(".360.mp4", Assert.Single(Links(unpictured)));
			});
		}

		[Fact]
		public void VideomailBuildsSdAndHdLinksFollowsExternalSourcesAndLogsInForAPrivateVideo()
		{
			SingleVideoInfo info = Video("http://video.mail.ru/mail/petrov/_myvideo/215.html");
			Assert.Equal("Кухня за 5 минут", info.Title);
			Assert.Equal("http://content.video.mail.ru/mail/petrov/_myvideo/i-215.jpg", info.ImageUrl);
			Assert.Equal(new[] { "flv", "mp4" }, info.VideoLink.Select(q => q.Extension));
			// SD is an FLV of 160000 bytes and HD an MP4 of 320000; the next page offers only one
			// 120000-byte link.
			Assert.Equal(new long[] { 160000, 320000 }, Links(info).Select(Length));
			Assert.Equal(new[] { 120000L }, Links(Video("http://video.mail.ru/mail/petrov/_myvideo/216.html")).Select(Length));

			info = Video("http://video.mail.ru/mail/news/_myvideo/40.html");
			// For external sources, the image and both links come from the ext host's folder. The
			// next page gives two RTMP links to one server that differ only in play path and bit
			// rate, 450 and 900.
			Assert.Equal("http://ext.video.mail.ru/ext/vesti/4417/thumb.jpg", info.ImageUrl);
			Assert.Equal(new[] { "http://ext.video.mail.ru/ext/vesti/4417/sd.mp4", "http://ext.video.mail.ru/ext/vesti/4417/hd.mp4" }, Links(info));
			Assert.Equal(new long[] { 140000, 280000 }, Links(info).Select(Length));

			info = Video("http://video.mail.ru/mail/news/_myvideo/41.html");
			Assert.Equal(95, info.Duration);
			Assert.Equal(new[] { "rtmp://fms.video.mail.ru/vod", "rtmp://fms.video.mail.ru/vod" }, Links(info));
			Assert.Equal(new[] { "450 mp4:ext/live/902/450.mp4", "900 mp4:ext/live/902/900.mp4" }, info.VideoLink.Select(q => q.dim.bitRate + " " + q.rtmpConnectionInfo.sPlayPath));

			// Without an account the private page gives AUTH_NEEDED, with a wrong password
			// LOGIN_FAILED, and with the right one a 200000-byte link.
			Ui.Parse("http://video.mail.ru/mail/petrov/_myvideo/217.html", ErrorCode.AUTH_NEEDED);
			Ui.WithAccount(SiteKind.VIDEOMAIL, "petrov@mail.ru", "snowfall8", () => Ui.Parse("http://video.mail.ru/mail/petrov/_myvideo/217.html", ErrorCode.LOGIN_FAILED));
			Ui.WithAccount(SiteKind.VIDEOMAIL, "petrov@mail.ru", "snowfall9", () =>
				Assert.Equal(new[] { 200000L }, Links(Video("http://video.mail.ru/mail/petrov/_myvideo/217.html")).Select(Length)));
		}

		[Fact]
		public void RutubeFollowsTheCanonicalAddressAndListsRtmpAndHttpLinksWithSizes()
		{
			SingleVideoInfo info = Video("http://rutube.ru/video/fcff223160290cceada8be4f32487531/");
			Assert.Equal("Байкал зимой", info.Title);
			Assert.Equal("http://pic.rutube.ru/fcff223160290cceada8be4f32487531.jpg", info.ImageUrl);
			Assert.Equal(185, info.Duration);
			Assert.Equal(new[] { "rtmp://video.rutube.ru/rutube_vod/mp4:vol1/fcff223160290cceada8be4f32487531.mp4", "http://bl.rutube.ru/fcff223160290cceada8be4f32487531.mp4" }, Links(info));
			QualityInfo rtmp = info.VideoLink[0], http = info.VideoLink[1];
			// Bit rates are bytes times 8 over the 185-second duration, cast to int: 420000/185*8
			// = 18162.16 gives 18162, and 300000/185*8 = 12972.97 gives 12972.
			Assert.Equal(new object[] { LinkProtocol.RTMP, 420000L, (int)(420000 / 185.0 * 8), "rutube_vod", "mp4:vol1/fcff223160290cceada8be4f32487531.mp4", "http://rutube.ru/tracks/3541287.html?v=fcff223160290cceada8be4f32487531" },
				new object[] { rtmp.Protocol, rtmp.nBytes, rtmp.dim.bitRate, rtmp.rtmpConnectionInfo.sApp, rtmp.rtmpConnectionInfo.sPlayPath, rtmp.rtmpConnectionInfo.sPageUrl });
			Assert.Equal(new object[] { LinkProtocol.HTTP, 300000L, (int)(300000 / 185.0 * 8), 300000L }, new object[] { http.Protocol, http.nBytes, http.dim.bitRate, Length(http.Link) });
			// A page of no video has no canonical address to follow.
			Ui.Parse("http://rutube.ru/video/00000000000000000000000000000000/", ErrorCode.RUTUBE_WRONG_URL_FORMAT);
		}

		[Fact]
		public void CaptureServiceGivesTheLastLinkOfThePageWithItsCookieAndThePageTitle()
		{
			SingleVideoInfo info = Video("http://my.mail.ru/mail/ivanov/video/_myvideo/123.html");
			Assert.Equal("Зимняя рыбалка_ лунка на Волге", info.Title);
			QualityInfo link = Assert.Single(info.VideoLink);
			// The link must end in & after the k parameter.
			Assert.Matches(@"^http://video\.my\.mail\.ru/v/mail/ivanov/video/_myvideo/123/720p\.mp4\?k=\w+&$", link.Link);
			// The link carries one cookie, video_key, and answers with 310000 bytes.
			Assert.Equal("video_key", Assert.Single(link.Cookies).Name);
			Assert.Equal(310000, Length(link.Link));
		}

		[Fact]
		public void CaptureServiceEmptyAnswerIsRetriedForTenSecondsThen81()
		{
			DateTime start = DateTime.Now;
			// An empty capture list is retried for about ten seconds before CAPTURELIB_EMPTY_LIST
			// is reported; the range allows up to 20 for slow runs.
			Ui.Parse("http://my.mail.ru/mail/ivanov/video/_myvideo/999.html", ErrorCode.CAPTURELIB_EMPTY_LIST);
			Assert.InRange((DateTime.Now - start).TotalSeconds, 10, 20);
		}
	}
}
