using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;

using Caldetix.Studio.Tml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	#region AudioPresentationSerializer
	/// <summary>
	/// AudioPresentationSerializer.
	/// </summary>
	public class AudioPresentationSerializer : PresentationBaseSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each concrete derived class to its DomainClassInfo. It is built
		/// lazily by ConstructDerivedClassesLookupTable.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;	// dictionary of QName => DomainClassInfo
		/// <summary>
		/// Maps each derived class's moniker tag name to its DomainClassInfo. It is built lazily by
		/// ConstructDerivedClassMonikersLookupTable.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;	// dictionary of QName => DomainClassInfo
		/// <summary>
		/// Ctor
		/// </summary>
		public AudioPresentationSerializer()
		{
		}
		/// <summary>
		/// XmlTagName
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "audioPresentation";
			}
		}
		/// <summary>
		/// Does not define a MonikerTagName.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// this element doesn't have a Moniker
				return string.Empty;
			}
		}

		/// <summary>
		/// Does not define a MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// this element doesn't have a Moniker
				return string.Empty;
			}
		}

		/// <summary>
		/// Calls ReadAttributes and ReadElements methods.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">model element into which the content has to be read.</param>
		/// <param name="reader">XML reader from which the content has to be read.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Continue reading properties only if there is no error in serialization
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Serialization is successful for attributes, now read child elements
				SerializationUtilities.SkipToFirstChild(reader);
				// The loop ends at the parent's end tag, at the end of input, or on the first
				// failure.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					// Still being on an element after ReadElements means ReadChildElements did not
					// recognise its tag. It is reported, then skipped so the outer loop can go on
					// to the next sibling.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Unexpected XML Element
                        TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skip past the rest of the content
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This consumes the end tag, or the whole element when it is empty. The caller then
			// continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read value for the type property
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="element"></param>
		/// <param name="reader"></param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			AudioPresentation owner = element as AudioPresentation;
			Debug.Assert(owner != null, "Expecting an instance of AudioPresentation");

			// Stop here if there are problems reading parent attributes
			if (serializationContext.Result.Failed) return;
			string attributeValue;
			AudioTypeEnum value;

			// type
			attributeValue = reader.GetAttribute("type");
			// A missing attribute leaves Type at whatever value the new instance already holds.
			if(attributeValue != null)
			{
				// The raw value is unescaped before parsing. A value that is not an AudioTypeEnum
				// member is reported and ignored, and Type keeps its current value.
				if(SerializationUtilities.TryGetValue<AudioTypeEnum>(SerializationUtilities.UnescapeXmlString(attributeValue), out value))
				{
					owner.Type = value;
				}
				else
				{
					TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(AudioTypeEnum), attributeValue);
				}
			}
		}

		/// <summary>
		/// Reads child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">model element into which the content has to be read.</param>
		/// <param name="reader">XML reader from which the content has to be read.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);

			// Can we read any child elements?
			AudioPresentation owner = element as AudioPresentation;
			Debug.Assert(owner != null, "Expecting an instance of AudioPresentation!");
			// Children are read here only if the base class left the reader on an element and
			// nothing has failed.
			if (serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element) return;

			ReadChildElements(serializationContext, owner, reader);
		}

		private static void ReadChildElements(SerializationContext serializationContext, AudioPresentation element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				switch (reader.LocalName)
				{
					case "audio":
						// An empty "audio" element has no children, so it is just stepped over.
						if(reader.IsEmptyElement) SerializationUtilities.Skip(reader);
						else
						{
							SerializationUtilities.SkipToFirstChild(reader);
							// On return the reader is on the closing "audio" tag, or on an element
							// that could not be read. Skip then moves past it.
							ReadAudioPresentationHasAudioInstances(serializationContext, element, reader);
							// This moves past the end of the "audio" container, so the outer loop
							// sees the next sibling.
							SerializationUtilities.Skip(reader);
						}
						break;
					case "grammars":
						if(reader.IsEmptyElement) SerializationUtilities.Skip(reader);
						else
						{
							SerializationUtilities.SkipToFirstChild(reader);
							ReadAudioPresentationHasGrammarsInstances(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						break;
					default:
						// Any other tag ends this loop with the reader still on that element. Read
						// then reports it as unexpected and skips it.
						return;
				}
			}
		}


		private static void ReadAudioPresentationHasAudioInstances(SerializationContext serializationContext, AudioPresentation element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Create an instance of class Audio
				DomainClassXmlSerializer newInstanceSerializer = serializationContext.Directory.GetSerializer(Audio.DomainClassId);
				Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for Audio!");
				Audio newElement = newInstanceSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Audio;

				if (newElement != null)
				{
					// Add to the collection
					element.Audio.Add(newElement);
					// TryCreateInstance may have created a subclass of Audio, so its content is
					// read by the serializer for the actual class, not by the Audio serializer.
					newInstanceSerializer = serializationContext.Directory.GetSerializer(newElement.GetDomainClass().Id);
					Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for " + newElement.GetDomainClass().Name + "!");
					newInstanceSerializer.Read(serializationContext, newElement, reader);
				}
				else
				{
                    // Maybe we can create a relationship.
                    Type elementType = typeof(AudioPresentationHasAudio);
                    DomainRelationshipXmlSerializer relcreator = serializationContext.Directory.GetSerializer(AudioPresentationHasAudio.DomainClassId) as DomainRelationshipXmlSerializer;
                    Debug.Assert(relcreator != null, "Cannot find serializer for AudioPresentationHasAudio!");
                    AudioPresentationHasAudio newElementLink = relcreator.TryCreateInstance(serializationContext, reader, element.Partition) as AudioPresentationHasAudio;
                    if (newElementLink != null)
                    {
                        // A link of exactly the base relationship type should have been written in
                        // short form, with only the role player inside "audio". WriteChildElements
                        // writes only derived link types in full, so a full base link gets a
                        // warning but is still read.
                        if (newElementLink.GetType() == elementType)
                        {
                            // This relationship is not external, report a warning.
                            TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(AudioPresentationHasAudio));
                        }
                        // Only the source role is set here: the containing presentation is implied
                        // by nesting. The link's own serializer reads the rest of the link's
                        // content.
                        DomainRoleInfo.SetRolePlayer(newElementLink, AudioPresentationHasAudio.AudioPresentationDomainRoleId, element);
                        newInstanceSerializer = serializationContext.Directory.GetSerializer(newElementLink.GetDomainClass().Id);
                        Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for " + newElementLink.GetDomainClass().Name + "!");
                        newInstanceSerializer.Read(serializationContext, newElementLink, reader);
                    }
                    else
                    {
                        // Skip past the rest of the content
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
		}

		private static void ReadAudioPresentationHasGrammarsInstances(SerializationContext serializationContext, AudioPresentation element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Create an instance of class Grammar
				DomainClassXmlSerializer newInstanceSerializer = serializationContext.Directory.GetSerializer(Grammar.DomainClassId);
				Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for Grammar!");
				Grammar newElement = newInstanceSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Grammar;

				if (newElement != null)
				{
					// Add to the collection
					element.Grammars.Add(newElement);
					newInstanceSerializer = serializationContext.Directory.GetSerializer(newElement.GetDomainClass().Id);
					Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for " + newElement.GetDomainClass().Name + "!");
					newInstanceSerializer.Read(serializationContext, newElement, reader);
				}
				else
				{
                    // Maybe we can create a relationship.
                    Type elementType = typeof(AudioPresentationHasGrammars);
                    DomainRelationshipXmlSerializer relcreator = serializationContext.Directory.GetSerializer(AudioPresentationHasGrammars.DomainClassId) as DomainRelationshipXmlSerializer;
                    Debug.Assert(relcreator != null, "Cannot find serializer for AudioPresentationHasGrammars!");
                    AudioPresentationHasGrammars newElementLink = relcreator.TryCreateInstance(serializationContext, reader, element.Partition) as AudioPresentationHasGrammars;
                    if (newElementLink != null)
                    {
                        // A full link of exactly the base type should have been in short form, so
                        // a warning is reported but the link is kept.
                        if (newElementLink.GetType() == elementType)
                        {
                            // This relationship is not external, report a warning.
                            TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(AudioPresentationHasGrammars));
                        }
                        DomainRoleInfo.SetRolePlayer(newElementLink, AudioPresentationHasGrammars.AudioPresentationDomainRoleId, element);
                        newInstanceSerializer = serializationContext.Directory.GetSerializer(newElementLink.GetDomainClass().Id);
                        Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for " + newElementLink.GetDomainClass().Name + "!");
                        newInstanceSerializer.Read(serializationContext, newElementLink, reader);
                    }
                    else
                    {
                        // Skip past the rest of the content
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
		}



		/// <summary>
		/// Creates instance of the element or its subclasses.
		/// </summary>
		/// <param name="serializationContext">Serialization context for reporting serialization error, if any.</param>
		/// <param name="reader">Reader to read the current element from.</param>
		/// <param name="partition">Partition in which the model element should be created.</param>
		/// <returns>Created instance.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			ModelElement newElement = null;

			// Stop here if there are problems reading parent attributes
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// If we get the tag name
				if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Search amongst derived classes
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// A derived class's serializer must derive from
						// AudioPresentationSerializer. Otherwise the cast yields null and the call
						// below fails.
						AudioPresentationSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as AudioPresentationSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// A null result means the tag is neither this class nor a known derived class. Callers
			// then try other paths, such as reading a link.
			return newElement;
		}

		/// <summary>
		/// Creates an instance of the element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader from which the content has to be read.</param>
		/// <param name="partition">partition in which the new element is to be created.</param>
		/// <returns>Returns Created element as model element.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new AudioPresentation(partition);
		}

		/// <summary>
		/// Constructs Dictionary of derived classes that can be serialized for this XmlSerializer class.
		/// This method is queried by the code calling TryReadInstance(serializationContext, reader, id). This method is only called once.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);

			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(AudioPresentation.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// This local shadows the field of the same name; the field is reached through "this".
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClass.AllDescendants;
			{
				if (derivedClasses != null)
				{
					foreach (DomainClassInfo derivedClass in derivedClasses)
					{
						Type implType = derivedClass.ImplementationClass;
						// Abstract classes cannot be instantiated from XML, so they get no entry.
						if (implType.IsAbstract)
						{
							// skip over
						}
						else
						{
							DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
							if (serializer != null)
							{
								string qname = serializer.XmlTagName;
								// Serializers without a tag name cannot be matched against a local
								// name, so they are left out.
								if (!string.IsNullOrEmpty(qname))
								{
									Debug.Assert(!this.derivedClasses.ContainsKey(qname));
									// Dictionary.Add throws ArgumentException when two derived
									// classes share a tag; the assertion only catches that in
									// debug builds.
									this.derivedClasses.Add(qname, derivedClass);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Factory method for Monikers.
		/// </summary>
		/// <param name="serializationContext">Serialization context for reporting serialization error, if any.</param>
		/// <param name="reader">Reader to read element attributes.</param>
		/// <param name="sourceRolePlayer">The role player from which we found this element.</param>
		/// <param name="relDomainClassId">The domain class id of the relationship to derive from (optional).</param>
		/// <param name="partition">Partition in which the moniker should be created.</param>
		/// <returns>
		/// The created moniker instance.
		/// <example>
		/// For example, an Associated Comment element of a Comment does not normally define its own Moniker.
		/// However, it will return a CommentMoniker to be used as its Moniker.
		/// </example>
		/// </returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			Moniker newMoniker = null;

			// Stop here if there are problems reading parent attributes
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// If we get the tag name
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Search amongst derived classes
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						AudioPresentationSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as AudioPresentationSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Creates an instance of moniker.
		/// <example>
		/// For example, an Associated Comment element of a Comment does not normally define its own Moniker.
		/// However, it will return a CommentMoniker to be used as its Moniker.
		/// </example>
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="sourceRolePlayer"></param>
		/// <param name="relDomainClassId"></param>
		/// <param name="partition"></param>
		/// <returns>The created moniker instance.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Reached only through a derived serializer's override or an explicit call. For this
			// class it always throws.
			throw new NotSupportedException();
		}
		/// <summary>
		/// Constructs Dictionary of derived classes that can be serialized for this XmlSerializer class.
		/// This method is queried by the code calling TryReadMonikerInstance(serializationContext, reader, id). This method is only called once.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);

			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(AudioPresentation.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClass.AllDescendants;
			{
				if (derivedClasses != null)
				{
					// Unlike the element table, this one does not skip abstract classes. Only a
					// non-empty MonikerTagName decides inclusion.
					foreach (DomainClassInfo derivedClass in derivedClasses)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string qname = serializer.MonikerTagName;
							if (!string.IsNullOrEmpty(qname))
							{
								Debug.Assert(!this.derivedClassMonikers.ContainsKey(qname));
								// Dictionary.Add throws ArgumentException on a duplicate tag; the
								// assertion above catches it only in debug builds.
								this.derivedClassMonikers.Add(qname, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Do nothing.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// This element cannot be monikerized.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "AudioPresentation");
		}

		/// <summary>
		/// Calls the serializer methods to write current element's XmlAttributes and child XmlAttributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">May be null if the element being serialized is the root element. If it is not null, contains settings for
		/// the root element and any corresponding DomainModel.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// The target namespace is applied only when root settings supply a non-empty one.
			// Nested elements are written without a namespace argument.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
			writer.WriteStartElement(XmlTagName);

			if(rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Child elements are written only when attributes succeeded, so a failed attribute
			// leaves an element without children.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The element is always closed, even when writing attributes failed and children were
			// skipped.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes values for the type attribute
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="element"></param>
		/// <param name="writer"></param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			AudioPresentation owner = element as AudioPresentation;
			Debug.Assert(owner != null, "Expecting an instance of AudioPresentation");

			// Stop here if there are problems reading parent attributes
			if (serializationContext.Result.Failed) return;
			AudioTypeEnum value;
			string stringValue;

			// type
			value = owner.Type;
			// GetString may report a failure, and then nothing is written for this attribute.
			stringValue = SerializationUtilities.GetString<AudioTypeEnum>(serializationContext, value);
			if (serializationContext.Result.Failed) return;

			// Serialize value if necessary
			if (serializationContext.WriteOptionalPropertiesWithDefaultValue || (string.CompareOrdinal(stringValue, "Sequential") != 0))
			{
                writer.WriteAttributeString("type", stringValue);
			}
		}
		/// <summary>
		/// Writes child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element whose child elements are to be serialized.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);

			AudioPresentation owner = element as AudioPresentation;
			Debug.Assert(owner != null, "Expecting an instance of AudioPresentation!");
			if (serializationContext.Result.Failed) return;

			WriteChildElements(serializationContext, owner, writer);
		}
		private static void WriteChildElements(SerializationContext serializationContext, AudioPresentation element, XmlWriter writer)
		{
			// Write Child Elements if any
			ReadOnlyCollection<AudioPresentationHasAudio>	linksToAudio	= AudioPresentationHasAudio.GetLinksToAudio(element);
			if (!serializationContext.Result.Failed && linksToAudio.Count > 0)
			{
				// The container element is written only when at least one link exists. An empty
				// collection produces no "audio" element, and the read side does not require one.
				writer.WriteStartElement("audio");

				Type relClass = typeof(AudioPresentationHasAudio);
				foreach (AudioPresentationHasAudio rel in linksToAudio)
				{
					if (serializationContext.Result.Failed) break;
					// Links of a derived relationship type are written in full by their own
					// serializer, so data specific to the subclass is kept. Plain links are
					// written in short form as just the Audio element.
					if (rel.GetType() != relClass)
					{
						DomainClassXmlSerializer newInstanceSerializer = serializationContext.Directory.GetSerializer(rel.GetDomainClass().Id);
						Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for " + rel.GetDomainClass().Name + "!");
						newInstanceSerializer.Write(serializationContext, rel, writer);
					}
					else
					{
						ModelElement rolePlayer = rel.Audio;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, rolePlayer, writer);
					}
				}

				// The end element is written even after a failure breaks the loop, so the output
				// stays well formed.
				writer.WriteEndElement();
			}

			// Write Child Elements if any
			ReadOnlyCollection<AudioPresentationHasGrammars>	linksToGrammars	= AudioPresentationHasGrammars.GetLinksToGrammars(element);
			if (!serializationContext.Result.Failed && linksToGrammars.Count > 0)
			{
				writer.WriteStartElement("grammars");

				Type relClass = typeof(AudioPresentationHasGrammars);
				foreach (AudioPresentationHasGrammars rel in linksToGrammars)
				{
					if (serializationContext.Result.Failed) break;
					// Derived link types are written in full. Plain links are written as just the
					// Grammar element.
					if (rel.GetType() != relClass)
					{
						DomainClassXmlSerializer newInstanceSerializer = serializationContext.Directory.GetSerializer(rel.GetDomainClass().Id);
						Debug.Assert(newInstanceSerializer != null, "Cannot find serializer for " + rel.GetDomainClass().Name + "!");
						newInstanceSerializer.Write(serializationContext, rel, writer);
					}
					else
					{
						ModelElement rolePlayer = rel.Grammar;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, rolePlayer, writer);
					}
				}

				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Calculates the qualified name to be used as an attribute value on roleref elements which refer to this element.
		/// (for monikerized roles)
		/// </summary>
		/// <param name="directory">Serializer directory to be used to get serializer for each model element and to get qualified
		/// name.</param>
		/// <param name="element">Element whose content is to be serialized.</param>
		/// <returns>Qualified name as strings for the input element if this element's role is monikerized or if the role
		/// is not monikerized then return associated moniker element's qualified name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{			
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			AudioPresentation owner = element as AudioPresentation;
			Debug.Assert(owner != null, "Expecting an instance of AudioPresentation!");

			// The qualified name is taken from the owning Presentation. Without one the name is
			// empty.
			if (owner.Presentation != null)
			{
				// Get serializer for element and write the qname
				DomainClassXmlSerializer serializer = directory.GetSerializer(owner.Presentation.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + owner.Presentation.GetDomainClass().Name + "!");
				return serializer.CalculateQualifiedName(directory, owner.Presentation);
			}
			return string.Empty;
		}
		/// <summary>
		/// Calculates the qualified name to be used on moniker to identify right instance of the moniker. This is required if more than one
		/// element could generate the same moniker.
		/// </summary>
		/// <param name="directory">Serializer directory to be used to get serializer for each model element and to get moniker qualifier from.</param>
		/// <param name="element">Element for which we are calculating the moniker qualifier.</param>
		/// <returns>Qualifier.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{			
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			AudioPresentation owner = element as AudioPresentation;
			Debug.Assert(owner != null, "Expecting an instance of AudioPresentation!");

			// The qualifier comes from the owning Presentation, and is empty when there is none.
			if (owner.Presentation != null)
			{
				// Get serializer for element and write the qualifier
				DomainClassXmlSerializer serializer = directory.GetSerializer(owner.Presentation.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + owner.Presentation.GetDomainClass().Name + "!");
				return serializer.GetMonikerQualifier(directory, owner.Presentation);
			}
			return string.Empty;
		}
	}
	#endregion
}
