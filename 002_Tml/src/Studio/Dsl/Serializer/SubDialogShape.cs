namespace Caldetix.Studio.Tml
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using System.Xml.Schema;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// This is the concrete serializer; all behaviour comes from SubDialogShapeSerializerBase, and
	/// overrides for this type belong here.
	/// </summary>
	public class SubDialogShapeSerializer: SubDialogShapeSerializerBase
	{
	}

	/// <summary>
	/// Writes a SubDialogShape as &lt;subDialogShape Id="..."&gt; and references to it as
	/// &lt;subDialogShapeMoniker Id="..."/&gt;. On reading, tags of descendants are passed to their
	/// own serializers.
	/// </summary>
	public abstract class SubDialogShapeSerializerBase : NodeShapeSerializer
	{
		#region Derived Class Lookup implementation
		/// <summary>
		/// These map tag names to descendant classes and stay null until the first tag that is not
		/// this type's own.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region XmlTagName implementation
		/// <summary>
		/// The XML tag name of this type.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "subDialogShape";
			}
		}
		#endregion
		#region MonikerTagName implementation
		/// <summary>
		/// The XML Moniker tag name of this type.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "subDialogShapeMoniker";
			}
		}
		#endregion
		#region MonikerAttributeName implementation
		/// <summary>
		/// The XML Moniker attribute name of this type.
		/// Defaults to Id.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion
		#region Read Methods.
		/// <summary>
		/// Read method: SubDialogShape
		/// </summary>
		/// <param name="serializationContext"> The serialization context.</param>
		/// <param name="element"> The element being deserialized.</param>
		/// <param name="reader"> The XmlReader to read the data from.</param>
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

			// Attributes are read first, and child elements only when no failure has been
			// reported.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				{
					if (!reader.IsEmptyElement)
					{
						SerializationUtilities.SkipToFirstChild(reader);
						// The loop ends on failure, end of input, or a non-element node such as
						// the parent's end tag.
						while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							this.ReadElements(serializationContext, element, reader);
							// ReadElements leaves the reader past what it recognised, so an
							// element still current here is unknown. It is reported and skipped;
							// without the Skip the loop would revisit the same element forever.
							if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
							{
								TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
								SerializationUtilities.Skip(reader);
							}
						}
					}
				}
			}
			// This consumes the end tag, or the empty element itself, so the caller resumes after
			// this element. It runs even when reading failed.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		#region TryCreateInstance Methods
		/// <summary>
		/// CreateInstance method used to create the derived instance of the ModelElement from the Xml: SubDialogShape.
		/// </summary>
		/// <param name="serializationContext"> The serialization context.</param>
		/// <param name="reader"> The XmlReader to read the data from.</param>
		/// <param name="partition"> The Partition in which the instance should be created.</param>
		/// <returns> MetaModel.SubDialogShape.</returns>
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
				string localName = reader.LocalName;
				// An exact tag match creates this type directly; other tags are looked up among
				// descendants.
				if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Construct the lookup table for the derived classes serializer if it has not been computed yet.
					if (derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClass = null;

					// An unknown tag leaves the result null, which tells the caller this
					// serializer does not handle the element.
					if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// We found the derived class which can serialize the "xml" being deserialized.
						SubDialogShapeSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as SubDialogShapeSerializerBase;
						Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						element = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		/// <summary>
		/// CreateInstance method used to create root instance of the XML element: SubDialogShape.
		/// </summary>
		/// <param name="serializationContext"> The serialization context.</param>
		/// <param name="reader"> The XmlReader to read the data from.</param>
		/// <param name="partition"> The Partition in which the instance should be created.</param>
		/// <returns> MetaModel.SubDialogShape.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing or empty Id still creates the shape, with a fresh Guid and a MissingId
			// message. A malformed Id, such as "abc", is reported and yields null.
			string idString = reader.GetAttribute("Id");
			Guid idValue;
			try
			{
				if (string.IsNullOrEmpty(idString))
				{
					idValue = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idValue);
				}
				else
				{
					idValue = new Guid(idString);
				}
				return new SubDialogShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idValue));
			}
			catch (ArgumentNullException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
				return null;
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
				return null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
				return null;
			}
		}
