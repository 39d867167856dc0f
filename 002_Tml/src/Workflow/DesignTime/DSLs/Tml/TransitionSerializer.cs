using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Domain Relationship Serializer class for Transition.
	/// </summary>
	public class TransitionSerializer : TransitionBaseSerializer
	{
		#region member variables

		// Local table of all the concrete classes in the Domain Model that derive from the one associated
		// with this serializer (Transition).  The names of the DomainClasses are the 
		// keys to the table.
		Dictionary<string, DomainClassInfo> derivedClasses;

		Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion member variables

		#region constructors

		/// <summary>
		/// Construction.
		/// </summary>
		public TransitionSerializer()
		{
		}

		#endregion constructors

		#region overrides

		/// <summary>
		/// XmlTagName property.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "transition";
			}
		}
		#region MonikerTag
		/// <summary>
		/// MonikerTag property to be used when serializing the Moniker for Transition.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}
		#endregion MonikerTag
		#region MonikerAttribute
		/// <summary>
		/// MonikerAttribute property to be used when serializing the Moniker for Transition.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}
		#endregion MonikerAttribute
		#region Reader methods

		/// <summary>
		/// Main Read method.  This implementation delegates to a chain of methods for specific child elements.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Read the in-lined properties (that are serialized as attributes).
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Continue if we still have no failed result code.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Position the reader on the first child and read it and its siblings.
					SerializationUtilities.SkipToFirstChild(reader);

					// Read the target role player from a child element, if it can be found.
					ReadTargetRolePlayer(serializationContext, element, reader);

					// Read other child elements until we run out of siblings or encounter a failure.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Read a child element.
						ReadElements(serializationContext, element, reader);

						// If generated code failed to recognize the element then we have an unexpected element in
						// the middle of this DomainRelationship -- skip this element and just dump a warning if we're not
						// actively pursuing the contents of the current element subtree.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// We're in the midst of an element we know nothing about, so skip it.
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

							// Go on to the next child element.
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "Transition");
				}
			}

			// Skip over whatever and everything we just read.
			SerializationUtilities.Skip(reader);
		}
		#region TryCreateInstance

		/// <summary>
		/// Helper method to try and instantiate a ModelElement instance from the element in the Xml where the reader is currently positioned.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Validate parameters.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, false /* derivedTypesOnly */);
		}


		/// <summary>
		/// Helper method to try and instantiate an ElementLink instance from the element in the Xml where the reader is currently positioned.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Validate parameters.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, true /* derivedTypesOnly */) as ElementLink;
		}


		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement newElement = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Get the name of the element.
				string elementLocalName = reader.LocalName;

				// Does it match our own?
				if (!derivedTypesOnly && String.Compare(elementLocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// No, then let's see if we can create one for a type that derives from this type.

					// First see if the table has been created yet.
					if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);

					// Then see if the element name matches any of our derived classes.
					DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(elementLocalName, out derivedClass) && derivedClass != null)
					{
						TransitionSerializer transitionSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as TransitionSerializer;
						Debug.Assert(transitionSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						// Delagate creation to that class's serializer instance.
						newElement = transitionSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return newElement;
		}


		/// <summary>
		/// CreateInstance method to instantiate the element for the current reader.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new Transition(partition, RoleAssignment.CreatePlaceholderRoleAssignment(Transition.SourceStateDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(Transition.TargetStateDomainRoleId));
		}

		/// <summary>
		/// This method constucts a table, using the derivedClasses field, that contains all the concrete
		/// (non-abstract) classes in the DomainModel derived from Transition.  The names of the DomainClasses are the
		/// keys to the table, and the values are the DomainClassInfo of the corresponding Domain Class.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);

			// Create the hash table that will point to each of the derived classes.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Get the specific DomainClass for this serializer (Transition).
			DomainClassInfo thisDomainClass = domainDataDirectory.GetDomainClass(Transition.DomainClassId);
			Debug.Assert(thisDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Process all the child classes of this class.
			ReadOnlyCollection<DomainClassInfo> childClasses = thisDomainClass.AllDescendants;
			if (childClasses != null)
			{
				foreach (DomainClassInfo childClass in childClasses)
				{
					Type type = childClass.ImplementationClass;

					// Don't bother with abstract classes.
					if (!type.IsAbstract)
					{
						// Get the serializer for the concrete class.
						DomainClassXmlSerializer serializer;

						serializer = serializationContext.Directory.GetSerializer(childClass.Id);
						if (serializer != null)
						{
							// Get the name for this class.
							string key = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(key))
							{
								// Add the name/derived class combination to the table.
								Debug.Assert(!derivedClasses.ContainsKey(key));
								derivedClasses.Add(key, childClass);
							}
						}
					}
				}
			}
		}


		#endregion TryCreateInstance
		#region TryCreateMonikerInstance
		/// <summary>
		/// Helper method to try and instantiate a Moniker instance from the element in the Xml where the reader is currently positioned.
		/// </summary>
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

			Moniker newElement = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Get the name of the element.
				string elementLocalName = reader.LocalName;

				// Does it match our own?
				if (String.Compare(elementLocalName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// No, then let's see if we can create one for a type that derives from this type.

					// First see if the table has been created yet.
					if (derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);

					// Then see if the element name matches any of our derived classes.
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(elementLocalName, out derivedClass) && derivedClass != null)
					{
						TransitionSerializer transitionSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as TransitionSerializer;
						Debug.Assert(transitionSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						// Delagate creation to that class's serializer instance.
						newElement = transitionSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return newElement;
		}


		/// <summary>
		/// CreateMonikerInstance method; monikers are not supported for Transition.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// This method constucts a table, using the derivedClassMonikers field, that contains all the
		/// Monikers in the DomainModel derived from the Moniker for this serializer (Transition).  The names of the
		/// Monikers are the keys to the table, and the values are the DomainClassInfo of the corresponding Domain classes.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);

			// Create the hash table that will point to each of the derived classes.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Get the specific DomainClass for this serializer (Transition).
			DomainClassInfo thisDomainClass = domainDataDirectory.GetDomainClass(Transition.DomainClassId);
			Debug.Assert(thisDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Process all the child classes of this class.
			ReadOnlyCollection<DomainClassInfo> childClasses = thisDomainClass.AllDescendants;
			if (childClasses != null)
			{
				foreach (DomainClassInfo childClass in childClasses)
				{
					// Get the serializer for the class.
					DomainClassXmlSerializer serializer;

					serializer = serializationContext.Directory.GetSerializer(childClass.Id);
					if (serializer != null)
					{
						// Get the name for this class.
						string key = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(key))
						{
							// Add the name/derived class combination to the table.
							Debug.Assert(!derivedClassMonikers.ContainsKey(key));
							derivedClassMonikers.Add(key, childClass);
						}
					}
				}
			}
		}
		#endregion TryCreateMonikerInstance
		#endregion Reader methods
		#region Writer methods

		/// <summary>
		/// WriteMoniker method; Transition cannot be monikerized.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "Transition");
		}


		/// <summary>
		/// Main Write method for Transition.  This implementation delegates to a chain of methods for specific child elements.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			
			// If this serializer is a serializer for the root DomainRelationship, RootElementSettings will be non-null.
			// And if the DomainModel is version aware, version will be non-null.
			// In this case, we serialize the version number into the root element.
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			WritePropertiesAsAttributes(serializationContext, element, writer);
						// Get an instance of the element being written (as a Transition).
			Transition elementInstance = element as Transition;
			Debug.Assert(elementInstance != null, "Expecting an instance of Transition!");

			#region "Target Role Player Element"
			// Get the target child element to be written.
			ModelElement targetRolePlayerInstance = elementInstance.TargetState;

			// Get the serializer for the target child.
			DomainClassXmlSerializer targetRolePlayerSerializer = serializationContext.Directory.GetSerializer(targetRolePlayerInstance.GetDomainClass().Id);
			Debug.Assert(targetRolePlayerSerializer != null, "Cannot find serializer for " + targetRolePlayerInstance.GetDomainClass().Name + "!");

			// Write the child serializer's moniker.
			targetRolePlayerSerializer.WriteMoniker(serializationContext, targetRolePlayerInstance, writer, elementInstance.SourceState, this);

			#endregion "Target Role Player Element"
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// Write the end tag.
			writer.WriteEndElement();
		}
		#region CalculateQualifiedName

		/// <summary>
		/// Calculate the qualified name for the source role player of this relationship.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			// Get an instance of the element being written.
			Transition elementInstance =  element as Transition;
			Debug.Assert(elementInstance != null, "Expecting an instance of Transition!");

