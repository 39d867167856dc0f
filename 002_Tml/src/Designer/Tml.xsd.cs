/*
 * Converts ExitShape diagram shapes to and from XML, either as full elements or as references that
 * carry only the shape's Guid. Loading starts in TryCreateInstance, which looks at the start tag
 * and builds the shape using the Guid from its Id attribute; tags of derived shape classes go to
 * their own serializers through a tag table built on first use. Read then fills properties from
 * attributes and children from nested elements. References take the same route through
 * TryCreateMonikerInstance and CreateMonikerInstance, which normalize the Guid text into a moniker
 * key. Saving runs Write for the element and WriteMoniker for references, and both write the Id as
 * a lowercase "D"-form Guid, so saved references match saved shapes. Problems go to the
 * serialization context, and once its Result has failed, child reading and writing are skipped.
 */
namespace Caldetix.Studio.Tml {
    
    
    /// <summary>
    /// ClassXMLSerializer for ExitShape.  This class can be customized by deriving from the auto-generated class and overriding the XmlSerializer.
    /// </summary>
    public abstract class ExitShapeSerializerBase : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShapeSerializer {
        
        /// <summary>
        /// Maps an element tag name to the concrete domain class below ExitShape that owns it, so
        /// TryCreateInstance can pass a derived tag to that class's serializer. It stays null until
        /// the first tag other than XmlTagName arrives. ConstructDerivedClassesLookupTable then
        /// fills it once, and it is reused for the life of this serializer instance.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
        
        /// <summary>
        /// Works the same way for reference tags: it maps each descendant class's MonikerTagName to
        /// that class. ConstructDerivedClassMonikersLookupTable fills it lazily on the first
        /// moniker tag that is not this class's own.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ExitShapeSerializer"/> class.
        /// </summary>
        protected ExitShapeSerializerBase() {
        }
        
        /// <summary>
        /// Returns XmlTagName to use when serializing this DomainClass.
        /// </summary>
        public override string XmlTagName {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                // Write uses this as the element name, and TryCreateInstance matches it with a
                // current-culture comparison. Derived serializers override it, and the
                // derived-class table uses that to tell their tags apart.
                return "exitShape";
            }
        }
        
