using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml {
	/// <summary>FetchSerializer semantic serializer responsible for serializing and deserializing instances
	/// of class <see cref="Caldetix.Studio.Tml.Fetch">Fetch</see>.</summary>
	public class FetchSerializer : DataSerializer {
		#region Private members
		/// <summary>
		/// Both lookup tables are built on first use and then kept for the lifetime of this
		/// serializer instance; a null field means the table has not been built yet.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses; // key is derived class tag name and value is domain class info
		private Dictionary<string, DomainClassInfo> derivedClassMonikers; // key is derived moniker tag name and value is domain class info
		#endregion

		#region Constructor
		/// <summary>Standard FetchSerializer constructor.</summary>
		public FetchSerializer() : base() {
		}
		#endregion
		#region XmlTagName property
		/// <summary>Returns the name of the XML tag that is associated with this instance.</summary>
		/// <value>
		///	<para>string. The name of the XML tag that is associated with instances of the class <see cref="T:Fetch">Fetch</see>.</para>
		/// </value>
		public override string XmlTagName {
			[DebuggerStepThrough()]
			get {
				return "fetch";
			}
		}
		#endregion
		#region MonikerTagName property
		/// <summary>Returns the name of the XML tag that is associated with monikers.</summary>
		/// <value>
		///	<para>string. The name of the XML tag that is associated with monikers.</para>
		/// </value>
		public override string MonikerTagName {
			[DebuggerStepThrough()]
			get {
				return "fetchMoniker";
			}
		}
		#endregion
		#region MonikerAttributeName property
		/// <summary>Returns the name of the attribute associated with the moniker pointing to instances of <see cref="T:Fetch">Fetch</see>.</summary>
		/// <value>
		///	<para>string. The name of the attribute associated with the moniker pointing to this type of instance.</para>
		/// </value>
		public override string MonikerAttributeName {
			[DebuggerStepThrough()]
			get {
				return "Id";
			}
		}
		#endregion
		#region Read method
		/// <summary>Customize this method if you need special deserialization processing. The default behavior is to read the elements and attributes
		/// associated with the current node and apply the information to the model element. Typically, the <paramref name="reader">reader</paramref> parameter
		/// is already positioned at the element being read, however when using short-form relationships <paramref name="reader">reader</paramref> may position
		/// at an element other than the one associated with <paramref name="element">element</paramref>. To make sure that a valid element for this serializer
		/// is being read, assert that XMLReader.LocalName be equal to the value in <see cref="P:XmlTagName">XmlTagName</see>.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="element">The model element associated with the current XML element.</param>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader">XmlReader</see> instance performing the read operation. On entry, the reader has been
		/// positioned to a node of <see cref="P:System.Xml.XmlNodeType.Element">Element</see> type.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if(reader == null) throw new ArgumentNullException("reader");
			// Read property values serialized as XML attributes.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Child elements are read only when the attributes were read without a failure.
			if(!serializationContext.Result.Failed) {
				// An empty element has no children to visit. The final Skip still moves the reader
				// past it.
				if(!reader.IsEmptyElement) {
					// Go to the first child node under this element.
					SerializationUtilities.SkipToFirstChild(reader);
					// Navigate subelements as long as no error occurred and we are on a valid
					// XML element node.
					while(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element)) {
						// ReadElements consumes only the child elements it knows about. If the
						// reader is still on an element afterwards, that element was not
						// recognized.
						ReadElements(serializationContext, element, reader);
						// Element not expected for this element.  Log error.
						if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element)) {
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the unexpected element keeps the loop moving; without it
							// the loop would keep visiting the same node.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// This always runs, even after a failure, so that the caller resumes after this
			// element's end tag.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		#region ReadPropertiesFromAttributes method
		/// <summary>This method is used to read the values of the properties associated with the current XML node and allows you to perform special
		/// processing on the property values before assigning them to the model element. The default behavior is to load the values of properties associated with XML attributes.
		/// To override this behavior continue to process elements and customize how you deserialize endpoints.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="element">The model element associated with the current XML element.</param>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader">XmlReader</see> instance performing the read operation. On entry, the reader has been
		/// positioned to a node of <see cref="P:System.Xml.XmlNodeType.Element">Element</see> type.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			Fetch instance = element as Fetch;
			Debug.Assert(instance != null, "Expecting an instance of Fetch");
			// Parse property method on Fetch.Get the stringified value from the XmlReader.
			string rawMethod;
			FetchMethodEnum methodAttribute;
			// An absent attribute leaves the property at its current value. A value that cannot be
			// parsed logs IgnoredPropertyValue and also leaves the property unchanged. Once the
			// result has failed, the remaining attributes are not read.
			if(!serializationContext.Result.Failed && ((rawMethod = reader.GetAttribute("method")) != null)) {
				if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(rawMethod), out
					methodAttribute)) {
					instance.Method = methodAttribute;
				} else {
					TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext,
						reader, "method", typeof(FetchMethodEnum), rawMethod);
				}
			}
			// Parse property uRL on Fetch.Get the stringified value from the XmlReader.
			string rawURL;
			string uRLAttribute;
			if(!serializationContext.Result.Failed && ((rawURL = reader.GetAttribute("uRL")) != null)) {
				if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(rawURL), out
					uRLAttribute)) {
					instance.URL = uRLAttribute;
				} else {
					TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext,
						reader, "uRL", typeof(string), rawURL);
				}
			}
			// Parse property encodingType on Fetch.Get the stringified value from the XmlReader.
			string rawEncodingType;
			FetchEncodingTypeEnum encodingTypeAttribute;
			if(!serializationContext.Result.Failed && ((rawEncodingType = reader.GetAttribute("encodingType")) != null)) {
				if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(rawEncodingType),
					out encodingTypeAttribute)) {
					instance.EncodingType = encodingTypeAttribute;
				} else {
					TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext,
						reader, "encodingType", typeof(FetchEncodingTypeEnum), rawEncodingType);
				}
			}
			// Parse property nameList on Fetch.Get the stringified value from the XmlReader.
			string rawNameList;
			string nameListAttribute;
			if(!serializationContext.Result.Failed && ((rawNameList = reader.GetAttribute("nameList")) != null)) {
				if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(rawNameList), out
					nameListAttribute)) {
					instance.NameList = nameListAttribute;
				} else {
					TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext,
						reader, "nameList", typeof(string), rawNameList);
				}
			}
			// Parse property FetchAudio on Fetch.Get the stringified value from the XmlReader.
			string rawFetchAudio;
			string fetchAudioAttribute;
			if(!serializationContext.Result.Failed && ((rawFetchAudio = reader.GetAttribute("fetchAudio")) !=
				null)) {
				if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(rawFetchAudio),
					out fetchAudioAttribute)) {
					instance.FetchAudio = fetchAudioAttribute;
				} else {
					TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext,
						reader, "fetchAudio", typeof(string), rawFetchAudio);
				}
			}
			// Parse property gobackPassThru on Fetch.Get the stringified value from the XmlReader.
			string rawGobackPassThru;
			bool gobackPassThruAttribute;
			if(!serializationContext.Result.Failed && ((rawGobackPassThru = reader.GetAttribute("gobackPassThru")) !=
				null)) {
				if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(rawGobackPassThru),
					out gobackPassThruAttribute)) {
					instance.GobackPassThru = gobackPassThruAttribute;
				} else {
					TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext,
						reader, "gobackPassThru", typeof(bool), rawGobackPassThru);
				}
			}
		}
		#endregion
		
		#region ReadElements method
		/// <summary>Customize this method to change the way XML elements are deserialized into model elements. The default behavior is to create child model elements
		/// from any child XML element, or if relationship with no properties, walk down to its target. If you need special processing for known XML nodes
		/// override this method and compare the XMLReader.LocalName to the tagName expected.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="element">The model element associated with the current XML element.</param>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader">XmlReader</see> instance performing the read operation. On entry, the reader has been
		/// positioned to a node of <see cref="P:System.Xml.XmlNodeType.Element">Element</see> type.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			base.ReadElements(serializationContext, element, reader);
			Fetch instance = element as Fetch;
			Debug.Assert(instance != null, "Expecting an instance of Fetch!");
			// The base reads first. The errorHandler child is handled only if the reader is still
			// on an element after that.
			if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
				ReadChildElements(serializationContext, instance, reader);
		}
		private static void ReadChildElements(SerializationContext serializationContext, Fetch element, XmlReader reader) {
			if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element)) {
				// Only "errorHandler" is handled here. Any other tag is left for Read to report as
				// unexpected and skip.
				if((String.Compare(reader.LocalName, "errorHandler", StringComparison.CurrentCulture) == 0)) {
					// An empty errorHandler element creates no link.
					if(reader.IsEmptyElement) {
						// ignore an empty element directly contained in a collection of element references
						SerializationUtilities.Skip(reader); // Skip empty element
					} else {
						SerializationUtilities.SkipToFirstChild(reader);
						// The reader is now on the first child inside errorHandler, which is the
						// ErrorHandler or link element written by WriteChildElements.
						ReadFetchHasErrorHandlerInstance(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		private static void ReadFetchHasErrorHandlerInstance(SerializationContext serializationContext, Fetch element, XmlReader reader) {
			// At most one FetchHasErrorHandler link is kept per Fetch, so a second errorHandler
			// element never replaces or duplicates the first.
			if(DomainRoleInfo.GetElementLinks<FetchHasErrorHandler>(element, FetchHasErrorHandler.FetchDomainRoleId).Count > 0) {
				// previously read relationship due to missing id, ignore the rest to avoid duplicates
				SerializationUtilities.Skip(reader);
				return;
			}
			// Only the first child that yields an element or a link is read, and the method then
			// returns; children that yield neither are skipped one by one until a usable one
			// appears or the children run out.
			while(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element)) {
				// ErrorHandler
				DomainClassXmlSerializer serializerErrorHandler = serializationContext.Directory.GetSerializer(ErrorHandler.DomainClassId);
				Debug.Assert(serializerErrorHandler != null, "Cannot find serializer for ErrorHandler!");
				// Short form is tried first: the child is the ErrorHandler itself and the link is
				// created by assigning element.ErrorHandler. A null result means the tag did not
				// name an ErrorHandler class, and the full link form is tried next.
				ErrorHandler childErrorHandler = serializerErrorHandler.TryCreateInstance(serializationContext, reader, element.Partition) as ErrorHandler;
				if(childErrorHandler != null) {
					element.ErrorHandler = childErrorHandler;
					// The serializer is looked up again by the created instance's own class
					// because TryCreateInstance may have returned a class derived from
					// ErrorHandler, whose serializer must read its own attributes and children.
					DomainClassXmlSerializer derivedClassSerializerErrorHandler = serializationContext.Directory.GetSerializer(childErrorHandler.GetDomainClass().Id);
					Debug.Assert(derivedClassSerializerErrorHandler != null, "Cannot find serializer for " + childErrorHandler.GetDomainClass().Name + "!");
					derivedClassSerializerErrorHandler.Read(serializationContext, childErrorHandler, reader);
					return;
				}
				Type linkType = typeof(FetchHasErrorHandler);
				DomainRelationshipXmlSerializer relSerializerFetchHasErrorHandler = serializationContext.Directory.GetSerializer(FetchHasErrorHandler.DomainClassId) as DomainRelationshipXmlSerializer;
				Debug.Assert(relSerializerFetchHasErrorHandler != null, "Cannot find serializer for FetchHasErrorHandler!");
				FetchHasErrorHandler linkFetchHasErrorHandler = relSerializerFetchHasErrorHandler.TryCreateInstance(serializationContext, reader, element.Partition) as FetchHasErrorHandler;
				if(linkFetchHasErrorHandler != null) {
					// A link of exactly FetchHasErrorHandler is written in short form by
					// WriteChildElements, so finding it in full form logs a message. Derived link
					// types are still read in full form.
					if((linkFetchHasErrorHandler.GetType() == linkType)) {
						TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(FetchHasErrorHandler));
					}
					// The Fetch end of the link is set before Read runs so the link is attached to
					// this element while its own content is read.
					DomainRoleInfo.SetRolePlayer(linkFetchHasErrorHandler, FetchHasErrorHandler.FetchDomainRoleId, element);
					DomainClassXmlSerializer derivedSerializerFetchHasErrorHandler = serializationContext.Directory.GetSerializer(linkFetchHasErrorHandler.GetDomainClass().Id);
					Debug.Assert(derivedSerializerFetchHasErrorHandler != null, "Cannot find serializer for " + linkFetchHasErrorHandler.GetDomainClass().Name + "!");
					derivedSerializerFetchHasErrorHandler.Read(serializationContext, linkFetchHasErrorHandler, reader);
					return;
				}
				// Element not expected for this element.
				SerializationUtilities.Skip(reader);
			}
		}
		#endregion

		#region CreateInstance
		/// <summary>Override this method to defer instance creation to a derived class. This method uses the serialized moniker associated with a model element to find its serializer.
		/// Based on the serializer that is returned, it delegates the creation of the instance to the specific serializer. Otherwise, returns null.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="reader">The XmlReader instance performing the read operation. On entry the reader has been positioned to a node of type Element.</param>
		/// <param name="partition">The partition which the newly created ModelElement instance should be primarily placed in.</param>
		/// <returns>ModelElement instance of type <see cref="T:Caldetix.Studio.Tml.Fetch">Fetch</see> that was created. Otherwise, null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if(reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if(partition == null) throw new ArgumentNullException("partition");
	
			ModelElement element = null;
			if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element)) {
				string tagName = reader.LocalName;
				// An exact tag match creates a Fetch. Any other tag is looked up among the tags of
				// derived classes, and an unknown tag returns null so the caller can treat the
				// element as something other than a Fetch.
				if(String.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0) {
					element = CreateInstance(serializationContext, reader, partition);
				} else { // derived
					if(derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo domainClass = null;
					if(derivedClasses.TryGetValue(tagName, out domainClass) && domainClass != null) {
						FetchSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FetchSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + domainClass.Name + "!");
						// CreateInstance is called instead of TryCreateInstance because the tag
						// has already been matched to this derived class.
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		/// <summary>Override this method to create your own instance of a ModelElement. The default behavior is to create a new instance of the ModelElement and resolve the value of the Id property for the created
		/// ModelElement if an Id attribute is supplied.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="reader">The XmlReader instance performing the read operation. On entry the reader has been positioned to a node of type Element.</param>
		/// <param name="partition">The partition which the newly created ModelElement instance should be primarily placed in.</param>
		/// <returns>ModelElement instance of type <see cref="T:Caldetix.Studio.Tml.Fetch">Fetch</see> that was created. Otherwise, null.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			string guidAttribute = reader.GetAttribute("Id");
			Guid newId;
			ModelElement element;
			try {
				// A missing or empty Id gets a fresh Guid and a MissingId message, so a file
				// without Ids gives its elements different Ids on every load.
				if(string.IsNullOrEmpty(
					guidAttribute)) {
					newId = Guid.NewGuid();
					// The Id attribute was optional in earlier schema. We will create a new Id by default and log that it wasn't there.
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newId);
				}
				else {
					// A malformed Id makes the Guid constructor throw. Each handled exception
					// below logs InvalidPropertyValue and returns null, so no element is created
					// for this XML element.
					newId = new Guid(
						guidAttribute);
				}
				element = new Fetch(partition, new PropertyAssignment(
						ElementFactory.IdPropertyAssignment, newId));
			}
			catch(ArgumentNullException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, "Id", typeof(Guid), guidAttribute);
				element = null;
			}
			catch(FormatException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader,
					"Id", typeof(Guid), guidAttribute);
				element = null;
			}
			catch(OverflowException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader,
					"Id", typeof(Guid), guidAttribute);
				element = null;
			}
			return element;
		}
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			Debug.Assert(derivedClasses == null);
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(Fetch.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if(allDescendants != null) {
				foreach(DomainClassInfo derivedClass in allDescendants) {
					Type implementationClass = derivedClass.ImplementationClass;
					// Abstract descendants are left out because no instance of them can be created
					// from a tag.
					if(!implementationClass.IsAbstract) {
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if(derivedSerializer != null) {
							string tagName = derivedSerializer.XmlTagName;
							if(!string.IsNullOrEmpty(tagName)) {
								// Tag names must be unique among the descendants. A duplicate
								// trips the assert in debug builds, and in any build
								// Dictionary.Add throws ArgumentException on it.
								Debug.Assert(!derivedClasses.ContainsKey(tagName));
								derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Moniker Methods

		/// <summary>Override this method to defer moniker instance creation to a derived class. This method uses the serialized moniker associated with a model element to find its serializer.
		/// Based on the serializer that is returned, it delegates the creation of the moniker to the specific serializer. Otherwise, returns null.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="reader">The XmlReader performing the read operation. On entry the reader has been positioned to a node of type Element.</param>
		/// <param name="sourceRolePlayer">The source/containing ModelElement of the short form reference to its target.</param>
		/// <param name="relDomainClassId">The Guid of the DomainRelationship as defined by its class. If V-Partitions are enabled, it returns the base V-Partition Guid.</param>
		/// <param name="partition">The partition which the newly pointed to ModelElement and moniker should be placed in, in the case where the desired element hasn't kept its old partition, this would be the best known partition to search first.</param>
		/// <returns>Moniker instance of type <see cref="T:Caldetix.Studio.Tml.Fetch">Fetch</see> that was created. Otherwise, null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if(reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if(partition == null) throw new ArgumentNullException("partition");
	
			Moniker moniker = null;
			if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element)) {
				string tagName = reader.LocalName;
				if(String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0) {
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				} else { // derived
					if(derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo domainClass = null;
					if(derivedClassMonikers.TryGetValue(tagName, out domainClass) && domainClass != null) {
						FetchSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FetchSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + domainClass.Name + "!");
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>Creates a moniker pointing to an instance of <see cref="T:Caldetix.Studio.Tml.Fetch">Fetch</see>.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="reader">An <see cref="T:System.Xml.XmlReader">XmlReader</see> positioned over a moniker attribute of type string, the moniker attribute name is stored in the <see cref="P:FetchSerializer.MonikerAttributeName">MonikerAttributeName</see> member.</param>
		/// <param name="sourceRolePlayer">The source/containing ModelElement of the short form reference to its target.</param>
		/// <param name="relDomainClassId">The Guid of the DomainRelationship as defined by its class. If V-Partitions are enabled, it returns the base V-Partition Guid.</param>
		/// <param name="partition">The partition which the newly pointed to ModelElement and moniker should be placed in, in the case where the desired element hasn't kept its old partition, this would be the best known partition to search first.</param>
		/// <returns>A Moniker pointing to an instance of <see cref="T:Caldetix.Studio.Tml.Fetch">Fetch</see>.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			// The moniker is read from the attribute named by MonikerAttributeName ("Id"), the
			// same attribute WriteMoniker writes.
			string valueStr = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A missing or empty moniker logs MissingMoniker and returns null. This is why only
			// FormatException and OverflowException are handled below.
			if(string.IsNullOrEmpty(valueStr)) {
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try {
				Guid monikerGuid = new Guid(valueStr);
				// The Id is rewritten in "D" form so that it matches CalculateQualifiedName no
				// matter how it was spelled in the file; for example,
				// "{AAAAAAAA-0000-0000-0000-000000000001}" becomes
				// "aaaaaaaa-0000-0000-0000-000000000001".
				valueStr = monikerGuid.ToString("D", CultureInfo.CurrentCulture);
				// If we've gotten this far, we know that we can create a moniker
				// but we can't resolve it to an element in the store manager store.
				// However, a MonikerResolverBehavior may find the corresponding element.
				Moniker moniker = new Moniker(new MonikerKey(valueStr, relDomainClassId, Fetch.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// Line and column are recorded only when the reader supplies line information.
				// They are used to place messages about monikers that cannot be resolved.
				IXmlLineInfo info = reader as IXmlLineInfo;
				if(info != null) {
					moniker.Line = info.LineNumber;
					moniker.Column = info.LinePosition;
				}
				return moniker;
			}
			catch(FormatException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader,
					MonikerAttributeName, typeof(Guid), valueStr);
				return null;
			}
			catch(OverflowException) {
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader,
					MonikerAttributeName, typeof(Guid), valueStr);
				return null;
			}
		}
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(Fetch.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if(allDescendants != null) {
				// Unlike the element table, this table keeps abstract classes as well, because a
				// moniker refers to an existing element rather than creating one.
				foreach(DomainClassInfo derivedClass in allDescendants) {
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if(derivedSerializer != null) {
						string tagName = derivedSerializer.MonikerTagName;
						if(!string.IsNullOrEmpty(tagName)) {
							Debug.Assert(!derivedClassMonikers.ContainsKey(tagName));
							derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		/// <summary>Override this method to customize moniker writing.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="element">ModelElement instance being written as a moniker.</param>
		/// <param name="writer">The XmlWriter instance performing the write operation.</param>
		/// <param name="sourceRolePlayer">The source/containing ModelElement of the short form reference to its target.</param>
		/// <param name="relSerializer">The DomainRelationshipXmlSerializer of the relationship for this short form element.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if(writer == null) throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if(relSerializer == null) throw new ArgumentNullException("relSerializer");

			// The moniker text is the element's Id from CalculateQualifiedName, written as a
			// fetchMoniker element with an Id attribute.
			string qualifiedNameStr = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedNameStr));
			// Model Element Tag.
			writer.WriteStartElement(MonikerTagName);
			// Adding new attribute.
			writer.WriteAttributeString(MonikerAttributeName, qualifiedNameStr);
			// End Model Element Tag.
			writer.WriteEndElement();
		}
		#endregion
		#region Write method
		/// <summary>This method is called to serialize the model element hierarchy. Override this method to provide a custom serialization algorithm. The default
		/// behavior is to write the properties, roll down, and serialize any nested elements.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="element">ModelElement instance currently being written.</param>
		/// <param name="writer">The XmlWriter instance performing the write operation.</param>
		/// <param name="rootElementSettings">Context dependent settings for top level elements.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) {
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if(writer == null) throw new ArgumentNullException("writer");
			
			// The namespace is written only when root settings supply one. Nested Fetch elements
			// are written without it.
			if((rootElementSettings != null) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
			if((rootElementSettings != null) && (rootElementSettings.Version != null))
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id is always written, so CreateInstance can restore the same Id and monikers
			// written by WriteMoniker can resolve to this element.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			// Property Attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if(!serializationContext.Result.Failed) {
				// Write Child Elements.
				WriteElements(serializationContext, element, writer);
			}
			// End the outermost element.
			writer.WriteEndElement();
		}
		#endregion

		#region WritePropertiesAsAttributes method
		/// <summary>This method is used to serialize the values of properties of a model element. Override this method to perform special processing on
		/// values only just before writing them as XML attributes. The default behavior is to serialize the values of properties associated with XML attributes.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="element">ModelElement instance currently being written.</param>
		/// <param name="writer">
		///	<para>XmlWriter instance performing the write operation. Logs messages to source element.</para>
		///	<para>On entry an element header has been written but FON element marker. On exit the caller writes
		/// the markers. Do not write attributes to tag.</para>
		/// </param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) {
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			Fetch instance = element as Fetch;
			Debug.Assert(instance != null, "Expecting an instance of Fetch");
			// Property method on Fetch
			FetchMethodEnum methodPropertyValue;
			string methodPropertyValueString;
			if(!serializationContext.Result.Failed) {
				methodPropertyValue = instance.Method;
				// Convert the property value to a string.
				methodPropertyValueString = SerializationUtilities.GetString(serializationContext, methodPropertyValue);
				if(!serializationContext.Result.Failed) {
					// Write property value only if it is not it's default value.
					if(serializationContext.WriteOptionalPropertiesWithDefaultValue || "get" != methodPropertyValueString) {
						writer.WriteAttributeString("method", methodPropertyValueString);
					}
				}
			}
			// Property uRL on Fetch
			string uRLPropertyValue;
			if(!serializationContext.Result.Failed) {
				uRLPropertyValue = instance.URL;
				if(!serializationContext.Result.Failed) {
					// Write property value only if it is not it's default value.
					if(!string.IsNullOrEmpty(uRLPropertyValue))
						writer.WriteAttributeString("uRL", uRLPropertyValue);
				}
			}
			// Property encodingType on Fetch
			FetchEncodingTypeEnum encodingTypePropertyValue;
			string encodingTypePropertyValueString;
			if(!serializationContext.Result.Failed) {
				encodingTypePropertyValue = instance.EncodingType;
				// Convert the property value to a string.
				encodingTypePropertyValueString = SerializationUtilities.GetString(serializationContext,
					encodingTypePropertyValue);
				if(!serializationContext.Result.Failed) {
					// Write property value only if it is not it's default value.
					if(serializationContext.WriteOptionalPropertiesWithDefaultValue || "urlencoded" != encodingTypePropertyValueString) {
						writer.WriteAttributeString("encodingType", encodingTypePropertyValueString);
					}
				}
			}
			// Property nameList on Fetch
			string nameListPropertyValue;
			if(!serializationContext.Result.Failed) {
				nameListPropertyValue = instance.NameList;
				if(!serializationContext.Result.Failed) {
					// Write property value only if it is not it's default value.
					if(!string.IsNullOrEmpty(nameListPropertyValue))
						writer.WriteAttributeString("nameList", nameListPropertyValue);
				}
			}
			// Property FetchAudio on Fetch
			string fetchAudioPropertyValue;
			if(!serializationContext.Result.Failed) {
				fetchAudioPropertyValue = instance.FetchAudio;
				if(!serializationContext.Result.Failed) {
					// Write property value only if it is not it's default value.
					if(!string.IsNullOrEmpty(fetchAudioPropertyValue))
						writer.WriteAttributeString("fetchAudio", fetchAudioPropertyValue);
				}
			}
			// Property gobackPassThru on Fetch
			bool gobackPassThruPropertyValue;
			string gobackPassThruPropertyValueString;
			if(!serializationContext.Result.Failed) {
				gobackPassThruPropertyValue = instance.GobackPassThru;
				// Convert the property value to a string.
				gobackPassThruPropertyValueString = SerializationUtilities.GetString(serializationContext,
					gobackPassThruPropertyValue);
				if(!serializationContext.Result.Failed) {
					// Write property value only if it is not it's default value.
					if(serializationContext.WriteOptionalPropertiesWithDefaultValue || "False" !=
						gobackPassThruPropertyValueString) {
						writer.WriteAttributeString("gobackPassThru", gobackPassThruPropertyValueString);
					}
				}
			}
		}
		#endregion

		#region WriteElements method
		/// <summary>Override this method to provide custom formatting of child elements and collections of child model elements.</summary>
		/// <param name="serializationContext">The active serialization context.</param>
		/// <param name="element">Current ModelElement whose children are being written.</param>
		/// <param name="writer">
		///	The XmlWriter instance performing the write operation. On exit the writer should be positioned at the 
		///	</MyModelElement> tag for this model element.
		///	</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element,
			XmlWriter writer) {
			base.WriteElements(serializationContext, element, writer);
			Fetch instance = element as Fetch;
			Debug.Assert(instance != null, "Expecting an instance of Fetch!");
			if(!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, instance, writer);
		}
		private static void WriteChildElements(SerializationContext serializationContext, Fetch element, XmlWriter writer) {
			// At most one errorHandler element is written, because a Fetch has at most one link
			// here.
			FetchHasErrorHandler errorHandlerRelationship = FetchHasErrorHandler.GetLinkToErrorHandler(element);
			if(!serializationContext.Result.Failed && (errorHandlerRelationship != null)) {
				writer.WriteStartElement("errorHandler");
				Type derivedClassFetchHasErrorHandler = typeof(FetchHasErrorHandler);
				// A derived link type is written in full form by its own serializer so that the
				// link's own data is kept. The plain link type is written in short form, with the
				// ErrorHandler directly inside errorHandler; this is the form
				// ReadFetchHasErrorHandlerInstance expects without a message.
				if(errorHandlerRelationship.GetType() != derivedClassFetchHasErrorHandler) {
					DomainClassXmlSerializer derivedClassSerializerErrorHandler = serializationContext.Directory.GetSerializer(errorHandlerRelationship.GetDomainClass().Id);
					Debug.Assert(derivedClassSerializerErrorHandler != null, "Cannot find serializer for " + errorHandlerRelationship.GetDomainClass().Name + "!");
					derivedClassSerializerErrorHandler.Write(serializationContext, errorHandlerRelationship, writer);
				}
				else {
					ErrorHandler childErrorHandler = errorHandlerRelationship.ErrorHandler;
					// The serializer is chosen by the handler's actual class, so a class derived
					// from ErrorHandler writes its own tag and properties.
					DomainClassXmlSerializer derivedClassSerializerErrorHandler = serializationContext.Directory.GetSerializer(childErrorHandler.GetDomainClass().Id);
					Debug.Assert(derivedClassSerializerErrorHandler != null, "Cannot find serializer for " + childErrorHandler.GetDomainClass().Name + "!");
					derivedClassSerializerErrorHandler.Write(serializationContext, childErrorHandler, writer);
				}
				writer.WriteEndElement();
			}
		}
		#endregion

		#region CalculateQualifiedName method
		/// <summary>Override this method to change the way a moniker is created when writing an element. The default behavior is to qualify the name (MyModelRoot.Element), unless this is the
		/// model root element then return String.Empty.</summary>
		/// <param name="directory">The active <see cref="T:Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory">DomainXmlSerializerDirectory</see>.</param>
		/// <param name="element">ModelElement instance to create a moniker for.</param>
		/// <returns>A string containing the text for the moniker attribute.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			Debug.Assert(directory != null);
			if(directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");

			Fetch instance = element as Fetch;
			Debug.Assert(instance != null, "Expecting an instance of Fetch!");
			// The Id in "D" form is the moniker; for example, a Guid prints as
			// "aaaaaaaa-0000-0000-0000-000000000001". This matches the normalized form that
			// CreateMonikerInstance builds its key from.
			return instance.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>Returns the qualifier to be added to the beginning of the moniker.</summary>
		/// <param name="directory">The <see cref="T:Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory">DomainXmlSerializerDirectory</see> instance containing serializers.</param>
		/// <param name="element">The last portion of the moniker.</param>
		/// <returns>The qualifier to be added to the beginning of the moniker.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			Debug.Assert(directory != null);
			if(directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");
			// An empty qualifier means monikers carry no prefix: the bare Id is globally unique on
			// its own.
			return string.Empty;
		}
		#endregion
	}
}
