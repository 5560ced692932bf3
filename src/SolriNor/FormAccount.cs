/*
 * Login dialog for a site that needs an account. OK writes the entered login and password into the
 * owner's core configuration and session state, then closes with DialogResult.OK. Cancel closes
 * with DialogResult.Cancel and changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolriNor
{
	/// <summary>
	/// Окно входа: логин и пароль сайта, которому нужен аккаунт
	/// </summary>
	public class FormAccount : Form
	{
		private FormVideoDownloader m_owner;
		private Label label_login;
		private Label label_password;
		private TextBox m_login;
		private TextBox m_password;
		private Button m_okButton;
		private Button m_cancelButton;

		public FormAccount(FormVideoDownloader owner)
		{
			// The owner is kept because the OK handler writes into its configuration and session.
			this.m_owner = owner;
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label_login = new Label { Name = "label_login", Text = "Login:", Location = new Point(12, 15), AutoSize = true };
			this.label_password = new Label { Name = "label_password", Text = "Password:", Location = new Point(12, 44), AutoSize = true };
			this.m_login = new TextBox { Name = "m_login", Location = new Point(90, 12), Size = new Size(200, 20) };
			this.m_password = new TextBox { Name = "m_password", Location = new Point(90, 41), Size = new Size(200, 20), UseSystemPasswordChar = true };
			this.m_okButton = new Button { Name = "m_okButton", Text = "OK", Location = new Point(134, 72), Size = new Size(75, 23) };
			this.m_cancelButton = new Button { Name = "m_cancelButton", Text = "Cancel", Location = new Point(215, 72), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
			this.m_okButton.Click += new EventHandler(this.m_okButton_Click);
			this.Controls.AddRange(new Control[] { this.label_login, this.label_password, this.m_login, this.m_password, this.m_okButton, this.m_cancelButton });
			this.AcceptButton = this.m_okButton;
			this.CancelButton = this.m_cancelButton;
			this.ClientSize = new Size(302, 105);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAccount";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Account";
		}

		/// <summary>
		/// Кладет логин и пароль в таблицу учетных данных под номером VK
		/// </summary>
		private void m_okButton_Click(object sender, EventArgs e)
		{
			// Both fields are taken exactly as typed, so an empty login or password is stored too.
			AccountCredentials account = new AccountCredentials { UserName = this.m_login.Text, Password = this.m_password.Text };
			// An existing entry under that key is overwritten.
			this.m_owner.coreConfig.Entries[SiteKind.VKONTAKTE] = account;
			this.m_owner.sessionState = account;
			// Setting DialogResult closes a dialog shown with ShowDialog.
			this.DialogResult = DialogResult.OK;
		}
	}
}
