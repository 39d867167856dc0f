using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Serializes VoiceApplicationModel.
	/// </summary>
	public class VoiceApplicationModelSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Lookup table from XML tag name to derived concrete classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table from moniker tag name to derived classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// Initializes a new instance of VoiceApplicationModelSerializer.
		/// </summary>
		public VoiceApplicationModelSerializer()
		{
		}
		#endregion
		#region XML reader
		/// <summary>
		/// Returns the tag name for serializing VoiceApplicationModel to XML.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Pattern")]
			get
			{
				return "voiceApplicationModel";
			}
		}

		/// <summary>
		/// Returns the tag name for serializing VoiceApplicationModelMoniker to XML.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Pattern")]
			get
			{
				return "voiceApplicationModelMoniker";
			}
		}

		/// <summary>
		/// Returns the attribute name for serializing the moniker attribute to XML.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Pattern")]
			get
			{
				return "Id";
			}
		}

		/// <summary>
		/// Deserializes and constructs/updates an instance of VoiceApplicationModel.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory instance of the element to be updated. Can be null.</param>
		/// <param name="reader">XmlReader providing the serialized data.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			// Deserialize XML attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Deserialize XML elements
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Called inside Read() to allow derived serializers to do any further processing.
		/// Overrides should call base.ReadElements().
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory instance of the element to be updated. Can be null.</param>
		/// <param name="reader">XmlReader providing the serialized data.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			VoiceApplicationModel voiceApplicationModelInstance = element as VoiceApplicationModel;
			System.Diagnostics.Debug.Assert(voiceApplicationModelInstance != null, "Expecting an instance of VoiceApplicationModel!");
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				ReadChildElements(serializationContext, voiceApplicationModelInstance, reader);
			}
		}


		/// <summary>
		/// Deserializes child model elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory instance of VoiceApplicationModel to deserialize child elements into.</param>
		/// <param name="reader">XmlReader providing the serialized data.</param>
		/// <remarks>
		/// This method calls ReadElements() for those non-embedded child elements that should be serialized as XML elements.
		/// Such child model elements are identified by those outgoing elements in the DSL definition that have not been marked
		/// as Embedding, or as None in the Serialization Behavior.
		/// </remarks>
		private static void ReadChildElements(SerializationContext serializationContext, VoiceApplicationModel element, XmlReader reader)
		{
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				if (0 == string.Compare(reader.LocalName, "states", StringComparison.CurrentCulture))
				{
					if (reader.IsEmptyElement)
					{
						SerializationUtilities.Skip(reader);
					}
					else
					{
						// Skip past the current element and process child elements
						SerializationUtilities.SkipToFirstChild(reader);

						// Process child elements
						ReadVoiceApplicationModelHasStatesInstances(serializationContext, element, reader);

						// Move past the current element
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Processes serialized XML for instances of VoiceApplicationModelHasStates.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The model element that is being deserialized.</param>
		/// <param name="reader">XmlReader providing the serialized data.</param>
		/// <remarks>
		/// If the element name is not 'diagram' and the object is not wrapped in a relationship element, the assumption is the object is wrapped inside an embedding relationship element.
		/// </remarks>
		private static void ReadVoiceApplicationModelHasStatesInstances(SerializationContext serializationContext, VoiceApplicationModel element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Search for elements
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(State.DomainClassId);
				System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for State!");
				State instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as State;
				if (instance != null)
				{
					element.States.Add(instance);
					serializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + instance.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, instance, reader);
				}
				else
				{
					// No element found. Search for relationships or skip.
					Type expectedType = typeof(VoiceApplicationModelHasStates);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(VoiceApplicationModelHasStates.DomainClassId) as DomainRelationshipXmlSerializer;
					System.Diagnostics.Debug.Assert(relSerializer != null, "Cannot find serializer for VoiceApplicationModelHasStates!");
					VoiceApplicationModelHasStates relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as VoiceApplicationModelHasStates;
					if (relInstance != null)
					{
						if (relInstance.GetType() == expectedType)
						{
							TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(VoiceApplicationModelHasStates));
						}

						// Set the opposite role player to the newly created instance.
						DomainRoleInfo.SetRolePlayer(relInstance, VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId, element);
						serializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + relInstance.GetDomainClass().Name + "!");
						serializer.Read(serializationContext, relInstance, reader);
					}
					else
					{
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		#endregion
		#region XML reader - object creation helpers
		/// <summary>
		/// Tries to create an instance of VoiceApplicationModel.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="partition">Partition where construct the new instance.</param>
		/// <returns>Instance created.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			ModelElement createdElement = null;
			// Create an instance
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (0 == string.Compare(localName, XmlTagName, StringComparison.CurrentCulture))
				{
					createdElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					System.Diagnostics.Debug.Assert(derivedClasses != null);
					DomainClassInfo classInfo = null;
					if (derivedClasses.TryGetValue(localName, out classInfo) && classInfo != null)
					{
						VoiceApplicationModelSerializer derivedSerializer = serializationContext.Directory.GetSerializer(classInfo.Id) as VoiceApplicationModelSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + classInfo.Name + "!");
						createdElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return createdElement;
		}

		/// <summary>
		/// Used by TryCreateInstance to create an instance of VoiceApplicationModel.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="partition">Partition where construct the new instance.</param>
		/// <returns>Instance created.</returns>
		/// <remarks>
		/// This method retains reference to the serialized Id for newly created
		/// instances so the serializer can keep track of where the instance was loaded from
		/// in order to preserve the Id when round-trip saving.
		/// </remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Get the unique identifier from XML
			string identifierString = reader.GetAttribute("Id");

			ModelElement createdElement = null;
			try
			{
				// If no Id is serialized, assign a new one.
				Guid identifier;
				if (string.IsNullOrEmpty(identifierString))
				{
					identifier = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, identifier);
				}
				else
				{
					identifier = new Guid(identifierString);
				}

				createdElement = new VoiceApplicationModel(partition
					, new PropertyAssignment(ElementFactory.IdPropertyAssignment, identifier));
			}
			catch (ArgumentNullException)
			{
				// Cannot happen since we don't pass a null guid.
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), identifierString);
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), identifierString);
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), identifierString);
			}
			
			return createdElement;
		}

		/// <summary>
		/// Builds up a hash table contains class-name to DomainClassInfo mapping
		/// for all concrete classes derived from VoiceApplicationModel.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		/// <remarks>
		/// This method retains hash table for faster lookup when the reader has derived classes.
		/// </remarks>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(derivedClasses == null);

			// Construct a new lookup hash table
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Get domain class info for VoiceApplicationModel
			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(VoiceApplicationModel.DomainClassId);
			System.Diagnostics.Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Get all derived classes
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = classInfo.AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					Type derivedType = derivedClassInfo.ImplementationClass;
					if (!derivedType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(tagName));
								derivedClasses.Add(tagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion
		#region Monikers
		/// <summary>
		/// Tries to create an instance of the moniker. If a moniker is successfully
		/// created, a placeholder element to be used by the relationship is set.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">The source role player the moniker would point to.</param>
		/// <param name="relDomainClassId">.</param>
		/// <param name="partition">Partition where construct the new instance.</param>
		/// <returns>Instance created.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (0 == string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture))
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					System.Diagnostics.Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo classInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out classInfo) && classInfo != null)
					{
						VoiceApplicationModelSerializer derivedSerializer = serializationContext.Directory.GetSerializer(classInfo.Id) as VoiceApplicationModelSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + classInfo.Name + "!");
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Used by TryCreateMonikerInstance to create an instance of the moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">The source role player the moniker would point to.</param>
		/// <param name="relDomainClassId">.</param>
		/// <param name="partition">Partition where construct the new instance.</param>
		/// <returns>Instance created.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerString))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid monikerValue = new Guid(monikerString);
				monikerString = monikerValue.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(monikerString, relDomainClassId, VoiceApplicationModel.DomainClassId, partition.Store), partition.Store);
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
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
				return null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
				return null;
			}
		}

		/// <summary>
		/// Builds up a hash table contains class-name to DomainClassInfo mapping
		/// for all concrete classes derived from VoiceApplicationModel.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		/// <remarks>
		/// This method retains hash table for faster lookup when the reader has derived classes.
		/// </remarks>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(derivedClassMonikers == null);

			// Construct a new lookup hash table
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Get domain class info for VoiceApplicationModel
			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(VoiceApplicationModel.DomainClassId);
			System.Diagnostics.Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Get all derived classes
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = classInfo.AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(tagName));
							derivedClassMonikers.Add(tagName, derivedClassInfo);
						}
					}
				}
			}
		}
		#endregion
		#region XML writer
		/// <summary>
		/// Serializes a relationship to VoiceApplicationModel by its moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">XmlWriter to serialize model element to.</param>
		/// <param name="sourceRolePlayer">Source element of the relationship to serialize.</param>
		/// <param name="relSerializer">Serializer for the relationship.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new System.ArgumentNullException("relSerializer");
			string monikerQualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(monikerQualifiedName));
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerQualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes VoiceApplicationModel instance and all child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The model element to be serialized.</param>
		/// <param name="writer">XmlWriter to serialize model element to.</param>
		/// <param name="rootElementSettings">Optional settings used to serialize VoiceApplicationModel as a root element. Not null if being serialized as a root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");
			// Write element name and namespace
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			// Write the dsl version if there are any root element settings.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Write id as an attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			// Write attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				// Write elements
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Called from Write() to allow derived serializers to do any further processing.
		/// Overrides should call base.WriteElements().
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The model element to be serialized.</param>
		/// <param name="writer">XmlWriter to serialize model element to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			VoiceApplicationModel voiceApplicationModelInstance = element as VoiceApplicationModel;
			System.Diagnostics.Debug.Assert(voiceApplicationModelInstance != null, "Expecting an instance of VoiceApplicationModel!");
			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, voiceApplicationModelInstance, writer);
		}

		/// <summary>
		/// Serializes child model elements (non-embedded).
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The VoiceApplicationModel model element to serialize child model elements for.</param>
		/// <param name="writer">XmlWriter to serialize model element to.</param>
		private static void WriteChildElements(SerializationContext serializationContext, VoiceApplicationModel element, XmlWriter writer)
		{
			ReadOnlyCollection<VoiceApplicationModelHasStates> elements = VoiceApplicationModelHasStates.GetLinksToStates(element);
			if (!serializationContext.Result.Failed && elements.Count > 0)
			{
				writer.WriteStartElement("states");
				Type shortFormRelType = typeof(VoiceApplicationModelHasStates);
				foreach (VoiceApplicationModelHasStates relInstance in elements)
				{
					if (serializationContext.Result.Failed)
						break;
					if (relInstance.GetType() != shortFormRelType)
					{
						DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						System.Diagnostics.Debug.Assert(relSerializer != null, "Cannot find serializer for " + relInstance.GetDomainClass().Name + "!");
						relSerializer.Write(serializationContext, relInstance, writer);
					}
					else
					{
						ModelElement persistedElement = relInstance.State;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(persistedElement.GetDomainClass().Id);
						System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + persistedElement.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, persistedElement, writer);
					}
				}
				writer.WriteEndElement();
			}
		}
		#endregion
		#region External helpers
		/// <summary>
		/// Calculates a qualified name for the VoiceApplicationModel instance, which is
		/// used as the value of the moniker attribute.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory to get serializers from.</param>
		/// <param name="element">ModelElement to calculate qualified name for.</param>
		/// <returns>Calculated qualified name. It cannot be empty or NULL.</returns>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			VoiceApplicationModel voiceApplicationModelInstance = element as VoiceApplicationModel;
			System.Diagnostics.Debug.Assert(voiceApplicationModelInstance != null, "Expecting an instance of VoiceApplicationModel!");
			return voiceApplicationModelInstance.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets moniker qualifier which is used by Touchpoints to uniquely identify this object. The qualifier must be
		/// prefixed to the moniker attribute name and must be unique per moniker definition within the DSL.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory to get serializers from.</param>
		/// <param name="element">ModelElement to calculate moniker qualifier for.</param>
		/// <returns>string.empty</returns>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			return string.Empty;
		}
		#endregion
	}
}
