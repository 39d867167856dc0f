/*
 * Handles XML reading and writing for State model elements and their outgoing Transition links,
 * while creating State instances themselves only through serializers registered for State's
 * descendant classes. TryCreateInstance and TryCreateMonikerInstance match the current element's
 * local name against lazily built tables of descendant tag names and hand creation to the matching
 * descendant's serializer. Attributes map to the Name and Notes properties, and a single "target"
 * child element carries the outgoing Transition in either full or moniker form. Each step checks
 * serializationContext.Result.Failed first, so after one failure the remaining reads and writes
 * are skipped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
	public class StateSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Maps each non-empty XML tag name reported by a descendant's serializer to that
		/// descendant's class, for descendants whose implementation class is not abstract; it is
		/// null until the first TryCreateInstance call builds it and is then reused by this
		/// serializer instance.
		/// </summary>
		Dictionary<string, DomainClassInfo> derivedClasses = null;
		/// <summary>
		/// Maps moniker tag names to descendant classes; unlike derivedClasses it is filled without
		/// checking whether the implementation class is abstract, and it is built on the first
		/// TryCreateMonikerInstance call.
		/// </summary>
		Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		public StateSerializer() : base()
		{
		}

		/// <summary>
		/// Because this tag name is empty, a State-level entry cannot appear in the lookup tables,
		/// which only accept non-empty names; only descendant serializers with their own tags can
		/// match an element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}

		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}

		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Each attribute is read only while no earlier failure is recorded, and a missing
		/// attribute leaves the property at its current value. A value that cannot be converted is
		/// reported through IgnoredPropertyValue, and the property is left unchanged instead of
		/// failing the whole read.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			State instanceOfState = element as State;
			Debug.Assert(instanceOfState != null, "Expecting an instance of State");

			String attributeValueName;

			if (!serializationContext.Result.Failed)
			{
				attributeValueName = reader.GetAttribute("name");
				if (attributeValueName != null)
				{
					System.String propertyValue;
					if (SerializationUtilities.TryGetValue<System.String>(SerializationUtilities.UnescapeXmlString(attributeValueName), out propertyValue))
					{
						instanceOfState.Name = propertyValue;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(System.String), attributeValueName);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				attributeValueName = reader.GetAttribute("notes");
				if (attributeValueName != null)
				{
					System.String propertyValue;
					if (SerializationUtilities.TryGetValue<System.String>(SerializationUtilities.UnescapeXmlString(attributeValueName), out propertyValue))
					{
						instanceOfState.Notes = propertyValue;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "notes", typeof(System.String), attributeValueName);
					}
				}
			}
		}

		/// <summary>
		/// Only proceeds when the reader sits on an element, so an end tag or end of stream leaves
		/// the State's links untouched.
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			State instanceOfState = element as State;
			Debug.Assert(instanceOfState != null, "Expecting an instance of State!");

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				ReadChildElements(serializationContext, instanceOfState, reader);
		}

		/// <summary>
		/// Only a "target" element is handled; any other element name matches the default case and
		/// returns without moving the reader, so advancing past it is left to the caller.
		/// </summary>
		static private void ReadChildElements(SerializationContext serializationContext, State element, XmlReader reader)
		{
			if (serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element)
				return;
			switch (String.Compare(reader.LocalName, "target", StringComparison.CurrentCulture))
			{
				case 0:
					// For a non-empty target, the reader steps into its first child to read the
					// link, then the Skip after it moves past the rest of the target element; an
					// empty target has no link to read and is just skipped.
					if (!reader.IsEmptyElement)
					{
						SerializationUtilities.SkipToFirstChild(reader);
						ReadTransitionInstance(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
					else
						SerializationUtilities.Skip(reader);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// A State keeps at most one outgoing Transition: if a link with this State as source
		/// already exists, the whole element is skipped. Otherwise sibling elements are tried one
		/// by one until one yields a link, either full form or moniker, or until a non-element
		/// node, end of stream or failure stops the loop.
		/// </summary>
		static private void ReadTransitionInstance(SerializationContext serializationContext, State element, XmlReader reader)
		{
			if (DomainRoleInfo.GetElementLinks<Transition>(element, Transition.SourceStateDomainRoleId).Count > 0)
			{
				SerializationUtilities.Skip(reader);
				return;
			}

			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer mixinSerializer = serializationContext.Directory.GetSerializer(Transition.DomainClassId);
				Debug.Assert(mixinSerializer != null, "Cannot find serializer for Transition!");
				Transition linkType = mixinSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Transition;


				// Full form: the Transition serializer recognised the element and created a link,
				// so this State becomes its source before the link's own content is read.
				if (linkType != null)
				{
					// full form relationship serialization: set the source role player, then read the link itself
					DomainRoleInfo.SetRolePlayer(linkType, Transition.SourceStateDomainRoleId, element);

					// The serializer is looked up by the link's actual class rather than
					// Transition, so a subclass of Transition is read with its own serializer.
					DomainClassXmlSerializer serializerForLinkType = serializationContext.Directory.GetSerializer(linkType.GetDomainClass().Id);
					Debug.Assert(serializerForLinkType != null, "Cannot find serializer for " + linkType.GetDomainClass().Name + "!");

					serializerForLinkType.Read(serializationContext, linkType, reader);
					return;
				}
				else
				{
					// moniker form relationship serialization
					DomainClassXmlSerializer serializerForSourceRoleType = serializationContext.Directory.GetSerializer(State.DomainClassId);
					Debug.Assert(serializerForSourceRoleType != null, "Cannot find serializer for State!");
					// Moniker form: the element is resolved as a reference to a target State, and
					// the moniker then serves as the target role player.
					Moniker monikerForSourceRoleType = serializerForSourceRoleType.TryCreateMonikerInstance(serializationContext, reader, element, Transition.DomainClassId, element.Partition);

					if (monikerForSourceRoleType != null)
					{
						// A warning message is reported because full form is expected, but the
						// Transition is still created so the reference is kept.
						TmlSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(Transition));				
						new Transition(element.Partition,
							new RoleAssignment(Transition.SourceStateDomainRoleId, element),
							new RoleAssignment(Transition.TargetStateDomainRoleId, monikerForSourceRoleType));					

						SerializationUtilities.Skip(reader);
						return;
					}
					else
						SerializationUtilities.Skip(reader);
				}

			}
		}

		/// <summary>
		/// Arguments are checked with both asserts and exceptions, so null input fails in release
		/// builds too. The element's local name selects a descendant class from derivedClasses, and
		/// creation is delegated to that class's serializer. If the name is unknown, the reader is
		/// not on an element, or a failure is already recorded, null is returned and the reader is
		/// not moved.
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

			ModelElement instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{

				String elementName = reader.LocalName;

				if (this.derivedClasses == null)
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

				Debug.Assert(this.derivedClasses != null);

				DomainClassInfo derivedClass = null;
				if (derivedClasses.TryGetValue(elementName, out derivedClass) && derivedClass != null)
				{
					// The cast requires each descendant's serializer to derive from
					// StateSerializer; any other serializer type yields null here and trips the
					// assert.
					StateSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as StateSerializer;
					Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
					instance = serializer.CreateInstance(serializationContext, reader, partition);
				}
			}
			return instance;
		}

		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Walks every descendant of State and registers the tag name of each concrete one that has
		/// a serializer. Descendants whose serializer reports an empty tag, as this class does, are
		/// not registered. The assert inside the loop expects each tag name to be unique, and Add
		/// would throw on a duplicate.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo class2Serialize = domainDataDirectory.GetDomainClass(State.DomainClassId);
			Debug.Assert(class2Serialize != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedTypesOfClass = class2Serialize.AllDescendants;
			if (derivedTypesOfClass != null)
			{
				foreach (DomainClassInfo derivedTypeOfClass in derivedTypesOfClass)
				{
					Type implClass = derivedTypeOfClass.ImplementationClass;
					if (!implClass.IsAbstract)
					{
						DomainClassXmlSerializer serializerForDerivedType = serializationContext.Directory.GetSerializer(derivedTypeOfClass.Id);
						if (serializerForDerivedType != null)
						{
							string derivedTypeTagName = serializerForDerivedType.XmlTagName;
							if (!string.IsNullOrEmpty(derivedTypeTagName))
							{
								Debug.Assert(!this.derivedClasses.ContainsKey(derivedTypeTagName));
								this.derivedClasses.Add(derivedTypeTagName, derivedTypeOfClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows the same lookup-and-delegate pattern as TryCreateInstance, using moniker tag
		/// names and passing the source role player and relationship id on to the matching
		/// descendant serializer.
		/// </summary>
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

			Moniker instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{

				String elementName = reader.LocalName;

				if (this.derivedClassMonikers == null)
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

				Debug.Assert(this.derivedClassMonikers != null);

				DomainClassInfo derivedClass = null;
				if (derivedClassMonikers.TryGetValue(elementName, out derivedClass) && derivedClass != null)
				{
					StateSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as StateSerializer;
					Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
					instance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return instance;
		}

		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Built the same way as the instance table, except that abstract descendants are included
		/// whenever their serializer reports a non-empty moniker tag.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo class2Serialize = domainDataDirectory.GetDomainClass(State.DomainClassId);
			Debug.Assert(class2Serialize != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedTypesOfClass = class2Serialize.AllDescendants;
			if (derivedTypesOfClass != null)
			{
				foreach (DomainClassInfo derivedTypeOfClass in derivedTypesOfClass)
				{
					DomainClassXmlSerializer serializerForDerivedType = serializationContext.Directory.GetSerializer(derivedTypeOfClass.Id);
					if (serializerForDerivedType != null)
					{
						string derivedTypeMonikerTagName = serializerForDerivedType.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedTypeMonikerTagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(derivedTypeMonikerTagName));
							this.derivedClassMonikers.Add(derivedTypeMonikerTagName, derivedTypeOfClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Instead of writing any moniker, reports through CannotMonikerizeElement that a State
		/// cannot be referenced by moniker.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "State");
		}

		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Empty or null values are not written at all. For example, a State with Name "Idle" and
		/// empty Notes gets name="Idle" and no notes attribute, and reading that back leaves Notes
		/// at its default.
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			State instanceOfState = element as State;
			Debug.Assert(instanceOfState != null, "Expecting an instance of State");

			string outValue;
			if (!serializationContext.Result.Failed)
			{
				outValue = instanceOfState.Name;
				if (!serializationContext.Result.Failed)
				{
					if (!string.IsNullOrEmpty(outValue))
						writer.WriteAttributeString("name", outValue);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				outValue = instanceOfState.Notes;
				if (!serializationContext.Result.Failed)
				{
					if (!string.IsNullOrEmpty(outValue))
						writer.WriteAttributeString("notes", outValue);
				}
			}
		}

		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			State instanceOfState = element as State;
			Debug.Assert(instanceOfState != null, "Expecting an instance of State!");

			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, instanceOfState, writer);
		}

		/// <summary>
		/// Writes the mirror image of ReadChildElements: the single outgoing link, if any, is
		/// wrapped in a "target" element and written in full form by the serializer for the link's
		/// actual class. A State without an outgoing Transition writes no target element.
		/// </summary>
		static private void WriteChildElements(SerializationContext serializationContext, State element, XmlWriter writer)
		{
			Transition link = Transition.GetLinkToTarget(element);

			if (!(serializationContext.Result.Failed) && link != null)
			{
				writer.WriteStartElement("target");
				DomainClassXmlSerializer mixinSerializer = serializationContext.Directory.GetSerializer(link.GetDomainClass().Id);
				Debug.Assert(mixinSerializer != null, "Cannot find serializer for " + link.GetDomainClass().Name + "!");
				mixinSerializer.Write(serializationContext, link, writer);

				writer.WriteEndElement();
			}

		}
		/// <summary>
		/// A State adds no name of its own to the qualified name. The result comes from the
		/// serializer of the element that embeds this State, walking up the embedding chain, and is
		/// empty when the State has no embedding parent.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			State instanceOfState = element as State;
			Debug.Assert(instanceOfState != null, "Expecting an instance of State!");

			ModelElement embeddedToElement = DomainClassInfo.FindEmbeddingElement(instanceOfState);
			if (embeddedToElement != null)
			{
				DomainClassXmlSerializer serializerForElement = directory.GetSerializer(embeddedToElement.GetDomainClass().Id);
				Debug.Assert(serializerForElement != null, "Cannot find serializer for " + embeddedToElement.GetDomainClass().Name + "!");

				return serializerForElement.CalculateQualifiedName(directory, embeddedToElement);
			}

			return String.Empty;
		}

		/// <summary>
		/// Resolves the qualifier the same way as CalculateQualifiedName, delegating to the
		/// embedding element's serializer and returning an empty string when the State is not
		/// embedded anywhere.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			State instanceOfState = element as State;
			Debug.Assert(instanceOfState != null, "Expecting an instance of State!");

			ModelElement embeddedToElement = DomainClassInfo.FindEmbeddingElement(instanceOfState);
			if (embeddedToElement != null)
			{
				DomainClassXmlSerializer serializerForElement = directory.GetSerializer(embeddedToElement.GetDomainClass().Id);
				Debug.Assert(serializerForElement != null, "Cannot find serializer for " + embeddedToElement.GetDomainClass().Name + "!");

				return serializerForElement.GetMonikerQualifier(directory, embeddedToElement);
			}

			return String.Empty;

		}
	}
}