        /// <summary>
        /// Returns XmlTagName to use when serializing this DomainClass.
        /// </summary>
        public override string MonikerTagName {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                // WriteMoniker writes this as the reference element name, and
                // TryCreateMonikerInstance matches it, so both sides must agree for references to
                // round-trip.
                return "exitShapeMoniker";
            }
        }
        
        /// <summary>
        /// Returns the name of Moniker attribute for this DomainClass.
        /// </summary>
        public override string MonikerAttributeName {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                // CreateMonikerInstance reads this attribute and WriteMoniker writes it. Write and
                // CreateInstance use their own literal "Id" for the full element, so changing this
                // value alone changes only the reference form.
                return "Id";
            }
        }
        
        #region XML Reader
        /// <summary>
        /// Deserializes XML data into an element.
        /// </summary>
        /// <param name="serializationContext">Serialization Context.</param>
        /// <param name="element">The element being deserialized.</param>
        /// <param name="reader"><see cref="XmlReader"/> to read serialized data from.</param>
        public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
            global::System.Diagnostics.Debug.Assert((serializationContext != null));
            global::System.Diagnostics.Debug.Assert((element != null));
            global::System.Diagnostics.Debug.Assert((reader != null));
            if ((serializationContext == null)) {
                throw new global::System.ArgumentNullException("serializationContext");
            }
            if ((element == null)) {
                throw new global::System.ArgumentNullException("element");
            }
            if ((reader == null)) {
                throw new global::System.ArgumentNullException("reader");
            }
            // Attributes are read while the reader is still on the start tag, because they can no
            // longer be reached once it moves into the children, so this step must come first. If
            // it fails, all child parsing is skipped.
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            if ((serializationContext.Result.Failed == false)) {
                // An empty element such as <exitShape Id="..."/> has no children and no end tag,
                // so the child loop is skipped entirely.
                if ((reader.IsEmptyElement == false)) {
                    global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
                    // On each pass ReadElements consumes the children it recognizes. The loop ends
                    // when the reader reaches the end tag (not an Element node), the end of the
                    // file, or a failed result.
                    while (((serializationContext.Result.Failed == false) 
                                && ((reader.EOF == false) 
                                && (reader.NodeType == global::System.Xml.XmlNodeType.Element)))) {
                        this.ReadElements(serializationContext, element, reader);
                        // If ReadElements returned while still on a start tag, it did not
                        // recognize that child. The child is reported and skipped so the next pass
                        // moves on to the following sibling instead of looping on the same node.
                        if (((serializationContext.Result.Failed == false) 
                                    && ((reader.EOF == false) 
                                    && (reader.NodeType == global::System.Xml.XmlNodeType.Element)))) {
                            // Unexpected nested XmlElement.
                            TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
                        }
                    }
                }
            }
            // Moves past the end tag, or past the empty element, so reading resumes at the next
            // sibling.
            global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
        }
        
        /// <summary>
        /// Try to use reader For instantiate an object
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="partition">The partition.</param>
        public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
            global::System.Diagnostics.Debug.Assert((serializationContext != null));
            // Stays null when the context has already failed, when the reader is at end of file or
            // not on a start tag, or when no known class has this tag. A null result tells the
            // caller nothing was created.
            global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
            if ((serializationContext == null)) {
                throw new global::System.ArgumentNullException("serializationContext");
            }
            global::System.Diagnostics.Debug.Assert((reader != null));
            if ((reader == null)) {
                throw new global::System.ArgumentNullException("reader");
            }
            global::System.Diagnostics.Debug.Assert((partition != null));
            if ((partition == null)) {
                throw new global::System.ArgumentNullException("partition");
            }
            // No validation for the extension class.
            if (((serializationContext.Result.Failed == false) 
                        && ((reader.EOF == false) 
                        && (reader.NodeType == global::System.Xml.XmlNodeType.Element)))) {
                // Only the tag name is inspected here and the reader is not advanced, so Read can
                // later consume the same element from its start tag.
                string localName = reader.LocalName;
                // The exact tag of this class is created here. Any other tag may belong to a
                // subclass of ExitShape: if a subclass serializer's XmlTagName were "fooShape",
                // that tag would be looked up in the table and that serializer asked to create the
                // element.
                if ((string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)) {
                    element = this.CreateInstance(serializationContext, reader, partition);
                }
                else {
                    // Built only when first needed; later calls reuse the same table.
                    if ((this.derivedClasses == null)) {
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    System.Diagnostics.Debug.Assert((this.derivedClasses != null));
                    global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
                    // A tag missing from the table leaves element null rather than throwing, so
                    // the caller decides what to do with the unknown element.
                    if ((this.derivedClasses.TryGetValue(localName, out derivedClass) && (derivedClass != null))) {
                        // The derived serializer comes from the directory and must itself derive
                        // from ExitShapeSerializerBase. CreateInstance is protected and is called
                        // through that type.
                        global::Caldetix.Studio.Tml.ExitShapeSerializerBase serializer = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::Caldetix.Studio.Tml.ExitShapeSerializerBase);
                        System.Diagnostics.Debug.Assert((serializer != null), ("Cannot find serializer for " 
                                        + (derivedClass.Name + "!")));
                        element = serializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return element;
        }
        
        /// <summary>
        /// Create instance from reader
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="partition">The partition.</param>
        protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
            // Builds the ExitShape with the Id stored in the file, so references written elsewhere
            // as monikers with that Guid point at it.
            string idString = reader.GetAttribute("Id");
            global::System.Guid idOfInstance;
            try {
                if (string.IsNullOrEmpty(idString)) {
                    // A missing or empty Id does not stop loading: a new Guid is generated and
                    // reported through MissingId, and the shape loads with that new identity.
                    idOfInstance = global::System.Guid.NewGuid();
                    TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idOfInstance);
                }
                else {
                    // The Guid constructor accepts several text forms, for example with or without
                    // braces. Any other text throws FormatException, which is reported below as an
                    // invalid Id value and yields null.
                    idOfInstance = new global::System.Guid(idString);
                }
                // The Id is passed as a property assignment so the element is created with it
                // directly instead of receiving a generated Id.
                return new global::Caldetix.Studio.Tml.ExitShape(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, idOfInstance));
            }
            catch (global::System.ArgumentNullException ) {
                // Unable to create an instance of DomainClass ExitShape using id {2} - Id is not valid.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
                return null;
            }
            catch (global::System.FormatException ) {
                // Unable to create an instance of DomainClass ExitShape using id {2} - Id is not valid.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
                return null;
            }
            catch (global::System.OverflowException ) {
                // Unable to create an instance of DomainClass ExitShape using id {2} - Id is not valid.
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
                return null;
            }
        }
                
        /// <summary>
        /// Walks every descendant domain class of ExitShape in the store's domain data and records
        /// the XML tag of each concrete one that has a serializer. Abstract implementation classes
        /// are left out, as are classes with no serializer or with an empty tag.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
            System.Diagnostics.Debug.Assert((this.derivedClasses == null));
            // The current-culture comparer matches the current-culture comparison
            // TryCreateInstance uses for its own tag, so both checks treat names the same way.
            this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
            global::Microsoft.VisualStudio.Modeling.DomainClassInfo root = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.ExitShapeBase.DomainClassId);
            System.Diagnostics.Debug.Assert((root != null), "Cannot find DomainClassInfo for ModelRoot!");
            global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> descendents = root.AllDescendants;
            if ((descendents != null)) {
                foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in descendents) {
                    global::System.Type implementationClass = domainClass.ImplementationClass;
                    if ((implementationClass.IsAbstract == false)) {
                        // Each class's own serializer supplies the tag, so a subclass's overridden
                        // XmlTagName decides its key in the table.
                        global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
                        if ((serializer != null)) {
                            string xmlTagName = serializer.XmlTagName;
                            if (string.IsNullOrEmpty(xmlTagName) == false) {
                                // If two concrete descendants share a tag, the assert fires in
                                // debug builds and Dictionary.Add then throws ArgumentException,
                                // so tags must be unique across the hierarchy.
                                System.Diagnostics.Debug.Assert((this.derivedClasses.ContainsKey(xmlTagName) == false));
                                this.derivedClasses.Add(xmlTagName, domainClass);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Tries to create instance from Moniker associated with element
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="sourceRolePlayer">The source role player.</param>
        /// <param name="relDomainClassId">The rel domain class id.</param>
        /// <param name="partition">The partition.</param>
        public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
            global::System.Diagnostics.Debug.Assert((serializationContext != null));
            global::Microsoft.VisualStudio.Modeling.Moniker moniker = null;
            if ((serializationContext == null)) {
                throw new global::System.ArgumentNullException("serializationContext");
            }
            global::System.Diagnostics.Debug.Assert((reader != null));
            if ((reader == null)) {
                throw new global::System.ArgumentNullException("reader");
            }
            global::System.Diagnostics.Debug.Assert((sourceRolePlayer != null));
            if ((sourceRolePlayer == null)) {
                throw new global::System.ArgumentNullException("sourceRolePlayer");
            }
            global::System.Diagnostics.Debug.Assert((partition != null));
            if ((partition == null)) {
                throw new global::System.ArgumentNullException("partition");
            }
            // No validation for the extension class.
            if (((serializationContext.Result.Failed == false) 
                        && ((reader.EOF == false) 
                        && (reader.NodeType == global::System.Xml.XmlNodeType.Element)))) {
                string localName = reader.LocalName;
                // Mirrors TryCreateInstance for references. This class's own moniker tag is
                // handled here, any other tag is looked up in the moniker table and passed to that
                // derived serializer, and an unknown tag returns null.
                if ((string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)) {
                    moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else {
                    if ((this.derivedClassMonikers == null)) {
                        // Built once, on the first moniker tag that is not this class's own.
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    System.Diagnostics.Debug.Assert((this.derivedClassMonikers != null));
                    global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
                    if ((this.derivedClassMonikers.TryGetValue(localName, out derivedClass) && (derivedClass != null))) {
                        global::Caldetix.Studio.Tml.ExitShapeSerializerBase serializer = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::Caldetix.Studio.Tml.ExitShapeSerializerBase);
                        System.Diagnostics.Debug.Assert((serializer != null), ("Cannot find serializer for " 
                                        + (derivedClass.Name + "!")));
                        moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return moniker;
        }

        /// <summary>
        /// Create instance of Moniker from reader
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="sourceRolePlayer">The source role player.</param>
        /// <param name="relDomainClassId">The rel domain class id.</param>
        /// <param name="partition">The partition.</param>
        protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
            // The attribute text is unescaped before it is checked and parsed as a Guid.
            string idString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
            if (string.IsNullOrEmpty(idString)) {
                // Invalid moniker, missing Id attribute, read content will be skipped.
                // Moniker to class {2} cannot be created - moniker does not contain Id attribute.
                TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            try {
                // The text is parsed and then reformatted in "D" form, so
                // "{0F8FAD5B-D9CB-469F-A165-70867728950E}" becomes
                // "0f8fad5b-d9cb-469f-a165-70867728950e". That is the same text
                // CalculateQualifiedName produces for a shape, so the key matches however the file
                // spelled the Guid.
                global::System.Guid id = new global::System.Guid(idString);
                idString = id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
                // The key pairs the normalized Id with the relationship id passed in and with the
                // ExitShape class id, within this partition's store.
                global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(idString, relDomainClassId, global::Caldetix.Studio.Tml.ExitShapeBase.DomainClassId, partition.Store), partition.Store);
                // The file location, plus line and column when the reader tracks them, are stored
                // on the moniker, tying it to where the reference appeared in the file.
                moniker.Location = serializationContext.Location;
                global::System.Xml.IXmlLineInfo xmlLineInfo = (reader as global::System.Xml.IXmlLineInfo);
                if ((xmlLineInfo != null)) {
                    moniker.Line = xmlLineInfo.LineNumber;
                    moniker.Column = xmlLineInfo.LinePosition;
                }
                return moniker;
            }
            catch (global::System.FormatException ) {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), idString);
                return null;
            }
            catch (global::System.OverflowException ) {
                TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), idString);
                return null;
            }
        }
        
        /// <summary>
        /// Works like ConstructDerivedClassesLookupTable but is keyed on MonikerTagName and has no
        /// abstract-class filter. Any descendant with a serializer and a non-empty moniker tag is
        /// recorded. Duplicate tags make the assert fire in debug builds and make Add throw.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
            System.Diagnostics.Debug.Assert((this.derivedClassMonikers == null));
            this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
            global::Microsoft.VisualStudio.Modeling.DomainClassInfo root = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.ExitShapeBase.DomainClassId);
            System.Diagnostics.Debug.Assert((root != null), "Cannot find DomainClassInfo for ModelRoot!");
            global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> descendents = root.AllDescendants;
            if ((descendents != null)) {
                foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in descendents) {
                    global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
                    if ((serializer != null)) {
                        string xmlTagName = serializer.MonikerTagName;
                        if (string.IsNullOrEmpty(xmlTagName) == false) {
                            System.Diagnostics.Debug.Assert((this.derivedClassMonikers.ContainsKey(xmlTagName) == false));
                            this.derivedClassMonikers.Add(xmlTagName, domainClass);
                        }
                    }
                }
            }
        }
        #endregion
        
        #region XML Writer
        /// <summary>
        /// Writes a Moniker To Xml.
        /// </summary>
        /// <param name="serializationContext">Serialization Context.</param>
        /// <param name="element">The element.</param>
        /// <param name="writer"><see cref="XmlWriter"/> to write serialized data into.</param>
        /// <param name="sourceRolePlayer">The role played this element across relationship.</param>
        /// <param name="relSerializer">The serializer for the relationship</param>
        public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
            global::System.Diagnostics.Debug.Assert((serializationContext != null));
            global::System.Diagnostics.Debug.Assert((element != null));
            global::System.Diagnostics.Debug.Assert((writer != null));
            global::System.Diagnostics.Debug.Assert((sourceRolePlayer != null));
            global::System.Diagnostics.Debug.Assert((relSerializer != null));
            if ((serializationContext == null)) {
                throw new global::System.ArgumentNullException("serializationContext");
            }
            if ((element == null)) {
                throw new global::System.ArgumentNullException("element");
            }
            if ((writer == null)) {
                throw new global::System.ArgumentNullException("writer");
            }
            if ((sourceRolePlayer == null)) {
                throw new global::System.ArgumentNullException("sourceRolePlayer");
            }
            if ((relSerializer == null)) {
                throw new global::System.ArgumentNullException("relSerializer");
            }
            // Write out source role class...
            //   Nothing to do.
            // Write out moniker of target role class.
            string idString = this.CalculateQualifiedName(serializationContext.Directory, element);
            System.Diagnostics.Debug.Assert((string.IsNullOrEmpty(idString) == false));
            writer.WriteStartElement(this.MonikerTagName);
            writer.WriteAttributeString(this.MonikerAttributeName, idString);
            writer.WriteEndElement();
        }
        
        /// <summary>
        /// Method for serializing ExitShape.
        /// </summary>
        public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings) {
            global::System.Diagnostics.Debug.Assert((serializationContext != null));
            global::System.Diagnostics.Debug.Assert((element != null));
            global::System.Diagnostics.Debug.Assert((writer != null));
            if ((serializationContext == null)) {
                throw new global::System.ArgumentNullException("serializationContext");
            }
            if ((element == null)) {
                throw new global::System.ArgumentNullException("element");
            }
            if ((writer == null)) {
                throw new global::System.ArgumentNullException("writer");
            }
            // When a schema target namespace is given, the start tag is written in it; otherwise
            // the element is written with no namespace.
            if (((rootElementSettings != null) 
                        && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))) {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
            }
            else {
                writer.WriteStartElement(this.XmlTagName);
            }
            // dslVersion is written only when the settings carry a version, and it uses four-part
            // form such as 1.0.0.0.
            if (((rootElementSettings != null) 
                        && (rootElementSettings.Version != null))) {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }
            // CreateInstance reads this Id back to recreate the shape with the same identity. It
            // uses the same "D" form that WriteMoniker writes, so references to this shape match
            // it.
            writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
            this.WritePropertiesAsAttributes(serializationContext, element, writer);
            // Children are skipped once writing properties has failed, but the end tag below is
            // still written so the XML stays balanced.
            if ((serializationContext.Result.Failed == false)) {
                this.WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
        }
        
        /// <summary>
        /// Returns the qualified name for the serialized element.
        /// </summary>
        /// <param name="directory">Directory.</param>
        /// <param name="element">Element to be serialized.</param>
        public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
            global::System.Diagnostics.Debug.Assert((directory != null));
            global::System.Diagnostics.Debug.Assert((element != null));
            if ((directory == null)) {
                throw new global::System.ArgumentNullException("directory");
            }
            if ((element == null)) {
                throw new global::System.ArgumentNullException("element");
            }
            // The qualified name is just the shape's Guid in "D" form. The same text appears in
            // the element's Id attribute and in every moniker written for it.
            global::Caldetix.Studio.Tml.ExitShape instanceElement = (element as global::Caldetix.Studio.Tml.ExitShape);
            System.Diagnostics.Debug.Assert((instanceElement != null), "Expecting an instance of ExitShape!");
            return instanceElement.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// This is uses by the mechanism for Save-As.  Should be implemented to
        /// return the Qualifier in Moniker for class ExitShape.
        /// </summary>
        /// <param name="directory">Directory.</param>
        /// <param name="element">Element to be serialized.</param>
        public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
            global::System.Diagnostics.Debug.Assert((directory != null));
            if ((directory == null)) {
                throw new global::System.ArgumentNullException("directory");
            }
            global::System.Diagnostics.Debug.Assert((element != null));
            if ((element == null)) {
                throw new global::System.ArgumentNullException("element");
            }
            // No qualifier is supplied for this class, so monikers carry only the Id.
            return string.Empty;
        }
        #endregion
    }
    
    /// <summary>
    /// ClassXMLSerializer for ExitShape.  This class can be customized by implementing custom logic.
    /// </summary>
    public class ExitShapeSerializer : global::Caldetix.Studio.Tml.ExitShapeSerializerBase {
    }
    
}
