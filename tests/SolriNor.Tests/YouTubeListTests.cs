/*
 * Parses YouTube list pages through Ui.Parse and checks the resulting object's type, titles and
 * videos. Videos reduces a list to "title duration" strings so that whole lists compare in one
 * assertion. Lesson builds the expected entries of the generated "orgm" series from their number.
 * The search tests also call YouTubeSiteParser directly, to check sort prefixes. The login test
 * puts an account into the shared table only for the duration of each parse.
 */
using System.Linq;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	/// <summary>
	/// YouTube lists (playlist, list of playlists, user channel, search) and login through HtmlParser,
	/// against the stand-in's library.
	/// </summary>
	public class YouTubeListTests
	{
		/// <summary>
		/// Page addresses are built by appending paths to this root.
		/// </summary>
		const string Site = "https://www.youtube.com/";
		/// <summary>
		/// The show and user tests expect the same channel thumbnail.
		/// </summary>
		const string Channel = "https://i.ytimg.com/ch/x9KfLq2ZbN7wTcR4mVd8Ha/photo.jpg";

		/// <summary>
		/// Fails the test unless the parse result is exactly of type T, and returns it typed.
		/// </summary>
		static T Parse<T>(string url) where T : AbstractInfo
		{
			return Assert.IsType<T>(Ui.Parse(url));
		}

		/// <summary>"title duration" of each video, in order</summary>
		static string[] Videos(MultiVideoInfo list)
		{
			// Each entry is the title and duration joined by one space.
			return list.m_videoInfo.Select(v => v.Title + " " + v.Duration).ToArray();
		}

		/// <summary>The stand-in's generated series "orgm"</summary>
		static string Lesson(int n)
		{
			// The title name cycles every six lessons, and the duration is 60 + (n·37 mod 240).
			// For example, n = 1 gives "Origami Lesson 1: Crane 97", and n = 7 gives 259 mod 240 =
			// 19, so "Origami Lesson 7: Crane 79".
			return "Origami Lesson " + n + ": " + new[] { "Crane", "Frog", "Boat", "Star", "Lily", "Box" }[(n - 1) % 6] + " " + (60 + n * 37 % 240);
		}

		[Fact]
		public void PlaylistIsReadFiftyVideosAPage()
		{
			MultiVideoInfo list = Parse<MultiVideoInfo>(Site + "playlist?list=PLq3Ld8zR0sKm1Vx");
			Assert.Equal("Origami from Scratch", list.Title);
			// Sixty videos exceed one fifty-video page, so the ordered comparison also covers the
			// join between pages.
			Assert.Equal(Enumerable.Range(1, 60).Select(Lesson), Videos(list));
			// Index 59 is the sixtieth video; its page and thumbnail addresses are both built from
			// its id.
			SingleVideoInfo last = list.m_videoInfo[59];
			Assert.Equal(new[] { Site + "watch?v=orgm0000060", "http://i.ytimg.com/vi/orgm0000060/sddefault.jpg" }, new[] { last.PageUrl, last.ThumbnailUrl });

			// A mix (RD + video id) starts with its video.
			MultiVideoInfo mix = Parse<MultiVideoInfo>(Site + "playlist?list=RDp0Hy7VbC4sD");
			// A mix's title is "Mix - " followed by the title of its first video.
			Assert.Equal("Mix - How to Fold a Paper Crane", mix.Title);
			Assert.Equal(new[] { "How to Fold a Paper Crane 304", "Café Walk Tour 185", "Mountain Sunrise Timelapse 62", "Cats & Dogs: Best Friends 47",
				"Harbour Webcam 30", "Ferry Crossing 96" }, Videos(mix));
		}

		[Fact]
		public void ShowListsItsPlaylistsWithTheirVideos()
		{
			ListInfo show = Parse<ListInfo>(Site + "show/weekend-crafts");
			// The page title holds the channel's user name and the channel title holds the show
			// name.
			Assert.Equal(new[] { "papercraftstudio", "weekend-crafts", Channel }, new[] { show.m_pageTitle, show.m_channelTitle, show.m_channelThumbnailUrl });
			Assert.Equal(new[] { "Weekend Walks", "Paper and Pets" }, show.m_listInfo.Select(l => l.Title));
			Assert.Equal(new[] { "Café Walk Tour 185", "Mountain Sunrise Timelapse 62" }, Videos(show.m_listInfo[0]));
			// Each playlist of the show carries its own videos, including a lesson from the
			// generated series.
			Assert.Equal(new[] { "How to Fold a Paper Crane 304", "Cats & Dogs: Best Friends 47", Lesson(1) }, Videos(show.m_listInfo[1]));
		}

		[Fact]
		public void UserChannelListsItsUploads()
		{
			ChannelInfo channel = Parse<ChannelInfo>(Site + "user/papercraftstudio");
			Assert.Equal(new[] { "Paper Craft Studio", "papercraftstudio", Channel }, new[] { channel.m_pageTitle, channel.m_channelTitle, channel.m_channelThumbnailUrl });
			Assert.Equal(new[] { "Cats & Dogs: Best Friends 47", "How to Fold a Paper Crane 304", Lesson(2), Lesson(1) }, Videos(channel.m_videoInfo));
		}

		[Fact]
		public void SearchReturnsTheMatchingVideosOnly()
		{
			MultiVideoInfo found = Parse<MultiVideoInfo>(Site + "results?search_query=crane");
			Assert.Equal("crane", found.Title);
			// The values 1 + 6i for i = 0…9 give lessons 1, 7, …, 55, which are the Crane entries,
			// so the search returns them after the paper crane video and nothing else.
			Assert.Equal(new[] { "How to Fold a Paper Crane 304" }.Concat(Enumerable.Range(0, 10).Select(i => Lesson(1 + 6 * i))), Videos(found));
			// A sort prefix searches the rest of the address, colons included.
			AbstractInfo sorted;
			// Success is reported as 0, and a rating prefix yields the same videos as the plain
			// search.
			Assert.Equal(0u, new YouTubeSiteParser().Parse("rating:crane", out sorted));
			Assert.Equal(Videos(found), Videos((MultiVideoInfo)sorted));
			// The query after the prefix is "origami: frog"; lessons 2 + 6i are exactly the Frog
			// entries.
			Assert.Equal(0u, new YouTubeSiteParser().Parse("relevance:origami: frog", out sorted));
			Assert.Equal(Enumerable.Range(0, 10).Select(i => Lesson(2 + 6 * i)), Videos((MultiVideoInfo)sorted));
		}

		[Fact]
		public void LoginWithTheRightAccountSucceedsAndWithAWrongOneFails()
		{
			string url = Site + "playlist?list=PLw7Nc2hT5yJb4Ue";
			// Site key 1 with the right password gives the playlist's two videos. The wrong
			// password makes the parse end with LOGIN_FAILED and no media info.
			Ui.WithAccount(1u, "tester@example.com", "secret1", () => Assert.Equal(2, Parse<MultiVideoInfo>(url).m_videoInfo.Count));
			Ui.WithAccount(1u, "tester@example.com", "secret2", () => Assert.Null(Ui.Parse(url, ErrorCode.LOGIN_FAILED)));
		}
	}
}
