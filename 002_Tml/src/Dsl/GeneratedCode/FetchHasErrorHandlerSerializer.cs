#pragma warning disable 1591, 649 // Suppress warnings about XML comments and unused fields

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// FetchHasErrorHandlerSerializer serializes and deserializes instances of the DomainRelationship FetchHasErrorHandler.
	/// </summary>
	public class FetchHasErrorHandlerSerializer : global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer
	{
		#region Constructor
		/// <summary>
		/// Initializes an instance of the FetchHasErrorHandlerSerializer class.
		/// </summary>
		public FetchHasErrorHandlerSerializer()
		{
		}
		#endregion

		#region Element and element moniker tag name properties.
		
		/// <summary>
		/// Gets the XML element tag name associated with this domain relationship serializer.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The name must match the element's local name exactly under current-culture
				// comparison. A rename stops existing files from loading as this relationship.
				return "fetchHasErrorHandler";
			}
		}

		/// <summary>
		/// Gets the name of the XML element tag used to serialize monikers for instances of this domain relationship.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Empty, so this relationship never appears under a moniker tag. The moniker
				// lookup table also skips it.
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the name of the XML attribute holding the moniker value used to serialize monikers for instances of this domain relationship.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Empty, because no moniker attribute is read or written for this relationship.
				return string.Empty;
			}
		}
		#endregion
	
		#region Deserialization methods

		/// <summary>
		/// Reads relationship properties and elements from an XML serialized file into the given relationship instance.
		/// </summary>
		/// <param name="serializationContext">The context to which element serialization for this model is taking place in.</param>
		/// <param name="element">The new instance of the model element into which the serialized data is being loaded.</param>
		/// <param name="reader">The XmlReader used to read the instance's serialized data from its file.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// Each argument check pairs a Debug.Assert, which stops a debug build at the call
			// site, with a throw that still rejects null in release builds where the assert is
			// compiled out.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");

			// deserialize the element
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If reading the attributes failed, no child content is read, but the reader is still
			// skipped past this element afterwards so the caller resumes at the next sibling.
			if (!serializationContext.Result.Failed)
			{
				// A self-closing element has no child, so it cannot hold an ErrorHandler. It is
				// reported as a dangling relationship and no target role player is set.
				if (!reader.IsEmptyElement)
				{
					// This moves the reader onto the first child, which is where
					// ReadTargetRolePlayer expects to find the embedded ErrorHandler element.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

					// Deserialize embedded child element
					ReadTargetRolePlayer(serializationContext, element, reader);

					// deserialize child elements
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						// ReadElements is empty in this class, so it consumes nothing unless a
						// subclass overrides it. Any element still left after the role player then
						// falls through to the check below.
						ReadElements(serializationContext, element, reader);

						// Every element that ReadElements leaves behind is reported once and
						// skipped. Without the skip the reader would not move and this loop would
						// never end.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// This advances the reader to the next sibling so the loop makes
							// progress after an unexpected element.
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// The same message is used when the element has children but none of them
					// creates an ErrorHandler.
					TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, @"FetchHasErrorHandler");
				}
			}
			// point to next sibling of element's XML node.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
				
		/// <summary>
		/// Deserializes this instance's target role player as an element embedded in the containing XML element in a serialized file.
		/// </summary>
		/// <param name="serializationContext">The context of serialization</param>
		/// <param name="element">The instance to initialize</param>
		/// <param name="reader">The XmlReader containing the serialized data corresponding to root XmlElement of the serialized file</param>
		protected virtual void ReadTargetRolePlayer(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");

			global::Microsoft.VisualStudio.Modeling.ModelElement instance = null;
			// The lookup uses the base ErrorHandler class. Its TryCreateInstance can match the tag
			// of a derived class as well, so a subclass element also becomes the target role
			// player.
			global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embeddedSerializer = serializationContext.Directory.GetSerializer(global::Caldetix.Studio.Tml.ErrorHandler.DomainClassId);
			// This is only checked in debug builds. In a release build a missing serializer fails
			// at the TryCreateInstance call below with a null reference.
			global::System.Diagnostics.Debug.Assert(embeddedSerializer != null, "Cannot find serializer for ErrorHandler!");
			
			// Unrecognised elements before the ErrorHandler are reported and skipped. The loop
			// stops at the first element that creates an instance, so at most one target role
			// player is read. Any children after it are left to the loop in Read.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				// The ErrorHandler is created in the same partition as the link being loaded.
				instance = embeddedSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (instance != null)
				{
					// This fills the ErrorHandler role, which CreateInstance set up only as a
					// placeholder. The role is set before the role player's own content is read.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(element as global::Microsoft.VisualStudio.Modeling.ElementLink, global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId, instance);
					// The serializer is looked up by the actual class of the new instance, not by
					// ErrorHandler. That way a derived class reads its own attributes and
					// children.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + instance.GetDomainClass().Name + "!");
					derivedSerializer.Read(serializationContext, instance, reader);
					// Only the first recognised child becomes the ErrorHandler role player. A
					// second one is left for the unexpected-element loop in Read.
					break;
				}
				else
				{
					TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
			// Instance stays null when the loop ends without a match: no elements were left, every
			// element was unrecognised, or the context had already failed.
			if (instance == null)
			{
				// This is reported even when earlier unexpected elements were already reported for
				// the same parent.
				TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, @"FetchHasErrorHandler");
			}
		}

		/// <summary>
		/// Deserializes the properties of FetchHasErrorHandler that are stored as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The FetchHasErrorHandler model element into which the serialized data is being loaded.</param>
		/// <param name="reader">XmlReader positioned at the <fetchHasErrorHandler/> XmlElement.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1801:ReviewUnusedParameters", MessageId = "serializationContext")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1801:ReviewUnusedParameters", MessageId = "element")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1801:ReviewUnusedParameters", MessageId = "reader")]
		protected virtual void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
		}

		/// <summary>
		/// Deserializes nested XML elements of FetchHasErrorHandler.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The FetchHasErrorHandler model element into which the serialized data is being loaded.</param>
		/// <param name="reader">XmlReader positioned at a child element of the <fetchHasErrorHandler/> XmlElement.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1801:ReviewUnusedParameters", MessageId = "serializationContext")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1801:ReviewUnusedParameters", MessageId = "element")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1801:ReviewUnusedParameters", MessageId = "reader")]
		protected virtual void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
		}

		#endregion

		#region TryCreateInstance methods
	
		/// <summary>
		/// Creates an instance from the element name and namespace information extracted from the reader.
		/// </summary>
		/// <param name="serializationContext">The context into which the deserialized model is being loaded.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="partition">The partition of the model to which the new instance will belong.</param>
		/// <returns>An instance of the correct domain relationship type or null.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader, 
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");
			
			// Passing false lets the element match this relationship's own tag as well as the tags
			// of its derived classes.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Creates an instance from the element name and namespace information extracted from the reader.
		/// </summary>
		/// <param name="serializationContext">The context into which the deserialized model is being loaded.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="partition">The partition of the model to which the new instance will belong.</param>
		/// <returns>An instance of the correct domain relationship type or null.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader, 
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");
			
			// Passing true makes the element match only a derived class tag, never this class's
			// own tag. A result that is not an ElementLink comes back as null.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as global::Microsoft.VisualStudio.Modeling.ElementLink;
		}
		
		/// <summary>
		/// Creates an instance from the element name and namespace information extracted from the reader.
		/// </summary>
		/// <param name="serializationContext">The context into which the deserialized model is being loaded.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="partition">The partition of the model to which the new instance will belong.</param>
		/// <param name="derivedTypesOnly">If true, restricts searching to include only derived classes, rather than the serializer class itself.</param>
		/// <returns>An instance of the correct domain relationship type or null.</returns>
		private global::Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.Partition partition,
			bool derivedTypesOnly)
		{
			// The loop body runs at most once. Each path ends in a break and nothing in it moves
			// the reader, so it works as a guarded if. Null is returned when the context has
			// failed, the reader is at EOF, or it is not on an element.
			global::Microsoft.VisualStudio.Modeling.ModelElement result = null;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// The name comparison uses the current culture, the same as the comparer of the
				// lookup table. Renaming the tag stops files that use the old name from loading as
				// this relationship.
				if (!derivedTypesOnly && string.Compare(tagName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					result = CreateInstance(serializationContext, reader, partition);
					break;
				}
				
				// The table is built on the first lookup that does not match the class's own tag,
				// then kept in the field for every later call on this serializer instance.
				if (this.derivedClasses == null)
				{
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				System.Diagnostics.Debug.Assert(this.derivedClasses != null);
				
				global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
				// An unknown tag leaves the result null and does not consume the element. The
				// caller decides whether to report and skip it.
				if (this.derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
				{
					// The cast requires the serializer of every derived relationship class to
					// inherit from this serializer. Otherwise derivedSerializer is null, and only
					// the debug assert below points it out.
					FetchHasErrorHandlerSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FetchHasErrorHandlerSerializer;
					System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
					result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// Creates an instance of FetchHasErrorHandler.
		/// </summary>
		/// <param name="serializationContext">The context into which the deserialized model is being loaded.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="partition">The partition of the model to which the new instance will belong.</param>
		/// <returns>An instance of type FetchHasErrorHandler.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader, 
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::Microsoft.VisualStudio.Modeling.Partition createPartition = partition;
			// Neither role player is known when the link is created from its tag, so both roles
			// start as placeholders. ReadTargetRolePlayer fills in the ErrorHandler role. The
			// Fetch role is not assigned anywhere in this class.
			global::Microsoft.VisualStudio.Modeling.RoleAssignment[] rolesToInitialize = new global::Microsoft.VisualStudio.Modeling.RoleAssignment[2];
			rolesToInitialize[0] = global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId);
			rolesToInitialize[1] = global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId);
			// The new link goes into the partition passed in, unchanged.
			return new FetchHasErrorHandler(createPartition, rolesToInitialize);
		}
		
		/// <summary>
		/// Construct the lookup dictionary that maps from element name to derived class serializer.
		/// </summary>
		/// <param name="serializationContext">Context information.</param>
		/// <param name="domainDataDirectory">Domain model.</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The table is built at most once per serializer instance. The field is checked for
			// null before every call.
			System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			// The current-culture comparer keeps lookups consistent with the string.Compare call
			// in InternalTryCreateInstance.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.FetchHasErrorHandler.DomainClassId);
			System.Diagnostics.Debug.Assert(baseClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			// Only descendant classes are added here. The class's own tag is matched directly in
			// InternalTryCreateInstance before the table is consulted.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfo = baseClass.AllDescendants;
			if (derivedClassInfo != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo in derivedClassInfo)
				{
					global::System.Type classType = classInfo.ImplementationClass;
					// Abstract classes cannot be created from a tag, so they get no entry.
					if (!classType.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							// A class whose serializer has no tag name cannot be selected by
							// element name and is left out.
							if (!string.IsNullOrEmpty(tagName))
							{
								// A duplicate tag only trips the assert in debug builds. In
								// release builds Dictionary.Add throws ArgumentException for the
								// second class that uses the same tag.
								System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
								this.derivedClasses.Add(tagName, classInfo);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Dictionary to map from element names to derived classes.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		
		#endregion

		#region TryCreateMonikerInstance methods.
		/// <summary>
		/// Tries to create a moniker instance from the element name extracted from the reader.
		/// </summary>
		/// <param name="serializationContext">The context into which the deserialized model is being loaded.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="sourceRolePlayer">Source role player of the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassInfo (DomainRelationshipInfo) of the relationship whose instance is being preserved.</param>
		/// <param name="partition">The partition into which this element will be loaded when deserialization is complete.</param>
		/// <returns>The moniker instance, or null if the element is not recognized.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
			global::System.Xml.XmlReader reader, 
			global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, 
			global::System.Guid relDomainClassId, 
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");

			global::Microsoft.VisualStudio.Modeling.Moniker result = null;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// MonikerTagName is empty here, and an element's local name is never empty. So for
				// this class only a derived class moniker tag can match.
				if (string.Compare(tagName, MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					break;
				}
				
				// This is built lazily and cached, the same way as the element tag table.
				if (this.derivedClassMonikers == null)
				{
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				System.Diagnostics.Debug.Assert(this.derivedClassMonikers != null);
				
				global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
				if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
				{
					FetchHasErrorHandlerSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FetchHasErrorHandlerSerializer;
					System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
					// Unless a derived serializer overrides CreateMonikerInstance, this reaches
					// the version below, which always throws NotSupportedException.
					result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// Not supported by DomainRelationships because their Monikers cannot be serialized.
		/// </summary>
		/// <param name="serializationContext">The context into which the deserialized model is being loaded.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="sourceRolePlayer">Source role player of the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassInfo (DomainRelationshipInfo) of the relationship whose instance is being preserved.</param>
		/// <param name="partition">The partition into which this element will be loaded when deserialization is complete.</param>
		/// <exception cref="System.NotSupportedException">Always thrown.</exception>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serializationContext")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reader")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sourceRolePlayer")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "relDomainClassId")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "partition")]
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			global::System.Guid relDomainClassId,
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Monikers are never created for this relationship. Any path that reaches this method
			// ends in NotSupportedException.
			throw new global::System.NotSupportedException();
		}
		
		/// <summary>
		/// Construct the lookup dictionary that maps from moniker element name to derived class.
		/// </summary>
		/// <param name="serializationContext">Context information.</param>
		/// <param name="domainDataDirectory">Domain model.</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			// Current-culture comparer, consistent with the comparison in
			// TryCreateMonikerInstance.
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.FetchHasErrorHandler.DomainClassId);
			System.Diagnostics.Debug.Assert(baseClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfo = baseClass.AllDescendants;
			if (derivedClassInfo != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo in derivedClassInfo)
				{
					// Unlike the element tag table, abstract classes are not filtered out here.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						// Since this class's own MonikerTagName is empty, only descendants that
						// define a non-empty moniker tag get an entry.
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							System.Diagnostics.Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
							this.derivedClassMonikers.Add(monikerTagName, classInfo);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Dictionary to map from moniker element names to derived classes.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#endregion
	
		#region Serialization methods
		/// <summary>
		/// FetchHasErrorHandler does not participate in monikerization.
		/// </summary>
		/// <param name="serializationContext">Context object for the serialization.</param>
		/// <param name="element">The FetchHasErrorHandler element to be serialized.</param>
		/// <param name="writer">To write persisted XML to.</param>
		/// <param name="sourceRolePlayer">Not used.</param>
		/// <param name="relSerializer">Not used.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "element")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sourceRolePlayer")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "relSerializer")]
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// Instead of throwing, the problem is recorded in the serialization context. Saving
			// goes on, and the caller sees it through the context result.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FetchHasErrorHandler");
		}
		 
		/// <summary>
		/// FetchHasErrorHandler instances are not written through this serializer.
		/// </summary>
		/// <param name="serializationContext">Context object for the serialization.</param>
		/// <param name="element">The FetchHasErrorHandler element to be serialized.</param>
		/// <param name="writer">To write persisted XML to.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		/// <exception cref="System.NotSupportedException">Always thrown.</exception>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "element")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer")]
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			// The link is never written through this method. Calling it always throws.
			throw new global::System.NotSupportedException();
		}
	
		/// <summary>
		/// Writes the properties of the element as XML attributes. Derived classes may override this
		/// to provide specialized serialization behavior.
		/// </summary>
		/// <param name="serializationContext">Serialization context and diagnostics repository.</param>
		/// <param name="element">The element to write properties from as attributes.</param>
		/// <param name="writer">An XmlWriter instance positioned to write attributes of the element.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serializationContext")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "element")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer")]
		protected virtual void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
		}
		
		/// <summary>
		/// Writes nested element XML of the element. Derived classes may override this
		/// to provide specialized serialization behavior.
		/// </summary>
		/// <param name="serializationContext">Serialization context and diagnostics repository.</param>
		/// <param name="element">The element to write nested elements from.</param>
		/// <param name="writer">An XmlWriter instance that can be used to write the element content, such as serialization of the role player.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "element")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serializationContext")]
		protected virtual void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
		}
		#endregion

		#region Reference methods
		/// <summary>
		/// Returns the qualified name of the Fetch role player, or the empty string if there is none.
		/// </summary>
		/// <param name="directory">A valid DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">An element instance, which must be a valid instance in the same VisualStudio.Modeling.Diagram.Store as the context element.</param>
		/// <returns>Qualified name of the element.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");

			// The element must be a FetchHasErrorHandler. Anything else trips the assert in debug
			// builds and causes a null reference when Fetch is read in release builds.
			global::Caldetix.Studio.Tml.FetchHasErrorHandler instance = element as global::Caldetix.Studio.Tml.FetchHasErrorHandler;
			System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of FetchHasErrorHandler!");
			global::Microsoft.VisualStudio.Modeling.ModelElement rolePlayer;
			// The link has no name of its own. It takes its qualified name from its Fetch role
			// player, so links on the same Fetch share that name.
			rolePlayer = instance.Fetch;
			if (rolePlayer != null)
			{
				// The serializer is chosen by the runtime class of the role player, so a derived
				// Fetch class computes its own name.
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(rolePlayerSerializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
				return rolePlayerSerializer.CalculateQualifiedName(directory, rolePlayer);
			}
			else
			{
				// A link whose Fetch role is still unset, such as one just created with
				// placeholder roles, yields an empty name and does not throw.
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Returns the moniker qualifier of the Fetch role player, or the empty string if there is none.
		/// </summary>
		/// <param name="directory">A valid DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">An element instance, which must be a valid instance in the same VisualStudio.Modeling.Diagram.Store as the context element.</param>
		/// <returns>Gets the moniker qualifier. This is the fully qualified name of the object from its owning model.</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			
			global::Caldetix.Studio.Tml.FetchHasErrorHandler instance = element as global::Caldetix.Studio.Tml.FetchHasErrorHandler;
			System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of FetchHasErrorHandler!");
			global::Microsoft.VisualStudio.Modeling.ModelElement rolePlayer;
			// The moniker qualifier is likewise delegated to the Fetch role player.
			rolePlayer = instance.Fetch;
			if (rolePlayer != null)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(rolePlayerSerializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
				return rolePlayerSerializer.GetMonikerQualifier(directory, rolePlayer);
			}
			else
			{
				// Empty when there is no Fetch role player, the same as CalculateQualifiedName.
				return string.Empty;
			}
		}
		#endregion

		#region Implementation Details
		
		/// <summary>
		/// Always false.
		/// </summary>
		public override bool SerializesId { get { return false; } }

		/// <summary>
		/// Always false.
		/// </summary>
		public override bool UsesFullForm { get { return false; } }
		#endregion
	}
}
#pragma warning restore 1591, 649 // Restore warnings about XML comments and unused fields
