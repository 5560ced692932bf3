/*
 * Opens the settings window from the main window and checks two outcomes. Saving applies the
 * chosen language, folder and speed flag to the main window and to the stored settings; cancelling
 * leaves both as they were. The stored record is read first, then compared with or restored
 * afterwards.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SolriNor.Tests
{
	public class SettingsWindowTests
	{
		/// <summary>
		/// The click handler m_btnSearchVideo_Click opens the settings window; Single requires
		/// exactly one to be open.
		/// </summary>
		static FormSettings OpenSettings(FormVideoDownloader main)
		{
			Ui.Click(main, "m_btnSearchVideo_Click");
			return Application.OpenForms.OfType<FormSettings>().Single();
		}

		[Fact]
		public void SaveRelabelsTheMainWindowAndUsesTheNewFolder()
		{
			SettingsRepository repository = new SettingsRepository();
			SettingsData saved = repository.GetSettings();
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "solrinor-de")).FullName;
			try
			{
				using (FormVideoDownloader main = new FormVideoDownloader())
				{
					FormSettings settings = OpenSettings(main);
					Assert.Equal(7, Ui.Field<ExtendedComboBox>(settings, "langBox").Items.ItemsBase.Count);
					Assert.Equal("English", Ui.Field<ExtendedComboBox>(settings, "langBox").Text);
					Assert.Equal(saved.m_outFolder, Ui.Field<TextBox>(settings, "output_folder_textbox").Text);

					// Index 2 is DE, as the label and stored language below show.
					Ui.Field<ExtendedComboBox>(settings, "langBox").SelectedIndex = 2;
					Ui.Field<TextBox>(settings, "output_folder_textbox").Text = folder;
					// A checked max-speed box is stored as true_val.
					Ui.Field<CheckBox>(settings, "launch_max_speed_checkbox").Checked = true;
					Ui.Click(settings, "m_saveButton_Click");

					// Labels are reloaded from the DE strings, and the new folder becomes both the
					// output path and m_outputFolder.
					Assert.Equal(new SettingsStore("DE").GetValue("label4"), Ui.Field<Label>(main, "label4").Text);
					Assert.Equal(folder, main.txtOutputPath.Text);
					Assert.Equal(folder, Ui.Field<string>(main, "m_outputFolder"));
				}
				SettingsData read = repository.GetSettings();
				Assert.Equal(new[] { "DE", folder, CryptoHelper.true_val }, new[] { read.m_language, read.m_outFolder, read.m_maxSpeed });
			}
			finally
			{
				repository.SetSettings(saved);
			}
		}

		[Fact]
		public void CancelChangesNothing()
		{
			SettingsRepository repository = new SettingsRepository();
			SettingsData saved = repository.GetSettings();
			using (FormVideoDownloader main = new FormVideoDownloader())
			{
				string label = Ui.Field<Label>(main, "label4").Text;
				FormSettings settings = OpenSettings(main);
				Ui.Field<ExtendedComboBox>(settings, "langBox").SelectedIndex = 1;
				Ui.Field<TextBox>(settings, "output_folder_textbox").Text = "/nowhere";
				// Cancelling after changing the language and folder leaves the label, the path and
				// the stored record unchanged.
				Ui.Click(settings, "m_cancelButton_Click");

				Assert.Equal(label, Ui.Field<Label>(main, "label4").Text);
				Assert.Equal(saved.m_outFolder, main.txtOutputPath.Text);
			}
			SettingsData read = repository.GetSettings();
			Assert.Equal(new[] { saved.m_language, saved.m_outFolder, saved.m_maxSpeed }, new[] { read.m_language, read.m_outFolder, read.m_maxSpeed });
		}
	}
}
