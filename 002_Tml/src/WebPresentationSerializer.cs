/*
 * Reads and writes WebPresentation model elements as XML for the modeling store. Read takes
 * properties from the element's attributes, then walks its child elements, reporting and skipping
 * any that no property reader consumes, and leaves the reader past the element. TryCreateInstance
 * picks the class to build from the tag name; for tags other than its own it uses a tag-to-class
 * table of descendant classes, which is built on the first such tag and then reused. The class
 * neither creates nor writes monikers for its own type. Qualified names and moniker qualifiers
 * come from the serializer of the element's Presentation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell.Interop;
using System.Drawing.Design;

namespace Caldetix.Studio.Tml
{
	#region WebPresentationSerializer class
	/// <summary>
	/// Subclasses serving descendant classes are expected to derive from this type, because both
	/// delegation paths cast the directory's serializer to WebPresentationSerializer.
	/// </summary>
	public class WebPresentationSerializer : PresentationBaseSerializer
	{
		#region Class Member Variables
        /// <summary>
        /// Filled on the first TryCreateInstance call whose tag is not "webPresentation" and kept
        /// for the life of this instance, so later calls reuse the table built from the first
        /// call's directory. Keys use current-culture comparison, matching the tag comparison in
        /// TryCreateInstance.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses; // Key=XmlTagName, Value=DomainClassInfo
        /// <summary>
        /// Built the same way as derivedClasses but keyed by each descendant serializer's moniker
        /// tag, on the first TryCreateMonikerInstance call that needs it.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers; // Key=XmlTagName for moniker, Value=DomainClassInfo
        #endregion //Class MemberVariables
    #region Constructor
        public WebPresentationSerializer()
            : base()
        {
        }
        #endregion //Constructor
        #region XmlTagName Property
		/// <summary>
        /// Gets the name to use for the xml tag for WebPresentation type instances.
		/// </summary>
		/// <value>Always returns "webPresentation"</value>
        public override string XmlTagName
        {
            // The getter is skipped when stepping in the debugger; the same tag is used when
            // writing and when recognising this class in TryCreateInstance.
            [DebuggerStepThrough]
            get { return "webPresentation"; }
        }
        #endregion //XmlTagName Property
        #region MonikerTagName Property
        /// <summary>
        /// Gets the name to use for the xml tag for WebPresentation type instances when serialized as a Moniker (i.e. forward reference).
        /// </summary>
        /// <value>The name to use for the xml tag for WebPresentation type instances when serialized as a Moniker (i.e. forward reference).</value>
		public override string MonikerTagName
		{
			// An empty moniker tag keeps this class out of any moniker lookup table, because both
			// table builders drop empty names.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}
		#endregion //MonikerTagName Property
        #region MonikerAttributeName Property
        public override string MonikerAttributeName
		{
			// Empty like MonikerTagName, since this type is never written as a moniker.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}
		#endregion //MonikerAttributeName
        #region Read Methods
        /// <summary>
        /// Open the reader to a specific element to read properties either from inline xml attributes or from xml elements.
        /// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
            // Each argument is asserted in debug builds and still checked in release builds, where
            // a null raises ArgumentNullException.
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");

            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");

            Debug.Assert(reader != null);
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Read properties from attributes
            ReadPropertiesFromAttributes(serializationContext, element, reader);

            // An empty element such as <webPresentation /> has no children, so only attributes are
            // read; a failure while reading attributes also stops further reading.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                // Moves the reader onto the first child element so the loop below starts on an
                // element node.
                SerializationUtilities.SkipToFirstChild(reader);
                // The loop ends on failure, at end of input, or once the reader reaches a
                // non-element node such as this element's end tag.
                while (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element))
                {
                    // Read properties from elements
                    ReadElements(serializationContext, element, reader);

                    // Report unexpected elements
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // ReadElements stops at the first child it does not handle; reporting and
                        // skipping that child lets the next pass continue with its sibling and
                        // keeps the loop moving.
                        TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            // Skips the rest of this element in every case, including the empty and failed ones,
            // so the caller's reader ends up past the element.
            SerializationUtilities.Skip(reader);
        }
        #endregion //Read Methods
		#region TryCreateInstance Methods
        /// <summary>
        /// If TryCreateInstance() needs to be overridden to handle substitutionGroup,
        /// e.g. overridden by a custom implementation or defers to a serializer asscociated with the derived class,
        /// the serializer needs to override the following methods:
        /// //   DomainClassXmlSerializer TryCreateInstance(...).
        /// </summary>
        public override ModelElement TryCreateInstance(
            SerializationContext serializationContext, 
            XmlReader reader, 
            Partition partition)
        {
            // The same debug assert plus release check guards every argument.
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null)
                throw new ArgumentNullException("reader");
            Debug.Assert(partition != null);
            if (partition == null)
                throw new ArgumentNullException("partition");

            // Stays null when reading has already failed, when the reader is not on an element, or
            // when no known class owns the tag, which tells the caller that this serializer did
            // not create anything.
            ModelElement newModelElement = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                // Get element name
                string xmlTagName = reader.LocalName;

                // An exact current-culture match on "webPresentation" builds a WebPresentation
                // directly, with no table lookup.
                if (string.Compare(xmlTagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    // My element is unique
                    newModelElement = CreateInstance(serializationContext, reader, partition);
                }

                // Generation of TryCreateInstance() for element with substitutionGroup
                else
                {
                    // The table is built only when needed, so reading a file that holds only base
                    // elements never scans the descendant classes.
                    if (derivedClasses == null)
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClasses != null);
                    DomainClassInfo derivedClassInfo = null;
                    // A tag that is missing from the table leaves the result null rather than
                    // raising an error.
                    if (derivedClasses.TryGetValue(xmlTagName, out derivedClassInfo) && derivedClassInfo != null)
                    {
                        // Creation is handed to the descendant's own serializer so that its
                        // CreateInstance override picks the concrete type.
                        WebPresentationSerializer webPresentationSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as WebPresentationSerializer;
                        Debug.Assert(webPresentationSerializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");
                        newModelElement = webPresentationSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
                // End of generation
            }
            return newModelElement;
        }
        protected override ModelElement CreateInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            Partition partition)
        {
            // The reader is not used here; only the partition decides where the new element lives,
            // and properties are filled in later by Read.
            return new WebPresentation(partition);
        }
        /// <summary>
        /// Builds the tag-to-class table from every descendant of WebPresentation in the domain
        /// data directory.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Meant to run once per instance; TryCreateInstance calls it only while the field is
            // still null.
            Debug.Assert(this.derivedClasses == null);
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo rootDomainClassInfo = domainDataDirectory.GetDomainClass(WebPresentation.DomainClassId);
            Debug.Assert(rootDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> readOnlyCollection = rootDomainClassInfo.AllDescendants;
            if (readOnlyCollection != null)
            {
                foreach (DomainClassInfo derivedInfo in readOnlyCollection)
                {
                    Type derivedType = derivedInfo.ImplementationClass;
                    // Abstract classes are left out because no instance of them can be built from
                    // XML.
                    if (!derivedType.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
                        if (derivedSerializer != null)
                        {
                            string derivedXmlTagName = derivedSerializer.XmlTagName;
                            // Descendants whose serializer has no tag name are left out, so their
                            // elements never match.
                            if (!string.IsNullOrEmpty(derivedXmlTagName))
                            {
                                // In release builds a repeated tag name makes Add throw
                                // ArgumentException, so each tag must belong to only one concrete
                                // descendant.
                                Debug.Assert(!derivedClasses.ContainsKey(derivedXmlTagName));
                                derivedClasses.Add(derivedXmlTagName, derivedInfo);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors TryCreateInstance for moniker elements. The direct match uses MonikerTagName,
        /// which is empty here, so for this class any match comes from the derived moniker table.
        /// </summary>
        public override Moniker TryCreateMonikerInstance(
            SerializationContext serializationContext, 
            XmlReader reader, 
            ModelElement sourceRolePlayer, 
            Guid relDomainClassId, 
            Partition partition)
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

            Moniker newModelElement = null;
            // Returns null under the same conditions as TryCreateInstance: failed context, end of
            // input, or a non-element node.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                // Get element name
                string xmlTagName = reader.LocalName;

                if (string.Compare(xmlTagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    // My element is unique
                    newModelElement = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }

                // Generation of TryCreateMonikerInstance() for element with substitutionGroup
                else
                {
                    // The moniker table is built lazily on first use, the same way as the class
                    // table.
                    if (derivedClassMonikers == null)
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClassMonikers != null);
                    DomainClassInfo derivedClassMonikerInfo = null;
                    if (derivedClassMonikers.TryGetValue(xmlTagName, out derivedClassMonikerInfo) && derivedClassMonikerInfo != null)
                    {
                        WebPresentationSerializer webPresentationSerializer = serializationContext.Directory.GetSerializer(derivedClassMonikerInfo.Id) as WebPresentationSerializer;
                        Debug.Assert(webPresentationSerializer != null, "Cannot find serializer for " + derivedClassMonikerInfo.Name + "!");
                        // The descendant serializer builds the moniker, so a descendant that
                        // defines a moniker tag must also override CreateMonikerInstance.
                        newModelElement = webPresentationSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
                // End of generation
            }
            return newModelElement;
        }
        protected override Moniker CreateMonikerInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            ModelElement sourceRolePlayer,
            Guid relDomainClassId,
            Partition partition)
        {
            // Always throws, because this type defines no moniker form of its own.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Unlike the class table, abstract descendants are not filtered out here; any descendant
        /// with a non-empty moniker tag is added.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(this.derivedClassMonikers == null);
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo rootDomainClassInfo = domainDataDirectory.GetDomainClass(WebPresentation.DomainClassId);
            Debug.Assert(rootDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> readOnlyCollection = rootDomainClassInfo.AllDescendants;
            if (readOnlyCollection != null)
            {
                foreach (DomainClassInfo derivedInfo in readOnlyCollection)
                {
                    DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
                    if (derivedSerializer != null)
                    {
                        string derivedMonikerTagName = derivedSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedMonikerTagName))
                        {
                            // A repeated moniker tag among descendants makes Add throw in release
                            // builds.
                            Debug.Assert(!derivedClassMonikers.ContainsKey(derivedMonikerTagName));
                            derivedClassMonikers.Add(derivedMonikerTagName, derivedInfo);
                        }
                    }
                }
            }
        }
        #endregion //TryCreateInstance Methods
        #region Write Methods
        public override void WriteMoniker(
			SerializationContext serializationContext, 
			ModelElement element, 
			XmlWriter writer, 
			ModelElement sourceRolePlayer, 
			DomainRelationshipXmlSerializer relSerializer)
		{
			// Instead of writing anything, a "cannot monikerize" message for WebPresentation is
			// recorded in the serialization context, so any reference to such an element fails to
			// serialize.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "WebPresentation");
		}
		/// <summary>
		/// Called when this instance is ready to write. Write the content of the element to the xml writer.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
            // Arguments are validated before anything is written, so a null argument leaves the
            // writer untouched.
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");
            Debug.Assert(writer != null);
            if (writer == null)
                throw new ArgumentNullException("writer");

            // First tag
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
            else
                writer.WriteStartElement(XmlTagName);

            // Write dslVersion if this is the root element
            if (rootElementSettings != null && rootElementSettings.Version != null) 
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

            // Sub tags
            WritePropertiesAsAttributes(serializationContext, element, writer);
            // Child elements are skipped after a failure, but the end tag below is still written
            // so the XML stays balanced.
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
		}
        #endregion //Write Methods
        #region QualifiedName and Qualifier
        /// <summary>
        /// This is a runtime method to calculate model element directive name.
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            // Arguments are checked the same way as in Read and Write.
            Debug.Assert(directory != null);
            if (directory == null)
                throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");
			// The element is expected to be a WebPresentation; its name is taken from the linked
			// Presentation element.
			WebPresentation webPresentation = element as WebPresentation;
			Debug.Assert(webPresentation != null, "Expecting an instance of WebPresentation!");
			ModelElement presentation = webPresentation.Presentation;
			if (presentation != null)
			{
				// The Presentation's own serializer, looked up by its domain class id, works out
				// the name, so the result follows that class's naming rules.
				DomainClassXmlSerializer presentationSerializer = directory.GetSerializer(presentation.GetDomainClass().Id);
				Debug.Assert(presentationSerializer != null, "Cannot find serializer for " + presentation.GetDomainClass().Name + "!");
				return presentationSerializer.CalculateQualifiedName(directory, presentation);
			}
			// With no linked Presentation there is nothing to name, so an empty string is
			// returned.
			return string.Empty;
        }
        /// <summary>
        /// This is a runtime method to calculate model element moniker qualifier.
        /// </summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null)
                throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");
			// Works the same way as CalculateQualifiedName but asks the Presentation's serializer
			// for its moniker qualifier.
			WebPresentation webPresentation = element as WebPresentation;
			Debug.Assert(webPresentation != null, "Expecting an instance of WebPresentation!");
			ModelElement presentation = webPresentation.Presentation;
			if (presentation != null)
			{
				DomainClassXmlSerializer presentationSerializer = directory.GetSerializer(presentation.GetDomainClass().Id);
				Debug.Assert(presentationSerializer != null, "Cannot find serializer for " + presentation.GetDomainClass().Name + "!");
				return presentationSerializer.GetMonikerQualifier(directory, presentation);
			}
			// Without a linked Presentation the qualifier is empty.
			return string.Empty;
        }
        #endregion //QualifiedName and Qualifier
	}
	#endregion //WebPresentationSerializer class
}
