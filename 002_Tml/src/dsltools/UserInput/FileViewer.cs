/*
 * Opens a text file in an editable box under a description label and writes it back on Save. The
 * constructor reads the whole file, so a read failure goes straight to whoever creates the form.
 * The Save button is enabled only while the text box reports Modified. A failed write shows the
 * error in a message box and leaves Modified set, so Save stays enabled for another try.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Caldetix.Studio.Tml
{
  /// <summary>
  /// Shows a grammar file with a description of its content, and saves it when edited.
  /// </summary>
  public class FileViewer : Form
  {
    public FileViewer( string file, string description )
    {
      InitializeComponent();
      fFile = file;

      this.Text = Path.GetFileName( fFile );
      this.description.Text = description;

      this.content.Text = File.ReadAllText( fFile );
      this.content.Modified = false;
      // Puts the caret at the start with nothing selected.
      this.content.Select( 0, 0 );
      this.updateSaveControl();
    }

    private void updateSaveControl()
    {
      this.save.Enabled = this.content.Modified;
    }

    /// <summary>
    /// Keeps Save in step with edits.
    /// </summary>
    private void content_ModifiedChanged( object sender, EventArgs e )
    {
      this.updateSaveControl();
    }

    private void save_Click( object sender, EventArgs e )
    {
      try
      {
        File.WriteAllText( fFile, this.content.Text );
        // Cleared only after a successful write, so the Save button turns off only once the text
        // is on disk.
        this.content.Modified = false;
        this.updateSaveControl();
      }
      catch ( IOException ioe )
      {
        MessageBox.Show( ioe.Message, "File Error", MessageBoxButtons.OK );
      }
      catch ( UnauthorizedAccessException uae )
      {
        MessageBox.Show( uae.Message, "File Error", MessageBoxButtons.OK );
      }
    }

    private void close_Click( object sender, EventArgs e )
    {
      Close();
    }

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
      this.description = new System.Windows.Forms.Label();
      this.content = new System.Windows.Forms.TextBox();
      this.save = new System.Windows.Forms.Button();
      this.close = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // description
      // 
      this.description.Location = new System.Drawing.Point( 12, 9 );
      this.description.Name = "description";
      this.description.Size = new System.Drawing.Size( 600, 34 );
      // 
      // content
      // 
      this.content.AcceptsReturn = true;
      this.content.AcceptsTab = true;
      this.content.Font = new System.Drawing.Font( System.Drawing.FontFamily.GenericMonospace, 9F );
      this.content.Location = new System.Drawing.Point( 12, 46 );
      this.content.Multiline = true;
      this.content.Name = "content";
      this.content.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.content.Size = new System.Drawing.Size( 600, 340 );
      this.content.TabIndex = 0;
      this.content.WordWrap = false;
      this.content.ModifiedChanged += new System.EventHandler( this.content_ModifiedChanged );
      // 
      // save
      // 
      this.save.Location = new System.Drawing.Point( 456, 396 );
      this.save.Name = "save";
      this.save.Size = new System.Drawing.Size( 75, 25 );
      this.save.TabIndex = 1;
      this.save.Text = "Save";
      this.save.UseVisualStyleBackColor = true;
      this.save.Click += new System.EventHandler( this.save_Click );
      // 
      // close
      // 
      this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.close.Location = new System.Drawing.Point( 537, 396 );
      this.close.Name = "close";
      this.close.Size = new System.Drawing.Size( 75, 25 );
      this.close.TabIndex = 2;
      this.close.Text = "Close";
      this.close.UseVisualStyleBackColor = true;
      this.close.Click += new System.EventHandler( this.close_Click );
      // 
      // FileViewer
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.close;
      this.ClientSize = new System.Drawing.Size( 624, 433 );
      this.Controls.Add( this.close );
      this.Controls.Add( this.save );
      this.Controls.Add( this.content );
      this.Controls.Add( this.description );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FileViewer";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    private System.Windows.Forms.Label description;
    private System.Windows.Forms.TextBox content;
    private System.Windows.Forms.Button save;
    private System.Windows.Forms.Button close;

    /// <summary>
    /// Path read in the constructor and overwritten by each Save.
    /// </summary>
    private string fFile;
  }
}
