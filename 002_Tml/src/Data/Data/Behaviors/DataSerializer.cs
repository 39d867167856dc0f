/*
 * Reads and writes Data model elements as XML, including the DataTransition links they own, and
 * resolves which concrete Data descendant an XML element or moniker stands for. On reading, the
 * base element content is read first, then an optional "targets" block whose children become
 * DataTransition links. Data itself has no tag names and refuses direct Read, Write and instance
 * creation, so creation is forwarded to descendant serializers found through two lookup tables
 * keyed by tag name. These tables are built lazily on first use and kept in instance fields.
 * Writing mirrors reading, and qualified names and moniker qualifiers are taken from the element
 * that embeds the Data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using System.Xml;

namespace Caldetix.Studio.Tml
{
	#region DataSerializer class

	/// <summary>
	/// Serializer for the Data domain class and the base for descendant serializers, which must
	/// also derive from DataSerializer because lookups cast the found serializer to this type.
	/// </summary>
	public class DataSerializer : StateSerializer
	{
        #region Lookup tables constants and variables

        /// <summary>
        /// Maps a descendant serializer's XmlTagName to its DomainClassInfo; null until the first
        /// TryCreateInstance call builds it.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps a descendant serializer's MonikerTagName to its DomainClassInfo; null until the
        /// first TryCreateMonikerInstance call builds it.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        #endregion

        #region Constructor/destructor, public properties

		public DataSerializer()
        {
        }

        /// <summary>
        /// Empty, so Data itself never appears as a key in the tag lookup table; only descendants
        /// with a non-empty tag name can be created from XML.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        #endregion

        #region Serialization of this element

		#region Read

		/// <summary>
		/// Data is only read through descendant serializers, so a direct read is rejected.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			throw new NotSupportedException();
		}

		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Base content is read first; the reader must then be positioned on a child element
			// for the targets block to be considered.
			base.ReadElements(serializationContext, element, reader);

			Data actualElement = element as Data;
			Debug.Assert(actualElement != null, "Expecting an instance of Data!");

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				ReadChildElements(serializationContext, actualElement, reader);
		}

		private static void ReadChildElements(SerializationContext serializationContext, Data element, XmlReader reader)
		{
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// The comparison is culture-aware and case-sensitive, so for example "Targets" is
				// not recognised and the element is silently left unread here.
				if (String.Compare(reader.LocalName, "targets", StringComparison.CurrentCulture) == 0)
				{
					// An empty <targets/> has no children to step into, so it is skipped whole and
					// no links are created.
					if (reader.IsEmptyElement)
						SerializationUtilities.Skip(reader);
					else
					{
						SerializationUtilities.SkipToFirstChild(reader);

						// Consumes consecutive child elements of "targets" until the reader
						// reaches a non-element node, normally the closing tag.
						ReadDataTransitionInstances(serializationContext, element, reader);

                        // The monikers have to be read first, then the full-form relationships
                        // are constructed explicitly here.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		private static void ReadDataTransitionInstances(SerializationContext serializationContext, Data element, XmlReader reader)
		{
			// Each branch below either reads the element through a serializer or skips it, and the
			// loop stops as soon as the context reports failure.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer dataTransitionSerializer = serializationContext.Directory.GetSerializer(DataTransition.DomainClassId);
				Debug.Assert(dataTransitionSerializer != null, "Cannot find serializer for DataTransition!");

				// Returns null when the current element is not a full-form DataTransition tag,
				// which sends control to the moniker fallback.
				DataTransition dataTransitionInstance = dataTransitionSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataTransition;
				if (dataTransitionInstance != null)
				{
					// The Data role is assigned before the link's own content is read, so the link
					// already has its source when its serializer runs.
					DomainRoleInfo.SetRolePlayer(dataTransitionInstance, DataTransition.DataDomainRoleId, element);
					// The serializer is looked up again by the created instance's actual class, so
					// a DataTransition descendant is read by its own serializer rather than the
					// base one.
					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(dataTransitionInstance.GetDomainClass().Id);
					Debug.Assert(xmlSerializer != null, "Cannot find serializer for " + dataTransitionInstance.GetDomainClass().Name + "!");
					xmlSerializer.Read(serializationContext, dataTransitionInstance, reader);
				}
				else
				{
					// Not a full-form instance of DataTransition, let's see whether it's a moniker.
					DomainClassXmlSerializer stateSerializer = serializationContext.Directory.GetSerializer(State.DomainClassId);
					Debug.Assert(stateSerializer != null, "Cannot find serializer for State!");

					// The moniker form names only the target State; the source is the Data element
					// being read.
					Moniker stateInstance = stateSerializer.TryCreateMonikerInstance(serializationContext, reader, element, DataTransition.DomainClassId, element.Partition);
					if (stateInstance != null)
					{
						// A moniker where a full-form link was expected is reported as a message,
						// but reading continues and the link is still built.
						TmlSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(DataTransition));

						// The link is created directly from both role assignments, since the
						// moniker form carries no link content to read.
						new DataTransition(element.Partition, new RoleAssignment(DataTransition.DataDomainRoleId, element), new RoleAssignment(DataTransition.StateDomainRoleId, stateInstance));
						SerializationUtilities.Skip(reader);
					}
					else
						SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Special version of TryCreateInstance, in particular it supports deserialization of derived classes.
		/// </summary>
		/// <remarks>
		/// Note the XmlTagName returned by derived serializers must be unique.
		/// </remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// In debug builds the assertion fires before the exception; in release builds only the
			// exception guards the argument.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement newElement = null;

			// Returns null without touching the reader if reading has already failed, the reader
			// is at end of file, or it is not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTag = reader.LocalName;

				// The table is built from the first caller's partition and then reused for every
				// later call on this serializer instance.
				if (derivedClasses == null)
					// Initialize lookup table for derived serializers.
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

				Debug.Assert(derivedClasses != null);

				DomainClassInfo domainClassInfo = null;
				// Example: if a descendant's serializer reports XmlTagName "foo", a <foo> element
				// maps to that descendant and its serializer creates the instance; an unknown tag
				// yields null.
				if (derivedClasses.TryGetValue(xmlTag, out domainClassInfo))
				{
					if (domainClassInfo != null)
					{
						Debug.Assert(domainClassInfo.ImplementationClass != null);

						DataSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as DataSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						
						// Descendant serializers must override CreateInstance, because this
						// class's version throws.
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return newElement;
		}

		/// <summary>
		/// Make sure CreateInstance is never called for anything deriving from Data.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Creation is only allowed through a concrete descendant reached by the tag lookup.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Constructs a lookup table for derived classes in the form of
		/// Dictionary:
		///     Class XmlTag name, DomainClassInfo
		/// </summary>
		/// <remarks>
		/// The DomainClassInfos are cached, and so uses very little space in memory.
		/// </remarks>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);

			// Uses the same culture-aware, case-sensitive comparison as the tag checks during
			// reading.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo baseDomainClassInfo = domainDataDirectory.GetDomainClass(Data.DomainClassId);
			Debug.Assert(baseDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			// AllDescendants includes indirect descendants, so classes several levels below Data
			// are also registered.
			ReadOnlyCollection<DomainClassInfo> derivedMetaclasses = baseDomainClassInfo.AllDescendants;
			if (derivedMetaclasses != null)
			{
				foreach (DomainClassInfo domainClasses in derivedMetaclasses)
				{
					Type implementationClass = domainClasses.ImplementationClass;
					// Abstract classes cannot be instantiated, so they get no entry.
					if (implementationClass.IsAbstract)
						continue;

					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(domainClasses.Id);
					if (xmlSerializer != null)
					{
						string xmlTagName = xmlSerializer.XmlTagName;
						// Descendants whose serializer has no tag name, like Data itself, are left
						// out and cannot be created from XML.
						if (!String.IsNullOrEmpty(xmlTagName))
						{
							Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));

							// Dictionary.Add throws ArgumentException on a duplicate key, so two
							// descendants sharing a tag name stop the table build in release
							// builds too.
							derivedClasses.Add(xmlTagName, domainClasses);
						}
					}
				}
			}
		}

        /// <summary>
        /// Special version of TryCreateMonikerInstance, in particular it supports deserialization of derived classes.
        /// </summary>
        /// <remarks>
        /// Note the MonikerTagName returned by derived serializers must be unique.
        /// </remarks>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");

            Debug.Assert(reader != null);
            if (reader == null)
                throw new ArgumentNullException("reader");

            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");

            Debug.Assert(partition != null);
            if (partition == null)
                throw new ArgumentNullException("partition");

            Moniker newMoniker = null;

            // Like TryCreateInstance, returns null when reading has failed, the reader is at end
            // of file or it is not on an element.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string monikerTag = reader.LocalName;

                if (derivedClassMonikers == null)
                    // Initialize lookup table for derived serializers.
                    ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

                Debug.Assert(derivedClassMonikers != null);

                DomainClassInfo domainClassInfo = null;
                // Example: a descendant with MonikerTagName "fooMoniker" turns a <fooMoniker>
                // element into that descendant's moniker; other tags return null.
                if (derivedClassMonikers.TryGetValue(monikerTag, out domainClassInfo))
                {
                    if (domainClassInfo != null)
                    {
                        Debug.Assert(domainClassInfo.ImplementationClass != null);

                        DataSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as DataSerializer;
                        Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");

                        // The descendant serializer must override CreateMonikerInstance, since
                        // this class's version throws.
                        newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return newMoniker;
        }

        /// <summary>
        /// Make sure CreateMonikerInstance is never called for anything deriving from Data.
        /// </summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Constructs a lookup table for derived classes in the form of
        /// Dictionary:
        ///     Moniker tag name, DomainClassInfo
        /// </summary>
        /// <remarks>
        /// The DomainClassInfos are cached, and so uses very little space in memory.
        /// </remarks>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClassMonikers == null);

            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            DomainClassInfo baseDomainClassInfo = domainDataDirectory.GetDomainClass(Data.DomainClassId);
            Debug.Assert(baseDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

            ReadOnlyCollection<DomainClassInfo> derivedMetaclasses = baseDomainClassInfo.AllDescendants;
            if (derivedMetaclasses != null)
            {
                foreach (DomainClassInfo domainClasses in derivedMetaclasses)
                {
                    DomainClassXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(domainClasses.Id);
                    if (monikerSerializer != null)
                    {
                        // Only descendants whose serializer reports a non-empty moniker tag can be
                        // referenced by moniker.
                        string monikerTagName = monikerSerializer.MonikerTagName;
                        if (!String.IsNullOrEmpty(monikerTagName))
                        {
                            Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));

                            // As with the tag table, a duplicate moniker tag makes Add throw.
                            derivedClassMonikers.Add(monikerTagName, domainClasses);
                        }
                    }
                }
            }
        }

		#endregion

		#region Write

		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writes nothing and records a message instead, since Data elements are not referenced
			// by moniker.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "Data");
		}

		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Data is only written through descendant serializers, so a direct write is rejected.
			throw new NotSupportedException();
		}

		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);

			Data actualElement = element as Data;
			Debug.Assert(actualElement != null, "Expecting an instance of Data!");

			// Child links are written after the base content, matching the order ReadElements
			// expects.
			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, actualElement, writer);
		}

		private static void WriteChildElements(SerializationContext serializationContext, Data element, XmlWriter writer)
		{
			ReadOnlyCollection<DataTransition> targetsCollection = DataTransition.GetLinksToTargets(element);
			// With no links the "targets" element is omitted entirely; reading an absent block
			// likewise creates no links.
			if (!serializationContext.Result.Failed && targetsCollection.Count > 0)
			{
				writer.WriteStartElement("targets");

				foreach (DataTransition dataTransition in targetsCollection)
				{
					// On failure the remaining links are skipped, but the end element below is
					// still written so the XML stays well formed.
					if (serializationContext.Result.Failed)
						break;

					// Each link is written by the serializer of its actual class, so
					// DataTransition descendants keep their own format.
					DomainClassXmlSerializer dataTransitionSerializer = serializationContext.Directory.GetSerializer(dataTransition.GetDomainClass().Id);
					Debug.Assert(dataTransitionSerializer != null, "Cannot find serializer for " + dataTransition.GetDomainClass().Name + "!");
					dataTransitionSerializer.Write(serializationContext, dataTransition, writer);
				}

				writer.WriteEndElement();
			}
		}

		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Data myElement = element as Data;
			Debug.Assert(myElement != null, "Expecting an instance of Data!");

			// Data has no name of its own in this scheme, so it reuses the qualified name of its
			// embedding parent; with no parent the result is an empty string.
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(myElement);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer embeddingElementSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				Debug.Assert(embeddingElementSerializer != null, "Cannot find serializer for " + embeddingElement.GetDomainClass().Name + "!");
				return embeddingElementSerializer.CalculateQualifiedName(directory, embeddingElement);
			}

			return String.Empty;
		}

		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Data myElement = element as Data;
			Debug.Assert(myElement != null, "Expecting an instance of Data!");

            // Same delegation as CalculateQualifiedName: the qualifier is the embedding parent's
            // qualifier, or empty when the Data is not embedded.
            ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(myElement);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer embeddingElementSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				Debug.Assert(embeddingElementSerializer != null, "Cannot find serializer for " + embeddingElement.GetDomainClass().Name + "!");
				return embeddingElementSerializer.GetMonikerQualifier(directory, embeddingElement);
			}

			return String.Empty;
		}

		#endregion
		#endregion
	}

	#endregion
}
