namespace Caldetix.Studio.Tml
{
	partial class DecisionForm
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private global::System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Caldetix.Studio.Tml.DecisionForm));
			this.label1 = new global::System.Windows.Forms.Label();
			this.countLabel = new global::System.Windows.Forms.Label();
			this.confidenceThresholdLabel = new global::System.Windows.Forms.Label();
			this.globalCheckBox = new global::System.Windows.Forms.CheckBox();
			this.count = new global::System.Windows.Forms.TextBox();
			this.decisionType = new global::System.Windows.Forms.ComboBox();
			this.confidenceThreshold = new global::System.Windows.Forms.TextBox();
			this.close = new global::System.Windows.Forms.Button();
			this.notes = new global::System.Windows.Forms.TextBox();
			this.label2 = new global::System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// countLabel
			// 
			resources.ApplyResources(this.countLabel, "countLabel");
			this.countLabel.Name = "countLabel";
			// 
			// confidenceThresholdLabel
			// 
			resources.ApplyResources(this.confidenceThresholdLabel, "confidenceThresholdLabel");
			this.confidenceThresholdLabel.Name = "confidenceThresholdLabel";
			// 
			// globalCheckBox
			// 
			resources.ApplyResources(this.globalCheckBox, "globalCheckBox");
			this.globalCheckBox.Name = "globalCheckBox";
			this.globalCheckBox.UseVisualStyleBackColor = true;
			this.globalCheckBox.CheckedChanged += new global::System.EventHandler(this.globalCheckBox_CheckedChanged);
			// 
			// count
			// 
			resources.ApplyResources(this.count, "count");
			this.count.Name = "count";
			this.count.LostFocus += new global::System.EventHandler(this.count_LostFocus);
			// 
			// decisionType
			// 
			this.decisionType.FormattingEnabled = true;
			resources.ApplyResources(this.decisionType, "decisionType");
			this.decisionType.Name = "decisionType";
			this.decisionType.SelectedIndexChanged += new global::System.EventHandler(this.decisionType_SelectedIndexChanged);
			// 
			// confidenceThreshold
			// 
			resources.ApplyResources(this.confidenceThreshold, "confidenceThreshold");
			this.confidenceThreshold.Name = "confidenceThreshold";
			this.confidenceThreshold.LostFocus += new global::System.EventHandler(this.confidenceThreshold_LostFocus);
			// 
			// close
			// 
			this.close.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.close, "close");
			this.close.Name = "close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new global::System.EventHandler(this.close_Click);
			// 
			// notes
			// 
			this.notes.AcceptsReturn = true;
			resources.ApplyResources(this.notes, "notes");
			this.notes.Name = "notes";
			this.notes.LostFocus += new global::System.EventHandler(this.notes_LostFocus);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// DecisionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.notes);
			this.Controls.Add(this.close);
			this.Controls.Add(this.confidenceThreshold);
			this.Controls.Add(this.decisionType);
			this.Controls.Add(this.count);
			this.Controls.Add(this.globalCheckBox);
			this.Controls.Add(this.confidenceThresholdLabel);
			this.Controls.Add(this.countLabel);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DecisionForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private global::Caldetix.Studio.Tml.Decision fDecision;
		private global::System.Windows.Forms.Label label1;
		private global::System.Windows.Forms.Label countLabel;
		private global::System.Windows.Forms.Label confidenceThresholdLabel;
		private global::System.Windows.Forms.CheckBox globalCheckBox;
		private global::System.Windows.Forms.TextBox count;
		private global::System.Windows.Forms.ComboBox decisionType;
		private global::System.Windows.Forms.TextBox confidenceThreshold;
		private global::System.Windows.Forms.Button close;
		private global::System.Windows.Forms.TextBox notes;
		private global::System.Windows.Forms.Label label2;
		private bool fInitializing = true;
	}
}
