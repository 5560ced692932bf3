/*
 * A settings dialog where the user picks the interface language, the download folder and the
 * max-speed flag. The constructor builds the controls and fills the language box from a fixed list
 * of seven options. It then loads stored values through SettingsRepository and replaces control
 * texts with strings from the SettingsStore passed in. The option list and the combo box items
 * share the same order, so on save a selected index maps straight to an option's key. Saving
 * writes a new SettingsData and closes the window, while cancelling only closes it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolriNor
{
	/// <summary>
	/// Окно настроек
	/// </summary>
	public class FormSettings : Form
	{
		/// <summary>
		/// Контейнер компонентов
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Метка: Язык
		/// </summary>
		private Label label_language;

		/// <summary>
		/// Список языков
		/// </summary>
		private ExtendedComboBox langBox;

		/// <summary>
		/// Кнопка: Отмена
		/// </summary>
		private Button m_cancelButton;

		/// <summary>
		/// Кнопка: Сохранить
		/// </summary>
		private Button m_saveButton;

		/// <summary>
		/// Метка: Папка для загрузки
		/// </summary>
		private Label label_outFolder;

		/// <summary>
		/// Вывод папки загрузки
		/// </summary>
		private TextBox output_folder_textbox;

		/// <summary>
		/// Запустить загрузку через ограничитель скорости
		/// </summary>
		private CheckBox launch_max_speed_checkbox;

		/// <summary>
		/// Изображение кнопки: Обзор 
		/// </summary>
		private PictureBox browse_button_box;

		/// <summary>
		/// Текущий используемый язык программы
		/// </summary>
		private SettingsStore m_lang;

		/// <summary>
		/// Список языков программы
		/// </summary>
		private List<LanguageOption> m_langInfo;

		/// <summary>
		/// Конструктор <see cref="FormSettings"/>: языки с флагами, сохраненные настройки, текст на текущем языке
		/// </summary>
		/// <param name="lang">Строки текущего языка</param>
		public FormSettings(SettingsStore lang)
		{
			// This must be set before SetLanguge runs at the end of the constructor.
			this.m_lang = lang;
			this.InitializeComponent();
			// This list's order becomes the order of the combo box items, and m_saveButton_Click
			// relies on the two indexes matching.
			this.m_langInfo = new List<LanguageOption>
			{
				new LanguageOption("EN", "English", Properties.Resources.EnglishFlag),
				new LanguageOption("RU", "Русский", Properties.Resources.RussiaFlag),
				new LanguageOption("DE", "Deutsch", Properties.Resources.GermanyFlag),
				new LanguageOption("CN", "中文", Properties.Resources.ChinaFlag),
				new LanguageOption("JP", "日本語", Properties.Resources.JapanFlag),
				new LanguageOption("IN", "हिन्दी", Properties.Resources.IndiaFlag),
				new LanguageOption("PO", "Polski", Properties.Resources.PolandFlag)
			};
			// This is null when the settings table has no row; the controls then keep their
			// defaults.
			SettingsData settings = new SettingsRepository().GetSettings();
			foreach (LanguageOption option in this.m_langInfo)
			{
				int index = this.langBox.Items.Add(new ComboxExtended.ComboBoxItem { Value = option.m_name, Image = option.m_flag });
				// Index 0 is selected first, so the box always has a selection, and a later option
				// whose key matches the stored language overrides it. For example, a stored DE
				// selects index 0 and then index 2. A stored key that matches no option leaves
				// English selected.
				if (index == 0 || (settings != null && option.m_key == settings.m_language))
					this.langBox.SelectedIndex = index;
			}
			if (settings != null)
			{
				this.output_folder_textbox.Text = settings.m_outFolder;
				// The box is ticked only when the stored text equals the true marker; any other
				// value, including an empty one, leaves it unticked.
				this.launch_max_speed_checkbox.Checked = settings.m_maxSpeed == CryptoHelper.true_val;
			}
			// This runs last, so translated strings replace the default texts set in
			// InitializeComponent.
			this.SetLanguge();
		}

		/// <summary>
		/// Уничтожить данные окна
		/// </summary>
		/// <param name="disposing">Уничтожить и компоненты?</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Инициализировать компонеты
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormSettings));
			this.label_language = new Label();
			this.langBox = new ExtendedComboBox();
			this.m_cancelButton = new Button();
			this.m_saveButton = new Button();
			this.label_outFolder = new Label();
			this.output_folder_textbox = new TextBox();
			this.launch_max_speed_checkbox = new CheckBox();
			this.browse_button_box = new PictureBox();
			((ISupportInitialize)(this.browse_button_box)).BeginInit();
			this.SuspendLayout();
			this.label_language.AutoSize = true;
			this.label_language.Location = new Point(12, 22);
			this.label_language.Name = "label_language";
			this.label_language.Size = new Size(55, 13);
			this.label_language.TabIndex = 0;
			this.label_language.Text = CryptoHelper.SettingsBox_langugeLabel;
			this.m_cancelButton.Location = new Point(327, 107);
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new Size(75, 23);
			this.m_cancelButton.TabIndex = 3;
			this.m_cancelButton.Text = CryptoHelper.SettingsBox_cancelBtn;
			this.m_cancelButton.UseVisualStyleBackColor = true;
			this.m_cancelButton.Click += new EventHandler(this.m_cancelButton_Click);
			this.m_saveButton.Location = new Point(246, 107);
			this.m_saveButton.Name = "m_saveButton";
			this.m_saveButton.Size = new Size(75, 23);
			this.m_saveButton.TabIndex = 4;
			this.m_saveButton.Text = CryptoHelper.SettingsBox_saveBtn;
			this.m_saveButton.UseVisualStyleBackColor = true;
			this.m_saveButton.Click += new EventHandler(this.m_saveButton_Click);
			this.label_outFolder.AutoSize = true;
			this.label_outFolder.Location = new Point(12, 51);
			this.label_outFolder.Name = "label_outFolder";
			this.label_outFolder.Size = new Size(44, 13);
			this.label_outFolder.TabIndex = 5;
			this.label_outFolder.Text = CryptoHelper.SettingsBox_outFolderLabel;
			this.output_folder_textbox.Location = new Point(123, 46);
			this.output_folder_textbox.Name = "output_folder_textbox";
			this.output_folder_textbox.Size = new Size(247, 20);
			this.output_folder_textbox.TabIndex = 6;
			this.launch_max_speed_checkbox.AutoSize = true;
			this.launch_max_speed_checkbox.CheckAlign = ContentAlignment.MiddleRight;
			this.launch_max_speed_checkbox.Location = new Point(12, 81);
			this.launch_max_speed_checkbox.Name = "launch_max_speed_checkbox";
			this.launch_max_speed_checkbox.Size = new Size(127, 17);
			this.launch_max_speed_checkbox.TabIndex = 7;
			this.launch_max_speed_checkbox.Text = CryptoHelper.SettingsBox_maxSpeedChBox;
			this.launch_max_speed_checkbox.UseVisualStyleBackColor = true;
			this.browse_button_box.Cursor = Cursors.Hand;
			this.browse_button_box.Image = (Image)resources.GetObject("browse_button_box.Image");
			this.browse_button_box.Location = new Point(376, 46);
			this.browse_button_box.Name = "browse_button_box";
			this.browse_button_box.Size = new Size(26, 22);
			this.browse_button_box.SizeMode = PictureBoxSizeMode.Zoom;
			this.browse_button_box.TabIndex = 8;
			this.browse_button_box.TabStop = false;
			this.browse_button_box.Click += new EventHandler(this.browse_button_box_Click);
			this.langBox.DrawMode = DrawMode.OwnerDrawVariable;
			this.langBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.langBox.FormattingEnabled = true;
			this.langBox.ItemHeight = 14;
			this.langBox.Location = new Point(123, 19);
			this.langBox.Name = "langBox";
			this.langBox.Size = new Size(279, 20);
			this.langBox.TabIndex = 2;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(408, 138);
			this.Controls.Add(this.browse_button_box);
			this.Controls.Add(this.launch_max_speed_checkbox);
			this.Controls.Add(this.output_folder_textbox);
			this.Controls.Add(this.label_outFolder);
			this.Controls.Add(this.m_saveButton);
			this.Controls.Add(this.m_cancelButton);
			this.Controls.Add(this.langBox);
			this.Controls.Add(this.label_language);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSettings";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = CryptoHelper.SettingsBox_header;
			((ISupportInitialize)(this.browse_button_box)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Перевести окно настроек на другой язык
		/// </summary>
		private void SetLanguge()
		{
			// Each top-level control's Name is used as the lookup key into the language strings,
			// and controls without a matching key keep their current text.
			foreach (Control el in this.Controls)
				this.SetLangugeFor(el.Name);
			// The title uses a fixed key rather than the form's name. If that key is missing,
			// GetValue returns an empty string and the title becomes empty.
			this.Text = m_lang.GetValue(CryptoHelper.settings_header);
			// This processes pending window messages before the constructor returns.
			Application.DoEvents();
		}

		/// <summary>
		/// Перевести элемент с именем <paramref name="cmpName"/> на текущий язык
		/// </summary>
		/// <param name="cmpName">имя элемента</param>
		public void SetLangugeFor(string cmpName)
		{
			// Passing false searches only direct children, and only the first match gets the text;
			// nothing changes when no control has that name or the store has no such key.
			Control[] component = this.Controls.Find(cmpName, false);
			if (component.Length > 0)
				if (m_lang.KeyExists(cmpName))
					component[0].Text = m_lang.GetValue(cmpName);
		}

		/// <summary>
		/// Закрыть окно настроек
		/// </summary>
		/// <param name="sender">Отсылатель, кнопка "Отменить"</param>
		/// <param name="e">События клика</param>
		private void m_cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Сохранить настройки
		/// </summary>
		/// <param name="sender">Отсылатель, кнопка "Сохранить"</param>
		/// <param name="e">ссобытия клика</param>
		private void m_saveButton_Click(object sender, EventArgs e)
		{
			SettingsRepository repository = new SettingsRepository();
			// SelectedIndex indexes m_langInfo directly because the items were added in list
			// order. The checkbox is stored as the true or false marker text that the constructor
			// compares against.
			SettingsData settings = new SettingsData(m_langInfo[langBox.SelectedIndex].m_key, output_folder_textbox.Text, launch_max_speed_checkbox.Checked ? CryptoHelper.true_val : CryptoHelper.false_val);
			repository.SetSettings(settings);
			this.Close();
		}

		/// <summary>
		/// Обзор папки для загрузки
		/// </summary>
		/// <param name="sender">Отсылатель, кнопка обзора</param>
		/// <param name="e">событие клика</param>
		private void browse_button_box_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			// Only an OK result changes the text box; cancelling the dialog keeps the previous
			// folder.
			if (DialogResult.OK == folderBrowserDialog.ShowDialog())
				output_folder_textbox.Text = folderBrowserDialog.SelectedPath;
		}
	}
}
