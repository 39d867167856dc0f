using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;


namespace Caldetix.Studio.Tml
{
	#region TmlEditorFactoryBase

	/// <summary>
	/// Handles requests to open, reload, and inspect wizard diagrams
	/// </summary>
	internal abstract class TmlEditorFactoryBase : ModelingEditorFactory
	{
		/// <summary>
		/// Call the base constructor
		/// </summary>
		/// <param name="serviceProvider"></param>
		protected TmlEditorFactoryBase(IServiceProvider serviceProvider) : base(serviceProvider) { }

		/// <summary>
		/// Create a new document data instance.  There must be a new DocData
		/// created for each document opened within Visual Studio.
		/// </summary>
		/// <param name="fileName">The name of the file to be loaded.</param>
		/// <param name="hierarchy">Handle to a windows hierarchy (if the file belongs to a VS project).</param>
		/// <param name="itemId">VS item id for the file.</param>
		/// <returns></returns>
		protected override ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId)
		{
			// fileName, hierarchy and itemId are not used. typeof(TmlEditorFactory).GUID reads the
			// Guid attribute, so the DocData carries Constants.TmlEditorFactoryId.
			return new TmlDocData(this.ServiceProvider, typeof(TmlEditorFactory).GUID);
		}

		/// <summary>
		/// Create the document view.
		/// </summary>
		/// <param name="docData">The document to be displayed.</param>
		/// <param name="physicalView">Name of a physical view (null if not applicable).</param>
		/// <param name="editorCaption">Returns the caption to put in the title bar.</param>
		/// <returns>An IVsWindow instance.</returns>
		protected override ModelingDocView CreateDocView(ModelingDocData docData,
			string physicalView, out string editorCaption)
		{
			// An empty caption is returned for every view, whatever physicalView is.
			editorCaption = string.Empty;
			return new TmlDocView(docData, this.ServiceProvider);
		}
	}
	#endregion

	#region TmlEditorFactory
	/// <summary>
	/// Custom editor factory for Tml diagrams
	/// </summary>
	[Guid(Constants.TmlEditorFactoryId)]
	internal class TmlEditorFactory : TmlEditorFactoryBase
	{
		/// <summary>
		/// Call the base constructor
		/// </summary>
		/// <param name="serviceProvider"></param>
		public TmlEditorFactory(IServiceProvider serviceProvider) : base(serviceProvider) { }
	}
	#endregion
}
