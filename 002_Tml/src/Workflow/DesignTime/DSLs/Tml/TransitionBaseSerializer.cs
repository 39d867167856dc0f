namespace Caldetix.Studio.Tml
{
	using System;

	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Xml;
	using System.Text;
	using System.Runtime.Versioning;

	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Base serializer for TransitionBase links. It never reads, writes or creates instances
	/// itself; it only dispatches on the XML element name to the serializer of a concrete derived
	/// class, so Read, Write, CreateInstance and CreateMonikerInstance throw here and derived
	/// serializers must override them.
	/// </summary>
	public class TransitionBaseSerializer : DomainRelationshipXmlSerializer
    {

		#region Constructor, State


		/// <summary>
		/// TransitionBaseSerializer Constructor
		/// </summary>
		public TransitionBaseSerializer()
        {

        }

		//Construct Derived Classes
		// Why not a pre-built Dictionary? To avoid creating a static constructor that
		// pre-alloctes a Dictionary for each serializer at startup -- that adds up!
		private Dictionary<String, DomainClassInfo> derivedClasses;
		
		//Construct Derived Class Monikers
		// Why not a pre-built Dictionary? To avoid creating a static constructor that
		// pre-alloctes a Dictionary for each serializer at startup -- that adds up!
		private Dictionary<String, DomainClassInfo> derivedClassMonikers;

		#endregion

		#region XML Element/Attribute Names

		/// <summary>
		/// Tag name used in generation of extended moniker.
		/// </summary>
		public override string XmlTagName
        {

            [DebuggerStepThrough]
            get
            {
				// An empty name keeps this class out of both lookup tables, which skip empty
				// names, so a TransitionBase is only ever created through a concrete derived
				// serializer.
				return String.Empty;
            }
        }

		/// <summary>
		/// Tag name used in generation of short moniker.
		/// </summary>
		public override string MonikerTagName
        {

            [DebuggerStepThrough]
            get
            {
				return String.Empty;
            }
        }

		/// <summary>
		/// Attribute name used in generation of extended moniker.
		/// </summary>
		public override string MonikerAttributeName
        {

            [DebuggerStepThrough]
            get
            {
				return String.Empty;
            }
        }

		#endregion

		#region Read

		/// <summary>
		/// Reads XML to initialize element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to initialize.</param>
		/// <param name="reader">XML Reader to read serialized data from.</param>
		/// <remarks>Generated code reads only properties, attributes and local elements. 
		/// Override ReadAdditionalAttributes, ReadXmlElements or ReadNestedElements in partial class to customize.</remarks>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Derived serializers must override Read; the base class only supplies the helper
            // methods below.
            throw new NotSupportedException();
        }

		/// <summary>
		/// Serializes the target role.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to initialize.</param>
		/// <param name="reader">XML Reader to read serialized data from.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            Debug.Assert(serializationContext != null);

			if(null == serializationContext) throw new System.ArgumentNullException("serializationContext");
            Debug.Assert(element != null);

			if(null == element) throw new System.ArgumentNullException("element");
            Debug.Assert(reader != null);

			if(null == reader) throw new System.ArgumentNullException("reader");
            Moniker roleMoniker = null;
            // The State serializer is used for every target moniker, whatever the concrete type of
            // the target state.
            DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(State.DomainClassId);
            Debug.Assert(serializer != null, "Cannot find serializer for State!");
            // Stops on a failed result, end of input, or a non-element node such as the parent's
            // end tag. In any of those cases with no match, roleMoniker stays null and the link is
            // reported as dangling.
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {

				// The moniker is created relative to the link's SourceState, not the element being
				// read, even though it is stored as the TargetState role player.
				roleMoniker = serializer.TryCreateMonikerInstance(serializationContext, reader, ((TransitionBase)element).SourceState, TransitionBase.DomainClassId, element.Partition);
                if (null != roleMoniker)
                {
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, TransitionBase.TargetStateDomainRoleId, roleMoniker);

                    // Consumes the matched moniker element. Only the first match is taken; later
                    // siblings are left for the caller.
                    SerializationUtilities.Skip(reader);
                    break;
                }
                TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

                // An unmatched element is reported and skipped, and the loop tries the next
                // sibling.
                SerializationUtilities.Skip(reader); //continue reading to try to find an appropriate child element.
            }
            if (null == roleMoniker)
            {
                TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TransitionBase");
            }
        }

		/// <summary>
		/// Deserializes the properties from attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to initialize.</param>
		/// <param name="reader">XML Reader to read serialized data from.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            TransitionBase myElement = element as TransitionBase;
            Debug.Assert(null != myElement, "Expecting an instance of TransitionBase");
            string strValue;
            bool ltvalue;
            if (!serializationContext.Result.Failed)
            {
                // Deserializing CreateCodeStub.
                strValue = (String)reader.GetAttribute("createCodeStub");
                // A missing attribute leaves CreateCodeStub at its current value.
                if (null != strValue)
                {

					// A value that does not parse as Boolean is reported and ignored, and reading
					// continues.
					if (SerializationUtilities.TryGetValue<Boolean>(SerializationUtilities.UnescapeXmlString(strValue), out ltvalue))
                    {

						myElement.CreateCodeStub = ltvalue;
                    }
                    else TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "createCodeStub", typeof(Boolean), strValue);
                }
            }
        }

		/// <summary>
		/// Deserializes the additional element nodes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to initialize.</param>
		/// <param name="reader">XML Reader to read serialized data from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
        }

		#endregion

		#region TryCreateInstance and CreateInstance
		/// <summary>
		/// <see cref="DomainXmlSerializer.TryCreateInstance"/>
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            Debug.Assert(serializationContext != null);

			if(null == serializationContext) throw new System.ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);

			if(null == reader) throw new System.ArgumentNullException("reader");
            Debug.Assert(partition != null);

			if(null == partition) throw new System.ArgumentNullException("partition");
            ModelElement retVal = null;

			// Returns null if the result has already failed, the reader is at end of input, or it
			// is not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{

				string xmlTagName = reader.LocalName;
                // Built lazily on first use from the first partition's DomainDataDirectory, then
                // cached for the life of this serializer instance. Registrations that change
                // afterwards are not picked up.
                if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                Debug.Assert(derivedClasses != null);

				DomainClassInfo derivedClass = null;
                // An unregistered tag, or one mapped to null, leaves retVal null so the caller can
                // try another serializer.
                if (derivedClasses.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
                {

					// The serializer found must derive from this class, since CreateInstance is
					// called on it and the version here throws.
					TransitionBaseSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as TransitionBaseSerializer;
                    Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
                    retVal = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
                }
			}
			return retVal;
		}
		/// <summary>Hide CreateInstance as it's not to be used by clients.
		/// This class creates instances of a derived type based on XML element name.</summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // Reached only if a derived serializer fails to override it; TryCreateInstance
            // dispatches to that override.
            throw new NotSupportedException();
        }

		/// <summary>
		/// <br> Create an instance of a link given the XML. Link serializer classes override this method instead of
		/// TryCreateInstance..</br>
		/// 
		/// <br> This implementation delegates instance creation to the serializer determined from the XML element's tag and namespace.
		/// For this method to be effective, all serializer classes in the inheritance hierarchy must add derived classes registering 
		/// their element names.</br>
		/// 
		/// <br>Static DomainXmlSerializerDirectory.AddDerivedClassRegistration and DomainXmlSerializerDirectory.RemoveDerivedClassRegistration
		/// may be used to add or remove derived classes at runtime.</br>
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="partition"></param>
		/// <returns>Null if serializationContext.Result.Failed, or if XmlReader is not positioned on an element.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {

			// A created element that is not an ElementLink comes back as null.
			return TryCreateInstance(serializationContext,reader,partition) as ElementLink;
        }

		#region Derived Class support
		/// <summary>
		/// Construct the derived class dictionary - key is derived class' element name
		/// Note that it's possible that derived type elements will have duplicate keys!
		/// </summary>
		/// <param name="serializationContext">The current serializatoin context. 
		/// This must have been pre-initialized before any serialization/deserialization 
		/// operation using this serializer.</param>
		/// <param name="domainDataDirectory">domainDataDirectory for current model/serialization/deserialization context</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);

			// Keys are compared with the current culture, and lookups use reader.LocalName, so the
			// namespace prefix plays no part in matching.
			derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo thisDomainClass = domainDataDirectory.GetDomainClass(TransitionBase.DomainClassId);

			Debug.Assert(thisDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            // AllDescendants includes indirect descendants, so every level of the hierarchy is
            // registered in this one table.
            ReadOnlyCollection<DomainClassInfo> derived = thisDomainClass.AllDescendants;

			if (null != derived)
			{

				foreach (DomainClassInfo derivedClass in derived)
				{
					Type implementationtype = derivedClass.ImplementationClass;

					// Abstract descendants are skipped here but not in
					// ConstructDerivedClassMonikersLookupTable, so an abstract class can be found
					// by moniker tag but never instantiated from an element tag.
					if (!implementationtype.IsAbstract)
					{

						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (null != serializer)
						{

							String derivedElementName = serializer.XmlTagName;
							// Empty tag names are skipped, so classes that define no tag of their
							// own cannot collide on the empty key.
							if (!String.IsNullOrEmpty(derivedElementName))
							{

								// Duplicate element tags may be added if the tag name is empty, because an abstract class can define incomplete
								// tag names, which happens when the tag name is empty...
								Debug.Assert(!derivedClasses.ContainsKey(derivedElementName));

								// Dictionary.Add throws ArgumentException on a duplicate tag, so
								// two concrete descendants with the same XmlTagName fail here even
								// where the assert is compiled out.
								derivedClasses.Add(derivedElementName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#region TryCreateMonikerInstance and CreateMonikerInstance
		/// <summary>
		/// <br> This method is called when the XML has a moniker for the element (normally inside a custom element serializer.</br>
		/// <br>The instance deserialized will be *added* to the sourceRolePlayer as relDomainClassId.</br>
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="sourceRolePlayer">The rolePlayer (not moniker) that the deserialized instance will be added to.</param>
		/// <param name="relDomainClassId">The ElementLink whose serializer instance is also being serialized.</param>
		/// <param name="partition"></param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            Debug.Assert(serializationContext != null);

			if(null == serializationContext) throw new System.ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);

			if(null == reader) throw new System.ArgumentNullException("reader");
            Debug.Assert(sourceRolePlayer != null);

			if(null == sourceRolePlayer) throw new System.ArgumentNullException("sourceRolePlayer");
            Debug.Assert(partition != null);

			if(null == partition) throw new System.ArgumentNullException("partition");
            Moniker retVal = null;

			// Same preconditions as TryCreateInstance; null is returned when any of them fails.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{

				string xmlTagName = reader.LocalName;
                // Built lazily on first use and cached for the life of this serializer instance,
                // like derivedClasses.
                if (derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                Debug.Assert(derivedClassMonikers != null);

				DomainClassInfo derivedClassMoniker = null;
                if (derivedClassMonikers.TryGetValue(xmlTagName, out derivedClassMoniker) && derivedClassMoniker != null)
                {

					// Must resolve to a derived TransitionBaseSerializer that overrides
					// CreateMonikerInstance.
					TransitionBaseSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassMoniker.Id) as TransitionBaseSerializer;
                    Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClassMoniker.Name + "!");
                    retVal = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
			}

			return retVal;
		}

		/// <summary>Hide CreateMonikerInstance as it's not to be used by clients.
		/// This class creates instances of a derived type based on XML element name.</summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Reached only if a derived serializer fails to override it; TryCreateMonikerInstance
			// dispatches to that override.
			throw new NotSupportedException();
		}

		#region Create Derived Class support
		/// <summary>
		/// Construct the derived class dictionary - key is derived class' element name
		/// Note that it's possible that derived type elements will have duplicate keys!
		/// </summary>
		/// <param name="serializationContext">The current serializatoin context. 
		/// This must have been pre-initialized before any serialization/deserialization 
		/// operation using this serializer.</param>
		/// <param name="domainDataDirectory">domainDataDirectory for current model/serialization/deserialization context</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);

			derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo thisDomainClass = domainDataDirectory.GetDomainClass(TransitionBase.DomainClassId);

			Debug.Assert(thisDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> derived = thisDomainClass.AllDescendants;

			if (null != derived)
			{

				foreach (DomainClassInfo derivedClass in derived)
				{
					// Abstract descendants are included here, unlike in the element table.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (null != serializer)
					{

						String derivedMonikerElementName = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedMonikerElementName))
						{

							// Duplicate element tags may be added if the tag name is empty, because an abstract class can define incomplete
							// tag names, which happens when the tag name is empty...
							Debug.Assert(!derivedClassMonikers.ContainsKey(derivedMonikerElementName));

							// Dictionary.Add throws ArgumentException on a duplicate moniker tag,
							// even where the assert is compiled out.
							derivedClassMonikers.Add(derivedMonikerElementName, derivedClass);
						}
					}
				}
			}
		}
		#endregion

		#endregion
		#region Write

		/// <summary>
		/// <br> Create an instance of a link given the XML. This implementation delegates instance creation to the serializer determined from the XML
		/// element's tag and namespace. For this method to be effective, all serializer classes in the inheritance hierarchy must add derived classes 
		/// registering their element names.</br>
		/// 
		/// <br>Static DomainXmlSerializerDirectory.AddDerivedClassRegistration and DomainXmlSerializerDirectory.RemoveDerivedClassRegistration
		/// may be used to add or remove derived classes at runtime.</br>
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="element"></param>
		/// <param name="writer"></param>
		/// <param name="sourceRolePlayer">RolePlayer a moniker will be generated for</param>
		/// <param name="relSerializer"><br> DomainRelationship serializer class that is using this serializer. This may be an existing serializer instance. </br> 
		/// <br>If DomainClassXmlSerializer.SerializesId is true, Relationship serializer classes may embed the instance in a DomainRelationshipInstanceContainer, 
		/// which maintains an XML element that states the relationship implementation class. It sets relSerializer to  itself.</br></param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Nothing is written; a transition cannot be referenced by moniker, so the attempt is
			// only reported.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "TransitionBase");
		}

		/// <summary>
		/// Writes XML to serialize element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XML writer to write serialized data to.</param>
		/// <remarks>Writes xmlns for element ns -- xlinkns prefixed to nondefault, 
        /// additional nses used in serializer.
		/// Calls WriteAttributes() and WriteElements() to serialize properties and metaproperties.
        /// Attribute serialization MUST occur before element serialization, to comply with
        /// XML namespace restrictions.
        /// Derived classes should override either/both WriteAdditionalAttributes() or
        /// WriteNestedElements() to customize XML serialization in derived classes.</remarks>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Derived serializers must override Write.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes properties to the XML element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XML writer to write serialized data to.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			TransitionBase myElement = element as TransitionBase;
			Debug.Assert(null != myElement, "Expecting an instance of TransitionBase");

			// Serialization of attributes for this class and classes lower in the inheritance hierarchy
			bool dtvalue;
			string stringValue;
			if (!serializationContext.Result.Failed)
			{

				// Serializing CreateCodeStub property.
				dtvalue = myElement.CreateCodeStub;

				// GetString can mark the result as failed, so the result is checked again before
				// writing.
				stringValue = SerializationUtilities.GetString<Boolean>(serializationContext, dtvalue);
				if (!serializationContext.Result.Failed)
				{

					// The default false value is omitted unless the context asks for defaults to
					// be written. The comparison is ordinal, so it depends on GetString producing
					// exactly "False".
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(stringValue, "False") != 0)
					{

						writer.WriteAttributeString("createCodeStub", stringValue);
					}
				}
			}
		}

		/// <summary>
		/// Serializes the additional element nodes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XML writer to write serialized data to.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		#endregion

		#region DomainXmlSerializer MembersSharedByReadWrite

		/// <summary>
		/// Calculates the qualified name of the element (full moniker) for the given element.
		/// </summary>
		/// <param name="directory">The directory to use to resolve monikers.</param>
		/// <param name="element">ModelElement to ask for a full moniker.</param>
		/// <returns>The full moniker for the element</returns>
		/// <remarks>The qualified name is taken from the source state of the transition.</remarks>
		public override String CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(null != directory);

			if(null == directory) throw new System.ArgumentNullException("directory");
			Debug.Assert(null != element);

			if(null == element) throw new System.ArgumentNullException("element");
            TransitionBase myElement = element as TransitionBase;
            Debug.Assert(myElement != null, "Expecting an instance of TransitionBase!");
            // A transition's qualified name is that of its source state; with no source state it
            // is the empty string.
            ModelElement targetElement = myElement.SourceState;
            if (targetElement != null)
            {

				DomainClassXmlSerializer serializer = directory.GetSerializer(targetElement.GetDomainClass().Id);
                Debug.Assert(serializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
                return serializer.CalculateQualifiedName(directory, targetElement);
            }
            return String.Empty;
		}

   		/// <summary>
        /// <see cref="DomainXmlSerializer.GetMonikerQualifier"/>
        /// </summary>
        public override String GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
			Debug.Assert(null != directory);

			if(null == directory) throw new System.ArgumentNullException("directory");
			Debug.Assert(null != element);

			if(null == element) throw new System.ArgumentNullException("element");
            TransitionBase myElement = element as TransitionBase;
            Debug.Assert(myElement != null, "Expecting an instance of TransitionBase!");
            // The moniker qualifier is likewise taken from the source state, or empty when there
            // is none.
            ModelElement targetElement = myElement.SourceState;
            if (targetElement != null)
            {

				DomainClassXmlSerializer serializer = directory.GetSerializer(targetElement.GetDomainClass().Id);
                Debug.Assert(serializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
                return serializer.GetMonikerQualifier(directory, targetElement);
            }
            return String.Empty;
        }

		/// <summary>
		/// <see cref="DomainXmlSerializer.MonikerizeReference"/>
		/// </summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, String monikerString, Store store)
		{
			Debug.Assert(null != serializationContext);

			if(null == serializationContext) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(null != sourceElement);

			if(null == sourceElement) throw new System.ArgumentNullException("sourceElement");
            Debug.Assert(sourceElement is State, "Expecting an instance of State!");
			Debug.Assert(!String.IsNullOrEmpty(monikerString));

			// An empty moniker string is rejected with the same exception as null.
			if(String.IsNullOrEmpty(monikerString)) throw new System.ArgumentNullException("monikerString");
			Debug.Assert(null != store);

			if(null == store) throw new System.ArgumentNullException("store");
			MonikerKey key = null;
			// A fully qualified string is used unchanged; only local strings get the source's
			// qualifier.
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{

				// Fully-qualified
				key = new MonikerKey(monikerString, TransitionBase.DomainClassId, domainClassId, store);
			}
			else
			{

				// local. set context to role player's monikerQualifier string (which is the same as this elements)
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
                Debug.Assert(serializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");
                string monikerQualifier = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// A local moniker is prefixed with the source element's qualifier, e.g. qualifier
				// "Model1" and moniker "StateA" give "Model1/StateA".
				key = new MonikerKey(String.Format(CultureInfo.CurrentCulture, @"{0}/{1}", monikerQualifier, monikerString), TransitionBase.DomainClassId, domainClassId, store);
			}

			return new Moniker(key, store);
		}

		/// <summary>
		/// <br> Returns the moniker string to use when serializing this instance. To serialize only the monikerQualifier string, pass the element being serialized.
		/// To serialize only the fqMoniker-to-target, pass null or the targetElement.</br>
		/// <br>This is typically used by Role properties to serialize their value.
		/// Custom implementations may be added for new attribute types. This version calls methods on the targetElement's serializer to help serialization.</br>
		/// 
		/// <br>If Schema customization requires to alter serialization further, Subclass and override this function.</br>
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="sourceElement">Element that holds the role being serialized. This element may be loaded into a different Partition than target.</param>
		/// <param name="targetElement">The role's target (moniker) being serialized.</param>
		/// <returns>string to use in XML.</returns>
		public override String SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			Debug.Assert(null != serializationContext);

			if(null == serializationContext) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(null != sourceElement);

			if(null == sourceElement) throw new System.ArgumentNullException("sourceElement");
            Debug.Assert(sourceElement is State, "Expecting an instance of State!");
			Debug.Assert(null != targetElement);

			if(null == targetElement) throw new System.ArgumentNullException("targetElement");
            Debug.Assert(targetElement is State, "Expecting an instance of State!");
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
            Debug.Assert(serializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
            string name = serializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
            string monikerQualifier = serializer.GetMonikerQualifier(serializationContext.Directory, targetElement);

			// Skip serializing monikerQualifier if it's the same as sourceElement.
			// We can use full name comparison because role target is never refers to a sub-element.
			if (!String.IsNullOrEmpty(monikerQualifier))
			{

				DomainClassXmlSerializer sourceElementSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
                Debug.Assert(sourceElementSerializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");
                string sourceElementMonikerQualifier = sourceElementSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// Culture-sensitive comparison. Only a target with the same qualifier as the
				// source can be written in short form.
				if (0 == String.Compare(monikerQualifier, sourceElementMonikerQualifier, StringComparison.CurrentCulture))
				{

					// self-role. Don't write moniker qualifier
					Debug.Assert(name.StartsWith(monikerQualifier + @"/", StringComparison.CurrentCulture));
					// Drops the shared qualifier and its slash, e.g. name "Model1/StateA" with
					// qualifier "Model1" gives "StateA". The short form is kept only if it does
					// not itself look fully qualified, because MonikerizeReference takes a fully
					// qualified string as-is and would not put the qualifier back on read.
					String qualifiedName = name.Substring(monikerQualifier.Length + 1);
					if (!SimpleMonikerResolver.IsFullyQualified(qualifiedName))
						name = qualifiedName;
				}
			}

			return name;
		}

		/// <summary>
		/// true if element's DomainClass.ImplementationClass must be serialized.
		/// </summary>
		public override bool SerializesId
        {

            get
            {
				// No implementation class id is written for these links.
				return false;
            }
        }

		/// <summary>
		/// true of elements are to be serialized in full form.
		/// </summary>
		public override bool UsesFullForm
        {

            get
            {
				// Links are serialized in short form only.
				return false;
            }
        }
		#endregion
	}
}
