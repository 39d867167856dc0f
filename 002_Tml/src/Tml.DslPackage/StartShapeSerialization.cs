using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Globalization;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	public class StartShapeSerializer : NodeShapeSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of 'StartShapeSerializer'.
		/// </summary>
		public StartShapeSerializer()
		{
		}

		/// <summary>
		/// Gets the XmlTagName that identifies this type from any other type.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "startShape";
			}
		}

		/// <summary>
		/// Gets the XmlTagName that identifies a reference to an instance of this type.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "startShapeMoniker";
			}
		}

		/// <summary>
		/// Gets the XmlAttributeName that holds a reference to an instance of this type.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}

		/// <summary>
		/// Consume Xml and use it to update the properties of 'element'.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext instance that encapsulates state information for the serialization process.</param>
		/// <param name="element">If reader is well-formed, then element is an instance of the class that the domain model maps to the XmlTagName. Otherwise element is null.</param>
		/// <param name="reader">The reader from which to obtain the Xml data. The reader is positioned on the beginning of the XmlTagName element.</param>
		[SuppressMessage("Microsoft.Diagnostics", "CA1800:ReviewCodeForPotentialBoxingOverheads", Justification = "CallingConventionHelper.Equals(string, string) boxing is required to convert to IEquitable<string>.Equals(string).")]
		[SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.GC.Collect", Justification = "If the root element is abandoned because it was malformed, then a collection is explicitly requested so the unneeded partition to which it belongs can be garbage collected.")]
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Read the attributes.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read the child elements.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						base.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Returns an instance of an element described by the XmlTagName when 'StartShape' is the base class for more than one class.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext instance that encapsulates state information for the serialization process.</param>
		/// <param name="reader">The reader from which to obtain the Xml data. The reader is positioned on the beginning of the XmlTagName element.</param>
		/// <param name="partition">The partition to which the instance of the element described by the XmlTagName belongs to.</param>
		/// <returns>An instance of an element described by the XmlTagName when class 'StartShape' is the base class for more than one class.</returns>
		[SuppressMessage("Microsoft.Diagnostics", "CA1800:ReviewCodeForPotentialBoxingOverheads", Justification = "CallingConventionHelper.Equals(string, string) boxing is required to convert to IEquitable<string>.Equals(string).")]
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;
				if (string.Compare(xmlTagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);

					DomainClassInfo derivedClass = null;
					if (this.derivedClasses.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
					{
						StartShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as StartShapeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Returns an instance of an element described by the XmlTagName.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext instance that encapsulates state information for the serialization process.</param>
		/// <param name="reader">The reader from which to obtain the Xml data. The reader is positioned on the beginning of the XmlTagName element.</param>
		/// <param name="partition">The partition to which the instance of the element described by the XmlTagName belongs to.</param>
		/// <returns>An instance of an element described by the XmlTagName.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string attrValue = reader.GetAttribute("Id");
			
			Guid elementId;
			try
			{
				if (string.IsNullOrEmpty(attrValue))
				{
					elementId = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);

				}
				else
				{
					elementId = new Guid(attrValue);

				}
				ModelElement newElement = new StartShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));

				return newElement;
			}
			catch (ArgumentNullException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attrValue);
				return null;
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attrValue);
				return null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attrValue);
				return null;
			}
		}

		/// <summary>
		/// Helper method to construct a dictionary which maps derived types XmlTagNames to the derived DomainClassInfo.
		/// </summary>
		/// <param name="serializationContext">Read context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory instance.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(StartShape.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainClass.AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					Type implementationClass = derivedClassInfo.ImplementationClass;
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));
								this.derivedClasses.Add(xmlTagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a deferred Moniker for an instance of 'StartShape' described by the XmlTagName.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext instance that encapsulates state information for the serialization process.</param>
		/// <param name="reader">The reader from which to obtain the Xml data. The reader is positioned on the beginning of the MonikerTagName element.</param>
		/// <param name="sourceRolePlayer">The source element of the relationship described by relDomainClassId.</param>
		/// <param name="relDomainClassId">Describes the relationship between StartShape and a sourceRolePlayer.</param>
		/// <param name="partition">The partition to which the instance of the element described by the XmlTagName belongs to.</param>
		/// <returns>A deferred Moniker for an instance of 'StartShape'.</returns>
		[SuppressMessage("Microsoft.Diagnostics", "CA1800:ReviewCodeForPotentialBoxingOverheads", Justification = "CallingConventionHelper.Equals(string, string) boxing is required to convert to IEquitable<string>.Equals(string).")]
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

			Moniker newMoniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;

				// Incorporate the serializer for this type.
				if (string.Compare(xmlTagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Incorporate the specialized serializers for this type.
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClassMonikers != null);

					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
					{
						StartShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as StartShapeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Returns a deferred Moniker for an instance of 'StartShape' described by the XmlTagName.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext instance that encapsulates state information for the serialization process.</param>
		/// <param name="reader">The reader from which to obtain the Xml data. The reader is positioned on the beginning of the MonikerTagName element.</param>
		/// <param name="sourceRolePlayer">The source element of the relationship described by relDomainClassId.</param>
		/// <param name="relDomainClassId">Describes the relationship between StartShape and a sourceRolePlayer.</param>
		/// <param name="partition">The partition to which the instance of the element described by the XmlTagName belongs to.</param>
		/// <returns>A deferred Moniker for an instance of 'StartShape'.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string attrValue = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// We use the shape's ID (Guid) as its Moniker (string)
			if (string.IsNullOrEmpty(attrValue))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				Guid attrGuidValue = new Guid(attrValue);
				attrValue = attrGuidValue.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				Moniker newMoniker = new Moniker(new MonikerKey(attrValue, relDomainClassId, StartShape.DomainClassId, partition.Store), partition.Store);
				newMoniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					newMoniker.Line = lineInfo.LineNumber;
					newMoniker.Column = lineInfo.LinePosition;
				}
				return newMoniker;
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), attrValue);
				return null;
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), attrValue);
				return null;
			}
		}

		/// <summary>
		/// Helper method to construct a dictionary which maps derived types MonikerTagNames to the derived DomainClassInfo
		/// </summary>
		/// <param name="serializationContext">Read context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory instance></param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(StartShape.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainClass.AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
							this.derivedClassMonikers.Add(monikerTagName, derivedClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Consume the instance of the element described by the XmlTagName and convert it into XmlData written to the XmlWriter.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext instance that encapsulates state information for the serialization process.</param>
		/// <param name="element">The model element to write.</param>
		/// <param name="writer">The XmlWriter to which to write the Xml data.</param>
		/// <param name="sourceRolePlayer">The source element of the relationship described by relSerializer.</param>
		/// <param name="relSerializer">The serializer for the relationship between this type instance and a sourceRolePlayer.</param>
		[SuppressMessage("Microsoft.Diagnostics", "CA1800:ReviewCodeForPotentialBoxingOverheads", Justification = "CallingConventionHelper.Equals(string, string) boxing is required to convert to IEquitable<string>.Equals(string).")]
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

			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Consume the instance of the element described by the XmlTagName and convert it into XmlData written to the XmlWriter.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext instance that encapsulates state information for the serialization process.</param>
		/// <param name="element">The model element to write.</param>
		/// <param name="writer">The XmlWriter to which to write the Xml data.</param>
		/// <param name="rootElementSettings">Root element read/write settings (schemaTargetNamespace, dslVersion).</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// Write the opening tag and the namespace.
			if ((rootElementSettings != null) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			// Write the new DSL Version number
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			
			// Write the element identifier for reference fix-up.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write out the custom properties.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write out the child elements.
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}

			// Write the closing tag.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Generate a fix-up identifier (qualified name/Moniker) for an instance of 'StartShape'.
		/// </summary>
		/// <param name="directory">A DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">Model element instance.</param>
		/// <returns>A qualified name that is unique within the context of directory.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			// We cannot use the element name automatically generated by the code gen as it is not unique.
			// Since we have a reasonable GUID, we would use the id.
			StartShape instance = element as StartShape;
			Debug.Assert(instance != null, "Expecting an instance of " + "StartShape!");

			return instance.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Get the fixup qualifier for an instance of 'StartShape'.
		/// </summary>
		/// <param name="directory">A DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">Model element instance.</param>
		/// <returns>A string.Empty.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			return string.Empty;
		}
	}
}
