using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
	// Generated derived class of DomainClassXmlSerializer for the PresentationBase domain class
	public class PresentationBaseSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Holds no state at construction. The two tag lookup tables are filled on first use and
		/// then kept for the life of this serializer instance.
		/// </summary>
		public PresentationBaseSerializer()
		{
		}

		#region Implementation of DomainClassXmlSerializer
		// Methods that override corresponding methods in DomainClassXmlSerializer

		/// <summary>The tag name for the outer XML element written by this serializer</summary>
		public override string XmlTagName
		{
			// Returning an empty tag keeps this abstract class out of the tag tables built below,
			// because empty tags are skipped there. Only concrete derived serializers supply real
			// tags.
			[DebuggerStepThrough]
			get
			{
                   // There isn't explicit serialization code for this class/relationship
                        return String.Empty;
			}  // XmlTagName
		}

		/// <summary>The tag name for the moniker XML element for instances written by this serializer</summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
                // There isn't explicit serialization code for this class/relationship
                return string.Empty;
			}  // MonikerTagName
		}

		/// <summary>The name of the attribute that specifies the Id for the element in a moniker</summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
                // There isn't explicit serialization code for this class/relationship
                return String.Empty;
			}  // MonikerAttributeName
		}

		/// <summary>Reads serialized representation into an element</summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> provides methods for reporting non-fatal problems during serialization</param>
		/// <param name="element">The model element to deserialize into</param>
		/// <param name="reader">XML reader positioned at start of the outer element of this element</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			throw new System.NotSupportedException();  // Should not be invoked - a derived class (not PresentationBase since it is abstract) should have also been generated
		}  // Read

        /// <summary>Read properties of an element from attributes in xml</summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> provides methods for reporting non-fatal problems during serialization</param>
        /// <param name="element">The model element to deserialize into</param>
        /// <param name="reader">XML reader positioned at the start of the element tag</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
            // Extract data from xml attributes into properties
            PresentationBase this_elementCast = element as PresentationBase;
            Debug.Assert(this_elementCast != null, "Expecting an instance of PresentationBase");

            // Get serialized representation of this property
            if (!serializationContext.Result.Failed)
            {
                // XmlReader.GetAttribute returns null when the attribute is absent. In that case
                // the property keeps whatever value the element already had.
                string serializedLanguage = reader.GetAttribute("language");
            
                // If the property is specified during the deserialization
                if (serializedLanguage != null)
                {
                    // Convert serialized representation of property value to type suitable for use by the Value Converter                       
                    string deserializedLanguage;  // The value to set the property to

                    // The raw attribute text is unescaped before conversion. If conversion fails,
                    // the problem is reported as a non-fatal message and the property is left
                    // unchanged.
                    if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(serializedLanguage), out deserializedLanguage))
                    {
                        // Set the property
                        this_elementCast.Language = deserializedLanguage;
                    }
                    else
                    {
                        // Type mismatch: the value converter was not able to convert the serialized value into the desired type
                        TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "language", typeof(string), serializedLanguage);
                    }
                }
            }
            // Get serialized representation of this property
            if (!serializationContext.Result.Failed)
            {
                // This is read only while the context has not failed, so a failure recorded while
                // handling language also skips modality.
                string serializedModality = reader.GetAttribute("modality");
            
                // If the property is specified during the deserialization
                if (serializedModality != null)
                {
                    // Convert serialized representation of property value to type suitable for use by the Value Converter                       
                    string deserializedModality;  // The value to set the property to

                    if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(serializedModality), out deserializedModality))
                    {
                        // Set the property
                        this_elementCast.Modality = deserializedModality;
                    }
                    else
                    {
                        // Type mismatch: the value converter was not able to convert the serialized value into the desired type
                        TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "modality", typeof(string), serializedModality);
                    }
                }
            }
		}  // ReadPropertiesFromAttributes
	

        /// <summary>
        ///     Read nested elements from xml
        /// </summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> provides methods for reporting non-fatal problems during serialization</param>
        /// <param name="element">The model element to deserialize into</param>
        /// <param name="reader">XML reader positioned at the start of the element tag</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}  // ReadElements
		

        /// <summary>Factory method for instantiating/locating the concrete domain class instance represented by the XML as a child of the parent element</summary>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            
            Debug.Assert(reader != null);
            if (reader == null) throw new System.ArgumentNullException("reader");
			
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			
            // Assume failure
            ModelElement retVal = null;
            //
            // Find type
            //
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string xmlTag = reader.LocalName;

                //  Construct internal map if not already done
                if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                Debug.Assert(derivedClasses != null);

                // Check that xmltag represents a concrete subclass and that it is staticly extendable
                DomainClassInfo derivedClass = null;

                // A tag that no concrete descendant claims is not an error here. The method falls
                // through and returns null.
                if (derivedClasses.TryGetValue(xmlTag, out derivedClass) && derivedClass != null)
                {
                    // Call Serializer for derived concrete class

					PresentationBaseSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as PresentationBaseSerializer;
					Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

					// Creation is handed to the concrete class's serializer, which must derive
					// from PresentationBaseSerializer. The assert above checks this only in debug
					// builds.
					retVal = serializer.CreateInstance(serializationContext, reader, partition);
				} 
			}
			// Null means nothing was created. This happens when the context has already failed,
			// the reader is at EOF or not on an element, or the tag is unknown.
			return retVal;
		}  // TryCreateInstance
		
		/// <summary>Create an abstract type. There should be a more specific derived class that overrides CreateInstance</summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{    
            throw new System.NotSupportedException();  // Should not be invoked - a derived class (not PresentationBase since it is abstract) should have also been generated
   		}  // CreateInstance

        /// <summary>Builds the lookup table from XML tag names to concrete derived domain classes</summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> provides methods for reporting non-fatal problems during serialization</param>
        /// <param name="domainDataDirectory">Directory that holds the domain classes</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClasses == null);

            // Tags are matched with the current culture's comparison, which is case-sensitive. So
            // "Foo" and "foo" are different keys.
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);  
            
            // Fill it: iterate all concrete derived classes include this class and check that they have serializers.
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(PresentationBase.DomainClassId);
            Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            
            ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainClass.AllDescendants;
            if (allDerivedClasses != null)
            {
                foreach (DomainClassInfo derivedClass in allDerivedClasses)
                {
                    Type domainImplementationClass = derivedClass.ImplementationClass;
                    // Abstract descendants are left out, so every class found through this table
                    // can be instantiated by its serializer.
                    if (!domainImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (derivedClassSerializer != null)
                        {
                            string tag = derivedClassSerializer.XmlTagName;
                            // A descendant whose serializer gives a null or empty XmlTagName is
                            // never reachable by tag.
                            if (!string.IsNullOrEmpty(tag))
                            {
                                // In release builds the assert is gone, and a duplicate tag makes
                                // Dictionary.Add throw ArgumentException, ending the table build
                                // partway.
                                Debug.Assert(!derivedClasses.ContainsKey(tag)); // Uniqueness should be enforced by metamodel
                                derivedClasses.Add(tag, derivedClass);
                            }
                        }
                    }
                }
            }
           
        }

        
        /// <summary>Factory method for instantiating/locating the concrete domain class instance that the Moniker represents as a child of the parent element</summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
            
            //
            // Find reference type
            //
            Moniker retVal = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string xmlTag = reader.LocalName;

                //  Construct internal map if not already done
                if (derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                Debug.Assert(derivedClassMonikers != null);

                // Check that xmltag represents a concrete subclass and that it is staticly extendable
                DomainClassInfo derivedClass = null;

                if (derivedClassMonikers.TryGetValue(xmlTag, out derivedClass) && derivedClass != null)
                {
                    // Call Serializer for derived concrete class

					PresentationBaseSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as PresentationBaseSerializer;
					Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

					// The reference is resolved by the concrete class's serializer.
					// sourceRolePlayer and relDomainClassId are passed through untouched.
					retVal = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				} 
			}
			// Null means no moniker was made, for the same reasons as in TryCreateInstance.
			return retVal;
		}  // TryCreateMonikerInstance
        
        /// <summary>Create an abstract type. There should be a more specific derived class that overrides CreateMonikerInstance</summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{    
            throw new System.NotSupportedException();  // Should not be invoked - a derived class (not PresentationBase since it is abstract) should have also been generated
		}
		
        /// <summary>Builds the lookup table from moniker tag names to derived domain classes</summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> provides methods for reporting non-fatal problems during serialization</param>
        /// <param name="domainDataDirectory">Directory that holds the domain classes</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClassMonikers == null);

            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            
            // Fill it: iterate all derived classes and check that they have serializers.
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(PresentationBase.DomainClassId);
            Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            
            ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainClass.AllDescendants;
            if (allDerivedClasses != null)
            {
                foreach (DomainClassInfo derivedClass in allDerivedClasses)
                {
                    // Unlike the class table, descendants here are not filtered on IsAbstract.
                    // Only a missing serializer or an empty MonikerTagName keeps a class out.
                    DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                    if (derivedClassSerializer != null)
                    {
                        string tag = derivedClassSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(tag))
                        {
                            // As with the class table, a duplicate moniker tag makes Add throw in
                            // release builds.
                            Debug.Assert(!derivedClassMonikers.ContainsKey(tag)); // Uniqueness should be enforced by metamodel
                            derivedClassMonikers.Add(tag, derivedClass);
                        }
                    }
                }
            }
           
        }

        /// <summary>Reports that an element of this abstract class cannot be referenced by a moniker</summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> provides methods for reporting non-fatal problems during serialization</param>
        /// <param name="element">the source or target role player of the element playing the moniker role in a relationship</param>
        /// <param name="writer">The xml writer to write into</param>
        /// <param name="sourceRolePlayer">Model element at the other end of the relationship from element</param>
        /// <param name="relSerializer">The relationship serializer responsible for the relationship(s) that needs to make a reference.</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
		    // Nothing is written to the writer. The problem is only recorded in the serialization
		    // context.
		    TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "PresentationBase");
		}  // WriteMoniker
		
        /// <summary>
        ///  Direct serialization of this class without giving it a type discriminator attribute is not allowed
        /// </summary>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {    
            throw new System.NotSupportedException();  // Should not be invoked - a derived class (not PresentationBase since it is abstract) should have also been generated
        }
        
        /// <summary>Write properties as xml attributes</summary>
        protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            PresentationBase this_elementCast = element as PresentationBase;
            Debug.Assert(this_elementCast != null, "Expecting an instance of PresentationBase");

            // Write property language as an attribute
            if (!serializationContext.Result.Failed)
            {
                // Each property is written only while the context has not failed, mirroring the
                // order and checks used when reading.
                string language = this_elementCast.Language;
                if (!serializationContext.Result.Failed)
                {
                   
                    // A null or empty value writes no attribute. On reading back, the missing
                    // attribute leaves the property at its default, so an explicit empty string is
                    // not preserved.
                    if (!string.IsNullOrEmpty(language)) writer.WriteAttributeString("language", language);
                }
            }
            // Write property modality as an attribute
            if (!serializationContext.Result.Failed)
            {
                string modality = this_elementCast.Modality;
                if (!serializationContext.Result.Failed)
                {
                   
                    // Modality follows the same rule as language: an empty value is omitted rather
                    // than written as an empty attribute.
                    if (!string.IsNullOrEmpty(modality)) writer.WriteAttributeString("modality", modality);
                }
            }
        }  // WritePropertiesAsAttributes
		
		/// <summary>Write nested relationships/roles as elements</summary>
        protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {   
        }  // WriteElements

