// Stand-in for the Visual Studio shell: the UI shell (message boxes, tool window frames) and document opening
// (through the editor factory registered for the file's extension).
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudio.StandIn
{
	/// <summary>Answers a message box: the text, buttons, default button and icon; returns the IDOK/IDYES... result.</summary>
	public delegate int MessageBoxHandler(string title, string text, OLEMSGBUTTON buttons, OLEMSGDEFBUTTON defaultButton, OLEMSGICON icon);

	/// <summary>The UI shell: message boxes (through MessageBoxHandler, a real message box by default) and tool windows.</summary>
	public sealed class UIShell : IVsUIShell
	{
		private readonly VisualStudioShell shell;

		internal UIShell(VisualStudioShell shell)
		{
			this.shell = shell;
		}

		/// <summary>
		/// The component role, class id, help file, help context and system alert flag are ignored.
		/// The answer comes from the shell's MessageBoxHandler, and an empty or null title becomes
		/// the application name.
		/// </summary>
		public int ShowMessageBox(uint dwCompRole, ref Guid rclsidComp, string pszTitle, string pszText, string pszHelpFile, uint dwHelpContextID, OLEMSGBUTTON msgbtn, OLEMSGDEFBUTTON msgdefbtn, OLEMSGICON msgicon, int fSysAlert, out int pnResult)
		{
			pnResult = shell.MessageBoxHandler(string.IsNullOrEmpty(pszTitle) ? VisualStudioShell.AppName : pszTitle, pszText, msgbtn, msgdefbtn, msgicon);
			return VSConstants.S_OK;
		}

		/// <summary>Shows a message box on screen.</summary>
		public static int ShowOnScreen(string title, string text, OLEMSGBUTTON buttons, OLEMSGDEFBUTTON defaultButton, OLEMSGICON icon)
		{
			MessageBoxButtons b;
			switch (buttons)
			{
				case OLEMSGBUTTON.OLEMSGBUTTON_OKCANCEL: b = MessageBoxButtons.OKCancel; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_ABORTRETRYIGNORE: b = MessageBoxButtons.AbortRetryIgnore; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_YESNOCANCEL: b = MessageBoxButtons.YesNoCancel; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_YESNO: b = MessageBoxButtons.YesNo; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_RETRYCANCEL: b = MessageBoxButtons.RetryCancel; break;
				default: b = MessageBoxButtons.OK; break;
			}
			MessageBoxIcon i;
			switch (icon)
			{
				case OLEMSGICON.OLEMSGICON_CRITICAL: i = MessageBoxIcon.Error; break;
				case OLEMSGICON.OLEMSGICON_QUERY: i = MessageBoxIcon.Question; break;
				case OLEMSGICON.OLEMSGICON_WARNING: i = MessageBoxIcon.Warning; break;
				case OLEMSGICON.OLEMSGICON_INFO: i = MessageBoxIcon.Information; break;
				default: i = MessageBoxIcon.None; break;
			}
			MessageBoxDefaultButton d = defaultButton == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND ? MessageBoxDefaultButton.Button2
				: defaultButton == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_THIRD ? MessageBoxDefaultButton.Button3 : MessageBoxDefaultButton.Button1;
			// The WinForms DialogResult values equal the Win32 IDOK, IDCANCEL, IDYES and similar
			// codes, so the cast yields the result a Visual Studio message box returns.
			return (int)MessageBox.Show(text, title, b, i, d);
		}

		/// <summary>Makes a frame for a tool window pane (punkTool) in the main window.</summary>
		public int CreateToolWindow(uint grfCTW, uint dwToolWindowId, object punkTool, ref Guid rclsidTool, ref Guid rguidPersistenceSlot, ref Guid rguidAutoActivate, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame)
		{
			// Only a ModelingWindowPane is accepted, and other tool objects give E_INVALIDARG with
			// a null frame, where Visual Studio takes any window pane. The creation flags, tool
			// id, persistence slot, auto-activate GUID, service provider and default position are
			// ignored.
			ModelingWindowPane pane = punkTool as ModelingWindowPane;
			if (pane == null)
			{
				ppWindowFrame = null;
				return VSConstants.E_INVALIDARG;
			}
			ppWindowFrame = shell.AddFrame(new WindowFrame(shell, pane, null, null, pszCaption, Guid.Empty, false));
			return VSConstants.S_OK;
		}

		#region IVsUIShell (members nothing calls)
		/// <summary>
		/// Finding tool windows, creating document windows, the app name and the other members
		/// below throw NotSupportedException here, unlike Visual Studio.
		/// </summary>
		int IVsUIShell.GetToolWindowEnum(out IEnumWindowFrames ppenum) { throw new NotSupportedException(); }
		int IVsUIShell.GetDocumentWindowEnum(out IEnumWindowFrames ppenum) { throw new NotSupportedException(); }
		int IVsUIShell.FindToolWindow(uint grfFTW, ref Guid rguidPersistenceSlot, out IVsWindowFrame ppWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShell.CreateDocumentWindow(uint grfCDW, string pszMkDocument, IVsUIHierarchy pUIH, uint itemid, IntPtr punkDocView, IntPtr punkDocData, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidCmdUI, global::Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszOwnerCaption, string pszEditorCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShell.SetErrorInfo(int hr, string pszDescription, uint dwReserved, string pszHelpKeyword, string pszSource) { throw new NotSupportedException(); }
		int IVsUIShell.ReportErrorInfo(int hr) { throw new NotSupportedException(); }
		int IVsUIShell.GetDialogOwnerHwnd(out IntPtr phwnd) { throw new NotSupportedException(); }
		int IVsUIShell.EnableModeless(int fEnable) { throw new NotSupportedException(); }
		int IVsUIShell.SaveDocDataToFile(VSSAVEFLAGS grfSave, object pPersistFile, string pszUntitledPath, out string pbstrDocumentNew, out int pfCanceled) { throw new NotSupportedException(); }
		int IVsUIShell.SetupToolbar(IntPtr hwnd, IVsToolWindowToolbar ptwt, out IVsToolWindowToolbarHost pptwth) { throw new NotSupportedException(); }
		int IVsUIShell.SetForegroundWindow() { throw new NotSupportedException(); }
		int IVsUIShell.TranslateAcceleratorAsACmd(global::Microsoft.VisualStudio.OLE.Interop.MSG[] pMsg) { throw new NotSupportedException(); }
		int IVsUIShell.UpdateCommandUI(int fImmediateUpdate) { throw new NotSupportedException(); }
		int IVsUIShell.UpdateDocDataIsDirtyFeedback(uint docCookie, int fDirty) { throw new NotSupportedException(); }
		int IVsUIShell.RefreshPropertyBrowser(int dispid) { throw new NotSupportedException(); }
		int IVsUIShell.SetWaitCursor() { throw new NotSupportedException(); }
		int IVsUIShell.PostExecCommand(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, ref object pvaIn) { throw new NotSupportedException(); }
		int IVsUIShell.ShowContextMenu(uint dwCompRole, ref Guid rclsidActive, int nMenuId, POINTS[] pos, global::Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget pCmdTrgtActive) { throw new NotSupportedException(); }
		int IVsUIShell.SetMRUComboText(ref Guid pguidCmdGroup, uint dwCmdID, string lpszText, int fAddToList) { throw new NotSupportedException(); }
		int IVsUIShell.SetToolbarVisibleInFullScreen(Guid[] pguidCmdGroup, uint dwToolbarId, int fVisibleInFullScreen) { throw new NotSupportedException(); }
		int IVsUIShell.FindToolWindowEx(uint grfFTW, ref Guid rguidPersistenceSlot, uint dwToolWinId, out IVsWindowFrame ppWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShell.GetAppName(out string pbstrAppName) { throw new NotSupportedException(); }
		int IVsUIShell.GetVSSysColor(VSSYSCOLOR dwSysColIndex, out uint pdwRGBval) { throw new NotSupportedException(); }
		int IVsUIShell.SetMRUComboTextW(Guid[] pguidCmdGroup, uint dwCmdID, string pwszText, int fAddToList) { throw new NotSupportedException(); }
		int IVsUIShell.PostSetFocusMenuCommand(ref Guid pguidCmdGroup, uint nCmdID) { throw new NotSupportedException(); }
		int IVsUIShell.GetCurrentBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { throw new NotSupportedException(); }
		int IVsUIShell.AddNewBFNavigationItem(IVsWindowFrame pWindowFrame, string bstrData, object punk, int fReplaceCurrent) { throw new NotSupportedException(); }
		int IVsUIShell.OnModeChange(DBGMODE dbgmodeNew) { throw new NotSupportedException(); }
		int IVsUIShell.GetErrorInfo(out string pbstrErrText) { throw new NotSupportedException(); }
		int IVsUIShell.GetOpenFileNameViaDlg(VSOPENFILENAMEW[] pOpenFileName) { throw new NotSupportedException(); }
		int IVsUIShell.GetSaveFileNameViaDlg(VSSAVEFILENAMEW[] pSaveFileName) { throw new NotSupportedException(); }
		int IVsUIShell.GetDirectoryViaBrowseDlg(VSBROWSEINFOW[] pBrowse) { throw new NotSupportedException(); }
		int IVsUIShell.CenterDialogOnWindow(IntPtr hwndDialog, IntPtr hwndParent) { throw new NotSupportedException(); }
		int IVsUIShell.GetPreviousBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { throw new NotSupportedException(); }
		int IVsUIShell.GetNextBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { throw new NotSupportedException(); }
		int IVsUIShell.GetURLViaDlg(string pszDlgTitle, string pszStaticLabel, string pszHelpTopic, out string pbstrURL) { throw new NotSupportedException(); }
		int IVsUIShell.RemoveAdjacentBFNavigationItem(RemoveBFDirection rdDir) { throw new NotSupportedException(); }
		int IVsUIShell.RemoveCurrentNavigationDupes(RemoveBFDirection rdDir) { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>Opens documents: the editor factory registered for the file's extension makes the doc data and view.</summary>
	public sealed class UIShellOpenDocument : IVsUIShellOpenDocument
	{
		private readonly VisualStudioShell shell;

		internal UIShellOpenDocument(VisualStudioShell shell)
		{
			this.shell = shell;
		}

		/// <summary>
		/// The shell itself serves as the service provider and no hierarchy or item id is given.
		/// Visual Studio opens the file through the project holding it, or the miscellaneous files
		/// project, and returns that hierarchy and item.
		/// </summary>
		public int OpenDocumentViaProject(string pszMkDocument, ref Guid rguidLogicalView, out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame)
		{
			ppSP = shell;
			ppHier = null;
			pitemid = VSConstants.VSITEMID_NIL;
			ppWindowFrame = shell.OpenDocumentWindow(pszMkDocument, rguidLogicalView);
			return ppWindowFrame != null ? VSConstants.S_OK : VSConstants.E_FAIL;
		}

		public int IsDocumentOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidLogicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, uint[] pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen)
		{
			ppHierOpen = null;
			if (pitemidOpen != null && pitemidOpen.Length > 0)
			{
				pitemidOpen[0] = VSConstants.VSITEMID_NIL;
			}
			// The frame is found by moniker alone. The logical view, grfIDO and the caller's
			// hierarchy are ignored, so IDO_ActivateIfOpen does not bring the frame forward as it
			// does in Visual Studio.
			ppWindowFrame = shell.FindDocumentFrame(pszMkDocument);
			pfOpen = ppWindowFrame != null ? 1 : 0;
			return VSConstants.S_OK;
		}

		#region IVsUIShellOpenDocument (members nothing calls)
		/// <summary>
		/// Opening standard and specific editors and the other members below throw
		/// NotSupportedException here, while Visual Studio carries them out.
		/// </summary>
		int IVsUIShellOpenDocument.IsDocumentInAProject(string pszMkDocument, out IVsUIHierarchy ppUIH, out uint pitemid, out global::Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP, out int pDocInProj) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.OpenStandardEditor(uint grfOpenStandard, string pszMkDocument, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, global::Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, out IVsWindowFrame ppWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.OpenStandardPreviewer(uint ospOpenDocPreviewer, string pszURL, VSPREVIEWRESOLUTION resolution, uint dwReserved) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.GetStandardEditorFactory(uint dwReserved, ref Guid pguidEditorType, string pszMkDocument, ref Guid rguidLogicalView, out string pbstrPhysicalView, out IVsEditorFactory ppEF) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.MapLogicalView(ref Guid rguidEditorType, ref Guid rguidLogicalView, out string pbstrPhysicalView) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.OpenSpecificEditor(uint grfOpenSpecific, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, global::Microsoft.VisualStudio.OLE.Interop.IServiceProvider pSPHierContext, out IVsWindowFrame ppWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.InitializeEditorInstance(uint grfIEI, IntPtr punkDocView, IntPtr punkDocData, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, string pszEditorCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, global::Microsoft.VisualStudio.OLE.Interop.IServiceProvider pSPHierContext, ref Guid rguidCmdUI, out IVsWindowFrame ppWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.IsSpecificDocumentViewOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, out uint pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.OpenDocumentViaProjectWithSpecific(string pszMkDocument, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, out global::Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.OpenCopyOfStandardEditor(IVsWindowFrame pWindowFrame, ref Guid rguidLogicalView, out IVsWindowFrame ppNewWindowFrame) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.GetFirstDefaultPreviewer(out string pbstrDefBrowserPath, out int pfIsInternalBrowser, out int pfIsSystemBrowser) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.SearchProjectsForRelativePath(uint grfRPS, string pszRelPath, string[] pbstrAbsPath) { throw new NotSupportedException(); }
		int IVsUIShellOpenDocument.AddStandardPreviewer(string pszExePath, string pszDisplayName, int fUseDDE, string pszDDEService, string pszDDETopicOpenURL, string pszDDEItemOpenURL, string pszDDETopicActivate, string pszDDEItemActivate, uint aspAddPreviewerFlags) { throw new NotSupportedException(); }
		#endregion
	}
}
