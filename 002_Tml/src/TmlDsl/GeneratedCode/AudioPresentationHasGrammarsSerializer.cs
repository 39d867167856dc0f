namespace Caldetix.Studio.Tml
{
	using System;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using System.Xml;
	using System.Collections.Generic;

	#region AudioPresentationHasGrammarsSerializer

	/// <summary>
	/// Serializer AudioPresentationHasGrammarsSerializer for relationship AudioPresentationHasGrammars.
	/// </summary>
	public class AudioPresentationHasGrammarsSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor
		/// <summary>
		/// AudioPresentationHasGrammarsSerializer Constructor.
		/// </summary>
		public AudioPresentationHasGrammarsSerializer() : base()
		{
		}
		#endregion

		#region XmlTagName and XmlNamespace methods
		/// <summary>
		/// Tag Name.
		/// </summary>
		public override String XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return @"audioPresentationHasGrammars";
			}
		}
		#endregion

		#region Moniker Tag Name, Namespace, Attribute Name and Namespace methods
		/// <summary>
		/// Moniker Tag Name if it is not a domain model file global moniker provider.
		/// </summary>
		public override String MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}
		/// <summary>
		/// Moniker attribute Name.
		/// </summary>
		public override String MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}
		#endregion

		#region Read
		/// <summary>Reads an element from an XML. Throws exception on error.
		/// Reads an element serialized from its localized XML form.</summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="element">Actualized element which should be the owner of the element to read.</param>
		/// <param name="reader">An XmlReader in which instance data to read from is contained.</param>
		/// <seealso cref="!:Microsoft.VisualStudio.Modeling.SerializationContext" />
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// Read target role
					ReadTargetRolePlayer(serializationContext, element, reader);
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
				else
				{
					TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "AudioPresentationHasGrammars");
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// ReadTargetRolePlayer will try to read the target role player.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">Element.</param>
		/// <param name="reader">Xml Reader.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			ModelElement targetElement = null;
			DomainClassXmlSerializer grammarSerializer = serializationContext.Directory.GetSerializer(Grammar.DomainClassId);
			Debug.Assert(grammarSerializer != null, "Cannot find serializer for Grammar!");
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				targetElement = grammarSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (targetElement != null)
				{
					DomainRoleInfo.SetRolePlayer(element as ElementLink, AudioPresentationHasGrammars.GrammarDomainRoleId, targetElement);
					DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
					Debug.Assert(targetSerializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
					targetSerializer.Read(serializationContext, targetElement, reader);
					break;
				}
				TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			if (targetElement == null)
			{
				TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "AudioPresentationHasGrammars");
			}
		}

		/// <summary>
		/// Reads all domain properties serialized as attributes from an XML. Raises exception on error.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="element">Actualized element which should be the owner of the element to read.</param>
		/// <param name="reader">An XmlReader in which instance data to read from is contained.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Reads nested elements from an XML.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="element">Actualized element which should be the owner of the element to read.</param>
		/// <param name="reader">An XmlReader in which instance data to read from is contained.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		#endregion

		#region TryCreateInstance

		/// <summary>
		/// Tries creating a new element. If the partition is null or if this element does not belong to
		/// any known domain model as handled by this serializer than it will return null. 
		/// This method forms a chain pattern in which all concrete type serializers are asked to create an
		/// element and the one can do so will create an actualized instance, the rest will simply return null.
		/// It is overiden in the derived classes to try creating element with all derived type serializers;
		/// otherwise only one (depending on the type of this serializer) element type is handled.
		/// As such, the deataultSerializationBahvior should never call the method on a concrete class type implicitly
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="reader">An XmlReader in which instance data to read from is contained.</param>
		/// <param name="partition">Partition to create this element.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		/// <summary>
		/// Tries creating a new element derived from this base class. If the partition is null or 
		/// if this element does not belong to
		/// any known domain model as handled by this serializer than it will return null. 
		/// This method forms a chain pattern in which this serializer and all its derived type serializers are asked to create an
		/// element and the one can do so will create an actualized instance, the rest will simply return null.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="reader">An XmlReader in which instance data to read from is contained.</param>
		/// <param name="partition">Partition to create this element.</param>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;
				if (!derivedTypesOnly && String.Compare(xmlTagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo domainClass = null;
					if (derivedClasses.TryGetValue(xmlTagName, out domainClass) && domainClass != null)
					{
						AudioPresentationHasGrammarsSerializer derivedTypeSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as AudioPresentationHasGrammarsSerializer;
						Debug.Assert(derivedTypeSerializer != null, "Cannot find serializer for " + domainClass.Name + "!");
						newElement = derivedTypeSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Creates a new instance of this element type.
		/// Classes that needs to create different classes can override it. 
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new AudioPresentationHasGrammars(
					partition, new RoleAssignment[] { RoleAssignment.CreatePlaceholderRoleAssignment(AudioPresentationHasGrammars.AudioPresentationDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(AudioPresentationHasGrammars.GrammarDomainRoleId) });
 		}
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootClass = domainDataDirectory.GetDomainClass(AudioPresentationHasGrammars.DomainClassId);
			Debug.Assert(rootClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			IList<DomainClassInfo> derivedTypes = rootClass.AllDescendants;
			if (derivedTypes != null)
			{
				foreach (DomainClassInfo dci in derivedTypes)
				{
					Type implClass = dci.ImplementationClass;
					if (!implClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedTypeSerializer = serializationContext.Directory.GetSerializer(dci.Id);
						if (derivedTypeSerializer != null)
						{
							String derivedTagName = derivedTypeSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedTagName))
							{
								System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(derivedTagName));
								derivedClasses.Add(derivedTagName, dci);
							}
						}
					}
				}
			}
		}
		private Dictionary<string, DomainClassInfo> derivedClasses;
		#endregion

		#region TryCreateMonikerInstance

		/// <summary>
		/// Tries to create a moniker for the give moniker Xml.
		/// If this serializer does not know about the tag or the Xml is not embedded moniker then it will return null.
		/// </summary>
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
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;
				if (String.Compare(xmlTagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo domainClass = null;
					if (derivedClassMonikers.TryGetValue(xmlTagName, out domainClass) && domainClass != null)
					{
						AudioPresentationHasGrammarsSerializer derivedTypeSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as AudioPresentationHasGrammarsSerializer;
						Debug.Assert(derivedTypeSerializer != null, "Cannot find serializer for " + domainClass.Name + "!");
						newMoniker = derivedTypeSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		/// <summary>
		/// Creates a moniker for the domain relationship.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootClass = domainDataDirectory.GetDomainClass(AudioPresentationHasGrammars.DomainClassId);
			Debug.Assert(rootClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			IList<DomainClassInfo> derivedTypes = rootClass.AllDescendants;
			if (derivedTypes != null)
			{
				foreach (DomainClassInfo dci in derivedTypes)
				{
					DomainClassXmlSerializer derivedTypeSerializer = serializationContext.Directory.GetSerializer(dci.Id);
					if (derivedTypeSerializer != null)
					{
						String derivedTagName = derivedTypeSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedTagName))
						{
							System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(derivedTagName));
							derivedClassMonikers.Add(derivedTagName, dci);
						}
					}
				}
			}
		}
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region WriteMoniker
		/// <summary>
		/// Writes an element moniker.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="element">An element to write.</param>
		/// <param name="writer">The writer to write to.</param>
		/// <param name="sourceRolePlayer">Source Role Player.</param>
		/// <param name="relSerializer">Domain relationship serializer for this relationship.</param>
		/// <remarks>Each element has a corresponding class to write it to XML.</remarks>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "AudioPresentationHasGrammars");
		}
		#endregion

		#region Write
		/// <summary>Writes an element to XML. Throws exception on error.
		/// Writes an element in its localized XML form.</summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="element">Actualized element which should be the owner of the element to write.</param>
		/// <param name="writer">An XmlWriter to write to.</param>
		/// <remarks>Each element has a corresponding class to write it to XML.</remarks>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes the instance data of this element as attributes in an XML. 
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="element">Actualized element whose data to write.</param>
		/// <param name="writer">An XmlWriter in which instance data to write to.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Writes the instance data of this element as nested elements in an XML. 
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="element">Actualized element which should be the owner of the element whose data to write.</param>
		/// <param name="writer">An XmlWriter in which instance data to write to.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		#endregion

		#region Methods for writing serialization instructions
		/// <summary>
		/// Calculates the qualified name using all the serializers for this element recursively.
		/// It uses RootClassXmlNamespacePrefix * (if it can find a corresponding root element) and QualifiedName methods
		/// to calculate the name.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">Domain Model Element.</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			AudioPresentationHasGrammars relElement = element as AudioPresentationHasGrammars;
			Debug.Assert(relElement != null, "Expecting an instance of AudioPresentationHasGrammars!");
			ModelElement sourceRolePlayer = relElement.AudioPresentation;
			if (sourceRolePlayer != null)
			{
				DomainClassXmlSerializer sourceSerializer = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				Debug.Assert(sourceSerializer != null, "Cannot find serializer for " + sourceRolePlayer.GetDomainClass().Name + "!");
				return sourceSerializer.CalculateQualifiedName(directory, sourceRolePlayer);
			}
			else
			{
				return String.Empty;
			}
		}
		/// <summary>
		/// Gets the qualifier part of the specified moniker.
		/// </summary>
		/// <param name="directory">Serializer Directory.</param>
		/// <param name="element">Domain Model Element.</param>
		/// <returns>Qualifier of the moniker.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			AudioPresentationHasGrammars relElement = element as AudioPresentationHasGrammars;
			Debug.Assert(relElement != null, "Expecting an instance of AudioPresentationHasGrammars!");
			ModelElement sourceRolePlayer = relElement.AudioPresentation;
			if (sourceRolePlayer != null)
			{
				DomainClassXmlSerializer sourceSerializer = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				Debug.Assert(sourceSerializer != null, "Cannot find serializer for " + sourceRolePlayer.GetDomainClass().Name + "!");
				return sourceSerializer.GetMonikerQualifier(directory, sourceRolePlayer);
			}
			else
			{
				return String.Empty;
			}
		}
		/// <summary>
		/// Returns false indicating that elements of the class being serialized should not serialize ID.
		/// </summary>
		public override bool SerializesId
		{
			get { return false; }
		}
		/// <summary>
		/// Returns false indicating that instances of this class could be referenced in a monikerized form.
		/// </summary>
		public override bool UsesFullForm
		{
			get { return false; }
		}
		#endregion
	}
	#endregion
}
