/*
 * About dialog. It builds a label and a close button, then takes the text of each control from the
 * language store, using the control's Name as the key. The window caption comes from the
 * "info_header" key. The close button is also the CancelButton, so Escape closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolriNor
{
	/// <summary>
	/// Окно информации о программе на текущем языке
	/// </summary>
	public class FormInfo : Form
	{
		private Label label_info;
		private Button m_closeButton;

		public FormInfo(SettingsStore lang, FormVideoDownloader owner)
		{
			this.Owner = owner;
			this.label_info = new Label { Name = "label_info", Location = new Point(12, 12), Size = new Size(336, 60) };
			this.m_closeButton = new Button { Name = "m_closeButton", Location = new Point(273, 78), Size = new Size(75, 23) };
			this.m_closeButton.Click += new EventHandler(this.m_closeButton_Click);
			// Controls must be added before the text loop below, because that loop only visits
			// controls already in this.Controls.
			this.Controls.AddRange(new Control[] { this.label_info, this.m_closeButton });
			this.CancelButton = this.m_closeButton;
			this.ClientSize = new Size(360, 110);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInfo";
			this.StartPosition = FormStartPosition.CenterParent;
			// Renaming a control changes the key it looks up. Only top-level controls are visited,
			// so a control nested in a container would keep its text.
			foreach (Control control in this.Controls)
				control.Text = lang.GetValue(control.Name);
			this.Text = lang.GetValue("info_header");
		}

		private void m_closeButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
