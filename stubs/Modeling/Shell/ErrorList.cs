// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// ErrorListItem, SerializationErrorListItem and the task provider that hands a document's items to the shell's
// error list (SVsErrorList, an IVsTaskList).
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;

// The shell stand-in lists its text template errors through the same task provider.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VisualStudio.StandIn")]

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>An entry of the error list: its text, category, file and position.</summary>
	public abstract class ErrorListItem : IVsTaskItem, IVsErrorItem
	{
		public abstract string Text { get; }
		/// <summary>Error, warning or message.</summary>
		public abstract __VSERRORCATEGORY ErrorCategory { get; }
		public virtual string Document { get { return string.Empty; } }
		/// <summary>Zero-based line.</summary>
		public virtual int Line { get { return 0; } }
		/// <summary>Zero-based column.</summary>
		public virtual int Column { get { return 0; } }

		#region IVsErrorItem
		int IVsErrorItem.GetHierarchy(out IVsHierarchy ppProject) { throw new NotSupportedException(); }

		int IVsErrorItem.GetCategory(out uint pCategory)
		{
			pCategory = (uint)ErrorCategory;
			return VSConstants.S_OK;
		}
		#endregion

		#region IVsTaskItem
		int IVsTaskItem.get_Text(out string pbstrName)
		{
			pbstrName = Text;
			return VSConstants.S_OK;
		}

		int IVsTaskItem.Document(out string pbstrMkDocument)
		{
			pbstrMkDocument = Document;
			return VSConstants.S_OK;
		}

		int IVsTaskItem.Line(out int piLine)
		{
			piLine = Line;
			return VSConstants.S_OK;
		}

		int IVsTaskItem.Column(out int piCol)
		{
			piCol = Column;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// In this stub, this member and every IVsTaskItem member below it throw
		/// NotSupportedException instead of returning an HRESULT. A task list that calls one of
		/// them, such as NavigateTo when an entry is opened, gets an exception. The same holds for
		/// GetHierarchy above and for the unused members of the provider and enumerator further
		/// down.
		/// </summary>
		int IVsTaskItem.Category(VSTASKCATEGORY[] pCat) { throw new NotSupportedException(); }
		int IVsTaskItem.CanDelete(out int pfCanDelete) { throw new NotSupportedException(); }
		int IVsTaskItem.get_Priority(VSTASKPRIORITY[] ptpPriority) { throw new NotSupportedException(); }
		int IVsTaskItem.put_Priority(VSTASKPRIORITY tpPriority) { throw new NotSupportedException(); }
		int IVsTaskItem.SubcategoryIndex(out int pIndex) { throw new NotSupportedException(); }
		int IVsTaskItem.ImageListIndex(out int pIndex) { throw new NotSupportedException(); }
		int IVsTaskItem.get_Checked(out int pfChecked) { throw new NotSupportedException(); }
		int IVsTaskItem.put_Checked(int fChecked) { throw new NotSupportedException(); }
		int IVsTaskItem.put_Text(string bstrName) { throw new NotSupportedException(); }
		int IVsTaskItem.IsReadOnly(VSTASKFIELD field, out int pfReadOnly) { throw new NotSupportedException(); }
		int IVsTaskItem.HasHelp(out int pfHasHelp) { throw new NotSupportedException(); }
		int IVsTaskItem.NavigateTo() { throw new NotSupportedException(); }
		int IVsTaskItem.NavigateToHelp() { throw new NotSupportedException(); }
		int IVsTaskItem.OnFilterTask(int fVisible) { throw new NotSupportedException(); }
		int IVsTaskItem.OnDeleteTask() { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>An error list entry for a message of loading or saving a file.</summary>
	public class SerializationErrorListItem : ErrorListItem
	{
		private readonly SerializationMessage serializationMessage;

		public SerializationErrorListItem(IServiceProvider serviceProvider, SerializationMessage serializationMessage)
		{
			if (serializationMessage == null)
			{
				throw new ArgumentNullException("serializationMessage");
			}
			this.serializationMessage = serializationMessage;
		}

		public override string Text
		{
			get { return serializationMessage.Message; }
		}

		public override __VSERRORCATEGORY ErrorCategory
		{
			get
			{
				switch (serializationMessage.Kind)
				{
					case SerializationMessageKind.Error:
						return __VSERRORCATEGORY.EC_ERROR;
					case SerializationMessageKind.Warning:
						return __VSERRORCATEGORY.EC_WARNING;
					default:
						return __VSERRORCATEGORY.EC_MESSAGE;
				}
			}
		}

		public override string Document
		{
			get { return serializationMessage.Location ?? string.Empty; }
		}

		public override int Line
		{
			get { return Math.Max(0, serializationMessage.Line - 1); }
		}

		public override int Column
		{
			get { return Math.Max(0, serializationMessage.Column - 1); }
		}
	}

	/// <summary>
	/// A set of error list items registered with the shell's error list as one task provider; the list is told to
	/// refresh after each change unless refreshing is suspended.
	/// </summary>
	internal sealed class ErrorListTaskProvider : IVsTaskProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly List<ErrorListItem> items = new List<ErrorListItem>();
		private IVsTaskList taskList;
		private uint cookie;
		private int suspendCount;
		private bool changed;

		public ErrorListTaskProvider(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		public void Add(ErrorListItem item)
		{
			items.Add(item);
			Changed();
		}

		public void Clear()
		{
			if (items.Count > 0)
			{
				items.Clear();
				Changed();
			}
		}

		public void SuspendRefresh()
		{
			suspendCount++;
		}

		public void ResumeRefresh()
		{
			if (suspendCount > 0 && --suspendCount == 0 && changed)
			{
				Refresh();
			}
		}

		private void Changed()
		{
			changed = true;
			if (suspendCount == 0)
			{
				Refresh();
			}
		}

		private void Refresh()
		{
			changed = false;
			if (taskList == null)
			{
				taskList = serviceProvider.GetService(typeof(SVsErrorList)) as IVsTaskList;
				if (taskList == null)
				{
					return;
				}
				ErrorHandler.ThrowOnFailure(taskList.RegisterTaskProvider(this, out cookie));
			}
			ErrorHandler.ThrowOnFailure(taskList.RefreshTasks(cookie));
		}

		public void Dispose()
		{
			items.Clear();
			if (taskList != null)
			{
				taskList.UnregisterTaskProvider(cookie);
				taskList = null;
			}
		}

		#region IVsTaskProvider
		public int EnumTaskItems(out IVsEnumTaskItems ppenum)
		{
			ppenum = new TaskItemEnumerator(items.ToArray());
			return VSConstants.S_OK;
		}

		int IVsTaskProvider.ImageList(out IntPtr phImageList) { throw new NotSupportedException(); }
		int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual) { throw new NotSupportedException(); }
		int IVsTaskProvider.ReRegistrationKey(out string pbstrKey) { throw new NotSupportedException(); }
		int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList) { throw new NotSupportedException(); }
		#endregion

		private sealed class TaskItemEnumerator : IVsEnumTaskItems
		{
			private readonly ErrorListItem[] items;
			private int position;

			public TaskItemEnumerator(ErrorListItem[] items)
			{
				this.items = items;
			}

			public int Next(uint celt, IVsTaskItem[] rgelt, uint[] pceltFetched)
			{
				uint fetched = 0;
				while (fetched < celt && position < items.Length)
				{
					rgelt[fetched++] = items[position++];
				}
				if (pceltFetched != null && pceltFetched.Length > 0)
				{
					pceltFetched[0] = fetched;
				}
				return fetched == celt ? VSConstants.S_OK : VSConstants.S_FALSE;
			}

			int IVsEnumTaskItems.Skip(uint celt) { throw new NotSupportedException(); }
			int IVsEnumTaskItems.Reset() { throw new NotSupportedException(); }
			int IVsEnumTaskItems.Clone(out IVsEnumTaskItems ppenum) { throw new NotSupportedException(); }
		}
	}
}
