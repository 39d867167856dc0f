/*
 * Edits one Transfer model element through a dialog. The constructor copies the element's values
 * into the controls, clears each text box's Modified flag, and then shows or hides the termination
 * fields to match the transfer type. After that, the type combo box writes back on each selection
 * change. Each text box writes back only when it loses focus after an edit. Every write runs in
 * its own store transaction, and a rejected value is replaced by the element's current value.
 */
using System;
using System.Windows.Forms;
using Caldetix.Studio.Tml;

namespace Caldetix.Studio.Tml
{
    /// <summary>
	/// Form for editing Transfer information
	/// </summary>
	public class TransferForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The element being edited; every write goes through a transaction started on its Store.
		/// </summary>
		private Transfer fTransfer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label dtmfTerminationLabel;
		private System.Windows.Forms.Button close;
		private System.Windows.Forms.ComboBox transferType;
		private System.Windows.Forms.TextBox destination;
		private System.Windows.Forms.TextBox transferAudio;
		private System.Windows.Forms.TextBox dtmfTermination;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox notes;
		private System.Windows.Forms.TextBox voiceTermination;
		private System.Windows.Forms.Label voiceTerminationLabel;
		/// <summary>
		/// Stays true until the constructor ends so that transferType_SelectedIndexChanged ignores
		/// the selection events raised while the combo box is being filled.
		/// </summary>
		private bool fInitializing = true;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public TransferForm(Transfer transfer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			fTransfer = transfer;

			Text = fTransfer.Name;

			// Binding the enum values and then setting SelectedItem can raise
			// SelectedIndexChanged; fInitializing keeps those events from writing back to the
			// element.
			transferType.DataSource = Enum.GetValues(typeof(TransferTypeEnum));
			transferType.SelectedItem = fTransfer.Type;
			
			destination.Text = fTransfer.Destination;
			// Clearing Modified after loading means a focus change without a user edit writes
			// nothing.
			destination.Modified = false;
			
			transferAudio.Text = fTransfer.TransferAudio;
			transferAudio.Modified = false;
			
			dtmfTermination.Text = fTransfer.DTMFTermination;
			dtmfTermination.Modified = false;

			voiceTermination.Text = fTransfer.VoiceTermination;
			voiceTermination.Modified = false;

			notes.Text = fTransfer.Notes;
			notes.Modified = false;
			
			updateTypeDisplay();

			fInitializing = false;
		}

		/// <summary>
		/// Reads the type from the element, not from the combo box, so it must run after a new type
		/// has been committed. Only Bridge shows the DTMF and voice termination fields.
		/// </summary>
		private void updateTypeDisplay()
		{
			if (fTransfer.Type.Equals(TransferTypeEnum.Bridge))
			{
				dtmfTermination.Visible = true;
				dtmfTerminationLabel.Visible = true;

				voiceTermination.Visible = true;
				voiceTerminationLabel.Visible = true;
			}
			else
			{
				dtmfTermination.Visible = false;
				dtmfTerminationLabel.Visible = false;

				voiceTermination.Visible = false;
				voiceTerminationLabel.Visible = false;
			}
		}
		private void close_Click(object sender, System.EventArgs e)
		{
			Close();	
		}

		private void transferType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (fInitializing) return;

