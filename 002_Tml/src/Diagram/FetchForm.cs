/*
 * Dialog that edits one Fetch element. The constructor copies the element's properties into the
 * controls and clears each text box's Modified flag. fInitializing stays true until loading ends,
 * so the combo box and check box handlers ignore the events raised while filling the controls.
 * After that, text boxes write back only when they lose focus with Modified set, while the combo
 * boxes and check box write on every change. Each write runs in its own store transaction and is
 * committed at once. An ArgumentOutOfRangeException from a setter shows its parameter name and
 * restores the box from the element.
 */
using System;
using System.Windows.Forms;
using Caldetix.Studio.Tml;

namespace Caldetix.Studio.Tml
{
    /// <summary>
	/// Form for editing Fetch (and SubDialog) information
	/// </summary>
	public class FetchForm : System.Windows.Forms.Form
	{
		private Fetch fFetch;
		private System.Windows.Forms.Label urlLabel;
		private System.Windows.Forms.Label methodLabel;
		private System.Windows.Forms.Label encodingTypeLabel;
		private System.Windows.Forms.Label nameListLabel;
		private System.Windows.Forms.Label fetchAudioLabel;
		private System.Windows.Forms.Label notesLabel;
		private System.Windows.Forms.Button close;
		private System.Windows.Forms.TextBox url;
		private System.Windows.Forms.ComboBox method;
		private System.Windows.Forms.ComboBox encodingType;
		private System.Windows.Forms.TextBox nameList;
		private System.Windows.Forms.TextBox fetchAudio;
		private System.Windows.Forms.CheckBox gobackPassThru;
		private System.Windows.Forms.TextBox notes;
		/// <summary>
		/// True while the constructor fills the controls. Setting DataSource, SelectedItem and
		/// Checked raises change events that would otherwise open transactions and write the values
		/// straight back.
		/// </summary>
		private bool fInitializing = true;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FetchForm(Fetch fetch)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			fFetch = fetch;

			Text = fFetch.Name;

			url.Text = fFetch.URL;
			// With Modified cleared, leaving the box without typing does not write the loaded
			// value back.
			url.Modified = false;

			// The items are boxed enum values, which the change handler casts back to
			// FetchMethodEnum.
			method.DataSource = Enum.GetValues(typeof(FetchMethodEnum));
			method.SelectedItem = fFetch.Method;

			encodingType.DataSource = Enum.GetValues(typeof(FetchEncodingTypeEnum));
			encodingType.SelectedItem = fFetch.EncodingType;

			nameList.Text = fFetch.NameList;
			nameList.Modified = false;

			fetchAudio.Text = fFetch.FetchAudio;
			fetchAudio.Modified = false;

			gobackPassThru.Checked = fFetch.GobackPassThru;

			notes.Text = fFetch.Notes;
			notes.Modified = false;

			// From here on, every change event writes to the element.
			fInitializing = false;
		}

		private void close_Click(object sender, System.EventArgs e)
		{
			// The close button is also the CancelButton and has DialogResult Cancel, so Escape
			// closes the form too.
			Close();	
		}

		private void url_LostFocus(object sender, System.EventArgs e)
		{
			// Writes only on focus loss and only after an edit, giving one transaction per edit
			// rather than one per keystroke.
			if (!url.Modified) return;

			try
			{
				// If the setter throws, Commit and the Modified reset are skipped, and the using
				// block disposes the uncommitted transaction.
				using (Microsoft.VisualStudio.Modeling.Transaction t = fFetch.Store.TransactionManager.BeginTransaction("update fetch url"))
				{
					fFetch.URL = url.Text;
					t.Commit();
					url.Modified = false;
				}
			}
			catch (ArgumentOutOfRangeException ex)
			{
				// Shows only the exception's parameter name, then reloads the box from the
				// element's current value.
				MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
				url.Text = fFetch.URL;
			}
		}

		private void method_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (fInitializing) return;

