namespace Caldetix.Studio.Tml
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Caldetix.Studio.Tml.Properties;
	
	/// <summary>
	/// The form that we use to enter the audio of a presentation, per language.
	/// </summary>
	public class AudioForm : Form
	{
		private Button add;
		private Button remove;
		private Button close;
		private DataGridView audioGrid;
		private Button removeLanguage;
		private ComboBox language;
		private Label languageLabel;
		private Label notesLabel;
		private TextBox notes;
		private Button moveDown;
		private Button moveUp;
		private DataGridViewComboBoxColumn Handler;
		private DataGridViewTextBoxColumn Count;
		private DataGridViewTextBoxColumn Content;
		private DataGridViewCheckBoxColumn Mark;
		private DataGridViewImageColumn AB;
		
		// the presentation to be passed for us to edit
		private Presentation fPresentation;
		
		/// <summary>
		/// Dispose method
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Create and lay out the controls of the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.add = new Button();
			this.remove = new Button();
			this.close = new Button();
			this.audioGrid = new DataGridView();
			this.Handler = new DataGridViewComboBoxColumn();
			this.Count = new DataGridViewTextBoxColumn();
			this.Content = new DataGridViewTextBoxColumn();
			this.Mark = new DataGridViewCheckBoxColumn();
			this.AB = new DataGridViewImageColumn();
			this.removeLanguage = new Button();
			this.language = new ComboBox();
			this.languageLabel = new Label();
			this.notesLabel = new Label();
			this.notes = new TextBox();
			this.moveDown = new Button();
			this.moveUp = new Button();
			((System.ComponentModel.ISupportInitialize)(this.audioGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// languageLabel
			// 
			this.languageLabel.Location = new System.Drawing.Point(12, 15);
			this.languageLabel.Name = "languageLabel";
			this.languageLabel.Size = new System.Drawing.Size(95, 20);
			this.languageLabel.Text = "Language:";
			// 
			// language
			// 
			this.language.DropDownStyle = ComboBoxStyle.DropDownList;
			this.language.FormattingEnabled = true;
			this.language.Location = new System.Drawing.Point(110, 12);
			this.language.Name = "language";
			this.language.Size = new System.Drawing.Size(190, 23);
			this.language.TabIndex = 0;
			this.language.SelectedIndexChanged += new EventHandler(this.language_SelectedIndexChanged);
			// 
			// removeLanguage
			// 
			this.removeLanguage.Location = new System.Drawing.Point(310, 11);
			this.removeLanguage.Name = "removeLanguage";
			this.removeLanguage.Size = new System.Drawing.Size(130, 25);
			this.removeLanguage.TabIndex = 1;
			this.removeLanguage.Text = "Remove Language";
			this.removeLanguage.UseVisualStyleBackColor = true;
			this.removeLanguage.Click += new EventHandler(this.removeLanguage_Click);
			// 
			// audioGrid
			// 
			this.audioGrid.AllowUserToAddRows = false;
			this.audioGrid.AllowUserToDeleteRows = false;
			this.audioGrid.AllowUserToResizeRows = false;
			this.audioGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.audioGrid.Columns.AddRange(new DataGridViewColumn[] {
				this.Handler,
				this.Count,
				this.Content,
				this.Mark,
				this.AB});
			this.audioGrid.Location = new System.Drawing.Point(12, 46);
			this.audioGrid.MultiSelect = false;
			this.audioGrid.Name = "audioGrid";
			this.audioGrid.RowHeadersVisible = false;
			this.audioGrid.Size = new System.Drawing.Size(540, 180);
			this.audioGrid.TabIndex = 2;
			this.audioGrid.DataError += new DataGridViewDataErrorEventHandler(this.audioGrid_DataError);
			this.audioGrid.SelectionChanged += new EventHandler(this.audioGrid_SelectionChanged);
			this.audioGrid.CellContentClick += new DataGridViewCellEventHandler(this.audioGrid_CellContentClick);
			// 
			// Handler
			// 
			this.Handler.DataPropertyName = "Handler";
			this.Handler.HeaderText = "Handler";
			this.Handler.Name = "Handler";
			this.Handler.Width = 100;
			// 
			// Count
			// 
			this.Count.DataPropertyName = "Count";
			this.Count.HeaderText = "Count";
			this.Count.Name = "Count";
			this.Count.Width = 50;
			// 
			// Content
			// 
			this.Content.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.Content.DataPropertyName = "Content";
			this.Content.HeaderText = "Content";
			this.Content.Name = "Content";
			this.Content.Width = 295;
			// 
			// Mark
			// 
			this.Mark.DataPropertyName = "Mark";
			this.Mark.HeaderText = "Mark";
			this.Mark.Name = "Mark";
			this.Mark.Width = 45;
			// 
			// AB
			// 
			this.AB.HeaderText = "Build";
			this.AB.Image = global::Caldetix.Studio.Tml.Properties.Resources.ModelExplorerToolWindowBitmaps;
			this.AB.Name = "AB";
			this.AB.ReadOnly = true;
			this.AB.Resizable = DataGridViewTriState.False;
			this.AB.Width = 45;
			// 
			// add
			// 
			this.add.Location = new System.Drawing.Point(560, 46);
			this.add.Name = "add";
			this.add.Size = new System.Drawing.Size(80, 25);
			this.add.TabIndex = 3;
			this.add.Text = "Add";
			this.add.UseVisualStyleBackColor = true;
			this.add.Click += new EventHandler(this.add_Click);
			// 
			// remove
			// 
			this.remove.Location = new System.Drawing.Point(560, 76);
			this.remove.Name = "remove";
			this.remove.Size = new System.Drawing.Size(80, 25);
			this.remove.TabIndex = 4;
			this.remove.Text = "Remove";
			this.remove.UseVisualStyleBackColor = true;
			this.remove.Click += new EventHandler(this.remove_Click);
			// 
			// moveUp
			// 
			this.moveUp.Location = new System.Drawing.Point(560, 106);
			this.moveUp.Name = "moveUp";
			this.moveUp.Size = new System.Drawing.Size(80, 25);
			this.moveUp.TabIndex = 5;
			this.moveUp.Text = "Move Up";
			this.moveUp.UseVisualStyleBackColor = true;
			this.moveUp.Click += new EventHandler(this.moveUp_Click);
			// 
			// moveDown
			// 
			this.moveDown.Location = new System.Drawing.Point(560, 136);
			this.moveDown.Name = "moveDown";
			this.moveDown.Size = new System.Drawing.Size(80, 25);
			this.moveDown.TabIndex = 6;
			this.moveDown.Text = "Move Down";
			this.moveDown.UseVisualStyleBackColor = true;
			this.moveDown.Click += new EventHandler(this.moveDown_Click);
			// 
			// notesLabel
			// 
			this.notesLabel.Location = new System.Drawing.Point(12, 236);
			this.notesLabel.Name = "notesLabel";
			this.notesLabel.Size = new System.Drawing.Size(95, 20);
			this.notesLabel.Text = "Notes:";
			// 
			// notes
			// 
			this.notes.AcceptsReturn = true;
			this.notes.Location = new System.Drawing.Point(12, 256);
			this.notes.Multiline = true;
			this.notes.Name = "notes";
			this.notes.Size = new System.Drawing.Size(540, 60);
			this.notes.TabIndex = 7;
			this.notes.LostFocus += new EventHandler(this.notes_LostFocus);
			// 
			// close
			// 
			this.close.DialogResult = DialogResult.Cancel;
			this.close.Location = new System.Drawing.Point(560, 291);
			this.close.Name = "close";
			this.close.Size = new System.Drawing.Size(80, 25);
			this.close.TabIndex = 8;
			this.close.Text = "Close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new EventHandler(this.close_Click);
			// 
			// AudioForm
			// 
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.ClientSize = new System.Drawing.Size(652, 328);
			this.Controls.Add(this.moveDown);
			this.Controls.Add(this.moveUp);
			this.Controls.Add(this.notesLabel);
			this.Controls.Add(this.notes);
			this.Controls.Add(this.removeLanguage);
			this.Controls.Add(this.language);
			this.Controls.Add(this.languageLabel);
			this.Controls.Add(this.audioGrid);
			this.Controls.Add(this.close);
			this.Controls.Add(this.remove);
			this.Controls.Add(this.add);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AudioForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Presentation";
			this.Load += new EventHandler(this.AudioForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.audioGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components = null;

		// the grid binding source and the list of audio transactions it shows
		private BindingSource fAudioSource = new BindingSource();
		private List<AudioTransaction> fATL = new List<AudioTransaction>();

		// the presentation for the currently selected language
		private AudioPresentation fAudioPresentation = null;

		// the audio builder column of the grid
		private const int fAudioBuilderColumn = 4;

		// true while the constructor sets up the controls
		private bool fInitializing = true;
        
		/// <summary>
		/// AudioForm constructor
		/// </summary>
		public AudioForm(Presentation presentation)
		{
			InitializeComponent();
			fPresentation = presentation;
				
			this.Text = fPresentation.Name;
			
			this.notes.Text = fPresentation.Notes;
			// Loading the model's text must not count as a user edit, or the first lost focus
			// would commit it.
			this.notes.Modified = false;

			// setup the language combo, and get the first audio presentation
			this.language.DataSource = AudioTransaction.GetLanguages(fPresentation, out fAudioPresentation);
			this.language.SelectedItem = fAudioPresentation.Language;
			
			// setup the grid to show the Audio
			this.audioGrid.AutoGenerateColumns = false;
			this.audioGrid.DataSource = fAudioSource;
			this.Handler.DataSource = Enum.GetValues(typeof(AudioHandlerEnum));
			fAudioSource.DataSource = fATL;
			// The list must be filled before updateAudioControls resets bindings and selects a row
			// in it.
			buildTransactionList();
			updateAudioControls(0);

			fInitializing = false;
		}

		/// <summary>
		/// After the form has become visible, we can go ahead and focus the
		/// audio grid.
		/// </summary>
		private void AudioForm_Load(object sender, EventArgs e)
		{
			// if there are any rows in the grid, and focus the first row
			if (0 != fAudioPresentation.Audio.Count)
			{
				this.audioGrid.CurrentCell = audioGrid.Rows[0].Cells[2];
				this.audioGrid.CurrentCell.Selected = true;
			}
		}

		/// <summary>
		/// Build or rebuild the Audio Transaction List from the AudioPresenation
		/// object.
		/// </summary>
		private void buildTransactionList()
		{
			fATL.Clear();
			foreach(Audio a in this.fAudioPresentation.Audio)
			{
				fATL.Add(new AudioTransaction(a));
			}
		}
		
		/// <summary>
		/// Enable and disable remove and navigation buttons based on the state
		/// of the tranactions list.
		/// </summary>
		private void updateAudioControls(int rowSelection)
		{
			// update the presentations grid
			fAudioSource.ResetBindings(false);

			// add and remove setup
			if (0 == fAudioPresentation.Audio.Count)
			{
				 this.remove.Enabled = false;
			}
			else
			{
				this.remove.Enabled = true;
				// rowSelection must be a valid row index whenever the model holds audio.
				this.audioGrid.CurrentCell = this.audioGrid.Rows[rowSelection].Cells[2];
				this.audioGrid.CurrentCell.Selected = true;
				this.audioGrid.Focus();
			}

			// remove language setup
			if (1 >= fPresentation.PresentationBases.Count)
			{
				this.removeLanguage.Enabled = false;
			}
			else
			{
				this.removeLanguage.Enabled = true;
			}
		}
		
		private void close_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// A click in the audio builder column brings up the audio builder form
		/// for the audio of that row.
		/// </summary>
		private void audioGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (fAudioBuilderColumn != e.ColumnIndex) return;

			// make sure one is selected
			if (null == fAudioSource.Current) return;
			AudioTransaction at = fAudioSource.Current as AudioTransaction;
			if (null == at) return;
				
			// show it!
			AudioBuilderForm f = new AudioBuilderForm(at.Audio);
			f.ShowDialog();
			// The builder dialog edits the audio in place, so the row is repainted afterwards.
			audioGrid.InvalidateRow(e.RowIndex);
		}

		/// <summary>
		/// Remove the selected audio object from the model and
		/// from the list of transactions.
		/// </summary>
		private void remove_Click(object sender, EventArgs e)
		{
			// make sure one is selected
			if (null == fAudioSource.Current) return;
			AudioTransaction at = fAudioSource.Current as AudioTransaction;
			if (null == at) return;

			// remove it
			at.RemoveFromModel(fAudioPresentation);
			fATL.Remove(at);
			// After removal, selection returns to the first row.
			updateAudioControls(0);
		}
		
		/// <summary>
		///  Add a new audio object to the presentation
		/// </summary>
		private void add_Click(object sender, EventArgs e)
		{
			fATL.Add(new AudioTransaction(fAudioPresentation));
			// The new transaction is appended to the list and selected as the last row.
			updateAudioControls(fATL.Count - 1);
		}

		/// <summary>
		/// When we change the language, see if it is add a new one and
		/// pop the dialog if it is.
		/// </summary>
		private void language_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (fInitializing) return;			// Initializing causes this to fire!
			
			// The last combo item is the entry for adding a new language, not a language itself.
			if (language.SelectedIndex == language.Items.Count - 1)
			{
				// last one an add new, so show the form
				AddPresentationForm frm = new AddPresentationForm(fPresentation);
				frm.ShowDialog();
				fInitializing = true;
				if (frm.DialogResult.Equals(DialogResult.OK))
				{
					// rebind the language and select the presentation just added
					language.DataSource = AudioTransaction.GetLanguages(fPresentation, out fAudioPresentation);
					// After a successful add, the newest presentation base is taken as the one
					// just added, replacing the one returned by GetLanguages.
					fAudioPresentation = fPresentation.PresentationBases[fPresentation.PresentationBases.Count - 1] as AudioPresentation;
				}
				
				// either way, stay on the selected language
				language.SelectedItem = fAudioPresentation.Language;
				fInitializing = false;
			}
			else
			{
				// find the required presentation
				foreach(PresentationBase pb in fPresentation.PresentationBases)
				{
					if (pb is AudioPresentation && pb.Language == (string)language.SelectedItem)
					{
						fAudioPresentation = pb as AudioPresentation;
						break;
					}
				}
			}

			buildTransactionList();
			updateAudioControls(0);
		}

		/// <summary>
		/// Remove the selected language from the presentation. This will delete
		/// all its audio as well.
		/// </summary>
		private void removeLanguage_Click(object sender, EventArgs e)
		{
			DialogResult r = MessageBox.Show("Are you sure you want to delete '" +
				language.SelectedItem + "'?", "Delete Confirmation", MessageBoxButtons.YesNo);
			if (r.Equals(DialogResult.Yes))
			{
				using (Transaction transaction = fPresentation.Store.TransactionManager.BeginTransaction("remove presentation"))
				{
					fPresentation.PresentationBases.Remove(fAudioPresentation);
					transaction.Commit();
				}

				// Finish and clean up
				fInitializing = true;
				// After the deletion, the first presentation returned by GetLanguages becomes the
				// current one.
				language.DataSource = AudioTransaction.GetLanguages(fPresentation, out fAudioPresentation);
				language.SelectedItem = fAudioPresentation.Language;
				fInitializing = false;
				buildTransactionList();
				updateAudioControls(0);
			}
		}

		/// <summary>
		/// When the notes change, we have to commit them to the model.
		/// </summary>
		private void notes_LostFocus(object sender, EventArgs e)
		{
			// only do something if the modified flag is set
			if (!notes.Modified) return;
			
			using (Transaction transaction = fPresentation.Store.TransactionManager.BeginTransaction("update presentation notes"))
			{
				fPresentation.Notes = notes.Text;
				transaction.Commit();
				// Clearing the flag stops later focus losses from opening more transactions for
				// the same text.
				notes.Modified = false;
			}
		}
		
		/// <summary>
		/// Enable and disable the move up and move down buttons based on
		/// the row of the current cell.
		/// </summary>
		private void audioGrid_SelectionChanged(object sender, EventArgs e)
		{
			int row = 0;
			
			// have to have a selected cell or the count method fails
			if (audioGrid.CurrentCell != null)
			{
				row = audioGrid.CurrentCell.RowIndex;
			}
			
			moveUp.Enabled = row > 0;
			// With an empty list this compares against -1, so Move Down stays disabled.
			moveDown.Enabled = row < fATL.Count - 1;
		}

		private void audioGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			if (1 == e.ColumnIndex) // count column only accepts numbers
			{
				MessageBox.Show("The count value must be a number");
			}
			else
			{
				MessageBox.Show("An error occured in the audio datagrid " + e.Context.ToString());
			}
		}

		private void moveUp_Click(object sender, EventArgs e)
		{
			// make sure one is selected
			if (null == fAudioSource.Current) return;
			
			// get the index of the selected item
			int oldRowIndex = this.audioGrid.CurrentCell.RowIndex;
			
			// make sure we aren't already on top
			if (oldRowIndex < 1) return;
			moveRow(oldRowIndex, oldRowIndex - 1);
		}

		private void moveDown_Click(object sender, EventArgs e)
		{
			// make sure one is selected
			if (null == fAudioSource.Current) return;
			
			// get the index of the selected item
			int oldRowIndex = this.audioGrid.CurrentCell.RowIndex;
			
			// make sure we aren't already on bottom
			if (oldRowIndex >= fATL.Count - 1) return;
			moveRow(oldRowIndex, oldRowIndex + 1);
		}

		/// <summary>
		/// Swap two rows and commit the new order to the Presentation.Audio
		/// </summary>
		private void moveRow(int oldRowIndex, int newRowIndex)
		{
			// Only adjacent indices are passed here, and for those Audio.Move gives the same order
			// as this swap in the list.
			AudioTransaction tempAudio = fATL[newRowIndex];
			fATL[newRowIndex] = fAudioSource.Current as AudioTransaction;
			fATL[oldRowIndex] = tempAudio;
			
			using (Transaction t = fAudioPresentation.Store.TransactionManager.BeginTransaction(
				"reorder the Presentation audio"))
			{
				fAudioPresentation.Audio.Move(oldRowIndex, newRowIndex);
				t.Commit();
			}
			
			// reset the currentcell
			this.audioGrid.CurrentCell = this.audioGrid.Rows[newRowIndex].Cells[2];
			this.audioGrid.CurrentCell.Selected = true;
			
			// invalidate the two rows
			this.audioGrid.InvalidateRow(oldRowIndex);
			this.audioGrid.InvalidateRow(newRowIndex);
		}
	}
}
