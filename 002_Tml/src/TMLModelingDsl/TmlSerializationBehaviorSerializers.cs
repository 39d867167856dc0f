using System;
using System.Diagnostics;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Serializer class for instances of <see cref="ErrorHandlerShape"/>.
	/// </summary>
	public class ErrorHandlerShapeSerializer : NodeShapeSerializer
    {
        #region Fields

        /// <summary>Lookup table of derived classes, keyed by their XML tag names.</summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;

        /// <summary>Lookup table of derived classes, keyed by their moniker tag names.</summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        #endregion

        #region Constructors

        /// <summary>Constructor.</summary>
        public ErrorHandlerShapeSerializer ()
        {
        }

        #endregion

        #region Public properties

        /// <summary>The name of the XML tag used to serialize instances of <see cref="ErrorHandlerShape"/>.</summary>
        /// <value>"errorHandlerShape"</value>
		public override string XmlTagName
        {
            // Changing this tag breaks loading of files that were saved with the old name.
            [DebuggerStepThrough]
            get { return "errorHandlerShape"; }
        }

        /// <summary>The name of the XML tag used to serialize monikers to instances of <see cref="ErrorHandlerShape"/>.</summary>
        /// <value>"errorHandlerShapeMoniker"</value>
        public override string MonikerTagName
        {
            // Derived classes are recognized by their own moniker tag, so each must differ from
            // this one.
            [DebuggerStepThrough]
            get { return "errorHandlerShapeMoniker"; }
        }

        /// <summary>The name of the XML attribute on the moniker tag that identifies the target of the moniker.</summary>
        /// <value>"Id"</value>
        public override string MonikerAttributeName
        {
            // CreateInstance reads the element Id from a literal "Id" attribute, and Write writes
            // a literal "Id" as well. Moniker and element attributes coincide only while this
            // stays "Id".
            [DebuggerStepThrough]
            get { return "Id"; }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Initializes an existing ModelElement from the XML file.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The instance to deserialize into.</param>
        /// <param name="reader">XmlReader to read in.</param>
        public override void Read (SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // The asserts stop debug builds early; the throws still reject null in release builds.
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");

            // Attributes are read before any children, so the element's properties are set before
            // ReadElements runs. On a failed result the children are not read at all, though the
            // element is still skipped below.
            ReadPropertiesFromAttributes(serializationContext, element, reader);

            if (!serializationContext.Result.Failed)
            {
                if (!reader.IsEmptyElement)
                {
                    // An element with only an end tag or whitespace content leaves the reader off
                    // an Element node, so the loop below does not run.
                    SerializationUtilities.SkipToFirstChild(reader);

                    // Now go through all the reader.Read() calls,
                    // reading in the rest of the anchoring element subtree.
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        ReadElements(serializationContext, element, reader);

                        // ReadElements returns when it meets a child it does not handle. Skipping
                        // that child moves the reader forward. Without the skip the loop would see
                        // the same element on every pass and never end.
                        if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                        {
                            // Unrecognized element
                            TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

                            // We were unable to read this element, so skip it.
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
            }

            // Skip once before exiting
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Given an XmlReader position at the start of an element, reads the element to determine the element type or the
        /// moniker in attribute <see cref="DomainClassXmlSerializer.MonikerAttributeName"/> to determine the instance to be
        /// referenced, and then instantiate the appropriate class. This method overrides <see
        /// cref="DomainClassXmlSerializer.TryCreateInstance"/> to handle the case of an element being of a derived type of the type handled by this
        /// serializer. This method delegates the work to the serializer specified by the actual element type, which is
        /// expected to be the type of a derived class.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read in.</param>
        /// <param name="partition">Partition where the instance will be created.</param>
        /// <returns>Instance of type <see cref="ErrorHandlerShape"/>, or null if element in reader doesn't represent an instance of <see cref="ErrorHandlerShape"/>.</returns>
        public override ModelElement TryCreateInstance (SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            Debug.Assert(partition != null);
            if (partition == null) throw new ArgumentNullException("partition");

            ModelElement result = null;

            // This returns null without touching the reader when the context has already failed,
            // the reader is at EOF, or it is not positioned on an element.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string elementName = reader.LocalName;
                // This is an exact, case-sensitive match on the local name only; the namespace
                // prefix is ignored.
                if (string.Compare(elementName, XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    result = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    #region Handling serializers for derived classes
                    // The table is built lazily on the first unrecognized tag and then cached on
                    // this serializer instance. It is built from the directory of the partition in
                    // that first call; later calls reuse it.
                    if (derivedClasses == null)
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

                    Debug.Assert(derivedClasses != null);

                    DomainClassInfo derivedClassInfo = null;

                    // A tag that is neither this class's nor a known descendant's leaves result
                    // null. The caller can then offer the element to other serializers.
                    if (derivedClasses.TryGetValue(elementName, out derivedClassInfo)
                        && derivedClassInfo != null)
                    {
                        ErrorHandlerShapeSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as ErrorHandlerShapeSerializer;
                        Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");

                        // This delegates to the derived serializer's own CreateInstance, so the
                        // element is created with that serializer's concrete type and Id handling.
                        result = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                    #endregion
                }
            }

            return result;
        }

        /// <summary>
        /// Given an XmlReader positioned at the start of a moniker element, creates the moniker that refers to an instance
        /// of <see cref="ErrorHandlerShape"/>, delegating to the serializer of a derived class when the tag belongs to one.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read in.</param>
        /// <param name="sourceRolePlayer">The source role-player instance from which the moniker is referenced.</param>
        /// <param name="relDomainClassId">The domain class Id of the relationship that connects the source role-player to the moniker.</param>
        /// <param name="partition">Partition where the moniker will be created.</param>
        /// <returns>A moniker, or null if the element in reader doesn't represent a moniker to an instance of <see cref="ErrorHandlerShape"/>.</returns>
        public override Moniker TryCreateMonikerInstance (SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
                // Same rule as for elements: the local name must equal MonikerTagName exactly, or
                // a derived moniker tag is looked up.
                if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    #region Handling serializers for derived classes
                    // Built lazily and cached the same way as the element lookup table, but keyed
                    // by moniker tag names.
                    if (derivedClassMonikers == null)
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

                    Debug.Assert(derivedClassMonikers != null);

                    DomainClassInfo derivedClassInfo = null;

                    if (derivedClassMonikers.TryGetValue(localName, out derivedClassInfo)
                        && derivedClassInfo != null)
                    {
                        ErrorHandlerShapeSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as ErrorHandlerShapeSerializer;
                        Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");

                        result = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                    #endregion
                }
            }

            return result;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Create a new instance of the model element to be read in from the file and set its basic properties.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read in.</param>
        /// <param name="partition">Partition where the instance will be created.</param>
        /// <returns>Instance of type <see cref="ErrorHandlerShape"/>, or null if cancelled before creation was complete.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
        {
            // GetAttribute returns null when the attribute is absent, which is handled the same as
            // an empty value below.
            string idAttributeValue = reader.GetAttribute("Id");
            try
            {
                Guid instanceId;
                // In some cases we may see an empty id in the file. Just generate a new one in that case.
                if (String.IsNullOrEmpty(idAttributeValue))
                {
                    instanceId = Guid.NewGuid();
					// Cannot find a valid Id - report warning
					TmlSerializationBehaviorSerializationMessages.MissingId(
						serializationContext,
						reader,
						instanceId);
                }
                else
                {
                    // The Guid constructor throws FormatException for malformed text and
                    // OverflowException for out-of-range hex. For example, "not-a-guid" lands in
                    // the FormatException handler below.
                    instanceId = new Guid(idAttributeValue);
                }
				return new ErrorHandlerShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, instanceId)
                );
            }
            catch (ArgumentNullException)
            {
				// Invalid Id property value - report warning
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext,
					reader,
					"Id",
					typeof(Guid),
					idAttributeValue);
            }
            catch (FormatException)
            {
				// Invalid Id property value - report warning
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext,
					reader,
					"Id",
					typeof(Guid),
					idAttributeValue);
            }
            catch (OverflowException)
            {
				// Invalid Id property value - report warning
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext,
					reader,
					"Id",
					typeof(Guid),
					idAttributeValue);
			}
            // Reached only after an InvalidPropertyValue warning. Callers get null, and no element
            // is added to the partition for this tag.
            return null;
        }

        /// <summary>
        /// Construct the lookup table for derived classes - based on the local names that appear in the tags
        /// from the XML file as the keys.
        /// </summary>
        /// <param name="serializationContext">Serialization context that holds on to the XmlSerializerDirectory.</param>
        /// <param name="domainDataDirectory">Domain data directory to walk the model hierarchy.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClasses == null);
            // The comparer must stay culture-sensitive like the string.Compare in
            // TryCreateInstance, so that a tag matched in one place is matched in the other.
            derivedClasses = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);

            DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(ErrorHandlerShape.DomainClassId);
            Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedClassInfo in allDescendants)
                {
                    Type classType = derivedClassInfo.ImplementationClass;
                    // Abstract descendants cannot be instantiated, so their tags are never offered
                    // for element creation.
                    if (!classType.IsAbstract) // Check to ignore the abstract classes
                    {
                        // Descendants without a registered serializer, or with an empty tag, get
                        // no entry. Their tags then fall through to null in TryCreateInstance.
                        DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
                        // Get the XML tag corresponding to the derived class (if the derived class also has a serializer)
                        if (derivedClassSerializer != null)
                        {
                            string derivedClassElementName = derivedClassSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(derivedClassElementName))
                            {
                                // Store the derived class info for lookup based on the XML tag
                                Debug.Assert(!derivedClasses.ContainsKey(derivedClassElementName));
                                // Dictionary.Add throws ArgumentException on a duplicate key. Two
                                // non-abstract descendants with the same XmlTagName therefore fail
                                // here in builds where the assert is off.
                                derivedClasses.Add(derivedClassElementName, derivedClassInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create a moniker to an instance of <see cref="ErrorHandlerShape"/> from the moniker element in the file.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read in.</param>
        /// <param name="sourceRolePlayer">The source role-player instance from which the moniker is referenced.</param>
        /// <param name="relDomainClassId">The domain class Id of the relationship that connects the source role-player to the moniker.</param>
        /// <param name="partition">Partition where the moniker will be created.</param>
        /// <returns>A moniker, or null if the moniker attribute is missing or invalid.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));

            // A missing or empty moniker attribute yields a MissingMoniker warning and null rather
            // than an exception, so the rest of the file keeps loading.
            if (string.IsNullOrEmpty(monikerString))
            {
				// Cannot find the moniker attribute - report warning
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(
					serializationContext,
					reader,
					MonikerAttributeName);
                return null;
            }
            try
            {
                // Normalize the Id to the canonical form
                Guid id = new Guid(monikerString);
                // Guid.ToString("D") gives lowercase hex, hyphens and no braces, so
                // "{12345678-9ABC-DEF0-1234-56789ABCDEF0}" becomes
                // "12345678-9abc-def0-1234-56789abcdef0". This matches the string that
                // CalculateQualifiedName writes, so monikers can be matched to element Ids however
                // the Guid was spelled in the file.
                monikerString = id.ToString("D", CultureInfo.CurrentCulture);
                Moniker result = new Moniker(new MonikerKey(monikerString, relDomainClassId, ErrorHandlerShape.DomainClassId, partition.Store), partition.Store);
                // Set location info if possible.
                result.Location = serializationContext.Location;
                // Line and column are set only when the reader supplies line info; otherwise they
                // keep their defaults.
                IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
                if (xmlLineInfo != null)
                {
                    result.Line = xmlLineInfo.LineNumber;
                    result.Column = xmlLineInfo.LinePosition;
                }
                return result;
            }
            catch (FormatException)
            {
				// Invalid moniker value - report warning
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext,
					reader,
					MonikerAttributeName,
					typeof(Guid),
					monikerString);
                return null;
            }
            catch (OverflowException)
            {
				// Invalid moniker value - report warning
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext,
					reader,
					MonikerAttributeName,
					typeof(Guid),
					monikerString);
                return null;
            }
        }

        /// <summary>
        /// Construct the lookup table for derived class monikers - based on the moniker tag names that appear
        /// in the XML file as the keys.
        /// </summary>
        /// <param name="serializationContext">Serialization context that holds on to the XmlSerializerDirectory.</param>
        /// <param name="domainDataDirectory">Domain data directory to walk the model hierarchy.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClassMonikers == null);
            derivedClassMonikers = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);

            DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(ErrorHandlerShape.DomainClassId);
            Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedClassInfo in allDescendants)
                {
                    // Unlike the element table, abstract descendants are not filtered here. A
                    // moniker only names an existing element and creates no instance of the class.
                    DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
                    // Get the moniker tag corresponding to the derived class (if the derived class also has a serializer)
                    if (derivedClassSerializer != null)
                    {
                        string derivedClassMonikerName = derivedClassSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedClassMonikerName))
                        {
                            // Store the derived class info for lookup based on the moniker tag
                            Debug.Assert(!derivedClassMonikers.ContainsKey(derivedClassMonikerName));
                            // As with the element table, a repeated MonikerTagName makes Add
                            // throw.
                            derivedClassMonikers.Add(derivedClassMonikerName, derivedClassInfo);
                        }
                    }
                }
            }
        }
        #endregion

        #region Write Methods
        /// <summary>
        /// Writes the moniker for the a model element to the output.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Instance of ErrorHandlerShape to be serialized.</param>
        /// <param name="writer">XmlWriter to write the element into.</param>
        /// <param name="sourceRolePlayer">The specified <see cref="ModelElement"/> for the first role played by the relationship targeted by the moniker</param>
        /// <param name="relSerializer">The <see cref="DomainRelationshipXmlSerializer"/> used to handle links for the first role played by the relationship.
        /// The other role is always played by the current instance</param>
        /// <remarks>To stream the XML here, simply use writer.Write calls. This would result in the element
        /// representing the moniker instance being serialized to the output at the appropriate place in the 
        /// containment hierarchy.</remarks>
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

            // The qualified name is the element's Id. A shape is therefore written as
            // <errorHandlerShapeMoniker Id="12345678-9abc-def0-1234-56789abcdef0"/>, which is the
            // form CreateMonikerInstance reads back.
            string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
            Debug.Assert(!String.IsNullOrEmpty(qualifiedName));

            writer.WriteStartElement(MonikerTagName);
            writer.WriteAttributeString(MonikerAttributeName, qualifiedName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a model element as XML, with its Id, its properties as attributes and its child elements.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Instance of ErrorHandlerShape to be serialized.</param>
        /// <param name="writer">XmlWriter to write the element into.</param>
        /// <param name="rootElementSettings">Settings for the root element, or null if this is not the root element.</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            Debug.Assert(writer != null);
            if (writer == null) throw new ArgumentNullException("writer");

            // The schema namespace is applied only to the root element; nested shapes are written
            // without one.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
            else
                writer.WriteStartElement(XmlTagName);

            // Write version number that will be compared against the schema version to avoid loading max files
            if (rootElementSettings != null && rootElementSettings.Version != null)
                writer.WriteAttributeString(@"dslVersion", rootElementSettings.Version.ToString(4));

            // The Id is written in the same "D" format that CreateInstance parses and that
            // monikers use. This lets a saved element and the monikers pointing at it match on
            // reload.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
            WritePropertiesAsAttributes(serializationContext, element, writer);
            // Child elements are skipped once attribute writing has failed. The end element is
            // still written so the output stays well-formed.
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
        }
        #endregion
        #region Qualifier methods
        /// <summary>
        /// Overridden method to provide a unique string representing a given model element for use in monikers.
        /// Here the Id of the instance is used as the unique string.
        /// </summary>
        /// <param name="directory">Domain class Xml serializer directory to look up appropriate serializers.</param>
        /// <param name="element">Model element to write moniker XML for.</param>
        /// <returns>String representing a unique string corresponding to this model element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");

            // The "as" cast yields null for any other element type. Callers must pass an
            // ErrorHandlerShape.
            ErrorHandlerShape elementInstance = element as ErrorHandlerShape;
            Debug.Assert(elementInstance != null, "Expecting an instance of ErrorHandlerShape!");

            return elementInstance.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns the string that qualifies the moniker for a given model element.
        /// </summary>
        /// <param name="directory">Domain class Xml serializer directory to look up appropriate serializers.</param>
        /// <param name="element">Model element to write moniker XML for.</param>
        /// <returns>A moniker qualifier for this moniker.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");

            // No context or piece of info whatsoever to make a valid qualifier
            return string.Empty;
        }
        #endregion
    }
}