			using (Microsoft.VisualStudio.Modeling.Transaction t = fFetch.Store.TransactionManager.BeginTransaction("update fetch method"))
			{
				// Runs only after loading, and writes the chosen enum value in its own
				// transaction.
				fFetch.Method = (FetchMethodEnum) method.SelectedItem;
				t.Commit();
			}
		}

		private void encodingType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (fInitializing) return;

			using (Microsoft.VisualStudio.Modeling.Transaction t = fFetch.Store.TransactionManager.BeginTransaction("update fetch encoding type"))
			{
				fFetch.EncodingType = (FetchEncodingTypeEnum) encodingType.SelectedItem;
				t.Commit();
			}
		}

		private void nameList_LostFocus(object sender, System.EventArgs e)
		{
			if (!nameList.Modified) return;

			try
			{
				using (Microsoft.VisualStudio.Modeling.Transaction t = fFetch.Store.TransactionManager.BeginTransaction("update fetch name list"))
				{
					fFetch.NameList = nameList.Text;
					t.Commit();
					nameList.Modified = false;
				}
			}
			catch (ArgumentOutOfRangeException ex)
			{
				MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
				nameList.Text = fFetch.NameList;
			}
		}

		private void fetchAudio_LostFocus(object sender, System.EventArgs e)
		{
			if (!fetchAudio.Modified) return;

			try
			{
				using (Microsoft.VisualStudio.Modeling.Transaction t = fFetch.Store.TransactionManager.BeginTransaction("update fetch audio"))
				{
					fFetch.FetchAudio = fetchAudio.Text;
					t.Commit();
					fetchAudio.Modified = false;
				}
			}
			catch (ArgumentOutOfRangeException ex)
			{
				MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
				fetchAudio.Text = fFetch.FetchAudio;
			}
		}

		private void gobackPassThru_CheckedChanged(object sender, System.EventArgs e)
		{
			if (fInitializing) return;

			using (Microsoft.VisualStudio.Modeling.Transaction t = fFetch.Store.TransactionManager.BeginTransaction("update fetch goback pass through"))
			{
				fFetch.GobackPassThru = gobackPassThru.Checked;
				t.Commit();
			}
		}

		private void notes_LostFocus(object sender, System.EventArgs e)
		{
			// Unlike the other text boxes, this handler catches no exception from the setter.
			if (!notes.Modified) return;
			
			using (Microsoft.VisualStudio.Modeling.Transaction t = fFetch.Store.TransactionManager.BeginTransaction("update fetch notes"))
			{
				fFetch.Notes = notes.Text;
				t.Commit();
				notes.Modified = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components is null unless the designer code created a container.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.urlLabel = new System.Windows.Forms.Label();
			this.methodLabel = new System.Windows.Forms.Label();
			this.encodingTypeLabel = new System.Windows.Forms.Label();
			this.nameListLabel = new System.Windows.Forms.Label();
			this.fetchAudioLabel = new System.Windows.Forms.Label();
			this.notesLabel = new System.Windows.Forms.Label();
			this.close = new System.Windows.Forms.Button();
			this.url = new System.Windows.Forms.TextBox();
			this.method = new System.Windows.Forms.ComboBox();
			this.encodingType = new System.Windows.Forms.ComboBox();
			this.nameList = new System.Windows.Forms.TextBox();
			this.fetchAudio = new System.Windows.Forms.TextBox();
			this.gobackPassThru = new System.Windows.Forms.CheckBox();
			this.notes = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// urlLabel
			// 
			this.urlLabel.Location = new System.Drawing.Point(12, 15);
			this.urlLabel.Name = "urlLabel";
			this.urlLabel.Size = new System.Drawing.Size(105, 20);
			this.urlLabel.Text = "URL:";
			// 
			// url
			// 
			this.url.Location = new System.Drawing.Point(120, 12);
			this.url.Name = "url";
			this.url.Size = new System.Drawing.Size(300, 23);
			this.url.TabIndex = 0;
			this.url.LostFocus += new System.EventHandler(this.url_LostFocus);
			// 
			// methodLabel
			// 
			this.methodLabel.Location = new System.Drawing.Point(12, 47);
			this.methodLabel.Name = "methodLabel";
			this.methodLabel.Size = new System.Drawing.Size(105, 20);
			this.methodLabel.Text = "Method:";
			// 
			// method
			// 
			this.method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.method.FormattingEnabled = true;
			this.method.Location = new System.Drawing.Point(120, 44);
			this.method.Name = "method";
			this.method.Size = new System.Drawing.Size(120, 23);
			this.method.TabIndex = 1;
			this.method.SelectedIndexChanged += new System.EventHandler(this.method_SelectedIndexChanged);
			// 
			// encodingTypeLabel
			// 
			this.encodingTypeLabel.Location = new System.Drawing.Point(12, 79);
			this.encodingTypeLabel.Name = "encodingTypeLabel";
			this.encodingTypeLabel.Size = new System.Drawing.Size(105, 20);
			this.encodingTypeLabel.Text = "Encoding:";
			// 
			// encodingType
			// 
			this.encodingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.encodingType.FormattingEnabled = true;
			this.encodingType.Location = new System.Drawing.Point(120, 76);
			this.encodingType.Name = "encodingType";
			this.encodingType.Size = new System.Drawing.Size(120, 23);
			this.encodingType.TabIndex = 2;
			this.encodingType.SelectedIndexChanged += new System.EventHandler(this.encodingType_SelectedIndexChanged);
			// 
			// nameListLabel
			// 
			this.nameListLabel.Location = new System.Drawing.Point(12, 111);
			this.nameListLabel.Name = "nameListLabel";
			this.nameListLabel.Size = new System.Drawing.Size(105, 20);
			this.nameListLabel.Text = "Name list:";
			// 
			// nameList
			// 
			this.nameList.Location = new System.Drawing.Point(120, 108);
			this.nameList.Name = "nameList";
			this.nameList.Size = new System.Drawing.Size(300, 23);
			this.nameList.TabIndex = 3;
			this.nameList.LostFocus += new System.EventHandler(this.nameList_LostFocus);
			// 
			// fetchAudioLabel
			// 
			this.fetchAudioLabel.Location = new System.Drawing.Point(12, 143);
			this.fetchAudioLabel.Name = "fetchAudioLabel";
			this.fetchAudioLabel.Size = new System.Drawing.Size(105, 20);
			this.fetchAudioLabel.Text = "Fetch audio:";
			// 
			// fetchAudio
			// 
			this.fetchAudio.Location = new System.Drawing.Point(120, 140);
			this.fetchAudio.Name = "fetchAudio";
			this.fetchAudio.Size = new System.Drawing.Size(300, 23);
			this.fetchAudio.TabIndex = 4;
			this.fetchAudio.LostFocus += new System.EventHandler(this.fetchAudio_LostFocus);
			// 
			// gobackPassThru
			// 
			this.gobackPassThru.Location = new System.Drawing.Point(120, 172);
			this.gobackPassThru.Name = "gobackPassThru";
			this.gobackPassThru.Size = new System.Drawing.Size(300, 24);
			this.gobackPassThru.TabIndex = 5;
			this.gobackPassThru.Text = "Go back passes through";
			this.gobackPassThru.UseVisualStyleBackColor = true;
			this.gobackPassThru.CheckedChanged += new System.EventHandler(this.gobackPassThru_CheckedChanged);
			// 
			// notesLabel
			// 
			this.notesLabel.Location = new System.Drawing.Point(12, 207);
			this.notesLabel.Name = "notesLabel";
			this.notesLabel.Size = new System.Drawing.Size(105, 20);
			this.notesLabel.Text = "Notes:";
			// 
			// notes
			// 
			this.notes.AcceptsReturn = true;
			this.notes.Location = new System.Drawing.Point(120, 204);
			this.notes.Multiline = true;
			this.notes.Name = "notes";
			this.notes.Size = new System.Drawing.Size(300, 80);
			this.notes.TabIndex = 6;
			this.notes.LostFocus += new System.EventHandler(this.notes_LostFocus);
			// 
			// close
			// 
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.close.Location = new System.Drawing.Point(345, 296);
			this.close.Name = "close";
			this.close.Size = new System.Drawing.Size(75, 25);
			this.close.TabIndex = 7;
			this.close.Text = "Close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// FetchForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.ClientSize = new System.Drawing.Size(432, 333);
			this.Controls.Add(this.notes);
			this.Controls.Add(this.notesLabel);
			this.Controls.Add(this.gobackPassThru);
			this.Controls.Add(this.fetchAudio);
			this.Controls.Add(this.fetchAudioLabel);
			this.Controls.Add(this.nameList);
			this.Controls.Add(this.nameListLabel);
			this.Controls.Add(this.encodingType);
			this.Controls.Add(this.encodingTypeLabel);
			this.Controls.Add(this.method);
			this.Controls.Add(this.methodLabel);
			this.Controls.Add(this.url);
			this.Controls.Add(this.urlLabel);
			this.Controls.Add(this.close);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FetchForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Fetch";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
