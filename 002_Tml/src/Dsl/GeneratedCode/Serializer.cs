namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Serializer for Record.
	/// </summary>
	public class RecordSerializer : PresentationSerializer
	{
		#region Fields

		/// <summary>
		/// Lookup table from XML tag names to derived domain classes.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table from moniker tag names to derived domain classes.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#endregion

		#region Constants

		/// <summary>
		/// Returns the name of the XML element the given instance is serialized to.
		/// </summary>
		public override string XmlTagName
		{
			// Renaming "record" would stop files already written from being read. Derived
			// serializers are looked up by their own tag names, so those must differ from this
			// one.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "record"; }
		}

		/// <summary>
		/// Returns the name of the XML element the moniker of the given instance is serialized to.
		/// </summary>
		public override string MonikerTagName
		{
			// Renaming "recordMoniker" has the same effect on monikers already written.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "recordMoniker"; }
		}

		/// <summary>
		/// Returns the name of the XML attribute the moniker of the given instance is serialized as.
		/// </summary>
		public override string MonikerAttributeName
		{
			// WriteMoniker and CreateMonikerInstance both use this name, so it must stay the same
			// for both.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion

		#region Methods

		#region Reading

		/// <summary>
		/// Reads the Xml for a specific ModelElement in the format as created by Write.
		/// </summary>
		/// <param name="serializationContext">Context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="element">Element whose properties are read. Has to be an instance of <see cref="Record"/>.</param>
		/// <param name="reader">XmlReader positioned at the beginning of an element of the name returned by <see cref="XmlTagName"/>.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			#region Argument checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			#endregion

			// Attributes are read first, while the reader is still on the start tag; GetAttribute
			// sees them only there.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed) // Don't proceed if error has already been reported
			{
				// Move to first child, if any to continue processing...
				if (!reader.IsEmptyElement)
				{
					// This step is skipped for an empty element, because there are no children to
					// step into.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// ... and read each XML child, providing the corresponding ModelElement
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						// ReadElements consumes only the children it recognises and leaves the
						// reader on the first one it does not. The check below catches that case;
						// without the skip there, the loop would stop at the same element forever.
						ReadElements(serializationContext, element, reader);
						
						// Check whether the current reader Element has been handled by any
						// derived serializers. If not, we need to manually skip this element.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							// An unrecognised child is reported, then skipped, so the rest of the
							// record can still be read.
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// This Skip always runs, even after a failure or for an empty element. It moves the
			// reader past the whole record element, so the caller's loop continues at the next
			// sibling rather than inside this one.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the ModelElement properties from XML attributes in the format as created by WritePropertiesAsAttributes. Overriding this method is the recommended way to reading custom XML attributes and value types.
		/// </summary>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="element">Element whose properties are read. Has to be an instance of <see cref="Record"/>.</param>
		/// <param name="reader">XmlReader positioned at an element to which the instance has been serialized.</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// The base reads its attributes first; a failure there stops every property below from
			// being read.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			Record instance = element as Record;
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of Record");
			if (!serializationContext.Result.Failed)
			{
				// A missing beep attribute leaves Beep unchanged. Unparsable text is reported and
				// also leaves it unchanged. The raw value is XML-unescaped before parsing.
				string valueAsString = reader.GetAttribute("beep");
				if (valueAsString != null)
				{
					bool value;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueAsString),
	out value))
					{
						instance.Beep = value;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "beep", typeof(bool), valueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// A short holds -32768 to 32767, so any maxSilence text outside that range, or not
				// a whole number, is not a valid short. It is reported as ignored, and MaxSilence
				// keeps its current value. A missing attribute is not reported at all.
				string valueAsString = reader.GetAttribute("maxSilence");
				if (valueAsString != null)
				{
					short value;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<short>(
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueAsString),
	out value))
					{
						instance.MaxSilence = value;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "maxSilence", typeof(short), valueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Same rule as maxSilence: invalid or missing text leaves MaxDuration as it was.
				string valueAsString = reader.GetAttribute("maxDuration");
				if (valueAsString != null)
				{
					short value;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<short>(
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueAsString),
	out value))
					{
						instance.MaxDuration = value;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "maxDuration", typeof(short), valueAsString);
					}
				}
			}
		}

		/// <summary>
		/// Reads all child elements of the given ModelElement described by the XmlReader.
		/// </summary>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="element">Element on which the child instances will be set. Has to be an instance of <see cref="Record"/>.</param>
		/// <param name="reader">XmlReader positioned at an element to which the instance has been serialized.</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			Record instance = element as Record;
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of Record!");
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
				ReadChildElements(serializationContext, instance, reader);
		}

		private static void ReadChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Record element, global::System.Xml.XmlReader reader)
		{
			if (!serializationContext.Result.Failed
				&& !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				// Only the local name is compared, so a namespace prefix on errorHandler does not
				// affect the match.
				if (0 == string.Compare(reader.LocalName, "errorHandler", global::System.StringComparison.CurrentCulture))
				{
					// Read role #RecordDomainRoleId (Record)
					if (reader.IsEmptyElement)
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
						ReadRecordHasErrorHandlerInstance(serializationContext, element, reader);
						// This consumes whatever is left of errorHandler after at most one child
						// has been read, and moves past its end.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// A record holds at most one error handler. If a link already exists, whether from an
		/// earlier errorHandler element or made before reading, this whole child is skipped and
		/// nothing is reported.
		/// </summary>
		private static void ReadRecordHasErrorHandlerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Record element, global::System.Xml.XmlReader reader)
		{
			// Skip the element if the relationship already exists
			if (global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<RecordHasErrorHandler>(element, RecordHasErrorHandler.RecordDomainRoleId).Count > 0)
			{
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				return;
			}
			
			// Read the relationship
			while (!serializationContext.Result.Failed
				&& !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				// Read target element #ErrorHandlerDomainRoleId (ErrorHandler)
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(ErrorHandler.DomainClassId);
				global::System.Diagnostics.Debug.Assert(targetSerializer != null, "Cannot find serializer for ErrorHandler!");
				ErrorHandler target;
				if ((target = targetSerializer.TryCreateInstance(
					serializationContext,
					reader,
					element.Partition) as ErrorHandler) != null)
				{
					// Set role #RecordDomainRoleId (Record)
					element.ErrorHandler = target;
		
					// Read the target subtree
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
					global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + target.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, target, reader);
					return;
				}

				// This element is not valid, check if this is the relationship serializer
				global::System.Type expectedType = typeof(RecordHasErrorHandler);
				// This serializer is looked up only after the short form fails. It must be a
				// DomainRelationshipXmlSerializer, or the cast gives null.
				global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(RecordHasErrorHandler.DomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
				global::System.Diagnostics.Debug.Assert(relSerializer != null, "Cannot find serializer for RecordHasErrorHandler!");
				RecordHasErrorHandler optionalElement;
				if ((optionalElement = relSerializer.TryCreateInstance(
					serializationContext,
					reader,
					element.Partition) as RecordHasErrorHandler) != null)
				{
					// Only the exact RecordHasErrorHandler type is reported as expecting the short
					// form. A derived relationship type is accepted silently in full form, which
					// mirrors the writer: it writes derived links in full form so their extra
					// attributes survive.
					if (optionalElement.GetType() == expectedType)
					{
						TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(RecordHasErrorHandler));
					}
					// The full form supplies only the link. The record end is attached here, and
					// the handler end is filled in while the link's subtree is read.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(optionalElement, RecordHasErrorHandler.RecordDomainRoleId, element);
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(optionalElement.GetDomainClass().Id);
					global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + optionalElement.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, optionalElement, reader);
					// Successfully deserialized the optional subtree
					return;
				}

				// If we're here, we failed to deserialize the relationship, skip this element
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}

		#endregion

		#region Creation

		/// <summary>
		/// Given an Xml element, create an instance of this serializer's domain class or in the case of inheritance a class derived
		/// from this serializer's domain class.
		/// </summary>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the identity mapping, Xml reader / writer and the directory for resolving ID references.</param>
		/// <param name="reader">XmlReader positioned at an element to which the instance has been serialized.</param>
		/// <param name="partition">Partition where the element will be created.</param>
		/// <returns>Instance of the current domain class or a class derived from it.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			#region Argument checks
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");
			#endregion

			// Stays null unless the reader is on an element whose tag is "record" or a derived
			// class's tag.
			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string currentTagName = reader.LocalName;
				// check the reader for xml type information
				if (0 == string.Compare(currentTagName, XmlTagName, global::System.StringComparison.CurrentCulture))
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The tag table is built on the first tag that is not "record". It then serves
					// every later call on this serializer instance, using the directory and
					// partition seen at that first call.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					global::System.Diagnostics.Debug.Assert(derivedClasses != null);
					// Search the lookup table for the corresponding DomainClassInfo
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = null;
					// An unknown tag leaves element null, and null is returned to the caller.
					if (derivedClasses.TryGetValue(currentTagName, out derivedInfo) && (derivedInfo != null))
					{
						// Create an instance using the serializer for the derived domain class
						RecordSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as RecordSerializer;
						global::System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedInfo.Name + "!");
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance of <see cref="Record"/> with the Id read from the XmlReader.
		/// </summary>
		/// <remarks>Implements <see cref="global::Microsoft.VisualStudio.Modeling.BaseDomainXmlSerializer.CreateInstance"/>.</remarks>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="reader">XmlReader positioned at an element to which the instance has been serialized.</param>
		/// <param name="partition">Partition where the element will be created.</param>
		/// <returns>The created Record instance, or null if the Id is invalid.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idAsString = reader.GetAttribute("Id");
			try
			{
				global::System.Guid id;
				// With no Id in the file, a fresh Guid is made and the gap is reported. No moniker
				// written elsewhere in the file can carry that new Id, so references cannot
				// resolve to this element.
				if (string.IsNullOrEmpty(idAsString))
				{
					// Create the identity if it is missing
					id = global::System.Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor rejects malformed text with FormatException. That is
					// caught below, reported against the Id attribute, and the method returns null
					// instead of an element.
					id = new global::System.Guid(idAsString);
				}

				return new Record(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.ArgumentNullException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAsString);
			}
			catch (global::System.FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAsString);
			}
			catch (global::System.OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAsString);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			global::System.Diagnostics.Debug.Assert(derivedClasses == null);
			// Tag lookups use the current culture's comparer, matching the string.Compare calls
			// that test the tag names.
			derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			global::Microsoft.VisualStudio.Modeling.DomainClassInfo thisClassInfo = domainDataDirectory.GetDomainClass(Record.DomainClassId);
			global::System.Diagnostics.Debug.Assert(thisClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			// return the list of all domain classes that directly or indirectly inherit
			// from the given domain class and which can be materialized
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derived = thisClassInfo.AllDescendants;
			if (derived != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo info in derived)
				{
					global::System.Type implementationClazz = info.ImplementationClass;
					// Abstract descendants are left out because no instance of them can be
					// created. Descendants without a serializer, or with an empty tag name, are
					// also left out.
					if (!implementationClazz.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(info.Id);
						if (derivedSerializer != null)
						{
							string derivedClazzName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedClazzName))
							{
								global::System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(derivedClazzName));
								// Two descendants serializing to the same tag make Dictionary.Add
								// throw ArgumentException. The assert reports the clash first in
								// debug builds.
								derivedClasses.Add(derivedClazzName, info);
							}
						}
					}
				}
			}
		}

		#endregion

		#region TryCreateMonikerInstance

		/// <summary>
		/// Given an Xml element, create a Moniker instance for this serializer's domain class.
		/// </summary>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the identity mapping, Xml reader / writer and the directory for resolving ID references.</param>
		/// <param name="reader">XmlReader positioned at an element to which the instance has been serialized.</param>
		/// <param name="sourceRolePlayer">Source role player of the model element relationship containing the moniker.</param>
		/// <param name="relDomainClassId">DomainClass for the embedding relationship containing the moniker.</param>
		/// <param name="partition">Partition where the element owning the moniker will be/is created.</param>
		/// <returns>A Moniker corresponding to this serializer's domain class or one of its descendant classes.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Argument checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");
			#endregion

			// Stays null unless the reader is on an element whose tag is "recordMoniker" or a
			// derived class's moniker tag.
			global::Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string currentTagName = reader.LocalName;
				// check the reader for xml type information
				if (0 == string.Compare(currentTagName, MonikerTagName, global::System.StringComparison.CurrentCulture))
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					global::System.Diagnostics.Debug.Assert(derivedClassMonikers != null);
					// Search the lookup table for the corresponding DomainClassInfo
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = null;
					// An unknown moniker tag returns null.
					if (derivedClassMonikers.TryGetValue(currentTagName, out derivedInfo) && (derivedInfo != null))
					{
						// Create an instance using the serializer for the derived domain class
						RecordSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as RecordSerializer;
						global::System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedInfo.Name + "!");
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Allocate a moniker given an XmlReader that is currently positioned at a moniker serialized in XML.
		/// The moniker can later be resolved via <see cref="M:Microsoft.VisualStudio.Modeling.IMonikerResolver.ResolveMoniker"/> on <see cref="P:Microsoft.VisualStudio.Modeling.SerializationContext.IdMap"/>.
		/// </summary>
		/// <remarks>Implements <see cref="global::Microsoft.VisualStudio.Modeling.BaseDomainXmlSerializer.CreateMonikerInstance"/>.</remarks>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="reader">XmlReader positioned at an element to which the instance has been serialized.</param>
		/// <param name="sourceRolePlayer">Source role player of the model element relationship containing the moniker.</param>
		/// <param name="relDomainClassId">DomainClass of relationship containing the moniker.</param>
		/// <param name="partition">Partition that will contain the model element owning the moniker.</param>
		/// <returns>Allocated <see cref="Record"/>.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A missing or empty Id attribute yields no moniker: it is reported and null is
			// returned.
			if (string.IsNullOrEmpty(idString))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				// The Id is parsed and then re-formatted in "D" form, which is 32 lowercase hex
				// digits grouped 8-4-4-4-12 (36 characters). A braced or uppercase spelling of the
				// same Guid therefore gives the same key text that CalculateQualifiedName writes.
				global::System.Guid id = new global::System.Guid(idString);
				idString = id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				// We generate our own moniker with the serialized Id and the curent DSL's domain model Id
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(idString, relDomainClassId, Record.DomainClassId, partition.Store), partition.Store);
				// This records where the moniker came from. Line and column are set only when the
				// reader implements IXmlLineInfo; otherwise they keep their defaults.
				moniker.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo xmlLineInfo = reader as global::System.Xml.IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}
				return moniker;
			}
			catch (global::System.FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), idString);
			}
			catch (global::System.OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), idString);
			}
			return null;
		}
		
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Unlike the creation table, this one keeps abstract descendants: a moniker only
			// refers to an existing element and never creates one.
			global::System.Diagnostics.Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo thisClassInfo = domainDataDirectory.GetDomainClass(Record.DomainClassId);
			global::System.Diagnostics.Debug.Assert(thisClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			// return the list of all domain classes that directly or indirectly inherit
			// from the given domain class
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derived = thisClassInfo.AllDescendants;
			if (derived != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo info in derived)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(info.Id);
					if (derivedSerializer != null)
					{
						string derivedClazzName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClazzName))
						{
							global::System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(derivedClazzName));
							// A duplicate moniker tag among descendants makes Add throw, as in the
							// creation table.
							derivedClassMonikers.Add(derivedClazzName, info);
						}
					}
				}
			}
		}

		#endregion

		#region Writing

		/// <summary>
		/// Writes the Xml for a specific ModelElement as a moniker pointing to it.
		/// </summary>
		/// <param name="serializationContext">Context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="element">Element whose properties are written.</param>
		/// <param name="writer">XmlWriter where the value is written.</param>
		/// <param name="sourceRolePlayer">Source role player of the model element relationship containing the moniker.</param>
		/// <param name="relSerializer">the DomainRelationshipXmlSerializer that is currently serializing the element.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			#region Argument checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new global::System.ArgumentNullException("writer");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new global::System.ArgumentNullException("relSerializer");
			#endregion

			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			global::System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(qualifiedName));
			// This writes the recordMoniker element with only the Id attribute.
			// CreateMonikerInstance reads the same attribute name back.
			writer.WriteStartElement(MonikerTagName);
			// We always serialize the Id of the ModelElement in monikers.
			writer.WriteAttributeString(MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the Xml for a specific ModelElement.
		/// </summary>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="element">Element whose properties are written.</param>
		/// <param name="writer">XmlWriter where the value is written.</param>
		/// <param name="rootElementSettings">The settings of the root element that can be used to initialize the Xml element of the corresponding root instance.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			#region Argument checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new global::System.ArgumentNullException("writer");
			#endregion

			// Write element with schema, but w/o prefix
			if (rootElementSettings == null || string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName);
			else
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Id and the property attributes must be written before any child element, because
			// XmlWriter accepts attributes only while the start tag is open.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The element is closed even when writing failed, so the writer's nesting stays
			// balanced for the caller.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write XML attributes for all properties from the ModelElement.  Overriding this method is the recommended way to deserialize custom XML attributes and value types.
		/// </summary>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="element">Element whose properties are written.</param>
		/// <param name="writer">XmlWriter which is positioned in a state where attributes can be written.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			// The base writes its own attributes first, and each property below is skipped once
			// the context reports a failure.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			Record instance = element as Record;
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of Record");
			if (!serializationContext.Result.Failed)
			{
				bool valueAsValueType = instance.Beep;
				string attrValueAsString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, valueAsValueType);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is left out when its text equals the default "true". Reading a
					// file without it leaves Beep unchanged. A value survives a round trip only
					// while Beep's initial value matches this string.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(attrValueAsString, "true") != 0/*default*/)
					{
						writer.WriteAttributeString("beep", attrValueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				short valueAsValueType = instance.MaxSilence;
				string attrValueAsString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<short>(serializationContext, valueAsValueType);
				if (!serializationContext.Result.Failed)
				{
					// The comparison is ordinal on the text form, so only the exact string "2"
					// counts as the default. Any other value, such as "3", is written out. A
					// missing maxSilence attribute reads back as whatever MaxSilence already
					// holds.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(attrValueAsString, "2") != 0/*default*/)
					{
						writer.WriteAttributeString("maxSilence", attrValueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				short valueAsValueType = instance.MaxDuration;
				string attrValueAsString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<short>(serializationContext, valueAsValueType);
				if (!serializationContext.Result.Failed)
				{
					// As above, with "300" as the default for maxDuration.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(attrValueAsString, "300") != 0/*default*/)
					{
						writer.WriteAttributeString("maxDuration", attrValueAsString);
					}
				}
			}
		}

		/// <summary>
		/// Write the child elements of the given ModelElement into XML.
		/// </summary>
		/// <param name="serializationContext">The context information that can be used during serialization. Includes the XML directory, the directory for resolving ID references and context specific information required for serialization.</param>
		/// <param name="element">Element whose child elements are serialized. Has to be an instance of <see cref="Record"/>.</param>
		/// <param name="writer">XmlWriter which is positioned at a state where elements can be written.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			Record instance = element as Record;
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of Record!");
			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, instance, writer);
		}

		private static void WriteChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Record element, global::System.Xml.XmlWriter writer)
		{
			// Serialize the optional subtree if the relationship was filled before Write() was called
			RecordHasErrorHandler relLink;
			// The errorHandler wrapper is written only when a link exists. A record without a
			// handler leaves no trace of it in the file.
			if (!serializationContext.Result.Failed && (relLink = RecordHasErrorHandler.GetLinkToErrorHandler(element)) != null)
			{
				writer.WriteStartElement("errorHandler");
				global::System.Type relLinkType = typeof(RecordHasErrorHandler);
				// If the relationship is derived, serialize the target instance using its own
				// serializer (in order to also serialize the extra relationship attributes)
				// Otherwise, call the relationship serializer in order to serialize the target
				// instance in its shorter format
				if (relLinkType != relLink.GetType())
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relLink.GetDomainClass().Id);
					global::System.Diagnostics.Debug.Assert(relSerializer != null, "Cannot find serializer for " + relLink.GetDomainClass().Name + "!");
					relSerializer.Write(serializationContext, relLink, writer);
				}
				else
				{
					// Get the target instance from the relationship and then get the serializer 
					// of the target class
					global::Microsoft.VisualStudio.Modeling.ModelElement target = relLink.ErrorHandler;
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
					global::System.Diagnostics.Debug.Assert(targetSerializer != null, "Cannot find serializer for " + target.GetDomainClass().Name + "!");
					targetSerializer.Write(serializationContext, target, writer);
				}
				writer.WriteEndElement();
			}
		}

		#endregion

		#region GetMonikerQualifier

		/// <summary>
		/// Calculate a string that uniquely identifies the instance in a stable manner within the current serialization context.
		/// </summary>
		/// <remarks>It is the result of this method that is set in the XmlAttribute named 'ref' by <see cref="M:Microsoft.VisualStudio.Modeling.DomainXmlSerializer.WriteMoniker"/>.</remarks>
		/// <param name="directory">The directory used for resolving references.</param>
		/// <param name="element">Element that needs an qualified name.</param>
		/// <returns>A qualified name.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Argument checks
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			#endregion

			// The qualified name is the Id alone in "D" form, for example 36 characters with
			// hyphens. Monikers parse it back with new Guid(...).
			Record instance = element as Record;
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of Record!");
			// Return the default qualified name
			return instance.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Returns the qualifier token used to identify element monikers.  The qualifier is applied as an extension to the <see cref="M:Microsoft.VisualStudio.Modeling.DomainXmlSerializer.CalculateQualifiedName"/>.  The result of this method is combined to form the value of the XML attribute named 'ref'.
		/// </summary>
		/// <param name="directory">The directory used to resolve references.</param>
		/// <param name="element">The element requiring the qualifier.</param>
		/// <returns>The qualifier</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Argument checks
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			#endregion

			// With an empty qualifier, a moniker's reference is only the qualified name.
			return global::System.String.Empty;
		}
		#endregion

		#endregion
	}
}
