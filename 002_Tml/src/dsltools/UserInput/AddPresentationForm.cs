/*
 * Lets the user pick a language tag and adds it to a presentation as a new audio presentation. The
 * constructor lists sorted culture tags that no audio presentation there already uses. The OK
 * handler checks the chosen or typed tag against the same rule, then creates and attaches the
 * element in one store transaction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
  /// <summary>
  /// Adds a language (an audio presentation) to a presentation. The caller reads DialogResult:
  /// OK when the new presentation was added as the last of the presentation's PresentationBases.
  /// </summary>
  public class AddPresentationForm : Form
  {
    public AddPresentationForm( Presentation presentation )
    {
      InitializeComponent();
      fPresentation = presentation;

      this.Text = "Add Language to " + fPresentation.Name;

      List<string> languages = new List<string>();

      foreach ( CultureInfo culture in CultureInfo.GetCultures( CultureTypes.SpecificCultures ) )
      {
        string tag = culture.IetfLanguageTag;

        // Several specific cultures can share one tag, so each tag is listed once.
        if ( !languages.Contains( tag ) && !this.hasLanguage( tag ) )
        {
          languages.Add( tag );
        }
      }

      languages.Sort( StringComparer.OrdinalIgnoreCase );
      this.language.DataSource = languages;
    }

    /// <summary>
    /// Only AudioPresentation entries count, compared ignoring case, so a tag used by another
    /// PresentationBase kind can still be added.
    /// </summary>
    private bool hasLanguage( string language )
    {
      foreach ( PresentationBase presentationBase in fPresentation.PresentationBases )
      {
        if ( ( presentationBase is AudioPresentation ) && String.Equals( presentationBase.Language, language, StringComparison.OrdinalIgnoreCase ) )
        {
          return true;
        }
      }

      return false;
    }

    private void ok_Click( object sender, EventArgs e )
    {
      // The combo box also takes typed text, so the value is trimmed and checked here again;
      // "en-us" is rejected when "en-US" exists.
      string tag = this.language.Text.Trim();

      if ( 0 == tag.Length )
      {
        MessageBox.Show( "Select a language to add", "Validation Error", MessageBoxButtons.OK );
        return;
      }

      if ( this.hasLanguage( tag ) )
      {
        MessageBox.Show( "'" + tag + "' is already a language of " + fPresentation.Name, "Validation Error", MessageBoxButtons.OK );
        return;
      }

      // Store changes need a transaction; if Add throws, the uncommitted transaction is disposed
      // and the new element is rolled back.
      using ( Transaction transaction = fPresentation.Store.TransactionManager.BeginTransaction( "add presentation" ) )
      {
        AudioPresentation audioPresentation = new AudioPresentation( fPresentation.Partition );
        audioPresentation.Language = tag;
        audioPresentation.Modality = "Audio";
        fPresentation.PresentationBases.Add( audioPresentation );
        transaction.Commit();
      }

      this.DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// The caller sees Cancel, the DialogResult set on this button.
    /// </summary>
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
      this.languageLabel = new System.Windows.Forms.Label();
      this.language = new System.Windows.Forms.ComboBox();
      this.ok = new System.Windows.Forms.Button();
      this.cancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // languageLabel
      // 
      this.languageLabel.Location = new System.Drawing.Point( 12, 15 );
      this.languageLabel.Name = "languageLabel";
      this.languageLabel.Size = new System.Drawing.Size( 80, 20 );
      this.languageLabel.Text = "Language:";
      // 
      // language
      // 
      this.language.FormattingEnabled = true;
      this.language.Location = new System.Drawing.Point( 95, 12 );
      this.language.Name = "language";
      this.language.Size = new System.Drawing.Size( 170, 23 );
      this.language.TabIndex = 0;
      // 
      // ok
      // 
      this.ok.Location = new System.Drawing.Point( 109, 48 );
      this.ok.Name = "ok";
      this.ok.Size = new System.Drawing.Size( 75, 25 );
      this.ok.TabIndex = 1;
      this.ok.Text = "OK";
      this.ok.UseVisualStyleBackColor = true;
      this.ok.Click += new System.EventHandler( this.ok_Click );
      // 
      // cancel
      // 
      this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancel.Location = new System.Drawing.Point( 190, 48 );
      this.cancel.Name = "cancel";
      this.cancel.Size = new System.Drawing.Size( 75, 25 );
      this.cancel.TabIndex = 2;
      this.cancel.Text = "Cancel";
      this.cancel.UseVisualStyleBackColor = true;
      this.cancel.Click += new System.EventHandler( this.cancel_Click );
      // 
      // AddPresentationForm
      // 
      this.AcceptButton = this.ok;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancel;
      this.ClientSize = new System.Drawing.Size( 277, 85 );
      this.Controls.Add( this.cancel );
      this.Controls.Add( this.ok );
      this.Controls.Add( this.language );
      this.Controls.Add( this.languageLabel );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AddPresentationForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Add Language";
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    private System.Windows.Forms.Label languageLabel;
    private System.Windows.Forms.ComboBox language;
    private System.Windows.Forms.Button ok;
    private System.Windows.Forms.Button cancel;

    private Presentation fPresentation;
  }
}
