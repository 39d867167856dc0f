using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.TextTemplating.VSHost;

namespace Caldetix.Studio.Tml
{
	#region TmlPackageBase

	/// <summary>
	/// MultiInstances is false, so one explorer window is shared by all open Tml documents.
	/// </summary>
	[ProvideToolWindow(typeof(global::Caldetix.Studio.Tml.TmlExplorerToolWindow),
			MultiInstances = false,
			Style = VsDockStyle.Tabbed,
			Orientation = ToolWindowOrientation.Right, 
			Window = "{3AE79031-E1BC-11D0-8F78-00A0C9110057}")]
	// Associate DSL file types to editor
	[ProvideRelatedFile(".tml", ".diagram", ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
			FileOptions = global::Microsoft.VisualStudio.Modeling.Shell.RelatedFileType.FileName)]
	[ProvideRelatedFile(".tml", ".diagram", ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
			FileOptions = global::Microsoft.VisualStudio.Modeling.Shell.RelatedFileType.FileName)]
	/// <summary>
	/// Base class for the DSL Package.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Shell.RegisterAsDslToolsEditor()]
	[ComVisible(true)]
	[ProvideEditorFactory(typeof(TmlEditorFactory), 103, TrustLevel = __VSEDITORTRUSTLEVEL.ETL_AlwaysTrusted)]
	[ProvideEditorExtension(typeof(TmlEditorFactory), ".tml", 32)]
	[ProvideToolWindowVisibility(typeof(global::Caldetix.Studio.Tml.TmlExplorerToolWindow), global::Caldetix.Studio.Tml.Constants.TmlEditorFactoryId)]
	[PackageRegistration(RegisterUsing = RegistrationMethod.CodeBase, UseManagedResourcesOnly = true)]
	[DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\9.0")]
	internal abstract class TmlPackageBase : ModelingPackage
	{
		/// <summary>
		/// Performs basic package initialization so that it can register its tool window and editor factory.
		/// </summary>
		protected override void Initialize()
		{
			// The base must initialize first, because the registrations below rely on the
			// package's services.
			base.Initialize();

			// Register custom editor
			this.RegisterEditorFactory(new TmlEditorFactory(this));

			// Register CommandSets for this package
			TmlCommandSet tmlcommands = new TmlCommandSet(this);
			// Commands are not available until Initialize has registered them.
			tmlcommands.Initialize();

			// Add custom tool windows for this domain
			this.AddToolWindow(typeof(Caldetix.Studio.Tml.TmlExplorerToolWindow));

			// The toolbox is built only in design-time run mode.
			if (DesignTimeRunMode)
			{
				// Get the toolbox service and initialize the toolbox items
				this.SetupDynamicToolbox();
			}
		}

		/// <summary>
		/// A failure asserts in debug builds and is rethrown, so the package load still sees the
		/// error.
		/// </summary>
		protected override IList<global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem> CreateToolboxItems()
		{
			TmlToolboxHelper helper = new TmlToolboxHelper(this);
			try
			{
				return helper.CreateToolboxItems();
			}
			catch (Exception x)
			{
				System.Diagnostics.Debug.Fail("Exception thrown during toolbox item creation.  This may result in Package Load Failure:\r\n\r\n" + x);
				throw;
			}
		}
	}
	#endregion

	#region TmlPackage class
	/// <summary>
	/// Provides registration information.
	/// </summary>
	[ProvideDirectiveProcessor(typeof(global::Caldetix.Studio.Tml.TmlDirectiveProcessor),
        "TmlDirectiveProcessor", "A directive processor that provides access to Tml files")]
	[ProvideMenuResource("1000.ctmenu", 3)]
	[ProvideToolboxItemsAttribute(1)]
	[Guid(global::Caldetix.Studio.Tml.Constants.TmlPackageId)]
	internal sealed class TmlPackage : TmlPackageBase
	{
	}
	#endregion
}
