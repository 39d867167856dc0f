/*
 * Edits one UserInput model element: its notes, input type, goback setting and properties, plus
 * the audio items and grammars of whichever language presentation is selected. The constructor
 * binds the combo boxes to enum values and binds both grids, through BindingSources, to lists of
 * AudioTransaction and GrammarTransaction wrappers that buildTransactionList rebuilds from the
 * current presentation. Field edits are written to the model at once, each in its own store
 * Transaction, when a text box loses focus or a combo selection changes; fInitializing stops those
 * writes while the constructor fills the controls. Reordering and removal change the wrapper list
 * and the model together, so index i of each list keeps matching index i of the model collection.
 * The grammar edit column creates grammar files under the project's Grammars folder and opens
 * them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Modeling;
using EnvDTE;
using Caldetix.Studio.Tml.Properties;

namespace Caldetix.Studio.Tml
{
  public partial class UIForm : Form
  {
    public UIForm( UserInput userinput )
    {
      InitializeComponent();
      fUserInput = userinput;

      // The dialog's caption shows the name of the element being edited.
      this.Text = fUserInput.Name;

      this.notes.Text = fUserInput.Notes;
      // Clearing Modified after loading means notes_LostFocus only writes back text the user has
      // actually typed.
      this.notes.Modified = false;

      // Assigning these DataSources raises SelectedIndexChanged, which is why the handlers check
      // fInitializing and return early until the constructor ends.
      this.inputType.DataSource = Enum.GetValues( typeof( UserInputTypeEnum ) );
      this.gobackStopsHere.DataSource = Enum.GetValues( typeof( GobackStopsHereEnum ) );

      // GetLanguages returns the list shown in the language combo and also sets
      // fAudioPresentation, the presentation whose audio and grammars the grids show.
      this.language.DataSource = AudioTransaction.GetLanguages( fUserInput, out fAudioPresentation );

      this.inputType.SelectedItem = fUserInput.Type;
      this.gobackStopsHere.SelectedItem = fUserInput.GobackStopsHere;

      this.properties.Text = fUserInput.Properties;
      this.properties.Modified = false;

      // With AutoGenerateColumns off, only the designer's columns appear and each binds by its
      // DataPropertyName; the Handler column gets its property name and enum values here.
      this.audioGrid.AutoGenerateColumns = false;
      this.audioGrid.DataSource = this.fAudioSource;
      this.Handler.DataPropertyName = "Handler";
      this.Handler.DataSource = Enum.GetValues( typeof( AudioHandlerEnum ) );
      // The grid is bound to the BindingSource, and the BindingSource to fATL, so later edits to
      // fATL become visible after ResetBindings.
      this.fAudioSource.DataSource = fATL;

      this.grammarGrid.AutoGenerateColumns = false;
      this.grammarGrid.DataSource = this.fGrammarSource;
      this.grammarType.DataSource = Enum.GetValues( typeof( GrammarTypeEnum ) );
      this.grammarMode.DataSource = Enum.GetValues( typeof( GrammarModeEnum ) );
      this.fGrammarSource.DataSource = fGTL;

      // Filling the lists before the update calls matters: updateAudioControls selects Rows[0]
      // whenever the presentation has audio, and that row exists only once fATL is filled.
      this.buildTransactionList();
      this.updateAudioControls( 0 );
      this.updateGrammarControls( 0 );

      fInitializing = false;
    }

    /// <summary>
    /// Selects the first row's Content cell (column 2) in each grid that has rows, so a row is
    /// current when the form opens.
    /// </summary>
    private void UIForm_Load( object sender, EventArgs e )
    {
      if ( 0 != this.fAudioPresentation.Audio.Count )
      {
        this.audioGrid.CurrentCell = this.audioGrid.Rows[ 0 ].Cells[ 2 ];
        this.audioGrid.CurrentCell.Selected = true;
      }

      if ( 0 != this.fAudioPresentation.Grammars.Count )
      {
        this.grammarGrid.CurrentCell = this.grammarGrid.Rows[ 0 ].Cells[ 2 ];
        this.grammarGrid.CurrentCell.Selected = true;
      }
    }

    /// <summary>
    /// Discards all wrappers and creates one per Audio and per Grammar of fAudioPresentation, in
    /// model order; the move handlers rely on this order matching the model collection.
    /// </summary>
    private void buildTransactionList()
    {
      this.fATL.Clear();
      this.fGTL.Clear();

      foreach ( Audio audio in this.fAudioPresentation.Audio )
      {
        this.fATL.Add( new AudioTransaction( audio ) );
      }

      foreach ( Grammar grammar in this.fAudioPresentation.Grammars )
      {
        this.fGTL.Add( new GrammarTransaction( grammar ) );
      }
    }

    /// <summary>
    /// Refreshes both grids from their lists and sets each Remove button from the model's counts.
    /// When audio exists, rowSelection must be a valid row index, because the chosen row gets the
    /// current cell and focus.
    /// </summary>
    private void updateAudioControls( int rowSelection )
    {
      // The grammar binding is reset here as well, so callers that switch presentations and only
      // call this method still refresh the grammar grid.
      this.fAudioSource.ResetBindings( false );
      this.fGrammarSource.ResetBindings( false );

      if ( 0 == this.fAudioPresentation.Audio.Count )
      {
        this.remove.Enabled = false;
      }
      else
      {
        this.remove.Enabled = true;
        this.audioGrid.CurrentCell = this.audioGrid.Rows[ rowSelection ].Cells[ 2 ];
        this.audioGrid.CurrentCell.Selected = true;
        this.audioGrid.Focus();
      }

      if ( 0 == this.fAudioPresentation.Grammars.Count )
      {
        this.removeGrammar.Enabled = false;
      }
      else
      {
        this.removeGrammar.Enabled = true;
      }

      // With one presentation or none left, Remove Language is disabled; for example, a UserInput
      // with just one language cannot lose it.
      if ( 1 >= this.fUserInput.PresentationBases.Count )
      {
        this.removeLanguage.Enabled = false;
      }
      else
      {
        this.removeLanguage.Enabled = true;
      }
    }

    /// <summary>
    /// Same pattern as updateAudioControls, but for the grammar grid only; rowSelection must be a
    /// valid row when grammars exist.
    /// </summary>
    private void updateGrammarControls( int rowSelection )
    {
      this.fGrammarSource.ResetBindings( false );

      if ( 0 == this.fAudioPresentation.Grammars.Count )
      {
        this.removeGrammar.Enabled = false;
      }
      else
      {
        this.removeGrammar.Enabled = true;
        this.grammarGrid.CurrentCell = this.grammarGrid.Rows[ rowSelection ].Cells[ 2 ];
        this.grammarGrid.CurrentCell.Selected = true;
        this.grammarGrid.Focus();
      }
    }

    /// <summary>
    /// Enables the move buttons from the current row; with no current cell the row counts as 0.
    /// With 3 rows, row 0 enables only Move Down, row 2 only Move Up, and row 1 enables both.
    /// </summary>
    private void audioGrid_SelectionChanged( object sender, EventArgs e )
    {
      int currentrow = 0;

      if ( null != this.audioGrid.CurrentCell )
      {
        currentrow = this.audioGrid.CurrentCell.RowIndex;
      }

      if ( 0 < currentrow )
      {
        this.moveUp.Enabled = true;
      }
      else
      {
        this.moveUp.Enabled = false;
      }

      if ( currentrow < this.fATL.Count - 1 )
      {
        this.moveDown.Enabled = true;
      }
      else
      {
        this.moveDown.Enabled = false;
      }
    }

    /// <summary>
    /// Writes the notes back once per edit; Modified is cleared after the commit so a later focus
    /// loss without typing starts no transaction.
    /// </summary>
    private void notes_LostFocus( object sender, EventArgs e )
    {
      if ( !this.notes.Modified )
      {
        return;
      }

      using ( Transaction transaction = this.fUserInput.Store.TransactionManager.BeginTransaction( "update presentation notes" ) )
      {
        this.fUserInput.Notes = this.notes.Text;
        transaction.Commit();
        notes.Modified = false;
      }
    }

    /// <summary>
    /// Each selection change commits the new enum value at once in its own undoable transaction.
    /// </summary>
    private void inputType_SelectedIndexChanged( object sender, EventArgs e )
    {
      if ( fInitializing )
      {
        return;
      }

      using ( Transaction transaction = this.fUserInput.Store.TransactionManager.BeginTransaction( "update userinput type" ) )
      {
        this.fUserInput.Type = (UserInputTypeEnum) inputType.SelectedItem;
        transaction.Commit();
      }
    }

    private void gobackStopsHere_SelectedIndexChanged( object sender, EventArgs e )
    {
      if ( fInitializing )
      {
        return;
      }

      using ( Transaction transaction = this.fUserInput.Store.TransactionManager.BeginTransaction( "update userinput goback" ) )
      {
        this.fUserInput.GobackStopsHere = (GobackStopsHereEnum) this.gobackStopsHere.SelectedItem;
        transaction.Commit();
      }
    }

    /// <summary>
    /// Same pattern as notes_LostFocus: commit only when the text changed, then clear Modified.
    /// </summary>
    private void properties_LostFocus( object sender, EventArgs e )
    {
      if ( !this.properties.Modified )
      {
        return;
      }

      using ( Transaction transaction = this.fUserInput.Store.TransactionManager.BeginTransaction( "update userinput properties" ) )
      {
        this.fUserInput.Properties = this.properties.Text;
        transaction.Commit();
        properties.Modified = false;
      }
    }

    /// <summary>
    /// Handles the two kinds of language entry. Per the inline comment, the last item opens the
    /// add-language dialog; any other item switches fAudioPresentation to that language. Both paths
    /// end by rebuilding the wrappers and refreshing the grids for the chosen presentation.
    /// </summary>
    private void language_SelectedIndexChanged( object sender, EventArgs e )
    {
      if ( fInitializing )
      {
        return;
      }

      if ( this.language.SelectedIndex == this.language.Items.Count - 1 ) // add languages
      {
        AddPresentationForm apf = new AddPresentationForm( fUserInput );
        apf.ShowDialog();

        if ( apf.DialogResult.Equals( DialogResult.OK ) )
        {
          // After a successful add, the language list is reloaded and the newest presentation
          // base, the last in the collection, is taken as the one to edit.
          AudioTransaction.GetLanguages( this.fUserInput, out this.fAudioPresentation );
          this.language.DataSource = AudioTransaction.GetLanguages( this.fUserInput, out this.fAudioPresentation );

          this.fAudioPresentation = fUserInput.PresentationBases[ fUserInput.PresentationBases.Count - 1 ] as AudioPresentation;
        }

        // Setting the selection back to a real language moves the combo off the add entry, whether
        // or not the dialog returned OK.
        this.language.SelectedItem = this.fAudioPresentation.Language;
      }
      else // switch selected language
      {
        // Linear search for the AudioPresentation whose Language equals the selected string; if
        // none matches, fAudioPresentation stays as it was.
        foreach ( PresentationBase presentationBase in fUserInput.PresentationBases )
        {
          if ( ( presentationBase is AudioPresentation ) && ( presentationBase.Language == (string) this.language.SelectedItem ) )
          {
            this.fAudioPresentation = presentationBase as AudioPresentation;
            break;
          }
        }
      }

      this.buildTransactionList();
      this.updateAudioControls( 0 );
      this.updateGrammarControls( 0 );
    }

    /// <summary>
    /// Appends a new wrapper for the current presentation and selects its row, index Count - 1, in
    /// the grid.
    /// </summary>
    private void add_Click( object sender, EventArgs e )
    {
      this.fATL.Add( new AudioTransaction( this.fAudioPresentation ) );
      this.updateAudioControls( fATL.Count - 1 );
    }

    /// <summary>
    /// Swaps the current row with the row above in fATL, then makes the same move in the model so
    /// both orders stay aligned. For example, with the current row at 2, the items at 1 and 2 are
    /// swapped and Audio.Move(2, 1) runs.
    /// </summary>
    private void moveUp_Click( object sender, EventArgs e )
    {
      if ( null == this.fAudioSource.Current )
      {
        return;
      }

      int currentrow = this.audioGrid.CurrentCell.RowIndex;

      if ( 1 <= currentrow ) // can we move up?
      {
        int newrow = currentrow - 1;

        AudioTransaction transaction = fATL[ newrow ];
        fATL[ newrow ] = this.fAudioSource.Current as AudioTransaction;
        fATL[ currentrow ] = transaction;

        this.ReorderModelAudio( currentrow, newrow );

        // The current cell follows the moved item to its new row, and both affected rows are
        // repainted to show the swapped values.
        this.audioGrid.CurrentCell = this.audioGrid.Rows[ newrow ].Cells[ 2 ];
        this.audioGrid.CurrentCell.Selected = true;

        this.audioGrid.InvalidateRow( currentrow );
        this.audioGrid.InvalidateRow( newrow );
      }
    }

    /// <summary>
    /// Mirror of moveUp_Click: swaps the current row with the row below, only when it is not the
    /// last row; at row 1 of 3 it swaps rows 1 and 2 and calls Audio.Move(1, 2).
    /// </summary>
    private void moveDown_Click( object sender, EventArgs e )
    {
      if ( null == this.fAudioSource.Current )
      {
        return;
      }

      int currentrow = this.audioGrid.CurrentCell.RowIndex;

      if ( currentrow < this.fATL.Count - 1 ) // can we move down?
      {
        int newrow = currentrow + 1;

        AudioTransaction transaction = this.fATL[ newrow ];
        this.fATL[ newrow ] = this.fAudioSource.Current as AudioTransaction;
        this.fATL[ currentrow ] = transaction;

        this.ReorderModelAudio( currentrow, newrow );

        this.audioGrid.CurrentCell = this.audioGrid.Rows[ newrow ].Cells[ 2 ];
        this.audioGrid.CurrentCell.Selected = true;

        this.audioGrid.InvalidateRow( currentrow );
        this.audioGrid.InvalidateRow( newrow );
      }
    }

    /// <summary>
    /// Moves one audio element within the presentation's ordered collection inside a single
    /// transaction, so each reorder is one undoable step.
    /// </summary>
    private void ReorderModelAudio( int oldindex, int newindex )
    {
      using ( Transaction transaction = this.fAudioPresentation.Store.TransactionManager.BeginTransaction( "reorder the UserInput audio" ) )
      {
        this.fAudioPresentation.Audio.Move( oldindex, newindex );
        transaction.Commit();
      }
    }

    /// <summary>
    /// Removes the current audio from the model first and then from fATL, keeping the two aligned;
    /// the selection goes back to row 0 afterwards.
    /// </summary>
    private void remove_Click( object sender, EventArgs e )
    {
      if ( null == this.fAudioSource.Current )
      {
        return;
      }

      AudioTransaction transaction = this.fAudioSource.Current as AudioTransaction;

      if ( null == transaction )
      {
        return;
      }

      transaction.RemoveFromModel( this.fAudioPresentation );
      this.fATL.Remove( transaction );

      this.updateAudioControls( 0 );
    }

    /// <summary>
    /// Appends a new grammar wrapper for the current presentation and selects its new last row.
    /// </summary>
    private void addGrammar_Click( object sender, EventArgs e )
    {
      this.fGTL.Add( new GrammarTransaction( this.fAudioPresentation ) );
      this.updateGrammarControls( fGTL.Count - 1 );
    }

    /// <summary>
    /// Grammar counterpart of remove_Click: removes from the model, then from fGTL, then reselects
    /// row 0.
    /// </summary>
    private void removeGrammar_Click( object sender, EventArgs e )
    {
      if ( null == this.fGrammarSource.Current )
      {
        return;
      }

      GrammarTransaction transaction = this.fGrammarSource.Current as GrammarTransaction;

      if ( null == transaction )
      {
        return;
      }

      transaction.RemoveFromModel( this.fAudioPresentation );
      this.fGTL.Remove( transaction );

      this.updateGrammarControls( 0 );
    }

    private void close_Click( object sender, EventArgs e )
    {
      Close();
    }

    /// <summary>
    /// Reacts only to clicks in column 4, the AB image column of the audio grid. It opens
    /// AudioBuilderForm for the current audio item and then repaints the row so changes made in
    /// that dialog show up.
    /// </summary>
    private void audioGrid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      int index = e.ColumnIndex;

      if ( fAudioBuilderColumn != index )
      {
        return;
      }

      if ( null == this.fAudioSource.Current )
      {
        return;
      }

      AudioTransaction transaction = this.fAudioSource.Current as AudioTransaction;

      if ( null == transaction )
      {
        return;
      }

      AudioBuilderForm absForm = new AudioBuilderForm( transaction.Audio );
      absForm.ShowDialog();

      this.audioGrid.InvalidateRow( e.RowIndex );
    }

    /// <summary>
    /// Chooses the image for column 3, the Edit column: an icon for the Custom, ItemList and
    /// ItemListBySpelling types, which can be edited, and an empty image for the rest. A RowIndex
    /// of -1 is the header row, which has no wrapper in fGTL.
    /// </summary>
    private void grammarGrid_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e )
    {
      int index = e.ColumnIndex;
      int rowindex = e.RowIndex;

      if ( ( fGrammarEditorColumn == index ) && ( 0 <= rowindex ) )
      {
        GrammarTransaction transaction = this.fGTL[ rowindex ];

        if ( transaction.Type.Equals( GrammarTypeEnum.Custom )
          || transaction.Type.Equals( GrammarTypeEnum.ItemList )
          || transaction.Type.Equals( GrammarTypeEnum.ItemListBySpelling ) )
        {
          e.Value = Resources.ModelExplorerToolWindowBitmaps;
        }
        else
        {
          e.Value = Resources.empty;
        }

        e.FormattingApplied = true;
      }
    }

    /// <summary>
    /// The grid reuses its combo editing control between cells, so the handler is detached before
    /// it is attached; otherwise each new edit would add another subscription. Text box editors are
    /// skipped.
    /// </summary>
    private void grammarGrid_EditingControlShowing( object sender, DataGridViewEditingControlShowingEventArgs e )
    {
      ComboBox cb = e.Control as ComboBox;

      if ( cb != null )
      {
        cb.SelectedIndexChanged -= new EventHandler( grammarGrid_SelectedIndexChanged );
        cb.SelectedIndexChanged += new EventHandler( grammarGrid_SelectedIndexChanged );
      }
    }

    /// <summary>
    /// Writes a combo choice straight to the wrapper instead of waiting for the cell to commit:
    /// column 0 sets Type and column 1 sets Mode. The row is then repainted so the Edit icon
    /// reflects the new type.
    /// </summary>
    private void grammarGrid_SelectedIndexChanged( object sender, EventArgs e )
    {
      GrammarTransaction transaction = this.fGrammarSource.Current as GrammarTransaction;

      if ( null != transaction )
      {
        int index = this.grammarGrid.CurrentCell.ColumnIndex;
        ComboBox cb = (ComboBox) sender;

        if ( null != cb.SelectedItem )
        {
          if ( 0 == index )
          {
            transaction.Type = (GrammarTypeEnum) cb.SelectedItem;
          }
          else if ( 1 == index )
          {
            transaction.Mode = (GrammarModeEnum) cb.SelectedItem;
          }

          this.grammarGrid.InvalidateRow( this.grammarGrid.CurrentCell.RowIndex );
        }
      }
    }

    /// <summary>
    /// For editable grammar types, finds the project of the active document through DTE, then
    /// creates the grammar file and opens it in FileViewer, but only when Input is non-empty.
    /// InvalidOperationException is reported in a message box; other exceptions are not caught
    /// here.
    /// </summary>
    private void grammarGrid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      int index = e.ColumnIndex;

      if ( fGrammarEditorColumn != index )
      {
        return;
      }

      if ( null == this.fGrammarSource.Current )
      {
        return;
      }

      GrammarTransaction transaction = this.fGrammarSource.Current as GrammarTransaction;

      if ( null == transaction )
      {
        return;
      }

      if ( transaction.Type.Equals( GrammarTypeEnum.Custom )
        || transaction.Type.Equals( GrammarTypeEnum.ItemList )
        || transaction.Type.Equals( GrammarTypeEnum.ItemListBySpelling ) )
      {
        try
        {
          // find the project from dte
          DTE dte = transaction.Grammar.Store.GetService( typeof( DTE ) ) as DTE;

          if ( null == dte )
          {
            throw new InvalidOperationException( "Failed to retrieve DTE." );
          }

          Project project = dte.ActiveDocument.ProjectItem.ContainingProject;

          if ( null == project )
          {
            throw new InvalidOperationException( "Failed to retrieve project." );
          }

          // setup the grammars directory
          if ( 0 < transaction.Input.Length )
          {
            string model = "";
            // Takes the model name from the active .tml file; for example, "C:\Work\Main.tml"
            // yields "Main". When there is no match, the name stays empty.
            Match match = Regex.Match( dte.ActiveDocument.FullName, @"[\\/]([^\\/]+)\.tml$" );

            if ( match.Success )
            {
              model = match.Groups[ 1 ].Value;
            }

            // Builds <project folder>\Grammars\<language>\<model>. For example, project
            // C:\Work\App\App.csproj, language en-US and model Main give
            // C:\Work\App\Grammars\en-US\Main; the Replace switches backslashes to the platform's
            // separator.
            string grammars = String.Format( @"{0}\Grammars\{1}\{2}".Replace( '\\', Path.DirectorySeparatorChar ),
              Path.GetDirectoryName( project.FullName ), transaction.Grammar.AudioPresentation.Language, model );

            if ( !Directory.Exists( grammars ) )
            {
              Directory.CreateDirectory( grammars );
            }

            // Checked again after creation, so a directory that still does not exist is reported
            // through the catch below.
            if ( !Directory.Exists( grammars ) )
            {
              throw new InvalidOperationException( "Failed to create directory: " + grammars );
            }

            // create the grammr content file
            string filename = Path.Combine( grammars, transaction.Input );

            // An existing file is never overwritten; only a missing file gets a stub. Custom
            // grammars get a GRXML stub, voice or DTMF by Mode, and list types get two
            // tab-delimited sample lines.
            if ( !File.Exists( filename ) )
            {
              if ( transaction.Type.Equals( GrammarTypeEnum.Custom ) )
              {
                if ( transaction.Mode.Equals( GrammarModeEnum.Voice ) )
                {
                  CreateVoiceGrammarStub( filename, transaction.Grammar.AudioPresentation.Language );
                }
                else
                {
                  CreateDTMFGrammarStub( filename );
                }
              }
              else
              {
                File.WriteAllText( filename, "Item one\tone\r\nItem Two\ttwo" );
              }

              // add the file to the project
              try
              {
                // Failing to add the file to the project is ignored, so the file is still opened
                // for editing.
                project.ProjectItems.AddFromFile( filename );
              }
              catch { }
            }

            // view/edit the file content
            string description = "GRXML Content";

            // The description tells the user which format the opened file expects: GRXML for
            // Custom, one tab-delimited item per line for the list types.
            if ( !transaction.Type.Equals( GrammarTypeEnum.Custom ) )
            {
              description = "One grammar item per line (use a tab delimiter if a different semantic value is needed \"San Jose<tab>SJC\")";
            }

            FileViewer fv = new FileViewer( filename, description );
            fv.ShowDialog();
          }
        }
        catch ( InvalidOperationException ioe )
        {
          MessageBox.Show( ioe.Message, "DTE Error", MessageBoxButtons.OK );
        }
      }
    }

    /// <summary>
    /// Asks for confirmation, then removes the whole current presentation in one transaction.
    /// GetLanguages then reloads the list and picks a new fAudioPresentation, and the grids are
    /// rebuilt from it.
    /// </summary>
    private void removeLanguage_Click( object sender, EventArgs e )
    {
      DialogResult result = MessageBox.Show(
        "Are you sure you want to delete '" + language.SelectedItem + "'?",
        "Delete Confirmation", MessageBoxButtons.YesNo );

      if ( result.Equals( DialogResult.Yes ) )
      {
        using ( Transaction transaction = this.fUserInput.Store.TransactionManager.BeginTransaction( "remove presentation" ) )
        {
          this.fUserInput.PresentationBases.Remove( this.fAudioPresentation );
          transaction.Commit();
        }

        this.language.DataSource = AudioTransaction.GetLanguages( this.fUserInput, out this.fAudioPresentation );
        language.SelectedItem = this.fAudioPresentation.Language;

        this.buildTransactionList();
        // updateAudioControls also resets the grammar binding, so the grammar grid shows the new
        // presentation as well.
        this.updateAudioControls( 0 );
      }
    }

    /// <summary>
    /// Column 1 is the Count column, where parse failures mean non-numeric text; other columns
    /// report the error context.
    /// </summary>
    private void audioGrid_DataError( object sender, DataGridViewDataErrorEventArgs e )
    {
      int index = e.ColumnIndex;

      if ( 1 == index ) // count column only accepts numbers
      {
        MessageBox.Show( "The count value must be a number" );
      }
      else
      {
        MessageBox.Show( "An error occured in the audio datagrid " + e.Context.ToString() );
      }
    }

    private void grammarGrid_DataError( object sender, DataGridViewDataErrorEventArgs e )
    {
      MessageBox.Show( "An error occured in the grammar datagrid " + e.Context.ToString() );
    }

    /// <summary>
    /// Writes a minimal voice SRGS grammar with yes/no items; the en-US in the xml:lang attribute
    /// is replaced by the presentation's language.
    /// </summary>
    private void CreateVoiceGrammarStub( string filename, string language )
    {
      string contents = "<?xml version= \"1.0\"?>\r\n" +
        "<grammar mode=\"voice\"\r\n" +
        "         root=\"main\"\r\n" +
        "         tag-format=\"semantics/1.0\"\r\n" +
        "         version=\"1.0\"\r\n" +
        "         xml:lang=\"en-US\"\r\n" +
        "         xmlns=\"http://www.w3.org/2001/06/grammar\">\r\n" +
        "\r\n" +
        "<rule id=\"main\" scope=\"public\">\r\n" +
        "  <one-of>\r\n" +
        "    <!-- basic \"yes\" response -->\r\n" +
        "    <item weight=\"0.5\">\r\n" +
        "      yes\r\n" +
        "      <tag>out = \"yes\";</tag>\r\n" +
        "    </item>\r\n" +
        "    <!-- basic \"no\" response -->\r\n" +
        "    <item weight=\"0.5\">\r\n" +
        "      no\r\n" +
        "      <tag>out = \"no\";</tag>\r\n" +
        "    </item>\r\n" +
        "  </one-of>\r\n" +
        "</rule>\r\n" +
        "</grammar>";

      File.WriteAllText( filename, contents.Replace( "en-US", language ) );
    }

    /// <summary>
    /// Writes a minimal DTMF SRGS grammar where key 1 maps to "yes" and key 2 to "no"; it has no
    /// language attribute.
    /// </summary>
    private void CreateDTMFGrammarStub( string filename )
    {
      string contents = "<?xml version= \"1.0\"?>\r\n" +
        "<grammar mode=\"dtmf\"\r\n" +
        "         root=\"main\"\r\n" +
        "         tag-format=\"semantics/1.0\"\r\n" +
        "         version=\"1.0\"\r\n" +
        "         xmlns=\"http://www.w3.org/2001/06/grammar\">\r\n" +
        "\r\n" +
        " <rule id=\"main\" scope=\"public\">\r\n" +
        "  <one-of>\r\n" +
        "   <!-- basic \"yes\" dtmf -->\r\n" +
        "   <item>\r\n" +
        "    1\r\n" +
        "    <tag>out.option = \"yes\";</tag>\r\n" +
        "   </item>\r\n" +
        "   <!-- basic \"no\" dtmf -->\r\n" +
        "   <item>\r\n" +
        "    2\r\n" +
        "    <tag>out.option = \"no\";</tag>\r\n" +
        "   </item>\r\n" +
        "  </one-of>\r\n" +
        " </rule>\r\n" +
        "</grammar>";

      File.WriteAllText( filename, contents );
    }

    /// <summary>
    /// Lists behind the two grids, one wrapper per model element, in the same order as
    /// fAudioPresentation.Audio and Grammars.
    /// </summary>
    private List<AudioTransaction> fATL = new List<AudioTransaction>();
    private List<GrammarTransaction> fGTL = new List<GrammarTransaction>();
    private BindingSource fAudioSource = new BindingSource();
    private BindingSource fGrammarSource = new BindingSource();

    private UserInput fUserInput;
    /// <summary>
    /// The presentation of the selected language; it is replaced on every language switch, add or
    /// removal.
    /// </summary>
    private AudioPresentation fAudioPresentation;
    /// <summary>
    /// Column indices of the AB and Edit image columns; they must match the column order set up in
    /// InitializeComponent.
    /// </summary>
    private const int fAudioBuilderColumn = 4;
    private const int fGrammarEditorColumn = 3;

    private bool fInitializing = true;
  }
}
