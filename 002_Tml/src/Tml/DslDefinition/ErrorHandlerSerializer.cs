using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Reads and writes ErrorHandler elements and monikers that refer to them, and dispatches
	/// unknown tags to the serializers of derived classes.
	/// </summary>
	public class ErrorHandlerSerializer : StateSerializer
	{
		/// <summary>
		/// Maps XML tag names of concrete descendants of ErrorHandler to their domain class; null
		/// until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of all descendants of ErrorHandler to their domain class; null
		/// until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Public overrides

		/// <summary>
		/// Gets the XML tag name for root element
		/// </summary>
		/// <value>The XML tag for root element
		/// </value>
		
		public override string XmlTagName
		{
			// Derived-class dispatch compares reader.LocalName against this tag, so renaming it
			// changes which files can be read.
			[DebuggerStepThrough]
			get { return "errorHandler" ; }
		}

		/// <summary>
		/// Get the tag name that identifies references to the root element.
		/// This is mainly used when this instance is serializer a dangling moniker 
		/// in the model file.
		/// For example, a State with a transition pointing to another State. The Source of 
		/// transition is missing from the model file - it is only present as a Moniker.
		/// </summary>
		/// <value>The XML tag that identifies references to this element.
		/// </value>

		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "errorHandlerMoniker" ; }
		}

		/// <summary>
		/// Get the attribute name that holds identifing information in a moniker tag.
		/// </summary>
		/// <value>The XML attribute that identifies a moniker instance
		/// </value>

		public override string MonikerAttributeName
		{
			// The moniker attribute has the same name as the element's Id attribute and holds the
			// same Guid string.
			[DebuggerStepThrough]
			get { return "Id" ; }
		}

		/// <summary>
		/// Read properties and connections from the XML and stuff them into the target element
		/// This method is called after CreateInstance
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="element">element instance</param>
		/// <param name="reader">xml reader</param>
		/// <exception cref="T:System.ArgumentNullException">serializationContext, element, reader is null</exception>

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Read properties from attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// read the properties from the elements 
			if (! (serializationContext.Result.Failed))
			{

				// see if the element has any sub-elements 
				if (! reader.IsEmptyElement)
				{
					// Entered only for non-empty elements; an empty element has no children and no
					// end tag to skip into.
					SerializationUtilities.SkipToFirstChild(reader);

					while ((!serializationContext.Result.Failed) && (!reader.EOF) && (reader.NodeType == XmlNodeType.Element))
					{
						ReadElements(serializationContext, element, reader);

						// ReadElements returns on a child it does not recognise, so an element
						// still under the reader here is reported and skipped; otherwise the loop
						// would stop at the first unknown child and leave the rest unread.
						if ((!serializationContext.Result.Failed) && (!reader.EOF) && (reader.NodeType == XmlNodeType.Element))
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader) ;
							SerializationUtilities.Skip(reader);
						}
					}
				}		// if
			}

			// skip to the end element
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// 
		/// Look at the reader to see if the local name matches what is expected by this DomainClass
		/// serializer.
		/// * If the xml name is a match use it to create and return a ModelElement.
		/// * If the local name is missing or incorrect use the DerivedClassName attribute to find
		/// the approriate serializer to actually create and read the type.
		/// * If no approriate serializer is found or nothing can be created return null.
		/// 
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="reader">xml reader</param>
		/// <param name="partition">target partition</param>
		/// <returns>created model element
		/// </returns>

		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			ModelElement element = null;
			// Returns null without touching the reader when reading has already failed, the input
			// is exhausted or the reader is not on an element.
			if ((!serializationContext.Result.Failed) && (!reader.EOF) && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// if the lookup table of derived classes has not been initialized do so now
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);

					// lookup the DomainClassInfo for the XmlTag returned from the directory...
					DomainClassInfo derivedClass = null;
					// An unknown tag, or a stale null entry, leaves element null so the caller can
					// try another serializer.
					if (this.derivedClasses.TryGetValue(localName, out derivedClass) && (derivedClass != null))
					{
						// we may need the XmlSerializer for the class pointed to by the info...
						ErrorHandlerSerializer prototype = serializationContext.Directory.GetSerializer(derivedClass.Id) as ErrorHandlerSerializer ;
						Debug.Assert(prototype != null, "Cannot find serializer for " + derivedClass.Name + "!");
						element = prototype.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates an instance of state based on the XML
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="reader">xml reader</param>
		/// <param name="partition">partition</param>
		/// <returns>created model element
		/// </returns>

		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");

			try
			{
				Guid id;
				// A missing Id is only a warning: a fresh Guid is generated and the element is
				// still created. A malformed Id instead falls through to InvalidPropertyValue and
				// yields null.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor throws FormatException for text that is not a Guid;
					// that is caught below and reported as an invalid Id.
					id = new Guid(idString);
				}

				return new ErrorHandler(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}

			// Reached only through one of the swallowed exceptions above; the successful path
			// returns from inside the try.
			TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			// The comparer uses the same current-culture rules as the String.Compare in
			// TryCreateInstance, so a tag that fails the direct match is looked up the same way.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootDomainClass = domainDataDirectory.GetDomainClass(ErrorHandler.DomainClassId);
			Debug.Assert(rootDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ICollection<DomainClassInfo> allDescendants = rootDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDescendants)
				{
					Type implClass = domainClassInfo.ImplementationClass;
					// Abstract classes are left out of the element table because no instance of
					// them can be created from a tag.
					if (!implClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if (serializer != null)
						{
							string derivTag = serializer.XmlTagName;
							// Descendants whose serializer has no tag cannot be recognised in XML
							// and are left out.
							if (!string.IsNullOrEmpty(derivTag))
							{
								// Each concrete descendant must have its own tag; a second class
								// with the same tag makes Add throw.
								Debug.Assert(!this.derivedClasses.ContainsKey(derivTag));
								this.derivedClasses.Add(derivTag, domainClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Create an instance of Moniker reprsenting the XML
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="reader">xml reader</param>
		/// <param name="sourceRolePlayer">source role player</param>
		/// <param name="relDomainClassId">relationship identifier</param>
		/// <param name="partition">target partition</param>
		/// <returns>An instance of Moniker
		/// </returns>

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

			Moniker moniker = null;
			if ((!serializationContext.Result.Failed) && (!reader.EOF) && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// if the lookup table of derived monikers has not been initialized do so now
					if (this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClassMonikers != null);

					// lookup the DomainClassInfo for the XmlTag returned from the directory...
					DomainClassInfo derivedClass = null;
					// An unknown moniker tag leaves moniker null so the caller can try another
					// serializer.
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClass) && (derivedClass != null))
					{
						// we may need the XmlSerializer for the class pointed to by the info...
						ErrorHandlerSerializer prototype = serializationContext.Directory.GetSerializer(derivedClass.Id) as ErrorHandlerSerializer ;
						Debug.Assert(prototype != null, "Cannot find serializer for " + derivedClass.Name + "!");
						moniker = prototype.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Create an instance of Moniker reprsenting the XML
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="reader">xml reader</param>
		/// <param name="sourceRolePlayer">source role player</param>
		/// <param name="relDomainClassId">relationship identifier</param>
		/// <param name="partition">target partition</param>
		/// <returns>An instance of Moniker
		/// </returns>

		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));

			// see if the xml contains a moniker
			if (string.IsNullOrEmpty(monikerString))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName) ;
				return null;
			}

			try
			{
				Guid guid = new Guid(monikerString);
				// Parsing and re-formatting with "D" normalises the moniker, so a braced or
				// upper-case Guid in the file becomes the lower-case, hyphenated 36-character form
				// that CalculateQualifiedName writes, and both sides produce the same MonikerKey.
				monikerString = guid.ToString("D", CultureInfo.CurrentCulture);

				Moniker moniker = new Moniker(new MonikerKey(monikerString, relDomainClassId, ErrorHandler.DomainClassId, partition.Store), partition.Store);
					
				// The file location and line position are kept on the moniker so an unresolved
				// reference can be reported at its place in the source.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}

				return moniker;
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}
 
			TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
			return null;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootDomainClass = domainDataDirectory.GetDomainClass(ErrorHandler.DomainClassId);
			Debug.Assert(rootDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ICollection<DomainClassInfo> allDescendants = rootDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDescendants)
				{
					// Unlike the element table, abstract classes are kept here, since only a
					// Moniker is built and no instance of the class itself.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (serializer != null)
					{
						string derivTag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivTag))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(derivTag));
							this.derivedClassMonikers.Add(derivTag, domainClassInfo);
						}
					}
				}
			}
		}

		#region Methods for serializing a dangling moniker

		/// <summary>
		/// Write a Moniker representing this element
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="element">element instance</param>
		/// <param name="writer">xml writer</param>
		/// <param name="sourceRolePlayer">source role player</param>
		/// <param name="relSerializer">The XmlSerializer for this role player </param>
		/// <exception cref="T:System.ArgumentNullException">serializationContext, element, writer, sourceRolePlayer, relSerializer is null</exception>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");

			Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");

			// The qualified name is the element's Guid, so the dangling moniker carries the same
			// value as the element's own Id attribute.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

			// write the moniker tag
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		#endregion
		#region Methods for serializing the element itself

		/// <summary>
		/// Writes the XML for this element instance.
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="element">element instance</param>
		/// <param name="writer">xml writer</param>
		/// <param name="rootElementSettings">XmlDocument properties</param>
		/// <exception cref="T:System.ArgumentNullException">serializationContext, element, writer is null</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// write the xml tag
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); // four components
			}

			// write Id
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			// write child elements (if any)
			if (! serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// close the element opened above
			writer.WriteEndElement(); 
		}

		#endregion Methods for serializing the element itself


		/// <summary>
		/// Calculates the qualified name of the instance. 
		/// If this is not a root element, the qualified name may be identical to the Name
		/// attribute of the instance. 
		/// If this is a root element, the qualified name is always the value already 
		/// returned by overridable <see cref="DomainXmlSerializer.XmlTagName"/>
		/// (which is available on the prototype).
		/// </summary>
		/// <param name="directory">A <see cref="DomainXmlSerializerDirectory"/> that can be used to help construct the qualified name.
		/// </param>
		/// <param name="element">The element to be serialized.
		/// </param>
		/// <exception cref="T:System.ArgumentNullException">One or more of the parameters is null</exception>

		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			// The element must be an ErrorHandler; any other type makes state null and reading its
			// Id fails.
			ErrorHandler state = element as ErrorHandler;
			Debug.Assert(state != null, "Expecting an instance of ErrorHandler!");

			return state.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Finds a qualifier used to separate this element from others having the same qualified name. 
		/// The qualifier is used to construct a qualified name that can be 
		/// used to refer to this instance from elsewhere in the model.
		/// </summary>
		/// <returns>A non-null string that can be used to qualify the name of an instance serialized by this serializer.
		/// If the instance's name is unique within its family of namespace, its lifetime can be sustained with no qualifier.
		/// In that case, the serializer should return
		/// string.Empty.
		/// </returns>
		/// <param name="directory">A <see cref="DomainXmlSerializerDirectory"/> that can be used to help find the qualifier.
		/// </param>
		/// <param name="element">
		/// The element to be serializer.
		/// </param>
		/// <exception cref="T:System.ArgumentNullException">One or more of the parameters is null</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			// No qualifier is needed because the qualified name is a Guid and already unique.
			return string.Empty;
		}

		#endregion
	}
}
