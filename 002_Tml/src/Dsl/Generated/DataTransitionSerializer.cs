/*
 * Converts DataTransition links to and from XML elements in a modeling store. Read takes the
 * condition, default and name attributes, then the target role-player reference and nested
 * elements, reporting and skipping any child it does not recognise. Write emits the tag, an
 * optional dslVersion, the attributes, a moniker for the State end, and then the nested elements.
 * Creation is routed by tag name either to this serializer or to a descendant class's serializer,
 * found through lookup tables built on first use. Almost every step checks
 * serializationContext.Result.Failed and does no further work once an earlier step has failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Xml Serializer for DataTransition
	/// </summary>
	public class DataTransitionSerializer : TransitionBaseSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant of DataTransition to its class
		/// info. Stays null until the first tag lookup misses the own tag, and is then built once
		/// for this serializer instance.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same kind of table, keyed by moniker tag names. It is built by a separate method that
		/// does not skip abstract descendants.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// DataTransitionSerializer Constructor
		/// </summary>
		public DataTransitionSerializer ()
			: base()
		{
		}
		/// <summary>
		/// Xml tag name of the serialized element
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "dataTransition"; }
		}

		/// <summary>
		/// Xml tag name of the serialized moniker.
		/// </summary>
		public override string MonikerTagName
		{
			// Empty, so a descendant whose serializer also returns an empty moniker tag is never
			// added to derivedClassMonikers.
			[DebuggerStepThrough]
			get { return "";}
		}

		/// <summary>
		/// Xml attribute name of the serialized moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "";}
		}

		/// <summary>
		/// Reading serialized element into ModelElement
		/// </summary>
		public override void  Read (SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Each argument is checked twice: the assert stops a debug build at the call site, and
			// the throw covers release builds.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			    throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
			    throw new ArgumentNullException("element");

			Debug.Assert(reader != null);
			if (reader == null)
			    throw new ArgumentNullException("reader");
			// Attributes are read while the reader still sits on the start tag, before
			// SkipToFirstChild moves it into the children.
			ReadPropertiesFromAttributes (serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				// An element with no content has no child naming the target role player, so the
				// link is reported as dangling instead of being read.
				if (!(reader.IsEmptyElement))
				{
					// The reader steps into the first child, and ReadTargetRolePlayer consumes the
					// target reference before any other nested element is read.
					SerializationUtilities.SkipToFirstChild (reader );
					ReadTargetRolePlayer (serializationContext, element, reader );

					// ReadElements consumes the children it recognises. If the reader is still on
					// an element afterwards, that element is unknown, so it is reported and
					// skipped, and the loop retries. The loop stops at the containing end tag, at
					// end of file, or on failure.
					while ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Any child it does not handle is left for the unknown-element branch
						// below.
						ReadElements (serializationContext, element, reader);
						//Consume any unrecognized elements until the end of file or end of containing element.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType==XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DataTransition");
				}
			}
			// Runs on every path, including failure and the empty-element case, so the reader does
			// not stay inside this element.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read properties from XML attributes.
		/// </summary>
		protected override void ReadPropertiesFromAttributes (SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The base class reads the attributes declared on TransitionBase first, and a failure
			// there also stops each of the three blocks below.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader );

			DataTransition instance = element as DataTransition;
			Debug.Assert(instance != null, "Expecting an instance of DataTransition");

			if (!serializationContext.Result.Failed)
			{
				// Read property Condition
				string valueStringCondition;
				// A missing attribute yields null, which leaves Condition at the value the new
				// element already holds.
				valueStringCondition = reader.GetAttribute("condition");
				if (valueStringCondition != null)
				{
					string valueCondition;
					// The raw text is XML-unescaped before conversion. A value that does not
					// convert is reported through IgnoredPropertyValue, which records it without
					// stopping the read.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.String >( Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueStringCondition), out  valueCondition))
					{
						instance.Condition =  valueCondition;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "condition", typeof(string), valueStringCondition);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Read property Default
				string valueStringDefault;
				valueStringDefault = reader.GetAttribute("default");
				if (valueStringDefault != null)
				{
					bool valueDefault;
					// A boolean that does not convert leaves Default unchanged, and the
					// still-escaped raw text is passed to the message.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.Boolean >( Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueStringDefault), out  valueDefault))
					{
						instance.Default =  valueDefault;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "default", typeof(bool), valueStringDefault);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Read property Name
				string valueStringName;
				// Same pattern as condition: an absent attribute leaves Name as it was, and a
				// value that does not convert is only reported.
				valueStringName = reader.GetAttribute("name");
				if (valueStringName != null)
				{
					string valueName;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.String >( Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueStringName), out  valueName))
					{
						instance.Name =  valueName;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(string), valueStringName);
					}
				}
			}
		}

		/// <summary>
		/// Creates an instance of DataTransition, reading relevant state from the XmlReader.
		/// Lookup referenced objects using SerializationResolver.ResolveReference.
		/// </summary>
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
			// Passing false lets the element's own tag "dataTransition" create a DataTransition
			// directly, before the descendant table is consulted.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Creates an instance of DataTransition that may be derived from DataTransition, reading relevant state from the XmlReader.
		/// Lookup referenced objects using SerializationResolver.ResolveReference.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance (SerializationContext serializationContext, XmlReader reader, Partition partition)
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

			// Returns null when the context has already failed, when no descendant tag matches, or
			// when the created element is not an ElementLink.
			ElementLink instance = null;
			if (!serializationContext.Result.Failed)
				instance = this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;

			return instance;
		}

		/// <summary>
		/// Only LocalName is inspected here, and the reader is not moved. It returns null when the
		/// context has failed, the reader is not on an element, or the tag is unknown.
		/// </summary>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement instance = null;
			DataTransitionSerializer derivedSerializer;
			String tagName;
			DomainClassInfo derivedClass;

			// Tag comparisons are case-sensitive and use the current culture, and the lookup table
			// uses the same comparer. For example, "DataTransition" does not match
			// "dataTransition".
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				//Read the xml element's name.
				tagName = reader.LocalName;

				// Check if this node matches our type.
				if (!derivedTypesOnly && String.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// With derivedTypesOnly set, this branch is bypassed even for the own tag, so
					// only descendant tags can produce an instance.
					instance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					//Find the derived class.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClasses != null);

					derivedClass = null;
					// A miss leaves instance null, so an unrecognised tag is simply not handled
					// here.
					if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						//Get derived class's serializer.
						derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DataTransitionSerializer;
						// The serializer registered for a descendant has to be a
						// DataTransitionSerializer or a subclass, because the 'as' cast yields
						// null for any other serializer type.
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						//Create the element.
						instance = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						//Don't care about an unrecognized element or we already threw an exception.
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Instantiates the element
		/// </summary>
		protected override ModelElement CreateInstance (SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The store, as the single partition argument.
			Partition arg0 = partition;
			// Both ends are placeholders because the Data and State role players are not known
			// from the start tag when the link is created.
			RoleAssignment[] arg1 = new RoleAssignment[]{
				RoleAssignment.CreatePlaceholderRoleAssignment(DataTransition.DataDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(DataTransition.StateDomainRoleId),
			};

			return new DataTransition(arg0, arg1);
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Called only while the table is null, so it is built at most once per serializer
			// instance.
			Debug.Assert(derivedClasses == null);
			derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo modelDomainClass = domainDataDirectory.GetDomainClass(DataTransition.DomainClassId);
			Debug.Assert(modelDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// AllDescendants gives derived classes at every depth, so a concrete class below an
			// abstract one is still visited and registered.
			ReadOnlyCollection<DomainClassInfo> allDescendants = modelDomainClass.AllDescendants;

			if (allDescendants != null)
			{
				foreach(DomainClassInfo descendant in allDescendants)
				{
					// Abstract descendants are skipped, since no instance of them can be created
					// from a tag.
					Type descendantType  = descendant.ImplementationClass;

					// Don't cross abstract barriers.
					if (!descendantType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (serializer != null)
						{
							String descendantTagName = serializer.XmlTagName;
							// Descendants whose serializer gives no tag name cannot be matched and
							// are left out.
							if (!String.IsNullOrEmpty(descendantTagName))
							{
								// A tag name shared by two descendants trips the assert. In a
								// release build Dictionary.Add throws ArgumentException.
								Debug.Assert(!derivedClasses.ContainsKey(descendantTagName));
								derivedClasses.Add(descendantTagName, descendant);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates an instance of Moniker, reading relevant state from the XmlReader.
		/// Lookup referenced objects using SerializationResolver.ResolveReference.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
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

			// Stays null unless a tag matches, so a caller receives null for unknown elements or
			// after an earlier failure.
			Moniker instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				//Read the xml element's name.
				string tagName = reader.LocalName;

				// Check if this node matches our type.
				if (String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// In this class CreateMonikerInstance throws NotSupportedException, so a match
					// on this path produces a moniker only through an overriding subclass.
					instance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					//Find the derived class.
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClassMonikers != null);

					DomainClassInfo derivedClass = null;
					// Descendant monikers are dispatched the same way as elements, but through the
					// moniker table.
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// Get derived class's serializer.
						DataTransitionSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DataTransitionSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						// Create the element.
						instance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						//Don't care about an unrecognized element or we already threw an exception.
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Instantiates the moniker
		/// </summary>
		protected override Moniker CreateMonikerInstance (SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			// Links of this type are never referenced by moniker. WriteMoniker likewise records
			// CannotMonikerizeElement instead of writing anything.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the element table, abstract descendants are included whenever their serializer
		/// supplies a moniker tag name.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo modelDomainClass = domainDataDirectory.GetDomainClass(DataTransition.DomainClassId);
			Debug.Assert(modelDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDescendants = modelDomainClass.AllDescendants;

			if (allDescendants != null)
			{
				foreach(DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer != null)
					{
						String monikerTagName = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
							derivedClassMonikers.Add(monikerTagName, descendant);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write the serialized moniker for element.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			//Since the relationship dictates that we have a min and max multiplicity of 1,
			//we can never have a dangling reference, so we will not serialize a moniker here.
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DataTransition");
		}

		/// <summary>
		/// Write ModelElement as Xml using the XmlWriter supplied.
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

			// A namespace is written only when settings carry a non-empty schema target namespace.
			// Otherwise the tag is written without one.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Attributes have to be written before any child content, since XmlWriter cannot add
			// attributes once a child element has been started.
			WritePropertiesAsAttributes (serializationContext, element, writer);

			DataTransition instance = element as DataTransition;
			Debug.Assert(instance != null, "Expecting an instance of DataTransition!");

			// Only the State end is written, as a moniker. Data is passed as the source role
			// player so the State serializer can shorten the reference relative to it, as
			// SerializeReference does.
			ModelElement targetInstance = instance.State;
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetInstance.GetDomainClass().Id) ;
			Debug.Assert(serializer != null, "Cannot find serializer for " + targetInstance.GetDomainClass().Name + "!");
			serializer.WriteMoniker(serializationContext, targetInstance, writer, instance.Data, this);

			// Nested elements are skipped after a failure, but the end tag below is always written
			// so the output stays balanced.
			if (!serializationContext.Result.Failed)
			{
				WriteElements (serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writing properties as XML attributes.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Base attributes are written first, matching the order in which
			// ReadPropertiesFromAttributes reads them.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			DataTransition instance = element as DataTransition;
			Debug.Assert(instance != null, "Expecting an instance of DataTransition");

			if (!serializationContext.Result.Failed)
			{
				// Write property Condition
				{
					String valueCondition = instance.Condition;

					if (!serializationContext.Result.Failed)
					{
						// A null or empty condition writes no attribute, and reading the element
						// back then leaves Condition unchanged.
						if (!string.IsNullOrEmpty(valueCondition))
							writer.WriteAttributeString("condition", valueCondition);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// Write property Default
				bool valueDefault;
				{
					valueDefault = instance.Default;

					// The boolean is converted to text through the serialization utilities, which
					// may record a failure in the context, so Result is checked again below.
					String valueStringDefault = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, valueDefault);

					if (!serializationContext.Result.Failed)
					{
						// The value "false" is omitted unless the context asks for defaults. For
						// example, Default true writes default="true", while false writes nothing.
						if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueStringDefault, "false") != 0)
						{
							writer.WriteAttributeString("default", valueStringDefault);
						}
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// Write property Name
				{
					String valueName = instance.Name;

					if (!serializationContext.Result.Failed)
					{
						// An empty or null name is omitted, in the same way as condition.
						if (!string.IsNullOrEmpty(valueName))
							writer.WriteAttributeString("name", valueName);
					}
				}
			}
		}

		/// <summary>
		/// Calculate the qualified name.  Returns a string of the serialized object's name.
		/// </summary>
		public override string CalculateQualifiedName (DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
			    throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
			    throw new ArgumentNullException("element");

			// The link's qualified name is the qualified name of its Data role player, worked out
			// by that element's own serializer.
			DataTransition instance = element as DataTransition;
			Debug.Assert(instance != null, "Expecting an instance of DataTransition!");

			ModelElement targetRolePlayer = instance.Data;
			if (targetRolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
				return serializer.CalculateQualifiedName(directory, targetRolePlayer);
			}
			else
			{
				// With no Data role player there is nothing to name, so the empty string is
				// returned.
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets the moniker qualifier for serialized reference.
		/// </summary>
		public override String GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
			    throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
			    throw new ArgumentNullException("element");

			DataTransition instance = element as DataTransition;
			Debug.Assert(instance != null, "Expecting an instance of DataTransition!");

			// The qualifier also comes from the Data end, mirroring CalculateQualifiedName.
			ModelElement targetRolePlayer = instance.Data;
			if (targetRolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
				return serializer.GetMonikerQualifier(directory, targetRolePlayer);
			}
			else
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Create a Moniker for the specified monikerString.
		/// </summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			    throw new ArgumentNullException("serializationContext");

			Debug.Assert(sourceElement != null);
			if (sourceElement == null)
			    throw new ArgumentNullException("sourceElement");
			// The source is the Data end of the link, and relative references are resolved against
			// its qualifier.
			Debug.Assert(sourceElement is Data, "Expecting an instance of Data!");

			Debug.Assert(!String.IsNullOrEmpty(monikerString));
			// An empty string is rejected in the same way as null, with ArgumentNullException.
			if (String.IsNullOrEmpty(monikerString))
			    throw new ArgumentNullException("monikerString");

			Debug.Assert(store != null);
			if (store == null)
			    throw new ArgumentNullException("store");

			MonikerKey monikerKey = null;
			// A fully qualified string is used as it stands. A relative one is prefixed with the
			// source's qualifier and a slash, so qualifier "P" and "S1" give the key "P/S1".
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				monikerKey = new MonikerKey(monikerString, DataTransition.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");

				String sourceQualifier = serializer.GetMonikerQualifier(serializationContext.Directory,sourceElement);
				monikerKey = new MonikerKey(String.Format(CultureInfo.CurrentCulture, "{0}/{1}", sourceQualifier, monikerString), DataTransition.DomainClassId, domainClassId, store);
			}
			return new Moniker(monikerKey, store);
		}

		/// <summary>
		/// Return the serialized String for the target.
		/// </summary>
		public override String SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
			    throw new ArgumentNullException("serializationContext");

			Debug.Assert(sourceElement != null);
			if (sourceElement == null)
			    throw new ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is Data, "Expecting an instance of Data!");

			Debug.Assert(targetElement != null);
			if (targetElement == null)
			    throw new ArgumentNullException("targetElement");
			Debug.Assert(targetElement is State, "Expecting an instance of State!");

			// This produces the inverse of MonikerizeReference: the State's qualified name,
			// shortened when State and Data share the same qualifier.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			Debug.Assert(serializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
			String qualifiedName = serializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			String rolePlayerQualifier = serializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if (!String.IsNullOrEmpty(rolePlayerQualifier))
			{
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(sourceSerializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");
				String seriesQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory,sourceElement);
				// Shortening happens only when both ends have the same qualifier. Otherwise the
				// full name is kept, because a relative string would be resolved against the wrong
				// prefix.
				if (String.Compare(rolePlayerQualifier, seriesQualifier, StringComparison.CurrentCulture) == 0)
				{
					Debug.Assert(qualifiedName.StartsWith(rolePlayerQualifier + "/", StringComparison.CurrentCulture));
					// Adding 1 to the length also drops the slash. For example, qualifier "P" and
					// name "P/S1" leave "S1".
					String localMonikerString = qualifiedName.Substring((rolePlayerQualifier.Length + 1));
					// If the remaining part would itself look fully qualified, the full name is
					// kept, since MonikerizeReference would otherwise use it as it stands without
					// the prefix.
					if (!SimpleMonikerResolver.IsFullyQualified(localMonikerString)) qualifiedName = localMonikerString;
				}
			}
			return qualifiedName;
		}

		/// <summary>
		/// True if the ID should be serialized to Xml.  If false, the ID will be serialized only if the object is referenced by another serialized object.
		/// </summary>
		public override bool SerializesId
		{
			// Write never emits an Id attribute for this link.
			get
			{
				return false;
			}
		}
		/// <summary>
		/// True if the tag name specifies the moniker otherwise the moniker string specifies it.
		/// </summary>
		public override bool UsesFullForm
		{
			// True: in this full form the element's tag name specifies the moniker, while the
			// moniker string does so otherwise.
			get
			{
				return true;
			}
		}
	}
}
