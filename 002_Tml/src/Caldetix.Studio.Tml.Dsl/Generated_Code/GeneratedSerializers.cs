/*
 * Maps UserInput model elements to and from XML. Reading turns a <userInput> element into a new
 * UserInput with its Id, its enum and string attributes, and its targets, errorHandler and
 * confirmation children; writing emits the same shape back. Read is the entry point for input: it
 * calls ReadPropertiesFromAttributes, then ReadElements, which hands each wrapper child to a
 * helper that looks up the nested class's serializer in serializationContext.Directory and
 * recurses into it. Most steps check serializationContext.Result.Failed and stop once a failure is
 * recorded. Derived classes are found through two lookup tables, each built on first use and then
 * kept by the serializer.
 */
using System;

using System.Collections.ObjectModel;

using System.Diagnostics;

using System.IO;

using System.Xml;

using System.Xml.Schema;

using Microsoft.Win32;

using Microsoft.VisualStudio.Modeling;

using Microsoft.VisualStudio.Modeling.Shell;

using Microsoft.VisualStudio.Modeling.Diagrams;

using DslDiagrams = Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Each override here first lets the PresentationSerializer base handle its part, then adds
	/// UserInput's own attributes and children, so the base call always comes first.
	/// </summary>
	public   class UserInputSerializer : PresentationSerializer
	{
		//---- Private Instance Members -------------------------------------------------------------

		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a moniker tag name to the derived domain class whose serializer uses it. It stays
		/// null until TryCreateMonikerInstance first meets a tag other than userInputMoniker, and
		/// is then filled once by ConstructDerivedClassMonikersLookupTable. The field above does
		/// the same for element tags, keyed by XmlTagName and filled by
		/// ConstructDerivedClassesLookupTable.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;

		public UserInputSerializer()
		{

		}

		/// <summary>
		/// The element name is used when writing, and by TryCreateInstance to decide whether the
		/// current node is a UserInput itself or one of its derived classes.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "userInput";
			}
		}

		/// <summary>
		/// Tag of the short reference form that WriteMoniker writes and TryCreateMonikerInstance
		/// recognises.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "userInputMoniker";
			}
		}

		/// <summary>
		/// Attribute that holds the Guid in a moniker; CreateInstance reads the same name "Id" from
		/// full elements.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}

		#region Read methods

		/// <summary>
		/// Expects the reader on the &lt;userInput&gt; start tag. Attributes are read first. For a
		/// non-empty element, child elements are then consumed in a loop: ReadElements handles the
		/// known wrappers and returns at the first unknown name, which is reported and skipped so
		/// the loop can go on with the next sibling.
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

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// An empty element such as <userInput Id="..."/> has no children, so only the
				// final Skip runs.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						this.ReadElements(serializationContext, element, reader);
						// ReadElements returns as soon as it meets an unknown tag, so a reader
						// still on an element here means that element was not recognised.
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Moves the reader past this element so the caller continues with whatever follows it.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// A missing attribute leaves the property at the value the new element already has. A
		/// present but unparsable one is reported as ignored and also leaves the property
		/// unchanged, so loading carries on.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			UserInput elem = element as UserInput;
			Debug.Assert(elem != null, "Expecting an instance of UserInput");

			if (!serializationContext.Result.Failed)
			{
				// The raw attribute text is unescaped before TryGetValue converts it to the enum
				// member of the same text.
				string unescaped = reader.GetAttribute("type");
				if (unescaped != null)
				{
					UserInputTypeEnum val;
					if (SerializationUtilities.TryGetValue<UserInputTypeEnum>(SerializationUtilities.UnescapeXmlString(unescaped), out val))
						elem.Type = val;
					else
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(UserInputTypeEnum), unescaped);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string unescaped = reader.GetAttribute("gobackStopsHere");
				if (unescaped != null)
				{
					GobackStopsHereEnum val;
					if (SerializationUtilities.TryGetValue<GobackStopsHereEnum>(SerializationUtilities.UnescapeXmlString(unescaped), out val))
						elem.GobackStopsHere = val;
					else
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "gobackStopsHere", typeof(GobackStopsHereEnum), unescaped);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// The string property uses the same parse-or-report pattern.
				// WritePropertiesAsAttributes omits this attribute when the value is null or
				// empty, so on reading such a value comes back as whatever the element starts
				// with.
				string unescaped = reader.GetAttribute("properties");
				if (unescaped != null)
				{
					string val;
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(unescaped), out val))
						elem.Properties = val;
					else
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "properties", typeof(string), unescaped);
				}
			}
		}

		/// <summary>
		/// Runs the base class's element reading first, then UserInput's own children if the reader
		/// still sits on an element.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);

			UserInput elem = element as UserInput;
			Debug.Assert(elem != null, "Expecting an instance of UserInput!");
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
				ReadChildElements(serializationContext, elem, reader);
		}

		/// <summary>
		/// Consumes consecutive known wrapper elements in any order, and the first unknown name
		/// returns control to Read, which reports it. Each non-empty wrapper is entered with
		/// SkipToFirstChild, its children are handed to a helper, and the wrapper is then skipped
		/// past. An empty wrapper such as &lt;targets/&gt; is just skipped.
		/// </summary>
		private static void ReadChildElements(SerializationContext serializationContext, UserInput element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				switch (reader.LocalName)
				{
					case "targets":
						if (!reader.IsEmptyElement)
						{
							SerializationUtilities.SkipToFirstChild(reader);
							ReadRecoTransitionInstances(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						else
							SerializationUtilities.Skip(reader);
						break;
					case "errorHandler":
						if (!reader.IsEmptyElement)
						{
							SerializationUtilities.SkipToFirstChild(reader);
							ReadUserInputHasErrorHandlerInstance(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						else
							SerializationUtilities.Skip(reader);
						break;
					case "confirmation":
						if (!reader.IsEmptyElement)
						{
							SerializationUtilities.SkipToFirstChild(reader);
							ReadUserInputHasConfirmationInstance(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						else
							SerializationUtilities.Skip(reader);
						break;
					default:
						return;
				}
			}
		}

		/// <summary>
		/// Each child of &lt;targets&gt; is either a full RecoTransition element with its own
		/// nested content, or a State moniker in the short form. The full form creates the link,
		/// sets this UserInput as its role player and lets the link's own serializer read the rest.
		/// Children matching neither form are skipped without a message.
		/// </summary>
		private static void ReadRecoTransitionInstances(SerializationContext serializationContext, UserInput element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(RecoTransition.DomainClassId);
				Debug.Assert(serializer != null, "Cannot find serializer for RecoTransition!");
				RecoTransition instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as RecoTransition;
				if (instance != null)
				{
					// The role player is set before Read, so the link already has its UserInput
					// end when its serializer reads the nested content.
					DomainRoleInfo.SetRolePlayer(instance, RecoTransition.UserInputDomainRoleId, element);
					DomainClassXmlSerializer childElementSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					Debug.Assert(childElementSerializer != null, "Cannot find serializer for " + instance.GetDomainClass().Name + "!");
					childElementSerializer.Read(serializationContext, instance, reader);
					continue;
				}
				DomainClassXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(State.DomainClassId);
				Debug.Assert(monikerSerializer != null, "Cannot find serializer for State!");
				// Tried only when the node is not a RecoTransition element;
				// RecoTransition.DomainClassId tells the moniker which relationship it belongs to.
				Moniker childMoniker = monikerSerializer.TryCreateMonikerInstance(serializationContext, reader, element, RecoTransition.DomainClassId, element.Partition);
				if (childMoniker != null)
				{
					// The short form is accepted but reported, because RecoTransition is expected
					// in full form. The link is still created, with a moniker in the State role in
					// place of a loaded State.
					TmlSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(RecoTransition));
					new RecoTransition(element.Partition,
						new RoleAssignment(RecoTransition.UserInputDomainRoleId, element),
						new RoleAssignment(RecoTransition.StateDomainRoleId, childMoniker));
					SerializationUtilities.Skip(reader);
				}
				else
					SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Accepts at most one error handler: if the UserInput already has a
		/// UserInputHasErrorHandler link, the whole wrapper is skipped. Otherwise each child is
		/// tried in turn until one matches, first as the short form (an ErrorHandler element,
		/// linked by assigning element.ErrorHandler) and then as the full form (the relationship
		/// element itself). Non-matching children are skipped. After the first match the method
		/// returns, and any later children are passed over by the caller's Skip of the wrapper.
		/// </summary>
		private static void ReadUserInputHasErrorHandlerInstance(SerializationContext serializationContext, UserInput element, XmlReader reader)
		{
			if (DomainRoleInfo.GetElementLinks<UserInputHasErrorHandler>(element, UserInputHasErrorHandler.UserInputDomainRoleId).Count > 0)
				SerializationUtilities.Skip(reader);
			else
			{
				while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
				{
					DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(ErrorHandler.DomainClassId);
					Debug.Assert(targetSerializer != null, "Cannot find serializer for ErrorHandler!");
					ErrorHandler instance = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as ErrorHandler;
					if (instance != null)
					{
						element.ErrorHandler = instance;
						DomainClassXmlSerializer childElementSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
						Debug.Assert(childElementSerializer != null, "Cannot find serializer for " + instance.GetDomainClass().Name + "!");
						childElementSerializer.Read(serializationContext, instance, reader);
						return;
					}
					// Tells a plain UserInputHasErrorHandler, which the writer stores in short
					// form, apart from a subclass of it, which needs the full form.
					Type instanceType = typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandler);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(UserInputHasErrorHandler.DomainClassId) as DomainRelationshipXmlSerializer;
					Debug.Assert(relSerializer != null, "Cannot find serializer for UserInputHasErrorHandler!");
					UserInputHasErrorHandler relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as global::Caldetix.Studio.Tml.UserInputHasErrorHandler;
					if (relInstance != null)
					{
						// A full-form link of exactly this type is reported, because
						// WriteChildElements would have written it as the bare ErrorHandler;
						// subclasses pass without a message.
						if (instanceType == relInstance.GetType())
							TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandler));
						DomainRoleInfo.SetRolePlayer(relInstance, UserInputHasErrorHandler.UserInputDomainRoleId, element);
						DomainClassXmlSerializer childElementSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						Debug.Assert(childElementSerializer != null, "Cannot find serializer for " + relInstance.GetDomainClass().Name + "!");
						childElementSerializer.Read(serializationContext, relInstance, reader);
						return;
					}
					SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Same rules as ReadUserInputHasErrorHandlerInstance, applied to the confirmation wrapper:
		/// at most one Confirmation, short form tried first, and the full form reported when its
		/// type is exactly UserInputHasConfirmation.
		/// </summary>
		private static void ReadUserInputHasConfirmationInstance(SerializationContext serializationContext, UserInput element, XmlReader reader)
		{
			if (DomainRoleInfo.GetElementLinks<UserInputHasConfirmation>(element, UserInputHasConfirmation.UserInputDomainRoleId).Count > 0)
				SerializationUtilities.Skip(reader);
			else
			{
				while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
				{
					DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(Confirmation.DomainClassId);
					Debug.Assert(targetSerializer != null, "Cannot find serializer for Confirmation!");
					Confirmation instance = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Confirmation;
					if (instance != null)
					{
						element.Confirmation = instance;
						DomainClassXmlSerializer childElementSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
						Debug.Assert(childElementSerializer != null, "Cannot find serializer for " + instance.GetDomainClass().Name + "!");
						childElementSerializer.Read(serializationContext, instance, reader);
						return;
					}
					Type instanceType = typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmation);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(UserInputHasConfirmation.DomainClassId) as DomainRelationshipXmlSerializer;
					Debug.Assert(relSerializer != null, "Cannot find serializer for UserInputHasConfirmation!");
					UserInputHasConfirmation relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as global::Caldetix.Studio.Tml.UserInputHasConfirmation;
					if (relInstance != null)
					{
						if (instanceType == relInstance.GetType())
							TmlSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmation));
						DomainRoleInfo.SetRolePlayer(relInstance, UserInputHasConfirmation.UserInputDomainRoleId, element);
						DomainClassXmlSerializer childElementSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						Debug.Assert(childElementSerializer != null, "Cannot find serializer for " + relInstance.GetDomainClass().Name + "!");
						childElementSerializer.Read(serializationContext, relInstance, reader);
						return;
					}
					SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Returns null unless the reader is on an element that this serializer or one of its
		/// derived serializers can create. A userInput tag creates a UserInput here. Any other tag
		/// is looked up in derivedClasses, and if it is found, that class's serializer creates the
		/// instance. A null result lets callers try other forms, as the read helpers above do with
		/// their own target serializers.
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

			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				// The tag is compared using the current culture, and the lookup table uses the
				// same comparer, so both paths match tag names the same way.
				if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built only on the first tag that is not userInput; later calls
					// reuse it.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						UserInputSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as UserInputSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Reads the Id attribute to give the element its identity. When Id is absent or empty, a
		/// fresh Guid is used and reported as missing, so the element still loads. When the text
		/// cannot be parsed as a Guid, it is reported and null is returned, so the caller treats
		/// the node as unrecognised. Properties and children are not read here; Read does that
		/// afterwards.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			Guid id;
			try
			{
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}

				// The Id is set at construction through ElementFactory.IdPropertyAssignment, so
				// the element carries the same Guid that WriteMoniker and CalculateQualifiedName
				// later emit for it.
				return new UserInput(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (FormatException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (OverflowException)
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			return null;
		}

		/// <summary>
		/// Collects each non-abstract descendant of UserInput that has a registered serializer with
		/// a non-empty XmlTagName, keyed by that tag. Abstract classes are left out because they
		/// can have no instances. The assertion expects every tag to be unique; in a build without
		/// assertions, a duplicate tag would make Dictionary.Add throw.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo modelRoot = domainDataDirectory.GetDomainClass(UserInput.DomainClassId) as DomainClassInfo;
			Debug.Assert(modelRoot != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = modelRoot.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in allDerivedClasses)
				{
					Type derivedClassType = derivedDomainClass.ImplementationClass;
					if (!derivedClassType.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (derivedSerializer != null)
						{
							string localName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(localName))
							{
								Debug.Assert(!derivedClasses.ContainsKey(localName));
								derivedClasses.Add(localName, derivedDomainClass);
							}
						}
					}
					else
					{
						// We're not interested in abstract classes because we will have no instances.
					}
				}
			}
		}

		/// <summary>
		/// Counterpart of TryCreateInstance for references. It recognises a userInputMoniker tag,
		/// or a derived class's moniker tag through derivedClassMonikers, and returns null for
		/// anything else so the caller can skip the node. sourceRolePlayer is only checked for null
		/// and passed on.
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

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						UserInputSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as UserInputSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Builds an unresolved reference from the Id attribute. The text is parsed as a Guid and
		/// rewritten in "D" form, so different spellings of one Guid give the same key. For
		/// example, "{0F8FAD5B-D9CB-469F-A165-70867728950E}" becomes
		/// "0f8fad5b-d9cb-469f-a165-70867728950e", the same text CalculateQualifiedName produces
		/// when writing. A missing or empty attribute, or one that is not a Guid, is reported and
		/// yields null.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerStr = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerStr))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					Guid value = new Guid(monikerStr);
					monikerStr = value.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
					// The key combines the normalised Id, the relationship being filled and the
					// UserInput class, and is created in the partition's store.
					Moniker moniker = new Moniker(new MonikerKey(monikerStr, relDomainClassId, UserInput.DomainClassId, partition.Store), partition.Store);
					// File location, line and column are kept on the moniker so that messages
					// about it can point to its place in the file.
					moniker.Location = serializationContext.Location;
					// Line information exists only when the reader implements IXmlLineInfo;
					// otherwise Line and Column keep their defaults.
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					if (lineInfo != null)
					{
						moniker.Line = lineInfo.LineNumber;
						moniker.Column = lineInfo.LinePosition;
					}
					return moniker;
				}
				catch (FormatException)
				{
					TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerStr);
					return null;
				}
				catch (OverflowException)
				{
					TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerStr);
					return null;
				}
			}

		}

		/// <summary>
		/// Built the same way as ConstructDerivedClassesLookupTable, but keyed by MonikerTagName
		/// and without the abstract-class filter, so abstract descendants with a registered
		/// serializer are included too.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo modelRoot = domainDataDirectory.GetDomainClass(UserInput.DomainClassId) as DomainClassInfo;
			Debug.Assert(modelRoot != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = modelRoot.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in allDerivedClasses)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedSerializer != null)
					{
						string localName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(localName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(localName));
							derivedClassMonikers.Add(localName, derivedDomainClass);
						}
					}
				}
			}
		}

		#endregion

		#region Write methods

		/// <summary>
		/// Writes a short reference such as &lt;userInputMoniker Id="..."/&gt; in place of the full
		/// element. The Id text comes from CalculateQualifiedName, so it matches what
		/// CreateMonikerInstance normalises to when reading. sourceRolePlayer and relSerializer are
		/// required but not otherwise used here.
		/// </summary>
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

			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the full &lt;userInput&gt; element in this order: the start tag (in the schema
		/// namespace when one is given), an optional dslVersion, the Id, the property attributes,
		/// the child elements and the end tag. All attributes must be written before WriteElements
		/// opens a child, because an XmlWriter cannot add attributes once element content has
		/// started.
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

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			// ToString(4) writes major, minor, build and revision, for example 1.0.0.0.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Properties equal to their default are omitted unless
		/// WriteOptionalPropertiesWithDefaultValue is set: type is skipped when its text is "Menu",
		/// and gobackStopsHere when its text is "True", using an ordinal comparison. Properties is
		/// skipped whenever it is null or empty, whatever that option says. On reading, an omitted
		/// attribute leaves the element's own value in place.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			UserInput elem = element as UserInput;
			Debug.Assert(elem != null, "Expecting an instance of UserInput");

			if (!serializationContext.Result.Failed)
			{
				UserInputTypeEnum val = elem.Type;
				// The default check runs on the converted text, so it matches only while the
				// default enum member's text stays exactly Menu.
				string valueAsString = SerializationUtilities.GetString<UserInputTypeEnum>(serializationContext, val);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueAsString, "Menu") != 0)
					{
						writer.WriteAttributeString("type", valueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				GobackStopsHereEnum val = elem.GobackStopsHere;
				// Same pattern as above; "True" here is the text of the default
				// GobackStopsHereEnum member, compared case-sensitively.
				string valueAsString = SerializationUtilities.GetString<GobackStopsHereEnum>(serializationContext, val);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueAsString, "True") != 0)
					{
						writer.WriteAttributeString("gobackStopsHere", valueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string val = elem.Properties;
				string valueAsString = val;
				if (!serializationContext.Result.Failed)
				{
					if (!string.IsNullOrEmpty(valueAsString))
						writer.WriteAttributeString("properties", valueAsString);
				}
			}

		}

		/// <summary>
		/// Writes the base class's child elements first, then UserInput's own wrappers, matching
		/// the order ReadElements expects.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);

			UserInput elem = element as UserInput;
			Debug.Assert(elem != null, "Expecting an instance of UserInput!");
			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, elem, writer);
		}

		/// <summary>
		/// Writes the three wrappers in the order targets, errorHandler, confirmation, each only
		/// when there is something to put in it. RecoTransition links are each written in full by
		/// their own serializer, which is the form the reader accepts without a message. The two
		/// single links use the short form, writing only the target element, when the link is
		/// exactly the base relationship type, and the full relationship form for a subclass,
		/// mirroring the checks in the read helpers.
		/// </summary>
		private static void WriteChildElements(SerializationContext serializationContext, UserInput element, XmlWriter writer)
		{
			ReadOnlyCollection<RecoTransition> relInstanceCollection = RecoTransition.GetLinksToTargets(element);
			if (!serializationContext.Result.Failed && relInstanceCollection.Count > 0)
			{
				writer.WriteStartElement("targets");
				foreach (RecoTransition relInstance in relInstanceCollection)
				{
					// Stops writing further links once one has failed, but the wrapper is still
					// closed below, so the open tags stay balanced.
					if (serializationContext.Result.Failed)
						break;
					DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
					Debug.Assert(relSerializer != null, "Cannot find serializer for " + relInstance.GetDomainClass().Name + "!");
					relSerializer.Write(serializationContext, relInstance, writer);
				}
				writer.WriteEndElement();
			}
			UserInputHasErrorHandler rel1Instance = UserInputHasErrorHandler.GetLinkToErrorHandler(element);
			if (!serializationContext.Result.Failed && rel1Instance != null)
			{
				writer.WriteStartElement("errorHandler");
				Type implementingType = typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandler);
				// A subclass of the relationship may carry its own data, so it is written by its
				// own serializer; ReadUserInputHasErrorHandlerInstance accepts that full form
				// without a message.
				if (implementingType != rel1Instance.GetType())
				{
					DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(rel1Instance.GetDomainClass().Id);
					Debug.Assert(relSerializer != null, "Cannot find serializer for " + rel1Instance.GetDomainClass().Name + "!");
					relSerializer.Write(serializationContext, rel1Instance, writer);
				}
				else
				{
					ErrorHandler childInstance = rel1Instance.ErrorHandler;
					DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childInstance.GetDomainClass().Id);
					Debug.Assert(childSerializer != null, "Cannot find serializer for " + childInstance.GetDomainClass().Name + "!");
					childSerializer.Write(serializationContext, childInstance, writer);
				}
				writer.WriteEndElement();
			}
			UserInputHasConfirmation rel2Instance = UserInputHasConfirmation.GetLinkToConfirmation(element);
			if (!serializationContext.Result.Failed && rel2Instance != null)
			{
				writer.WriteStartElement("confirmation");
				Type implementingType = typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmation);
				if (implementingType != rel2Instance.GetType())
				{
					DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(rel2Instance.GetDomainClass().Id);
					Debug.Assert(relSerializer != null, "Cannot find serializer for " + rel2Instance.GetDomainClass().Name + "!");
					relSerializer.Write(serializationContext, rel2Instance, writer);
				}
				else
				{
					Confirmation childInstance = rel2Instance.Confirmation;
					DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childInstance.GetDomainClass().Id);
					Debug.Assert(childSerializer != null, "Cannot find serializer for " + childInstance.GetDomainClass().Name + "!");
					childSerializer.Write(serializationContext, childInstance, writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// The qualified name is simply the Id in "D" form, lowercase with hyphens and no braces,
		/// and it does not depend on the directory.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			UserInput elem = element as UserInput;
			Debug.Assert(elem != null, "Expecting an instance of UserInput!");
			return elem.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// No qualifier is added, so a moniker is identified by the Guid alone.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			return string.Empty;
		}

		#endregion
	}

}
