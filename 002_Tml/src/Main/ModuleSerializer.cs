using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Sdm = Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// This serializer reads and writes Module elements under the "module" tag and references to
	/// them under "moduleMoniker", both keyed by an "Id" attribute. Tags belonging to classes
	/// derived from Module are passed on to the serializers of those classes.
	/// </summary>
	public class ModuleSerializer : StateSerializer
	{
        #region fields

        /// <summary>
        /// Dictionary of Xml tag names to DomainClassInfos for classes derived from Module.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;

        /// <summary>
        /// Dictionary of moniker tag names to DomainClassInfos for classes derived from Module.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        #endregion

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public ModuleSerializer()
		{
		}
		#endregion

		#region Properties

        /// <summary>
        /// Gets the name of the xml tag the xml serializer uses to read and write elements
        /// for the Module domain class.
        /// </summary>
        public override string XmlTagName
        {
            // Keeps the debugger from stepping into this constant getter.
            [DebuggerStepThrough]
            get
            {
                // This tag is the file format. Changing it means files already written with
                // "module" are no longer recognised by TryCreateInstance.
                return "module";
            }
        }

        /// <summary>
        /// Gets the name of the xml tag the xml serializer uses to read and write monikers
        /// for the Module domain class.
        /// </summary>
        public override String MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "moduleMoniker";
            }
        }

        /// <summary>
        /// Gets the name of the xml attribute used to specifying a moniker for elements 
        /// serialized by this serializer.
        /// </summary>
        public override String MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                // Write and CreateInstance also use the literal "Id", so this value has to stay
                // equal to it.
                return "Id";
            }
        }

		#endregion

		#region Methods

		#region Element deserialization
        /// <summary>
        /// Reads properties and contained elements for the element instance from the specified reader.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="element">The element to read into.</param>
        /// <param name="reader">XmlReader to read data from.</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            #region Assert preconditions
            Debug.Assert(serializationContext != null);
            // The assert only fires in debug builds. The explicit check makes release builds
            // reject null as well.
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            #endregion // Assert preconditions

			// Read properties and roles serialized as XML attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read properties and roles serialized as child elements
			if (!serializationContext.Result.Failed)
			{
				// Check if there are any child elements that need to be read
				if (!reader.IsEmptyElement)
				{
					// Skip to first child element
					SerializationUtilities.SkipToFirstChild(reader);
					// ReadElements stops at the first child element it does not recognise. The
					// loop then reports and skips that element and calls ReadElements again, so
					// known elements that come after an unknown one are still read. The loop ends
					// on failure, at end of input, or when the reader reaches the closing tag.
					while ((!serializationContext.Result.Failed) && (!reader.EOF) && (reader.NodeType == XmlNodeType.Element))
					{
						//Note: While loop is here to handle reading remaining property elements

						// Read roles, properties and baseclass properties as child elements
						ReadElements(serializationContext, element, reader);

						// Reaching this point while still on an element means ReadElements left
						// the element unconsumed.
						if ((!serializationContext.Result.Failed) && (!reader.EOF) && (reader.NodeType == XmlNodeType.Element))
						{
							// Panic-mode error recovery
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the unexpected element is what lets the loop make progress.
							// Without it, the reader would stay on the same element and
							// ReadElements would be retried on it indefinitely.
							SerializationUtilities.Skip(reader);
						}
					}	// end while(...)
				}
			}

			// This will skip to the end of the current element.
			// If it has already been read then the read pointer shouldn't be moved.
			// If attributes and/or child elements of the current element were not
			// read then the read pointer will be appropriately advanced.
			SerializationUtilities.Skip(reader);
        }
		#endregion

        #region Find element serializer
        /// <summary>
        /// Try to find a derived DomainXmlSerializer that can create the instance.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="reader">XmlReader to read data from.</param>
        /// <param name="partition">The partition to use when creating the model element instance.</param>
        /// <returns>If an appropriate serializer was found the new model element instance; otherwise null.</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            #region Assert preconditions
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            Debug.Assert(partition != null);
            if (partition == null) throw new ArgumentNullException("partition");
            #endregion // Assert preconditions

            // Null is returned when the context has already failed, the reader is not on an
            // element, or the tag is unknown.
            ModelElement element = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                // Only an exact match of the tag name is handled by this serializer. Any other tag
                // is looked up among the serializers of classes derived from Module.
                if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0) // Note: Element names are case-sensitive.
                {
                    // This element serializer handle elements of this type
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // Walk derived classes to find the appropriate element serializer
                    if (derivedClasses == null)
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

                    // The lookup table is built on the first tag that does not match and is then
                    // reused for the lifetime of this serializer. It reflects the domain directory
                    // of the partition passed on that first call.
                    Debug.Assert(derivedClasses != null);
                    DomainClassInfo derivedClass = null;
                    // An unknown tag yields null, and the reader is not moved, so the caller can
                    // offer the element to other serializers.
                    if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
                    {
                        // The serializer registered for a derived class is expected to derive from
                        // ModuleSerializer. The assert that checks this runs only in debug builds.
                        ModuleSerializer elementSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ModuleSerializer;
                        Debug.Assert(elementSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

                        element = elementSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }

            return element;
        }
        #endregion

        #region Element serialization

        /// <summary>
        /// Create a new element instance and return it.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="reader">XmlReader to read data from.</param>
        /// <param name="partition">The partition to use when creating the model element instance.</param>
        /// <returns>The newly created model element instance.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
			// Note: The calling code (i.e. TryCreateInstance() has already asserted the following preconditions:
			//	- (serializationContext != null)
			//	- (reader != null); 
			//	- (partition != null); 
			//	- (!serializationContext.Result.Failed)
			//	- (!reader.EOF)
			//	- (reader.NodeType == XmlNodeType.Element)

			// Get Id from attribute ...
			string id = reader.GetAttribute("Id");

			// ... then convert into a Guid
			Guid elementId;
			try
			{
				// A missing or empty Id does not stop loading. The element gets a fresh random
				// Guid, and the issue is reported. Monikers elsewhere that named the absent Id
				// cannot resolve to this element.
				if (String.IsNullOrEmpty(id))
				{
					// The guid is absent; report issue and assign a random guid to the new instance...
					elementId = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// The Guid constructor throws FormatException or OverflowException for
					// malformed text. The catch blocks below report these through the context
					// instead of letting them propagate.
					elementId = new Guid(id);
				}
				// The element is created with its Id taken from the file, so monikers written
				// against that Id resolve to this instance.
				return new Module(
					partition, 
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (ArgumentNullException)
			{
				// All three parse failures report the raw attribute text and fall through to
				// return null.
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}

			// Note: If this point is reached an exception has been thrown and very likely the serialization context has the Abort flag set.
			return null;
		}
		#endregion
        #region Derived class lookup methods

        /// <summary>
        /// Construct dictionary that maps xml tag names to DomainClassInfos for classes derived from Module.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="domainDataDirectory">The domain directory for the store this serializer is active for.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // This method is called only while the table is null, so it runs at most once per
            // serializer instance.
            Debug.Assert(derivedClasses == null);
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            // Get DomainClassInfo for Module
            DomainClassInfo rootDomainClassInfo = domainDataDirectory.GetDomainClass(Module.DomainClassId);
            Debug.Assert(rootDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

            // Walk descendants adding any non-abstract domain classes with an xml tag to derivedClasses
            ReadOnlyCollection<DomainClassInfo> allDescendants = rootDomainClassInfo.AllDescendants;
            // With no descendants the table stays empty, and every tag other than "module" yields
            // null.
            if (allDescendants != null)
            {
                foreach (DomainClassInfo descendant in allDescendants)
                {
                    Type implementationClass = descendant.ImplementationClass;
                    // Abstract classes are left out because no instance can be created for their
                    // tag. The moniker table, by contrast, includes them, since a moniker only
                    // refers to an existing element.
                    if (!implementationClass.IsAbstract)
                    {
                        // contained elements use DomainXmlSerializers
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
                        if (serializer != null)
                        {
                            string xmlTag = serializer.XmlTagName;
                            // Serializers with no tag cannot be matched against a reader element,
                            // so they are not registered.
                            if (!string.IsNullOrEmpty(xmlTag))
                            {
                                // Tags must be unique across descendants. In release builds the
                                // assert is absent, and Dictionary.Add throws ArgumentException on
                                // a duplicate tag.
                                Debug.Assert(!derivedClasses.ContainsKey(xmlTag));
                                derivedClasses.Add(xmlTag, descendant);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Moniker serialization

        /// <summary>
        /// Find an appropriate DomainClassXmlSerializer and allow it to read a moniker from the reader.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="reader">XmlReader to read data from.</param>
        /// <param name="sourceRolePlayer">The model element playing the source role in the relationship for the
        /// DomainClassXmlSerializer that will create the moniker.</param>
        /// <param name="relDomainClassId">The identifier of the DomainRelationshipInfo representing the relationship
        /// that contains the moniker represented by the XML element being deserialized.</param>
        /// <param name="partition">The partition to use when creating moniker element instances.</param>
        /// <returns>If an appropriate DomainClassXmlSerializer was found the new model element instance; otherwise null.</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            #region Assert preconditions
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
            Debug.Assert(partition != null);
            if (partition == null) throw new ArgumentNullException("partition");
            #endregion // Assert preconditions

            // Null is returned under the same conditions as in TryCreateInstance.
            Moniker moniker = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0) // Note: Element names are case-sensitive.
                {
                    // This method handle elements of this type
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Walk derived classes to find the appropriate moniker serializer
                    if (derivedClassMonikers == null)
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

                    // After the call above the table exists, though it may be empty.
                    Debug.Assert(derivedClassMonikers != null);
                    DomainClassInfo derivedClass = null;
                    if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
                    {
                        ModuleSerializer monikerSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ModuleSerializer;
                        Debug.Assert(monikerSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

                        moniker = monikerSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return moniker;
        }

        /// <summary>
        /// Create a new moniker instance and return it.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="reader">XmlReader to read data from.</param>
        /// <param name="sourceRolePlayer">The model element playing the source role in the relationship for the
        /// DomainClassXmlSerializer that will create the moniker.</param>
        /// <param name="relDomainClassId">The identifier of the DomainRelationshipInfo representing the relationship
        /// that contains the moniker represented by the XML element being deserialized.</param>
        /// <param name="partition">The partition to use when creating moniker element instances.</param>
        /// <returns>The newly created moniker instance.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // Extract moniker attribute into a guid and validate it
            String idString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
            // A missing moniker attribute is reported and yields null without throwing.
            if (String.IsNullOrEmpty(idString))
            {
                // The guid is absent
                TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }

            // Convert the string id to a moniker
            try
            {
                Guid id = new Guid(idString);
                // The parsed Guid is rewritten in "D" form, so any notation the Guid constructor
                // accepts gives the same key. For example, 32 hex digits without hyphens, or the
                // same digits wrapped in braces, both become the hyphenated 8-4-4-4-12 form. That
                // form is what Write and CalculateQualifiedName emit for element Ids, so keys
                // built here match them.
                idString = id.ToString("D", CultureInfo.CurrentCulture);

                // The key always uses Module.DomainClassId, whichever tag led here. A derived
                // serializer that needs its own class id must override this method.
                Moniker moniker = new Moniker(
                    new MonikerKey(
                        idString,
                        relDomainClassId,
                        Module.DomainClassId,
                        partition.Store),
                    partition.Store);

                #region Attempt to set source information in a Moniker element
                // Location, line and column are kept so that a moniker that fails to resolve can
                // be reported at its place in the file.
                moniker.Location = serializationContext.Location;

                IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
                // Readers that do not expose line information leave Line and Column unset.
                if (xmlLineInfo != null)
                {
                    moniker.Line = xmlLineInfo.LineNumber;
                    moniker.Column = xmlLineInfo.LinePosition;
                }
                #endregion // Attempt to set source information in a Moniker element

                return moniker;
            }
            catch (FormatException)
            {
                // The reported value is the unescaped attribute text, as read.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idString);
            }
            catch (OverflowException)
            {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idString);
            }

            return null;
        }

        /// <summary>
        /// Construct dictionary that maps moniker tag names to DomainClassInfos for classes derived from Module.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="domainDataDirectory">The domain directory for the store this serializer is active for.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClassMonikers == null);
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            // Get DomainClassInfo for Module
            DomainClassInfo rootDomainClassInfo = domainDataDirectory.GetDomainClass(Module.DomainClassId);
            Debug.Assert(rootDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

            // Walk descendants adding any domain classes with a moniker tag to derivedClassMonikers
            ReadOnlyCollection<DomainClassInfo> allDescendants = rootDomainClassInfo.AllDescendants;
            if (allDescendants != null)
            {
                // Unlike the element table, this table does not filter out abstract classes.
                foreach (DomainClassInfo descendant in allDescendants)
                {
                    // contained elements use DomainXmlSerializers
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if (serializer != null)
                    {
                        string monikerTag = serializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(monikerTag))
                        {
                            // Moniker tags must be unique across descendants. A duplicate makes
                            // Add throw in release builds.
                            Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTag));
                            derivedClassMonikers.Add(monikerTag, descendant);
                        }
                    }
                }
            }
        }
        #endregion

		#region Element serialization

        /// <summary>
        /// Output moniker element.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="element">Element.</param>
        /// <param name="writer">XmlWriter to write data to.</param>
        /// <param name="sourceRolePlayer">The source role player.</param>
        /// <param name="relSerializer">The DomainRelationshipXmlSerializer for the relationship containing the moniker being written.</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            #region Assert preconditions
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
            #endregion // Assert preconditions

            // The written moniker is the referenced element's Id in "D" form. This is the same
            // form CreateMonikerInstance normalizes to when reading it back.
            string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
            Debug.Assert(!String.IsNullOrEmpty(qualifiedName));

            writer.WriteStartElement(this.MonikerTagName);
            // The attribute name comes from MonikerAttributeName, so reading and writing stay in
            // step if that name changes.
            writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write element.
        /// </summary>
        /// <param name="serializationContext">The context in which serialization is being performed.</param>
        /// <param name="element">Element.</param>
        /// <param name="writer">XmlWriter to write data to.</param>
        /// <param name="rootElementSettings">settings specified for a root-level element, null for non-root elements</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            #region Assert preconditions
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            Debug.Assert(writer != null);
            if (writer == null) throw new ArgumentNullException("writer");
            #endregion // Assert preconditions

			// Xml Start element (using SchemaTargetNamespace for root elements)
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			// Output root element version attribute
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Output the Id attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Output remaining properties and roles as element attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write properties and roles as child elements
			if (!serializationContext.Result.Failed)
			{
				// Child elements are written only if writing the attributes did not fail.
				// WriteEndElement below still runs, so the start element is always closed.
				WriteElements(serializationContext, element, writer);
			}

            // Xml End element
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns a string that may identify the provided model element. Qualified name combined with an XML namespace
        /// must uniquely identify the specified model element in the document. Qualified name generated by this method
        /// in combination with a namespace must match the GetMonikerQualifier() output in order for cross-file moniker
        /// references to be resolved.
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory helper.</param>
        /// <param name="element">Element for which to generate a qualified name.</param>
        /// <returns>Element qualifier.</returns>
        public override String CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region Assert preconditions
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            #endregion // Assert preconditions

			Module instance = element as Module;
			// In release builds a non-Module element makes the next line throw
			// NullReferenceException rather than fail the assert.
			Debug.Assert(instance != null, "Expecting an instance of Module!");

			// The qualified name is the element's Id. This matches the value WriteMoniker writes
			// and the key CreateMonikerInstance builds.
			return instance.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns a string that may identify the serializer implementing class. This value is used as part of
        /// moniker used to refer to an element in a different file. This method should return the same value
        /// as CalculateQualifiedName() for all elements handled by this serializer.
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory helper.</param>
        /// <param name="element">ModelElement for which to generate a qualifier.</param>
        /// <returns>Element qualifier.</returns>
        public override String GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region Assert preconditions
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            #endregion // Assert preconditions

            // Module instances are free-floating, i.e. not related to/contained by any other element in the same serialized document.
            // Therefore, this method always returns an empty string.
            return String.Empty;
        }
        #endregion

		#endregion
	}
}
