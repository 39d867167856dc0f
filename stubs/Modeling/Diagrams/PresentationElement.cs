// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// presentation elements and the relationship between a model element and the shapes that present it.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>An element that presents another one (its subject) on a diagram.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a11")]
	public abstract partial class PresentationElement : ModelElement
	{
		protected PresentationElement(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The model element this presents (through PresentationViewsSubject).</summary>
		public ModelElement Subject
		{
			get { return DomainRoleInfo.GetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId); }
			set { DomainRoleInfo.SetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId, value); }
		}

		/// <summary>The model element this presents (same as Subject).</summary>
		public ModelElement ModelElement
		{
			get { return this.Subject; }
			set { this.Subject = value; }
		}
	}

	/// <summary>Links a model element (Subject) with each element that presents it (Presentation).</summary>
	[DomainRelationship]
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a12")]
	public sealed class PresentationViewsSubject : ElementLink
	{
		public static readonly Guid DomainClassId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a12");

		/// <summary>Role of the model element presented.</summary>
		public static readonly Guid SubjectDomainRoleId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a13");

		/// <summary>Role of the presentation element (PresentationDeletingRule deletes it with its subject).</summary>
		public static readonly Guid PresentationDomainRoleId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a14");

		public PresentationViewsSubject(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "Presentation", Multiplicity = Multiplicity.ZeroMany)]
		[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a13")]
		public ModelElement Subject
		{
			get { return DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId); }
			set { DomainRoleInfo.SetRolePlayer(this, SubjectDomainRoleId, value); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "Subject", Multiplicity = Multiplicity.ZeroOne)]
		[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a14")]
		public PresentationElement Presentation
		{
			get { return (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId); }
		}

		/// <summary>The elements presenting the given model element.</summary>
		public static ReadOnlyLinkedElementCollection<PresentationElement> GetPresentation(ModelElement element)
		{
			return new ReadOnlyLinkedElementCollection<PresentationElement>(element, SubjectDomainRoleId);
		}

		/// <summary>The links from the given model element to its presentations.</summary>
		public static ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement subject)
		{
			return DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(subject, SubjectDomainRoleId);
		}
	}
}
