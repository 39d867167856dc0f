/*
 * Loads and saves Transfer model elements as XML in a Microsoft.VisualStudio.Modeling store, and
 * reads and writes references to them. Loading runs TryCreateInstance, which picks the serializer
 * by tag name, and CreateInstance, which sets the element Id. Read then fills the attributes,
 * walks the child elements and rebuilds the optional errorHandler link. Saving mirrors this
 * through Write, WritePropertiesAsAttributes and WriteChildElements. Two dictionaries, built
 * lazily per serializer instance, send tags of descendant classes to their own serializers. Most
 * steps check serializationContext.Result.Failed and do nothing further once it is set.
 */
namespace Caldetix.Studio.Tml
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Extends StateSerializer; each attribute and element step calls the base step first, then
	/// adds the Transfer attributes and the single optional errorHandler child after it.
	/// </summary>
	public class TransferSerializer : StateSerializer
	{
		/// <summary>
		/// Maps an XML tag name to a non-abstract descendant domain class of Transfer. It stays
		/// null until the first TryCreateInstance call that meets a tag other than XmlTagName, and
		/// is then reused by this serializer instance for all later calls.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// Same kind of cache for moniker tag names, filled lazily by TryCreateMonikerInstance;
		/// unlike derivedClasses it can also hold abstract descendants.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		
		public TransferSerializer()
		{
		}
		
		/// <summary>
		/// Element name that Write emits and TryCreateInstance matches; a derived serializer's own
		/// tag is collected by ConstructDerivedClassesLookupTable.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return "transfer";
			}
		}
		
		/// <summary>
		/// Element name for references to a Transfer, emitted by WriteMoniker and matched by
		/// TryCreateMonikerInstance.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return "transferMoniker";
			}
		}
		
		/// <summary>
		/// Attribute inside a moniker element that carries the referenced element's Id Guid, the
		/// same text Write puts in the element's own Id attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough()]
			get
			{
				return "Id";
			}
		}
		
		/// <summary>
		/// Expects the reader on the transfer start element. Because of the final Skip, the reader
		/// always ends up past this element, whether reading succeeded, failed or the element was
		/// empty.
		/// </summary>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			Debug.Assert((serializationContext != null));
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			Debug.Assert((element != null));
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			Debug.Assert((reader != null));
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			// Attributes must be read while the reader is still on the start element; after
			// SkipToFirstChild, GetAttribute would look at a child instead.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if ((serializationContext.Result.Failed == false)) {
				if ((reader.IsEmptyElement == false)) {
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// On each pass ReadElements takes the children it recognises. If it stops on
					// an element it did not take, that element is reported as unexpected and
					// skipped, so every pass advances. The loop ends at the parent's end tag, at
					// EOF, or on failure.
					while (((serializationContext.Result.Failed == false) 
								&& ((reader.EOF == false) 
								&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
						this.ReadElements(serializationContext, element, reader);
						if (((serializationContext.Result.Failed == false) 
									&& ((reader.EOF == false) 
									&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Runs even after a failure, so the caller resumes after this transfer element.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// A missing attribute leaves its property untouched, so the property keeps the value the
		/// new Transfer started with. A present attribute is unescaped and converted by
		/// TryGetValue. If conversion fails, IgnoredPropertyValue records a message, the property
		/// is left as is, and reading goes on with the next attribute.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Base attributes are read first; if any of them sets Result.Failed, none of the five
			// attributes below is read.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			Transfer instanceOfTransfer = (element as Transfer);
			Debug.Assert((instanceOfTransfer != null), "Expecting an instance of Transfer");
			if ((serializationContext.Result.Failed == false)) {
				string destinationAttributeValue = reader.GetAttribute("destination");
				if ((destinationAttributeValue != null)) {
					string destinationPropertyValue;
					// The text is unescaped before it is stored, so Destination holds plain text;
					// on save, XmlWriter escapes it again when writing the attribute.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(destinationAttributeValue), out destinationPropertyValue)) {
						instanceOfTransfer.Destination = destinationPropertyValue;
					}
					else {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "destination", typeof(string), destinationAttributeValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string typeAttributeValue = reader.GetAttribute("type");
				if ((typeAttributeValue != null)) {
					TransferTypeEnum typePropertyValue;
					// Text that TryGetValue cannot turn into a TransferTypeEnum member goes to the
					// else branch, and Type keeps its value.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(typeAttributeValue), out typePropertyValue)) {
						instanceOfTransfer.Type = typePropertyValue;
					}
					else {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(TransferTypeEnum), typeAttributeValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string transferAudioAttributeValue = reader.GetAttribute("transferAudio");
				if ((transferAudioAttributeValue != null)) {
					string transferAudioPropertyValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(transferAudioAttributeValue), out transferAudioPropertyValue)) {
						instanceOfTransfer.TransferAudio = transferAudioPropertyValue;
					}
					else {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "transferAudio", typeof(string), transferAudioAttributeValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string dTMFTerminationAttributeValue = reader.GetAttribute("dTMFTermination");
				if ((dTMFTerminationAttributeValue != null)) {
					string dTMFTerminationPropertyValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(dTMFTerminationAttributeValue), out dTMFTerminationPropertyValue)) {
						instanceOfTransfer.DTMFTermination = dTMFTerminationPropertyValue;
					}
					else {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "dTMFTermination", typeof(string), dTMFTerminationAttributeValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string voiceTerminationAttributeValue = reader.GetAttribute("voiceTermination");
				if ((voiceTerminationAttributeValue != null)) {
					string voiceTerminationPropertyValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(voiceTerminationAttributeValue), out voiceTerminationPropertyValue)) {
						instanceOfTransfer.VoiceTermination = voiceTerminationPropertyValue;
					}
					else {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "voiceTermination", typeof(string), voiceTerminationAttributeValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Read calls this on each pass with the reader on a child element. Base elements are read
		/// first, and whatever element remains is offered to ReadChildElements.
		/// </summary>
		protected override void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			Transfer instanceOfTransfer = (element as Transfer);
			Debug.Assert((instanceOfTransfer != null), "Expecting an instance of Transfer!");
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				TransferSerializer.ReadChildElements(serializationContext, instanceOfTransfer, reader);
			}
		}
		
		/// <summary>
		/// Acts only on an element named errorHandler, compared using the current culture; any
		/// other tag is left in place for Read to report. For a non-empty errorHandler it steps
		/// inside and reads at most one link. An empty one is simply skipped, and no link is made.
		/// </summary>
		private static void ReadChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Transfer element, System.Xml.XmlReader reader)
		{
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				if ((System.String.Compare(reader.LocalName, "errorHandler", System.StringComparison.CurrentCulture) == 0)) {
					if ((reader.IsEmptyElement == false)) {
						Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
						TransferSerializer.ReadTransferHasErrorHandlerInstance(serializationContext, element, reader);
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
					else {
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// Accepts two forms inside the errorHandler wrapper: the ErrorHandler element itself, or a
		/// relationship element. The first child accepted by either form is read, and the method
		/// returns. Children that neither form accepts are skipped one at a time.
		/// </summary>
		private static void ReadTransferHasErrorHandlerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Transfer element, System.Xml.XmlReader reader)
		{
			// A Transfer already linked to an ErrorHandler keeps that link; the current child is
			// skipped instead of creating a second link.
			if ((Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<TransferHasErrorHandler>(element, TransferHasErrorHandler.TransferDomainRoleId).Count > 0)) {
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
			else {
				while ((serializationContext.Result.Failed == false) 
							&& ((reader.EOF == false) 
							&& (reader.NodeType == System.Xml.XmlNodeType.Element))) {
					// Short form: the ErrorHandler serializer tries to create an instance from the
					// current tag. A null result sends this child on to the relationship form
					// below.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(ErrorHandler.DomainClassId);
					Debug.Assert((serializer != null), "Cannot find serializer for ErrorHandler!");
					ErrorHandler childInstance = (serializer.TryCreateInstance(serializationContext, reader, element.Partition) as ErrorHandler);
					if ((childInstance != null)) {
						// Assigning the property creates the link before the child's content is
						// read. The content is then read by the serializer of the child's actual
						// domain class, which may be a subclass of ErrorHandler.
						element.ErrorHandler = childInstance;
						serializer = serializationContext.Directory.GetSerializer(childInstance.GetDomainClass().Id);
						Debug.Assert((serializer != null), ("Cannot find serializer for " 
										+ (childInstance.GetDomainClass().Name + "!")));
						serializer.Read(serializationContext, childInstance, reader);
						return;
					}
					System.Type expectedType = typeof(TransferHasErrorHandler);
					Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = (serializationContext.Directory.GetSerializer(TransferHasErrorHandler.DomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer);
					Debug.Assert((relSerializer != null), "Cannot find serializer for TransferHasErrorHandler!");
					// Long form: the element is read as a relationship instance. If the link is
					// exactly TransferHasErrorHandler, a message says the short form was expected,
					// but the link is still attached and read.
					TransferHasErrorHandler link = (relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as TransferHasErrorHandler);
					if ((link != null)) {
						if ((link).GetType() == expectedType) {
							TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(TransferHasErrorHandler));
						}
						// Binds the link's Transfer role to the element being read before the
						// link's own content is read.
						Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(link, TransferHasErrorHandler.TransferDomainRoleId, element);
						serializer = serializationContext.Directory.GetSerializer(link.GetDomainClass().Id);
						Debug.Assert((serializer != null), ("Cannot find serializer for " 
										+ (link.GetDomainClass().Name + "!")));
						serializer.Read(serializationContext, link, reader);
						return;
					}
					// Neither form accepted this child, so it is skipped and the next sibling is
					// tried; a non-element node ends the loop.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
		}
		
		/// <summary>
		/// Returns null when Result has failed, when the reader is not on an element, or when the
		/// tag matches neither XmlTagName nor a known descendant tag. It also returns null when
		/// creation fails. For example, a tag named transfer creates a Transfer here, while a tag
		/// registered by a derived serializer is created by that serializer. The reader is not
		/// moved; Read does that.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			Debug.Assert((serializationContext != null));
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			Debug.Assert((reader != null));
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			Debug.Assert((partition != null));
			if ((partition == null)) {
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.ModelElement instance = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				string currentTag = reader.LocalName;
				if ((System.String.Compare(currentTag, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)) {
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else {
					if ((this.derivedClasses == null)) {
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert((this.derivedClasses != null));
					Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if ((this.derivedClasses.TryGetValue(currentTag, out domainClass) && (domainClass != null))) {
						// The derived serializer must itself derive from TransferSerializer;
						// otherwise the cast yields null and the call below throws
						// NullReferenceException.
						TransferSerializer newSerializer = (serializationContext.Directory.GetSerializer(domainClass.Id) as TransferSerializer);
						Debug.Assert((newSerializer != null), ("Cannot find serializer for " 
										+ (domainClass.Name + "!")));
						instance = newSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}
		
		/// <summary>
		/// Creates the element with the Guid from the Id attribute as its element Id, so monikers
		/// that carry that Id text can match it. A missing or empty Id gets a fresh Guid plus a
		/// MissingId message, and loading goes on. A malformed Id is reported through
		/// InvalidPropertyValue and yields null, so no element is created.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idAttribute = reader.GetAttribute("Id");
			try {
				System.Guid guid;
				if (string.IsNullOrEmpty(idAttribute)) {
					// A fresh Guid keeps the element loadable, but no reference written elsewhere
					// can carry this new value.
					guid = System.Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else {
					// The Guid constructor accepts the usual text layouts, such as 32 hex digits
					// with hyphens, with or without braces. Other text throws FormatException,
					// which is caught below.
					guid = new System.Guid(idAttribute);
				}
				return new Transfer(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, guid));
			}
			catch (System.ArgumentNullException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttribute);
				return null;
			}
			catch (System.FormatException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttribute);
				return null;
			}
			catch (System.OverflowException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttribute);
				return null;
			}
		}
		
		/// <summary>
		/// Walks every descendant of the Transfer domain class and registers each non-abstract one
		/// that has a serializer with a non-empty XmlTagName. Classes without a serializer or tag
		/// are left out, so their tags make TryCreateInstance return null. If two descendants share
		/// a tag, Dictionary.Add throws ArgumentException in builds where Debug.Assert is compiled
		/// out.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert((this.derivedClasses == null));
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo rootDomainClass = domainDataDirectory.GetDomainClass(Transfer.DomainClassId);
			Debug.Assert((rootDomainClass != null), "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = rootDomainClass.AllDescendants;
			if ((derivedDomainClasses != null)) {
				System.Collections.Generic.IEnumerator<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainEnumerator = derivedDomainClasses.GetEnumerator();
				try {
					while (derivedDomainEnumerator.MoveNext()) {
						Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClass = derivedDomainEnumerator.Current;
						System.Type derivedType = derivedDomainClass.ImplementationClass;
						// Only concrete types are registered, because TryCreateInstance creates an
						// element for every tag it finds in this table.
						if ((derivedType.IsAbstract == false)) {
							Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
							if ((derivedSerializer != null)) {
								string derivedClassXmlTagName = derivedSerializer.XmlTagName;
								if ((string.IsNullOrEmpty(derivedClassXmlTagName) == false)) {
									Debug.Assert(this.derivedClasses.ContainsKey(derivedClassXmlTagName) == false);
									this.derivedClasses.Add(derivedClassXmlTagName, derivedDomainClass);
								}
							}
						}
					}
				}
				finally {
					if ((derivedDomainEnumerator != null)) {
						derivedDomainEnumerator.Dispose();
					}
				}
			}
		}
		
		/// <summary>
		/// Same dispatch as TryCreateInstance, but for reference elements. A transferMoniker tag is
		/// handled here, and a descendant's moniker tag by that descendant's serializer. Anything
		/// else, or a failed Result, gives null. relDomainClassId is passed through to
		/// CreateMonikerInstance unchanged.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			Debug.Assert((serializationContext != null));
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			Debug.Assert((reader != null));
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			Debug.Assert((sourceRolePlayer != null));
			if ((sourceRolePlayer == null)) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			Debug.Assert((partition != null));
			if ((partition == null)) {
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				string currentTag = reader.LocalName;
				if ((System.String.Compare(currentTag, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)) {
					monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					if ((this.derivedClassMonikers == null)) {
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert((this.derivedClassMonikers != null));
					Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if ((this.derivedClassMonikers.TryGetValue(currentTag, out domainClass) && (domainClass != null))) {
						TransferSerializer newSerializer = (serializationContext.Directory.GetSerializer(domainClass.Id) as TransferSerializer);
						Debug.Assert((newSerializer != null), ("Cannot find serializer for " 
										+ (domainClass.Name + "!")));
						monikerInstance = newSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}
		
		/// <summary>
		/// Turns the Id attribute into a Moniker keyed by the normalised Id text, the relationship
		/// id, Transfer's domain class id and the store. An empty or missing attribute gives
		/// MissingMoniker and null. Text that is not a Guid gives InvalidPropertyValue and null.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerAttribute = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if ((string.IsNullOrEmpty(monikerAttribute) == false)) {
				System.Guid monikerId;
				try {
					monikerId = new System.Guid(monikerAttribute);
					// Reformats the parsed Guid as lowercase hyphenated D text. An Id written with
					// braces or uppercase digits therefore yields the same key string as the D
					// form that CalculateQualifiedName produces.
					monikerAttribute = monikerId.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
					Microsoft.VisualStudio.Modeling.Moniker result = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerAttribute, relDomainClassId, Transfer.DomainClassId, partition.Store), partition.Store);
					// Records where the reference was read; line and column are set only when the
					// reader implements IXmlLineInfo.
					result.Location = serializationContext.Location;
					System.Xml.IXmlLineInfo xmlLineInfo = (reader as System.Xml.IXmlLineInfo);
					if ((xmlLineInfo != null)) {
						result.Line = xmlLineInfo.LineNumber;
						result.Column = xmlLineInfo.LinePosition;
					}
					return result;
				}
				catch (System.FormatException) {
					TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerAttribute);
					return null;
				}
				catch (System.OverflowException) {
					TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerAttribute);
					return null;
				}
			}
			else {
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
		}
		
		/// <summary>
		/// Like ConstructDerivedClassesLookupTable, but keyed by MonikerTagName and without the
		/// abstract check, so an abstract descendant with its own serializer and moniker tag is
		/// registered too.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert((this.derivedClassMonikers == null));
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo rootDomainClass = domainDataDirectory.GetDomainClass(Transfer.DomainClassId);
			Debug.Assert((rootDomainClass != null), "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = rootDomainClass.AllDescendants;
			if ((derivedDomainClasses != null)) {
				System.Collections.Generic.IEnumerator<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainEnumerator = derivedDomainClasses.GetEnumerator();
				try {
					while (derivedDomainEnumerator.MoveNext()) {
						Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClass = derivedDomainEnumerator.Current;
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if ((derivedSerializer != null)) {
							string derivedClassXmlTagName = derivedSerializer.MonikerTagName;
							if ((string.IsNullOrEmpty(derivedClassXmlTagName) == false)) {
								Debug.Assert(this.derivedClassMonikers.ContainsKey(derivedClassXmlTagName) == false);
								this.derivedClassMonikers.Add(derivedClassXmlTagName, derivedDomainClass);
							}
						}
					}
				}
				finally {
					if ((derivedDomainEnumerator != null)) {
						derivedDomainEnumerator.Dispose();
					}
				}
			}
		}
		
		/// <summary>
		/// Writes a transferMoniker element whose only attribute is the D-form Id from
		/// CalculateQualifiedName; CreateMonikerInstance parses that text back.
		/// </summary>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert((serializationContext != null));
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			Debug.Assert((element != null));
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			Debug.Assert((writer != null));
			if ((writer == null)) {
				throw new System.ArgumentNullException("writer");
			}
			Debug.Assert((sourceRolePlayer != null));
			if ((sourceRolePlayer == null)) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			Debug.Assert((relSerializer != null));
			if ((relSerializer == null)) {
				throw new System.ArgumentNullException("relSerializer");
			}
			string monikerAttributeValue = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert((string.IsNullOrEmpty(monikerAttributeValue) == false));
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, monikerAttributeValue);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Output order is: start tag, optional dslVersion, Id, base and Transfer attributes, then
		/// child elements. Attributes must come before any child, because XmlWriter cannot add
		/// attributes after content. The end tag is written even when Result has failed, so the
		/// enclosing document keeps balanced tags.
		/// </summary>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			Debug.Assert((serializationContext != null));
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			Debug.Assert((element != null));
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			Debug.Assert((writer != null));
			if ((writer == null)) {
				throw new System.ArgumentNullException("writer");
			}
			// A namespace is passed only when the settings carry a non-empty
			// SchemaTargetNamespace; otherwise the tag is written without an explicit namespace.
			if (((rootElementSettings == null) 
						|| string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))) {
				writer.WriteStartElement(this.XmlTagName);
			}
			else {
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			if (((rootElementSettings != null) 
						&& (rootElementSettings.Version != null))) {
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Written in the D form that CreateInstance parses back into the element Id.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if ((serializationContext.Result.Failed == false)) {
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Result.Failed is checked twice per attribute, once before reading the property and again
		/// before writing. Destination and transferAudio appear only when non-empty. The other
		/// three are compared against fixed texts and are left out on a match unless
		/// WriteOptionalPropertiesWithDefaultValue is set.
		/// </summary>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			Transfer instanceOfTransfer = (element as Transfer);
			Debug.Assert((instanceOfTransfer != null), "Expecting an instance of Transfer");
			if ((serializationContext.Result.Failed == false)) {
				string destinationPropertyValue = instanceOfTransfer.Destination;
				if ((serializationContext.Result.Failed == false)) {
					if ((string.IsNullOrEmpty(destinationPropertyValue) == false)) {
						writer.WriteAttributeString("destination", destinationPropertyValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				TransferTypeEnum typePropertyValue = instanceOfTransfer.Type;
				// GetString turns the enum into its XML text, and that text, not the enum value,
				// is what gets compared with Bridge.
				string typeValueXmlString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, typePropertyValue);
				if ((serializationContext.Result.Failed == false)) {
					// Example: a Transfer whose type text is Bridge writes no type attribute
					// unless the option is on; a Transfer with any other type always writes it.
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue 
								|| (System.String.CompareOrdinal(typeValueXmlString, "Bridge") != 0))) {
						writer.WriteAttributeString("type", typeValueXmlString);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string transferAudioPropertyValue = instanceOfTransfer.TransferAudio;
				if ((serializationContext.Result.Failed == false)) {
					if ((string.IsNullOrEmpty(transferAudioPropertyValue) == false)) {
						writer.WriteAttributeString("transferAudio", transferAudioPropertyValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string dTMFTerminationPropertyValue = instanceOfTransfer.DTMFTermination;
				if ((serializationContext.Result.Failed == false)) {
					// A null value is never written, even with the option on. The text ** is
					// written only when the option is on; any other text is always written.
					if (((dTMFTerminationPropertyValue != null) 
								&& (serializationContext.WriteOptionalPropertiesWithDefaultValue 
								|| (System.String.CompareOrdinal(dTMFTerminationPropertyValue, "**") != 0)))) {
						writer.WriteAttributeString("dTMFTermination", dTMFTerminationPropertyValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string voiceTerminationPropertyValue = instanceOfTransfer.VoiceTermination;
				if ((serializationContext.Result.Failed == false)) {
					// The compared text here is the empty string. With the option off an empty
					// value is dropped; with it on it is written as an empty attribute.
					if (((voiceTerminationPropertyValue != null) 
								&& (serializationContext.WriteOptionalPropertiesWithDefaultValue 
								|| (System.String.CompareOrdinal(voiceTerminationPropertyValue, System.String.Empty) != 0)))) {
						writer.WriteAttributeString("voiceTermination", voiceTerminationPropertyValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Base child elements are written first and the errorHandler child after them, the same
		/// order in which ReadElements reads them.
		/// </summary>
		protected override void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			Transfer instanceOfTransfer = (element as Transfer);
			Debug.Assert((instanceOfTransfer != null), "Expecting an instance of Transfer!");
			if ((serializationContext.Result.Failed == false)) {
				TransferSerializer.WriteChildElements(serializationContext, instanceOfTransfer, writer);
			}
		}
		
		/// <summary>
		/// Writes nothing when there is no link; otherwise the content goes inside an errorHandler
		/// wrapper. A link of exactly TransferHasErrorHandler is written as its ErrorHandler alone,
		/// the short form. A link of a derived relationship class is written whole by its own
		/// serializer, so it reads back through the relationship branch of
		/// ReadTransferHasErrorHandlerInstance.
		/// </summary>
		private static void WriteChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Transfer element, System.Xml.XmlWriter writer)
		{
			TransferHasErrorHandler errorHandlerEndToSource = TransferHasErrorHandler.GetLinkToErrorHandler(element);
			if (((serializationContext.Result.Failed == false) 
						&& (errorHandlerEndToSource != null))) {
				writer.WriteStartElement("errorHandler");
				System.Type domainClassType = typeof(TransferHasErrorHandler);
				if ((errorHandlerEndToSource.GetType() != domainClassType)) {
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(errorHandlerEndToSource.GetDomainClass().Id);
					Debug.Assert((serializer != null), ("Cannot find serializer for " 
									+ (errorHandlerEndToSource.GetDomainClass().Name + "!")));
					serializer.Write(serializationContext, errorHandlerEndToSource, writer);
				}
				else {
					Microsoft.VisualStudio.Modeling.ModelElement rolePlayer = errorHandlerEndToSource.ErrorHandler;
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
					Debug.Assert((serializer != null), ("Cannot find serializer for " 
									+ (rolePlayer.GetDomainClass().Name + "!")));
					serializer.Write(serializationContext, rolePlayer, writer);
				}
				writer.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Returns the element Id in D form: 32 lowercase hex digits in hyphenated 8-4-4-4-12
		/// groups. WriteMoniker uses this text as the reference.
		/// </summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			Debug.Assert((directory != null));
			if ((directory == null)) {
				throw new System.ArgumentNullException("directory");
			}
			Debug.Assert((element != null));
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			Transfer instanceOfTransfer = (element as Transfer);
			Debug.Assert((instanceOfTransfer != null), "Expecting an instance of Transfer!");
			return instanceOfTransfer.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Always empty, so a reference to a Transfer carries nothing but the Id text.
		/// </summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			Debug.Assert((directory != null));
			if ((directory == null)) {
				throw new System.ArgumentNullException("directory");
			}
			Debug.Assert((element != null));
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			return System.String.Empty;
		}
	}
}