#pragma warning disable 1591
        /// <summary>Calculate a string that represents the model element uniquely within the containing partition</summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
            Debug.Assert(directory != null);
            if (directory == null) throw new System.ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new System.ArgumentNullException("element");
            
            PresentationBase this_elementCast = element as PresentationBase;
            Debug.Assert(this_elementCast != null, "Expecting an instance of PresentationBase!");
            
            // This element's qualified name is taken entirely from its Presentation element. For
            // example, two PresentationBase instances sharing one Presentation get the same name.
            ModelElement presentation = this_elementCast.Presentation;
            if (presentation != null)
            {
                // The serializer is chosen by the runtime domain class of the Presentation
                // element, not by the declared type.
                DomainClassXmlSerializer serializer = directory.GetSerializer(presentation.GetDomainClass().Id);
                Debug.Assert(serializer != null, "Cannot find serializer for " + presentation.GetDomainClass().Name + "!");
                return serializer.CalculateQualifiedName(directory, presentation);
            }
            // Without a Presentation element the qualified name is the empty string.
            return string.Empty;
		}
#pragma warning restore 1591
#pragma warning disable 1591
        /// <summary>GenericGetUniqueString</summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
		    Debug.Assert(directory != null);
            if (directory == null) throw new System.ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new System.ArgumentNullException("element");
            
            PresentationBase this_elementCast = element as PresentationBase;
            Debug.Assert(this_elementCast != null, "Expecting an instance of PresentationBase!");
            
            // The moniker qualifier is also delegated to the Presentation element's serializer, so
            // it always matches that element's qualifier.
            ModelElement presentation = this_elementCast.Presentation;
            if (presentation != null)
            {
                DomainClassXmlSerializer serializer = directory.GetSerializer(presentation.GetDomainClass().Id);
                Debug.Assert(serializer != null, "Cannot find serializer for " + presentation.GetDomainClass().Name + "!");
                return serializer.GetMonikerQualifier(directory, presentation);
            }
            // Without a Presentation element the qualifier is the empty string.
            return string.Empty;
		}
#pragma warning restore 1591

		#endregion Implementation of DomainClassXmlSerializer

		#region XML lookup tables
		/// <summary>
		/// Both tables stay null until the first TryCreateInstance or TryCreateMonikerInstance call
		/// that reaches the lookup.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion XML lookup tables

	}  // PresentationBaseSerializer

}  // namespace
