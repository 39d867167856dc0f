/*
 * Reads and writes DataFetchShape diagram elements as XML, both as full elements and as moniker
 * references used by relationships. On load, TryCreateInstance matches the current tag against
 * "dataFetchShape" or against a derived class's tag. CreateInstance then builds the element from
 * its "Id" attribute, and Read consumes its attributes and child elements. Moniker references go
 * through TryCreateMonikerInstance and CreateMonikerInstance, which parse the same Guid form that
 * WriteMoniker emits through CalculateQualifiedName. Each serializer instance caches two
 * tag-to-class lookup tables, one for element tags and one for moniker tags, and builds each the
 * first time a tag fails to match this class directly.
 */
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
	#region Base Serializer Class
	/// <summary>
	/// Abstract base holding the XML logic, with DataFetchShapeSerializer as its concrete form.
	/// Serializers for derived shape classes are fetched from the directory and cast to this type,
	/// so they must inherit it to take part in tag dispatch.
	/// </summary>
	public abstract class DataFetchShapeSerializerBase : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShapeSerializer
	{
		/// <summary>
		/// Maps XML element tag names of non-abstract descendant domain classes to their class
		/// info, using case-sensitive current-culture comparison. It stays null until
		/// TryCreateInstance first meets a tag other than this class's own.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same kind of map for moniker tag names, built lazily by TryCreateMonikerInstance. Unlike
		/// derivedClasses, it also includes abstract descendants, because no abstract check is made
		/// when it is filled.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		protected DataFetchShapeSerializerBase()
		{
		}

		#region Xml element tag names

		/// <summary>
		/// Returns the Xml element tag name which represents this ModelElement type.
		/// </summary>
		public override string XmlTagName { [global::System.Diagnostics.DebuggerStepThrough] get { return "dataFetchShape"; } }

		/// <summary>
		/// Returns the Xml element tag name which represents the moniker for this ModelElement type.
		/// </summary>
		public override string MonikerTagName { [global::System.Diagnostics.DebuggerStepThrough] get { return "dataFetchShapeMoniker"; } }

		/// <summary>
		/// Returns the Xml attribute name which stores the moniker for this ModelElement type.
		/// </summary>
		public override string MonikerAttributeName { [global::System.Diagnostics.DebuggerStepThrough] get { return "Id"; } }

		#endregion

		#region Read and CreateInstance methods

		/// <summary>
		/// Reads the attributes and child elements that represent the properties and
		/// relationships of an instance of this class.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader)
		{
			// Every public entry point checks its arguments twice: the assertion stops debug
			// builds, and the exception is thrown in every build.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) { throw new global::System.ArgumentNullException("serializationContext"); }
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) { throw new global::System.ArgumentNullException("element"); }
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) { throw new global::System.ArgumentNullException("reader"); }

			// Attributes are read before any child element; if that reports a failure, the
			// children are not read at all.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// An empty element such as <dataFetchShape Id="..."/> has no children, so only the
				// final Skip runs.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// On each pass, ReadElements consumes the child elements it recognises. If the
					// reader is still on an element afterwards, that element was not recognised;
					// it is reported and skipped so the loop always moves forward.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Moves the reader past the end of this element, so the caller resumes at whatever
			// follows it. The method therefore expects the reader to start on this element's start
			// tag.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Creates an instance of this class if the serializer can match it to the 
		/// Xml element encountered in the file.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) { throw new global::System.ArgumentNullException("serializationContext"); }
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) { throw new global::System.ArgumentNullException("reader"); }
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) { throw new global::System.ArgumentNullException("partition"); }
			ModelElement result = null;
			// Returns null, meaning no match, if an earlier step already failed, the reader is at
			// end of input, or the reader is not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The tag comparison is case-sensitive. For example, "DataFetchShape" does not
				// match "dataFetchShape" and falls through to the derived-class lookup.
				if (string.Compare(localName, XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// Create the existing exact class
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Check if it matches any Xml element tag name of the derived classes
					if (this.derivedClasses == null) { this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory); }
					global::System.Diagnostics.Debug.Assert(this.derivedClasses != null);
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// A tag missing from the table leaves result null, so unknown elements produce
					// no instance here.
					if (this.derivedClasses.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// CreateInstance is virtual, so the derived class's own serializer
						// allocates an instance of the derived type rather than a DataFetchShape.
						DataFetchShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DataFetchShapeSerializerBase;
						global::System.Diagnostics.Debug.Assert(serializer != null, string.Concat("Cannot find serializer for ", derivedClassInfo.Name, "!"));
						result = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Allocates a new uninitialized instance of this class if the within the specified partition.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The Id written by Write is read back here, so a round trip keeps each element's
			// identity.
			string idString = reader.GetAttribute("Id");
			System.Guid id;
			ModelElement instance;
			try
			{
				// A missing or empty Id does not stop loading. A fresh Guid is generated, a
				// MissingId message is reported, and the element is still created with the new id.
				if (string.IsNullOrEmpty(idString))
				{
					id = System.Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed string makes the Guid constructor throw. The catch blocks below
					// turn that into an InvalidPropertyValue message and a null result.
					id = new System.Guid(idString);
				}
				// The id is passed as a property assignment at construction, so the element
				// carries the file's id from the start and moniker references to it can resolve.
				instance = new DataFetchShape(partition, new[] { new Microsoft.VisualStudio.Modeling.PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
			}
			catch (global::System.ArgumentNullException)
			{
				// All three catch blocks report the same invalid-value message for "Id" and return
				// null, so no element is created for that XML element.
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
				return null;
			}
			catch (global::System.FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
				return null;
			}
			catch (global::System.OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
				return null;
			}
			return instance;
		}

		/// <summary>
		/// Fills derivedClasses once for this serializer instance. Descendants that have no
		/// serializer or have an empty tag name are left out and can never match.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			global::System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo thisDomainClass = domainDataDirectory.GetDomainClass(DataFetchShapeBase.DomainClassId);
			global::System.Diagnostics.Debug.Assert(thisDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = thisDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in allDescendants)
				{
					// Skip the abstract classes since they cannot be instantiated
					global::System.Type implClass = domainClass.ImplementationClass;
					if (!implClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// A duplicate tag triggers this assertion in debug builds, and
								// Dictionary.Add throws ArgumentException in any build.
								global::System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(xmlTagName));
								this.derivedClasses.Add(xmlTagName, domainClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Constructs an uninitialized moniker for this class if the serializer
		/// can match it to the Xml element encountered in the file.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) { throw new global::System.ArgumentNullException("serializationContext"); }
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) { throw new global::System.ArgumentNullException("reader"); }
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) { throw new global::System.ArgumentNullException("sourceRolePlayer"); }
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) { throw new global::System.ArgumentNullException("partition"); }
			global::Microsoft.VisualStudio.Modeling.Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The exact moniker tag is "dataFetchShapeMoniker"; any other tag is looked up
				// among the derived monikers.
				if (string.Compare(localName, MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// Create the existing exact class
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check if it matches any Xml element tag name of the derived classes
					if (this.derivedClassMonikers == null) { this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory); }
					global::System.Diagnostics.Debug.Assert(this.derivedClassMonikers != null);
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// As in TryCreateInstance, the call dispatches virtually so a derived
						// serializer can build its own moniker.
						DataFetchShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DataFetchShapeSerializerBase;
						global::System.Diagnostics.Debug.Assert(serializer != null, string.Concat("Cannot find serializer for ", derivedClassInfo.Name, "!"));
						result = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Constructs an uninitialized moniker for this class within the specified partition.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The qualifier comes from the "Id" attribute after XML unescaping. An empty value is
			// reported as a missing moniker and yields null.
			string qualifier = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(qualifier))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					// Parsing and re-formatting with "D" normalises the text to the lowercase,
					// hyphenated, brace-free form that CalculateQualifiedName writes. For example,
					// an upper-case or braced Guid becomes the same string as the plain form, so
					// both resolve to one key.
					System.Guid guid = new System.Guid(qualifier);
					qualifier = guid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
					System.Guid classId = relDomainClassId;
					// The key combines the qualifier, the relationship class passed in by the
					// caller, and DataFetchShape's own class id, so the same Guid under different
					// relationships gives different keys.
					global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(qualifier, classId, DataFetchShapeBase.DomainClassId, partition.Store), partition.Store);
					// Records the file location and, when the reader provides line information,
					// the line and column where the reference appears.
					moniker.Location = serializationContext.Location;
					global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
					if (lineInfo != null)
					{
						moniker.Line = lineInfo.LineNumber;
						moniker.Column = lineInfo.LinePosition;
					}
					return moniker;
				}
				catch (global::System.FormatException)
				{
					// Both catch blocks report the invalid Guid text and return null, so no
					// moniker is created for that reference.
					TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), qualifier);
					return null;
				}
				catch (global::System.OverflowException)
				{
					TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), qualifier);
					return null;
				}
			}
		}

		/// <summary>
		/// Fills derivedClassMonikers once for this serializer instance from every descendant that
		/// has a serializer and a non-empty moniker tag.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			global::System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo thisDomainClass = domainDataDirectory.GetDomainClass(DataFetchShapeBase.DomainClassId);
			global::System.Diagnostics.Debug.Assert(thisDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = thisDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in allDescendants)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string xmlTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTagName))
						{
							// As with element tags, a duplicate moniker tag asserts in debug
							// builds and makes Add throw in any build.
							global::System.Diagnostics.Debug.Assert(!this.derivedClassMonikers.ContainsKey(xmlTagName));
							this.derivedClassMonikers.Add(xmlTagName, domainClass);
						}
					}
				}
			}
		}

		#endregion

		#region Write methods

		/// <summary>
		/// Writes an Xml element representing the moniker for this instance. The serializer
		/// factory calls this method if it can match the ModelElement type.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) { throw new global::System.ArgumentNullException("serializationContext"); }
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) { throw new global::System.ArgumentNullException("element"); }
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) { throw new global::System.ArgumentNullException("writer"); }
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) { throw new global::System.ArgumentNullException("sourceRolePlayer"); }
			global::System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null) { throw new global::System.ArgumentNullException("relSerializer"); }

			// The qualifier is the element's Id in "D" form, the same text that
			// CreateMonikerInstance parses back into a Guid.
			string qualifier = CalculateQualifiedName(serializationContext.Directory, element);
			global::System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(qualifier));

			// Produces <dataFetchShapeMoniker Id="..."/>, the form that TryCreateMonikerInstance
			// matches on its exact-tag path.
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, qualifier);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes an Xml element representing this instance and its properties and
		/// recursively writes Xml elements representing nested instances and relationships.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) { throw new global::System.ArgumentNullException("serializationContext"); }
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) { throw new global::System.ArgumentNullException("element"); }
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) { throw new global::System.ArgumentNullException("writer"); }
			// The target namespace is used only when root settings supply a non-empty one;
			// otherwise the element is written without a namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else writer.WriteStartElement(XmlTagName);
			if (rootElementSettings != null && rootElementSettings.Version != null)
			writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Id is written before the other properties, which matches CreateInstance reading it
			// straight from the start tag.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, (element), writer);
			// Child elements are skipped if writing the attributes failed, but the end element is
			// still written so the XML stays balanced.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, (element), writer);
			}
			writer.WriteEndElement();
		}

		#endregion

		#region QualifiedName and MonikerQualifier methods

		/// <summary>
		/// Calculates a moniker qualifier string from this instance.
		/// Called by the BCL serializer factories to determine the moniker qualifier to use
		/// when encountering a ModelElement that is not being serialized with an explicit moniker.
		/// </summary>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, ModelElement element)
		{
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) { throw new global::System.ArgumentNullException("directory"); }
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) { throw new global::System.ArgumentNullException("element"); }
			// The element must be a DataFetchShape; the assertion reports any other type in debug
			// builds.
			DataFetchShape instance = element as DataFetchShape;
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of DataFetchShape!");
			// Guid formatting ignores the format provider, so the result is the same 36-character
			// lowercase form under every culture.
			return instance.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Generates a qualifier string for the moniker for this instance used to locate
		/// existing elements for use in a relationship. A moniker-reference-only serializer
		/// calls this method if it can match the ModelElement type.
		/// </summary>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, ModelElement element)
		{
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) { throw new global::System.ArgumentNullException("directory"); }
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) { throw new global::System.ArgumentNullException("element"); }
			// Returns an empty string for every element; moniker qualifiers for this class come
			// from CalculateQualifiedName instead.
			return string.Empty;
		}

		#endregion
	}
	#endregion

	#region DataFetchShapeSerializer
	/// <summary>
	/// Concrete serializer that adds nothing to the base and is the form that can be instantiated
	/// and registered.
	/// </summary>
	public class DataFetchShapeSerializer : DataFetchShapeSerializerBase
	{
		public DataFetchShapeSerializer()
		{
		}
	}
	#endregion
}
