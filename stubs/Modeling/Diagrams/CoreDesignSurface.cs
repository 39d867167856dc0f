// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// the core design surface domain model (the diagram classes), its closures and its serialization behavior.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>The domain model of diagrams: shapes, connectors, diagrams and the presentation relationship.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a00")]
	public class CoreDesignSurfaceDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a00");

		public CoreDesignSurfaceDomainModel(Store store)
			: base(store, DomainModelId)
		{
		}

		protected override Type[] GetGeneratedDomainModelTypes()
		{
			return new Type[]
			{
				typeof(PresentationElement),
				typeof(ShapeElement),
				typeof(NodeShape),
				typeof(Port),
				typeof(SwimlaneShape),
				typeof(Compartment),
				typeof(LinkShape),
				typeof(BinaryLinkShapeBase),
				typeof(BinaryLinkShape),
				typeof(Diagram),
				typeof(PresentationViewsSubject),
				typeof(PresentationDeletingRule),
			};
		}

		protected override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			return new DomainRolePlayerInfo[]
			{
				new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Subject", PresentationViewsSubject.SubjectDomainRoleId),
				new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Presentation", PresentationViewsSubject.PresentationDomainRoleId),
			};
		}
	}

	/// <summary>
	/// Copy closure of the design surface: copying a model element does not copy the shapes that present it
	/// (the target diagram makes its own), and a shape is not copied without the element it presents.
	/// </summary>
	public class CoreDesignSurfaceCopyClosure : IElementVisitorFilter
	{
		public CoreDesignSurfaceCopyClosure()
		{
		}

		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return domainRelationshipInfo != null && domainRelationshipInfo.Id == PresentationViewsSubject.DomainClassId
				? VisitorFilterResult.Never : VisitorFilterResult.DoNotCare;
		}

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return elementLink is PresentationViewsSubject ? VisitorFilterResult.Never : VisitorFilterResult.DoNotCare;
		}
	}

	/// <summary>Delete closure of the design surface: deleting a model element deletes the shapes that present it.</summary>
	public class CoreDesignSurfaceDeleteClosure : IElementVisitorFilter
	{
		public CoreDesignSurfaceDeleteClosure()
		{
		}

		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return targetRelationship is PresentationViewsSubject ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			if (elementLink is PresentationViewsSubject && targetDomainRole != null)
			{
				return targetDomainRole.Id == PresentationViewsSubject.PresentationDomainRoleId ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
			}
			return VisitorFilterResult.DoNotCare;
		}
	}

	/// <summary>The serializers of the design surface domain model (to put in a serializer directory before the DSL's own).</summary>
	public sealed class CoreDesignSurfaceSerializationBehavior : DomainXmlSerializationBehavior
	{
		private static readonly CoreDesignSurfaceSerializationBehavior instance = new CoreDesignSurfaceSerializationBehavior();

		private CoreDesignSurfaceSerializationBehavior()
		{
		}

		public static CoreDesignSurfaceSerializationBehavior Instance
		{
			get { return instance; }
		}

		public override ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers
		{
			get
			{
				return new ReadOnlyCollection<DomainXmlSerializerDirectoryEntry>(new DomainXmlSerializerDirectoryEntry[]
				{
					new DomainXmlSerializerDirectoryEntry(PresentationViewsSubject.DomainClassId, typeof(PresentationViewsSubjectSerializer)),
				});
			}
		}
	}

	/// <summary>
	/// Serializer of the presentation relationship. The link itself is never written: a shape writes its subject's moniker.
	/// It makes the monikers for those subject references (MonikerizeReference, from its base).
	/// </summary>
	public class PresentationViewsSubjectSerializer : DomainRelationshipXmlSerializer
	{
		public PresentationViewsSubjectSerializer()
		{
		}

		public override string XmlTagName
		{
			get { return "presentationViewsSubject"; }
		}

		public override string MonikerTagName
		{
			get { return string.Empty; }
		}

		public override string MonikerAttributeName
		{
			get { return string.Empty; }
		}

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			SerializationUtilities.Skip(reader);
		}

		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return null;
		}

		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return null;
		}

		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
		}

		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
		}

		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return element.Id.ToString("D");
		}

		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return string.Empty;
		}
	}
}