#region "Source Role Player Element"
			// Get the source role player.
			ModelElement sourceRolePlayerInstance = elementInstance.SourceState;

			if (sourceRolePlayerInstance != null)
			{
				// Get the serializer for the source role player.
				DomainClassXmlSerializer transitionSerializer = directory.GetSerializer(sourceRolePlayerInstance.GetDomainClass().Id);
				Debug.Assert(transitionSerializer != null, "Cannot find serializer for " + sourceRolePlayerInstance.GetDomainClass().Name + "!");

				// Delegate qualified name calculation to that serializer.
				return transitionSerializer.CalculateQualifiedName(directory, sourceRolePlayerInstance);
			}
			else
			{
				return String.Empty;
			}
#endregion "Source Role Player Element"
		}
		#endregion CalculateQualifiedName
		#region GetMonikerQualifier

		/// <summary>
		/// Get the moniker qualifier for the source role player of this relationship.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			// Get an instance of the element.
			Transition elementInstance =  element as Transition;
			Debug.Assert(elementInstance != null, "Expecting an instance of Transition!");

#region "Source Role Player Element"
			// Get the source role player.
			ModelElement targetRolePlayerInstance = elementInstance.SourceState;

			if (targetRolePlayerInstance != null)
			{
				// Get the serializer for the source role player.
				DomainClassXmlSerializer transitionSerializer = directory.GetSerializer(targetRolePlayerInstance.GetDomainClass().Id);
				Debug.Assert(transitionSerializer != null, "Cannot find serializer for " + targetRolePlayerInstance.GetDomainClass().Name + "!");

				// Delegate moniker qualifier calculation to that serializer.
				return transitionSerializer.GetMonikerQualifier(directory, targetRolePlayerInstance);
			}
			else
			{
				return String.Empty;
			}
