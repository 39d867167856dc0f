/*
 * Lets the user edit the content text of one Audio element and see how it splits into segments
 * before anything is written back. The constructor loads fAudio.Content into the text box. Each
 * text change re-parses the whole text with AudioContents and refills the segment list. The two
 * buttons wrap the current selection in [ ] or { }. OK writes the text back through an
 * AudioTransaction, but only when it was edited, and Cancel closes without touching fAudio.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
  /// <summary>
  /// Builds the content of one audio item: static text, [variables] and {co-articulated variables},
  /// showing the audio segments the content makes before it is applied to the model.
  /// </summary>
  public class AudioBuilderForm : Form
  {
    public AudioBuilderForm( Audio audio )
    {
      InitializeComponent();
      fAudio = audio;

      this.content.Text = fAudio.Content;
      // Modified is cleared after loading so that only the user's own edits make OK write back to
      // the model.
      this.content.Modified = false;

      // Fills the list once for the loaded text; after this, content_TextChanged rebuilds it on
      // every edit.
      this.showSegments();
    }

    /// <summary>
    /// Rebuilds the list from a fresh parse of the current text on each call. Only kVariable
    /// segments are labelled "Variable" and every other type shows as "Static"; sub-items follow
    /// the Type, Text, Library, File column order.
    /// </summary>
    private void showSegments()
    {
      this.segments.Items.Clear();

      AudioContents contents = new AudioContents( this.content.Text );

      foreach ( AudioSegment segment in contents.AudioSegments )
      {
        ListViewItem item = new ListViewItem( segment.Type.Equals( AudioSegment.SegmentTypeEnum.kVariable ) ? "Variable" : "Static" );
        item.SubItems.Add( segment.TTS );
        item.SubItems.Add( segment.Library );
        item.SubItems.Add( segment.URL );
        this.segments.Items.Add( item );
      }
    }

    private void content_TextChanged( object sender, EventArgs e )
    {
      this.showSegments();
    }

    private void variable_Click( object sender, EventArgs e )
    {
      this.wrapSelection( "[", "]" );
    }

    private void coart_Click( object sender, EventArgs e )
    {
      this.wrapSelection( "{", "}" );
    }

    /// <summary>
    /// Replaces the selection with open + selection + close, then reselects the same text inside
    /// the marks. For example, with "say hello" and "hello" selected (start 4, length 5), "[" and
    /// "]" give "say [hello]" with start 5 and length 5 selected; an empty selection inserts "[]"
    /// and leaves the caret between the marks.
    /// </summary>
    private void wrapSelection( string open, string close )
    {
      int start = this.content.SelectionStart;
      string selected = this.content.SelectedText;

      this.content.SelectedText = open + selected + close;
      // Marked explicitly so that OK stores the wrapped text.
      this.content.Modified = true;
      this.content.Focus();
      this.content.Select( start + open.Length, selected.Length );
    }

    private void ok_Click( object sender, EventArgs e )
    {
      // Without edits no transaction is made, so OK leaves the model as it was.
      if ( this.content.Modified )
      {
        // parses the content into its segments and stores content and xml in one transaction
        new AudioTransaction( fAudio ).Content = this.content.Text;
        this.content.Modified = false;
      }

      // Lets the caller tell OK apart from Cancel, whose button carries DialogResult.Cancel.
      this.DialogResult = DialogResult.OK;
      Close();
    }

    private void cancel_Click( object sender, EventArgs e )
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
      this.contentLabel = new System.Windows.Forms.Label();
      this.content = new System.Windows.Forms.TextBox();
      this.variable = new System.Windows.Forms.Button();
      this.coart = new System.Windows.Forms.Button();
      this.segmentsLabel = new System.Windows.Forms.Label();
      this.segments = new System.Windows.Forms.ListView();
      this.segmentType = new System.Windows.Forms.ColumnHeader();
      this.segmentText = new System.Windows.Forms.ColumnHeader();
      this.segmentLibrary = new System.Windows.Forms.ColumnHeader();
      this.segmentFile = new System.Windows.Forms.ColumnHeader();
      this.ok = new System.Windows.Forms.Button();
      this.cancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // contentLabel
      // 
      this.contentLabel.Location = new System.Drawing.Point( 12, 12 );
      this.contentLabel.Name = "contentLabel";
      this.contentLabel.Size = new System.Drawing.Size( 420, 20 );
      this.contentLabel.Text = "Content (mark variables with [ ] or co-articulated variables with { }):";
      // 
      // content
      // 
      this.content.AcceptsReturn = true;
      this.content.Location = new System.Drawing.Point( 12, 34 );
      this.content.Multiline = true;
      this.content.Name = "content";
      this.content.Size = new System.Drawing.Size( 420, 70 );
      this.content.TabIndex = 0;
      this.content.TextChanged += new System.EventHandler( this.content_TextChanged );
      // 
      // variable
      // 
      this.variable.Location = new System.Drawing.Point( 440, 34 );
      this.variable.Name = "variable";
      this.variable.Size = new System.Drawing.Size( 100, 25 );
      this.variable.TabIndex = 1;
      this.variable.Text = "[ Variable ]";
      this.variable.UseVisualStyleBackColor = true;
      this.variable.Click += new System.EventHandler( this.variable_Click );
      // 
      // coart
      // 
      this.coart.Location = new System.Drawing.Point( 440, 64 );
      this.coart.Name = "coart";
      this.coart.Size = new System.Drawing.Size( 100, 25 );
      this.coart.TabIndex = 2;
      this.coart.Text = "{ Co-art }";
      this.coart.UseVisualStyleBackColor = true;
      this.coart.Click += new System.EventHandler( this.coart_Click );
      // 
      // segmentsLabel
      // 
      this.segmentsLabel.Location = new System.Drawing.Point( 12, 112 );
      this.segmentsLabel.Name = "segmentsLabel";
      this.segmentsLabel.Size = new System.Drawing.Size( 420, 20 );
      this.segmentsLabel.Text = "Audio segments:";
      // 
      // segments
      // 
      this.segments.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.segmentType,
            this.segmentText,
            this.segmentLibrary,
            this.segmentFile} );
      this.segments.FullRowSelect = true;
      this.segments.Location = new System.Drawing.Point( 12, 134 );
      this.segments.Name = "segments";
      this.segments.Size = new System.Drawing.Size( 528, 130 );
      this.segments.TabIndex = 3;
      this.segments.View = System.Windows.Forms.View.Details;
      // 
      // segmentType
      // 
      this.segmentType.Text = "Type";
      this.segmentType.Width = 70;
      // 
      // segmentText
      // 
      this.segmentText.Text = "Text";
      this.segmentText.Width = 170;
      // 
      // segmentLibrary
      // 
      this.segmentLibrary.Text = "Library";
      this.segmentLibrary.Width = 90;
      // 
      // segmentFile
      // 
      this.segmentFile.Text = "File";
      this.segmentFile.Width = 190;
      // 
      // ok
      // 
      this.ok.Location = new System.Drawing.Point( 384, 274 );
      this.ok.Name = "ok";
      this.ok.Size = new System.Drawing.Size( 75, 25 );
      this.ok.TabIndex = 4;
      this.ok.Text = "OK";
      this.ok.UseVisualStyleBackColor = true;
      this.ok.Click += new System.EventHandler( this.ok_Click );
      // 
      // cancel
      // 
      this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancel.Location = new System.Drawing.Point( 465, 274 );
      this.cancel.Name = "cancel";
      this.cancel.Size = new System.Drawing.Size( 75, 25 );
      this.cancel.TabIndex = 5;
      this.cancel.Text = "Cancel";
      this.cancel.UseVisualStyleBackColor = true;
      this.cancel.Click += new System.EventHandler( this.cancel_Click );
      // 
      // AudioBuilderForm
      // 
      this.AcceptButton = this.ok;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancel;
      this.ClientSize = new System.Drawing.Size( 552, 311 );
      this.Controls.Add( this.cancel );
      this.Controls.Add( this.ok );
      this.Controls.Add( this.segments );
      this.Controls.Add( this.segmentsLabel );
      this.Controls.Add( this.coart );
      this.Controls.Add( this.variable );
      this.Controls.Add( this.content );
      this.Controls.Add( this.contentLabel );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AudioBuilderForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Audio Builder";
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    private System.Windows.Forms.Label contentLabel;
    private System.Windows.Forms.TextBox content;
    private System.Windows.Forms.Button variable;
    private System.Windows.Forms.Button coart;
    private System.Windows.Forms.Label segmentsLabel;
    private System.Windows.Forms.ListView segments;
    private System.Windows.Forms.ColumnHeader segmentType;
    private System.Windows.Forms.ColumnHeader segmentText;
    private System.Windows.Forms.ColumnHeader segmentLibrary;
    private System.Windows.Forms.ColumnHeader segmentFile;
    private System.Windows.Forms.Button ok;
    private System.Windows.Forms.Button cancel;

    /// <summary>
    /// The element being edited: read in the constructor and written only by ok_Click.
    /// </summary>
    private Audio fAudio;
  }
}
