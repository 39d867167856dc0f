using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.TextTemplating;

namespace Caldetix.Studio.Tml
{
    /// <summary>
    /// Serializer AudioSerializer for Audio
    /// </summary>
    public partial class AudioSerializer : DomainClassXmlSerializer
    {
		/// <summary>
		/// Maps an XML tag name to a non-abstract descendant of Audio, so TryCreateInstance can
		/// create derived elements whose tag is not 'audio'. It stays null until the first
		/// unmatched tag and is then built once for this serializer instance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a moniker tag name to a descendant of Audio for TryCreateMonikerInstance. Like
		/// derivedClasses, it is built lazily on first need.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// AudioSerializer Constructor
		/// </summary>
		public AudioSerializer()
        {
        }
        #endregion

		#region Persistence Overrides
		/// <summary>
		/// XML tag name for Audio is 'audio'
		/// </summary>
		public override string XmlTagName
        {
			[DebuggerStepThrough]
			get { return "audio"; }
        }

		/// <summary>
		/// If Audio supports direct monikerization, then the XML tag name for the Audio could be written here.
		/// If it does not support direct monikerization, it should return empty string.
		/// </summary>
		public override string MonikerTagName
		{
			// An element's local name is never empty, so with this empty the direct branch in
			// TryCreateMonikerInstance never matches and only derived moniker tags can resolve.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// If Audio supports direct monikerization, then the XML attribute for the moniker attribute could be written here.
		/// If it does not support direct monikerization, it should return empty string.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Serializes the input ModelElement.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">model element being serialized</param>
		/// <param name="reader">The XmlReader being read.</param>
		/// <exception cref="ArgumentNullException">serializationContext or element or reader is null.</exception>
		/// <exception cref="InvalidOperationException">The reader is not at an appropriate state to start reading.</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Attributes must be read while the reader is still on the start tag; once it moves to
			// the children, GetAttribute no longer sees them.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				// An empty element such as <audio/> has no children and no end tag, so child
				// reading is skipped entirely.
				if (!reader.IsEmptyElement)
				{
                    // Move to the first child
                    SerializationUtilities.SkipToFirstChild(reader);
					// The loop stops at the first non-element node, normally the closing tag, or
					// as soon as the context records a failure.
					while (!serializationContext.Result.Failed &&
						!reader.EOF &&
						reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						//Helps us in dumping unhandled elements.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// ReadElements consumes nothing here, so every child element is
							// reported as unexpected and skipped. This keeps the loop advancing
							// instead of spinning on the same node.
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// This runs even after a failure so the reader always moves past the Audio element and
			// the caller resumes at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the element attributes from the input XmlReader and sets the corresponding properties
		/// on the input ModelElement.
		/// </summary>
		/// <remarks>This method assumes that it is called while reading the Audio element. The
		/// current node before calling this method MUST BE "Audio" element.</remarks>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">model element being serialized</param>
		/// <param name="reader">The XmlReader being read.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Make sure the input ModelElement is of the expected type.
			Audio instanceOfAudio = element as Audio;
			// Precondition: element must be an Audio. Only the debug assertion checks it.
			Debug.Assert(instanceOfAudio != null, "Expecting an instance of Audio");
			string stringValue;
			string xMLAttributeValue;
			AudioHandlerEnum handlerAttributeValue;
			short countAttributeValue;
			bool markAttributeValue;
			// Each attribute block runs only while the context has not failed, so one failure
			// stops the remaining attributes from being read.
			if (!serializationContext.Result.Failed)
			{
				// If the attribute is absent, the property keeps the value it had on the freshly
				// created instance. If the value cannot be converted, it is reported and the
				// property is left unchanged.
				stringValue = reader.GetAttribute("content");
				if (null != stringValue)
				{
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(stringValue), out xMLAttributeValue))
					{
						// Initialize the 'Content' attribute on the instance of 'Audio' with the  value retreived from the xml
						instanceOfAudio.Content = xMLAttributeValue;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "content", typeof(string), stringValue);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// The attribute name is case-sensitive and must match the writer's "xML", or the
				// value will not round-trip.
				stringValue = reader.GetAttribute("xML");
				if (null != stringValue)
				{
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(stringValue), out xMLAttributeValue))
					{
						// Initialize the 'XML' attribute on the instance of 'Audio' with the  value retreived from the xml
						instanceOfAudio.XML = xMLAttributeValue;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "xML", typeof(string), stringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				stringValue = reader.GetAttribute("handler");
				if (null != stringValue)
				{
					// A name that is not a member of AudioHandlerEnum fails conversion and is
					// reported, not applied.
					if (SerializationUtilities.TryGetValue<AudioHandlerEnum>(SerializationUtilities.UnescapeXmlString(stringValue), out handlerAttributeValue))
					{
						// Initialize the 'Handler' attribute on the instance of 'Audio' with the  value retreived from the xml
						instanceOfAudio.Handler = handlerAttributeValue;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "handler", typeof(AudioHandlerEnum), stringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				stringValue = reader.GetAttribute("count");
				if (null != stringValue)
				{
					// The value must fit a short, -32768 to 32767. For example, count="40000"
					// fails conversion and is reported.
					if (SerializationUtilities.TryGetValue<short>(SerializationUtilities.UnescapeXmlString(stringValue), out countAttributeValue))
					{
						// Initialize the 'Count' attribute on the instance of 'Audio' with the  value retreived from the xml
						instanceOfAudio.Count = countAttributeValue;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "count", typeof(short), stringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				stringValue = reader.GetAttribute("mark");
				if (null != stringValue)
				{
					if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(stringValue), out markAttributeValue))
					{
						// Initialize the 'Mark' attribute on the instance of 'Audio' with the  value retreived from the xml
						instanceOfAudio.Mark = markAttributeValue;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "mark", typeof(bool), stringValue);
					}
				}
			}
		}

		/// <summary>
		/// Reads the child elements of the Audio element. Audio has no child elements.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">model element being serialized</param>
		/// <param name="reader">The XmlReader being read.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
        }

		#endregion

		#region Create

		/// <summary>
		/// Attempts to create an instance of the XML.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="partition"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">serializationContext or reader or partition is null.</exception>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			ModelElement result = null;
			// Null is returned for anything but an element node, or after a failure, so the caller
			// can offer the node to another serializer.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// This compares under the current culture, the same comparer used for the derived
				// table, so direct and derived tag matches follow one rule.
				if (0 == string.Compare(localName, XmlTagName, StringComparison.CurrentCulture))
				{
					result = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built from the first partition's DomainDataDirectory and reused
					// for all later calls, whatever partition they pass.
					if (null == derivedClasses)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory); // LAZY INITIALIZE

					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedInfo;
                    // An unknown tag leaves result null rather than raising an error.
                    if (derivedClasses.TryGetValue(localName, out derivedInfo) && derivedInfo != null)
                    {
                        // Derived serializers must derive from AudioSerializer. Only the debug
                        // assertion checks that the cast succeeded.
                        AudioSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as AudioSerializer;
                        Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedInfo.Name + "!");
                        result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
                    }
				}
			}

			return result;
		}

		/// <summary>
		/// Creates an instance of the DomainClass for which serializer is written.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The instance is created with no property assignments, so it holds its defaults. Read
			// applies the XML attributes afterwards.
			return new Audio(partition, new PropertyAssignment[0]);
		}

		#endregion

		#region Instantiate Derived Classes

		/// <summary>
		/// Constructs a dictionary of derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context required to obtain the Serializer for the derived classes</param>
		/// <param name="domainDataDirectory">DomainDataDirectory instance for the domain model.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Precondition: called at most once, while the table is still null.
			Debug.Assert(derivedClasses == null);

			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo rootInfo;
			rootInfo = domainDataDirectory.GetDomainClass(Audio.DomainClassId);
			Debug.Assert(rootInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerived = rootInfo.AllDescendants;
			if (allDerived != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDerived)
				{
					Type domainType = derivedClassInfo.ImplementationClass;
					// Abstract descendants cannot be instantiated, so their tags are never entered
					// and never resolve.
					if (domainType.IsAbstract)
						continue;

					// Descendants with no registered serializer, or whose serializer has an empty
					// tag, are left out and cannot be matched by tag.
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (derivedSerializer != null)
					{
						string derivedClassTagName = derivedSerializer.XmlTagName;
						if (!string.IsNullOrEmpty(derivedClassTagName))
						{
							// Dictionary.Add throws ArgumentException on a duplicate key, so two
							// descendants sharing a tag break table construction. The assertion
							// only reports it earlier in debug builds.
							Debug.Assert(!derivedClasses.ContainsKey(derivedClassTagName));
							derivedClasses.Add(derivedClassTagName, derivedClassInfo);
						}
					}
				}
			}
		}
		#endregion

		#region Monikers

		/// <summary>
		/// Attempts to create an instance of a moniker, if there is a match.
		/// </summary>
		/// <returns>A new instance or null.</returns>
		/// <exception cref="ArgumentNullException">serializationContext or reader or sourceRolePlayer or partition is null.</exception>
		/// <exception cref="InvalidOperationException">The reader is not at an appropriate state to start reading.</exception>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			Moniker result = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (0 == string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture))
				{
					result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (null == derivedClassMonikers)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory); // LAZY INITIALIZE

					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedInfo;
                    if (derivedClassMonikers.TryGetValue(localName, out derivedInfo) && derivedInfo != null)
                    {
                        AudioSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as AudioSerializer;
                        Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedInfo.Name + "!");
                        result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
				}
			}

			return result;
		}

		/// <summary>
		/// Creates an instance of a moniker given an XML input.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="reader">The XmlReader to use.</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassId of the relationship to which
		/// the moniker (being deserialized) belongs</param>
		/// <param name="partition">Partition.</param>
		/// <returns>Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Audio cannot be read from a moniker. Derived serializers reached through the moniker
			// table must override this, or the call at the derived lookup throws.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Constructs a dictionary of derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context required to obtain the Serializer for the derived classes</param>
		/// <param name="domainDataDirectory">DomainDataDirectory instance for the domain model.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);

			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo rootInfo;
            rootInfo = domainDataDirectory.GetDomainClass(Audio.DomainClassId);
			Debug.Assert(rootInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerived = rootInfo.AllDescendants;
			if (allDerived != null)
			{
				// Unlike the instance table, abstract descendants are not skipped here.
				foreach (DomainClassInfo derivedClassInfo in allDerived)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (derivedSerializer != null)
					{
						string derivedClassTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClassTagName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(derivedClassTagName));
							derivedClassMonikers.Add(derivedClassTagName, derivedClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write a moniker for a model element.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">model element being monikerized</param>
		/// <param name="writer">writer being used</param>
		/// <param name="sourceRolePlayer">Role player for the relationship.</param>
		/// <param name="relSerializer">Serializer of the relationship to which the moniker belongs.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// This reports the problem through the context instead of throwing, and nothing is
			// written.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "Audio");
		}
		#endregion

		#region Write/Save
		/// <summary>
		/// Serializes the input ModelElement.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">model element being serialized</param>
		/// <param name="writer">The XmlWriter being written.</param>
		/// <param name="rootElementSettings">Container for the information for the root element of the documents that contain the serialized data.</param>
		/// <exception cref="ArgumentNullException">serializationContext or element or writer is null.</exception>
		/// <exception cref="InvalidOperationException">The writer is not at an appropriate state to start writing.</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// The namespace is emitted only when root settings carry a non-empty target namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); // Emit Version 4 - major.minor.build.revision

			// Attributes must precede any child content in XmlWriter, so properties are written
			// before elements.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The element is always closed, even after a failure, so the writer's element nesting
			// stays balanced.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the property values of the Audio that should be
		/// serialized as attributes of the element.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">model element being serialized</param>
		/// <param name="writer">The XmlWriter being used.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Audio instanceOfAudio = element as Audio;
			Debug.Assert(instanceOfAudio != null, "Expecting an instance of Audio");
			string stringValue;
			AudioHandlerEnum handlerAttributeValue;
			string handlerAttributeStringValue;
			short countAttributeValue;
			string countAttributeStringValue;
			bool markAttributeValue;
			string markAttributeStringValue;
			if (!serializationContext.Result.Failed)
			{
				stringValue = instanceOfAudio.Content;
				if (!serializationContext.Result.Failed)
				{
					// A null Content and an empty Content both produce no attribute, so the two
					// cannot be told apart on reading.
					if (!string.IsNullOrEmpty(stringValue)) writer.WriteAttributeString("content", stringValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				stringValue = instanceOfAudio.XML;
				if (!serializationContext.Result.Failed)
				{
					if (!string.IsNullOrEmpty(stringValue)) writer.WriteAttributeString("xML", stringValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				handlerAttributeValue = instanceOfAudio.Handler;
				// Conversion to text can fail the context, which is why the result is checked
				// before writing.
				handlerAttributeStringValue = SerializationUtilities.GetString<AudioHandlerEnum>(serializationContext, handlerAttributeValue);
				if (!serializationContext.Result.Failed)
				{
					// The value is omitted when its text equals "Prompt", unless the context asks
					// for defaults. On reading, a missing attribute leaves whatever the new
					// instance holds, so round-trips rely on that being Prompt.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || !(string.CompareOrdinal(handlerAttributeStringValue, "Prompt") == 0))
					{
						writer.WriteAttributeString("handler", handlerAttributeStringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				countAttributeValue = instanceOfAudio.Count;
				countAttributeStringValue = SerializationUtilities.GetString<short>(serializationContext, countAttributeValue);
				if (!serializationContext.Result.Failed)
				{
					// Zero is omitted unless defaults are requested. For example, Count 5 writes
					// count="5", while Count 0 writes nothing.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || !(string.CompareOrdinal(countAttributeStringValue, "0") == 0))
					{
						writer.WriteAttributeString("count", countAttributeStringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				markAttributeValue = instanceOfAudio.Mark;
				markAttributeStringValue = SerializationUtilities.GetString<bool>(serializationContext, markAttributeValue);
				if (!serializationContext.Result.Failed)
				{
					// The text from GetString is compared ordinally with "False", so only that
					// exact spelling is treated as the default and omitted.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || !(string.CompareOrdinal(markAttributeStringValue, "False") == 0))
					{
						writer.WriteAttributeString("mark", markAttributeStringValue);
					}
				}
			}
		}

		/// <summary>
		/// Serializes the elements of the Audio that should be
		/// serialized as sub elements.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">model element being serialized</param>
		/// <param name="writer">The XmlWriter being used.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		#endregion
	}
}
