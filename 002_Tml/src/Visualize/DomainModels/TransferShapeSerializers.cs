using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Globalization;
using System.Diagnostics;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Design.Diagrams;
using Microsoft.VisualStudio.TextTemplating.VSHost;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// The XmlSerializer that handles 
    /// XML read/write operations for instances of type TransferShape
	/// </summary>
	public class TransferShapeSerializer : NodeShapeSerializer
	{
        /// <summary>
        /// A lookup table containing classes derived 
        /// from the <see cref="TransferShape" /> class.
        /// Key is XmlTagName, Value is DomainClassInfo.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;

        /// <summary>
        /// A lookup table containing classes derived 
        /// from the <see cref="TransferShape" /> class.
        /// Key is XML Moniker tag name, Value is DomainClassInfo.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// The constructor
		/// </summary>
		public TransferShapeSerializer()
		{
		}

        /// <summary>
        /// The element name that is used to serialize 
        /// instances of type TransferShape
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                // Renaming this tag breaks reading files already saved. TryCreateInstance matches
                // it against reader.LocalName, and Write emits it as the element name.
                return @"transferShape";
            }
        }

        /// <summary>
        /// The element name that is used to serialize 
        /// XML monikers of type TransferShape
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return @"transferShapeMoniker";
            }
        }
        
        /// <summary>
        /// The attribute name that is used to serialize
        /// XML monikers of type TransferShape
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get 
            {
                // The literal "Id" is also used for the element attribute in Write and
                // CreateInstance. This name only governs monikers, so a change here must be
                // matched there.
                return @"Id";
            }
        }

		/// <summary>
		/// The reader should be positioned on the Xml element from which 
		/// to deserialize, in this case the 'XmlTagName' element
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="element"></param>
		/// <param name="reader"></param>
		public override void Read(
            SerializationContext serializationContext, 
            ModelElement element, 
            XmlReader reader
        )
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

            // Load all attributes
            ReadPropertiesFromAttributes(
                serializationContext, 
                element, 
                reader
            );

            // On failure the method returns without the final Skip. The reader stays inside this
            // element and no further children are read.
            if(serializationContext.Result.Failed)
                return;
            
            // A self-closing element has no children and no end tag. Skipping to a first child
            // would leave the element, so only the final Skip runs.
            if (!reader.IsEmptyElement)
            {
                // Go to the first child node
				SerializationUtilities.SkipToFirstChild(reader);
				
                // Each pass either lets the base class consume a known child or skips one unknown
                // child. The loop ends on failure, end of input, or the first non-element node
                // such as the end tag.
                while 
                (
					!serializationContext.Result.Failed &&
					(!reader.EOF) &&
					(reader.NodeType == XmlNodeType.Element)
				)
                {
					// Load child NodeShapes or other EmbeddedShapes
                    base.ReadElements(
                        serializationContext, 
                        element, 
                        reader
                    );
                    
                    // Make sure progress is made
                    if(
                        !serializationContext.Result.Failed && 
                        !reader.EOF && 
                        reader.NodeType == XmlNodeType.Element
                    )
                    {
                        // Deserialization is not supported for this element, 
                        // skip unrelated elements
                        TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        // Without this skip the reader would stay on the same unknown element and
                        // the loop would never advance.
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            
            // Move to the end of this element
            SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// A type in an inheritance hierarchy must look at both the reader and the ClassInfo
        /// in order to construct an appropriate ModelElement. If I am an abstract class
        /// and the reader contains an element indicating a derived class, create an instance
        /// of the appropriate derived class passing the buck to the serializer that understands
        /// those tag names.
		/// </summary>
		/// <returns></returns>
		public override ModelElement TryCreateInstance(
            SerializationContext serializationContext, 
            XmlReader reader, 
            Partition partition
        )
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			
			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement result = null;
		
            // Returning null means this serializer created nothing for the current node. That
            // includes a failed context, end of input, or a reader not positioned on an element.
            if(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element)
                return result;
            
            string tagName = reader.LocalName;
            
            // An exact tag match (current culture) creates a TransferShape here. Any other tag is
            // looked up among serializers of non-abstract descendant classes.
            if(string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
            {
                // This will be our serializer so just go ahead
                result = CreateInstance(serializationContext, reader, partition);
            }
            else
            {
                // Make we have built our lookup table of derived classes
                if(derivedClasses == null)
                    ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                
                Debug.Assert(derivedClasses != null);
                
                DomainClassInfo concreteType = null;
                // A tag missing from the table, or mapped to null, leaves result null. The element
                // is then not created by this serializer.
                if(derivedClasses.TryGetValue(tagName, out concreteType) && concreteType != null)
                {
                    // We've found a derived class
                    TransferShapeSerializer serializer = serializationContext.Directory.GetSerializer(concreteType.Id) as TransferShapeSerializer;
                    Debug.Assert(serializer != null , "Cannot find serializer for " + concreteType.Name + "!");
                    // The derived serializer creates the instance, so the element gets the
                    // concrete derived type and not TransferShape.
                    result = serializer.CreateInstance(serializationContext, reader, partition);
                }
            }
            
            return result;
        }

		/// <summary>
		/// Given an XML element, creates a model element
		/// </summary>
		protected override ModelElement CreateInstance(
            SerializationContext serializationContext, 
            XmlReader reader, 
            Partition partition
        )
		{
            // Load the Id from the xml file
            string instanceId = reader.GetAttribute("Id");
            Guid simpleId;
            ModelElement element;
            
            try
            {
                // Create a new instance of the TransferShape
                if(string.IsNullOrEmpty(instanceId))
                {
                    // Element missing Id -- create it with a generated Id.
                    simpleId = Guid.NewGuid();
                    // A missing or empty Id is reported, but loading continues. The element is
                    // created with a fresh Guid, so its Id differs on every load of the same file.
                    TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, simpleId);
                }
                else
                {
                    // Element with Id -- read in potentially old id as new id will get generated and deserialized on OnDocumentLoaded.
                    simpleId = new Guid(instanceId);
                }
                // Create the instance of the class with the Id
                element = new TransferShape(partition, new PropertyAssignment[]{new PropertyAssignment(ElementFactory.IdPropertyAssignment, simpleId)});
            }
            catch(ArgumentNullException)
            {
                // For any of these three exceptions the bad Id is reported and null is returned.
                // No element is created for this XML element.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), instanceId);
                return null;
            }
            catch(FormatException)
            {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), instanceId);
                return null;
            }
            catch(OverflowException)
            {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), instanceId);
                return null;
            }
            
            return element;
        }
        
        /// <summary>
        /// This method populates the derivedClasses lookup table.
        /// It should be called only once per serializer.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext</param>
        /// <param name="domainDataDirectory">The model datastore</param>
        private void ConstructDerivedClassesLookupTable(
            SerializationContext serializationContext, 
            DomainDataDirectory domainDataDirectory
        )
        {
            Debug.Assert(derivedClasses == null);
            
            // Create the lookup table
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            
            // Collect all of the descendant ClassInfo objects
            DomainClassInfo modelRootClass = domainDataDirectory.GetDomainClass(TransferShape.DomainClassId);
            Debug.Assert(modelRootClass != null, @"Cannot find DomainClassInfo for ModelRoot!");
            // AllDescendants covers every level below TransferShape, not just direct subclasses.
            ReadOnlyCollection<DomainClassInfo> descendents = modelRootClass.AllDescendants;
            
            if(descendents != null)
            {
                foreach(DomainClassInfo descendentClass in descendents)
                {
                    // Ignore abstract types
                    Type implementationClass = descendentClass.ImplementationClass;
                    // Abstract classes cannot be instantiated, so they get no entry in the
                    // creation table.
                    if(implementationClass.IsAbstract)
                        continue;
                    
                    // Lookup the serializer
                    DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(descendentClass.Id);
                    if(xmlSerializer != null)
                    {
                        // Use its Xml tag name as our lookup key
                        string xmlTagName = xmlSerializer.XmlTagName;
                        // A descendant whose serializer has no tag name cannot be reached by tag
                        // and is left out.
                        if(!string.IsNullOrEmpty(xmlTagName))
                        {
                            // Two descendants with the same tag would make Dictionary.Add throw
                            // ArgumentException. The assert reports this earlier in debug builds.
                            Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));
                            derivedClasses.Add(xmlTagName, descendentClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This factory method returns a Moniker given an XML element, otherwise null if anything goes wrong
        /// or you want it to create the object for you using the standard method
        /// </summary>
        /// <param name="serializationContext">The serialization context for the model being loaded</param>
        /// <param name="reader">The reader should be positioned on the Xml element from which to deserialize</param>
        /// <param name="sourceRolePlayer">The Model Moniker source rolePlayer for this Moniker</param>
        /// <param name="relDomainClassId">The relationship domain class Id that this moniker represents</param>
        /// <param name="partition">The partition to create a new ModelElement in</param>
        public override Moniker TryCreateMonikerInstance(
            SerializationContext serializationContext, 
            XmlReader reader, 
            ModelElement sourceRolePlayer, 
            Guid relDomainClassId, 
            Partition partition
        )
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
            
            Moniker monikerInstance = null;
		
            // Same contract as TryCreateInstance: null means no moniker was produced for this
            // node.
            if(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element)
                return monikerInstance;
            
            string tagName = reader.LocalName;
            
            // An exact match on the moniker tag handles it here. Other tags are routed to the
            // serializer of a descendant whose moniker tag matches.
            if(String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
            {
                // This will be our serializer so just go ahead
                monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
            }
            else
            {
                // Make we have built our lookup table of derived classes
                if(derivedClassMonikers == null)
                    ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                
                Debug.Assert(derivedClassMonikers != null);
                
                DomainClassInfo concreteType = null;
                if(derivedClassMonikers.TryGetValue(tagName, out concreteType) && concreteType != null)
                {
                    // We've found a derived class
                    TransferShapeSerializer serializer = serializationContext.Directory.GetSerializer(concreteType.Id) as TransferShapeSerializer;
                    Debug.Assert(serializer != null , "Cannot find serializer for " + concreteType.Name + "!");
                    monikerInstance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
            }
            
            return monikerInstance;
        }

        /// <summary>
        /// This method will return an instance of TransferShape
        /// using information in the XML file.
        /// </summary>
        /// <param name="serializationContext">The serialization context for the model being loaded.</param>
        /// <param name="reader">The reader should be positioned on the Xml element from which to deserialize</param>
        /// <param name="sourceRolePlayer">The Model Moniker source rolePlayer for this Moniker</param>
        /// <param name="relDomainClassId">The relationship domain class Id that this moniker represents</param>
        /// <param name="partition">The partition to create a new ModelElement in</param>
        protected override Moniker CreateMonikerInstance(
            SerializationContext serializationContext, 
            XmlReader reader, 
            ModelElement sourceRolePlayer,
            Guid relDomainClassId,
            Partition partition
        )
        {
            // Aquire the id
            string monikerQualifier = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
            Guid id;
            
            if(string.IsNullOrEmpty(monikerQualifier))
            {
                // A missing or empty moniker attribute is reported and yields no moniker. Guid
                // parsing is never attempted.
                TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }
            
            try
            {
                // Deserialize the Id and normalize to a string
                id = new Guid(monikerQualifier);
                // Any accepted Guid form is rewritten to the lowercase 36-character "D" form
                // written by CalculateQualifiedName, so keys compare equal. For example,
                // "{6F9619FF-8B86-D011-B42D-00CF4FC964FF}" becomes
                // "6f9619ff-8b86-d011-b42d-00cf4fc964ff".
                monikerQualifier = id.ToString("D", CultureInfo.CurrentCulture);
                
                // Set the model element Id for the moniker
                Moniker monikerInstance = new Moniker(new MonikerKey(monikerQualifier, relDomainClassId, 
                    TransferShape.DomainClassId, partition.Store), partition.Store);
                
                // Set the location of the XML file where we resolved this moniker from.
                // This will be used if serialization validation messages are to be generated 
                // regarding fixup failure and subsequent deletion of moniker-resolved elements
                monikerInstance.Location = serializationContext.Location;

                // Save file info for serialization validation message
                IXmlLineInfo lineInfo = reader as IXmlLineInfo;
                if(lineInfo != null)
                {
                    // Readers that do not implement IXmlLineInfo leave Line and Column at their
                    // default values.
                    monikerInstance.Line = lineInfo.LineNumber;
                    monikerInstance.Column = lineInfo.LinePosition;
                }
                
                return monikerInstance;
            }
            catch(FormatException)
            {
                // The qualifier is reported as read and unescaped, because parsing failed before
                // normalization replaced it.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerQualifier);
                return null;
            }
            catch(OverflowException)
            {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerQualifier);
                return null;
            }
        }
        
        /// <summary>
        /// This method populates the derivedClassMonikers lookup table.
        /// It should be called only once per serializer.
        /// </summary>
        /// <param name="serializationContext">The serialization context for the model being loaded.</param>
        /// <param name="domainDataDirectory">The model datastore</param>
        private void ConstructDerivedClassMonikersLookupTable(
            SerializationContext serializationContext, 
            DomainDataDirectory domainDataDirectory
        )
        {
            Debug.Assert(derivedClassMonikers == null);
            
            // Create the lookup table
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            
            // Collect all of the descendant ClassInfo objects
            DomainClassInfo modelRootClass = domainDataDirectory.GetDomainClass(TransferShape.DomainClassId);
            Debug.Assert(modelRootClass != null, @"Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> descendents = modelRootClass.AllDescendants;
            
            if(descendents != null)
            {
                // Unlike the creation table, abstract descendants are kept here. Building a
                // moniker needs only a MonikerKey, not an instance of the class.
                foreach(DomainClassInfo descendentClass in descendents)
                {
                    // Lookup the serializer
                    DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(descendentClass.Id);
                    if(xmlSerializer != null)
                    {
                        // Use its Xml moniker tag name as our lookup key
                        string xmlTagName = xmlSerializer.MonikerTagName;
                        if(!string.IsNullOrEmpty(xmlTagName))
                        {
                            // Duplicate moniker tags would make Add throw ArgumentException, as in
                            // the creation table.
                            Debug.Assert(!derivedClassMonikers.ContainsKey(xmlTagName));
                            derivedClassMonikers.Add(xmlTagName, descendentClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write reference that points to model owning this element.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext</param>
        /// <param name="element">The ModelMoniker to serialize.</param>
        /// <param name="writer">The XmlWriter to serialize to</param>
        /// <param name="sourceRolePlayer">The Model Moniker source rolePlayer for this Moniker</param>
        /// <param name="relSerializer">The serializer to use.</param>
        public override void WriteMoniker(
            SerializationContext serializationContext, 
            ModelElement element, 
            XmlWriter writer, 
            ModelElement sourceRolePlayer, 
            DomainRelationshipXmlSerializer relSerializer
        )
        {
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");
            
            Debug.Assert(writer != null);
            if (writer == null)
                throw new ArgumentNullException("writer");
            
            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            
            Debug.Assert(relSerializer != null);
            if (relSerializer == null)
                throw new ArgumentNullException("relSerializer");
            
            // Serialize a moniker for the target, using the target element's
            // serializer. For targets that don't have global uniqueness
            // we have to qualify using the containment path
            string monikerQualifier = this.CalculateQualifiedName(serializationContext.Directory, element);
            // The written form is, for example, <transferShapeMoniker
            // Id="6f9619ff-8b86-d011-b42d-00cf4fc964ff" />. CreateMonikerInstance reads it back
            // through MonikerAttributeName.
            Debug.Assert(!string.IsNullOrEmpty(monikerQualifier));
            writer.WriteStartElement(this.MonikerTagName);
            writer.WriteAttributeString(MonikerAttributeName, monikerQualifier);
            writer.WriteEndElement();
        }

		/// <summary>
		/// Serializes this ModelElement to XML.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="rootElementSettings">Settings for the root element.</param>
		public override void Write(
            SerializationContext serializationContext, 
            ModelElement element, 
            XmlWriter writer, 
            RootElementSettings rootElementSettings
        )
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			
			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");
		
			// The namespace is only written when root settings supply one. Nested elements inherit
			// it from their ancestors.
			if(rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
            if(rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
							
            // Serialize the Id
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture ));
            
            // Serialize all properties
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Children are skipped if writing attributes failed. The end element is still written
			// so the XML stays well-formed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
            writer.WriteEndElement();
		}

        /// <summary>
        /// This method returns the qualified name of the element instance,
        /// which is just its Id attribute.
        /// </summary>
        /// <param name="directory">The XML serializer directory</param>
        /// <param name="element">The model element</param>
        public override string CalculateQualifiedName(
            DomainXmlSerializerDirectory directory, 
            ModelElement element
        )
        {
			Debug.Assert(directory != null);
            if (directory == null)
                throw new ArgumentNullException("directory");
            
            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");
            
            TransferShape elementInstance = element as TransferShape;
			Debug.Assert(elementInstance != null, "Expecting an instance of TransferShape!");
            // The "D" form here is the same form CreateMonikerInstance normalizes to, so written
            // monikers resolve against loaded Ids.
            return elementInstance.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Write reference qualifier that points to model owning this element.
        /// </summary>
        /// <param name="directory">The XML serializer directory</param>
        /// <param name="element">The model element</param>
        public override string GetMonikerQualifier(
            DomainXmlSerializerDirectory directory, 
            ModelElement element
        )
        {
			Debug.Assert(directory != null);
            if (directory == null)
                throw new ArgumentNullException("directory");
            
            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");

            // Xml elements do not need to be qualified in any way.
            // This is because Xml element instance references are containment 
            // based i.e. you always navigate "parent-to-child" based on the 
            // current parent context.
            return string.Empty;
        }
	}
}
