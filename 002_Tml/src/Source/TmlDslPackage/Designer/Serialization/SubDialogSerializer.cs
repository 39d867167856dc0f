using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Serializes SubDialog elements as &lt;subDialog&gt; and references to them as
	/// &lt;subDialogMoniker Id="..."&gt;. The element's Guid in "D" form is both its Id attribute
	/// and its moniker key, so writing and reading must keep that same form.
	/// </summary>
	public class SubDialogSerializer : FetchSerializer
	{
		/// <summary>
		/// Maps the XML tag of each concrete SubDialog subclass to its domain class. It is built on
		/// the first unknown tag and then reused for the life of this serializer.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same as derivedClasses, but keyed by moniker tag names. It is built separately on the
		/// first unknown moniker tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		public SubDialogSerializer()
		{

		}

		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "subDialog"; }
		}

		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "subDialogMoniker"; }
		}

		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// Writes a ModelElement out to the Xml for persisting.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The root element to write.</param>
		/// <param name="writer">The XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">The root element settings.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Check Parameters
			
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			Debug.Assert(element != null);
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			Debug.Assert(writer != null);
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			#endregion

			// write out the element tag (with the namespace if specified)
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			// Write the dslVersion in case users want to apply XSD to their DSL models (since property elements are only specified in the DSL XSD once).
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// write out the id attribute of the element.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write out any properties serialized using XmlAttribute as Xml attributes.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Attempt serialize the elements contained in this object.
			if (!serializationContext.Result.Failed)
			{
				// Child elements are skipped once an earlier step has failed. The end tag below is
				// still written so the output stays well-formed XML.
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads a ModelElement from the given XmlReader.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to read into.</param>
		/// <param name="reader">The reader.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Parameters
			
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			Debug.Assert(element != null);
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			Debug.Assert(reader != null);
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			#endregion

			#region Read Xml Data (Attributes, Child Elements and Monikers)
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Loops until a non-element node, such as the parent's end tag, is reached. This
				// lets ReadElements take child elements across several passes.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// ReadElements left the reader on a child it did not consume. Logging it
						// and skipping past it moves the reader forward; without the skip the loop
						// would keep meeting the same element.
						TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			#endregion

			// Consumes the rest of this element, whether it is an empty tag or the end tag, so the
			// caller's reader sits after <subDialog>.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Attempts to create a new instance given the XmlTag of the specified reader.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The XmlReader from which to create an instance.</param>
		/// <param name="partition">The partition to place newly created instances in.</param>
		/// <returns>If successful, the newly created instance of the element; otherwise, null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check Parameters
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			Debug.Assert(reader != null);
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			Debug.Assert(partition != null);
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			#endregion

			ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{

				string tagName = reader.LocalName;
				// An exact tag match creates a plain SubDialog. Any other tag is looked up among
				// the subclasses, and null is returned if none claims it.
				if (0 == String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture))
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					Debug.Assert(derivedClasses != null);
					DomainClassInfo concreteSubClass = null;
					if (derivedClasses.TryGetValue(tagName, out concreteSubClass) && concreteSubClass != null)
					{
						// A subclass's instance is created by that subclass's own serializer, so
						// its CreateInstance override applies.
						SubDialogSerializer serializer = serializationContext.Directory.GetSerializer(concreteSubClass.Id) as SubDialogSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + concreteSubClass.Name + "!");
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates a new instance given the XmlTag of the specified reader.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The XmlReader to create an instance from.</param>
		/// <param name="partition">The partition to place newly created instances in.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031", Justification = "Invalid guid")]
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			Guid id;

			try
			{
				// A missing or empty Id does not fail the read. A fresh Guid is assigned and only
				// a warning is logged, so the element gets a new identity on each load.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();

					// Logs a warning to the SerializationResult and continues.
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}

				return new SubDialog(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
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

		#region Derived class support.
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			// Culture-sensitive keys, matching the CurrentCulture comparison used for the direct
			// tag match in TryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo draftModelClass = domainDataDirectory.GetDomainClass(SubDialog.DomainClassId);
			Debug.Assert(draftModelClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> descendentDomainClasses = draftModelClass.AllDescendants;
			if (descendentDomainClasses != null)
			{
				foreach (DomainClassInfo domainClass in descendentDomainClasses)
				{
					Type implementationClass = domainClass.ImplementationClass;
					// Only concrete classes can be instantiated, so abstract descendants get no
					// entry in this table.
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Tag names must be unique across subclasses. Dictionary.Add
								// throws ArgumentException on a duplicate even when the assert is
								// compiled out.
								Debug.Assert(!derivedClasses.ContainsKey(tagName));
								derivedClasses.Add(tagName, domainClass);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Monikers
		/// <summary>
		/// Attempts to create a moniker instance given the reader.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="sourceRolePlayer">The source role player of the relationship containing this moniker.</param>
		/// <param name="relDomainClassId">The domain class id of the relationship containing this moniker.</param>
		/// <param name="partition">The partition.</param>
		/// <returns>The moniker.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Check Parameters
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			Debug.Assert(reader != null);
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}

			Debug.Assert(partition != null);
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			#endregion

			Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (0 == String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture))
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo concreteSubClass = null;
					if (derivedClassMonikers.TryGetValue(tagName, out concreteSubClass) && concreteSubClass != null)
					{
						SubDialogSerializer serializer = serializationContext.Directory.GetSerializer(concreteSubClass.Id) as SubDialogSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + concreteSubClass.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a new moniker instance.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The XmlReader.</param>
		/// <param name="sourceRolePlayer">The source role player of the relationship containing this moniker.</param>
		/// <param name="relDomainClassId">The domain class id of the relationship containing this moniker.</param>
		/// <param name="partition">The partition.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031", Justification = "Invalid guid")]
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// An absent or empty Id attribute logs a warning and yields no moniker. It does not
			// throw.
			string refIdString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(refIdString))
			{
				// Logs a warning to the SerializationResult and continues.
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid refId = new Guid(refIdString);
				// Normalizes the text to "D" form so it matches the Id that Write and WriteMoniker
				// produce. A Guid given without dashes or inside braces still resolves to the same
				// key.
				refIdString = refId.ToString("D", CultureInfo.CurrentCulture);

				Moniker firstMoniker = new Moniker(
					new MonikerKey(refIdString, relDomainClassId, SubDialog.DomainClassId, partition.Store),
					partition.Store);
				// Location, line and column are kept on the moniker so a reference that cannot be
				// resolved can be reported at its place in the file.
				firstMoniker.Location = serializationContext.Location;

				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					firstMoniker.Line = lineInfo.LineNumber;
					firstMoniker.Column = lineInfo.LinePosition;
				}

				return firstMoniker;
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), refIdString);
				return null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), refIdString);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo draftModelClass = domainDataDirectory.GetDomainClass(SubDialog.DomainClassId);
			Debug.Assert(draftModelClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> descendentDomainClasses = draftModelClass.AllDescendants;
			if (descendentDomainClasses != null)
			{
				foreach (DomainClassInfo domainClass in descendentDomainClasses)
				{
					// Unlike the instance table, this one also takes abstract descendants, since
					// moniker tags are only used to build references.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Moniker tag names must be unique across subclasses. Dictionary.Add
							// throws on a duplicate.
							Debug.Assert(!derivedClassMonikers.ContainsKey(tagName));
							derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}
		#endregion

		#region FQN support of FetchElement
		/// <summary>
		/// Write moniker to specified XmlWriter. The moniker should uniquely identify the related element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element to be monikerized.</param>
		/// <param name="writer">The XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">The element that plays the source role to the relationship instance being serialized.</param>
		/// <param name="relSerializer">The DomainRelationshipXmlSerializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check Parameters

			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			Debug.Assert(element != null);
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			Debug.Assert(writer != null);
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}

			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}

			Debug.Assert(relSerializer != null);
			if (relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}
			#endregion

			// The qualified name is the bare Id in "D" form, so CreateMonikerInstance rebuilds the
			// same key when the file is read back.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculate the Fully Qualified Name for a ModelElement.
		/// </summary>
		/// <param name="directory">The directory.</param>
		/// <param name="element">The ModelElement instance for which the qualified name is computed.</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameters

			Debug.Assert(directory != null);
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}

			Debug.Assert(element != null);
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion

			// The element must be a SubDialog. The assert checks this only in debug builds.
			SubDialog subDialog = element as SubDialog;
			Debug.Assert(subDialog != null, "Expecting an instance of SubDialog!");
			return subDialog.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the moniker qualifier for a ModelElement.
		/// </summary>
		/// <param name="directory">The directory.</param>
		/// <param name="element">The ModelElement instance for which the moniker qualifier is computed.</param>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameters

			Debug.Assert(directory != null);
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}

			Debug.Assert(element != null);
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion

			// Monikers carry no qualifier because the Id alone identifies the element.
			return string.Empty;
		}
		#endregion
	}
}
