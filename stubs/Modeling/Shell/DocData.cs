// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// DocData (a document's data, loaded and saved by the shell through IVsPersistDocData) and DocumentSavedEventArgs.
using System;
using System.Text;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>
	/// The data of an open document: the shell loads it (LoadDocData), registers it in the running document table
	/// (OnRegisterDocData), saves it (SaveDocData) and closes it.
	/// </summary>
	public abstract class DocData : MarshalByRefObject, IVsPersistDocData, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private string fileName;
		private readonly Encoding encoding = new UTF8Encoding(false);
		private IVsHierarchy hierarchy;
		private uint itemId = VSConstants.VSITEMID_NIL;
		private uint cookie;
		private bool disposed;

		protected DocData(IServiceProvider serviceProvider, Guid editorFactoryId)
		{
			if (serviceProvider == null)
			{
				throw new ArgumentNullException("serviceProvider");
			}
			this.serviceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider
		{
			get { return serviceProvider; }
		}

		/// <summary>File name filters (for a Save As dialog).</summary>
		protected abstract string FormatList { get; }

		public string FileName
		{
			get { return fileName; }
		}

		public Encoding Encoding
		{
			get { return encoding; }
		}

		/// <summary>The project hierarchy holding the file, when the shell registered it with one.</summary>
		public IVsHierarchy Hierarchy
		{
			get { return hierarchy; }
		}

		public uint ItemId
		{
			get { return itemId; }
		}

		/// <summary>The running document table cookie.</summary>
		public uint Cookie
		{
			get { return cookie; }
		}

		/// <summary>True when the document changed since it was loaded or saved.</summary>
		protected bool IsDirty { get; set; }

		protected abstract void Load(string fileName, bool isReload);

		protected abstract void Save(string fileName);

		/// <summary>Whether a save may go ahead.</summary>
		protected virtual bool CanSave(bool allowUserInterface)
		{
			return true;
		}

		/// <summary>Called after Load has filled the document.</summary>
		protected virtual void OnDocumentLoaded(EventArgs e)
		{
		}

		/// <summary>Called after the document was saved (DocumentSavedEventArgs).</summary>
		protected virtual void OnDocumentSaved(EventArgs e)
		{
		}

		/// <summary>Saves a document subordinate to this one (e.g. its diagram file).</summary>
		protected virtual void SaveSubordinateFile(DocData subordinateDocument, string fileName)
		{
		}

		/// <summary>Marks the backup copy of the document out of date (the stand-in shell keeps no backups).</summary>
		public virtual void MarkDocumentChangedForBackup()
		{
		}

		/// <summary>Stops reporting changes to the file while the document writes it (the stand-in shell watches no files).</summary>
		protected void SuspendFileChangeNotification(string fileName)
		{
		}

		protected void ResumeFileChangeNotification(string fileName)
		{
		}

		#region IVsPersistDocData
		public int IsDocDataDirty(out int pfDirty)
		{
			pfDirty = IsDirty ? 1 : 0;
			return VSConstants.S_OK;
		}

		/// <summary>Loads the document from the file.</summary>
		public int LoadDocData(string pszMkDocument)
		{
			fileName = pszMkDocument;
			Load(pszMkDocument, false);
			IsDirty = false;
			OnDocumentLoaded(EventArgs.Empty);
			return VSConstants.S_OK;
		}

		/// <summary>Saves the document to its file, if CanSave allows it.</summary>
		public int SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
		{
			pbstrMkDocumentNew = fileName;
			pfSaveCanceled = 0;
			if (!CanSave(true))
			{
				pfSaveCanceled = 1;
				return VSConstants.S_OK;
			}
			Save(fileName);
			IsDirty = false;
			OnDocumentSaved(new DocumentSavedEventArgs(fileName, fileName));
			return VSConstants.S_OK;
		}

		public int Close()
		{
			Dispose();
			return VSConstants.S_OK;
		}

		public int OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
		{
			cookie = docCookie;
			hierarchy = pHierNew;
			itemId = itemidNew;
			return VSConstants.S_OK;
		}

		int IVsPersistDocData.GetGuidEditorType(out Guid pClassID) { throw new NotSupportedException(); }
		int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath) { throw new NotSupportedException(); }
		int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew) { throw new NotSupportedException(); }
		int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable) { throw new NotSupportedException(); }
		int IVsPersistDocData.ReloadDocData(uint grfFlags) { throw new NotSupportedException(); }
		#endregion

		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>The file names of a saved document (they differ after a Save As).</summary>
	public class DocumentSavedEventArgs : EventArgs
	{
		private readonly string oldFileName;
		private readonly string newFileName;

		public DocumentSavedEventArgs(string oldFileName, string newFileName)
		{
			this.oldFileName = oldFileName;
			this.newFileName = newFileName;
		}

		public string OldFileName
		{
			get { return oldFileName; }
		}

		public string NewFileName
		{
			get { return newFileName; }
		}
	}
}
