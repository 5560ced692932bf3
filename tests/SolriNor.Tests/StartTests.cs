/*
 * Checks how the main window starts and how the settings classes behave. The expected texts come
 * from a SettingsStore for the language, and the expected folder comes from SettingsRepository, so
 * the tests follow whatever the tables and the saved settings contain. The saved settings are
 * shared between tests. Any test that changes them restores the read value in a finally block, so
 * a failing assertion cannot leave another language or folder behind for later tests.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace SolriNor.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowStartsTranslatedWithTheSavedFolder()
		{
			// The saved settings are read before the window is built, so the expected folder is
			// the one the window loads.
			SettingsData saved = new SettingsRepository().GetSettings();
			using (FormVideoDownloader form = new FormVideoDownloader())
			{
				// The expectations use the EN table, so this test relies on the saved language
				// being English.
				SettingsStore english = new SettingsStore("EN");
				Assert.Equal(english.GetValue("label2"), Ui.Field<Label>(form, "label2").Text);
				Assert.Equal(english.GetValue("m_videoDownload"), Ui.Field<Button>(form, "m_videoDownload").Text);
				Assert.Equal(english.GetValue(CryptoHelper.OutputFilePath), Ui.Field<Label>(form, "m_labelName").Text);
				Assert.Equal(saved.m_outFolder, form.txtOutputPath.Text);
				Assert.False(form.browserVisible);
				// This is the button that Ui.Download clicks to save, and it stays disabled until
				// an address has been opened.
				Assert.False(Ui.Field<Button>(form, "m_btnSettings").Enabled);
			}
		}

		[Fact]
		public void MainWindowStartsInTheSavedLanguage()
		{
			SettingsRepository repository = new SettingsRepository();
			SettingsData saved = repository.GetSettings();
			// Only the language changes; the folder and speed are kept so that restoring them
			// later is exact.
			repository.SetSettings(new SettingsData("RU", saved.m_outFolder, saved.m_maxSpeed));
			try
			{
				using (FormVideoDownloader form = new FormVideoDownloader())
					Assert.Equal(new SettingsStore("RU").GetValue("label4"), Ui.Field<Label>(form, "label4").Text);
			}
			finally
			{
				repository.SetSettings(saved);
			}
		}
	}

	public class SettingsTests
	{
		[Fact]
		public void StoreReadsOneLanguageAndAnswersEmptyForUnknownKeys()
		{
			SettingsStore store = new SettingsStore("DE");
			Assert.Equal("Abbrechen", store.GetValue("m_cancelButton"));
			Assert.False(store.KeyExists("no_such_key"));
			// An unknown key gives an empty string rather than an error.
			Assert.Equal("", store.GetValue("no_such_key"));
			// Init reloads the same store, replacing the German entries with English ones.
			store.Init("EN");
			Assert.Equal("Cancel", store.GetValue("m_cancelButton"));
			// With a null language the store holds no keys at all.
			store.Init(null);
			Assert.False(store.KeyExists("m_cancelButton"));
		}

		[Fact]
		public void RepositoryKeepsAFolderWithAQuote()
		{
			SettingsRepository repository = new SettingsRepository();
			SettingsData saved = repository.GetSettings();
			try
			{
				// The apostrophes check that the folder is written and read back unchanged,
				// together with the language and speed fields.
				repository.SetSettings(new SettingsData("PO", "/tmp/O'Brien's videos", CryptoHelper.true_val));
				SettingsData read = repository.GetSettings();
				Assert.Equal(new[] { "PO", "/tmp/O'Brien's videos", CryptoHelper.true_val }, new[] { read.m_language, read.m_outFolder, read.m_maxSpeed });
			}
			finally
			{
				repository.SetSettings(saved);
			}
		}
	}
}