			// Without Commit, disposing the transaction at the end of the using block discards the
			// change.
			using (Microsoft.VisualStudio.Modeling.Transaction t = fTransfer.Store.TransactionManager.BeginTransaction("update transfer type"))
			{
				fTransfer.Type = (TransferTypeEnum) transferType.SelectedItem;
				t.Commit();
			}
			// Runs after the commit so that fTransfer.Type already holds the new selection.
			updateTypeDisplay();
		}

		private void destination_LostFocus(object sender, System.EventArgs e)
		{
			// An unedited box needs no transaction.
			if (!destination.Modified) return;
			
			try
			{
			using (Microsoft.VisualStudio.Modeling.Transaction t = fTransfer.Store.TransactionManager.BeginTransaction("update transfer destination"))
			{
				// If the setter throws, Commit is skipped, the transaction is disposed
				// uncommitted, and Modified stays true.
				fTransfer.Destination = destination.Text;
				t.Commit();
				destination.Modified = false;
			}
		}
		catch (ArgumentOutOfRangeException ex)
		{
			// Only the exception's ParamName is shown as the message. The box is then reset to the
			// element's value so the form does not display a rejected destination.
			MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
			destination.Text = fTransfer.Destination;
		}
		}

		private void transferAudio_LostFocus(object sender, System.EventArgs e)
		{
			if (!transferAudio.Modified) return;
			
			try
			{
			using (Microsoft.VisualStudio.Modeling.Transaction t = fTransfer.Store.TransactionManager.BeginTransaction("update transfer audio"))
			{
				fTransfer.TransferAudio = transferAudio.Text;
				t.Commit();
				transferAudio.Modified = false;
			}
		}
		catch (ArgumentOutOfRangeException ex)
		{
			MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
			transferAudio.Text = fTransfer.TransferAudio;
		}
		}

		private void DTMFtermination_LostFocus(object sender, System.EventArgs e)
		{
			if (!dtmfTermination.Modified) return;
			
            try
            {    
            using (Microsoft.VisualStudio.Modeling.Transaction t = fTransfer.Store.TransactionManager.BeginTransaction("update dtmf transfer termination"))
			{
				fTransfer.DTMFTermination = dtmfTermination.Text;
				t.Commit();
				dtmfTermination.Modified = false;
			}
		}
		catch (ArgumentOutOfRangeException ex)
		{
			MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
			dtmfTermination.Text = fTransfer.DTMFTermination;
		}
		}

		private void voiceTermination_LostFocus(object sender, System.EventArgs e)
		{
			if (!voiceTermination.Modified) return;
			
			try
			{
			using (Microsoft.VisualStudio.Modeling.Transaction t = fTransfer.Store.TransactionManager.BeginTransaction("update voice transfer termination"))
			{
				fTransfer.VoiceTermination = voiceTermination.Text;
				t.Commit();
				voiceTermination.Modified = false;
			}
            }
		catch (ArgumentOutOfRangeException ex)
		{
			MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
			voiceTermination.Text = fTransfer.VoiceTermination;
		}
		}

		private void notes_LostFocus(object sender, System.EventArgs e)
		{
			if (!notes.Modified) return;
			
			// Unlike the other text boxes, nothing here catches an exception from the Notes
			// setter, so it leaves the handler.
			using (Microsoft.VisualStudio.Modeling.Transaction t = fTransfer.Store.TransactionManager.BeginTransaction("update transfer notes"))
			{
				fTransfer.Notes = notes.Text;
				t.Commit();
				notes.Modified = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose call, when disposing is
			// true.
			if( disposing )
			{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.dtmfTerminationLabel = new System.Windows.Forms.Label();
			this.close = new System.Windows.Forms.Button();
			this.transferType = new System.Windows.Forms.ComboBox();
			this.destination = new System.Windows.Forms.TextBox();
			this.transferAudio = new System.Windows.Forms.TextBox();
			this.dtmfTermination = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.notes = new System.Windows.Forms.TextBox();
			this.voiceTermination = new System.Windows.Forms.TextBox();
			this.voiceTerminationLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// dtmfTerminationLabel
			// 
			resources.ApplyResources(this.dtmfTerminationLabel, "dtmfTerminationLabel");
			this.dtmfTerminationLabel.Name = "dtmfTerminationLabel";
			// 
			// close
			// 
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.close, "close");
			this.close.Name = "close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// transferType
			// 
			this.transferType.FormattingEnabled = true;
			resources.ApplyResources(this.transferType, "transferType");
			this.transferType.Name = "transferType";
			this.transferType.SelectedIndexChanged += new System.EventHandler(this.transferType_SelectedIndexChanged);
			// 
			// destination
			// 
			resources.ApplyResources(this.destination, "destination");
			this.destination.Name = "destination";
			this.destination.LostFocus += new System.EventHandler(this.destination_LostFocus);
			// 
			// transferAudio
			// 
			resources.ApplyResources(this.transferAudio, "transferAudio");
			this.transferAudio.Name = "transferAudio";
			this.transferAudio.LostFocus += new System.EventHandler(this.transferAudio_LostFocus);
			// 
			// dtmfTermination
			// 
			resources.ApplyResources(this.dtmfTermination, "dtmfTermination");
			this.dtmfTermination.Name = "dtmfTermination";
			this.dtmfTermination.LostFocus += new System.EventHandler(this.DTMFtermination_LostFocus);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// notes
			// 
			this.notes.AcceptsReturn = true;
			resources.ApplyResources(this.notes, "notes");
			this.notes.Name = "notes";
			this.notes.LostFocus += new System.EventHandler(this.notes_LostFocus);
			// 
			// voiceTermination
			// 
			resources.ApplyResources(this.voiceTermination, "voiceTermination");
			this.voiceTermination.Name = "voiceTermination";
			this.voiceTermination.LostFocus += new System.EventHandler(this.voiceTermination_LostFocus);
			// 
			// voiceTerminationLabel
			// 
			resources.ApplyResources(this.voiceTerminationLabel, "voiceTerminationLabel");
			this.voiceTerminationLabel.Name = "voiceTerminationLabel";
			// 
			// TransferForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.Controls.Add(this.voiceTermination);
			this.Controls.Add(this.voiceTerminationLabel);
			this.Controls.Add(this.notes);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.dtmfTermination);
			this.Controls.Add(this.transferAudio);
			this.Controls.Add(this.destination);
			this.Controls.Add(this.transferType);
			this.Controls.Add(this.close);
			this.Controls.Add(this.dtmfTerminationLabel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TransferForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
