using System;
using System.Collections;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;

namespace Caldetix.Studio.Tml
{
	#region TmlExplorerBase class
	/// <summary>
	/// Base tree container for the model explorer
	/// </summary>
	internal abstract class TmlExplorerBase : ModelExplorerTreeContainer
	{
		#region Constructors and methods
		protected TmlExplorerBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			global::System.Resources.ResourceManager resources = global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager;
			this.AddExplorerNodeCustomSetting(State.DomainClassId, null, true);
		}
		#endregion

		#region Overriden methods and properties
		/// <summary>Creates and returns a new ElementVisitor Filter used in the ModelExplorer.</summary>
		protected override IElementVisitor CreateElementVisitor() { return new ExplorerElementVisitor(this); }
		/// <summary>
		/// Must name the explorer menu defined under TmlCommandSetId in the command table.
		/// </summary>
		protected override CommandID ContextMenuCommandId { get { return Constants.TmlExplorerMenu; } }

		protected override Guid RootElementDomainClassId { get { return VoiceApplicationModel.DomainClassId; } }
		/// <summary>
		/// Returns every VoiceApplicationModel in the Store, which may be an empty list.
		/// </summary>
		protected override IList FindRootElements(Store store) { return store.ElementDirectory.FindElements(RootElementDomainClassId); }
		#endregion
	}
	#endregion

	#region TmlExplorer class
	/// <summary>
	/// Serves as the default explorer tree container
	/// </summary>
	internal class TmlExplorer : TmlExplorerBase
	{
		public TmlExplorer(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}
	#endregion
}
