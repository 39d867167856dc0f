#pragma warning disable 1591 // disable warning about missing comments
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using System.Diagnostics.CodeAnalysis;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// This impl class provides serialization for the <see cref="Grammar"/> domain class.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code.")]
	public class GrammarSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Maps XML tag names to concrete descendant classes. It stays null until the first tag
		/// other than "grammar" is read.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names to descendant classes. It stays null until the first moniker
		/// lookup.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// GrammarSerializer Constructor.
		/// </summary>
		public GrammarSerializer()
		{
		}
		#endregion //Constructor

		#region Public methods
		/// <summary>
		/// Gets the Xml tag name. This tag delimits the beginning of serialized data for this class.
		/// </summary>
		/// <value>Returns <c>"grammar"</c></value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "grammar"; }
		}

		/// <summary>
		/// Gets the Xml tag name for monikers. This tag should delimit the beginning of serialized moniker data for this class.
		/// </summary>
		/// <value>Returns <c>string.Empty</c></value>
		public override string MonikerTagName
		{
			// An empty moniker tag means Grammar itself has no serialized moniker form.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the name of the Xml attribute serialized to identify a serialized moniker.
		/// </summary>
		/// <value>Returns <c>string.Empty</c></value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Reads moniker and domain class properties and create a new moniker from the serialized data.
		/// </summary>
		/// <param name="serializationContext">Serialization context </param>
		/// <param name="element">Model element corresponding to the serialized data</param>
		/// <param name="reader">The reader object from which to read the serialized data</param>
		/// <exception cref="ArgumentNullException">Any of the parameters is null</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			// The null checks throw even in release builds, where Debug.Assert is not compiled in.
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);
            
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						// We  should have all the attributes and directly owned children serialized. If anything is left over,
						// ignore it. This means that we can actually deal with versioning of the serialization format where we
						// add more attributes or child elements.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// ReadElements reads nothing here, so every child element lands in
							// this branch; skipping it is what moves the reader forward, and
							// without the skip the loop would see the same element forever.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// This runs on every path, including failure and an empty element, so the reader
			// always ends past this element and the caller resumes at the next node.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		/// <summary>
		/// SerializationHelper that reads properties as attributes
		/// </summary>
		/// <param name="serializationContext">Serialization context </param>
		/// <param name="element">Model element corresponding to the serialized data</param>
		/// <param name="reader">The reader object from which to read the serialized data</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Grammar instanceOfGrammar = element as Grammar;
			Debug.Assert(instanceOfGrammar != null, "Expecting an instance of Grammar");

			// Each attribute is read only while no failure has been recorded, so one failure stops
			// all later attributes.
			if (!serializationContext.Result.Failed)
			{
				string localizedPropertyValue = reader.GetAttribute("type");
				if (localizedPropertyValue != null)
				{
                    GrammarTypeEnum value;
                    // The value is unescaped before parsing. A value that cannot be parsed is
                    // reported and ignored, and the property keeps its current value.
                    if (SerializationUtilities.TryGetValue<GrammarTypeEnum>(SerializationUtilities.UnescapeXmlString(localizedPropertyValue), out value))
                    {
                        instanceOfGrammar.@Type = value;
                    }
                    else
                    {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(GrammarTypeEnum), localizedPropertyValue);
					}
				}
			}
            
			if (!serializationContext.Result.Failed)
			{
				string localizedPropertyValue = reader.GetAttribute("input");
				if (localizedPropertyValue != null)
				{
                    string value;
                    // The same parse-or-report rule applies to the string-typed input.
                    if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(localizedPropertyValue), out value))
                    {
                        instanceOfGrammar.@Input = value;
                    }
                    else
                    {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "input", typeof(string), localizedPropertyValue);
					}
				}
			}
            
			if (!serializationContext.Result.Failed)
			{
				string localizedPropertyValue = reader.GetAttribute("mode");
				if (localizedPropertyValue != null)
				{
                    GrammarModeEnum value;
                    // An unparsable mode is reported and ignored, and Mode keeps its current
                    // value.
                    if (SerializationUtilities.TryGetValue<GrammarModeEnum>(SerializationUtilities.UnescapeXmlString(localizedPropertyValue), out value))
                    {
                        instanceOfGrammar.@Mode = value;
                    }
                    else
                    {
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "mode", typeof(GrammarModeEnum), localizedPropertyValue);
					}
				}
			}
            
		}
        
		/// <summary>
		/// SerializationHelper that reads Xml elements
		/// </summary>
		/// <param name="serializationContext">Serialization context </param>
		/// <param name="element">Model element corresponding to the serialized data</param>
		/// <param name="reader">The reader object from which to read the serialized data</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
        
		/// <summary>
		/// Reads the element domain class properties and create a new model element from the serialized data.
		/// </summary>
		/// <param name="serializationContext">Serialization context </param>
		/// <param name="reader">The reader object from which to read the serialized data</param>
		/// <param name="partition">Partition into which the element will be loaded</param>
		/// <returns>loaded and deserialized ModelElement instance</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
            
			ModelElement element = null;
			// After a failure, at end of input, or when not on an element, no instance is created
			// and null is returned.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;
				// An exact "grammar" tag creates this class directly. Any other tag is treated as
				// a possible descendant's tag.
				if (string.Compare(readerLocalName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built on first use and then reused for the life of this
					// serializer instance.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);

					DomainClassInfo derivedClass = null;
					// An unknown tag, or one mapped to no class, returns null without consuming
					// the reader. The caller decides what to do with it.
					if (derivedClasses.TryGetValue(readerLocalName, out derivedClass) && derivedClass != null)
					{
						GrammarSerializer specificSerializer =
							serializationContext.Directory.GetSerializer(derivedClass.Id) as GrammarSerializer;
						// The serializer registered for each descendant is expected to derive from
						// GrammarSerializer, because it is called through that type.
						Debug.Assert(specificSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						// CreateInstance is called on the descendant's serializer directly. This
						// avoids another tag lookup and creates that descendant's own class.
						element = specificSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
        
		/// <summary>
		/// Create a new model element instance from the serialized data
		/// </summary>
		/// <param name="serializationContext">Serialization context </param>
		/// <param name="reader">The reader object from which to read the serialized data</param>
		/// <param name="partition">Partition into which the element will be loaded</param>
		/// <returns>A newly created ModelElement</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// This always creates a plain Grammar. Descendants are created through their own
			// serializers, as chosen in TryCreateInstance.
			return new Grammar(partition);
		}
		private void ConstructDerivedClassesLookupTable(
			SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			// The comparer uses current culture to match the tag comparison in TryCreateInstance.
			// Both must agree, or a tag found one way would be missed the other way.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootDomainClass = domainDataDirectory.GetDomainClass(Grammar.DomainClassId);
			Debug.Assert(rootDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			foreach (DomainClassInfo derivedClass in rootDomainClass.AllDescendants)
			{
				Type derivedClassType = derivedClass.ImplementationClass;
				// Abstract descendants are left out because they cannot be instantiated from a
				// tag. Descendants whose serializer has no tag name are also left out below.
				if (!derivedClassType.IsAbstract)
				{
					DomainClassXmlSerializer specificSerializer =
						serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (specificSerializer != null)
					{
						string elementTagName = specificSerializer.XmlTagName;
						if (!string.IsNullOrEmpty(elementTagName))
						{
							// The assert covers duplicate tags only in debug builds. In release
							// builds, Dictionary.Add throws ArgumentException when two descendants
							// share a tag.
							Debug.Assert(!derivedClasses.ContainsKey(elementTagName));
							derivedClasses.Add(elementTagName, derivedClass);
						}
					}
				}
			}
		}

		#region Moniker and relationship Serialization
		/// <summary>
		/// Read the moniker domain class properties and create a new moniker from the serialized data.
		/// Monikers should be created if and only if the element is actually persisted within this partition
		/// </summary>
		/// <param name="serializationContext">One item of contextual information needed to perform serialization actions</param>
		/// <param name="sourceRolePlayer">The ModelElement role player of the non-containing old DomainRole which will eventually include the read element as a role player.</param>
		/// <param name="reader">The reader object from which to read the serialized data</param>
		/// <param name="relDomainClassId">The Id of a relationship that supports monikers if the shared instance implements multiple relationships; <see cref="Guid.Empty"/> otherwise.</param>
		/// <param name="partition">Partition into which the element will be loaded</param>
		/// <returns>New moniker instance or <c>null</c></returns>
		/// <exception cref="ArgumentNullException">Any of the parameters is null</exception>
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
            
			// After a failure, at end of input, or when not on an element, no moniker is created
			// and null is returned.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;
				// MonikerTagName is empty here and an element's local name is not, so a grammar
				// tag never reaches CreateMonikerInstance, which would throw. Only descendants
				// whose serializers declare a moniker tag can produce a moniker.
				if (string.Compare(readerLocalName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);

					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(readerLocalName, out derivedClass) && derivedClass != null)
					{
						GrammarSerializer specificSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as GrammarSerializer;
						Debug.Assert(specificSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						moniker = specificSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
            
			return moniker;
		}

		/// <summary>
		/// Create a new moniker instance from the serialized data
		/// </summary>
		/// <param name="serializationContext">One item of contextual information needed to perform serialization actions</param>
		/// <param name="reader">The reader object from which to read the serialized data</param>
		/// <param name="sourceRolePlayer">The ModelElement role player of the non-containing old DomainRole which will eventually include the read element as a role player.</param>
		/// <param name="relDomainClassId">The Id of a relationship that supports monikers if the shared instance implements multiple relationships; <see cref="Guid.Empty"/> otherwise.</param>
		/// <param name="partition">Partition into which the element will be loaded</param>
		/// <returns>Newly created Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Grammar does not expose a Moniker. Throw
			throw new NotSupportedException();
		}
		private void ConstructDerivedClassMonikersLookupTable(
			SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootDomainClass = domainDataDirectory.GetDomainClass(Grammar.DomainClassId);
			Debug.Assert(rootDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Unlike the element lookup, this one does not filter out abstract descendants. Any
			// descendant whose serializer declares a non-empty moniker tag is added.
			foreach (DomainClassInfo derivedClass in rootDomainClass.AllDescendants)
			{
				DomainClassXmlSerializer specificSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
				if (specificSerializer != null)
				{
					string elementMonikerTagName = specificSerializer.MonikerTagName;
					if (!string.IsNullOrEmpty(elementMonikerTagName))
					{
						Debug.Assert(!derivedClassMonikers.ContainsKey(elementMonikerTagName));
						derivedClassMonikers.Add(elementMonikerTagName, derivedClass);
					}
				}
			}
		}
		/// <summary>
		/// Serializes a moniker for a reusable root element. Only required if the schema authors specify explicit monikers in the DSL definition.
		/// </summary>
		/// <param name="serializationContext">One item of contextual information needed to perform serialization actions</param>
		/// <param name="element">The element for which we want to write its moniker</param>
		/// <param name="writer">The writer object to which to write the serialized data</param>
		/// <param name="sourceRolePlayer">The ModelElement role player of the non-containing old DomainRole which will eventually include the read element as a role player.</param>
		/// <param name="relSerializer">The relationship serializer from which a generic moniker may be generated.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Grammar does not expose a moniker. Thus, error out the serialization process.

			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext,  "Grammar");
		}
		#endregion
		#region Writing related methods

		/// <summary>
		/// Serializes the domain properties and Xml child elements into Xml.
		/// </summary>
		/// <param name="serializationContext">One item of contextual information needed to perform serialization actions</param>
		/// <param name="element">The element to persist</param>
		/// <param name="writer">The writer object to which to write the serialized data</param>
		/// <param name="rootElementSettings">Settings if this element is a top-level root element.</param>
		/// <exception cref="ArgumentNullException">Any of the parameters is null</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
            
			// The namespace is written only for a root element whose settings name a schema
			// namespace. Nested elements inherit it from their parent.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are written only when the attributes succeeded. The element is still
			// closed below.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
            
			// The end tag is written even after a failure, so the start and end elements on the
			// writer always stay paired.
			writer.WriteEndElement();
		}

		/// <summary>
		/// SerializationHelper to write properties as attributes
		/// </summary>
		/// <param name="serializationContext">One item of contextual information needed to perform serialization actions</param>
		/// <param name="element">The element for which we want to write its properties as attributes</param>
		/// <param name="writer">The writer object to which to write the serialized data</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Grammar instanceOfGrammar = element as Grammar;
			Debug.Assert(instanceOfGrammar != null, "Expecting an instance of Grammar");
            
			if (!serializationContext.Result.Failed)
			{
                GrammarTypeEnum attribValue = instanceOfGrammar.@Type;
				// Converting the value can record a failure, so the result is checked again before
				// anything is written.
				string localizedAttribValue = SerializationUtilities.GetString<GrammarTypeEnum>(serializationContext, attribValue);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is left out only when it renders as "Custom". Read leaves the
					// property untouched when the attribute is absent, so this round-trips only
					// while a new Grammar's Type also renders as "Custom".
					if (!serializationContext.WriteOptionalPropertiesWithDefaultValue && string.CompareOrdinal(localizedAttribValue, "Custom") == 0)
					{
						// Don't persist this property
					}
					else
					{
						writer.WriteAttributeString("type", localizedAttribValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string attribValue = instanceOfGrammar.@Input;
				if (!serializationContext.Result.Failed)
				{
					// Null and empty Input are both left out, so either one reloads as whatever
					// Input a new Grammar starts with.
					if (!string.IsNullOrEmpty(attribValue)) writer.WriteAttributeString("input", attribValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
                GrammarModeEnum attribValue = instanceOfGrammar.@Mode;
				// Converting the value can record a failure, so the result is checked again before
				// anything is written.
				string localizedAttribValue = SerializationUtilities.GetString<GrammarModeEnum>(serializationContext, attribValue);
				if (!serializationContext.Result.Failed)
				{
					// The same rule applies with "Voice": an omitted mode must match the value a
					// new Grammar starts with, or it changes after a save and reload.
					if (!serializationContext.WriteOptionalPropertiesWithDefaultValue && string.CompareOrdinal(localizedAttribValue, "Voice") == 0)
					{
						// Don't persist this property
					}
					else
					{
						writer.WriteAttributeString("mode", localizedAttribValue);
					}
				}
			}
            
		}

		/// <summary>
		/// SerializationHelper to write Xml elements
		/// </summary>
		/// <param name="serializationContext">One item of contextual information needed to perform serialization actions</param>
		/// <param name="element">The element for which we want to write its Xml child elements</param>
		/// <param name="writer">The writer object to which to write the serialized data</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Calculates the qualified name for the given element. The qualified name is used when serializing model element
		/// references. Sample format:<c>LogicalClasses::NewLogicalClass3</c>.
		/// </summary>
		/// <param name="directory">Directory</param>
		/// <param name="element">The element to compute the qualified name from</param>
		/// <exception cref="ArgumentNullException">Any of the parameters is null</exception>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
            
			Grammar instanceOfGrammar = element as Grammar;
			Debug.Assert(instanceOfGrammar != null, "Expecting an instance of Grammar!");
			// The qualified name comes entirely from the AudioPresentation child's serializer. A
			// Grammar with no such child has an empty qualified name.
			ModelElement audioPresentationChild = instanceOfGrammar.@AudioPresentation;
			if (audioPresentationChild != null)
			{
				DomainClassXmlSerializer specificSerializer = directory.GetSerializer(audioPresentationChild.GetDomainClass().Id);
				Debug.Assert(specificSerializer != null, "Cannot find serializer for " + audioPresentationChild.GetDomainClass().Name + "!");
				return specificSerializer.CalculateQualifiedName(directory, audioPresentationChild);
			}
			return string.Empty;
		}

		/// <summary>
		/// Calculates the unqualified name of the Moniker. see <see cref="Moniker.UniqueName"/>
		/// </summary>
		/// <param name="directory">Directory</param>
		/// <param name="element">The element to compute the unqualified name from</param>
		/// <exception cref="ArgumentNullException">Any of the parameters is null</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
            
			Grammar instanceOfGrammar = element as Grammar;
			Debug.Assert(instanceOfGrammar != null, "Expecting an instance of Grammar!");
			// The moniker qualifier likewise comes from the AudioPresentation child, and is empty
			// when there is none.
			ModelElement audioPresentationChild = instanceOfGrammar.@AudioPresentation;
			if (audioPresentationChild != null)
			{
				DomainClassXmlSerializer specificSerializer = directory.GetSerializer(audioPresentationChild.GetDomainClass().Id);
				Debug.Assert(specificSerializer != null, "Cannot find serializer for " + audioPresentationChild.GetDomainClass().Name + "!");
				return specificSerializer.GetMonikerQualifier(directory, audioPresentationChild);
			}
			return string.Empty;
		}

		#endregion
	}
}
#pragma warning restore 1591
