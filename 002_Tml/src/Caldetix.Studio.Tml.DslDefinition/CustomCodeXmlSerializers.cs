namespace Caldetix.Studio.Tml
{
	using System;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Validation;
    using System.Xml;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// UserInputHasErrorHandlerSerializer serializer class.
    /// </summary>
    public class UserInputHasErrorHandlerSerializer : DomainRelationshipXmlSerializer
    {
		#region Fields
        /// <summary>
        /// Lazily filled lookup tables from an XML tag to a descendant domain class, one for
        /// element tags and one for moniker tags. Both stay null until the first lookup that needs
        /// them.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Serializer constructor.
		/// </summary>
        public UserInputHasErrorHandlerSerializer()
            : base()
        {
        }
		#endregion Constructors

		#region Properties
        /// <summary>
        /// Gets the Xml tag name used when serializing UserInputHasErrorHandler.
        /// </summary>
        public override string XmlTagName { [DebuggerStepThrough] get { return "userInputHasErrorHandler"; } }

		/// <summary>
		/// Gets the name of element tag used when serializing monikers of UserInputHasErrorHandler.
		/// </summary>
        public override string MonikerTagName { [DebuggerStepThrough] get { return string.Empty; } }

		/// <summary>
		/// Gets the attribute name containing moniker of UserInputHasErrorHandler
		/// </summary>
        public override string MonikerAttributeName { [DebuggerStepThrough] get { return string.Empty; } }

        #endregion // Properties

		#region Read serialization methods.

		/// <summary>
		/// Reads one UserInputHasErrorHandler from XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">New UserInputHasErrorHandler (already created with all role players assigned).</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
        public override void Read(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlReader reader)
        {
            // Debug.Assert only fires in debug builds. The explicit throw keeps the argument check
            // in release builds.
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // When property reading has failed the body is not read, but the reader is still
            // skipped past the element below.
            if (!serializationContext.Result.Failed)
            {
                // An empty element has no child that could be the ErrorHandler role player, so the
                // link is reported as dangling.
                if (!reader.IsEmptyElement)
                {
                    // Skip to the first XML child node: role player child nodes and/or nested nodes.
                    SerializationUtilities.SkipToFirstChild(reader);
                    // The role player must be read before ReadElements because it is expected as
                    // the first child node. Anything left after it is handled by the loop below.
                    this.ReadTargetRolePlayer(serializationContext, element, reader);
                    // Ensure that we're still in the XML element we started with.
                    while ((!serializationContext.Result.Failed) && (!reader.EOF)
                        && (reader.NodeType == XmlNodeType.Element))
                    {
                        // read all nested elements
                        this.ReadElements(serializationContext, element, reader);
                        // ReadElements is empty in this class, so every element still under the
                        // link is reported as unexpected. The Skip that follows guarantees the
                        // reader advances, which lets the loop end.
                        if ((!serializationContext.Result.Failed) && (!reader.EOF)
                            && (reader.NodeType == XmlNodeType.Element))
                        {
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
                else
                {
                    // Error: Should have Role Player.
					TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "UserInputHasErrorHandler");
                }
            }
            // This final Skip runs whether or not reading succeeded. It moves the reader past the
            // end of this element so the caller resumes at the next sibling. Removing it would
            // leave the reader inside the link.
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Method for serializing RolePlayer
        /// </summary>
        protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlReader reader)
        {
            System.Diagnostics.Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            Microsoft.VisualStudio.Modeling.ModelElement childElement = null;

            // The ErrorHandler serializer's TryCreateInstance decides whether the current tag is
            // an ErrorHandler or one of its derived classes.
            DomainClassXmlSerializer targetRolePlayerSerializer =
                serializationContext.Directory.GetSerializer(ErrorHandler.DomainClassId);
            Debug.Assert(targetRolePlayerSerializer != null, "Cannot find serializer for ErrorHandler!");
            // Ensure that we're still in the XML element we started with.
            while ((!serializationContext.Result.Failed) && (!reader.EOF)
                            && (reader.NodeType == XmlNodeType.Element))
            {
                // Attempt to create the child instance.
                childElement = targetRolePlayerSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
                // A null result means the current tag names neither ErrorHandler nor a derived
                // class of it.
                if (childElement != null)
                {
                    // Assign the RolePlayer instance to the new relationship.
                    DomainRoleInfo.SetRolePlayer(element as ElementLink, UserInputHasErrorHandler.ErrorHandlerDomainRoleId, childElement);
                    // The serializer is looked up by the class actually created, not by
                    // ErrorHandler, so a derived role player is read by its own serializer.
                    DomainClassXmlSerializer childElementSerializer =
                        serializationContext.Directory.GetSerializer(childElement.GetDomainClass().Id);
                    Debug.Assert(childElementSerializer != null, "Cannot find serializer for " + childElement.GetDomainClass().Name + "!");
                    childElementSerializer.Read(serializationContext, childElement, reader);
                    // Only one role player is taken. Leaving the loop here hands any further child
                    // elements to the nested-element loop in Read.
                    break;
                }
                else
                {
                    // This element is not a child element.
					TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                    // Skipping the unrecognised element lets the loop try the next sibling.
                    // Without it the same node would be tried forever.
                    SerializationUtilities.Skip(reader);
                }
            }

            // Reached with no child both when no sibling produced an ErrorHandler and when the
            // loop stopped early on a failed result or a non-element node.
            if (childElement == null)
            {
                // The archived XML didn't contain enough information
                // to determine the actual type of the child element.
				TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "UserInputHasErrorHandler");
            }
        }

        /// <summary>
        /// Method for serializing attributes as properties
        /// </summary>
        protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlReader reader)
        {
        }

        /// <summary>
        /// Method for serializing nested elements
        /// </summary>
        protected virtual void ReadElements(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlReader reader)
        {
        }

        #endregion

        #region InternalTryCreateInstance method
		/// <summary>
		/// Attempts to create an instance of correct type of UserInputHasErrorHandler.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">The Partition into which the element is being read.</param>
        /// <returns>Instance of created class or null if unable to create instance.</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            Debug.Assert(partition != null);
            if (partition == null) throw new ArgumentNullException("partition");

            // Passing false allows the base tag itself as well as derived tags.
            return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
        }
		/// <summary>
		/// Attempts to create a derived instance of correct type of UserInputHasErrorHandler.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">The Partition into which the element is being read.</param>
        /// <returns>Instance of created class or null if unable to create instance.</returns>
        public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null) throw new ArgumentNullException("reader");
            Debug.Assert(partition != null);
            if (partition == null) throw new ArgumentNullException("partition");

            // The result is null when nothing was created or the created element is not an
            // ElementLink.
            return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
        }

        private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition,
            bool derivedTypesOnly)
        {
            // Stays null when the context has already failed, the reader is at EOF, or the reader
            // is not positioned on an element.
            ModelElement newElement = null;
            // Ensure that we're in the expected XML element.
            if ((!serializationContext.Result.Failed) && (!reader.EOF)
                && (reader.NodeType == XmlNodeType.Element))
            {
                string xmlTagName = reader.LocalName;
                // The match uses the current culture, the same as the lookup table's comparer.
                // When derivedTypesOnly is true the base tag is never accepted, so
                // TryCreateDerivedInstance can only yield subclass links.
                if (!derivedTypesOnly && string.Compare(xmlTagName, XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    newElement = this.CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The table is built once, on first use, from the directory of the first
                    // partition seen. It is then reused for every later call on this serializer
                    // instance.
                    if (derivedClasses == null)
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClasses != null);
                    DomainClassInfo derivedClass = null;
                    // A tag unknown to the table leaves newElement null, and the caller decides
                    // how to report it.
                    if (derivedClasses.TryGetValue(xmlTagName, out derivedClass) && (derivedClass != null))
                    {
                        // The assert is the only check on the cast result. Debug.Assert is
                        // compiled out of release builds.
                        UserInputHasErrorHandlerSerializer derivedSerializer =
                            serializationContext.Directory.GetSerializer(derivedClass.Id) as UserInputHasErrorHandlerSerializer;
                        Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
                        newElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return newElement;
        }

        /// <summary>
        /// Creates a new instance of UserInputHasErrorHandler.
        /// </summary>
        protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(SerializationContext serializationContext,
            XmlReader reader, Partition partition)
        {
            // Placeholder role assignments let the link be constructed before its role players are
            // known. ReadTargetRolePlayer replaces the ErrorHandler placeholder.
            return new UserInputHasErrorHandler(partition,
                    RoleAssignment.CreatePlaceholderRoleAssignment(UserInputHasErrorHandler.UserInputDomainRoleId),
                    RoleAssignment.CreatePlaceholderRoleAssignment(UserInputHasErrorHandler.ErrorHandlerDomainRoleId));
        }

        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClasses == null);
            // StringComparer.CurrentCulture matches the string.Compare call in
            // InternalTryCreateInstance, so both paths agree on which tags are equal.
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(UserInputHasErrorHandler.DomainClassId);
            Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            // AllDescendants covers indirect subclasses too, so any depth of derivation is found
            // by tag.
            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainClass.AllDescendants;
            if (derivedDomainClasses != null)
            {
                foreach (DomainClassInfo derivedClass in derivedDomainClasses)
                {
                    Type implementationType = derivedClass.ImplementationClass;
                    // Abstract classes cannot be instantiated, so their tags are left out and fall
                    // through to a null result.
                    if (!implementationType.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (derivedSerializer != null)
                        {
                            string derivedXmlTagName = derivedSerializer.XmlTagName;
                            // Classes whose serializer has a null or empty tag cannot be selected
                            // by tag and are not added.
                            if (!string.IsNullOrEmpty(derivedXmlTagName))
                            {
                                // A tag shared by two descendants trips the assert in debug
                                // builds. In release builds Dictionary.Add throws
                                // ArgumentException.
                                Debug.Assert(!derivedClasses.ContainsKey(derivedXmlTagName));
                                derivedClasses.Add(derivedXmlTagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }

        #region Moniker methods
        /// <summary>
        /// Attempts to create an instance of correct type of UserInputHasErrorHandler's moniker from Xml.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read data from.</param>
        /// <param name="sourceRolePlayer">Source RolePlayer.</param>
        /// <param name="relDomainClassId">Relationship ID.</param>
		/// <param name="partition">The Partition into which the element is being read.</param>
		/// <returns>Created Moniker or null if unable to create Instance.</returns>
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

            Moniker monikerInstance = null;
            // Ensure that we're in the expected XML element.
            if ((!serializationContext.Result.Failed) && (!reader.EOF)
                && (reader.NodeType == XmlNodeType.Element))
            {
                string xmlTagName = reader.LocalName;
                // MonikerTagName is empty here and an element's local name is never empty, so this
                // branch cannot match for this class. Only tags registered by derived serializers
                // can produce a moniker.
                if (string.Compare(xmlTagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Built lazily on first use and kept for later calls, like derivedClasses.
                    if (derivedClassMonikers == null)
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    Debug.Assert(derivedClassMonikers != null);
                    DomainClassInfo derivedClass = null;
                    if (derivedClassMonikers.TryGetValue(xmlTagName, out derivedClass) && (derivedClass != null))
                    {
                        UserInputHasErrorHandlerSerializer derivedSerializer =
                            serializationContext.Directory.GetSerializer(derivedClass.Id) as UserInputHasErrorHandlerSerializer;
                        Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
                        monikerInstance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return monikerInstance;
        }
        /// <summary>
        /// Creates a new instance of UserInputHasErrorHandler's moniker.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read data from.</param>
        /// <param name="sourceRolePlayer">Source RolePlayer.</param>
        /// <param name="relDomainClassId">Relationship ID.</param>
		/// <param name="partition">The Partition into which the element is being read.</param>
		/// <returns>Created Moniker or null if unable to create Instance.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            Debug.Assert(derivedClassMonikers == null);
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(UserInputHasErrorHandler.DomainClassId);
            Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainClass.AllDescendants;
            if (derivedDomainClasses != null)
            {
                // Unlike the instance table, abstract descendants are not filtered out here. Only
                // a serializer and a non-empty moniker tag are required.
                foreach (DomainClassInfo derivedClass in derivedDomainClasses)
                {
                    DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                    if (derivedSerializer != null)
                    {
                        string monikerTagName = derivedSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(monikerTagName))
                        {
                            // As with the instance table, a duplicate moniker tag asserts in debug
                            // builds and makes Add throw in release builds.
                            Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
                            derivedClassMonikers.Add(monikerTagName, derivedClass);
                        }
                    }
                }
            }
        }
        #endregion
 		#endregion Read serialization methods

		#region Write serialization methods
		/// <summary>
		/// Writes one UserInputHasErrorHandler moniker to XmlWriter.
		/// </summary>
		/// <remarks>Monikers are not supported for this relationship; an error is reported instead.</remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Relationship to write moniker of (instance of UserInputHasErrorHandler).</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">Owner of monikers (instance the relationship is embedded in).</param>
		/// <param name="relSerializer">Serializer of this Relationship.</param>
		public override void WriteMoniker(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
            // This reports an error through the context rather than throwing, and writes nothing
            // to the writer.
            TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "UserInputHasErrorHandler");
		}
        #endregion

		#region Write One Instance
		/// <summary>
		/// Writes one UserInputHasErrorHandler to XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">UserInputHasErrorHandler to write (instance of UserInputHasErrorHandler).</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Method for serializing properties as attributes
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Method for serializing nested elements
		/// </summary>
		protected virtual void WriteElements(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlWriter writer)
		{
		}
        #endregion

		#region Helper methods
		/// <summary>
		/// Method produces qualified name of UserInputHasErrorHandler instance
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">Instnce of UserInputHasErrorHandler</param>
        /// <returns>Qualified name of UserInputHasErrorHandler instance</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");

			UserInputHasErrorHandler instance = element as UserInputHasErrorHandler;
			Debug.Assert(instance != null, "Expecting an instance of UserInputHasErrorHandler!");
			// The qualified name is borrowed from the UserInput role player, so the link is named
			// after its source. The result is an empty string when that role player is unset.
			ModelElement targetRolePlayer = instance.UserInput;
            if (targetRolePlayer != null)
            {
                DomainClassXmlSerializer targetRolePlayerSerializer =
                    directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
                Debug.Assert(targetRolePlayerSerializer != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
                return targetRolePlayerSerializer.CalculateQualifiedName(directory, targetRolePlayer);
            }
			else return string.Empty;
        }
        /// <summary>
		/// Method produces qualifier that must be used in moniker containing current element.
        /// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">Instnce of UserInputHasErrorHandler</param>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null) throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null) throw new ArgumentNullException("element");

			UserInputHasErrorHandler instance = element as UserInputHasErrorHandler;
			Debug.Assert(instance != null, "Expecting an instance of UserInputHasErrorHandler!");
			// The qualifier also comes from the UserInput role player, for the same reason as
			// CalculateQualifiedName. It is empty when that role player is unset.
			ModelElement targetRolePlayer = instance.UserInput;
            if (targetRolePlayer != null)
            {
                DomainClassXmlSerializer targetRolePlayerSerializer =
                    directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
                Debug.Assert(targetRolePlayerSerializer != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
                return targetRolePlayerSerializer.GetMonikerQualifier(directory, targetRolePlayer);
            }
			else return string.Empty;
        }

        /// <summary>
        /// The serializer has no ID of its own, but relies on the source role player for its ID.
        /// </summary>
        public override bool SerializesId { get { return false; } }
        /// <summary>
        /// Full form is not used for serializing attribute UserInputHasErrorHandler
        /// </summary>
        public override bool UsesFullForm { get { return false; } }
        #endregion
	}
}
