using System;
using System.Windows;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace Caldetix.Studio.Tml
{
	#region TmlDocViewBase class
	/// <summary>
	/// Code behind for the designer user control displaimer for Tml
	/// </summary>
	internal abstract class TmlDocViewBase : SingleDiagramDocView
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of DocView class.
		/// </summary>
		/// <param name="docData">The document to get the view for.</param>
		/// <param name="serviceProvider">A service provider to host the view in.</param>
		protected TmlDocViewBase(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}
		#endregion
		
		#region Overriden properties and methods
		/// <summary>
		/// Load or reload the containing document for this view.
		/// </summary>
		protected override bool LoadView()
		{
			//This call should not be necessary
			base.LoadView();

			// The assert fires only in debug builds. Release builds fail the load by returning
			// false.
			System.Diagnostics.Debug.Assert(DocData.RootElement != null);
			if (DocData.RootElement == null)
			{
				return false;
			}
			
			// Find the diagram (there might only be one).  Note that Validate cannot be called until after this code is exected.
			System.Collections.ObjectModel.ReadOnlyCollection<TmlDiagram> diagrams = DocData.Store.ElementDirectory.FindElements<TmlDiagram>();
			// Only the first diagram in the Store is shown, and the assert flags more than one. A
			// Store with no diagram makes the view fail to load.
			if (diagrams.Count > 0)
			{
				System.Diagnostics.Debug.Assert(diagrams.Count == 1, "Found more than one diagram, using the first one found.");
				this.Diagram = diagrams[0];
			}
			else
			{
				return false;
			}
			
			return true;
		}
		/// <summary>
		/// Tells the document data what its Toolbox tab name will be. Must match name in Package.cs and DesignSurface.cs
		/// </summary>
		protected override string DefaultToolboxTabName
		{
			// Taken from the toolbox helper so the view's tab name matches the one its toolbox
			// items are created under.
			get { return TmlToolboxHelperBase.DefaultToolboxTabName; }
		}

		/// <summary>
		/// Tells the document data how many toolbox items will be added to the custom tab.
		/// This is used to decide when to remove the Toolbox tab from the loaded document.
		/// </summary>
		protected override int DefaultToolboxTabToolboxItemsCount
		{
			// Must equal the number of items the helper adds to that tab, or the tab is removed at
			// the wrong time.
			get { return TmlToolboxHelperBase.DefaultToolboxTabToolboxItemsCount; }
		}

		/// <summary> 
		/// CommandID for the context menu that will be displayed over the diagram 
		/// </summary>
		protected override System.ComponentModel.Design.CommandID ContextMenuId
		{
			get { return Caldetix.Studio.Tml.Constants.TmlDiagramMenu; }
		}

		/// <summary>
		/// Sets attribute for the active selection for the context help
		/// </summary>
		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);
			if (TmlHelpKeywordHelper.Instance != null)
			{
				ModelElement modelElement = PrimarySelection as ModelElement;
				if (modelElement != null)
				{
					// This keyword comes from the selection itself. If the selection is a shape,
					// the keyword of its underlying model element fills in when this one is empty.
					string keyword = TmlHelpKeywordHelper.Instance.GetHelpKeyword(modelElement);
					PresentationElement element = PrimarySelection as PresentationElement;
					if (element != null)
					{
						modelElement = element.ModelElement;
						if (modelElement != null)
						{
							string additionalKeyword = TmlHelpKeywordHelper.Instance.GetHelpKeyword(modelElement);
							if (string.IsNullOrEmpty(keyword))
							{
								keyword = additionalKeyword;
							}
							else if (!string.IsNullOrEmpty(additionalKeyword) && SelectionHelpService != null)
							{
								// When both keywords exist, the shape's keyword stays the F1
								// keyword and the model element's becomes a general keyword.
								SelectionHelpService.AddContextAttribute(string.Empty, additionalKeyword, HelpKeywordType.GeneralKeyword);
							}
						}
					}
					if (!string.IsNullOrEmpty(keyword) && SelectionHelpService != null)
					{
						// Nothing is set when no keyword was found or no help service is
						// available.
						SelectionHelpService.AddContextAttribute(string.Empty, keyword, HelpKeywordType.F1Keyword);
					}
				}
			}
		}
		#endregion
	}
	#endregion //TmlDocViewBase
	
	#region TmlDocView class
	/// <summary>
	/// Serves as the default DocView
	/// </summary>
	internal class TmlDocView : TmlDocViewBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public TmlDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}
	}
	#endregion //TmlDocView
}
