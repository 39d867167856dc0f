/*
 * Reads and writes a MobilePresentation model element as an XML element named
 * "mobilePresentation", using the Visual Studio Modeling DSL serialization framework. Read takes
 * the attributes first, then the child elements, and reports and skips any child that is left
 * unread. Write mirrors this: start tag, optional dslVersion, attributes, children, end tag.
 * TryCreateInstance and TryCreateMonikerInstance pick the serializer that matches the current tag,
 * falling back to tables of descendant domain classes that are built on first use and then kept in
 * the instance fields. This class does not create or write monikers itself, and it hands qualified
 * names to the serializer of its Presentation element.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using System.Xml;
using System.Collections.ObjectModel;


using Microsoft.VisualStudio.Modeling.Diagrams;

using System.Xml.Serialization;



namespace Caldetix.Studio.Tml
{
    public class MobilePresentationSerializer : PresentationBaseSerializer
    {
        /// <summary>
        /// Maps the XML tag names of concrete descendants of MobilePresentation to their domain
        /// classes. It stays null until TryCreateInstance meets a tag other than XmlTagName, and is
        /// then filled once; its keys compare by current culture, like the String.Compare in
        /// TryCreateInstance.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps moniker tag names of descendants to their domain classes, filled once by
        /// ConstructDerivedClassMonikersLookupTable. Only serializers with a non-empty
        /// MonikerTagName add entries.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;


        public MobilePresentationSerializer()
        {

        }

        /// <summary>
        /// The element name that Write emits and that TryCreateInstance matches against; Read
        /// itself does not check the tag.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return "mobilePresentation"; }
        }
        /// <summary>
        /// An element's local name is never empty, so this empty tag never matches directly in
        /// TryCreateMonikerInstance, and only the descendant table can supply a moniker.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return String.Empty; }
        }
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return String.Empty; }
        }

        /// <summary>
        /// Expects the reader on this element's start tag and leaves it past the element's end. If
        /// reading the attributes fails, the children are not read, but the final Skip still moves
        /// past the element.
        /// </summary>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
                // A self-closing element has no children, so SkipToFirstChild must not run, or it
                // would step into the following content.
                if (!reader.IsEmptyElement)
                {
                    SerializationUtilities.SkipToFirstChild(reader);
                    // ReadElements consumes the children it recognises and stops at the first one
                    // it does not. That child is reported as unexpected and skipped, then
                    // ReadElements resumes at the next sibling; the loop ends at the end tag, at
                    // EOF or on failure.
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
            }
            // Moves past the rest of the element, including its end tag, so the caller sees the
            // next sibling.
            SerializationUtilities.Skip(reader);
        }
        /// <summary>
        /// Returns null when the context has already failed, the reader is not on an element, or
        /// the tag matches neither this class nor any known descendant. The reader is not advanced
        /// here.
        /// </summary>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            Debug.Assert(partition != null);
            if (partition == null) throw new ArgumentNullException("partition");

            ModelElement result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string tagName = reader.LocalName;
                if (0 == String.Compare(tagName, XmlTagName, StringComparison.CurrentCulture))
                {
                    result = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // Builds the descendant table on the first unmatched tag. For example, a tag
                    // registered by a concrete descendant's serializer maps to that descendant,
                    // and that serializer's CreateInstance makes the derived instance. Its
                    // serializer must be a MobilePresentationSerializer for the cast to work.
                    if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClasses != null);
                    DomainClassInfo domainClass;
                    if (derivedClasses.TryGetValue(tagName, out domainClass) && domainClass != null)
                    {
                        MobilePresentationSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as MobilePresentationSerializer;
                        Debug.Assert(serializer != null, "Cannot find serializer for " + domainClass.Name + "!");
                        result = serializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Creates a plain MobilePresentation in the given partition whatever the reader holds; the
        /// properties are filled in later by Read.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return new MobilePresentation(partition);
        }
        /// <summary>
        /// Walks all descendants of MobilePresentation, not the class itself. It skips abstract
        /// classes, since they cannot be created, as well as classes without a serializer or with
        /// an empty tag. A duplicate tag trips the assert in debug builds, and Dictionary.Add
        /// throws ArgumentException.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClasses == null);
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo modelRootDomainClass = domainDataDirectory.GetDomainClass(MobilePresentation.DomainClassId);
            Debug.Assert(modelRootDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> allDescendants = modelRootDomainClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo domainClass in allDescendants)
                {
                    Type domainType = domainClass.ImplementationClass;
                    if (!domainType.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
                        if (serializer != null)
                        {
                            string tag = serializer.XmlTagName;
                            if (!string.IsNullOrEmpty(tag))
                            {
                                Debug.Assert(!derivedClasses.ContainsKey(tag));
                                derivedClasses.Add(tag, domainClass);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Works like TryCreateInstance but for reference elements, using moniker tags and the
        /// second lookup table.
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

            Moniker result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string tagName = reader.LocalName;
                if (0 == String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture))
                {
                    result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Whenever this class's own tag cannot match, as here, every found moniker
                    // comes from this descendant table.
                    if (derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClassMonikers != null);
                    DomainClassInfo domainClass;
                    if (derivedClassMonikers.TryGetValue(tagName, out domainClass) && domainClass != null)
                    {
                        MobilePresentationSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as MobilePresentationSerializer;
                        Debug.Assert(serializer != null, "Cannot find serializer for " + domainClass.Name + "!");
                        result = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Throws for every call on this class, so monikers are created only by a descendant's
        /// serializer found through the table.
        /// </summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Unlike the instance table, abstract descendants are not filtered out here; only
        /// serializers with an empty moniker tag are left out.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClassMonikers == null);
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo modelRootDomainClass = domainDataDirectory.GetDomainClass(MobilePresentation.DomainClassId);
            Debug.Assert(modelRootDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> allDescendants = modelRootDomainClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo domainClass in allDescendants)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
                    if (serializer != null)
                    {
                        string tag = serializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(tag))
                        {
                            Debug.Assert(!derivedClassMonikers.ContainsKey(tag));
                            derivedClassMonikers.Add(tag, domainClass);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes nothing to the writer. It only records a CannotMonikerizeElement message in the
        /// context, so any relationship that tries to reference this element by moniker ends with
        /// an error.
        /// </summary>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
              TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, @"MobilePresentation");
        }
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            Debug.Assert(writer != null);
            if (writer == null) throw new ArgumentNullException("writer");

            // The target namespace is used only when it is non-empty; otherwise the element is
            // written with no namespace.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
            else
                writer.WriteStartElement(XmlTagName);

            if (rootElementSettings != null && rootElementSettings.Version != null)
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            WritePropertiesAsAttributes(serializationContext, element, writer);
            // Children are skipped after an attribute failure, but WriteEndElement still runs, so
            // the XML stays balanced.
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// The qualified name comes from the linked Presentation element's own serializer, not from
        /// this element. Without a Presentation the result is an empty string.
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            // With a non-MobilePresentation argument, only debug builds catch it here; the access
            // to Presentation then fails on null.
            MobilePresentation mobilePresentation = element as MobilePresentation;
            Debug.Assert(mobilePresentation != null, "Expecting an instance of MobilePresentation!");
            ModelElement presentationData = mobilePresentation.Presentation;
            if (presentationData != null)
            {
                DomainClassXmlSerializer serializer = directory.GetSerializer(presentationData.GetDomainClass().Id);
                Debug.Assert(serializer != null, "Cannot find serializer for " + presentationData.GetDomainClass().Name + "!");
                return serializer.CalculateQualifiedName(directory, presentationData);
            }
            else return string.Empty;
        }
        /// <summary>
        /// Works like CalculateQualifiedName: the moniker qualifier comes from the serializer of
        /// the Presentation's domain class, or is empty when there is no Presentation.
        /// </summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            MobilePresentation mobilePresentation = element as MobilePresentation;
            Debug.Assert(mobilePresentation != null, "Expecting an instance of MobilePresentation!");
            ModelElement presentationData = mobilePresentation.Presentation;
            if (presentationData != null)
            {
                // The serializer is found by the runtime domain class of the Presentation, so a
                // derived presentation type uses its own serializer's qualifier.
                DomainClassXmlSerializer serializer = directory.GetSerializer(presentationData.GetDomainClass().Id);
                Debug.Assert(serializer != null, "Cannot find serializer for " + presentationData.GetDomainClass().Name + "!");
                return serializer.GetMonikerQualifier(directory, presentationData);
            }
            else return string.Empty;
        }
    }
}
