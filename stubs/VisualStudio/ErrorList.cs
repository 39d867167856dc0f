// Stand-in for the Visual Studio shell: the error list (an IVsTaskList gathering the items of its task providers).
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudio.StandIn
{
	/// <summary>An entry shown in the error list.</summary>
	public sealed class ErrorListEntry
	{
		public __VSERRORCATEGORY Category { get; internal set; }
		public string Text { get; internal set; }
		public string Document { get; internal set; }
		/// <summary>Zero-based line.</summary>
		public int Line { get; internal set; }
		public int Column { get; internal set; }

		public override string ToString()
		{
			string kind = Category == __VSERRORCATEGORY.EC_ERROR ? "error" : Category == __VSERRORCATEGORY.EC_WARNING ? "warning" : "message";
			string place = string.IsNullOrEmpty(Document) ? string.Empty : Document + "(" + (Line + 1) + "," + (Column + 1) + "): ";
			return place + kind + ": " + Text;
		}
	}

	/// <summary>The error list: the items of the registered task providers, read again when a provider refreshes.</summary>
	public sealed class ErrorList : IVsTaskList
	{
		private readonly Dictionary<uint, IVsTaskProvider> providers = new Dictionary<uint, IVsTaskProvider>();
		private readonly Dictionary<uint, List<ErrorListEntry>> entries = new Dictionary<uint, List<ErrorListEntry>>();
		private uint nextCookie = 1;

		/// <summary>Raised after the entries changed.</summary>
		public event EventHandler Changed;

		/// <summary>Every entry, in the order of the providers' registration.</summary>
		public IList<ErrorListEntry> Entries
		{
			get
			{
				List<ErrorListEntry> all = new List<ErrorListEntry>();
				List<uint> cookies = new List<uint>(entries.Keys);
				cookies.Sort();
				foreach (uint cookie in cookies)
				{
					all.AddRange(entries[cookie]);
				}
				return all;
			}
		}

		public int RegisterTaskProvider(IVsTaskProvider pProvider, out uint pdwProviderCookie)
		{
			pdwProviderCookie = nextCookie++;
			providers[pdwProviderCookie] = pProvider;
			entries[pdwProviderCookie] = new List<ErrorListEntry>();
			return VSConstants.S_OK;
		}

		public int UnregisterTaskProvider(uint dwProviderCookie)
		{
			providers.Remove(dwProviderCookie);
			entries.Remove(dwProviderCookie);
			OnChanged();
			return VSConstants.S_OK;
		}

		public int RefreshTasks(uint dwProviderCookie)
		{
			IVsTaskProvider provider;
			if (!providers.TryGetValue(dwProviderCookie, out provider))
			{
				return VSConstants.E_INVALIDARG;
			}
			List<ErrorListEntry> list = new List<ErrorListEntry>();
			IVsEnumTaskItems items;
			ErrorHandler.ThrowOnFailure(provider.EnumTaskItems(out items));
			IVsTaskItem[] one = new IVsTaskItem[1];
			uint[] fetched = new uint[1];
			while (items.Next(1, one, fetched) == VSConstants.S_OK && fetched[0] == 1)
			{
				IVsTaskItem item = one[0];
				ErrorListEntry entry = new ErrorListEntry();
				string text, document;
				int line, column;
				item.get_Text(out text);
				item.Document(out document);
				item.Line(out line);
				item.Column(out column);
				entry.Text = text;
				entry.Document = document;
				entry.Line = line;
				entry.Column = column;
				uint category;
				IVsErrorItem errorItem = item as IVsErrorItem;
				entry.Category = errorItem != null && ErrorHandler.Succeeded(errorItem.GetCategory(out category)) ? (__VSERRORCATEGORY)category : __VSERRORCATEGORY.EC_MESSAGE;
				list.Add(entry);
			}
			entries[dwProviderCookie] = list;
			OnChanged();
			return VSConstants.S_OK;
		}

		private void OnChanged()
		{
			EventHandler handler = Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#region IVsTaskList (members nothing calls)
		/// <summary>
		/// These members throw NotSupportedException, unlike in the shell's error list, which
		/// implements them; here the entries are filled only by RefreshTasks and read only through
		/// Entries.
		/// </summary>
		int IVsTaskList.EnumTaskItems(out IVsEnumTaskItems ppenum) { throw new NotSupportedException(); }
		int IVsTaskList.AutoFilter(VSTASKCATEGORY cat) { throw new NotSupportedException(); }
		int IVsTaskList.UpdateProviderInfo(uint dwProviderCookie) { throw new NotSupportedException(); }
		int IVsTaskList.SetSilentOutputMode(int fSilent) { throw new NotSupportedException(); }
		int IVsTaskList.DumpOutput(uint dwReserved, VSTASKCATEGORY cat, global::Microsoft.VisualStudio.OLE.Interop.IStream pstmOutput, out int pfOutputWritten) { throw new NotSupportedException(); }
		int IVsTaskList.RegisterCustomCategory(ref Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat) { throw new NotSupportedException(); }
		int IVsTaskList.UnregisterCustomCategory(VSTASKCATEGORY catAssigned) { throw new NotSupportedException(); }
		int IVsTaskList.AutoFilter2(ref Guid guidCustomView) { throw new NotSupportedException(); }
		#endregion
	}
}
