#pragma warning disable 1591

using System.Diagnostics.CodeAnalysis;

namespace Caldetix.Studio.Tml
{
	#region MultiPathTransitionConnectorSerializerBase
	/// <summary>
	/// Reads and writes the multiPathTransitionConnector element. TransitionConnectorSerializer
	/// handles the shared attributes and child elements. This class adds the labelPosition
	/// attribute and sends derived tag names to their own serializers.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated code.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
	[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Generated code.")]
	[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Generated code.")]
	public abstract class MultiPathTransitionConnectorSerializerBase : global::Caldetix.Studio.Tml.TransitionConnectorSerializer {
		#region Constructor

		/// <summary>
		/// MultiPathTransitionConnectorSerializer Constructor.
		/// </summary>
		protected MultiPathTransitionConnectorSerializerBase()
			: base() {
	}

		#endregion //Constructor

		#region DomainClassXmlSerializer methods

		#region ReadXml methods

		/// <summary>
		/// Our XML tag name (which is the simple class name without the Serializer suffix).
		/// </summary>
		public override string XmlTagName {
		[global::System.Diagnostics.DebuggerStepThrough]
			get { return XmlTagNameString; }
		}
		/// <summary>
		/// Must stay equal to the tag that Write emits. TryCreateInstance compares incoming local
		/// names against it with a current-culture comparison, so renaming it breaks reading
		/// existing files.
		/// </summary>
		private static readonly string XmlTagNameString = "multiPathTransitionConnector";

		/// <summary>
		/// The XML tag name for monikers.
		/// </summary>
		public override string MonikerTagName {
		[global::System.Diagnostics.DebuggerStepThrough]
			get { return MonikerTagNameString; }
		}
		/// <summary>
		/// Empty, so this class defines no moniker form of its own. A derived serializer must
		/// return a non-empty value to be found by TryCreateMonikerInstance.
		/// </summary>
		private static readonly string MonikerTagNameString = string.Empty;

		/// <summary>
		/// The XML attribute name for monikers.
		/// </summary>
		public override string MonikerAttributeName {
		[global::System.Diagnostics.DebuggerStepThrough]
			get { return MonikerAttributeNameString; }
		}
		/// <summary>
		/// Empty like MonikerTagName, because elements of this class are never written as monikers
		/// (see WriteMoniker).
		/// </summary>
		private static readonly string MonikerAttributeNameString = string.Empty;

		/// <summary>
		/// Read instance data from the XML.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="element">This is the element which the reader is positioned at.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Type.GetTypeFromHandle(System.RuntimeTypeHandle)", Justification = "Generated code."), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			// The asserts stop a debugger in debug builds. The throws still guard release builds,
			// where Debug.Assert is compiled out.
			global::System.Diagnostics.Debug.Assert(serializationContext != null, "Unexpected null serializationContext.");
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			global::System.Diagnostics.Debug.Assert(element != null, "Unexpected null element.");
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			global::System.Diagnostics.Debug.Assert(reader != null, "Unexpected null reader.");
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			// Read properties from attributes.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// Attribute parsing may have failed the context. In that case no children are read,
			// but the element is still skipped below.
			if (!serializationContext.Result.Failed) {
				// A self-closing element has no children to visit, so the reader goes straight to
				// the final Skip.
				if (!reader.IsEmptyElement) {
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Visits sibling child elements. It stops on failure, at end of input, or when
					// the reader reaches a non-element node such as the parent's end tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
						// Read elements.
						base.ReadElements(serializationContext, element, reader);
						
						// Ensure reader progresses through the XML even when we ignore invalid nodes.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
							// If the reader is still on an element, base.ReadElements did not
							// consume it. Reporting and skipping that element stops the loop from
							// revisiting the same node forever.
							global::Caldetix.Studio.Tml.TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Runs on every path, including failure, so the caller's reader always ends up past
			// this element.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read properties from attributes.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="element">This is the element which the reader is positioned at.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			// Base attributes are read first. labelPosition is read only if they left the context
			// unfailed.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Precondition: element must be a MultiPathTransitionConnector; the assert checks this
			// only in debug builds.
			global::Caldetix.Studio.Tml.MultiPathTransitionConnector instanceOfMultiPathTransitionConnector = element as global::Caldetix.Studio.Tml.MultiPathTransitionConnector;
			global::System.Diagnostics.Debug.Assert(instanceOfMultiPathTransitionConnector != null, "Expecting an instance of MultiPathTransitionConnector");
			if (!serializationContext.Result.Failed) {
				// Read property from attribute, 'labelPosition', of type Enum.
				string attrValue1 = reader.GetAttribute("labelPosition");
				// A missing attribute leaves LabelPosition at the value the instance already has.
				if (attrValue1 != null) {
					global::Caldetix.Studio.Tml.LabelPositionEnum enumValue;
					// The raw value is XML-unescaped before it is parsed as a LabelPositionEnum
					// name.
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(attrValue1), out enumValue)) {
						instanceOfMultiPathTransitionConnector.LabelPosition = enumValue;
					}
					else {
						// An unparsable value is reported and the property keeps its current
						// value; the read does not stop here.
						global::Caldetix.Studio.Tml.TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "labelPosition", typeof(global::Caldetix.Studio.Tml.LabelPositionEnum), attrValue1);
					}
				}
			}
		}

		/// <summary>
		/// Create instance, requires derived class to provide implementation or just return null.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		/// <param name="partition">This is the partition to create the instance in.</param>
		/// <returns>Returns an instance of MultiPathTransitionConnector or null.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			global::System.Diagnostics.Debug.Assert(serializationContext != null, "Unexpected null serializationContext.");
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			global::System.Diagnostics.Debug.Assert(reader != null, "Unexpected null reader.");
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			global::System.Diagnostics.Debug.Assert(partition != null, "Unexpected null partition.");
			if (partition == null) {
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.ModelElement newElement = null;
			// Returns null without creating anything in four cases: the context has failed, the
			// input is exhausted, the reader is not on an element, or the tag matches neither this
			// class nor a known descendant.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				string localName = reader.LocalName;
				// An exact tag match creates this class directly. Any other tag is tried against
				// the descendants.
				if (string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0) {
					// Creating instance for SerializerBase.
					newElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else {
					
					// Built lazily on the first non-matching tag, then reused for the life of this
					// serializer instance.
					if (derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					
					global::System.Diagnostics.Debug.Assert(derivedClasses != null, "Unexpected null reference, derivedClasses!");
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
					// An unknown tag is not treated as an error here. Null is returned and the
					// caller decides what to do.
					if (derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null) {
						// Relies on every registered descendant serializer deriving from
						// MultiPathTransitionConnectorSerializerBase; otherwise the cast yields
						// null.
						global::Caldetix.Studio.Tml.MultiPathTransitionConnectorSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as global::Caldetix.Studio.Tml.MultiPathTransitionConnectorSerializerBase;
						global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}	
			return newElement;
		}

		/// <summary>
		/// Create instance, requires derived class to provide implementation.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		/// <param name="partition">This is the partition to create the instance in.</param>
		/// <returns>Returns an instance of MultiPathTransitionConnector.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			// Only constructs the element in the partition. Properties and children are filled in
			// later by Read.
			return new global::Caldetix.Studio.Tml.MultiPathTransitionConnector(partition);
		}

		#region Derived Type Support

		/// <summary>
		/// Lookup table from xml tag name to DomainClassInfo of derived classes.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Construct derived classes lookup table, which maps from xml tag name to DomainClassInfo.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		[SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Generated code.")]
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Expected to run once per serializer instance. TryCreateInstance calls it only while
			// derivedClasses is null.
			global::System.Diagnostics.Debug.Assert(derivedClasses == null, "Unexpected call to construct the derived classes lookup table more than once.");
			// Uses the same current-culture comparison as the direct match in TryCreateInstance,
			// so both paths agree on which tags are equal.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.DomainClassId);
			global::System.Diagnostics.Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = domainClass.AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach(global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					global::System.Type implementationClass = derivedDomainClass.ImplementationClass;
					// Abstract implementation classes cannot be instantiated, so they are left out
					// of the table.
					if (!implementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (derivedSerializer != null)
						{
							string xmlTagName = derivedSerializer.XmlTagName;
							// Descendants with no serializer or an empty tag name cannot be
							// matched by tag, so they are skipped.
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								global::System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(xmlTagName));
								// Two descendants with the same tag would make Dictionary.Add
								// throw ArgumentException. The assert flags this earlier in debug
								// builds.
								this.derivedClasses.Add(xmlTagName, derivedDomainClass);
							}
						}
					}
				}
			}
		}

		#endregion // Derived Type Support
		#endregion

		#region Moniker methods

		/// <summary>
		/// Create a moniker instance from the XML.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		/// <param name="sourceRolePlayer">ModelElement that is the target of the Moniker, ie the role player id is that specified by the GetMonikerPropertyId.</param>
		/// <param name="relDomainClassId">Id of the relationship domain class.</param>
		/// <param name="partition">This is the partition to create the element in and the partition in which may be search for an existing element to reference.</param>
		/// <returns>A moniker instance suitable for restoring from XML or null if the moniker cannot be restored.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			global::System.Diagnostics.Debug.Assert(serializationContext != null, "Unexpected null serializationContext.");
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			global::System.Diagnostics.Debug.Assert(reader != null, "Unexpected null reader.");
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null, "Unexpected null sourceRolePlayer.");
			if (sourceRolePlayer == null) {
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			global::System.Diagnostics.Debug.Assert(partition != null, "Unexpected null partition.");
			if (partition == null) {
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.Moniker newMoniker = null;
			// Same guards as TryCreateInstance. Null is returned when the context has failed, at
			// end of input, when the reader is off an element, or on an unknown tag.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				string localName = reader.LocalName;
				// A match here calls this class's CreateMonikerInstance, which throws
				// NotSupportedException. Only derived serializers that override it produce
				// monikers.
				if (string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0) {
					// Creating instance for SerializerBase.
					newMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					
					// Built lazily and kept apart from derivedClasses, because it is keyed by
					// moniker tag names rather than element tag names.
					if (derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					
					global::System.Diagnostics.Debug.Assert(derivedClassMonikers != null, "Unexpected null reference, derivedClass!");
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null) {
						global::Caldetix.Studio.Tml.MultiPathTransitionConnectorSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as global::Caldetix.Studio.Tml.MultiPathTransitionConnectorSerializerBase;
						global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}			return newMoniker;
		}

		/// <summary>
		/// Create a moniker instance, requires derived class to provide implementation.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		/// <param name="sourceRolePlayer">ModelElement that is the target of the Moniker, ie the role player id is that specified by the GetMonikerPropertyId.</param>
		/// <param name="relDomainClassId">Id of the relationship domain class.</param>
		/// <param name="partition">This is the partition to create the element in and the partition in which may be search for an existing element to reference.</param>
		/// <returns>A moniker instance suitable for restoring from XML or null if the moniker cannot be restored.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			// Elements of this class cannot be referenced by moniker. WriteMoniker reports such an
			// attempt instead of writing anything.
			throw new global::System.NotSupportedException();
		}

		#region Derived Type Support

		/// <summary>
		/// Lookup table from moniker tag name to DomainClassInfo of derived classes.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Construct derived classes lookup table, which maps from xml tag name to DomainClassInfo.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		[SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Generated code.")]
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			global::System.Diagnostics.Debug.Assert(derivedClassMonikers == null, "Unexpected call to construct the derived classes lookup table more than once.");
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.DomainClassId);
			global::System.Diagnostics.Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = domainClass.AllDescendants;
			if (derivedDomainClasses != null)
			{
				// Unlike the element table, abstract descendants are not excluded. Any descendant
				// whose serializer has a non-empty moniker tag qualifies.
				foreach(global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedSerializer != null)
					{
						string monikerTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							global::System.Diagnostics.Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
							// Duplicate moniker tags among descendants would make Dictionary.Add
							// throw ArgumentException.
							this.derivedClassMonikers.Add(monikerTagName, derivedDomainClass);
						}
					}
				}
			}
		}

		#endregion // Derived Type Support
		#endregion

		#endregion // DomainClassXmlSerializer methods

		#region PresentationElementXmlSerializer methods

		/// <summary>
		/// Write moniker to XML, but will never be called.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The diagram element to be written.</param>
		/// <param name="writer">The writer to be written to.</param>
		/// <param name="sourceRolePlayer">ModelElement that is the target of the Moniker, ie the role player id is that specified by the GetMonikerPropertyId.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer for the relationship being serialized.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sourceRolePlayer", Justification = "Generated code."), SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "relSerializer", Justification = "Generated code.")]
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
			// Writes nothing. The attempt is only recorded as a serialization message on the
			// context.
			global::Caldetix.Studio.Tml.TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "MultiPathTransitionConnector");
		}

		/// <summary>
		/// Write instance data to the XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to be written.</param>
		/// <param name="writer">The writer to be written to.</param>
		/// <param name="rootElementSettings">This parameter is not NULL if this instance is root instance. In this case, it contains information about target schema namespace and version number to be written a prefix RootElementAttributes it must be written before any other attributes and it already contains xmlns and xmlns:xsi.</param>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Type.GetTypeFromHandle(System.RuntimeTypeHandle)", Justification = "Generated code.")]
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings) {
			global::System.Diagnostics.Debug.Assert(serializationContext != null, "Unexpected null serializationContext.");
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			global::System.Diagnostics.Debug.Assert(element != null, "Unexpected null element.");
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			global::System.Diagnostics.Debug.Assert(writer != null, "Unexpected null writer.");
			if (writer == null) {
				throw new global::System.ArgumentNullException("writer");
			}
			// The schema namespace is applied only when rootElementSettings is given and its
			// namespace is non-empty. Nested elements are written without an explicit namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Attributes must be written before any child element, as XmlWriter requires.
			// dslVersion above therefore precedes them.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed) {
				// Write the elements.
				base.WriteElements(serializationContext, element, writer);
			}
			// Runs even after a failure, so the WriteStartElement above is always balanced.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write instance properties as attributes to the XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to be written.</param>
		/// <param name="writer">The writer to be written to.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer) {
			// Base attributes come first. labelPosition is appended only if the context is still
			// unfailed.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			global::Caldetix.Studio.Tml.MultiPathTransitionConnector instanceOfMultiPathTransitionConnector = element as global::Caldetix.Studio.Tml.MultiPathTransitionConnector;
			global::System.Diagnostics.Debug.Assert(instanceOfMultiPathTransitionConnector != null, "Expecting an instance of MultiPathTransitionConnector");
			if (!serializationContext.Result.Failed) {
				// Write property as attribute 'labelPosition' of type Enum.
				global::Caldetix.Studio.Tml.LabelPositionEnum valueOflabelPosition = instanceOfMultiPathTransitionConnector.LabelPosition;
				// GetString can fail the context, which is why the result is checked again before
				// writing.
				string stringValueOflabelPosition = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<Caldetix.Studio.Tml.LabelPositionEnum>(serializationContext, valueOflabelPosition);
				if (!serializationContext.Result.Failed) {
					// The attribute is omitted when it equals "SourceTop", unless the context asks
					// for default values to be written. Omitting it loses nothing only while a new
					// instance starts at that value, because Read leaves LabelPosition untouched
					// when the attribute is absent.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringValueOflabelPosition, "SourceTop") != 0) {
						writer.WriteAttributeString("labelPosition", stringValueOflabelPosition);
					}
				}
			}
		}
		/// <summary>
		/// Calculate QualifiedName of the given element.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement for which QualifiedName needs to be determined, must be an instance of the corresponding DomainClass.</param>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
			global::System.Diagnostics.Debug.Assert(directory != null, "Unexpected null directory.");
			if (directory == null) {
				throw new global::System.ArgumentNullException("directory");
			}
			global::System.Diagnostics.Debug.Assert(element != null, "Unexpected null element.");
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			global::Caldetix.Studio.Tml.MultiPathTransitionConnector instanceOfMultiPathTransitionConnector = element as global::Caldetix.Studio.Tml.MultiPathTransitionConnector;
			global::System.Diagnostics.Debug.Assert(instanceOfMultiPathTransitionConnector != null, "Expecting an instance of MultiPathTransitionConnector!");
			// The qualified name comes entirely from the embedding chain; this class adds no part
			// of its own.
			global::Microsoft.VisualStudio.Modeling.ModelElement embeddor = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instanceOfMultiPathTransitionConnector);
			if (embeddor != null) {
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(embeddor.GetDomainClass().Id);
				global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + embeddor.GetDomainClass().Name + "!");
				// Recurses up the embedding chain until it reaches an element that has no
				// embedder.
				return serializer.CalculateQualifiedName(directory, embeddor);
			} else {
				// An element that is not embedded has an empty qualified name.
				return string.Empty;
			}
		}

		/// <summary>
		/// Calculate qualifier for Moniker of the given element.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement for which Moniker qualifier needs to be determined, must be an instance of the corresponding DomainClass.</param>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
			global::System.Diagnostics.Debug.Assert(directory != null, "Unexpected null directory.");
			if (directory == null) {
				throw new global::System.ArgumentNullException("directory");
			}
			global::System.Diagnostics.Debug.Assert(element != null, "Unexpected null element.");
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			global::Caldetix.Studio.Tml.MultiPathTransitionConnector instanceOfMultiPathTransitionConnector = element as global::Caldetix.Studio.Tml.MultiPathTransitionConnector;
			global::System.Diagnostics.Debug.Assert(instanceOfMultiPathTransitionConnector != null, "Expecting an instance of MultiPathTransitionConnector!");
			global::Microsoft.VisualStudio.Modeling.ModelElement embeddor = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instanceOfMultiPathTransitionConnector);
			if (embeddor != null) {
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(embeddor.GetDomainClass().Id);
				global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + embeddor.GetDomainClass().Name + "!");
				// Same delegation as CalculateQualifiedName. The qualifier is that of the nearest
				// embedding element, or empty when there is none.
				return serializer.GetMonikerQualifier(directory, embeddor);
			} else {
				return string.Empty;
			}
		}
		#endregion // PresentationElementXmlSerializer methods
	}
	#endregion //MultiPathTransitionConnectorSerializerBase
}
#pragma warning restore 1591
