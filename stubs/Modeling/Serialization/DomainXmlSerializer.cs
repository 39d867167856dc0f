// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the base classes of the generated XML serializers (DomainXmlSerializer, DomainClassXmlSerializer).
using System;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>
	/// Root of the serializer hierarchy. The directory that creates a serializer tells it which domain class it serves.
	/// </summary>
	public abstract class DomainXmlSerializer
	{
		protected DomainXmlSerializer()
		{
		}

		/// <summary>Domain class the serializer was registered for (set by DomainXmlSerializerDirectory).</summary>
		internal Guid DomainClassId { get; set; }
	}

	/// <summary>
	/// Reads and writes the instances of one domain class (and, through TryCreateInstance, of its descendants).
	/// </summary>
	public abstract class DomainClassXmlSerializer : DomainXmlSerializer
	{
		protected DomainClassXmlSerializer()
		{
		}

		public abstract string XmlTagName { get; }

		public abstract string MonikerTagName { get; }

		public abstract string MonikerAttributeName { get; }

		public abstract void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader);

		public abstract ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition);

		public abstract Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition);

		public abstract void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings);

		public abstract void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer);

		public abstract string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element);

		public abstract string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element);

		/// <summary>Writes a nested (non-root) element: no schema namespace, no version.</summary>
		public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			this.Write(serializationContext, element, writer, null);
		}

		/// <summary>Creates the instance for the element the reader is on; serializers of concrete classes override it.</summary>
		protected virtual ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			throw new NotSupportedException("No instance creation for " + this.GetType().Name);
		}

		/// <summary>Creates the moniker for the moniker element the reader is on; serializers of referable classes override it.</summary>
		protected virtual Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException("No moniker creation for " + this.GetType().Name);
		}

		// The base class has no properties or children of its own: derived serializers add theirs.
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
	}
}
