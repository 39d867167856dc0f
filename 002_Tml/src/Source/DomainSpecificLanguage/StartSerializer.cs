/////////////////////////////////////////////////////////////
// This is the automatically generated Element Serializer.
/////////////////////////////////////////////////////////////
using System;
using System.Xml;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
    /// <summary>
    /// ElementXmlSerializer for elements of type 'Start'.
    /// </summary>
    public class StartSerializer : StateSerializer
    {
        #region Constructor
        /// <summary>
        /// StartXmlSerializer Constructor
        /// </summary>
        public StartSerializer()
            : base()
        {
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the expected XML tag name.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                // Tag names are matched case-sensitively when reading, so changing this breaks
                // reading files written with the old name.
                return "start";
            }
        }

        /// <summary>
        /// Gets the expected Moniker XML tag name.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "startMoniker";
            }
        }

        /// <summary>
        /// Gets the Moniker XML attribute name.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                // "Id" is also hard-coded in CreateInstance and Write, so those must change
                // together with this name.
                return "Id";
            }
        }
                #endregion

        #region	Serializer Read Methods
        /// <summary>
        /// Reads a model element using the specified XmlReader.  The reader is assumed to be positioned on the first property XML tag.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Element to read into, can be null.</param>
        /// <param name="reader">XmlReader to read serialized data from.</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }

            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            Debug.Assert(reader != null);
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }


            // Properties are read from attributes before any child element. A failure here skips
            // the children but still runs the final Skip.
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);

            if (!serializationContext.Result.Failed)
            {
                // An empty element such as <start Id="..."/> has no children to read.
                if (!reader.IsEmptyElement)
                {
                    SerializationUtilities.SkipToFirstChild(reader);
                    // The loop ends at the first non-element node, normally the closing tag, at
                    // end of file, or once a failure is recorded.
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        ReadElements(serializationContext, element, reader);
                        // Anything ReadElements left behind is an element it did not recognise. It
                        // is reported and skipped, and the loop continues with the next sibling.
                        if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                        {
                            TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            SerializationUtilities.Skip(reader);
                        }

                    }
                }
            }

            // This moves the reader past this element's end, leaving the caller on the next
            // sibling whether or not reading succeeded.
            SerializationUtilities.Skip(reader);
        }
        #endregion

        #region Instance Creation
        /// <summary>
        /// Attempts to create an instance of a model element using the specified reader.
        /// Returns null if the specified reader cannot create an instance.  
        /// An error should be set in the serialization context if null is returned.
        /// The reader should be positioned on the top level element tag for the instance.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">An xml reader.</param>
        /// <param name="partition">Partition in which instance must be created.</param>
        /// <returns>An instance of the model element.</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }

            Debug.Assert(reader != null);
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            Debug.Assert(partition != null);
            if (partition == null)
            {
                throw new ArgumentNullException("partition");
            }

            ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string xmlTagName = reader.LocalName;
                // The comparison is ordinal-free and case-sensitive, so "Start" does not match
                // "start". An exact match creates a Start. Any other tag is looked up among the
                // concrete descendants' tag names.
                if (string.Compare(xmlTagName, XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The lookup table is built once per serializer instance, on the first tag
                    // that is not "start", from the partition passed to that first call.
                    if (derivedClasses == null)
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClasses != null);
                    DomainClassInfo info = null;
                    // An unknown tag leaves element null and adds no message here, so the caller
                    // sees only the null result.
                    if (derivedClasses.TryGetValue(xmlTagName, out info) && info != null)
                    {
                        // The serializer registered for a derived class must itself derive from
                        // StartSerializer. The assert checks this only in debug builds, and a null
                        // result would fail on the next call.
                        StartSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(info.Id) as StartSerializer;
                        Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + info.Name + "!");
                        // CreateInstance is called rather than TryCreateInstance, so the derived
                        // serializer does not repeat the tag dispatch.
                        element = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Creates a new  instance for the specified element.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">An xml reader.</param>
        /// <param name="partition">Partition in which instance must be created.</param>
        /// <returns>The created ModelElement instance.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            string idString = reader.GetAttribute("Id");
            Guid id;

            try
            {
                // A missing or empty Id does not reject the element. It gets a fresh Guid and a
                // MissingId message, so references written against the old identity cannot resolve
                // to it.
                if (string.IsNullOrEmpty(idString))
                {
                    id = Guid.NewGuid();
                    TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
                }
                else
                {
                    id = new Guid(idString);
                }

                return new Caldetix.Studio.Tml.Start(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
            }
            catch (ArgumentNullException)
            {
                // Any Id that new Guid rejects is reported with the raw attribute text, and null
                // is returned so no element is created.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
                return null;
            }
            catch (FormatException)
            {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
                return null;
            }
            catch (OverflowException)
            {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
                return null;
            }
        }

        /// <summary>
        /// This field is null until the first unmatched tag, and is keyed by tag name.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClasses == null);
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo rootInfo = domainDataDirectory.GetDomainClass(Start.DomainClassId);
            Debug.Assert(rootInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> allDescendants = rootInfo.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo info in allDescendants)
                {
                    Type implementationClass = info.ImplementationClass;
                    // Abstract descendants are skipped because no element can be created for them
                    // from a tag.
                    if (!implementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(info.Id);
                        if (derivedClassSerializer != null)
                        {
                            string derivedClassTagName = derivedClassSerializer.XmlTagName;
                            // Serializers with no tag name are left out, so their classes can
                            // never be created through this dispatch.
                            if (!string.IsNullOrEmpty(derivedClassTagName))
                            {
                                // Each tag name must be unique among descendants. In release
                                // builds a duplicate makes Dictionary.Add throw ArgumentException
                                // and leaves the table partly filled.
                                Debug.Assert(!derivedClasses.ContainsKey(derivedClassTagName));
                                derivedClasses.Add(derivedClassTagName, info);
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
        #endregion

        #region Moniker Creation
        /// <summary>
        /// Attempts to create an instance of a moniker using the specified reader.
        /// Returns null if the specified reader cannot create an instance.  
        /// An error should be set in the serialization context if null is returned.
        /// The reader should be positioned on the moniker XML tag.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">An xml reader.</param>
        /// <param name="sourceRolePlayer">The source role player of the moniker.</param>
        /// <param name="relDomainClassId">The domain class id of the source role.</param>
        /// <param name="partition">Partition in which instance must be created.</param>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }

            Debug.Assert(reader != null);
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null)
            {
                throw new ArgumentNullException("sourceRolePlayer");
            }

            Debug.Assert(partition != null);
            if (partition == null)
            {
                throw new ArgumentNullException("partition");
            }

            Moniker moniker = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string xmlTagName = reader.LocalName;
                if (string.Compare(xmlTagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // The moniker table is built lazily, once per serializer instance, like the
                    // instance table.
                    if (derivedClassMonikers == null)
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClassMonikers != null);
                    DomainClassInfo info = null;
                    if (derivedClassMonikers.TryGetValue(xmlTagName, out info) && info != null)
                    {
                        StartSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(info.Id) as StartSerializer;
                        Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + info.Name + "!");
                        moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return moniker;
        }

        /// <summary>
        /// Creates a moniker for the specified element.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">An xml reader</param>
        /// <param name="sourceRolePlayer">The source role player of the moniker.</param>
        /// <param name="relDomainClassId">The domain class id of the source role.</param>
        /// <param name="partition">Partition in which instance must be created.</param>
        /// <returns>The created moniker.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // The attribute is unescaped before parsing, so escaped text in the file is read as
            // the characters it stands for.
            string monikerValue = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
            // A missing attribute returns null after reporting MissingMoniker, so the try block
            // never sees a null string.
            if (string.IsNullOrEmpty(monikerValue))
            {
                TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }

            try
            {
                Guid id = new Guid(monikerValue);
                // Reformatting through "D" makes the moniker key the same whatever form the
                // attribute used: braced, unbraced or upper-case hex all become the 36-character
                // lower-case hyphenated form. The culture argument has no effect on Guid
                // formatting.
                monikerValue = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
                Moniker moniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, Start.DomainClassId, partition.Store), partition.Store);
                // Location, line and column only point at where the reference was read. Line and
                // column stay at their defaults when the reader does not implement IXmlLineInfo.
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
                // ArgumentNullException is not caught here because an empty or missing value has
                // already returned above.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerValue);
                return null;
            }
            catch (OverflowException)
            {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerValue);
                return null;
            }
        }

        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClassMonikers == null);
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo rootInfo = domainDataDirectory.GetDomainClass(Start.DomainClassId);
            Debug.Assert(rootInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> allDescendants = rootInfo.AllDescendants;
            if (allDescendants != null)
            {
                // Unlike the instance table, this one keeps abstract descendants too, because only
                // the moniker tag name is needed.
                foreach (DomainClassInfo info in allDescendants)
                {
                    DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(info.Id);
                    if (derivedClassSerializer != null)
                    {
                        string derivedClassMonikerTagName = derivedClassSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedClassMonikerTagName))
                        {
                            // A duplicate moniker tag name makes Add throw ArgumentException in
                            // release builds.
                            Debug.Assert(!derivedClassMonikers.ContainsKey(derivedClassMonikerTagName));
                            derivedClassMonikers.Add(derivedClassMonikerTagName, info);
                        }
                    }
                }
            }
        }
        #endregion

        #region Serializer Write Methods
        /// <summary>
        /// Writes a moniker for the specified element to the specified XmlWriter.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Element to write.</param>
        /// <param name="writer">XmlWriter to write to.</param>
        /// <param name="sourceRolePlayer">The moniker source end.</param>
        /// <param name="relSerializer">The relationship serializer.</param>
        public override void WriteMoniker(SerializationContext serializationContext,
            ModelElement element,
            XmlWriter writer,
            ModelElement sourceRolePlayer,
            DomainRelationshipXmlSerializer relSerializer)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }

            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            Debug.Assert(writer != null);
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null)
            {
                throw new ArgumentNullException("sourceRolePlayer");
            }

            Debug.Assert(relSerializer != null);
            if (relSerializer == null)
            {
                throw new ArgumentNullException("relSerializer");
            }

            // The qualified name is the element's Id in "D" form, so the written moniker carries
            // no qualifier.
            String qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
            Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

            // The result looks like <startMoniker Id="guid-in-D-form"/>, which is the shape
            // CreateMonikerInstance reads back through MonikerTagName and MonikerAttributeName.
            writer.WriteStartElement(this.MonikerTagName);
            writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
            writer.WriteEndElement();
        }
        #endregion

        #region  Abstract Methods

        /// <summary>
        /// Writes a model element using the specified XmlWriter.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Element to write.</param>
        /// <param name="writer">XmlWriter to write to.</param>
        /// <param name="rootElementSettings">Settings for root element.</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }

            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            Debug.Assert(writer != null);
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // The namespace is written only when settings supply a non-empty target namespace.
            // Otherwise the element has no namespace.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
            else
                writer.WriteStartElement(XmlTagName);
            if (rootElementSettings != null && rootElementSettings.Version != null)
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            // The Id is written in "D" form and parsed back by CreateInstance from the same "Id"
            // attribute.
            writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

            this.WritePropertiesAsAttributes(serializationContext, element, writer);

            // Child elements are skipped after a failure, but the end tag is still written so the
            // XML stays well-formed.
            if (!serializationContext.Result.Failed)
            {
                this.WriteElements(serializationContext, element, writer);
            }

            writer.WriteEndElement();
        }
        #endregion

        #region csdl Methods

        /// <summary>
        /// Calculates a qualified name value for the specified model element.
        /// This value is stored as the Name attribute in the serialized model.
        /// </summary>
        /// <param name="directory">Deserialization context directory.</param>
        /// <param name="element">Element a qualied name must be generated for.</param>
        /// <returns>A qualified name as a string.</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }

            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Is it an instance of Start?
            Start modelElement = element as Start;
            // Only a Start or a subclass is expected. In release builds any other element makes
            // the next line throw NullReferenceException.
            Debug.Assert(modelElement != null, "Expecting an instance of Start!");

            // Serialize the Id property value 
            return modelElement.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Method to get the qualifier for a moniker
        /// Derived classes must override this.
        /// </summary>
        /// <param name="directory">Deserialization context directory.</param>
        /// <param name="element">Element a qualied name must be generated for.</param>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }

            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Start monikers are bare Guids, so there is never a qualifier.
            return String.Empty;
        }
        #endregion
    }
}
