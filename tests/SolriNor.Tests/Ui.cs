using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Downloader.Core.HtmlParser;
using Downloader.Core.Interface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolriNor.Tests
{
	/// <summary>
	/// Reaches the windows' private parts as the program's own handlers do, and answers message boxes.
	/// </summary>
	static class Ui
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, All).GetValue(target);
		}

		public static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, All).Invoke(target, args);
		}

		public static void Click(object form, string handler)
		{
			Call(form, handler, null, EventArgs.Empty);
		}

		/// <summary>
		/// Runs the action; every message box it shows is read and closed from a timer.
		/// Returns the texts of the boxes, "caption: text".
		/// </summary>
		public static List<string> AnswerBoxes(Action action)
		{
			List<string> seen = new List<string>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					seen.Add(box.Text + ": " + Field<string>(box, "msgbox_text"));
					box.Close();
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return seen;
		}

		/// <summary>
		/// Pumps messages until the condition holds or the time is up.
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int seconds = 30)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return condition();
		}

		/// <summary>
		/// Parses the address as the program does and checks the error code.
		/// </summary>
		public static AbstractInfo Parse(string url, uint error = 0)
		{
			HtmlParser parser = new HtmlParser(url);
			parser.Open();
			Assert.True(WaitFor(() => parser.isCompleted));
			Assert.Equal(error, parser.Error);
			return parser.MediaInfo;
		}

		/// <summary>
		/// Runs the action with an account in the table and takes it out afterwards.
		/// </summary>
		public static void WithAccount(uint site, string login, string password, Action action)
		{
			HttpSession.Instance().GlobalInfo.Entries[site] = new AccountCredentials { UserName = login, Password = password };
			try { action(); }
			finally { HttpSession.Instance().GlobalInfo.Entries.Remove(site); }
		}

		/// <summary>
		/// Shows a main window and opens the address from the clipboard as the user does.
		/// </summary>
		public static FormVideoDownloader Open(string url, out List<string> boxes, Action<FormVideoDownloader> setUp = null)
		{
			FormVideoDownloader form = new FormVideoDownloader();
			form.Show();
			if (setUp != null)
				setUp(form);
			Clipboard.SetText(url);
			boxes = AnswerBoxes(() => Click(form, "m_videoDownload_Click"));
			return form;
		}

		/// <summary>
		/// The parse ends with the error, and the window answers the address with the invalid-address box only.
		/// </summary>
		public static void Refuses(string url, uint error)
		{
			Parse(url, error);
			List<string> boxes;
			using (Open(url, out boxes)) { }
			SettingsStore english = new SettingsStore("EN");
			Assert.Equal(new[] { english.GetValue(CryptoHelper.InvalidUrl) + ": " + url + " " + english.GetValue(CryptoHelper.MessageInvalidUrl) }, boxes);
		}

		/// <summary>
		/// Saves the chosen quality as the user does and waits until the download has ended.
		/// </summary>
		public static List<string> Download(FormVideoDownloader form)
		{
			return AnswerBoxes(() =>
			{
				Click(form, "m_btnSettings_Click");
				Assert.True(WaitFor(() => !Field<Thread>(form, "m_dataReceivingThread").IsAlive));
			});
		}

		/// <summary>
		/// The stand-in's media bytes for a key: the key and a newline, repeated up to the size.
		/// </summary>
		public static byte[] Media(string key, int size)
		{
			byte[] unit = Encoding.UTF8.GetBytes(key + "\n");
			return Enumerable.Range(0, size).Select(i => unit[i % unit.Length]).ToArray();
		}

		/// <summary>
		/// The window shows the title (and duration) and the qualities, and saves quality
		/// <paramref name="index"/> with the stand-in's bytes for <paramref name="key"/>.
		/// </summary>
		public static void ShowsAndDownloads(string url, string title, string[] qualities, int index, string key, int size, string duration = null, Action<FormVideoDownloader> setUp = null)
		{
			List<string> boxes;
			using (FormVideoDownloader form = Open(url, out boxes, setUp))
			{
				Assert.Empty(boxes);
				Assert.Equal(title, Field<Label>(form, "m_labelName").Text);
				if (duration != null)
					Assert.Equal(duration, Field<Label>(form, "m_labelTime").Text);
				Assert.Equal(qualities, form.cmbQuality.Items.Cast<string>().ToArray());
				form.cmbQuality.SelectedIndex = index;
				string file = form.txtOutputPath.Text.Replace('\\', '/');
				File.Delete(file);
				Assert.Single(Download(form));
				Assert.Equal(Media(key, size), File.ReadAllBytes(file));
				File.Delete(file);
			}
		}
	}
}
