// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// what the diagram side keeps per store: the properties shapes are associated with, the change notifications that
// reach the shapes, and the rule that deletes an element's shapes with it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>Diagram state of one store (made with the store's first shape).</summary>
	internal sealed class DiagramStoreState
	{
		private static readonly ConditionalWeakTable<Store, DiagramStoreState> states = new ConditionalWeakTable<Store, DiagramStoreState>();

		private readonly Store store;

		private DiagramStoreState(Store store)
		{
			this.store = store;
			store.ElementPropertyChanged += this.OnElementPropertyChanged;
			store.TransactionCommitted += this.OnTransactionEnded;
			store.TransactionRolledBack += this.OnTransactionEnded;
		}

		internal static DiagramStoreState Get(Store store)
		{
			if (store == null) throw new ArgumentNullException("store");
			lock (states)
			{
				return states.GetValue(store, delegate(Store s) { return new DiagramStoreState(s); });
			}
		}

		/// <summary>
		/// Domain properties whose changes reach the shapes (ShapeElement.AssociateValueWith). Shape classes associate
		/// them when their class style set is made, once per process, so the set serves every store.
		/// </summary>
		internal static readonly HashSet<Guid> AssociatedProperties = new HashSet<Guid>();

		private static bool IsAssociated(Guid domainPropertyId)
		{
			lock (AssociatedProperties)
			{
				return AssociatedProperties.Contains(domainPropertyId);
			}
		}

		private void OnElementPropertyChanged(object sender, ElementPropertyChangedEventArgs e)
		{
			ModelElement element = e.ModelElement;
			DomainPropertyInfo property = e.DomainProperty;
			if (element == null || element.IsDeleted || property == null || !IsAssociated(property.Id))
			{
				return;
			}
			PropertyChangedEventArgs args = new PropertyChangedEventArgs(property.Name, e.NewValue);
			ShapeElement self = element as ShapeElement;
			if (self != null)
			{
				self.RaiseAssociatedPropertyChanged(args);
			}
			foreach (PresentationElement presentation in new List<PresentationElement>(PresentationViewsSubject.GetPresentation(element)))
			{
				ShapeElement shape = presentation as ShapeElement;
				if (shape != null && !shape.IsDeleted)
				{
					shape.RaiseAssociatedPropertyChanged(args);
				}
			}
		}

		/// <summary>Any change may show on a diagram (names in decorators, new shapes): repaint the store's diagrams.</summary>
		private void OnTransactionEnded(object sender, EventArgs e)
		{
			foreach (Diagram diagram in this.store.ElementDirectory.FindElements<Diagram>())
			{
				if (!diagram.IsDeleted)
				{
					diagram.InvalidateViews();
				}
			}
		}
	}

	/// <summary>Deletes the shapes of an element as the element starts being deleted (while its links still stand).</summary>
	[RuleOn(typeof(ModelElement), FireTime = TimeToFire.Inline)]
	internal sealed class PresentationDeletingRule : DeletingRule
	{
		public override void ElementDeleting(ElementDeletingEventArgs e)
		{
			ModelElement element = e.ModelElement;
			if (element == null || element is PresentationViewsSubject)
			{
				return;
			}
			foreach (PresentationElement presentation in new List<PresentationElement>(PresentationViewsSubject.GetPresentation(element)))
			{
				if (!presentation.IsDeleted && !presentation.IsDeleting)
				{
					presentation.Delete();
				}
			}
		}
	}
}

