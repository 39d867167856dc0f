/*
 * Collects a user name and a masked password for publishing. OK and Cancel close the dialog
 * through their DialogResult values, and the caller reads User and Password afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Asks for the user name and password of the publishing server.
	/// </summary>
	internal class PublishApplicationForm : Form
	{
		private Label userLabel;
		private TextBox user;
		private Label passwordLabel;
		private TextBox password;
		private Button ok;
		private Button cancel;

		public PublishApplicationForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The user name entered.
		/// </summary>
		public string User
		{
			// Reads the text box directly, so it holds whatever was typed, even after Cancel.
			get { return user.Text; }
		}

		/// <summary>
		/// The password entered.
		/// </summary>
		public string Password
		{
			get { return password.Text; }
		}

		private void InitializeComponent()
		{
			this.userLabel = new Label();
			this.user = new TextBox();
			this.passwordLabel = new Label();
			this.password = new TextBox();
			this.ok = new Button();
			this.cancel = new Button();
			this.SuspendLayout();

			this.userLabel.AutoSize = true;
			this.userLabel.Location = new Point(12, 15);
			this.userLabel.Text = "&User:";

			this.user.Location = new Point(90, 12);
			this.user.Size = new Size(200, 20);
			this.user.TabIndex = 0;

			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new Point(12, 45);
			this.passwordLabel.Text = "&Password:";

			this.password.Location = new Point(90, 42);
			this.password.Size = new Size(200, 20);
			this.password.TabIndex = 1;
			this.password.UseSystemPasswordChar = true;

			this.ok.DialogResult = DialogResult.OK;
			this.ok.Location = new Point(134, 78);
			this.ok.Size = new Size(75, 23);
			this.ok.TabIndex = 2;
			this.ok.Text = "OK";

			this.cancel.DialogResult = DialogResult.Cancel;
			this.cancel.Location = new Point(215, 78);
			this.cancel.Size = new Size(75, 23);
			this.cancel.TabIndex = 3;
			this.cancel.Text = "Cancel";

			this.AcceptButton = this.ok;
			this.CancelButton = this.cancel;
			this.ClientSize = new Size(304, 113);
			this.Controls.Add(this.userLabel);
			this.Controls.Add(this.user);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.password);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Publish Application";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
