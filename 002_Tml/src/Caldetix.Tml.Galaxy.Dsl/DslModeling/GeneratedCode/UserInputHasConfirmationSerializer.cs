using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Serializer for the UserInputHasConfirmation class
	/// </summary>
	public class UserInputHasConfirmationSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor

		/// <summary>
		/// UserInputHasConfirmationSerializer Constructor
		/// </summary>
		public UserInputHasConfirmationSerializer()
			: base()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// UserInputHasConfirmation Tag name
		/// </summary>
		public override string XmlTagName		           { [DebuggerStepThrough] get { return "userInputHasConfirmation"; } }
		/// <summary>
		/// UserInputHasConfirmation Moniker Tag name
		/// </summary>
		public override string MonikerTagName              { [DebuggerStepThrough] get { return string.Empty; } }
 
		/// <summary>
		/// UserInputHasConfirmation Moniker attribute name
		/// </summary>
		public override string MonikerAttributeName        { [DebuggerStepThrough] get { return string.Empty; } }

		#endregion

		#region State

		/// <summary>
		/// This maps a derived serializer's XmlTagName to its domain class, using current-culture
		/// comparison. It stays null until a tag other than this class's own is seen.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// This maps a derived serializer's MonikerTagName to its domain class and is built lazily,
		/// like derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion

		#region Reading

		/// <summary>
		/// UserInputHasConfirmation Read implementation
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">UserInputHasConfirmation instance</param>
		/// <param name="reader">Reader to read input from</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Each check asserts in debug builds and throws ArgumentNullException in release
			// builds.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");

			// Read attribute properties
 			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Child reading is skipped once attribute reading has failed. The Skip at the end
			// still runs, so the reader always leaves this element.
			if (!serializationContext.Result.Failed)
			{
				// Move to first child
				if (!reader.IsEmptyElement)
				{
					// ReadTargetRolePlayer expects the reader to be on the first child element, so
					// this step must come before it.
					SerializationUtilities.SkipToFirstChild(reader);

					// Read the rolePlayer (roleName=ConfirmationDomainRole, createInstance=no) children
					ReadTargetRolePlayer(serializationContext, element, reader);

					// Read the non-property child Elements
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// ReadElements does not consume anything in this class, so each element
						// still under the reader after it is reported and skipped below. That skip
						// is what moves the loop forward; an override that neither reads nor
						// advances past an element would otherwise be reported again on every
						// pass.
						ReadElements(serializationContext, element, reader);

						// If anything was not read, throw exception
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element has no child, so it cannot supply the Confirmation end and
					// the link is reported as dangling.
					TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "UserInputHasConfirmation");
				}
			}

			// Skip the remaining pieces of the current element (must come after potential property-read step)
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// UserInputHasConfirmation TargetRolePlayer reader
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");

			// Read the target element
			ModelElement targetElement = null;
			// The base Confirmation serializer is used so that its TryCreateInstance can match
			// either its own tag or a derived class's tag.
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(Confirmation.DomainClassId);
			Debug.Assert(targetSerializer != null, "Cannot find serializer for Confirmation!");
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Read the element type and the id of the target
				targetElement = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				// The first child that maps to a Confirmation class becomes the target; unmatched
				// children before it are reported and skipped. The break means any later siblings
				// fall to the loop in Read, which reports them as unexpected.
				if (targetElement != null)
				{
					// Connect the target element to the relationship
					DomainRoleInfo.SetRolePlayer(element as ElementLink, UserInputHasConfirmation.ConfirmationDomainRoleId, targetElement);

					// Deserialize into the target
					DomainClassXmlSerializer targetElementSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
					// The serializer is fetched again by the created element's actual class,
					// because TryCreateInstance may have produced a class derived from
					// Confirmation.
					Debug.Assert(targetElementSerializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
					targetElementSerializer.Read(serializationContext, targetElement, reader);
					break;
				}
				else
				{
					// Could not find the right serializer for this element
					TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					// Skipping the unmatched element is what lets this loop make progress toward a
					// usable child.
					SerializationUtilities.Skip(reader);
				}
			}

			// Make sure the target element was created
			if (targetElement == null)
			{
				// This is reached when no child matched a Confirmation tag, or when reading failed
				// before any match.
				TmlSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "UserInputHasConfirmation");
			}
		}

		/// <summary>
		/// UserInputHasConfirmation PropertyByAttributeReader
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		
		/// <summary>
		/// UserInputHasConfirmation NonPropertyChildElementsReader
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		#endregion

		#region Factories

		/// <summary>
		/// UserInputHasConfirmation TryCreateInstance implementation.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Reader to read input from</param>
		/// <param name="partition">Partition to create instance in</param>
		/// <returns>Instance of UserInputHasConfirmation class</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// UserInputHasConfirmation TryCreateDerivedInstance implementation.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Reader to read input from</param>
		/// <param name="partition">Partition to create instance in</param>
		/// <returns>Instance of UserInputHasConfirmation class</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement retVal = null;
			// This loop runs at most once because of the break below; it acts as a guarded if. It
			// returns null when the context has already failed, at end of input, or when the
			// reader is not on an element.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// When derivedTypesOnly is true, the base tag is not accepted, so
				// TryCreateDerivedInstance only returns instances of subclasses.
				if (!derivedTypesOnly && String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// This is an exact match on the base class
					retVal = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built on first need from the directory of the partition in that
					// call, then kept for the life of this serializer instance.
					if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);

					// See if we can find a sub-class match
					DomainClassInfo derivedClass = null;
					// An unknown tag or one with no table entry returns null without moving the
					// reader, so the caller has to report and skip that element.
					if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// Found the usable derived class
						UserInputHasConfirmationSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as UserInputHasConfirmationSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						retVal = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}

				break;
			}

			return retVal;
		}

		/// <summary>
		/// UserInputHasConfirmation CreateInstance implementation.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Reader to read input from</param>
		/// <param name="partition">Partition to create instance in</param>
		/// <returns>Instance of UserInputHasConfirmation class</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Create the new UserInputHasConfirmation instance in the given partition
			RoleAssignment[] roleAssignments = new RoleAssignment[]
				{
					RoleAssignment.CreatePlaceholderRoleAssignment(UserInputHasConfirmation.UserInputDomainRoleId), 
					RoleAssignment.CreatePlaceholderRoleAssignment(UserInputHasConfirmation.ConfirmationDomainRoleId)
				};
			// Both role assignments are placeholders. The Confirmation end is set by
			// ReadTargetRolePlayer once its child is read, and this class never sets the UserInput
			// end.
			return new UserInputHasConfirmation(partition,
				roleAssignments);
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);

			// Construct the lookup table
			derivedClasses = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			// AllDescendants covers subclasses only; the exact match on this class is handled by
			// the tag comparison in InternalTryCreateInstance.
			DomainClassInfo containerClass = domainDataDirectory.GetDomainClass(UserInputHasConfirmation.DomainClassId);
			Debug.Assert(containerClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allSubClasses = containerClass.AllDescendants;
			if (allSubClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allSubClasses)
				{
					Type impl = derivedClass.ImplementationClass;
					// Abstract descendants are left out because CreateInstance cannot instantiate
					// them, so their tags are never matched.
					if (!impl.IsAbstract)
					{
						// Found a deriving type; insert a serializer for it
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedSerializer != null)
						{
							string xmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// Two descendants with the same tag name make Add throw
								// ArgumentException once debug assertions are off.
								Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));
								derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		#endregion

		#region Monikerization

		/// <summary>
		/// UserInputHasConfirmation monikerized instance reader. Read the
		/// element attributes for this class and create a monikerized instance in the 
		/// specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Reader to read input from</param>
		/// <param name="sourceRolePlayer">Owner of LinkedElements collection to add link to</param>
		/// <param name="relDomainClassId">Relationship Class Id</param>
		/// <param name="partition">Partition to create instance in</param>
		/// <returns>Monikerized instance of ModelElement class</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");

			Moniker retVal = null;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string tagName = reader.LocalName;
					// MonikerTagName is empty here, and an element's LocalName is never empty, so
					// this exact match never succeeds for this class. Lookups go through the
					// derived-class table instead.
					if (String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
					{
						// This is an exact match on the base class
						retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						if (derivedClassMonikers == null)
						{
							ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						}
						Debug.Assert(derivedClassMonikers != null);

						// See if we can find a sub-class match
						DomainClassInfo derivedClass = null;
						if (derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
						{
							// Found the usable derived class
							UserInputHasConfirmationSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as UserInputHasConfirmationSerializer;
							Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
							retVal = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}

					break;
				}

			return retVal;
		}

		/// <summary>
		/// UserInputHasConfirmation CreateMonikerInstance implementation.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Reader to read input from</param>
		/// <param name="sourceRolePlayer">Owner of LinkedElements collection to add link to</param>
		/// <param name="relDomainClassId">Relationship class id</param>
		/// <param name="partition">Partition to create instance in</param>
		/// <returns>Monikerized instance of class</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// This relationship has no moniker form, and this class defines an empty
			// MonikerTagName for it.
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);

			// Construct the lookup table
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			DomainClassInfo containerClass = domainDataDirectory.GetDomainClass(UserInputHasConfirmation.DomainClassId);
			Debug.Assert(containerClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			// Unlike the element table, this one does not exclude abstract descendants; only an
			// empty moniker tag name keeps a class out.
			ReadOnlyCollection<DomainClassInfo> allSubClasses = containerClass.AllDescendants;
			if (allSubClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allSubClasses)
				{
					// Found a deriving type; insert a serializer for it
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedSerializer != null)
					{
						string monikerTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
							derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// UserInputHasConfirmation Moniker writer function
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">UserInputHasConfirmation instance to serialize</param>
		/// <param name="writer">Writer to serialize to</param>
		/// <param name="sourceRolePlayer">ModelElement which will host "element" as an element link</param>
		/// <param name="relSerializer">The relationship serializer associated with this model element serializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Write an error
			TmlSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "UserInputHasConfirmation");
		}

		#endregion

		#region Orphan-level check

		/// <summary>
		/// UserInputHasConfirmation instances cannot exist as a root element.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">UserInputHasConfirmation class instance</param>
		/// <param name="writer">Writer to serialize to</param>
		/// <param name="rootElementSettings">Settings for serializing root elements</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// A link of this type is only written inside its role players and never as a document
			// root.
			throw new NotSupportedException();
		}

		#endregion

		#region Writing

		/// <summary>
		/// UserInputHasConfirmation PropertiesAsAttributes writer
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// UserInputHasConfirmation NonPropertyChildElements writer
		/// </summary>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		#endregion

		#region Helpers

		/// <summary>
		/// UserInputHasConfirmation CalculateQualifiedName implementation
		/// </summary>
		/// <param name="directory">Directory to query serializers</param>
		/// <param name="element">ModelElement instance</param>
		/// <returns>The text representation of parameter element</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");

			UserInputHasConfirmation e = element as UserInputHasConfirmation;
			Debug.Assert(e != null, "Expecting an instance of UserInputHasConfirmation!");

			// The qualified name is taken from the UserInput end; the result is an empty string
			// while that end is unset.
			ModelElement rolePlayer = e.UserInput;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
				return serializer.CalculateQualifiedName(directory, rolePlayer);
			}
			return string.Empty;
		}

		/// <summary>
		/// UserInputHasConfirmation GetMonikerQualifier implementation
		/// </summary>
		/// <param name="directory">Directory to query serializers</param>
		/// <param name="element">ModelElement instance</param>
		/// <returns>Qualifier to use in moniker</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");

			UserInputHasConfirmation e = element as UserInputHasConfirmation;
			Debug.Assert(e != null, "Expecting an instance of UserInputHasConfirmation!");

			// The qualifier is taken from the UserInput end, and it is empty when that end is
			// unset.
			ModelElement rolePlayer = e.UserInput;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
				return serializer.GetMonikerQualifier(directory, rolePlayer);
			}
			return string.Empty;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// UserInputHasConfirmation Serializes ID or not?
		/// </summary>
		public override bool SerializesId
		{
			// No id attribute is written for this link, so other elements cannot refer to it by
			// id.
			get { return false; }
		}

		/// <summary>
		/// UserInputHasConfirmation Uses Full form or SimplePath Notation inside paths?
		/// </summary>
		public override bool UsesFullForm
		{
			// false selects the simple-path notation for this relationship inside paths.
			get { return false; }
		}

		#endregion
	}
}