#pragma warning disable 162 // Warning CS0162: Unreachable code detected.
		/// <summary>
		/// Helper method (callback) used to construct a lookup table that contains
		/// all the derived classes of this type which defines a unique xml tag name.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="domainDataDirectory"></param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);

			// This uses the same culture-sensitive comparison as the String.Compare in
			// TryCreateInstance, so direct matches and table lookups agree.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Find the DomainClassInfo for this DomainClass
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(SubDialogShapeBase.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Find all the descendants of this DomainClass from the DomainClassInfo.
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					Type derivedType = descendant.ImplementationClass;
					// Abstract descendants are left out since no instance of them can be created.
					// The moniker table below keeps them, as a reference may name any descendant.
					if (derivedType.IsAbstract)
						continue;

					// Get the derived class's serializer.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer == null)
						continue;

					// Get the derived class's Xml tag name.
					string derivedClassXmlTagName = serializer.XmlTagName;

					// Add the serializer depending on whether it is polymorphic or not.
					if (!String.IsNullOrEmpty(derivedClassXmlTagName))
					{
						// Dictionary.Add throws ArgumentException if two descendants share a tag
						// name; the assert reports that earlier in debug builds.
						Debug.Assert(!derivedClasses.ContainsKey(derivedClassXmlTagName));
						derivedClasses.Add(derivedClassXmlTagName, descendant);
					}
				}
			}
		}
#pragma warning restore 162 // Warning CS0162: Unreachable code detected.
		#endregion

		#region TryCreateMonikerInstance Methods
		/// <summary>
		/// CreateMonikerInstance creates the derived Moniker instance from the Xml.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The XmlReader to read the data from.</param>
		/// <param name="sourceRolePlayer">The source role player of the relationship to which this moniker belongs.</param>
		/// <param name="relDomainClassId">Guid representing the relationship to which this moniker belongs.</param>
		/// <param name="partition"> The Partition in which the moniker should be created.</param>
		/// <returns>A derived type instance of the Moniker or null.</returns>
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
				string localName = reader.LocalName;
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Construct the lookup table for the derived classes serializer if it has not been computed yet.
					if (derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClass;

					// An unknown moniker tag returns null so the caller can try other serializers.
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// We found the derived class which can serialize the "xml" being deserialized.
						SubDialogShapeSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as SubDialogShapeSerializerBase;
						Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// CreateMonikerInstance creates the Moniker instance for this type.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The XmlReader to read the data from.</param>
		/// <param name="sourceRolePlayer">The source role player of the relationship to which this moniker belongs.</param>
		/// <param name="relDomainClassId">Guid representing the relationship to which this moniker belongs.</param>
		/// <param name="partition"> The Partition in which the moniker should be created.</param>
		/// <returns>An instance of this type.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Unlike CreateInstance, a missing Id is not replaced by a new Guid, because a
			// reference cannot name a target that does not exist. The method reports
			// MissingMoniker and returns null.
			string idString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			Guid idValue;
			if (string.IsNullOrEmpty(idString))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				idValue = new Guid(idString);
				// The Guid is re-formatted to "D" form, lowercase hex in hyphenated groups, so the
				// key matches what CalculateQualifiedName writes however the file spelled it. A
				// braced or uppercase Id therefore yields the same key as the plain form.
				idString = idValue.ToString("D", System.Globalization.CultureInfo.CurrentCulture);

				// The element being deserialized is a duplicate.
				// Create a monkier for this element and return.
				Moniker moniker = new Moniker(new MonikerKey(idString, relDomainClassId, SubDialogShapeBase.DomainClassId, partition.Store), partition.Store);
				// Location, Line and Column let resolution errors point at the source. Line data
				// exists only when the reader implements IXmlLineInfo.
				moniker.Location = serializationContext.Location;

				// Store line information so that it can be used to resolve monikers after deserialization is complete.
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}

				return moniker;
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), idString);
				return null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), idString);
				return null;
			}
		}
