namespace Caldetix.Studio.Tml
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Serializer for instances of RecordHasErrorHandler
	/// </summary>
	public class RecordHasErrorHandlerSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Maps the XML tag of each non-abstract descendant relationship to its class info. It is
		/// null until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag of each descendant relationship to its class info. It is null until
		/// first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// RecordHasErrorHandlerSerializer Constructor
		/// </summary>
		public RecordHasErrorHandlerSerializer()
			: base() { }
		#endregion

		#region DomainRelationshipXmlSerializer overriden methods
		/// <summary>
		/// The XmlTagName used to serialize this type of element.
		/// This is also the tag name in the map file for this serializer.
		/// </summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return @"recordHasErrorHandler"; } }

		/// <summary>
		/// This is the moniker tag name used to serialize this type of element or derived elements.
		/// </summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return string.Empty; } }

		/// <summary>
		/// This is the moniker attribute name used to serialize this type of element or derived elements.
		/// </summary>
		public override string MonikerAttributeName { [DebuggerStepThrough] get { return string.Empty; } }

		/// <summary>
		/// This method is called when a model is loaded from disk, reading the body of a typed instance.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">The ModelElement instance to populate.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If reading the attributes has already failed, the children are not read. The reader
			// is still skipped past the element at the end.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Move to the first child.
					SerializationUtilities.SkipToFirstChild(reader);
					
