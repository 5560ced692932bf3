/*
 * Checks the page-scraping parsers for Break, Photobucket, IFILM, Dailymotion and pages of unknown
 * hosts, mostly through Ui.ShowsAndDownloads. Its last argument is the expected time label, left
 * empty where a page gives no duration. Other cases check descriptions, link shapes, pages that
 * lead to a video elsewhere and pages listing several videos.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	/// <summary>
	/// Break, Photobucket, IFILM, Dailymotion, the fallback parser and pages of other hosts that link to videos.
	/// </summary>
	public class PageSitesTests
	{
		[Fact]
		public void BreakPageGivesOneFlvLinkFromItsFourParts()
		{
			Ui.ShowsAndDownloads("http://www.break.com/video/skateboard-rail-slide-gone-wrong-2316547", "Skateboard Rail Slide Gone Wrong",
				new[] { "FLV" }, 0, "break:2316547", 210000, "");
			// Without media host and path the file name is the whole address.
			SingleVideoInfo legacy = (SingleVideoInfo)Ui.Parse("https://www.break.com/video/dog-rides-a-wave-2298810");
			Assert.Equal(new[] { "Dog Rides a Wave", "A surfing terrier off the coast." }, new[] { legacy.Title, legacy.VideoDescription });
			// The link is on the legacy path with an ec parameter.
			Assert.StartsWith("http://media2.break.com/legacy/2298810.flv?ec=", legacy.VideoLink.Single().Link);
		}

		[Fact]
		public void BreakPageWithAYouTubePlayerShowsTheYouTubeVideo()
		{
			// A Break page that embeds a YouTube player keeps SiteID BREAK_COM, while its title,
			// three links and redirected address are those of the YouTube video.
			SingleVideoInfo info = (SingleVideoInfo)Ui.Parse("http://www.break.com/video/street-cafe-walk-2320114");
			Assert.Equal("Café Walk Tour", info.Title);
			Assert.Equal(3, info.VideoLink.Count);
			Assert.Equal(SiteKind.BREAK_COM, (int)info.SiteID);
			Assert.Equal("https://www.youtube.com/watch?v=k3Xq9Lm2PzA", info.RedirectedUrl);
		}

		[Fact]
		public void PhotobucketPageGivesItsFlvFile()
		{
			Ui.ShowsAndDownloads("http://s12.photobucket.com/user/marta_k/media/lake_jump.flv.html", "Jumping into the Lake",
				new[] { "FLV" }, 0, "photobucket:lake_jump", 130000, "");
			Assert.Equal("Summer 2009, cold water!", ((SingleVideoInfo)Ui.Parse("http://s12.photobucket.com/user/marta_k/media/lake_jump.flv.html")).VideoDescription);
		}

		[Fact]
		public void IfilmPageGivesDurationAndTheFileJoinedFromHostAndId()
		{
			// The time label 00:10:12 is 612 seconds.
			Ui.ShowsAndDownloads("http://www.ifilm.com/video/2750172", "Short Film Night Train", new[] { "FLV" }, 0, "scraped:2750172", 240000, "00:10:12");
		}

		[Fact]
		public void DailymotionPageGivesItsHashedQualitiesOrItsSourceWithKey()
		{
			// Index 1 downloads the second MP4, the media keyed hq.
			Ui.ShowsAndDownloads("http://www.dailymotion.com/video/x1f3k9q_paris-rooftops", "Paris Rooftops at Night",
				new[] { "MP4", "MP4" }, 1, "embedded:x1f3k9q:hq", 260000, "00:04:05");
			SingleVideoInfo direct = (SingleVideoInfo)Ui.Parse("http://www.dailymotion.com/video/x3c8n1z");
			// 3725 seconds is 1:02:05.
			Assert.Equal(3725, direct.Duration);
			// The first link carries a key parameter; the second sits in a hashed folder under
			// /hd/.
			Assert.Collection(direct.VideoLink,
				q => Assert.Matches(@"^http://vid\.dailymotion\.com/direct/x3c8n1z\.mp4\?key=\w+$", q.Link),
				q => Assert.Matches(@"^http://vid\.dailymotion\.com/hd/\w+/x3c8n1z\.mp4$", q.Link));
		}

		[Fact]
		public void DailymotionEmbedAndPartnerPagesGoToTheVideoElsewhere()
		{
			SingleVideoInfo embed = (SingleVideoInfo)Ui.Parse("http://www.dailymotion.com/embed/video/x2b7m4d?autoplay=1");
			Assert.Equal("Learn to Juggle in 5 Minutes", embed.Title);
			// The embed page resolves to one link. A partner page parses as another video's title,
			// and x5e9r3t gives UNKNOWN_ERROR.
			Assert.Single(embed.VideoLink);
			Assert.Equal("How to Fold a Paper Crane", Ui.Parse("http://www.dailymotion.com/video/x4d2p6w").Title);
			Ui.Parse("http://www.dailymotion.com/video/x5e9r3t", ErrorCode.UNKNOWN_ERROR);
		}

		[Fact]
		public void PageOfAnotherHostWithAMediaLinkIsTakenByTheFallbackParser()
		{
			Ui.ShowsAndDownloads("http://www.homeclips.example/clip/harbour-at-dawn", "Harbour at Dawn", new[] { "MP4" }, 0, "otherhosts:harbour-at-dawn", 150000, "");
		}

		[Fact]
		public void PageOfAnotherHostWithoutVideoGivesTheNoVideoMessage()
		{
			// A page with no media link is refused with VIDEO_FILE_NOT_FOUND.
			Ui.Refuses("http://www.videoblog.example/about.html", ErrorCode.VIDEO_FILE_NOT_FOUND);
		}

		[Fact]
		public void PageLinkingOneVideoShowsItAndPageLinkingSeveralListsThem()
		{
			List<string> boxes;
			// A page linking one video opens it directly, with the same title and three qualities
			// as the Café video.
			using (FormVideoDownloader form = Ui.Open("http://www.videoblog.example/2026/03/cafe-walk.html", out boxes))
			{
				Assert.Empty(boxes);
				Assert.Equal("Café Walk Tour", Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(3, form.cmbQuality.Items.Count);
			}
			// A page linking several videos parses to a MultiVideoInfo with the page's own title
			// and the videos' titles in the order asserted.
			MultiVideoInfo several = (MultiVideoInfo)Ui.Parse("http://www.videoblog.example/2026/04/weekend-picks.html");
			Assert.Equal("Weekend picks", several.m_title);
			Assert.Equal(new[] { "Mountain Sunrise Timelapse", "Paris Rooftops at Night", "Skateboard Rail Slide Gone Wrong" }, several.m_videoInfo.Select(v => v.Title));
		}
	}
}
