/*
 * Refreshes connector labels. When a RecoTransition's Label or a DataTransition's Name changes,
 * the rule finds the connector's NameDecorator and asks it to update the shapes showing that
 * element. Changes to any other property are ignored, and the rule acts only once it has been
 * enabled.
 */
#pragma warning disable 1591

namespace Caldetix.Studio.Tml
{
   
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.RecoTransition), InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.DataTransition), InitiallyDisabled=true)]
	internal sealed class DecoratorPropertyChanged : global::Microsoft.VisualStudio.Modeling.ChangeRule
	{
		/// <summary>
		/// RuleOn 'RecoTransition.Label'. Disabled.
		/// </summary>
		public sealed override void ElementPropertyChanged(global::Microsoft.VisualStudio.Modeling.ElementPropertyChangedEventArgs e)
		{
			#region Default Code
			if (e == null) throw new global::System.ArgumentNullException("e");
			if (e.DomainProperty.Id == global::Caldetix.Studio.Tml.RecoTransition.LabelDomainPropertyId)
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator element;
				// Both branches look up the same decorator by name; if the connector defines none,
				// nothing is updated.
				element = global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.FindMultiPathTransitionConnectorDecorator(@"NameDecorator");
				if (element != null)
				{
					// The changed element is passed with its domain class id, RecoTransition here
					// and DataTransition in the branch below.
					element.UpdateDecoratorHostShapes((global::Microsoft.VisualStudio.Modeling.ModelElement)e.ModelElement, global::Caldetix.Studio.Tml.RecoTransition.DomainClassId);
				}
			}
			else if (e.DomainProperty.Id == global::Caldetix.Studio.Tml.DataTransition.NameDomainPropertyId)
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator element;
				element = global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.FindMultiPathTransitionConnectorDecorator(@"NameDecorator");
				if (element != null)
				{
					element.UpdateDecoratorHostShapes((global::Microsoft.VisualStudio.Modeling.ModelElement)e.ModelElement, global::Caldetix.Studio.Tml.DataTransition.DomainClassId);
				}
			}
			#endregion
		}
	}
}
