/*
 * A dialog for editing one RecoTransition. The constructor fills each control from the transition
 * and names the form after its source and target states. Each text box writes its value back when
 * it loses focus, but only if the user changed it, and each write runs in its own store
 * transaction. If a setter throws ArgumentOutOfRangeException, the box is reset to the stored
 * value. The checkbox writes back as soon as it changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Form for editing a RecoTransition: its name, grammar result, DTMF and code stub.
	/// </summary>
	public class RecoTransitionForm : Form
	{
		private System.Windows.Forms.Button close;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox transitionName;
		private System.Windows.Forms.Label grammarResultLabel;
		private System.Windows.Forms.TextBox grammarResult;
		private System.Windows.Forms.Label dtmfLabel;
		private System.Windows.Forms.TextBox dtmf;
		private System.Windows.Forms.CheckBox jsCodeStub;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}		
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.close = new System.Windows.Forms.Button();
			this.nameLabel = new System.Windows.Forms.Label();
			this.transitionName = new System.Windows.Forms.TextBox();
			this.grammarResultLabel = new System.Windows.Forms.Label();
			this.grammarResult = new System.Windows.Forms.TextBox();
			this.dtmfLabel = new System.Windows.Forms.Label();
			this.dtmf = new System.Windows.Forms.TextBox();
			this.jsCodeStub = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(12, 15);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(105, 20);
			this.nameLabel.Text = "Name:";
			// 
			// transitionName
			// 
			this.transitionName.Location = new System.Drawing.Point(120, 12);
			this.transitionName.Name = "transitionName";
			this.transitionName.Size = new System.Drawing.Size(252, 23);
			this.transitionName.TabIndex = 0;
			this.transitionName.LostFocus += new System.EventHandler(this.transitionName_LostFocus);
			// 
			// grammarResultLabel
			// 
			this.grammarResultLabel.Location = new System.Drawing.Point(12, 47);
			this.grammarResultLabel.Name = "grammarResultLabel";
			this.grammarResultLabel.Size = new System.Drawing.Size(105, 20);
			this.grammarResultLabel.Text = "Grammar result:";
			// 
			// grammarResult
			// 
			this.grammarResult.Location = new System.Drawing.Point(120, 44);
			this.grammarResult.Name = "grammarResult";
			this.grammarResult.Size = new System.Drawing.Size(252, 23);
			this.grammarResult.TabIndex = 1;
			this.grammarResult.LostFocus += new System.EventHandler(this.grammarResult_LostFocus);
			// 
			// dtmfLabel
			// 
			this.dtmfLabel.Location = new System.Drawing.Point(12, 79);
			this.dtmfLabel.Name = "dtmfLabel";
			this.dtmfLabel.Size = new System.Drawing.Size(105, 20);
			this.dtmfLabel.Text = "DTMF:";
			// 
			// dtmf
			// 
			this.dtmf.Location = new System.Drawing.Point(120, 76);
			this.dtmf.Name = "dtmf";
			this.dtmf.Size = new System.Drawing.Size(100, 23);
			this.dtmf.TabIndex = 2;
			this.dtmf.LostFocus += new System.EventHandler(this.dtmf_LostFocus);
			// 
			// jsCodeStub
			// 
			this.jsCodeStub.Location = new System.Drawing.Point(12, 108);
			this.jsCodeStub.Name = "jsCodeStub";
			this.jsCodeStub.Size = new System.Drawing.Size(250, 24);
			this.jsCodeStub.TabIndex = 3;
			this.jsCodeStub.Text = "Create code stub";
			this.jsCodeStub.UseVisualStyleBackColor = true;
			this.jsCodeStub.CheckedChanged += new System.EventHandler(this.jsCodeStub_CheckedChanged);
			// 
			// close
			// 
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.close.Location = new System.Drawing.Point(297, 142);
			this.close.Name = "close";
			this.close.Size = new System.Drawing.Size(75, 25);
			this.close.TabIndex = 4;
			this.close.Text = "Close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// RecoTransitionForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.ClientSize = new System.Drawing.Size(384, 179);
			this.Controls.Add(this.jsCodeStub);
			this.Controls.Add(this.dtmf);
			this.Controls.Add(this.dtmfLabel);
			this.Controls.Add(this.grammarResult);
			this.Controls.Add(this.grammarResultLabel);
			this.Controls.Add(this.transitionName);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.close);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecoTransitionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reco Transition";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components = null;

		private RecoTransition fRecoTransition;
		/// <summary>
		/// Stays true until the constructor ends, so that loading the stored CreateCodeStub value
		/// into the checkbox does not trigger a write-back in jsCodeStub_CheckedChanged.
		/// </summary>
		bool fInitializing = true;
		
		public RecoTransitionForm(RecoTransition recoTransition)
		{
			InitializeComponent();
			this.fRecoTransition = recoTransition;
			this.transitionName.Text = this.fRecoTransition.Name;
			// Modified is cleared after loading, so the LostFocus handler writes back only text
			// the user has typed.
			this.transitionName.Modified = false;
			this.grammarResult.Text = this.fRecoTransition.GrammarResult;
			this.grammarResult.Modified = false;
			this.dtmf.Text = this.fRecoTransition.DTMF;
			this.dtmf.Modified = false;
			this.jsCodeStub.Checked = this.fRecoTransition.CreateCodeStub;
			// The title reads like "Start -> Confirm", taken from the names of the source and
			// target states.
			this.Text = this.fRecoTransition.SourceState.Name + " -> " + this.fRecoTransition.TargetState.Name;
			fInitializing = false;	
		}

		private void transitionName_LostFocus(object sender, System.EventArgs e)
		{
			// If nothing was typed, tabbing through the box opens no transaction.
			if(!this.transitionName.Modified)
			{
				return;
			}
			try
			{
				using (Microsoft.VisualStudio.Modeling.Transaction trans = this.fRecoTransition.Store.TransactionManager.BeginTransaction("update transition name"))
				{
					this.fRecoTransition.Name = this.transitionName.Text;
					trans.Commit();
					// Cleared only after a successful commit, so a later focus loss does not write
					// the same value again.
					this.transitionName.Modified = false;
				}
			}
			catch (ArgumentOutOfRangeException oex)
			{
				// The exception is thrown inside the using block, so the transaction is disposed
				// without commit. The parameter name becomes the message shown, and the box then
				// shows the stored name again.
				MessageBox.Show(oex.ParamName, "Validation Error", MessageBoxButtons.OK);
				this.transitionName.Text = this.fRecoTransition.Name;
			}
		}

		private void grammarResult_LostFocus(object sender, System.EventArgs e)
		{
			if(!this.grammarResult.Modified)
			{
				return;
			}
			try
			{
				using (Microsoft.VisualStudio.Modeling.Transaction trans = this.fRecoTransition.Store.TransactionManager.BeginTransaction("update transition grammar result"))
				{
					this.fRecoTransition.GrammarResult = this.grammarResult.Text;
					trans.Commit();
					this.grammarResult.Modified = false;
				}
			}
			catch (ArgumentOutOfRangeException oex)
			{
				MessageBox.Show(oex.ParamName, "Validation Error", MessageBoxButtons.OK);
				// This is the same rollback and revert as for the name, applied to GrammarResult.
				this.grammarResult.Text = this.fRecoTransition.GrammarResult;
			}
		}

		private void dtmf_LostFocus(object sender, System.EventArgs e)
		{
			if(!this.dtmf.Modified)
			{
				return;
			}
			try
			{
				using (Microsoft.VisualStudio.Modeling.Transaction trans = this.fRecoTransition.Store.TransactionManager.BeginTransaction("update transition dtmf"))
				{
					this.fRecoTransition.DTMF = this.dtmf.Text;
					trans.Commit();
					this.dtmf.Modified = false;
				}
			}
			catch (ArgumentOutOfRangeException oex)
			{
				MessageBox.Show(oex.ParamName, "Validation Error", MessageBoxButtons.OK);
				this.dtmf.Text = this.fRecoTransition.DTMF;
			}
		}

		private void close_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void jsCodeStub_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignores the change made when the constructor loads the stored value.
			if(this.fInitializing)
			{
				return;
			}
			// Unlike the text boxes, there is no catch here, so an exception from the setter
			// propagates.
			using (Microsoft.VisualStudio.Modeling.Transaction trans = this.fRecoTransition.Store.TransactionManager.BeginTransaction("update code stub on transition"))
			{
				this.fRecoTransition.CreateCodeStub = this.jsCodeStub.Checked;
				trans.Commit();
			}
		}
	}
}
