#pragma warning disable 1591

namespace Caldetix.Studio.Tml
{
   
	/// <summary>
	/// This fires when the source or target of one of these connector links is reassigned. It also
	/// stays idle until enabled.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.RecoTransition), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300100 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Transition), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300100 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.DataTransition), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300100 , InitiallyDisabled=true)]
	internal sealed class ConnectorRolePlayerChanged : global::Microsoft.VisualStudio.Modeling.RolePlayerChangeRule
	{
		
		/// <summary>
		/// RuleOn 'RecoTransition' FireTime=TopLevelCommit. Disabled.
		/// </summary>
		public sealed override void RolePlayerChanged(global::Microsoft.VisualStudio.Modeling.RolePlayerChangedEventArgs e)
		{
			#region Default Code
			if (e == null) throw new global::System.ArgumentNullException("e");

			// Find all objects that are currently on a diagram
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject> elementsOnDiagram =
			global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetLinksToPresentation(e.ElementLink);
			// One link can be shown on several diagrams, so every connector presenting it is
			// updated.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject element in elementsOnDiagram)
			{
				// instance of a BinaryLinkShape with the appropriate model element
				global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape connectorOnDiagram = element.Presentation as global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape;
				if (connectorOnDiagram != null)
				{
					// found our shape, needs to be refresh
					global::Caldetix.Studio.Tml.TmlDiagram diagram = connectorOnDiagram.Diagram as global::Caldetix.Studio.Tml.TmlDiagram;
					// Connectors on diagrams other than TmlDiagram are left as they are.
					if (diagram != null)
					{
						if (e.NewRolePlayer != null)
						{
							// get the new diagram shapes to attach to the connector
							// it will first look up in the current diagram, then search in other diagram if need to
							global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape fromShape;
							global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape toShape;
							diagram.GetSourceAndTargetForConnector(connectorOnDiagram, out fromShape, out toShape);
							if (fromShape != null && toShape != null)
							{
								// set the shapes of the binary connector
								if (!global::System.Object.Equals(fromShape, ((global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShapeBase)connectorOnDiagram).FromShape))
								{
									((global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShapeBase)connectorOnDiagram).FromShape = fromShape;
								}
								if (!global::System.Object.Equals(((global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShapeBase)connectorOnDiagram).ToShape, toShape))
								{
									((global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShapeBase)connectorOnDiagram).ToShape = toShape;
								}
							}
							else
							{
								// this indicates that both the shapes for the current connector was not found either in
								// the current diagram and also the other diagram. Thus we need to delete the shape from
								// this diagram.
								connectorOnDiagram.Delete();
							}
						}
						else
						{
							// delete the shape
							connectorOnDiagram.Delete();
						}
					}
				}
			}
			#endregion
		}
	}
}