// The target role player must be the first child element, because it is read before ReadElements
// gets a chance. Any other child element that comes before it is reported and skipped inside
// ReadTargetRolePlayer.
ReadTargetRolePlayer(serializationContext, element, reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skip advances the reader past the unexpected element. Without it the
							// loop would see the same element forever, since ReadElements reads
							// nothing here.
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// A self-closing element cannot contain the ErrorHandler role player, so the
					// link is reported as dangling rather than left half-built.
					TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "RecordHasErrorHandler");
				}
			}
			// This always runs, even after a failure, so the caller's reader ends up positioned
			// past this relationship element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Performs the Read of the Target role, if any, as specified in the dsl.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">The ModelElement instance to populate.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			
			ModelElement rolePlayer = null;
			
			// All the class at the root of the target role's domain class hierarchy act as the target role players
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(global::Caldetix.Studio.Tml.ErrorHandler.DomainClassId);
			Debug.Assert(serializer != null, "Cannot find serializer for ErrorHandler!");
			
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// The role player is created in the link's own partition.
				rolePlayer = serializer.TryCreateInstance(serializationContext, reader, element.Partition);
				
				if (rolePlayer != null)
				{
					// The role is assigned before the role player's body is read, so the link
					// already points at the new ErrorHandler while its properties and children
					// load.
					DomainRoleInfo.SetRolePlayer((element as ElementLink), global::Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId, rolePlayer);
					
					// The serializer is looked up by the created element's actual class, which may
					// derive from ErrorHandler. This lets the derived class read its own
					// properties.
					DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
					Debug.Assert(rolePlayerSerializer != null, string.Format("Cannot find serializer for {0}!", rolePlayer.GetDomainClass().Name));
					rolePlayerSerializer.Read(serializationContext, rolePlayer, reader);
					// Only one role player is accepted. Any later element children go back to the
					// loop in Read and are reported as unexpected.
					break;
				}
				else
				{
					TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			
			// This is reached when the loop stops without creating anything: on failure, at end of
			// file, or on a non-element node such as the closing tag.
			if (rolePlayer == null)
			{
				TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "RecordHasErrorHandler");
			}
		}

		/// <summary>
		/// Read property values as serialized from Xml attributes as specified in the dsl.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">The ModelElement instance to populate.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) { }
		
		/// <summary>
		/// Read child element values as described in the dsl.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">The ModelElement instance to populate.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) { }
		
		/// <summary>
		/// TryCreateInstance: Read child element values defined in the dsl.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		/// <param name="partition">Partition into which the newly created model element will be inserted.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		/// <summary>
		/// TryCreateDerivedInstance: Read child element values as described in the map file.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		/// <param name="partition">Partition into which the newly created model element will be inserted.</param>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType==XmlNodeType.Element)
			{
				// LocalName ignores any namespace prefix, so tags are matched without regard to
				// namespace.
				string xmlName = reader.LocalName;
				// The comparison is culture-sensitive and case-sensitive, matching the comparer of
				// the lookup table. When derivedTypesOnly is true, this class's own tag is never
				// accepted, so only a derived relationship can be created.
				if (!derivedTypesOnly && string.Compare(xmlName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once per serializer instance, on the first tag that is
					// not this class's own, and is reused afterwards.
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);
					DomainClassInfo derivedClassInfo = null;
					// An unknown tag leaves element null. The caller decides whether that is an
					// error.
					if (this.derivedClasses.TryGetValue(xmlName, out derivedClassInfo) && derivedClassInfo != null)
					{
						RecordHasErrorHandlerSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as RecordHasErrorHandlerSerializer;
						Debug.Assert(derivedSerializer != null, string.Format("Cannot find serializer for {0}!", derivedClassInfo.Name));
						// Only CreateInstance is called here. The derived serializer's Read is
						// left to the caller, which reads the element body at the current reader
						// position.
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		/// <summary>
		/// Create an instance of this relationship
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		/// <param name="partition">Partition into which the newly created model element will be inserted.</param>
		/// <remarks>This method should be called after extracting any key value required to
		/// create the new element from the reader, but before deserializing any
		/// child element, since child element may refer to this element's properties.</remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// No element should be created if the relationship between this class and the metaclass is not instantiable.
			// This method should not be called in this case, since a registered typed serializer should recognize the
			// metaclass' XmlTagName.
			
			Partition rolePlayersPartition = partition;
			// Both roles start as placeholders. Read sets only the ErrorHandler role, through
			// ReadTargetRolePlayer, so the Record role stays a placeholder as far as this class is
			// concerned.
			RoleAssignment[] roleAssignments = new RoleAssignment[] { 
				RoleAssignment.CreatePlaceholderRoleAssignment(RecordHasErrorHandler.RecordDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(RecordHasErrorHandler.ErrorHandlerDomainRoleId) 
			};
			
			return new RecordHasErrorHandler(rolePlayersPartition, roleAssignments);
		}
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			// This must use the same comparer as the string.Compare call in
			// InternalTryCreateInstance, or a tag could match in one place and not the other.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.RecordHasErrorHandler.DomainClassId);
			Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = classInfo.AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo info in derivedClassInfos)
				{
					Type domainClassType = info.ImplementationClass;
					// Abstract descendants are left out because they cannot be instantiated. The
					// moniker table below does not filter them.
					if (!domainClassType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							// Descendants whose serializer has no XML tag name cannot be
							// recognised on reading, so they are not registered.
							if (!string.IsNullOrEmpty(tagName))
							{
								// In a release build a duplicate tag name is not caught by the
								// assert. Dictionary.Add then throws ArgumentException.
								Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
								this.derivedClasses.Add(tagName, info);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// TryCreateMonikerInstance: Read child element values for monikers as defined in the dsl.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		/// <param name="sourceRolePlayer">The element to use as the resolution context for the retrieved Moniker, i.e. the domain model that contains this Moniker.</param>
		/// <param name="relDomainClassId">The domain class id of the relationship.</param>
		/// <param name="partition">Partition into which the newly created Moniker model element will be inserted.</param>
		/// <returns>Moniker</returns>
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
			Moniker moniker = null;
			
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType==XmlNodeType.Element)
			{
				string xmlName = reader.LocalName;
				// MonikerTagName is empty and an element's local name never is. So for elements
				// this comparison does not match, and only derived moniker tags are looked up.
				if (string.Compare(xmlName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClassMonikers != null);
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(xmlName, out derivedClassInfo) && derivedClassInfo != null)
					{
						RecordHasErrorHandlerSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as RecordHasErrorHandlerSerializer;
						Debug.Assert(derivedSerializer != null, string.Format("Cannot find serializer for {0}!", derivedClassInfo.Name));
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// CreateMonikerInstance: Create Moniker specific instance as described in the map file.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		/// <param name="sourceRolePlayer">The element to use as the resolution context for the retrieved Moniker, i.e. the domain model that contains this Moniker.</param>
		/// <param name="relDomainClassId">The domain class id of the relationship.</param>
		/// <param name="partition">Partition into which the newly created Moniker model element will be inserted.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// This relationship cannot be referenced by moniker. Any path reaching this method
			// throws instead of returning null.
			throw new System.NotSupportedException();
		}
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.RecordHasErrorHandler.DomainClassId);
			Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = classInfo.AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo info in derivedClassInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
					
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						// Descendants whose moniker tag name is null or empty are not registered,
						// so their monikers are never created through this table.
						if (!string.IsNullOrEmpty(tagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(tagName));
							this.derivedClassMonikers.Add(tagName, info);
						}
					}
				}
			}
		}
				/// <summary>
		/// WriteMoniker: Write Moniker for the current element
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">An instance of this model element.</param>
		/// <param name="writer">Xml writer to which the moniker will be serialized.</param>
		/// <param name="sourceRolePlayer">Source role player of the opposite of the containing relationship (not supported by generated code).</param>
		/// <param name="relSerializer">
		/// Serializer for the containing relationship. 
		/// Serializers should not use this parameter, the field "Relationship" or the method "GetRelationshipSerializer" of an instance of this class.
		/// They should always use instance of the relationship passed into actual Write or Read methods.
		/// </param>
		
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// The problem is reported through the serialization context rather than thrown, and
			// nothing is written to the writer.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "RecordHasErrorHandler");
		}
		#endregion

		#region DomainClassXmlSerializationBehavior overriden methods
		/// <summary>
		/// Write the instance of this element.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">An instance of this model element.</param>
		/// <param name="writer">Xml writer to which the element will be serialized.</param>
		/// <param name="rootElementSettings">Data about the root element if this is a root element being written, or null.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Writing this relationship through this serializer always throws
			// NotSupportedException.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Write properties as XmlAttributes as described in the map file.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">The ModelElement instance whose property values will be serialized.</param>
		/// <param name="writer">XmlWriter to output to.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer) { }
		
		/// <summary>
		/// Writes child element values as described in the dsl.
		/// </summary>
		/// <param name="serializationContext">A Serialization Context for this serialization operation.</param>
		/// <param name="element">The ModelElement instance whose property values will be serialized.</param>
		/// <param name="writer">XmlWriter to output to.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer) { }
		#endregion

		#region IMonikerSerializationBehavior overriden methods
		/// <summary>
		/// Calculate a qualified name for a Model Element.
		/// </summary>
		/// <param name="directory">Serializer directory to locate serializers.</param>
		/// <param name="element">Model Element</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			
			RecordHasErrorHandler relInstance = element as RecordHasErrorHandler;
			Debug.Assert(relInstance != null, "Expecting an instance of RecordHasErrorHandler!");
			// The qualified name is taken from the Record role player, not from the link itself.
			// It is an empty string while the Record role is unset.
			ModelElement rolePlayer = relInstance.Record;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				Debug.Assert(rolePlayerSerializer != null, string.Format("Cannot find serializer for {0}!", rolePlayer.GetDomainClass().Name));
				return rolePlayerSerializer.CalculateQualifiedName(directory, rolePlayer);
			}
			else
			{
				return string.Empty;							
			}
		}
		
		/// <summary>
		/// Get qualifier to be used while encoding/decoding a reference.
		/// </summary>
		/// <param name="directory">Serializer directory to locate serializers.</param>
		/// <param name="element">Model Element</param>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			
			RecordHasErrorHandler relInstance = element as RecordHasErrorHandler;
			Debug.Assert(relInstance != null, "Expecting an instance of RecordHasErrorHandler!");
			// The qualifier comes from the Record role player, the same way CalculateQualifiedName
			// does. It is empty when there is no Record.
			ModelElement rolePlayer = relInstance.Record;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				Debug.Assert(rolePlayerSerializer != null, string.Format("Cannot find serializer for {0}!", rolePlayer.GetDomainClass().Name));
				return rolePlayerSerializer.GetMonikerQualifier(directory, rolePlayer);
			}
			else
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// SerializesId
		/// </summary>
		public override bool SerializesId { get { return false; } }
		/// <summary>
		/// UsesFullForm
		/// </summary>
		public override bool UsesFullForm { get { return false; } }
		#endregion
	}
}
