/*
 * Drives the main window and the parser against several stream sites. Most cases go through
 * Ui.ShowsAndDownloads, which opens the address from the clipboard and checks the title and
 * quality names. It then selects one quality, downloads it and compares the file with
 * Ui.Media(key, size), the key and a newline repeated up to the size. Cases that need more detail
 * call Ui.Parse directly to inspect links or redirects. Ui.Refuses checks that a page ends in a
 * parse error and that the window shows only the invalid-address box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	/// <summary>
	/// RedTube, PandoraTV, MyVideo and the fallback stream site (Kewego).
	/// </summary>
	public class StreamSitesTests
	{
		[Fact]
		public void RedTubePageGivesTheStreamOfTheTokenedApi()
		{
			// There is a single MP4 quality at index 0, and the saved file must be 240000 bytes of
			// the repeated key.
			Ui.ShowsAndDownloads("https://www.redtube.com/38274", "Beach Volleyball Highlights", new[] { "MP4" }, 0, "redtube:38274", 240000);
		}

		[Fact]
		public void PandoraTvGivesOneRewrittenStreamPerQualityButton()
		{
			// Three FLV quality buttons are offered, and index 2 must yield the key ending in 960.
			Ui.ShowsAndDownloads("http://channel.pandora.tv/channel/video.ptv?ch_userid=nature&prgid=48213501", "Sea Turtles at Dawn",
				new[] { "FLV", "FLV", "FLV" }, 2, "pandora:48213501:960", 330000);
			// Path form, upload quality not among the checked ones: the default standard. Its files lie
			// on the info script's host, so the info requests must have given back their connections.
			SingleVideoInfo info = (SingleVideoInfo)Ui.Parse("http://channel.pandora.tv/channel/video.ptv?prgid=51177002&ch_userid=skyline");
			Assert.Equal("Seoul Night Drive", info.Title);
			// The original 720p file comes first and the transcoded 360p file second, in that
			// order.
			Assert.Equal(new[] { "http://www.pandora.tv/flvs/org/skyline/720p/51177002_720.flv", "http://www.pandora.tv/flvs/trans/skyline/360p/51177002_360.flv" },
				info.VideoLink.Select(q => q.Link));
			// The second link is fetched directly with a 20-second timeout, and its length must be
			// 120000 bytes.
			WebRequest request = WebRequest.Create(info.VideoLink[1].Link);
			request.Timeout = 20000;
			using (WebResponse response = request.GetResponse())
				Assert.Equal(120000, response.ContentLength);
		}

		[Fact]
		public void MyVideoPageGivesTheQualitiesOfItsRequestId()
		{
			// Index 1 of the two MP4 qualities must download the file for the sd key.
			Ui.ShowsAndDownloads("http://www.myvideo.de/watch/8126201/Berlin_Marathon_Finish", "Berlin Marathon Finish",
				new[] { "MP4", "MP4" }, 1, "myvideo:8126201:sd", 140000);
		}

		[Fact]
		public void KewegoOwnVideoGivesTheStreamOfItsPlayer()
		{
			Ui.ShowsAndDownloads("http://www.kewego.co.uk/video/iLyROoafYcaT.html", "Thames Barrier Closing", new[] { "MP4" }, 0, "kewego:iLyROoafYcaT", 170000);
		}

		[Fact]
		public void MyVideoAndKewegoPagesOfVideosElsewhereShowThoseVideos()
		{
			SingleVideoInfo embedded = (SingleVideoInfo)Ui.Parse("http://www.myvideo.de/watch/8126344/Mein_Lieblingsrezept");
			// The page keeps the MyVideo site kind but reports the YouTube page of the embedded
			// video, and that video's title and three links.
			Assert.Equal(new object[] { "How to Fold a Paper Crane", 3, SiteKind.MYVIDEO, "https://www.youtube.com/watch?v=p0Hy7VbC4sD" },
				new object[] { embedded.Title, embedded.VideoLink.Count, (int)embedded.SiteID, embedded.RedirectedUrl });
			List<string> boxes;
			using (FormVideoDownloader form = Ui.Open("http://www.kewego.co.uk/video/k9Tq2WvB7xEm.html", out boxes))
			{
				// A Kewego page of another video opens without any message box and shows that
				// video's title with four qualities.
				Assert.Empty(boxes);
				Assert.Equal("Mountain Sunrise Timelapse", Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(4, form.cmbQuality.Items.Count);
			}
		}

		[Fact]
		public void KewegoVideoWithoutStreamIsAnError()
		{
			// A Kewego page without a stream must fail with PARSING_ERROR and produce only the
			// invalid-address box.
			Ui.Refuses("http://www.kewego.co.uk/video/Qe3Mn8Rd1LpZ.html", ErrorCode.PARSING_ERROR);
		}
	}
}