#endregion "Source Role Player Element"
		}
		#endregion GetMonikerQualifier
		#region MonikerizeReference

		/// <summary>
		/// Called on the serializer of the source relationship role player to monikerize the specified target.
		/// </summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(sourceElement != null);
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is State, "Expecting an instance of State!");
			Debug.Assert(!String.IsNullOrEmpty(monikerString));
			if (String.IsNullOrEmpty(monikerString)) throw new ArgumentNullException("monikerString");
			Debug.Assert(store != null);
			if (store == null) throw new ArgumentNullException("store");

			// Calculate the key to find the target.
			MonikerKey key = null;
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				key = new MonikerKey(monikerString, Transition.DomainClassId, domainClassId, store);
			}
			else
			{
				// Calculate the source element's qualifier.
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");
				string elementQualifierString = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				key = new MonikerKey(String.Format(CultureInfo.CurrentCulture, "{0}/{1}", elementQualifierString, monikerString), Transition.DomainClassId, domainClassId, store);
			}

			return new Moniker(key, store);
		}
		#endregion MonikerizeReference
		#region SerializeReference

		/// <summary>
		/// Called on the serializer of source relationship role player to serialize the reference based on the target element.
		/// </summary>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(sourceElement != null);
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is State, "Expecting an instance of State!");
			Debug.Assert(targetElement != null);
			if (targetElement == null) throw new ArgumentNullException("targetElement");
			Debug.Assert(targetElement is State, "Expecting an instance of State!");
			// Get the serializer of the target element to get its qualified name.
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			Debug.Assert(targetSerializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
			string qualifiedName = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetQualifierString = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if (!String.IsNullOrEmpty(targetQualifierString))
			{
				// Get the serializer of the source relationship role player.
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(sourceSerializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");
				string sourceQualifierString = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (0 == String.Compare(targetQualifierString, sourceQualifierString, StringComparison.CurrentCulture))
				{
					Debug.Assert(qualifiedName.StartsWith(targetQualifierString + "/", StringComparison.CurrentCulture));
					string partialQualifiedName = qualifiedName.Substring(targetQualifierString.Length + 1);
					if (!SimpleMonikerResolver.IsFullyQualified(partialQualifiedName))
						qualifiedName = partialQualifiedName;
				}
			}
			return qualifiedName;
		}
		#endregion SerializeReference
		#endregion Writer methods
		#region Properties and flags

		/// <summary>
		/// The SerializesId overload Serializers for serializers for ElementLink derived classes.
		/// MUST return false;
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// This overload controls whether the source and target classes are serialized in the short or long form
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}

		#endregion Properties and flags
		#endregion overrides
	}
}
