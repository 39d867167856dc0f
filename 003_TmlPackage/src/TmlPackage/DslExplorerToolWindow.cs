using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using System.Resources;

namespace Caldetix.Studio.Tml
{
	#region TmlExplorerToolWindowBase class
	/// <summary>Serves as the base tool window</summary>
	internal abstract class TmlExplorerToolWindowBase : ModelExplorerToolWindow
	{
		#region Constructors and methods
		/// <summary>Constructs a new TmlExplorerToolWindow.</summary>
		protected TmlExplorerToolWindowBase(IServiceProvider serviceProvider)
			: base(serviceProvider) { }
		#endregion
		
		#region Protected Abstract and virtual methods

		/// <summary>Returns the title of the tool window</summary>
		public override string WindowTitle
		{
			get
			{
				global::System.Resources.ResourceManager resources = Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager;
				// ResourceManager returns null when the "ModelExplorerTitle" key is missing.
				return resources.GetString("ModelExplorerTitle");
			}
		}

		/// <summary>Returns the resource ID for the images used for node images in this tool window</summary>
		protected override int BitmapResource { get { return 104; } }

		/// <summary>Returns the index of the image to use as the tool window image</summary>
		protected override int BitmapIndex { get { return 0; } }

		/// <summary>Create the instance of the tree container we will use in this tool window.</summary>
		protected override ModelExplorerTreeContainer CreateTreeContainer() { return new Caldetix.Studio.Tml.TmlExplorer(this); }
		#endregion

		#region Overriden methods
		/// <summary>
		/// Unlike the diagram view, only the selected model element's own keyword is used.
		/// Presentation elements are not mapped to their model elements here.
		/// </summary>
		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);
			// Set F1 Help using HelpService if present
			if (TmlHelpKeywordHelper.Instance != null)
			{
				ModelElement modelElement = PrimarySelection as ModelElement;
				if (modelElement != null)
				{
					string keyword = TmlHelpKeywordHelper.Instance.GetHelpKeyword(modelElement);
					if (!string.IsNullOrEmpty(keyword) && SelectionHelpService != null)
					{
						// Nothing is set when the keyword is empty or no help service is present.
						SelectionHelpService.AddContextAttribute(string.Empty, keyword, System.ComponentModel.Design.HelpKeywordType.F1Keyword);
					}
				}
			}
		}
		#endregion
	}
	#endregion

	#region TmlExplorerToolWindow Class
	/// <summary>Serves as the default tool window</summary>
	[Guid(global::Caldetix.Studio.Tml.Constants.TmlModelExplorerToolWindowId)]
	internal class TmlExplorerToolWindow : TmlExplorerToolWindowBase
	{
		/// <summary>Constructs a new TmlExplorerToolWindow.</summary>
		public TmlExplorerToolWindow(IServiceProvider serviceProvider)
			: base(serviceProvider) { }
	}
	#endregion
}
