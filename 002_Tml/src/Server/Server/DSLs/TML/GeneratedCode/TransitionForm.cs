/*
 * Shows a small fixed dialog that toggles one Transition's CreateCodeStub flag, titled with its
 * source and target state names. Checkbox changes are written to the model inside a store
 * transaction; the close button, which is also the Escape-key cancel button, only closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Form for editing a plain Transition: its code stub.
	/// </summary>
	public class TransitionForm : Form
	{
		private System.Windows.Forms.Button close;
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
			this.jsCodeStub = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// jsCodeStub
			// 
			this.jsCodeStub.Location = new System.Drawing.Point(12, 12);
			this.jsCodeStub.Name = "jsCodeStub";
			this.jsCodeStub.Size = new System.Drawing.Size(250, 24);
			this.jsCodeStub.TabIndex = 0;
			this.jsCodeStub.Text = "Create code stub";
			this.jsCodeStub.UseVisualStyleBackColor = true;
			this.jsCodeStub.CheckedChanged += new System.EventHandler(this.jsCodeStub_CheckedChanged);
			// 
			// close
			// 
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.close.Location = new System.Drawing.Point(217, 46);
			this.close.Name = "close";
			this.close.Size = new System.Drawing.Size(75, 25);
			this.close.TabIndex = 1;
			this.close.Text = "Close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// TransitionForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.ClientSize = new System.Drawing.Size(304, 83);
			this.Controls.Add(this.jsCodeStub);
			this.Controls.Add(this.close);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TransitionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Transition";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components = null;

		private Transition fTransition;
		/// <summary>
		/// True until the constructor has loaded the model's flag into the checkbox, so the
		/// CheckedChanged raised by that assignment is ignored instead of being written back.
		/// </summary>
		bool fInitializing = true;
		
		public TransitionForm(Transition transition)
		{
			InitializeComponent();
			this.fTransition = transition;
			this.jsCodeStub.Checked = this.fTransition.CreateCodeStub;
			this.Text = this.fTransition.SourceState.Name + " -> " + this.fTransition.TargetState.Name;
			fInitializing = false;	
		}

		private void close_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void jsCodeStub_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.fInitializing)
			{
				return;
			}
			// The store accepts property changes only inside a transaction; leaving this using
			// block without Commit rolls the change back.
			using (Microsoft.VisualStudio.Modeling.Transaction trans = this.fTransition.Store.TransactionManager.BeginTransaction("update code stub on transition"))
			{
				this.fTransition.CreateCodeStub = this.jsCodeStub.Checked;
				trans.Commit();
			}
		}
	}
}
