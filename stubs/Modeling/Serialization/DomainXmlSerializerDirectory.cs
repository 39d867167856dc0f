// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the serializer directory, its entries and the serialization behaviors that list them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Pairs a domain class with the type of the serializer that reads and writes it.</summary>
	public struct DomainXmlSerializerDirectoryEntry
	{
		private readonly Guid domainClassId;
		private readonly Type serializerType;

		public DomainXmlSerializerDirectoryEntry(Guid domainClassId, Type serializerType)
		{
			if (serializerType == null) throw new ArgumentNullException("serializerType");
			this.domainClassId = domainClassId;
			this.serializerType = serializerType;
		}

		internal Guid DomainClassId
		{
			get { return this.domainClassId; }
		}

		internal Type SerializerType
		{
			get { return this.serializerType; }
		}
	}

	/// <summary>The set of serializers of one domain model, as the generated serialization behavior lists them.</summary>
	public abstract class DomainXmlSerializationBehavior
	{
		protected DomainXmlSerializationBehavior()
		{
		}

		public abstract ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers { get; }
	}

	/// <summary>
	/// Finds the serializer of a domain class. Each directory holds one instance of each registered serializer type
	/// (serializers cache lookup tables, so an instance is bound to the directory that made it).
	/// </summary>
	public class DomainXmlSerializerDirectory
	{
		private readonly Dictionary<Guid, DomainClassXmlSerializer> serializers = new Dictionary<Guid, DomainClassXmlSerializer>();
		private readonly Dictionary<Type, DomainClassXmlSerializer> instancesByType = new Dictionary<Type, DomainClassXmlSerializer>();

		public DomainXmlSerializerDirectory()
		{
		}

		/// <summary>Registers every serializer the behavior lists; a later registration for the same class replaces an earlier one.</summary>
		public void AddBehavior(DomainXmlSerializationBehavior behavior)
		{
			if (behavior == null) throw new ArgumentNullException("behavior");
			foreach (DomainXmlSerializerDirectoryEntry entry in behavior.AllSerializers)
			{
				this.Add(entry);
			}
		}

		/// <summary>Registers one serializer type for one domain class.</summary>
		private void Add(DomainXmlSerializerDirectoryEntry entry)
		{
			DomainClassXmlSerializer serializer;
			if (!this.instancesByType.TryGetValue(entry.SerializerType, out serializer) || serializer.DomainClassId != entry.DomainClassId)
			{
				serializer = Activator.CreateInstance(entry.SerializerType, true) as DomainClassXmlSerializer;
				if (serializer == null)
				{
					throw new ArgumentException(entry.SerializerType.FullName + " is not a DomainClassXmlSerializer", "entry");
				}
				serializer.DomainClassId = entry.DomainClassId;
				this.instancesByType[entry.SerializerType] = serializer;
			}
			this.serializers[entry.DomainClassId] = serializer;
		}

		/// <summary>The serializer registered for exactly this domain class, or null.</summary>
		public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
		{
			DomainClassXmlSerializer serializer;
			this.serializers.TryGetValue(domainClassId, out serializer);
			return serializer;
		}
	}
}
