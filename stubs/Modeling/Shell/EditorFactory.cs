// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// EditorFactory and ModelingEditorFactory (IVsEditorFactory: the shell asks it for a file's doc data and doc view).
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>An editor factory registered with the shell.</summary>
	public abstract class EditorFactory : IVsEditorFactory
	{
		private readonly IServiceProvider serviceProvider;

		protected EditorFactory(IServiceProvider serviceProvider)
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

		/// <summary>Makes the doc data and a doc view for a file; both handed back as IUnknowns.</summary>
		public abstract int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW);

		/// <summary>The primary view is the only one (physical view null).</summary>
		public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
		{
			pbstrPhysicalView = null;
			return rguidLogicalView == VSConstants.LOGVIEWID_Primary ? VSConstants.S_OK : VSConstants.E_NOTIMPL;
		}

		int IVsEditorFactory.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) { throw new NotSupportedException(); }
		int IVsEditorFactory.Close() { throw new NotSupportedException(); }
	}

	/// <summary>The editor factory of a model file type.</summary>
	public abstract class ModelingEditorFactory : EditorFactory
	{
		protected ModelingEditorFactory(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		protected abstract ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId);

		protected abstract ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption);

		public override int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
		{
			ppunkDocView = IntPtr.Zero;
			ppunkDocData = IntPtr.Zero;
			pbstrEditorCaption = null;
			pguidCmdUI = GetType().GUID;
			pgrfCDW = 0;

			// The shell stand-in opens each file once: it passes no existing doc data.
			ModelingDocData docData = CreateDocData(pszMkDocument, pvHier, itemid);
			ModelingDocView docView = CreateDocView(docData, pszPhysicalView, out pbstrEditorCaption);
			ppunkDocView = Marshal.GetIUnknownForObject(docView);
			ppunkDocData = Marshal.GetIUnknownForObject(docData);
			return VSConstants.S_OK;
		}
	}
}
