namespace Caldetix.Studio.Tml
{
  partial class UIForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UIForm ) );
      this.close = new System.Windows.Forms.Button();
      this.add = new System.Windows.Forms.Button();
      this.remove = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.removeGrammar = new System.Windows.Forms.Button();
      this.addGrammar = new System.Windows.Forms.Button();
      this.grammarGrid = new System.Windows.Forms.DataGridView();
      this.grammarType = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.grammarMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.grammarInput = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Edit = new System.Windows.Forms.DataGridViewImageColumn();
      this.gobackStopsHere = new System.Windows.Forms.ComboBox();
      this.gobackStopsHereLabel = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.properties = new System.Windows.Forms.TextBox();
      this.propertiesLabel = new System.Windows.Forms.Label();
      this.inputType = new System.Windows.Forms.ComboBox();
      this.inputTypeLabel = new System.Windows.Forms.Label();
      this.notes = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.language = new System.Windows.Forms.ComboBox();
      this.removeLanguage = new System.Windows.Forms.Button();
      this.audioGrid = new System.Windows.Forms.DataGridView();
      this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
      this.dataGridViewImageColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
      this.moveUp = new System.Windows.Forms.Button();
      this.moveDown = new System.Windows.Forms.Button();
      this.Handler = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Content = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Mark = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.AB = new System.Windows.Forms.DataGridViewImageColumn();
      ( (System.ComponentModel.ISupportInitialize) ( this.grammarGrid ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.audioGrid ) ).BeginInit();
      this.SuspendLayout();
      // 
      // close
      // 
      this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources( this.close, "close" );
      this.close.Name = "close";
      this.close.UseVisualStyleBackColor = true;
      this.close.Click += new System.EventHandler( this.close_Click );
      // 
      // add
      // 
      resources.ApplyResources( this.add, "add" );
      this.add.Name = "add";
      this.add.UseVisualStyleBackColor = true;
      this.add.Click += new System.EventHandler( this.add_Click );
      // 
      // remove
      // 
      resources.ApplyResources( this.remove, "remove" );
      this.remove.Name = "remove";
      this.remove.UseVisualStyleBackColor = true;
      this.remove.Click += new System.EventHandler( this.remove_Click );
      // 
      // label3
      // 
      resources.ApplyResources( this.label3, "label3" );
      this.label3.Name = "label3";
      // 
      // label5
      // 
      resources.ApplyResources( this.label5, "label5" );
      this.label5.Name = "label5";
      // 
      // removeGrammar
      // 
      resources.ApplyResources( this.removeGrammar, "removeGrammar" );
      this.removeGrammar.Name = "removeGrammar";
      this.removeGrammar.UseVisualStyleBackColor = true;
      this.removeGrammar.Click += new System.EventHandler( this.removeGrammar_Click );
      // 
      // addGrammar
      // 
      resources.ApplyResources( this.addGrammar, "addGrammar" );
      this.addGrammar.Name = "addGrammar";
      this.addGrammar.UseVisualStyleBackColor = true;
      this.addGrammar.Click += new System.EventHandler( this.addGrammar_Click );
      // 
      // grammarGrid
      // 
      this.grammarGrid.AllowUserToAddRows = false;
      this.grammarGrid.AllowUserToDeleteRows = false;
      this.grammarGrid.AllowUserToResizeRows = false;
      this.grammarGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grammarGrid.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.grammarType,
            this.grammarMode,
            this.grammarInput,
            this.Edit} );
      resources.ApplyResources( this.grammarGrid, "grammarGrid" );
      this.grammarGrid.MultiSelect = false;
      this.grammarGrid.Name = "grammarGrid";
      this.grammarGrid.RowHeadersVisible = false;
      this.grammarGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.grammarGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler( this.grammarGrid_CellFormatting );
      this.grammarGrid.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler( this.grammarGrid_EditingControlShowing );
      this.grammarGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.grammarGrid_DataError );
      this.grammarGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler( this.grammarGrid_CellContentClick );
      // 
      // grammarType
      // 
      this.grammarType.DataPropertyName = "Type";
      resources.ApplyResources( this.grammarType, "grammarType" );
      this.grammarType.Name = "grammarType";
      this.grammarType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      // 
      // grammarMode
      // 
      this.grammarMode.DataPropertyName = "Mode";
      resources.ApplyResources( this.grammarMode, "grammarMode" );
      this.grammarMode.Name = "grammarMode";
      this.grammarMode.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.grammarMode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      // 
      // grammarInput
      // 
      this.grammarInput.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.grammarInput.DataPropertyName = "Input";
      resources.ApplyResources( this.grammarInput, "grammarInput" );
      this.grammarInput.Name = "grammarInput";
      // 
      // Edit
      // 
      resources.ApplyResources( this.Edit, "Edit" );
      this.Edit.Name = "Edit";
      this.Edit.ReadOnly = true;
      this.Edit.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      // 
      // gobackStopsHere
      // 
      this.gobackStopsHere.FormattingEnabled = true;
      resources.ApplyResources( this.gobackStopsHere, "gobackStopsHere" );
      this.gobackStopsHere.Name = "gobackStopsHere";
      this.gobackStopsHere.SelectedIndexChanged += new System.EventHandler( this.gobackStopsHere_SelectedIndexChanged );
      // 
      // gobackStopsHereLabel
      // 
      resources.ApplyResources( this.gobackStopsHereLabel, "gobackStopsHereLabel" );
      this.gobackStopsHereLabel.Name = "gobackStopsHereLabel";
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      // 
      // properties
      // 
      resources.ApplyResources( this.properties, "properties" );
      this.properties.Name = "properties";
      this.properties.LostFocus += new System.EventHandler( this.properties_LostFocus );
      // 
      // propertiesLabel
      // 
      resources.ApplyResources( this.propertiesLabel, "propertiesLabel" );
      this.propertiesLabel.Name = "propertiesLabel";
      // 
      // inputType
      // 
      this.inputType.FormattingEnabled = true;
      resources.ApplyResources( this.inputType, "inputType" );
      this.inputType.Name = "inputType";
      this.inputType.SelectedIndexChanged += new System.EventHandler( this.inputType_SelectedIndexChanged );
      // 
      // inputTypeLabel
      // 
      resources.ApplyResources( this.inputTypeLabel, "inputTypeLabel" );
      this.inputTypeLabel.Name = "inputTypeLabel";
      // 
      // notes
      // 
      this.notes.AcceptsReturn = true;
      resources.ApplyResources( this.notes, "notes" );
      this.notes.Name = "notes";
      this.notes.LostFocus += new System.EventHandler( this.notes_LostFocus );
      // 
      // label2
      // 
      resources.ApplyResources( this.label2, "label2" );
      this.label2.Name = "label2";
      // 
      // language
      // 
      this.language.FormattingEnabled = true;
      resources.ApplyResources( this.language, "language" );
      this.language.Name = "language";
      this.language.SelectedIndexChanged += new System.EventHandler( this.language_SelectedIndexChanged );
      // 
      // removeLanguage
      // 
      resources.ApplyResources( this.removeLanguage, "removeLanguage" );
      this.removeLanguage.Name = "removeLanguage";
      this.removeLanguage.UseVisualStyleBackColor = true;
      this.removeLanguage.Click += new System.EventHandler( this.removeLanguage_Click );
      // 
      // audioGrid
      // 
      this.audioGrid.AllowUserToAddRows = false;
      this.audioGrid.AllowUserToDeleteRows = false;
      this.audioGrid.AllowUserToResizeRows = false;
      this.audioGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.audioGrid.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.Handler,
            this.Count,
            this.Content,
            this.Mark,
            this.AB} );
      resources.ApplyResources( this.audioGrid, "audioGrid" );
      this.audioGrid.MultiSelect = false;
      this.audioGrid.Name = "audioGrid";
      this.audioGrid.RowHeadersVisible = false;
      this.audioGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.audioGrid_DataError );
      this.audioGrid.SelectionChanged += new System.EventHandler( this.audioGrid_SelectionChanged );
      this.audioGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler( this.audioGrid_CellContentClick );
      // 
      // dataGridViewImageColumn1
      // 
      resources.ApplyResources( this.dataGridViewImageColumn1, "dataGridViewImageColumn1" );
      this.dataGridViewImageColumn1.Image = global::Caldetix.Studio.Tml.Properties.Resources.empty;
      this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
      this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      // 
      // dataGridViewImageColumn2
      // 
      resources.ApplyResources( this.dataGridViewImageColumn2, "dataGridViewImageColumn2" );
      this.dataGridViewImageColumn2.Image = global::Caldetix.Studio.Tml.Properties.Resources.ModelExplorerToolWindowBitmaps;
      this.dataGridViewImageColumn2.Name = "dataGridViewImageColumn2";
      this.dataGridViewImageColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // moveUp
      // 
      resources.ApplyResources( this.moveUp, "moveUp" );
      this.moveUp.Name = "moveUp";
      this.moveUp.UseVisualStyleBackColor = true;
      this.moveUp.Click += new System.EventHandler( this.moveUp_Click );
      // 
      // moveDown
      // 
      resources.ApplyResources( this.moveDown, "moveDown" );
      this.moveDown.Name = "moveDown";
      this.moveDown.UseVisualStyleBackColor = true;
      this.moveDown.Click += new System.EventHandler( this.moveDown_Click );
      // 
      // Handler
      // 
      resources.ApplyResources( this.Handler, "Handler" );
      this.Handler.Name = "Handler";
      // 
      // Count
      // 
      this.Count.DataPropertyName = "Count";
      resources.ApplyResources( this.Count, "Count" );
      this.Count.Name = "Count";
      // 
      // Content
      // 
      this.Content.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.Content.DataPropertyName = "Content";
      resources.ApplyResources( this.Content, "Content" );
      this.Content.Name = "Content";
      // 
      // Mark
      // 
      this.Mark.DataPropertyName = "Mark";
      resources.ApplyResources( this.Mark, "Mark" );
      this.Mark.Name = "Mark";
      // 
      // AB
      // 
      resources.ApplyResources( this.AB, "AB" );
      this.AB.Image = global::Caldetix.Studio.Tml.Properties.Resources.ModelExplorerToolWindowBitmaps;
      this.AB.Name = "AB";
      this.AB.ReadOnly = true;
      this.AB.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // UIForm
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.close;
      this.Controls.Add( this.moveDown );
      this.Controls.Add( this.moveUp );
      this.Controls.Add( this.audioGrid );
      this.Controls.Add( this.removeLanguage );
      this.Controls.Add( this.language );
      this.Controls.Add( this.label2 );
      this.Controls.Add( this.gobackStopsHere );
      this.Controls.Add( this.gobackStopsHereLabel );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.properties );
      this.Controls.Add( this.propertiesLabel );
      this.Controls.Add( this.inputType );
      this.Controls.Add( this.inputTypeLabel );
      this.Controls.Add( this.notes );
      this.Controls.Add( this.grammarGrid );
      this.Controls.Add( this.removeGrammar );
      this.Controls.Add( this.addGrammar );
      this.Controls.Add( this.label5 );
      this.Controls.Add( this.label3 );
      this.Controls.Add( this.remove );
      this.Controls.Add( this.add );
      this.Controls.Add( this.close );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "UIForm";
      this.Load += new System.EventHandler( this.UIForm_Load );
      ( (System.ComponentModel.ISupportInitialize) ( this.grammarGrid ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.audioGrid ) ).EndInit();
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    private System.Windows.Forms.Button close;
    private System.Windows.Forms.Button add;
    private System.Windows.Forms.Button remove;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Button removeGrammar;
    private System.Windows.Forms.Button addGrammar;
    private System.Windows.Forms.DataGridView grammarGrid;
    private System.Windows.Forms.ComboBox gobackStopsHere;
    private System.Windows.Forms.Label gobackStopsHereLabel;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox properties;
    private System.Windows.Forms.Label propertiesLabel;
    private System.Windows.Forms.ComboBox inputType;
    private System.Windows.Forms.Label inputTypeLabel;
    private System.Windows.Forms.TextBox notes;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox language;
    private System.Windows.Forms.Button removeLanguage;
    private System.Windows.Forms.DataGridView audioGrid;
    private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
    private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn2;
    private System.Windows.Forms.Button moveUp;
    private System.Windows.Forms.Button moveDown;
    private System.Windows.Forms.DataGridViewComboBoxColumn grammarType;
    private System.Windows.Forms.DataGridViewComboBoxColumn grammarMode;
    private System.Windows.Forms.DataGridViewTextBoxColumn grammarInput;
    private System.Windows.Forms.DataGridViewImageColumn Edit;
    private System.Windows.Forms.DataGridViewComboBoxColumn Handler;
    private System.Windows.Forms.DataGridViewTextBoxColumn Count;
    private System.Windows.Forms.DataGridViewTextBoxColumn Content;
    private System.Windows.Forms.DataGridViewCheckBoxColumn Mark;
    private System.Windows.Forms.DataGridViewImageColumn AB;
  }
}