#pragma warning disable 162 // Warning CS0162: Unreachable code detected.
		/// <summary>
		/// Helper method (callback) used to construct a lookup table that contains
		/// all the derived classes monikers of this type which defines a unique moniker tag name.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="domainDataDirectory"></param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The table is built once per serializer instance, on the first unmatched moniker tag.
			Debug.Assert(derivedClassMonikers == null);

			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Find the DomainClassInfo for this DomainClass
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(SubDialogShapeBase.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Find all the descendants of this DomainClass from the DomainClassInfo.
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					// Get the derived class's serializer.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer == null)
						continue;

					// Get the derived class's Moniker tag name.
					string derivedClassMonikerTagName = serializer.MonikerTagName;

					// Add the serializer depending on whether it is polymorphic or not.
					if (!string.IsNullOrEmpty(derivedClassMonikerTagName))
					{
						// Two descendants with the same moniker tag make Add throw
						// ArgumentException.
						Debug.Assert(!derivedClassMonikers.ContainsKey(derivedClassMonikerTagName));
						derivedClassMonikers.Add(derivedClassMonikerTagName, descendant);
					}
				}
			}
		}
#pragma warning restore 162 // Warning CS0162: Unreachable code detected.
		#endregion

		#region WriteMoniker Methods.
		/// <summary>
		/// WriteMoniker method: SubDialogShape.
		/// </summary>
		/// <param name="serializationContext"> The serialization context.</param>
		/// <param name="element"> The element being serialized.</param>
		/// <param name="writer"> The XmlWriter to write the data to.</param>
		/// <param name="sourceRolePlayer"> The source of this relationship.</param>
		/// <param name="relSerializer"> The relationship's serializer.</param>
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

			// Let the CalculateQualifiedName method figure out the right string to use here
			string idString = this.CalculateQualifiedName(serializationContext.Directory, element);
			// The qualified name is the element's Guid, so it is never empty for a SubDialogShape.
			Debug.Assert(!String.IsNullOrEmpty(idString));

			// Write out the <subDialogShapeMoniker Id="...">
			writer.WriteStartElement(this.MonikerTagName);
			// The attribute name is the same "Id" that CreateMonikerInstance reads back.
			writer.WriteAttributeString(this.MonikerAttributeName, idString);
			writer.WriteEndElement();
			return;

		}
		#endregion
		#region Write Methods.
		/// <summary>
		/// Write method: SubDialogShape.
		/// </summary>
		/// <param name="serializationContext"> The serialization context.</param>
		/// <param name="element"> The element being serialized.</param>
		/// <param name="writer"> The XmlWriter to write the data to.</param>
		/// <param name="rootElementSettings"> Namespace data used to write the root element.</param>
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

			// The namespace is written only when the settings give a non-empty target namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id comes first, in "D" form, and CreateInstance reads it back as the element's
			// Guid.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// After a failure, child elements are skipped, but the end tag is still written so the
			// output stays balanced.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// Write </SubDialogShape>
			writer.WriteEndElement();
		}
		/// <summary>
		/// Calculates the qualified name of the specified element.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			// The element must be a SubDialogShape; any other type leaves sd null.
			SubDialogShape sd = element as SubDialogShape;
			Debug.Assert(sd != null, "Expecting an instance of SubDialogShape!");

			// New scheme: Always use Guid, because it's easy to work across broken links, file merges and such
			return sd.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the moniker qualifier of the specified element.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			// We always return empty, because of CalculateQualifiedName above. No reference is qualified. 
			return string.Empty;
		}
		#endregion

	}
}
