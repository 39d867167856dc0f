using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Globalization;
using System.Xml;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Serializer for ModuleShape.
	/// </summary>
	public class ModuleShapeSerializer : NodeShapeSerializer
	{
		#region Fields

		/// <summary>
		/// Lazily built on the first tag that is not "moduleShape", then reused for every later
		/// read by this serializer. Holds only non-abstract descendants, keyed by XmlTagName.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Lazily built on the first tag that is not "moduleShapeMoniker". Unlike derivedClasses it
		/// includes abstract descendants, because a moniker only refers to an element and never
		/// creates one.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion

		#region Constructor

		/// <summary>
		/// Specialized constructor for ModuleShapeSerializer.
		/// </summary>
		public ModuleShapeSerializer()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the name of the xml element that this instance of ModuleShapeSerializer will read/write.
		/// </summary>
		/// <value>A string representing the name of the element.</value>
		public override string XmlTagName
		{
			// Keeps the debugger from stepping into this constant getter.
			[DebuggerStepThrough]
			get { return "moduleShape"; }
		}

		/// <summary>
		/// Gets the name of the custom moniker xml element that this instance of ModuleShapeSerializer will read/write.
		/// </summary>
		/// <value>A string representing the name of the moniker element.</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "moduleShapeMoniker"; }
		}

		/// <summary>
		/// Gets the name of the xml attribute used to identify the ModelElement.
		/// </summary>
		/// <value>The name of the xml attribute used to identify the ModelElement.</value>
		public override string MonikerAttributeName
		{
			// Must match the attribute name that Write emits and CreateInstance reads.
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion

		#region ModelElement Overrides

		/// <summary>
		/// Reads the dependent values to create a instance of ModuleShape
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use for this serialization process.</param>
		/// <param name="element">The ModelElement to be populated</param>
		/// <param name="reader">XmlReader to read serialized information from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Child elements are read only when the attributes were read without failure.
			if (!serializationContext.Result.Failed)
			{
				// An empty element such as <moduleShape Id="..."/> has no children to step into.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// ReadElements consumes the child elements it recognizes. If the reader still
					// sits on an element afterwards, that child is unknown. It is reported and
					// skipped so the loop always advances instead of spinning on the same node.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Runs even after a failure, so the reader always leaves this element and ends up past
			// it, ready for the caller's next sibling.
			SerializationUtilities.Skip(reader);
		}

		#endregion

		#region ModelElementSerializer Overrides

		/// <summary>
		/// Tries to create an instance of the ModuleShape 
		/// </summary>
		/// <param name="serializationContext">Serialization information.</param>
		/// <param name="reader">An XmlReader to read the serialized form of the model element from.</param>
		/// <param name="partition">Partition to create model element instance in.</param>
		/// <returns>An in-memory ModelElement if we were able to create it, otherwise null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			ModelElement modelElement = null;

			// Returns null without reading when the context has already failed or the reader is
			// not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Case-sensitive, current-culture comparison against "moduleShape".
				if ((String.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0))
				{
					modelElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					//	Check whether this class has any derived classes and try to create an instance
					//	of one of those class.

					if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClassInfo = null;
					// A tag that matches neither this class nor any known descendant leaves the
					// result null and reports nothing here.
					if (derivedClasses.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The descendant's serializer must derive from ModuleShapeSerializer. The
						// assert checks this only in debug builds.
						ModuleShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as ModuleShapeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");

						// CreateInstance is virtual, so the descendant's override builds the
						// element of its own type.
						modelElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return modelElement;
		}

		/// <summary>
		/// Creates an instance of ModuleShape based on the current xml contents of reader. This method should generally not be overridden,
		/// since it handles saving the current instance into the SerializationResult.
		/// </summary>
		/// <param name="serializationContext">Serialization information.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="partition">The Partition to store the new model element in.</param>
		/// <returns>The created ModelElement.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");

			Guid id;
			try
			{
				// A missing Id is not fatal: a fresh Guid is used and a warning is recorded. Any
				// moniker in the file that pointed at the old identity will not resolve to this
				// element.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Throws FormatException or OverflowException on malformed text. The handlers
					// below report the value and return null instead of an element.
					id = new Guid(idString);
				}
				// The element is created with the file's Id so monikers elsewhere in the file
				// resolve to it.
				return new ModuleShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}

			return null;
		}

		/// <summary>
		/// Builds the lookup table of non-abstract classes derived from ModuleShape, keyed by their xml tag names.
		/// </summary>
		/// <param name="serializationContext">Serialization information.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory to look up domain classes in.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			// Uses the same current-culture comparison as the String.Compare on the tag name, so
			// lookup and direct match agree.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(ModuleShape.DomainClassId);
			Debug.Assert(thisClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> descendants = thisClass.AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendant in descendants)
				{
					Type descendantType = descendant.ImplementationClass;
					// Abstract classes cannot be instantiated, so their tags are never entries
					// here.
					if (!descendantType.IsAbstract)
					{
						DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (descendantSerializer != null)
						{
							string descendantXmlTagName = descendantSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(descendantXmlTagName))
							{
								// Two descendants with the same tag name make Dictionary.Add throw
								// ArgumentException. The assert reports this earlier in debug
								// builds.
								Debug.Assert(!derivedClasses.ContainsKey(descendantXmlTagName));
								derivedClasses.Add(descendantXmlTagName, descendant);
							}
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Reads all the moniker instances for class ModuleShape and sets the properties on sourceRolePlayer.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext that is used to serialize the link.</param>
		/// <param name="reader">An XmlReader to read the serialized form of the model element from.</param>
		/// <param name="sourceRolePlayer">The ModelElement playing the source role in the relationship.</param>
		/// <param name="relDomainClassId">Domain class Id for the relationship.</param>
		/// <param name="partition">Partition to store element moniker.</param>
		/// <returns>The Moniker that identifies the element.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null, "Invalid SerializationContext");
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null, "Invalid Xml reader");
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Case-sensitive, current-culture comparison against "moduleShapeMoniker".
				if ((String.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0))
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					//	Check whether this class has any derived classes and process the corresponding Moniker element.

					if (derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						ModuleShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as ModuleShapeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");

						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Reads a ModuleShape Moniker. The created Moniker should contain information to uniquely identify the model element.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext that is used to serialize the link.</param>
		/// <param name="reader">An XmlReader to read the serialized form of the model element from.</param>
		/// <param name="sourceRolePlayer">The ModelElement playing the source role in the relationship.</param>
		/// <param name="relDomainClassId">Domain class Id for the relationship.</param>
		/// <param name="partition">Partition to store element moniker.</param>
		/// <returns>The Moniker that identifies the element.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			//Read element identification info
			string monikerVal = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A missing or empty Id attribute is reported and no moniker is produced.
			if (string.IsNullOrEmpty(monikerVal))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid id = new Guid(monikerVal);
				// Normalizes any accepted Guid spelling (braces, no hyphens, upper case) to the
				// lower-case 8-4-4-4-12 "D" form. That is the form CalculateQualifiedName writes,
				// so keys built from either side compare equal.
				monikerVal = id.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the normalized Id, the relationship and ModuleShape's domain
				// class. The moniker is resolved against the store later, not here.
				Moniker moniker = new Moniker(new MonikerKey(monikerVal, relDomainClassId, ModuleShape.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;

				// Position information is kept only when the reader exposes it. It lets messages
				// about this moniker point at its place in the file.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}

				return moniker;
			}
			catch (FormatException)
			{
				// monikerVal still holds the unescaped text from the file here, because the
				// reassignment happens only after parsing succeeds.
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerVal);
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerVal);
			}

			return null;
		}

		/// <summary>
		/// Builds the lookup table of classes derived from ModuleShape, keyed by their moniker tag names.
		/// </summary>
		/// <param name="serializationContext">Serialization information.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory to look up domain classes in.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(ModuleShape.DomainClassId);
			Debug.Assert(thisClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> descendants = thisClass.AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendant in descendants)
				{
					DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (descendantSerializer != null)
					{
						string descendantMonikerTagName = descendantSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(descendantMonikerTagName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(descendantMonikerTagName));
							derivedClassMonikers.Add(descendantMonikerTagName, descendant);
						}
					}
				}
			}
		}

		#region ModelElement Serializer Overrides

		/// <summary>
		/// Write the moniker of the ModuleShape
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use for this serialization process.</param>
		/// <param name="element">The element that is to be serialized</param>
		/// <param name="writer">The XmlWriter that is to be used to write the serialized data to its destination</param>
		/// <param name="relSerializer">The DomainRelationshipXmlSerializer that may be called to serialize any valid monikerable connected elements.</param>
		/// <param name="sourceRolePlayer">The source rolePlayer for the serialization process (the owner of the relationship).</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");

			// The identifier is the element Id in "D" form, the same form CreateMonikerInstance
			// produces when reading.
			String identifier = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(identifier));

			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, identifier);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes an instance of ModuleShape as an XmlElement
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use for this serialization process.</param>
		/// <param name="element">The ModelElement to serialize</param>
		/// <param name="writer">The XmlWriter that is to be used to write the serialized data to its destination</param>
		/// <param name="rootElementSettings">Settings to use when serializing the root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// A namespace is written only when root settings supply one. Otherwise the element is
			// written without a namespace.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			// ToString(4) throws ArgumentException unless all four version components are set.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Written before the other attributes and read back by CreateInstance. Its name must
			// match MonikerAttributeName ("Id").
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Children are skipped after a failure, but the end element is still written so the
			// document stays well-formed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// Closes the element opened above. Every path through this method reaches it.
			writer.WriteEndElement();
		}

		#endregion

		/// <summary>
		/// Returns the identifier that should be used to represent an instance of ModuleShape.
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory with which this serializer is associated.</param>
		/// <param name="element">The ModelElement instance for which a moniker needs to be calculated.</param>
		/// <returns>A string representation of the moniker for the element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			ModuleShape instance = element as ModuleShape;
			Debug.Assert(instance != null, "Expecting an instance of ModuleShape!");

			// Same "D" formatting as Write, so the written monikers match the written Ids.
			return instance.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Calculates the moniker qualifier for ModuleShape
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory with which this serializer is associated.</param>
		/// <param name="element">The ModelElement instance for which partial moniker needs to be calculated.</param>
		/// <returns>A string representation of the qualifier for the element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			// The Guid alone identifies a ModuleShape, so no qualifier is added.
			return String.Empty;
		}
	}
}
