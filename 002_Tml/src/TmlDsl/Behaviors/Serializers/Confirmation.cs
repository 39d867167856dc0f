using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using System.Xml;
using System.Globalization;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Custom XML serializer.  Can override the protected methods
	/// to change the read, write and move behaviors of the class
	/// and its descendants.
	/// </summary>
	public class ConfirmationSerializer : DomainClassXmlSerializer
	{
		public ConfirmationSerializer()
		{
		}

		/// <summary>
		/// Read and TryCreateInstance match incoming tags against this value, so changing it stops
		/// existing files from loading.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "confirmation";
			}
		}

		/// <summary>
		/// TryCreateMonikerInstance matches moniker tags against this value, and WriteMoniker
		/// writes it.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "confirmationMoniker";
			}
		}

		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "name";
			}
		}

		#region Xml Deserialization

		/// <summary>
		/// Xml Deserialization
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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

			// Read properties set as Xml attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// After a failure while reading attributes, child content is not walked. The Skip
			// after this block still moves the reader past the whole element, so the caller
			// continues at the next sibling.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Move the reader to the first subelement of this element,
					// ignoring the whitespace
					SerializationUtilities.SkipToFirstChild(reader);

					// Read in relationships and properties set as Xml elements
					while (!serializationContext.Result.Failed &&
						   !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// ReadElements consumes nothing in this class, so every child element is
						// reported as unexpected and skipped. An override must leave the reader
						// past whatever it reads, or the same element is reported and skipped by
						// the code below.
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed &&
							!reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// No more possible subelement found for current model element.
							// Skip to avoid getting into infinite loop.
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Move past current element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Xml Deserialization, properties set as attributes
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Get the appropriate instance of this type
			Confirmation modelElement = element as Confirmation;
			Debug.Assert(modelElement != null, "Expecting an instance of Confirmation");

			// Attribute: name
			if (!serializationContext.Result.Failed)
			{
				string xmlValue = reader.GetAttribute("name");
				// An absent attribute leaves Name at its current value. A value that fails
				// conversion is reported and also leaves Name unchanged.
				if (xmlValue != null)
				{
					// Convert from string to string
					string propertyValue;
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(xmlValue), out propertyValue))
					{
						// Assign to property 'Name'
						modelElement.Name = propertyValue;
					}
					else
					{
						// Or report an error message.
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(string), xmlValue);
					}
				}
			}
		}

		/// <summary>
		/// Xml Deserialization, Element processing
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Try creating a new instance of ModelElement from its Xml representation.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader.</param>
		/// <param name="partition">Partition where created model element will be put in.</param>
		/// <returns>A new model element instance.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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

			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Get the xml tag name for this element
				string tag = reader.LocalName;

				// check whether the tag is actually referring to an instance of this class
				if (string.Compare(tag, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Construct the derived classes lookup table, if it hasn't been done yet
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(this.derivedClasses != null);

					// check whether the tag is referring to of the derived classes
					DomainClassInfo derivedClass = null;
					// An unknown tag, or one mapped to null, leaves element null. The caller then
					// decides how to treat a tag that is neither this class nor a concrete
					// descendant.
					if (this.derivedClasses.TryGetValue(tag, out derivedClass) && derivedClass != null)
					{
						// A derived class's serializer must itself derive from
						// ConfirmationSerializer, because CreateInstance is then called on it to
						// build the derived element.
						ConfirmationSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ConfirmationSerializer;
						Debug.Assert(serializer != null, string.Concat("Cannot find serializer for ", derivedClass.Name, "!"));
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Create a new instance of ModelElement from its Xml representation.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader.</param>
		/// <param name="partition">Partition where created model element will be put in.</param>
		/// <returns>A new model element instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// This always creates a plain Confirmation. Derived classes are built through their
			// own serializer's override, which TryCreateInstance selects by tag.
			return new Confirmation(partition);
		}

		/// <summary>
		/// A lookup table of the derived classes. Key = the local name in its Xml tag; Value = its sharable DomainClassInfo. 
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Constructs the derived classes lookup table.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);

			// Keys use the same current-culture comparison as the tag check in TryCreateInstance,
			// so a tag that fails that check is looked up here under the same rules.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(
				StringComparer.CurrentCulture);

			DomainClassInfo confirmationInfo = domainDataDirectory.GetDomainClass(Confirmation.DomainClassId);
			Debug.Assert(confirmationInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> allDescendants = confirmationInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					// check whether the current DomainClassInfo has been instantiated or not
					Type derivedClass = descendant.ImplementationClass;
					// Abstract descendants get no entry, since an element tag has to map to a
					// class that can be constructed. The moniker table below keeps them, because a
					// moniker only names an element and does not construct one.
					if (!derivedClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (serializer != null)
						{
							string tag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tag))
							{
								Debug.Assert(!this.derivedClasses.ContainsKey(tag));
								// Dictionary.Add throws on a repeated tag even where the assert
								// above is compiled out. Two concrete descendants sharing an
								// XmlTagName therefore make the first lookup fail.
								this.derivedClasses.Add(tag, descendant);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Try creating a new instance of Moniker from its Xml representation.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader.</param>
		/// <param name="sourceRolePlayer">Source role player of the generic relationship moniker.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship, to which the moniker belongs.</param>
		/// <param name="partition">Partition of the model.</param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Get the xml tag name for this moniker element
				string tag = reader.LocalName;

				// Check whether the tag belongs to this class
				if (string.Compare(tag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Construct the derived classes lookup table, if it hasn't been done yet
					if (this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(this.derivedClassMonikers != null);

					// Check whether the tag is referring to of the derived classes
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(tag, out derivedClass) && derivedClass != null)
					{
						ConfirmationSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ConfirmationSerializer;
						Debug.Assert(derivedSerializer != null, string.Concat("Cannot find serializer for ", derivedClass.Name, "!"));
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Create a new instance of Moniker from its Xml representation.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader.</param>
		/// <param name="sourceRolePlayer">Source role player of the generic relationship moniker.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship, to which the moniker belongs.</param>
		/// <param name="partition">Partition of the model.</param>
		/// <returns></returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Name (qualifiedName) of the domain class instance, must exist
			string qualifiedName = SerializationUtilities.UnescapeXmlString(
				reader.GetAttribute(MonikerAttributeName));
			// A missing or empty name is reported, and no moniker is created; the caller receives
			// null.
			if (string.IsNullOrEmpty(qualifiedName))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// Get the serializer for the moniker.
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Debug.Assert(relSerializer != null, string.Concat("Cannot find serializer for DomainRelationship with Id ", relDomainClassId, "!"));

			// Create the moniker
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer,
																Confirmation.DomainClassId, qualifiedName,
																partition.Store);
			// Location, line and column let a later failure to resolve the reference point back to
			// its place in the source file.
			moniker.Location = serializationContext.Location;

			// Try getting the xml line information.
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			// Not every XmlReader tracks positions. Without IXmlLineInfo, Line and Column stay at
			// their defaults.
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}

			return moniker;
		}


		/// <summary>
		/// A lookup table for monikers of the derived classes. Key = the local name in its Xml tag; Value = its sharable DomainClassInfo. 
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructs the derived class monikers lookup table.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);

			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(
				StringComparer.CurrentCulture);

			DomainClassInfo confirmationInfo = domainDataDirectory.GetDomainClass(Confirmation.DomainClassId);
			Debug.Assert(confirmationInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> allDescendants = confirmationInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer != null)
					{
						string tag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tag))
						{
							// Descendants that share a moniker tag would make Add throw, even in
							// builds without the assert.
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(tag));
							this.derivedClassMonikers.Add(tag, descendant);
						}
					}
				}
			}
		}

		/// <summary>
		/// Called when needing to write a moniker element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The model element to serialize.</param>
		/// <param name="writer">XmlWriter for saving the Xml content.</param>
		/// <param name="sourceRolePlayer">The connected instance.</param>
		/// <param name="relSerializer">A serializer for the relationship, to which the connected instance belongs.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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

			// Get a reference to the element we are to write
			string qualifiedName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

			// The moniker is written in the following format:
			//	<confirmationMoniker name="qualifiedName"/>
			writer.WriteStartElement(MonikerTagName);
			// The attribute name here must match the one CreateMonikerInstance reads, or saved
			// references cannot be loaded back.
			writer.WriteAttributeString(MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		#endregion

		#region Xml Serialization

		/// <summary>
		/// Xml Serialization
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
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

			// Write out Confirmation
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			// write out requested dslVersion
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Serialize properties of Confirmation as xml attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Child content is skipped once attribute writing has failed, but the start element
			// and its attributes have already been emitted.
			if (serializationContext.Result.Failed == false)
			{
				// Serialize the relationships in which it plays the
				// target role or the embedded elements.
				WriteElements(serializationContext, element, writer);
			}
			// The end element is written even after a failure, so the output stays well formed for
			// the enclosing writer.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Xml Serialization, properties as xml attributes
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Get the appropriate instance of this type
			Confirmation modelElement = element as Confirmation;
			Debug.Assert(modelElement != null, "Expecting an instance of Confirmation");

			// Attribute: Name
			string propertyValue;
			if (!serializationContext.Result.Failed)
			{
				propertyValue = modelElement.Name;
				if (!serializationContext.Result.Failed)
				{
					writer.WriteAttributeString("name", propertyValue);
				}
			}
		}

		/// <summary>
		/// Xml Serialization, Element's content
		/// </summary>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		#endregion

		#region Qualified Name Calculation
		/// <summary>
		/// Calculates the qualified name of the element, prefixed by the
		/// qualified name of its UserInput.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Confirmation modelElement = element as Confirmation;
			Debug.Assert(modelElement != null, "Expecting an instance of Confirmation!");

			string  name = modelElement.Name;

			string  monikerQualifier = null;
			ModelElement userInput = modelElement.UserInput;
			if (userInput != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(userInput.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + userInput.GetDomainClass().Name + "!");
				monikerQualifier = serializer.CalculateQualifiedName(directory, userInput);
			}

			// Worked examples for a Name of "Ok": with no UserInput the result is "/Ok". With a
			// qualifier Q that IsFullyQualified accepts, it is "Q/Ok". With a qualifier "Q1" that
			// it rejects, it is "/Q1/Ok". The result therefore always starts with a slash unless
			// the qualifier itself is taken as fully qualified.
			if (string.IsNullOrEmpty(monikerQualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(monikerQualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", monikerQualifier, name);
			}
			else
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", monikerQualifier, name);
			}
		}

		/// <summary>
		/// Returns the moniker qualifier of the UserInput of the element.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Confirmation modelElement = element as Confirmation;
			Debug.Assert(modelElement != null, "Expecting an instance of Confirmation!");

			ModelElement userInput = modelElement.UserInput;
			if (userInput != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(userInput.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + userInput.GetDomainClass().Name + "!");
				// This passes on the UserInput's own qualifier, not the UserInput's qualified name
				// that CalculateQualifiedName puts in front of Name.
				return serializer.GetMonikerQualifier(directory, userInput);
			}
			else
			{
				// An empty qualifier lines up with the empty-qualifier branch of
				// CalculateQualifiedName, which yields "/name".
				return string.Empty;
			}
		}

		#endregion
	}
}
