namespace Caldetix.Studio.Tml
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Caldetix.Studio.Tml.Properties;
	
	/// <summary>
	/// The form that we use to enter record properties.
	/// </summary>
	public class RecordForm : Form
	{
		private Button add;
		private Button remove;
		private Button close;
		private DataGridView audioGrid;
		private Button removeLanguage;
		private ComboBox language;
		private Label label2;
		private Label label3;
		private TextBox notes;
		private Button moveDown;
		private Button moveUp;
		private DataGridViewTextBoxColumn Content;
		private DataGridViewImageColumn Edit;
		private CheckBox beep;
		private Label label1;
		private Label label4;
		private TextBox maxSilence;
		private TextBox maxDuration;
		
		// the record to be passed for us to edit
		private Record fRecord;
		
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordForm));
			this.add = new Button();
			this.remove = new Button();
			this.close = new Button();
			this.audioGrid = new DataGridView();
			this.Content = new DataGridViewTextBoxColumn();
			this.Edit = new DataGridViewImageColumn();
			this.removeLanguage = new Button();
			this.language = new ComboBox();
			this.label2 = new Label();
			this.label3 = new Label();
			this.notes = new TextBox();
			this.moveDown = new Button();
			this.moveUp = new Button();
			this.beep = new CheckBox();
			this.label1 = new Label();
			this.label4 = new Label();
			this.maxSilence = new TextBox();
			this.maxDuration = new TextBox();
			((System.ComponentModel.ISupportInitialize)(this.audioGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// add
			// 
			this.add.Cursor = Cursors.Default;
			resources.ApplyResources(this.add, "add");
			this.add.Name = "add";
			this.add.UseVisualStyleBackColor = true;
			this.add.Click += new EventHandler(this.add_Click);
			// 
			// remove
			// 
			resources.ApplyResources(this.remove, "remove");
			this.remove.Name = "remove";
			this.remove.UseVisualStyleBackColor = true;
			this.remove.Click += new EventHandler(this.remove_Click);
			// 
			// close
			// 
			this.close.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.close, "close");
			this.close.Name = "close";
			this.close.UseVisualStyleBackColor = true;
			this.close.Click += new EventHandler(this.close_Click);
			// 
			// audioGrid
			// 
			this.audioGrid.AllowUserToAddRows = false;
			this.audioGrid.AllowUserToDeleteRows = false;
			this.audioGrid.AllowUserToResizeRows = false;
			this.audioGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.audioGrid.Columns.AddRange(new DataGridViewColumn[] {
				this.Content,
				this.Edit});
			resources.ApplyResources(this.audioGrid, "audioGrid");
			this.audioGrid.MultiSelect = false;
			this.audioGrid.Name = "audioGrid";
			this.audioGrid.RowHeadersVisible = false;
			this.audioGrid.SelectionChanged += new EventHandler(this.audioGrid_SelectionChanged);
			this.audioGrid.CellContentClick += new DataGridViewCellEventHandler(this.audioGrid_CellContentClick);
			// 
			// Content
			// 
			this.Content.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.Content.DataPropertyName = "Content";
			resources.ApplyResources(this.Content, "Content");
			this.Content.Name = "Content";
			// 
			// Edit
			// 
			resources.ApplyResources(this.Edit, "Edit");
			this.Edit.Image = global::Caldetix.Studio.Tml.Properties.Resources.ModelExplorerToolWindowBitmaps;
			this.Edit.Name = "Edit";
			this.Edit.ReadOnly = true;
			// 
			// removeLanguage
			// 
			resources.ApplyResources(this.removeLanguage, "removeLanguage");
			this.removeLanguage.Name = "removeLanguage";
			this.removeLanguage.UseVisualStyleBackColor = true;
			this.removeLanguage.Click += new EventHandler(this.removeLanguage_Click);
			// 
			// language
			// 
			this.language.FormattingEnabled = true;
			resources.ApplyResources(this.language, "language");
			this.language.Name = "language";
			this.language.SelectedIndexChanged += new EventHandler(this.language_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// notes
			// 
			this.notes.AcceptsReturn = true;
			resources.ApplyResources(this.notes, "notes");
			this.notes.Name = "notes";
			this.notes.LostFocus += new EventHandler(this.notes_LostFocus);
			// 
			// moveDown
			// 
			resources.ApplyResources(this.moveDown, "moveDown");
			this.moveDown.Name = "moveDown";
			this.moveDown.UseVisualStyleBackColor = true;
			this.moveDown.Click += new EventHandler(this.moveDown_Click);
			// 
			// moveUp
			// 
			resources.ApplyResources(this.moveUp, "moveUp");
			this.moveUp.Name = "moveUp";
			this.moveUp.UseVisualStyleBackColor = true;
			this.moveUp.Click += new EventHandler(this.moveUp_Click);
			// 
			// beep
			// 
			resources.ApplyResources(this.beep, "beep");
			this.beep.Name = "beep";
			this.beep.UseVisualStyleBackColor = true;
			this.beep.CheckedChanged += new EventHandler(this.beep_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// maxSilence
			// 
			resources.ApplyResources(this.maxSilence, "maxSilence");
			this.maxSilence.Name = "maxSilence";
			this.maxSilence.LostFocus += new EventHandler(this.maxSilence_LostFocus);
			// 
			// maxDuration
			// 
			resources.ApplyResources(this.maxDuration, "maxDuration");
			this.maxDuration.Name = "maxDuration";
			this.maxDuration.LostFocus += new EventHandler(this.maxDuration_LostFocus);
			// 
			// RecordForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.Controls.Add(this.maxDuration);
			this.Controls.Add(this.maxSilence);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.beep);
			this.Controls.Add(this.moveDown);
			this.Controls.Add(this.moveUp);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.notes);
			this.Controls.Add(this.removeLanguage);
			this.Controls.Add(this.language);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.audioGrid);
			this.Controls.Add(this.close);
			this.Controls.Add(this.remove);
			this.Controls.Add(this.add);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecordForm";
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

		// true while the constructor sets up the controls
		private bool fInitializing = true;
        
		/// <summary>
		/// RecordForm constructor
		/// </summary>
		public RecordForm(Record record)
		{
			InitializeComponent();
			fRecord = record;
				
			this.Text = fRecord.Name;
			
			this.maxSilence.Text = fRecord.MaxSilence.ToString();
			// Clearing Modified means the LostFocus handler commits only values the user typed.
			this.maxSilence.Modified = false;
			this.maxDuration.Text = fRecord.MaxDuration.ToString();
			this.maxDuration.Modified = false;
			// This raises CheckedChanged, which fInitializing keeps from writing back to the
			// model.
			this.beep.Checked = fRecord.Beep;
			
			this.notes.Text = fRecord.Notes;
			this.notes.Modified = false;

			// setup the language combo, and get the first audio presentation
			this.language.DataSource = AudioTransaction.GetLanguages(fRecord, out fAudioPresentation);
			
			// setup the grid to show the Audio and language choices
			this.audioGrid.AutoGenerateColumns = false;
			this.audioGrid.DataSource = fAudioSource;
			fAudioSource.DataSource = fATL;
			// The list is filled after binding. List<T> raises no change events, so the grid only
			// shows its contents after ResetBindings in updateAudioControls.
			buildTransactionList();
			// This is called only after the grid is bound, so that the rows it selects exist.
			updateAudioControls(0);

			// From here on, control events write to the model.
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
				// Rows can only be selected once the form is loaded; an empty presentation has no
				// row 0.
				this.audioGrid.CurrentCell = audioGrid.Rows[0].Cells[0];
				this.audioGrid.CurrentCell.Selected = true;
			}
		}

		/// <summary>
		/// Build or rebuild the Audio Transaction List from the AudioPresenation
		/// object. This list is a work in progress not yet committed to the model.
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
				// rowSelection must be a valid grid row: 0 after a remove, the last index after an
				// add.
				this.audioGrid.CurrentCell = this.audioGrid.Rows[rowSelection].Cells[0];
				this.audioGrid.CurrentCell.Selected = true;
				this.audioGrid.Focus();
			}

			// remove language setup
			if (1 >= fRecord.PresentationBases.Count)
			{
				this.removeLanguage.Enabled = false;
			}
			else
			{
				this.removeLanguage.Enabled = true;
			}
		}
		
		/// <summary>
		/// Close the form using the cancel button to imply that we
		/// don't want any of the changed committed.
		/// </summary>
		private void close_Click(object sender, EventArgs e)
		{
			// close is the CancelButton, so pressing Escape also comes through here. Values
			// already committed on LostFocus stay in the model.
			this.Close();
		}

		/// <summary>
		/// This is where we see if someone is clicking the edit cell of an
		/// audio item to bring up the audio builder form. So lets find
		/// that Audio!
		/// </summary>
		private void audioGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// we are only interested in clicks of column == 1
			int c = e.ColumnIndex;
			// Column 1 is the Edit image column; column 0 is Content.
			if (1 == c)
			{
				// make sure one is selected
				if (null == fAudioSource.Current) return;
				AudioTransaction at = fAudioSource.Current as AudioTransaction;
				if (null == at) return;
				
				// show it!
				AudioBuilderForm f = new AudioBuilderForm(at.Audio);
				f.ShowDialog();
				// The builder may have changed the audio, so the row is repainted.
				audioGrid.InvalidateRow(e.RowIndex);
			}
		}

		/// <summary>
		/// Remove the selected audio object from the bindingsource and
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
			// Removing from fATL as well keeps the grid rows lined up with the model.
			fATL.Remove(at);
			updateAudioControls(0);
		}
		
		/// <summary>
		///  Add a new audio object to the list currently being edited
		/// </summary>
		private void add_Click(object sender, EventArgs e)
		{
			fATL.Add(new AudioTransaction(fAudioPresentation));
			updateAudioControls(fATL.Count - 1);
		}

		/// <summary>
		/// When we change the language, see if it is add a new one and
		/// pop the dialog if it is.
		/// </summary>
		private void language_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Setting language.DataSource in the constructor raises this event; without this guard
			// the grid would be rebuilt and the model read before the form is set up.
			if (fInitializing) return;			// Initializing causes this to fire!
			
			// The last combo entry is treated as the "add new" choice, not as a language.
			if (language.SelectedIndex == language.Items.Count - 1)
			{
				// last one an add new, so show the form
				AddPresentationForm frm = new AddPresentationForm(fRecord);
				frm.ShowDialog();
				if (frm.DialogResult.Equals(DialogResult.OK))
				{
					// rebind the language and select the presentation just added
					AudioTransaction.GetLanguages(fRecord, out fAudioPresentation);
					language.DataSource = AudioTransaction.GetLanguages(fRecord, out fAudioPresentation);
					// After OK, the last entry in PresentationBases is taken to be the
					// presentation just added.
					fAudioPresentation = fRecord.PresentationBases[fRecord.PresentationBases.Count - 1] as AudioPresentation;
				}
				
				// either way, stay on the selected language
				language.SelectedItem = fAudioPresentation.Language;
			}
			else
			{
				// find the required presentation
				foreach(PresentationBase pb in fRecord.PresentationBases)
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
		/// Remove the selected language from the record. This will delete
		/// all record audio for the selected language as well.
		/// </summary>
		private void removeLanguage_Click(object sender, EventArgs e)
		{
			DialogResult r = MessageBox.Show("Are you sure you want to delete '" +
				language.SelectedItem + "'?", "Delete Confirmation", MessageBoxButtons.YesNo);
			if (r.Equals(DialogResult.Yes))
			{
				// If Remove throws, the transaction is disposed without Commit and the change is
				// rolled back.
				Transaction transaction = fRecord.Store.TransactionManager.BeginTransaction("remove presentation");
				try
				{
					fRecord.PresentationBases.Remove(fAudioPresentation);
					transaction.Commit();
				}
				finally
				{
					if (transaction != null)
					{
						transaction.Dispose();
					}
				}

				// Finish and clean up
				language.DataSource = AudioTransaction.GetLanguages(fRecord, out fAudioPresentation);
				language.SelectedItem = fAudioPresentation.Language;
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
			
			Transaction transaction = fRecord.Store.TransactionManager.BeginTransaction("update presentation notes");
			try
			{
				fRecord.Notes = notes.Text;
				transaction.Commit();
				notes.Modified = false;
			}
			finally
			{
				if (transaction != null)
				{
					transaction.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Enable and disable the move up and move down buttons based on
		/// the row of the current cell.
		/// </summary>
		private void audioGrid_SelectionChanged(object sender, EventArgs e)
		{
			// handle the up and down enabling here
			int row = 0;
			
			// have to have a selected cell or the count method fails
			if (audioGrid.CurrentCell != null)
			{
				row = audioGrid.CurrentCell.RowIndex;
			}
			
			if (row > 0)
			{
				moveUp.Enabled = true;
			}
			else
			{
				moveUp.Enabled = false;
			}
			
			// With zero or one row, row is 0 and Count - 1 is at most 0, so both move buttons end
			// up disabled.
			if (row < fATL.Count - 1)
			{
				moveDown.Enabled = true;
			}
			else
			{
				moveDown.Enabled = false;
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
			int newRowIndex = oldRowIndex - 1;
			
			// now swap the rows and update the models
			AudioTransaction tempAudio = fATL[newRowIndex];
			// Current is the row at oldRowIndex, so this swaps the two neighbouring entries in the
			// list before the model is reordered to match.
			fATL[newRowIndex] = fAudioSource.Current as AudioTransaction;
			fATL[oldRowIndex] = tempAudio;
			
			// update model order
			ReorderModelAudio(oldRowIndex, newRowIndex);
			
			// reset the currentcell
			this.audioGrid.CurrentCell = this.audioGrid.Rows[newRowIndex].Cells[0];
			this.audioGrid.CurrentCell.Selected = true;
			
			// invalidate the two rows
			this.audioGrid.InvalidateRow(oldRowIndex);
			this.audioGrid.InvalidateRow(newRowIndex);
		}

		private void moveDown_Click(object sender, EventArgs e)
		{
			// make sure one is selected
			if (null == fAudioSource.Current) return;
			
			// get the index of the selected item
			int oldRowIndex = this.audioGrid.CurrentCell.RowIndex;
			
			// make sure we aren't already on bottom
			if (oldRowIndex >= fATL.Count - 1) return;
			int newRowIndex = oldRowIndex + 1;
			
			// now swap the rows and update the models
			AudioTransaction tempAudio = fATL[newRowIndex];
			// Current is the row at oldRowIndex, so this swaps the two neighbouring entries in the
			// list before the model is reordered to match.
			fATL[newRowIndex] = fAudioSource.Current as AudioTransaction;
			fATL[oldRowIndex] = tempAudio;
			
			// code the model order change
			ReorderModelAudio(oldRowIndex, newRowIndex);
			
			// reset the currentcell
			this.audioGrid.CurrentCell = this.audioGrid.Rows[newRowIndex].Cells[0];
			this.audioGrid.CurrentCell.Selected = true;
			
			// invalidate the two rows
			this.audioGrid.InvalidateRow(oldRowIndex);
			this.audioGrid.InvalidateRow(newRowIndex);
		}

		/// <summary>
		/// Commit the changes to the Presentation.Audio order
		/// </summary>
		/// <param name="oldindex"></param>
		/// <param name="newindex"></param>
		private void ReorderModelAudio(int oldindex, int newindex)
		{
			using (Transaction t = fAudioPresentation.Store.TransactionManager.BeginTransaction(
				"reorder the Presentation audio"))
			{
				// The indices come from fATL, so this relies on fATL holding the transactions in
				// the same order as fAudioPresentation.Audio.
				fAudioPresentation.Audio.Move(oldindex, newindex);
				t.Commit();
			}
		}

		/// <summary>
		/// Record.MaxSilence validation
		/// </summary>
		private void maxSilence_LostFocus(object sender, EventArgs e)
		{
			// only do something if the modified flag is set
			if (!maxSilence.Modified) return;

			try
			{
				Transaction transaction = fRecord.Store.TransactionManager.BeginTransaction("update record MaxSilence");
				try
				{
					// The value must fit a short (-32768 to 32767). Empty, non-numeric or
					// overflowing text throws and is caught by the general handler below.
					fRecord.MaxSilence = Convert.ToInt16(maxSilence.Text);
					transaction.Commit();
					maxSilence.Modified = false;
				}
				finally
				{
					if (transaction != null)
					{
						transaction.Dispose();
					}
				}
			}
			catch ( ArgumentOutOfRangeException ex)
			{
				// if it was a validation error, put up a useful message
				MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
				// The box is reset to the value held by the model, so it never shows a value that
				// was not committed.
				maxSilence.Text = fRecord.MaxSilence.ToString();
			}
			catch
			{
				MessageBox.Show("Invalid Value: " + maxSilence.Text, "Validation Error", MessageBoxButtons.OK);
				// The box is reset to the value held by the model, so it never shows a value that
				// was not committed.
				maxSilence.Text = fRecord.MaxSilence.ToString();
			}
		}

		/// <summary>
		/// Record.MaxDuration validation
		/// </summary>
		private void maxDuration_LostFocus(object sender, EventArgs e)
		{
			// only do something if the modified flag is set
			if (!maxDuration.Modified) return;

			try
			{
				Transaction transaction = fRecord.Store.TransactionManager.BeginTransaction("update record MaxDuration");
				try
				{
					// The value must fit a short (-32768 to 32767). Empty, non-numeric or
					// overflowing text throws and is caught by the general handler below.
					fRecord.MaxDuration = Convert.ToInt16(maxDuration.Text);
					transaction.Commit();
					maxDuration.Modified = false;
				}
				finally
				{
					if (transaction != null)
					{
						transaction.Dispose();
					}
				}
			}
			catch ( ArgumentOutOfRangeException ex)
			{
				// if it was a validation error, put up a useful message
				MessageBox.Show(ex.ParamName, "Validation Error", MessageBoxButtons.OK);
				maxDuration.Text = fRecord.MaxDuration.ToString();
			}
			catch
			{
				MessageBox.Show("Invalid Value: " + maxDuration.Text, "Validation Error", MessageBoxButtons.OK);
				maxDuration.Text = fRecord.MaxDuration.ToString();
			}
		}

		private void beep_CheckedChanged(object sender, EventArgs e)
		{
			// initing causes this to run through the creation, so fix it.
			if (fInitializing) return;		
			
			Transaction transaction = fRecord.Store.TransactionManager.BeginTransaction("update beep checkbox");
			try
			{
				// Each toggle is committed to the model at once in its own transaction.
				fRecord.Beep = beep.Checked;
				transaction.Commit();
			}
			finally
			{
				if (transaction != null)
				{
					transaction.Dispose();
				}
			}
		}
	}
}
