#pragma warning disable 1591

using System.Diagnostics.CodeAnalysis;

namespace Caldetix.Studio.Tml
{
	#region TransitionConnectorSerializer
	/// <summary>
	/// Serializer for TransitionConnector (and, through TryCreateInstance, its derived connectors).
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated code.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
	[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Generated code.")]
	public class TransitionConnectorSerializer : global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShapeSerializer {
		#region Constructor

		/// <summary>
		/// TransitionConnectorSerializer Constructor.
		/// </summary>
		public TransitionConnectorSerializer()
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
		private static readonly string XmlTagNameString = "transitionConnector";

		/// <summary>
		/// The XML tag name for monikers.
		/// </summary>
		public override string MonikerTagName {
		[global::System.Diagnostics.DebuggerStepThrough]
			get { return MonikerTagNameString; }
		}
		private static readonly string MonikerTagNameString = string.Empty;

		/// <summary>
		/// The XML attribute name for monikers.
		/// </summary>
		public override string MonikerAttributeName {
		[global::System.Diagnostics.DebuggerStepThrough]
			get { return MonikerAttributeNameString; }
		}
		private static readonly string MonikerAttributeNameString = string.Empty;

		/// <summary>
		/// Read instance data from the XML.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="element">This is the element which the reader is positioned at.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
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

			if (!serializationContext.Result.Failed) {
				if (!reader.IsEmptyElement) {
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
						// Read elements.
						this.ReadElements(serializationContext, element, reader);

						// Ensure reader progresses through the XML even when we ignore invalid nodes.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
							global::Caldetix.Studio.Tml.TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read properties from attributes (the connector's route: edgePoints, fixedFrom, fixedTo).
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="element">This is the element which the reader is positioned at.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Create instance, requires derived class to provide implementation or just return null.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		/// <param name="partition">This is the partition to create the instance in.</param>
		/// <returns>Returns an instance of TransitionConnector or null.</returns>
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
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) {
				string localName = reader.LocalName;
				if (string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0) {
					// Creating instance for SerializerBase.
					newElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else {

					if (derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					global::System.Diagnostics.Debug.Assert(derivedClasses != null, "Unexpected null reference, derivedClasses!");
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
					if (derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null) {
						global::Caldetix.Studio.Tml.TransitionConnectorSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as global::Caldetix.Studio.Tml.TransitionConnectorSerializer;
						global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Create instance of TransitionConnector (connectors are written without an Id: they get a new one).
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		/// <param name="partition">This is the partition to create the instance in.</param>
		/// <returns>Returns an instance of TransitionConnector.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			return new global::Caldetix.Studio.Tml.TransitionConnector(partition);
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
		/// <param name="domainDataDirectory">The domain data directory.</param>
		[SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Generated code.")]
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			global::System.Diagnostics.Debug.Assert(derivedClasses == null, "Unexpected call to construct the derived classes lookup table more than once.");
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(global::Caldetix.Studio.Tml.TransitionConnector.DomainClassId);
			global::System.Diagnostics.Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = domainClass.AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach(global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					global::System.Type implementationClass = derivedDomainClass.ImplementationClass;
					if (!implementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (derivedSerializer != null)
						{
							string xmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								global::System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(xmlTagName));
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
		/// Create a moniker instance from the XML: connectors cannot be monikerized, so there is none.
		/// </summary>
		/// <param name="serializationContext">This is the serialization context.</param>
		/// <param name="reader">This is the reader to be read from.</param>
		/// <param name="sourceRolePlayer">ModelElement that is the target of the Moniker.</param>
		/// <param name="relDomainClassId">Id of the relationship domain class.</param>
		/// <param name="partition">This is the partition to create the element in.</param>
		/// <returns>null: no moniker is written for a connector.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			return null;
		}

		#endregion

		#endregion // DomainClassXmlSerializer methods

		#region PresentationElementXmlSerializer methods

		/// <summary>
		/// Write moniker to XML, but will never be called.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The diagram element to be written.</param>
		/// <param name="writer">The writer to be written to.</param>
		/// <param name="sourceRolePlayer">ModelElement that is the target of the Moniker.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer for the relationship being serialized.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sourceRolePlayer", Justification = "Generated code."), SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "relSerializer", Justification = "Generated code.")]
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
			global::Caldetix.Studio.Tml.TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "TransitionConnector");
		}

		/// <summary>
		/// Write instance data to the XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to be written.</param>
		/// <param name="writer">The writer to be written to.</param>
		/// <param name="rootElementSettings">This parameter is not NULL if this instance is root instance.</param>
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
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed) {
				// Write the elements.
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write instance properties as attributes to the XML (the connector's route: edgePoints, fixedFrom, fixedTo).
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to be written.</param>
		/// <param name="writer">The writer to be written to.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer) {
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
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
			global::Caldetix.Studio.Tml.TransitionConnector instanceOfTransitionConnector = element as global::Caldetix.Studio.Tml.TransitionConnector;
			global::System.Diagnostics.Debug.Assert(instanceOfTransitionConnector != null, "Expecting an instance of TransitionConnector!");
			global::Microsoft.VisualStudio.Modeling.ModelElement embeddor = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instanceOfTransitionConnector);
			if (embeddor != null) {
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(embeddor.GetDomainClass().Id);
				global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + embeddor.GetDomainClass().Name + "!");
				return serializer.CalculateQualifiedName(directory, embeddor);
			} else {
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
			global::Caldetix.Studio.Tml.TransitionConnector instanceOfTransitionConnector = element as global::Caldetix.Studio.Tml.TransitionConnector;
			global::System.Diagnostics.Debug.Assert(instanceOfTransitionConnector != null, "Expecting an instance of TransitionConnector!");
			global::Microsoft.VisualStudio.Modeling.ModelElement embeddor = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instanceOfTransitionConnector);
			if (embeddor != null) {
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(embeddor.GetDomainClass().Id);
				global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + embeddor.GetDomainClass().Name + "!");
				return serializer.GetMonikerQualifier(directory, embeddor);
			} else {
				return string.Empty;
			}
		}
		#endregion // PresentationElementXmlSerializer methods
	}
	#endregion //TransitionConnectorSerializer
}
#pragma warning restore 1591
