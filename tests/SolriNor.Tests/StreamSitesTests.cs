using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Downloader.Core.HtmlParser;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	/// <summary>
	/// RedTube, PandoraTV, MyVideo and the fallback stream site (Kewego).
	/// </summary>
	public class StreamSitesTests
	{
		static SingleVideoInfo Parse(string url, uint error = 0)
		{
			HtmlParser parser = new HtmlParser(url);
			parser.Open();
			Assert.True(Ui.WaitFor(() => parser.isCompleted));
			Assert.Equal(error, parser.Error);
			return parser.MediaInfo as SingleVideoInfo;
		}

		static List<string> Open(FormVideoDownloader form, string url)
		{
			form.Show();
			Clipboard.SetText(url);
			return Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click"));
		}

		/// <summary>
		/// The window shows the title and the qualities, and saves quality <paramref name="index"/>
		/// with the stand-in's bytes for <paramref name="key"/>.
		/// </summary>
		static void ShowsAndDownloads(string url, string title, string[] qualities, int index, string key, int size)
		{
			using (FormVideoDownloader form = new FormVideoDownloader())
			{
				Assert.Empty(Open(form, url));
				Assert.Equal(title, Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(qualities, form.cmbQuality.Items.Cast<string>().ToArray());
				form.cmbQuality.SelectedIndex = index;
				string file = form.txtOutputPath.Text.Replace('\\', '/');
				File.Delete(file);
				List<string> boxes = Ui.AnswerBoxes(() =>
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
		public void RedTubePageGivesTheStreamOfTheTokenedApi()
		{
			ShowsAndDownloads("https://www.redtube.com/38274", "Beach Volleyball Highlights", new[] { "MP4" }, 0, "redtube:38274", 240000);
		}

		[Fact]
		public void PandoraTvGivesOneRewrittenStreamPerQualityButton()
		{
			ShowsAndDownloads("http://channel.pandora.tv/channel/video.ptv?ch_userid=nature&prgid=48213501", "Sea Turtles at Dawn",
				new[] { "FLV", "FLV", "FLV" }, 2, "pandora:48213501:960", 330000);
			// Path form, upload quality not among the checked ones: the default standard. Its files lie
			// on the info script's host, so the info requests must have given back their connections.
			SingleVideoInfo info = Parse("http://channel.pandora.tv/channel/video.ptv?prgid=51177002&ch_userid=skyline");
			Assert.Equal("Seoul Night Drive", info.Title);
			Assert.Equal(new[] { "http://www.pandora.tv/flvs/org/skyline/720p/51177002_720.flv", "http://www.pandora.tv/flvs/trans/skyline/360p/51177002_360.flv" },
				info.VideoLink.Select(q => q.Link));
			WebRequest request = WebRequest.Create(info.VideoLink[1].Link);
			request.Timeout = 20000;
			using (WebResponse response = request.GetResponse())
				Assert.Equal(120000, response.ContentLength);
		}

		[Fact]
		public void MyVideoPageGivesTheQualitiesOfItsRequestId()
		{
			ShowsAndDownloads("http://www.myvideo.de/watch/8126201/Berlin_Marathon_Finish", "Berlin Marathon Finish",
				new[] { "MP4", "MP4" }, 1, "myvideo:8126201:sd", 140000);
		}

		[Fact]
		public void KewegoOwnVideoGivesTheStreamOfItsPlayer()
		{
			ShowsAndDownloads("http://www.kewego.co.uk/video/iLyROoafYcaT.html", "Thames Barrier Closing", new[] { "MP4" }, 0, "kewego:iLyROoafYcaT", 170000);
		}

		[Fact]
		public void MyVideoAndKewegoPagesOfVideosElsewhereShowThoseVideos()
		{
			SingleVideoInfo embedded = Parse("http://www.myvideo.de/watch/8126344/Mein_Lieblingsrezept");
			Assert.Equal(new object[] { "How to Fold a Paper Crane", 3, SiteKind.MYVIDEO, "https://www.youtube.com/watch?v=p0Hy7VbC4sD" },
				new object[] { embedded.Title, embedded.VideoLink.Count, (int)embedded.SiteID, embedded.RedirectedUrl });
			using (FormVideoDownloader form = new FormVideoDownloader())
			{
				Assert.Empty(Open(form, "http://www.kewego.co.uk/video/k9Tq2WvB7xEm.html"));
				Assert.Equal("Mountain Sunrise Timelapse", Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(4, form.cmbQuality.Items.Count);
			}
		}

		[Fact]
		public void KewegoVideoWithoutStreamIsAnError()
		{
			string url = "http://www.kewego.co.uk/video/Qe3Mn8Rd1LpZ.html";
			Parse(url, ErrorCode.PARSING_ERROR);
			List<string> boxes;
			using (FormVideoDownloader form = new FormVideoDownloader())
				boxes = Open(form, url);
			SettingsStore english = new SettingsStore("EN");
			Assert.Equal(new[] { english.GetValue(CryptoHelper.InvalidUrl) + ": " + url + " " + english.GetValue(CryptoHelper.MessageInvalidUrl) }, boxes);
		}
	}
}
