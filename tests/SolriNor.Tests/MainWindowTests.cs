/*
 * Exercises the main window end to end: pasting an address, reading the labels and quality list it
 * fills, and changing the output name. It also covers downloads with and without the speed limit,
 * cancelling, the messages for failures and bad addresses, and the site locator and YouTube parser
 * called directly. WithSettings puts a known settings record and a fresh folder in place around
 * each window case, then restores the saved record.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Downloader.Core.Interface;
using Xunit;

namespace SolriNor.Tests
{
	/// <summary>
	/// The main window's parse and download, and the rules they rest on.
	/// </summary>
	public class MainWindowTests
	{
		const string Cafe = "https://www.youtube.com/watch?v=k3Xq9Lm2PzA";

		/// <summary>
		/// Runs the action with the settings' speed flag and a fresh output folder, then restores them.
		/// </summary>
		static void WithSettings(string maxSpeed, Action<string> action)
		{
			SettingsRepository repository = new SettingsRepository();
			SettingsData saved = repository.GetSettings();
			// The Guid in N form keeps each run's folder distinct; the finally deletes it with its
			// contents.
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "solrinor-" + Guid.NewGuid().ToString("N"))).FullName;
			repository.SetSettings(new SettingsData("EN", folder, maxSpeed));
			try { action(folder); }
			finally { repository.SetSettings(saved); Directory.Delete(folder, true); }
		}

		[Fact]
		public void PastedYouTubeAddressIsShownAndTheChosenQualitySaved()
		{
			// true_val runs at full speed; SpeedLimitSlowsTheDownloadAndCancelStopsItAndResets
			// compares it with false_val.
			WithSettings(CryptoHelper.true_val, folder =>
			{
				List<string> boxes;
				using (FormVideoDownloader form = Ui.Open(Cafe, out boxes))
				{
					Assert.Empty(boxes);
					Assert.Equal("Café Walk Tour", Ui.Field<Label>(form, "m_labelName").Text);
					// 185 seconds shows as 00:03:05.
					Assert.Equal("00:03:05", Ui.Field<Label>(form, "m_labelTime").Text);
					Assert.Equal("0.33MB", Ui.Field<Label>(form, "m_labelSize").Text);
					Assert.Equal(new Size(64, 48), Ui.Field<PictureBox>(form, "pictureBox4").Image.Size);
					// The first quality, MP4 720p HD, names the default output file.
					Assert.Equal(new[] { "MP4 720p HD", "MP4 360p", "WebM 360p" }, form.cmbQuality.Items.Cast<string>());
					Assert.Equal(folder + "\\Café Walk Tour.mp4", form.txtOutputPath.Text);

					// A name typed without an extension gets the chosen quality's.
					form.txtOutputPath.Text = folder + "\\walk";
					form.cmbQuality.SelectedIndex = 1;
					Assert.Equal(folder + "\\walk.mp4", form.txtOutputPath.Text);
					form.cmbQuality.SelectedIndex = 2;
					Assert.Equal(folder + "\\walk.webm", form.txtOutputPath.Text);
					// The size label follows the selection: 160000 bytes over 1048576 is 0.153,
					// shown as 0.15MB.
					Assert.Equal("0.15MB", Ui.Field<Label>(form, "m_labelSize").Text);
					// Download returns the message boxes it answered, here one information box.
					Assert.Equal(new[] { "Information: " + form.strings.GetValue(CryptoHelper.MessageDownloadCompleted) }, Ui.Download(form));
					Assert.Equal(Ui.Media("youtube:k3Xq9Lm2PzA:43", 160000), File.ReadAllBytes(Path.Combine(folder, "walk.webm")));
				}
			});
		}

		[Fact]
		public void NextVideoSavesItsFirstQualityAfterAnotherWasChosen()
		{
			WithSettings(CryptoHelper.true_val, folder =>
			{
				List<string> boxes;
				using (FormVideoDownloader form = Ui.Open(Cafe, out boxes))
				{
					// The WebM choice for the first video doesn't carry over: the next pasted
					// video is saved as MP4, its first quality, at 120000 bytes.
					form.cmbQuality.SelectedIndex = 2;
					Ui.Download(form);
					Clipboard.SetText("https://youtu.be/Rb2-Kc5nT8u");
					Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click"));
					Assert.Single(Ui.Download(form));
					Assert.Equal(120000, new FileInfo(Path.Combine(folder, "Cats & Dogs_ Best Friends.mp4")).Length);
				}
			});
		}

		[Fact]
		public void SpeedLimitSlowsTheDownloadAndCancelStopsItAndResets()
		{
			Func<string, long> timed = maxSpeed =>
			{
				Stopwatch watch = Stopwatch.StartNew();
				WithSettings(maxSpeed, folder =>
				{
					List<string> boxes;
					using (FormVideoDownloader form = Ui.Open("https://youtu.be/p0Hy7VbC4sD", out boxes))
						Ui.Download(form);
				});
				return watch.ElapsedMilliseconds;
			};
			// The limited run must take over a second longer than the full-speed one; if it
			// doesn't, the message shows both times.
			long full = timed(CryptoHelper.true_val), limited = timed(CryptoHelper.false_val);
			Assert.True(limited > full + 1000, full + " ms at full speed, " + limited + " ms limited");

			WithSettings(CryptoHelper.false_val, folder =>
			{
				List<string> boxes;
				using (FormVideoDownloader form = Ui.Open("https://youtu.be/p0Hy7VbC4sD", out boxes))
				{
					string file = form.txtOutputPath.Text.Replace('\\', '/');
					// Here m_btnSettings_Click starts the download, and m_imgfileExist_Click
					// cancels it once progress reaches 20.
					Ui.Click(form, "m_btnSettings_Click");
					Assert.True(Ui.WaitFor(() => Ui.Field<ProgressBar>(form, "m_progress").Value >= 20));
					Assert.Empty(Ui.AnswerBoxes(() => Ui.Click(form, "m_imgfileExist_Click")));
					// After cancel the receiving thread has ended and the partial file stays, with
					// between 1 and 399999 bytes. The quality list is empty, the path is back to
					// the folder and the button is disabled.
					Assert.False(Ui.Field<Thread>(form, "m_dataReceivingThread").IsAlive);
					Assert.InRange(new FileInfo(file).Length, 1, 399999);
					Assert.Empty(form.cmbQuality.Items);
					Assert.Equal(folder, form.txtOutputPath.Text);
					Assert.False(Ui.Field<Button>(form, "m_btnSettings").Enabled);
				}
			});
		}

		[Fact]
		public void StreamWithoutALengthIsSavedToItsEnd()
		{
			WithSettings(CryptoHelper.true_val, folder =>
			{
				List<string> boxes;
				using (FormVideoDownloader form = Ui.Open("https://www.youtube.com/watch?v=Hb7Lw2sQx9e", out boxes))
				{
					// The stream comes without a length, and the file must still hold all 90000
					// bytes of its media.
					Ui.Download(form);
					Assert.Equal(Ui.Media("youtube:Hb7Lw2sQx9e:18", 90000), File.ReadAllBytes(Path.Combine(folder, "Harbour Webcam.mp4")));
				}
			});
		}

		[Fact]
		public void DroppedConnectionUnwritablePathAndNetworkDownShowTheDownloadError()
		{
			WithSettings(CryptoHelper.true_val, folder =>
			{
				List<string> boxes;
				using (FormVideoDownloader form = Ui.Open("https://www.youtube.com/watch?v=Fj3Nd8wKq1t", out boxes))
				{
					string[] error = { "Error: " + form.strings.GetValue(CryptoHelper.MessageDownloadError) };
					// The connection drops partway, so the error shows and the 70000 bytes
					// received stay on disk.
					Assert.Equal(error, Ui.Download(form));
					Assert.Equal(70000, new FileInfo(Path.Combine(folder, "Ferry Crossing.mp4")).Length);

					Clipboard.SetText(Cafe);
					Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click"));
					// The missing subfolder makes the path unwritable.
					form.txtOutputPath.Text = folder + "/missing\\Café Walk Tour.mp4";
					Assert.Equal(error, Ui.Download(form));

					// The network goes down between choosing the video and saving it.
					form.txtOutputPath.Text = folder + "\\Café Walk Tour.mp4";
					// Starting and stopping a listener on port 0 yields a free port with nothing
					// listening, so a proxy pointed at it refuses every connection.
					TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
					closed.Start();
					closed.Stop();
					IWebProxy proxy = WebRequest.DefaultWebProxy;
					WebRequest.DefaultWebProxy = new WebProxy("http://localhost:" + ((IPEndPoint)closed.LocalEndpoint).Port);
					try { Assert.Equal(error, Ui.Download(form)); }
					finally { WebRequest.DefaultWebProxy = proxy; }
					// No file is left when the connection never opens.
					Assert.False(File.Exists(Path.Combine(folder, "Café Walk Tour.mp4")));
				}
			});
		}

		[Fact]
		public void AddressesWithoutVideoAndAnEmptyListShowTheirMessages()
		{
			using (FormVideoDownloader form = new FormVideoDownloader())
			{
				form.Show();
				string invalid = form.strings.GetValue(CryptoHelper.InvalidUrl) + ": ";
				foreach (string address in new[] { "not a url", "ftp://files.example/clip.mp4", "https://www.youtube.com/watch?v=NoSuchVideo" })
				{
					Clipboard.SetText(address);
					// Each bad address shows the invalid-URL text, the address and the message,
					// and leaves the quality list empty.
					Assert.Equal(new[] { invalid + address + " " + form.strings.GetValue(CryptoHelper.MessageInvalidUrl) },
						Ui.AnswerBoxes(() => Ui.Click(form, "m_videoDownload_Click")));
					Assert.Empty(form.cmbQuality.Items);
				}
				// Starting a download with no video chosen reports MessageNoVideoSelected.
				Assert.Equal(new[] { "Error: " + form.strings.GetValue(CryptoHelper.MessageNoVideoSelected) },
					Ui.AnswerBoxes(() => Ui.Click(form, "m_btnSettings_Click")));
			}
		}

		[Fact]
		public void SiteLocatorPicksTheParserByHostAndLinksAndRejectsOtherSchemes()
		{
			Func<string, SiteBase> find = url => { SiteBase parser; SiteLocator.TryFind(ref url, out parser, false); return parser; };
			// Spaces around the address don't stop the match.
			Assert.IsType<YouTubeSiteParser>(find(" https://m.youtube.com/watch?v=k3Xq9Lm2PzA "));
			Assert.IsType<VideoHostSite>(find("http://vkontakte.ru/video1_2"));
			Assert.IsType<SingleVideoParser>(find("http://my.mail.ru/mail/x/video/1.html"));
			// On the same host, a dated post gives PlaylistPage and another page
			// FallbackVideoParser.
			Assert.IsType<PlaylistPage>(find("http://www.videoblog.example/2026/03/cafe-walk.html"));
			Assert.IsType<FallbackVideoParser>(find("http://www.videoblog.example/about.html"));
			// A mailto address throws, and the exception is checked by its type name.
			Assert.Equal("SourceParseException", Record.Exception(() => find("mailto:someone@example.com")).GetType().Name);
		}

		[Fact]
		public void ParseGivesVideoFileNotFoundForAPageOfNoKnownKindAndStartsEachParseAfresh()
		{
			YouTubeSiteParser parser = new YouTubeSiteParser();
			AbstractInfo info;
			Assert.Equal(ErrorCode.VIDEO_FILE_NOT_FOUND, parser.Parse("https://www.youtube.com/about", out info));
			Assert.Null(info);
			// A video that is gone has no format stream map in its info.
			Assert.Equal(ErrorCode.VIDEO_FILE_NOT_FOUND, parser.Parse("https://www.youtube.com/watch?v=NoSuchVideo", out info));
			// The same parser succeeds after two failed parses, so nothing from them is kept;
			// success returns 0.
			Assert.Equal(0u, parser.Parse(Cafe, out info));
			Assert.Equal(new object[] { SiteKind.YOUTUBE_COM, Cafe, "Café Walk Tour" }, new object[] { (int)info.SiteID, info.OriginalUrl, info.Title });
		}
	}
}
