/*
 * Dialog that edits one DataTransition's Default flag, code-stub flag and condition text. The
 * constructor copies the model values into the controls while fInitializing suppresses the
 * checkbox handlers; after that, each edit is written back in its own store transaction. The
 * condition is committed only when the text box loses focus after a change. The condition controls
 * are hidden while the transition is the default one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Caldetix.Studio.Tml
{
	public class DataTransitionForm : Form
	{
		private System.Windows.Forms.Button close;
		private System.Windows.Forms.Label conditionLabel;
		private System.Windows.Forms.CheckBox defaultTransition;
		private System.Windows.Forms.TextBox condition;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTransitionForm));
			this.close = new System.Windows.Forms.Button();
			this.conditionLabel = new System.Windows.Forms.Label();
			this.defaultTransition = new System.Windows.Forms.CheckBox();
			this.condition = new System.Windows.Forms.TextBox();
			this.jsCodeStub = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// close
			// 
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.close, "close");
			this.close.Name = "close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// conditionLabel
			// 
			resources.ApplyResources(this.conditionLabel, "conditionLabel");
			this.conditionLabel.Name = "conditionLabel";
			// 
			// defaultTransition
			// 
			resources.ApplyResources(this.defaultTransition, "defaultTransition");
			this.defaultTransition.Name = "defaultTransition";
			this.defaultTransition.UseVisualStyleBackColor = true;
			this.defaultTransition.CheckedChanged += new System.EventHandler(this.defaultTransition_CheckedChanged);
			// 
			// condition
			// 
			resources.ApplyResources(this.condition, "condition");
			this.condition.Name = "condition";
			this.condition.LostFocus += new System.EventHandler(this.condition_LostFocus);
			// 
			// jsCodeStub
			// 
			resources.ApplyResources(this.jsCodeStub, "jsCodeStub");
			this.jsCodeStub.Name = "jsCodeStub";
			this.jsCodeStub.UseVisualStyleBackColor = true;
			this.jsCodeStub.CheckedChanged += new System.EventHandler(this.jsCodeStub_CheckedChanged);
			// 
			// DataTransitionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.Controls.Add(this.jsCodeStub);
			this.Controls.Add(this.condition);
			this.Controls.Add(this.defaultTransition);
			this.Controls.Add(this.conditionLabel);
			this.Controls.Add(this.close);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DataTransitionForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components = null;

		private DataTransition fDataTransition;
		/// <summary>
		/// True until the constructor finishes, so setting the checkboxes from the model does not
		/// start write-back transactions.
		/// </summary>
		bool fInitializing = true;
		
		public DataTransitionForm(DataTransition dataTransition)
		{
			InitializeComponent();
			this.fDataTransition = dataTransition;
			this.defaultTransition.Checked = this.fDataTransition.Default;
			this.jsCodeStub.Checked = this.fDataTransition.CreateCodeStub;
			this.condition.Text = this.fDataTransition.Condition;
			this.condition.Modified = false; // reset modified Flag
			this.Text = this.fDataTransition.SourceState.Name + " -> " + this.fDataTransition.TargetState.Name;
			this.updateConditionDisplay();
			fInitializing = false;	
		}

		private void updateConditionDisplay()
		{
			if(this.fDataTransition.Default)
			{
				this.conditionLabel.Visible = false;
				this.condition.Visible = false;
			}
			else
			{
				this.conditionLabel.Visible = true;
				this.condition.Visible = true;
			}
		}
		
		private void condition_LostFocus(object sender, System.EventArgs e)
		{
			// Unchanged text needs no transaction.
			if(!this.condition.Modified)
			{
				return;
			}
			try
			{
				Microsoft.VisualStudio.Modeling.Transaction trans = this.fDataTransition.Store.TransactionManager.BeginTransaction("update transition condition");
				try
				{
					this.fDataTransition.Condition = this.condition.Text;
					trans.Commit();
					this.condition.Modified = false;
				}
				finally
				{
					if(trans != null) trans.Dispose();
				}
			}
			catch (ArgumentOutOfRangeException oex)
			{
				// The single-string ArgumentOutOfRangeException constructor stores its text as
				// ParamName, so ParamName carries the validation message here.
				MessageBox.Show(oex.ParamName,"Validation Error", MessageBoxButtons.OK);
				// Puts the stored condition back in the box, since the failed transaction was
				// disposed without a commit.
				this.condition.Text = this.fDataTransition.Condition;
			}
		}

		private void defaultTransition_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.fInitializing)
			{
				return;
			}
			Microsoft.VisualStudio.Modeling.Transaction trans = this.fDataTransition.Store.TransactionManager.BeginTransaction("update default transition");
			try
			{
				this.fDataTransition.Default= this.defaultTransition.Checked;
				trans.Commit();
			}
			finally
			{
				if(trans != null) trans.Dispose();
			}
			// Runs after the commit because updateConditionDisplay reads the model's Default, not
			// the checkbox.
			this.updateConditionDisplay();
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
			Microsoft.VisualStudio.Modeling.Transaction trans = this.fDataTransition.Store.TransactionManager.BeginTransaction("update code stub on transition");
			try
			{
				this.fDataTransition.CreateCodeStub = this.jsCodeStub.Checked;
				trans.Commit();
			}
			finally
			{
				if(trans != null) trans.Dispose();
			}
		}
	}
}
