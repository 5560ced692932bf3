using System.Collections.Generic;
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
	/// Break, Photobucket, IFILM, Dailymotion, the fallback parser and pages of other hosts that link to videos.
	/// </summary>
	public class PageSitesTests
	{
		static AbstractInfo Parse(string url, uint error = 0)
		{
			HtmlParser parser = new HtmlParser(url);
			parser.Open();
			Assert.True(Ui.WaitFor(() => parser.isCompleted));
			Assert.Equal(error, parser.Error);
			return parser.MediaInfo;
		}

		/// <summary>
		/// Opens the address from the clipboard as the user does; returns the window and its message boxes.
		/// </summary>
		static FormVideoDownloader Open(string url, out List<string> boxes)
		{
			FormVideoDownloader form = new FormVideoDownloader();
			form.Show();
			Clipboard.SetText(url);
			boxes = Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click"));
			return form;
		}

		/// <summary>
		/// The window lists the qualities, shows the title (and duration), and saves the chosen
		/// quality with the stand-in's bytes for <paramref name="key"/>.
		/// </summary>
		static void ShowsAndDownloads(string url, string title, string[] qualities, int index, string key, int size, string duration = "")
		{
			List<string> boxes;
			using (FormVideoDownloader form = Open(url, out boxes))
			{
				Assert.Empty(boxes);
				Assert.Equal(title, Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(duration, Ui.Field<Label>(form, "m_labelTime").Text);
				Assert.Equal(qualities, form.cmbQuality.Items.Cast<string>().ToArray());
				form.cmbQuality.SelectedIndex = index;
				string file = form.txtOutputPath.Text.Replace('\\', '/');
				File.Delete(file);
				boxes = Ui.AnswerBoxes(() =>
				{
					Ui.Click(form, "m_btnSettings_Click");
					Assert.True(Ui.WaitFor(() => !Ui.Field<Thread>(form, "m_dataReceivingThread").IsAlive));
				});
				Assert.Single(boxes);
				byte[] unit = Encoding.UTF8.GetBytes(key + "\n");
				Assert.Equal(Enumerable.Range(0, size).Select(i => unit[i % unit.Length]), File.ReadAllBytes(file));
				File.Delete(file);
			}
		}

		[Fact]
		public void BreakPageGivesOneFlvLinkFromItsFourParts()
		{
			ShowsAndDownloads("http://www.break.com/video/skateboard-rail-slide-gone-wrong-2316547", "Skateboard Rail Slide Gone Wrong",
				new[] { "FLV" }, 0, "break:2316547", 210000);
			// Without media host and path the file name is the whole address.
			SingleVideoInfo legacy = (SingleVideoInfo)Parse("https://www.break.com/video/dog-rides-a-wave-2298810");
			Assert.Equal(new[] { "Dog Rides a Wave", "A surfing terrier off the coast." }, new[] { legacy.Title, legacy.eo });
			Assert.StartsWith("http://media2.break.com/legacy/2298810.flv?ec=", legacy.VideoLink.Single().Link);
		}

		[Fact]
		public void BreakPageWithAYouTubePlayerShowsTheYouTubeVideo()
		{
			SingleVideoInfo info = (SingleVideoInfo)Parse("http://www.break.com/video/street-cafe-walk-2320114");
			Assert.Equal("Café Walk Tour", info.Title);
			Assert.Equal(3, info.VideoLink.Count);
			Assert.Equal(SiteKind.BREAK_COM, (int)info.SiteID);
			Assert.Equal("https://www.youtube.com/watch?v=k3Xq9Lm2PzA", info.RedirectedUrl);
		}

		[Fact]
		public void PhotobucketPageGivesItsFlvFile()
		{
			ShowsAndDownloads("http://s12.photobucket.com/user/marta_k/media/lake_jump.flv.html", "Jumping into the Lake",
				new[] { "FLV" }, 0, "photobucket:lake_jump", 130000);
			Assert.Equal("Summer 2009, cold water!", ((SingleVideoInfo)Parse("http://s12.photobucket.com/user/marta_k/media/lake_jump.flv.html")).eo);
		}

		[Fact]
		public void IfilmPageGivesDurationAndTheFileJoinedFromHostAndId()
		{
			ShowsAndDownloads("http://www.ifilm.com/video/2750172", "Short Film Night Train", new[] { "FLV" }, 0, "scraped:2750172", 240000, "00:10:12");
		}

		[Fact]
		public void DailymotionPageGivesItsHashedQualitiesOrItsSourceWithKey()
		{
			ShowsAndDownloads("http://www.dailymotion.com/video/x1f3k9q_paris-rooftops", "Paris Rooftops at Night",
				new[] { "MP4", "MP4" }, 1, "embedded:x1f3k9q:hq", 260000, "00:04:05");
			SingleVideoInfo direct = (SingleVideoInfo)Parse("http://www.dailymotion.com/video/x3c8n1z");
			Assert.Equal(3725, direct.Duration);
			Assert.Collection(direct.VideoLink,
				q => Assert.Matches(@"^http://vid\.dailymotion\.com/direct/x3c8n1z\.mp4\?key=\w+$", q.Link),
				q => Assert.Matches(@"^http://vid\.dailymotion\.com/hd/\w+/x3c8n1z\.mp4$", q.Link));
		}

		[Fact]
		public void DailymotionEmbedAndPartnerPagesGoToTheVideoElsewhere()
		{
			SingleVideoInfo embed = (SingleVideoInfo)Parse("http://www.dailymotion.com/embed/video/x2b7m4d?autoplay=1");
			Assert.Equal("Learn to Juggle in 5 Minutes", embed.Title);
			Assert.Single(embed.VideoLink);
			Assert.Equal("How to Fold a Paper Crane", Parse("http://www.dailymotion.com/video/x4d2p6w").Title);
			Parse("http://www.dailymotion.com/video/x5e9r3t", ErrorCode.UNKNOWN_ERROR);
		}

		[Fact]
		public void PageOfAnotherHostWithAMediaLinkIsTakenByTheFallbackParser()
		{
			ShowsAndDownloads("http://www.homeclips.example/clip/harbour-at-dawn", "Harbour at Dawn", new[] { "MP4" }, 0, "otherhosts:harbour-at-dawn", 150000);
		}

		[Fact]
		public void PageOfAnotherHostWithoutVideoGivesTheNoVideoMessage()
		{
			string url = "http://www.videoblog.example/about.html";
			Parse(url, ErrorCode.VIDEO_FILE_NOT_FOUND);
			List<string> boxes;
			using (Open(url, out boxes)) { }
			SettingsStore english = new SettingsStore("EN");
			Assert.Equal(new[] { english.GetValue(CryptoHelper.InvalidUrl) + ": " + url + " " + english.GetValue(CryptoHelper.MessageInvalidUrl) }, boxes);
		}

		[Fact]
		public void PageLinkingOneVideoShowsItAndPageLinkingSeveralListsThem()
		{
			List<string> boxes;
			using (FormVideoDownloader form = Open("http://www.videoblog.example/2026/03/cafe-walk.html", out boxes))
			{
				Assert.Empty(boxes);
				Assert.Equal("Café Walk Tour", Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(3, form.cmbQuality.Items.Count);
			}
			MultiVideoInfo several = (MultiVideoInfo)Parse("http://www.videoblog.example/2026/04/weekend-picks.html");
			Assert.Equal("Weekend picks", several.m_title);
			Assert.Equal(new[] { "Mountain Sunrise Timelapse", "Paris Rooftops at Night", "Skateboard Rail Slide Gone Wrong" }, several.m_videoInfo.Select(v => v.Title));
		}
	}
}
