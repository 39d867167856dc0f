// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// DocData (a document's data, loaded and saved by the shell through IVsPersistDocData) and DocumentSavedEventArgs.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>
	/// The data of an open document: the shell loads it (LoadDocData), registers it in the running document table
	/// (OnRegisterDocData), saves it (SaveDocData) and closes it.
	/// </summary>
	public abstract class DocData : MarshalByRefObject, IVsPersistDocData, IServiceProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly Guid editorFactoryId;
		private string fileName;
		private Encoding encoding = new UTF8Encoding(false);
		private IVsHierarchy hierarchy;
		private uint itemId = VSConstants.VSITEMID_NIL;
		private uint cookie;
		private bool backupObsolete;
		private readonly List<string> suspendedFileNames = new List<string>();
		private bool disposed;

		protected DocData(IServiceProvider serviceProvider, Guid editorFactoryId)
		{
			if (serviceProvider == null)
			{
				throw new ArgumentNullException("serviceProvider");
			}
			this.serviceProvider = serviceProvider;
			this.editorFactoryId = editorFactoryId;
		}

		/// <summary>Raised after the document was saved (DocumentSavedEventArgs).</summary>
		public event EventHandler DocumentSaved;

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
			set { encoding = value; }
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
		public virtual bool IsDirty { get; protected set; }

		/// <summary>True when the shell's backup copy of the document is out of date.</summary>
		public bool BackupObsolete
		{
			get { return backupObsolete; }
		}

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

		protected virtual void OnDocumentSaved(EventArgs e)
		{
			EventHandler handler = DocumentSaved;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>Saves a document subordinate to this one (e.g. its diagram file).</summary>
		protected virtual void SaveSubordinateFile(DocData subordinateDocument, string fileName)
		{
		}

		/// <summary>Marks the backup copy of the document out of date.</summary>
		public virtual void MarkDocumentChangedForBackup()
		{
			backupObsolete = true;
		}

		/// <summary>Stops reporting changes to the file (while the document writes it itself).</summary>
		protected void SuspendFileChangeNotification(string fileName)
		{
			suspendedFileNames.Add(fileName);
		}

		protected void ResumeFileChangeNotification(string fileName)
		{
			suspendedFileNames.Remove(fileName);
		}

		/// <summary>True while changes to the file are not reported.</summary>
		public bool IsFileChangeNotificationSuspended(string fileName)
		{
			return suspendedFileNames.Contains(fileName);
		}

		public virtual object GetService(Type serviceType)
		{
			return serviceProvider.GetService(serviceType);
		}

		#region IVsPersistDocData
		public int GetGuidEditorType(out Guid pClassID)
		{
			pClassID = editorFactoryId;
			return VSConstants.S_OK;
		}

		public int IsDocDataDirty(out int pfDirty)
		{
			pfDirty = IsDirty ? 1 : 0;
			return VSConstants.S_OK;
		}

		public int SetUntitledDocPath(string pszDocDataPath)
		{
			fileName = pszDocDataPath;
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
			backupObsolete = false;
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

		public int RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
		{
			hierarchy = pHierNew;
			itemId = itemidNew;
			fileName = pszMkDocumentNew;
			return VSConstants.S_OK;
		}

		public int IsDocDataReloadable(out int pfReloadable)
		{
			pfReloadable = 1;
			return VSConstants.S_OK;
		}

		public int ReloadDocData(uint grfFlags)
		{
			Load(fileName, true);
			IsDirty = false;
			OnDocumentLoaded(EventArgs.Empty);
			return VSConstants.S_OK;
		}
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
