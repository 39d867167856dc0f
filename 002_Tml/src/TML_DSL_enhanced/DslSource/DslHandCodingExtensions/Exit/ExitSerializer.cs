namespace Caldetix.Studio.Tml
{
	using System;
	using System.Xml;
	using System.Diagnostics;
	using System.Globalization;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	using Microsoft.VisualStudio.Modeling;

	public class ExitSerializer : StateSerializer
	{
		/// <summary>
		/// Maps a derived class's XML tag to its class info, built lazily on the first unmatched
		/// tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a derived class's moniker tag to its class info, built lazily like derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// This is the tag TryCreateInstance compares against, and the one Write emits.
				return "exit";
			}
		}

		/// <summary>
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "exitMoniker";
			}
		}

		/// <summary>
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// The moniker attribute has the same name as the element's own Id attribute,
				// because both carry the element's Guid.
				return "Id";
			}
		}

		/// <summary>
		/// Reads a DomainClassElement from the given stream.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param> 
		/// <param name="element">The model element that represents the root of the Dsl, as created from TryCreateInstance.</param>
		/// <param name="reader">The XmlReader to read from.  Must not be null.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			
			Debug.Assert(element != null);
			
			if (element == null)
				throw new ArgumentNullException("element");
			
			Debug.Assert(reader != null);
			
			if (reader == null)
				throw new ArgumentNullException("reader");

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					
					// Each pass lets the base read the child elements it recognizes. If the reader
					// still rests on an element afterwards, nothing claimed it: it is reported and
					// skipped so the loop always advances and cannot spin on the same node.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						base.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed
						&& !reader.EOF
						&& (reader.NodeType == XmlNodeType.Element))
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader); // report error
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Finish reading the element so we position ourselves properly for the next element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Recursively reads the required attributes from the XmlReader and sets the
		/// corresponding properties on the current ModelElement.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param> 
		/// <param name="element">The current ModelElement.</param> 
		/// <param name="reader">The XmlReader from which to get the property values.  Must not be null.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Update the attributes of the superclass before doing such for my own.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read and write assume the element is an Exit; only the debug assertion checks this.
			Exit objectInstance = element as Exit;
			Debug.Assert(objectInstance != null, "Expecting an instance of Exit");
			
			if (!serializationContext.Result.Failed)
			{
				string value = reader.GetAttribute("type");
				// An absent attribute leaves Type untouched. A value that does not parse is
				// reported as ignored and does not fail the read.
				if (value != null)
				{
					ExitTypeEnum typeValue;
					if (SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(value), out typeValue))
						objectInstance.Type = typeValue;
					else
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader,
							"type", typeof(ExitTypeEnum), value);
				}
			}
		}

		/// <summary>
		/// Creates and initializes an instance of this DomainClass if this DomainClassSerializer is associated with the XmlTagName of the current XmlReader and if instances of this model element can be created in the specified partition.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param>
		/// <param name="reader">The XmlReader from where to create the instance of the DomainClass.</param>
		/// <param name="partition">The Partition into which the new instance is being created.</param>
		/// <returns>The method should return null if the reader is not initialized.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				// Check if we represent the current XmlElement.
				string elementName = reader.LocalName;
				// An exact tag match creates an Exit here; any other tag falls back to the
				// derived-class lookup.
				if (string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// this assumes that we are inheriting directly from a concrete type...
					
					if (derivedClasses == null) // Lazy initialization of the lookup table.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					
					Debug.Assert(derivedClasses != null);
					DomainClassInfo domainClassInfo = null;
					// An unknown tag, or a tag bound to no class, leaves element null. That tells
					// the caller this serializer does not handle the current node.
					if (derivedClasses.TryGetValue(elementName, out domainClassInfo)
					&& (domainClassInfo != null))
					{
						// The derived class's serializer must itself be an ExitSerializer, because
						// its own CreateInstance builds the element for the derived tag.
						ExitSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as ExitSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates and initializes an instance of this DomainClass from the XmlReader.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param>
		/// <param name="reader">The XmlReader from where to create the instance of the DomainClass.</param>
		/// <param name="partition">The Partition into which the new instance is being created.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idAttr = reader.GetAttribute("Id");
			
			Guid id;
			ModelElement element;
			try
			{
				// A missing Id is not fatal: a fresh Guid is generated, a message is logged, and
				// the element is still created. A malformed Id instead yields null and no element.
				if (string.IsNullOrEmpty(idAttr))
				{
					id = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idAttr);
				}

				// The parsed or generated Guid becomes the element's Id, so monikers written with
				// that Id resolve back to this element.
				element = new Exit(
					partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
						);
			}
			catch (ArgumentNullException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttr);
				element = null;
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttr);
				element = null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttr);
				element = null;
			}
			
			return element;
		}

		/// <summary>
		/// Lazy initialization of the derivedClasses lookup table.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory of the current PartitionInstance.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Retrieve all descendants of my class and store them all in a dictionary
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(Exit.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo item in allDescendants)
				{
					Type implementationClass = item.ImplementationClass;
					// Abstract classes are left out because no instance can be created for their
					// tag. Classes with no serializer or an empty tag are left out as well.
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(item.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws on a duplicate key. Two descendants
								// sharing a tag therefore fail outside debug builds too, not only
								// at the assertion.
								Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
								this.derivedClasses.Add(tagName, item);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a moniker based on the given information, or null if this can't be read by this serializer.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param> 
		/// <param name="reader">The XmlReader to read from.  Must not be null.</param>
		/// <param name="sourceRolePlayer">The element that is at the "source" end of relationship whose partner is being reconstructed by this method.</param>
		/// <param name="relDomainClassId">ID of the DomainClass of the SerializationBehavior that handles the relationship of the given moniker.</param>
		/// <param name="partition">The Partition of the DomainModel is being currently read from.</param>
		/// <returns>Moniker object based on values in stream, null if the stream does not represent the contents of a moniker for the DomainClass being read by this serializer.</returns>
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

			Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				// Check if we represent the current XmlElement.
				string elementName = reader.LocalName;
				// The moniker tag is matched first; derived classes are looked up only when the
				// tag differs.
				if (string.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// this assumes that we are inheriting directly from a concrete type...

					if (derivedClassMonikers == null) // Lazy initialization of the lookup table.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo domainClassInfo = null;
					if (derivedClassMonikers.TryGetValue(elementName, out domainClassInfo)
					&& (domainClassInfo != null))
					{
						ExitSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as ExitSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Returns a moniker based on the given information, or null if this can't be read by this serializer.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param> 
		/// <param name="reader">The XmlReader to read from.  Must not be null.</param>
		/// <param name="sourceRolePlayer">The element that is at the "source" end of relationship whose partner is being reconstructed by this method.</param>
		/// <param name="relDomainClassId">ID of the DomainClass of the SerializationBehavior that handles the relationship of the given moniker.</param>
		/// <param name="partition">The Partition of the DomainModel is being currently read from.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string attr = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// A missing or empty attribute is reported and yields null, so no moniker is created
			// for this node.
			if (string.IsNullOrEmpty(attr))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				Guid monikerId = new Guid(attr);
				// Parsing and re-formatting in "D" form makes the key match what
				// CalculateQualifiedName writes. For example, a braced or uppercase Guid becomes
				// the 36-character lowercase hyphenated form, so both spellings resolve to the
				// same element.
				attr = monikerId.ToString("D", CultureInfo.CurrentCulture);

				Moniker moniker = new Moniker(
					new MonikerKey(attr, relDomainClassId, Exit.DomainClassId, partition.Store)
					, partition.Store
					);
				// The file and the position of the reference are stored on the moniker so later
				// messages about it can point to where it was read.
				moniker.Location = serializationContext.Location;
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
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, this.MonikerAttributeName, typeof(Guid), attr);
				return null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, this.MonikerAttributeName, typeof(Guid), attr);
				return null;
			}
		}

		/// <summary>
		/// Lazy initialization of the derivedClassMonikers lookup table.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory of the current PartitionInstance.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Retrieve all descendants of my class and store them all in a dictionary
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(Exit.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				// Unlike the instance table, abstract classes are kept here. A moniker only builds
				// a Moniker and never instantiates the class it names.
				foreach (DomainClassInfo item in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(item.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(tagName));
							this.derivedClassMonikers.Add(tagName, item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a Moniker for the given element using the given XmlWriter.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param> 
		/// <param name="element">The element represented by the moniker.</param> 
		/// <param name="writer">The XmlWriter to write to.  Must not be null.</param>
		/// <param name="sourceRolePlayer">The model element that is being serialized; it plays one role in the relationship (the source one) and needs a moniker for the other role (the "target" one).</param>
		/// <param name="relSerializer">The serializer for the DomainRelationship that relates the given ModelElement and all its monikers to other elements.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");

			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");

			Debug.Assert(relSerializer != null);
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");

			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

			writer.WriteStartElement(this.MonikerTagName);
			// The moniker is written as an exitMoniker element whose Id attribute holds the
			// element's Guid. sourceRolePlayer and relSerializer are only checked for null.
			writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes to the given XmlWriter.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param> 
		/// <param name="element">The ModelElement to be written.  Must not be null.</param> 
		/// <param name="writer">The XmlWriter to write to.  Must not be null.</param>
		/// <param name="rootElementSettings">The RootElementSettings.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Write start element and deal with variable namespaces.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			// Store version number if needed.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			
			// Store model element specific attributes (before writing child elements).
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}

			// The element is closed even when the result has failed, so the output stays
			// well-formed.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes each of the XML attributes of the given ModelElement.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext for the serialization operation.</param> 
		/// <param name="element">The model element whose properties we are trying to serialize.</param> 
		/// <param name="writer">The XmlWriter to write to.  Must not be null.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Update the attributes of the superclass before doing such for my own.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			Exit objectInstance = element as Exit;
			Debug.Assert(objectInstance != null, "Expecting an instance of Exit");

			if (!serializationContext.Result.Failed)
			{
				ExitTypeEnum value = objectInstance.Type;
				string attrValue = SerializationUtilities.GetString<ExitTypeEnum>(serializationContext, value);
				
				if (!serializationContext.Result.Failed)
				{
					// "Return" is the default value and is only written when
					// optional properties with default values are requested.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue
					|| (string.CompareOrdinal(attrValue, "Return") != 0))
						writer.WriteAttributeString("type", attrValue);
				}
			}
		}

		/// <summary>
		/// Calculates the qualified name for the monikers in the Xml serialization format.
		/// Unless the element is a root element, the return value of this method should be
		/// paired with a <see cref="GetMonikerQualifier"/> value.
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory.</param>
		/// <param name="element">The model element.</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Exit objectInstance = element as Exit;
			Debug.Assert(objectInstance != null, "Expecting an instance of Exit!");
			// The same "D" format is used by CreateMonikerInstance, so written monikers and parsed
			// keys compare equal.
			return objectInstance.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The qualifier that would be produced by serializing the Moniker of the ModelElement to Xml.
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory.</param>
		/// <param name="element">The model element.</param>
		/// <returns>The Xml qualifier string.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			// The qualifier is always empty; the Guid alone forms the moniker key.
			return string.Empty;
		}
	}
}
