// Stand-in for the Visual Studio shell: window frames (a document's or a tool window's pane in the main window),
// selection monitoring with command UI contexts, and editor registration.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudio.StandIn
{
	/// <summary>A frame of the main window holding a document view or a tool window.</summary>
	public sealed class WindowFrame : IVsWindowFrame
	{
		private readonly VisualStudioShell shell;

		internal WindowFrame(VisualStudioShell shell, ModelingWindowPane pane, object docData, string moniker, string caption, Guid cmdUIContext, bool isDocument)
		{
			this.shell = shell;
			Pane = pane;
			DocData = docData;
			Moniker = moniker;
			Caption = caption;
			CommandUIContext = cmdUIContext;
			IsDocument = isDocument;
		}

		public ModelingWindowPane Pane { get; private set; }
		public object DocData { get; private set; }
		public string Moniker { get; private set; }
		public string Caption { get; private set; }
		public Guid CommandUIContext { get; private set; }
		public bool IsDocument { get; private set; }
		public bool IsShown { get; private set; }

		public int Show()
		{
			IsShown = true;
			shell.ActivateFrame(this);
			return VSConstants.S_OK;
		}

		public int ShowNoActivate()
		{
			IsShown = true;
			shell.ShowFrame(this);
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Only the document view and doc data property ids answer here. Any other id gives
		/// E_NOTIMPL with null, where a Visual Studio frame also answers ids such as its caption.
		/// DocData gives E_FAIL when the frame holds none, as the tool window frames made by
		/// CreateToolWindow do.
		/// </summary>
		public int GetProperty(int propid, out object pvar)
		{
			switch ((__VSFPROPID)propid)
			{
				case __VSFPROPID.VSFPROPID_DocView:
					pvar = Pane;
					return VSConstants.S_OK;
				case __VSFPROPID.VSFPROPID_DocData:
					pvar = DocData;
					return DocData != null ? VSConstants.S_OK : VSConstants.E_FAIL;
			}
			pvar = null;
			return VSConstants.E_NOTIMPL;
		}

		#region IVsWindowFrame (members nothing calls)
		/// <summary>
		/// Hiding, closing, visibility, positions and the other members below throw
		/// NotSupportedException in this stub, unlike Visual Studio, where they act on the frame.
		/// </summary>
		int IVsWindowFrame.Hide() { throw new NotSupportedException(); }
		int IVsWindowFrame.IsVisible() { throw new NotSupportedException(); }
		int IVsWindowFrame.CloseFrame(uint grfSaveOptions) { throw new NotSupportedException(); }
		int IVsWindowFrame.SetProperty(int propid, object var) { throw new NotSupportedException(); }
		int IVsWindowFrame.SetFramePos(VSSETFRAMEPOS dwSFP, ref Guid rguidRelativeTo, int x, int y, int cx, int cy) { throw new NotSupportedException(); }
		int IVsWindowFrame.GetFramePos(VSSETFRAMEPOS[] pdwSFP, out Guid pguidRelativeTo, out int px, out int py, out int pcx, out int pcy) { throw new NotSupportedException(); }
		int IVsWindowFrame.GetGuidProperty(int propid, out Guid pguid) { throw new NotSupportedException(); }
		int IVsWindowFrame.SetGuidProperty(int propid, ref Guid rguid) { throw new NotSupportedException(); }
		int IVsWindowFrame.QueryViewInterface(ref Guid riid, out IntPtr ppv) { throw new NotSupportedException(); }
		int IVsWindowFrame.IsOnScreen(out int pfOnScreen) { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>
	/// Selection monitoring: the active document frame and window frame, command UI contexts (the design-mode context
	/// is active; a document's editor context while it is the active document) and the sinks told of changes.
	/// </summary>
	public sealed class MonitorSelection : IVsMonitorSelection
	{
		private readonly List<Guid> contexts = new List<Guid>();
		private readonly HashSet<uint> activeContexts = new HashSet<uint>();
		private readonly Dictionary<uint, IVsSelectionEvents> sinks = new Dictionary<uint, IVsSelectionEvents>();
		private readonly Dictionary<uint, object> elements = new Dictionary<uint, object>();
		private uint nextSinkCookie = 1;

		public MonitorSelection()
		{
			Guid designMode = VSConstants.UICONTEXT_DesignMode;
			uint cookie;
			GetCmdUIContextCookie(ref designMode, out cookie);
			SetCmdUIContext(cookie, 1);
		}

		public int GetCmdUIContextCookie(ref Guid rguidCmdUI, out uint pdwCmdUICookie)
		{
			int index = contexts.IndexOf(rguidCmdUI);
			if (index < 0)
			{
				contexts.Add(rguidCmdUI);
				index = contexts.Count - 1;
			}
			pdwCmdUICookie = (uint)index + 1;
			return VSConstants.S_OK;
		}

		public int IsCmdUIContextActive(uint dwCmdUICookie, out int pfActive)
		{
			pfActive = activeContexts.Contains(dwCmdUICookie) ? 1 : 0;
			return VSConstants.S_OK;
		}

		public int SetCmdUIContext(uint dwCmdUICookie, int fActive)
		{
			bool changed = fActive != 0 ? activeContexts.Add(dwCmdUICookie) : activeContexts.Remove(dwCmdUICookie);
			if (changed)
			{
				foreach (IVsSelectionEvents sink in new List<IVsSelectionEvents>(sinks.Values))
				{
					sink.OnCmdUIContextChanged(dwCmdUICookie, fActive);
				}
			}
			return VSConstants.S_OK;
		}

		/// <summary>Sets the command UI context of a GUID active or not.</summary>
		public void SetCmdUIContext(Guid context, bool active)
		{
			uint cookie;
			GetCmdUIContextCookie(ref context, out cookie);
			SetCmdUIContext(cookie, active ? 1 : 0);
		}

		public int GetCurrentElementValue(uint elementid, out object pvarValue)
		{
			return elements.TryGetValue(elementid, out pvarValue) ? VSConstants.S_OK : VSConstants.E_FAIL;
		}

		/// <summary>Sets an element (document frame, window frame) and tells the sinks.</summary>
		public void SetElementValue(VSConstants.VSSELELEMID element, object value)
		{
			object old;
			elements.TryGetValue((uint)element, out old);
			if (object.Equals(old, value))
			{
				return;
			}
			if (value == null)
			{
				elements.Remove((uint)element);
			}
			else
			{
				elements[(uint)element] = value;
			}
			foreach (IVsSelectionEvents sink in new List<IVsSelectionEvents>(sinks.Values))
			{
				sink.OnElementValueChanged((uint)element, old, value);
			}
		}

		public int AdviseSelectionEvents(IVsSelectionEvents pSink, out uint pdwCookie)
		{
			pdwCookie = nextSinkCookie++;
			sinks[pdwCookie] = pSink;
			return VSConstants.S_OK;
		}

		public int UnadviseSelectionEvents(uint dwCookie)
		{
			sinks.Remove(dwCookie);
			return VSConstants.S_OK;
		}

		#region IVsMonitorSelection (members nothing calls)
		/// <summary>
		/// GetCurrentSelection throws in this stub, while Visual Studio returns the current
		/// hierarchy, item and selection container.
		/// </summary>
		int IVsMonitorSelection.GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS, out IntPtr ppSC) { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>The editor factories registered by packages, by editor GUID.</summary>
	public sealed class RegisterEditors : IVsRegisterEditors
	{
		private readonly Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>> editors = new Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>>();
		private uint nextCookie = 1;

		public int RegisterEditor(ref Guid rguidEditor, IVsEditorFactory pVsPF, out uint pdwCookie)
		{
			pdwCookie = nextCookie++;
			editors[pdwCookie] = new KeyValuePair<Guid, IVsEditorFactory>(rguidEditor, pVsPF);
			return VSConstants.S_OK;
		}

		public int UnregisterEditor(uint dwCookie)
		{
			return editors.Remove(dwCookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
		}

		/// <summary>The factory registered under an editor GUID, or null.</summary>
		public IVsEditorFactory Find(Guid editor)
		{
			foreach (KeyValuePair<Guid, IVsEditorFactory> entry in editors.Values)
			{
				if (entry.Key == editor)
				{
					return entry.Value;
				}
			}
			return null;
		}

		/// <summary>The GUIDs of the registered editors.</summary>
		public IEnumerable<Guid> EditorGuids
		{
			get
			{
				foreach (KeyValuePair<Guid, IVsEditorFactory> entry in editors.Values)
				{
					yield return entry.Key;
				}
			}
		}
	}
}
