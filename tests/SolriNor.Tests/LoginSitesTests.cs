/*
 * Checks the Vimeo, MySpace, Blip, MovieClips and XML-playlist parsers through the Ui helpers. It
 * covers titles, quality lists and links, login with a right and a wrong password, and the error
 * code each failing address reports. Accounts are set up and removed around each login case, so
 * later parses see no stored account.
 */
using System.Linq;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	/// <summary>
	/// Vimeo, MySpace, Blip, MovieClips and the XML playlist site (Brightcove).
	/// </summary>
	public class LoginSitesTests
	{
		[Fact]
		public void VimeoGivesSdAndHdFromThePlayRedirect()
		{
			// Two MP4 qualities are listed; index 1, the second, is downloaded, and its media key
			// ends in :hd.
			Ui.ShowsAndDownloads("http://vimeo.com/48213377", "Northern Lights over Tromsø", new[] { "MP4", "MP4" }, 1, "vimeo:48213377:hd", 420000);
			// The channel page carries the clip id in its player; this clip has no HD.
			SingleVideoInfo info = (SingleVideoInfo)Ui.Parse("http://vimeo.com/channels/staffpicks/29950141");
			Assert.Equal("Street Piano in Lisbon", info.Title);
			Assert.StartsWith("http://av.vimeo.com/29950141/sd.mp4?token=", info.VideoLink.Single().Link);
		}

		[Fact]
		public void MySpaceLogsInToShowAPrivateVideo()
		{
			// The window hands its own account table to the session.
			try
			{
				Ui.ShowsAndDownloads("http://www.myspace.com/thegardenband/video/backstage-diary/104523790", "Backstage Diary", new[] { "FLV" }, 0,
					"myspace:104523790", 95000, setUp: form => form.coreConfig.Entries[SiteKind.MYSPACE] = new AccountCredentials { UserName = "fan@example.com", Password = "pa$$word" });
			}
			finally { HttpSession.Instance().GlobalInfo.Entries.Remove(SiteKind.MYSPACE); }
			// The finally above clears the entry from the session's table, so
			// SiteErrorsAreReported still gets AUTH_NEEDED for this address without an account.
			// Here a password differing in one character reports LOGIN_FAILED; Parse's second
			// argument is the error it is expected to report.
			Ui.WithAccount(SiteKind.MYSPACE, "fan@example.com", "pa$$w0rd", () => Ui.Parse("http://www.myspace.com/thegardenband/video/backstage-diary/104523790", ErrorCode.LOGIN_FAILED));
		}

		[Fact]
		public void MySpaceVideoFromAnotherSiteIsParsedThere()
		{
			// Each parse gives its redirect's connection back, so a third one still gets through.
			for (int i = 0; i < 3; i++)
			{
				// The MySpace page leads to the Vimeo clip of the first test. Title and redirected
				// address are therefore Vimeo's, while SiteID below stays MYSPACE, and the two
				// links are that clip's SD and HD.
				SingleVideoInfo info = (SingleVideoInfo)Ui.Parse("http://www.myspace.com/thegardenband/video/aurora-clip/104523791");
				Assert.Equal(new[] { "Northern Lights over Tromsø", "http://vimeo.com/48213377" }, new[] { info.Title, info.RedirectedUrl });
				Assert.Equal(SiteKind.MYSPACE, (int)info.SiteID);
				Assert.Equal(2, info.VideoLink.Count);
			}
		}

		[Fact]
		public void BlipFeedsLeadToThePlayerQualitiesAfterLogin()
		{
			Ui.WithAccount(SiteKind.BLIP, "chef@example.com", "s3cret$1", () =>
			{
				// The first episode's feed entry follows two removed ones (source and portable).
				SingleVideoInfo info = (SingleVideoInfo)Ui.Parse("http://blip.tv/file/4876565");
				Assert.Equal("Pasta Basics", info.Title);
				// Five qualities; indexes 3 and 4 are both FLV, told apart by width, 320 and 1024,
				// with index 4 the _hd file.
				Assert.Equal(new[] { "flv", "mov", "m4v", "flv", "flv" }, info.VideoLink.Select(q => q.Extension));
				Assert.Equal("http://j1.blip.tv/file/get/Cookingclass-PastaBasics4876565_hd.flv?referrer=blip.tv&source=1", info.VideoLink[4].Link);
				Assert.Equal(new[] { 320, 1024 }, new[] { info.VideoLink[3].VideoCodec.Width, info.VideoLink[4].VideoCodec.Width });
				// A file address with a trailing slash, an episode page on a subdomain and the
				// site's home page each parse to their own title under the same login.
				Assert.Equal(new[] { "Knife Skills", "Members Q&A", "Pasta Basics" }, new[] { "http://blip.tv/file/4876590/",
					"http://cookingclass.blip.tv/episode/3", "http://www.blip.tv/" }.Select(url => Ui.Parse(url).Title));
			});
			Ui.WithAccount(SiteKind.BLIP, "chef@example.com", "wrong", () => Ui.Parse("http://blip.tv/file/4876565", ErrorCode.LOGIN_FAILED));
		}

		[Fact]
		public void MovieClipsGivesItsRtmpLinkAsNotAvailable()
		{
			SingleVideoInfo info = (SingleVideoInfo)Ui.Parse("http://movieclips.com/Zxy7-the-lighthouse-keeper-storm-scene/");
			QualityInfo link = info.VideoLink.Single();
			Assert.Equal("The Lighthouse Keeper: Storm Scene", info.Title);
			Assert.Equal("rtmp://stream.movieclips.com/ondemand/clips/Zxy7/the-lighthouse-keeper-storm-scene_700.flv", link.Link);
			Assert.Equal(LinkProtocol.RTMP, link.Protocol);
			// The RTMP link is still returned, but marked not available.
			Assert.False(link.IsAvailable);
		}

		[Fact]
		public void BrightcoveVideoAndPlaylistComeFromTheXmlApi()
		{
			SingleVideoInfo video = (SingleVideoInfo)Ui.Parse("http://link.brightcove.com/services/player/bcpid1?bctid=1002");
			Assert.Equal("Customer Story: Bakery & Café", video.Title);
			Assert.Equal(128, video.Duration);
			Assert.Equal("http://media.brightcove.com/media/videos/1002.mp4", video.VideoLink.Single().Link);
			// bctid selects one video, bclid a playlist; the playlist's first entry, Product Tour,
			// links to the 1001 file.
			MultiVideoInfo list = (MultiVideoInfo)Ui.Parse("http://link.brightcove.com/services/player/bcpid1?bclid=2001");
			Assert.Equal("Getting Started", list.Title);
			Assert.Equal(new[] { "Product Tour", "Customer Story: Bakery & Café" }, list.m_videoInfo.Select(v => v.Title));
			Assert.Equal("http://media.brightcove.com/media/videos/1001.mp4", list.m_videoInfo[0].VideoLink.Single().Link);
		}

		/// <summary>
		/// No account is stored here, so the last two addresses give AUTH_NEEDED. The unknown clip
		/// gives UNKNOWN_ERROR, and ids 9999 and 1003 give PARSING_ERROR.
		/// </summary>
		[Theory]
		[InlineData("http://movieclips.com/Qm3p-harbor-nights-final-chase/", ErrorCode.ERROR_COUNTRY_BLOCK)]
		[InlineData("http://movieclips.com/Nope-no-such-clip/", ErrorCode.UNKNOWN_ERROR)]
		[InlineData("http://link.brightcove.com/services/player/bcpid1?bctid=9999", ErrorCode.PARSING_ERROR)]
		[InlineData("http://link.brightcove.com/services/player/bcpid1?bctid=1003", ErrorCode.PARSING_ERROR)]
		[InlineData("http://www.myspace.com/thegardenband/video/backstage-diary/104523790", ErrorCode.AUTH_NEEDED)]
		[InlineData("http://cookingclass.blip.tv/episode/3", ErrorCode.AUTH_NEEDED)]
		public void SiteErrorsAreReported(string url, uint error)
		{
			Ui.Parse(url, error);
		}

		[Fact]
		public void BrightcovePlaylistKeepsTheEntriesBeforeABadOneAndAnUnmatchedAddressIsAnInputError()
		{
			// The playlist reports PARSING_ERROR and still returns a list holding only the entry
			// before the bad one.
			MultiVideoInfo list = (MultiVideoInfo)Ui.Parse("http://link.brightcove.com/services/player/bcpid1?bclid=2002", ErrorCode.PARSING_ERROR);
			Assert.Equal("Customer Story: Bakery & Café", list.m_videoInfo.Single().Title);
			// No address reaches this: Parse picks the single-video path only when the pattern matches.
			XmlPlaylistSite site = new XmlPlaylistSite();
			// ParseSingleVideo is called directly with an address lacking bctid, and the error it
			// leaves in m_error is read back.
			Ui.Call(site, "ParseSingleVideo", new SiteBase.PageData { PageUrl = "http://link.brightcove.com/x" }, new SingleVideoInfo());
			Assert.Equal(ErrorCode.INPUT_URL_ERROR, Ui.Field<uint>(site, "m_error"));
		}
	}
}
