// Stand-in for the Visual Studio shell: the running document table (the open documents, by file name and cookie,
// with their doc data and locks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudio.StandIn
{
	/// <summary>The running document table.</summary>
	public sealed class RunningDocumentTable : IVsRunningDocumentTable, IVsRunningDocumentTable4
	{
		private sealed class Entry
		{
			public string Moniker;
			public IVsHierarchy Hierarchy;
			public uint ItemId;
			public object DocData;
			public uint ReadLocks;
			public uint EditLocks;
		}

		private readonly Dictionary<uint, Entry> entries = new Dictionary<uint, Entry>();
		private uint nextCookie = 1;

		/// <summary>
		/// Monikers match here only as full file paths compared by ordinal. Visual Studio's table
		/// also holds monikers that are not file paths, which GetFullPath here may reject with an
		/// exception.
		/// </summary>
		private static bool SameFile(string a, string b)
		{
			return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.Ordinal);
		}

		private uint Find(string moniker)
		{
			foreach (KeyValuePair<uint, Entry> entry in entries)
			{
				if (SameFile(entry.Value.Moniker, moniker))
				{
					return entry.Key;
				}
			}
			return 0;
		}

		private static void Lock(Entry entry, uint lockType)
		{
			if ((lockType & (uint)_VSRDTFLAGS.RDT_EditLock) != 0)
			{
				entry.EditLocks++;
			}
			if ((lockType & (uint)_VSRDTFLAGS.RDT_ReadLock) != 0)
			{
				entry.ReadLocks++;
			}
		}

		public int RegisterAndLockDocument(uint grfRDTLockType, string pszMkDocument, IVsHierarchy pHier, uint itemid, IntPtr punkDocData, out uint pdwCookie)
		{
			pdwCookie = nextCookie++;
			Entry entry = new Entry { Moniker = pszMkDocument, Hierarchy = pHier, ItemId = itemid, DocData = Marshal.GetObjectForIUnknown(punkDocData) };
			Lock(entry, grfRDTLockType);
			entries[pdwCookie] = entry;
			IVsPersistDocData persist = entry.DocData as IVsPersistDocData;
			if (persist != null)
			{
				persist.OnRegisterDocData(pdwCookie, pHier, itemid);
			}
			return VSConstants.S_OK;
		}

		/// <summary>Releases a lock; a document with no lock left leaves the table.</summary>
		public int UnlockDocument(uint grfRDTLockType, uint dwCookie)
		{
			Entry entry;
			if (!entries.TryGetValue(dwCookie, out entry))
			{
				return VSConstants.E_INVALIDARG;
			}
			if ((grfRDTLockType & (uint)_VSRDTFLAGS.RDT_EditLock) != 0 && entry.EditLocks > 0)
			{
				entry.EditLocks--;
			}
			if ((grfRDTLockType & (uint)_VSRDTFLAGS.RDT_ReadLock) != 0 && entry.ReadLocks > 0)
			{
				entry.ReadLocks--;
			}
			if (entry.EditLocks == 0 && entry.ReadLocks == 0)
			{
				entries.Remove(dwCookie);
			}
			return VSConstants.S_OK;
		}

		public int FindAndLockDocument(uint dwRDTLockType, string pszMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData, out uint pdwCookie)
		{
			ppHier = null;
			pitemid = VSConstants.VSITEMID_NIL;
			ppunkDocData = IntPtr.Zero;
			pdwCookie = Find(pszMkDocument);
			Entry entry;
			if (pdwCookie == 0 || !entries.TryGetValue(pdwCookie, out entry))
			{
				return VSConstants.S_FALSE;
			}
			Lock(entry, dwRDTLockType);
			ppHier = entry.Hierarchy;
			pitemid = entry.ItemId;
			ppunkDocData = Marshal.GetIUnknownForObject(entry.DocData);
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Only the cookie is checked here. Visual Studio also raises OnAfterSave to the table's
		/// event sinks, which this stub never has, since AdviseRunningDocTableEvents throws.
		/// </summary>
		public int NotifyOnAfterSave(uint dwCookie)
		{
			return entries.ContainsKey(dwCookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
		}

		/// <summary>Saves a document (docCookie) through its IVsPersistDocData.</summary>
		public int SaveDocuments(uint grfSaveOpts, IVsHierarchy pHier, uint itemid, uint docCookie)
		{
			// grfSaveOpts, pHier and itemid are ignored: the one document is saved with
			// VSSAVE_Save whether dirty or not, where Visual Studio follows the save options, such
			// as saving only dirty documents or prompting.
			Entry entry;
			if (!entries.TryGetValue(docCookie, out entry))
			{
				return VSConstants.E_INVALIDARG;
			}
			IVsPersistDocData persist = entry.DocData as IVsPersistDocData;
			if (persist == null)
			{
				return VSConstants.E_NOINTERFACE;
			}
			string newName;
			int canceled;
			int hr = persist.SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out newName, out canceled);
			if (ErrorHandler.Succeeded(hr) && canceled != 0)
			{
				return VSConstants.OLE_E_PROMPTSAVECANCELLED;
			}
			return hr;
		}

		public bool IsMonikerValid(string moniker)
		{
			return Find(moniker) != 0;
		}

		public uint GetDocumentCookie(string moniker)
		{
			return Find(moniker);
		}

		public void GetDocumentHierarchyItem(uint cookie, out IVsHierarchy hierarchy, out uint itemID)
		{
			Entry entry = entries[cookie];
			hierarchy = entry.Hierarchy;
			itemID = entry.ItemId;
		}

		public bool IsDocumentDirty(uint cookie)
		{
			IVsPersistDocData persist = entries[cookie].DocData as IVsPersistDocData;
			int dirty;
			return persist != null && ErrorHandler.Succeeded(persist.IsDocDataDirty(out dirty)) && dirty != 0;
		}

		#region IVsRunningDocumentTable (members nothing calls)
		/// <summary>
		/// Locking by cookie, document info, renaming, table events and the other members below
		/// throw NotSupportedException here, unlike Visual Studio's table, which carries them out.
		/// </summary>
		int IVsRunningDocumentTable.LockDocument(uint grfRDTLockType, uint dwCookie) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.GetDocumentInfo(uint docCookie, out uint pgrfRDTFlags, out uint pdwReadLocks, out uint pdwEditLocks, out string pbstrMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.RenameDocument(string pszMkDocumentOld, string pszMkDocumentNew, IntPtr pHier, uint itemidNew) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.AdviseRunningDocTableEvents(IVsRunningDocTableEvents pSink, out uint pdwCookie) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.UnadviseRunningDocTableEvents(uint dwCookie) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.NotifyDocumentChanged(uint dwCookie, uint grfDocChanged) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.GetRunningDocumentsEnum(out IEnumRunningDocuments ppenum) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.NotifyOnBeforeSave(uint dwCookie) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.RegisterDocumentLockHolder(uint grfRDLH, uint dwCookie, IVsDocumentLockHolder pLockHolder, out uint pdwLHCookie) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.UnregisterDocumentLockHolder(uint dwLHCookie) { throw new NotSupportedException(); }
		int IVsRunningDocumentTable.ModifyDocumentFlags(uint docCookie, uint grfFlags, int fSet) { throw new NotSupportedException(); }
		#endregion
		#region IVsRunningDocumentTable4 (members nothing calls)
		bool IVsRunningDocumentTable4.IsCookieValid(uint cookie) { throw new NotSupportedException(); }
		string IVsRunningDocumentTable4.GetDocumentMoniker(uint cookie) { throw new NotSupportedException(); }
		object IVsRunningDocumentTable4.GetDocumentData(uint cookie) { throw new NotSupportedException(); }
		uint IVsRunningDocumentTable4.GetDocumentReadLockCount(uint cookie) { throw new NotSupportedException(); }
		uint IVsRunningDocumentTable4.GetDocumentEditLockCount(uint cookie) { throw new NotSupportedException(); }
		uint IVsRunningDocumentTable4.GetRelatedSaveTreeItems(uint cookie, uint grfSave, uint celt, VSSAVETREEITEM[] rgSaveTreeItems) { throw new NotSupportedException(); }
		void IVsRunningDocumentTable4.NotifyDocumentChangedEx(uint cookie, uint attributes) { throw new NotSupportedException(); }
		bool IVsRunningDocumentTable4.IsDocumentReadOnly(uint cookie) { throw new NotSupportedException(); }
		void IVsRunningDocumentTable4.UpdateDirtyState(uint cookie) { throw new NotSupportedException(); }
		void IVsRunningDocumentTable4.UpdateReadOnlyState(uint cookie) { throw new NotSupportedException(); }
		uint IVsRunningDocumentTable4.GetDocumentFlags(uint cookie) { throw new NotSupportedException(); }
		Guid IVsRunningDocumentTable4.GetDocumentProjectGuid(uint cookie) { throw new NotSupportedException(); }
		#endregion
		#region IVsRunningDocumentTable3 (members nothing calls)
		uint IVsRunningDocumentTable3.GetRelatedSaveTreeItems(uint cookie, uint grfSave, uint celt, VSSAVETREEITEM[] rgSaveTreeItems) { throw new NotSupportedException(); }
		void IVsRunningDocumentTable3.NotifyDocumentChangedEx(uint cookie, uint attributes) { throw new NotSupportedException(); }
		bool IVsRunningDocumentTable3.IsDocumentReadOnly(uint cookie) { throw new NotSupportedException(); }
		void IVsRunningDocumentTable3.UpdateDirtyState(uint cookie) { throw new NotSupportedException(); }
		void IVsRunningDocumentTable3.UpdateReadOnlyState(uint cookie) { throw new NotSupportedException(); }
		#endregion
	}
}
