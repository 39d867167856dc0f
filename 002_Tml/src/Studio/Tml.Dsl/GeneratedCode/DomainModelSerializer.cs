#pragma warning disable 1591

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Serializer Decision for domain class Decision.
	/// </summary>
	public class DecisionSerializer : DataSerializer
	{
		#region Constructor
		/// <summary>
		/// Serializer Decision for domain class Decision.
		/// </summary>
		public DecisionSerializer()
			: base()
		{
		}
		#endregion

		#region Tag and attribute names

		//---------------------------------------------------------------------
		// XML element and attribute names for this class
		//---------------------------------------------------------------------
		/// <summary>
		/// Gets the XML tag name for the element.
		/// </summary>
		public override string XmlTagName
		{
			// The debugger steps over this constant getter.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "decision"; }
		}
		/// <summary>
		/// Gets the XML tag name of the moniker of the element.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "decisionMoniker"; }
		}
		/// <summary>
		/// Gets the attribute corresponding to property Moniker.Id
		/// </summary>
		public override string MonikerAttributeName
		{
			// The same "Id" attribute name serves both the element's own id and the reference in a
			// moniker element.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion

		#region Deserialization
		//---------------------------------------------------------------------
		// Deserialization code
		//---------------------------------------------------------------------

		/// <summary>
		/// Lookup table of xml tag -> derived classes.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of moniker tag -> derived classes.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Deserialize an element derived from type Decision, if <paramref name="reader"/>.Name does not match <see cref="XmlTagName"/>
		/// </summary>
		/// <param name="serializationContext">The serialization context.  Must not be null.</param>
		/// <param name="element">An existing element for the data to be read into.  Must not be null.</param>
		/// <param name="reader">The xml reader.  Must not be null.</param>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			#region Check inputs

			System.Diagnostics.Debug.Assert(serializationContext != null);
			// The asserts stop only debug builds. These checks also throw in release builds.
			if(serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if(reader == null) throw new System.ArgumentNullException("reader");

			#endregion // Check Inputs

			// Read xml attributes.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Children are read only if the attributes were read without failure. The reader is
			// still moved past this element either way.
			if(!serializationContext.Result.Failed)
			{
				// An empty element has no children and no end tag, so stepping to a first child is
				// skipped. The final Skip still moves past the tag.
				if (!reader.IsEmptyElement)
				{
					// Position past the element tag to read elements.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Each pass hands the current child to base.ReadElements. If the reader is
					// still on an element afterwards, no handler took it, so it is reported and
					// skipped. Without the Skip the reader would never advance and this loop would
					// not end.
					while(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
					{
						// Read xml elements
						base.ReadElements(serializationContext, element, reader);
						if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
						{
							TmlSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Read past the end of this element.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Get the properties from the attributes and populate the properties.  Only the properties that
		/// are available or succesfully extractable are populated - others are skipped and need to be
		/// populated at custom code in OnEndDeserialization
		/// </summary>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Inherited attributes are read first. Decision's own attributes below are read only
			// if that step has not failed.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// We cast the element as the actual element type since the caller that
			// creates the instance and calls into here ensures we have the actual
			// type we need.
			Decision elementTypedToAvoidSpanningPartialClasses = element as Decision;
			System.Diagnostics.Debug.Assert(elementTypedToAvoidSpanningPartialClasses != null, "Expecting an instance of Decision");

			#region Read xml attributes

			System.String propertyAttribute;
			DecisionTypeEnum newType;
			// Each attribute is read only while the context has not failed, so once one step
			// fails, the later attributes are left unread.
			if(!serializationContext.Result.Failed)
			{
				propertyAttribute = reader.GetAttribute("type");
				if(propertyAttribute != null)
				{
					// The enum text must name a DecisionTypeEnum member. Anything else is reported
					// and the property keeps its current value.
					if(Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<DecisionTypeEnum>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(propertyAttribute), out newType))
					{
						elementTypedToAvoidSpanningPartialClasses.Type = newType;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(DecisionTypeEnum), propertyAttribute);
					}
				}
			}
			System.Int16 newCount;
			if(!serializationContext.Result.Failed)
			{
				propertyAttribute = reader.GetAttribute("count");
				if(propertyAttribute != null)
				{
					// A value outside the Int16 range (-32768 to 32767) or a non-numeric value
					// fails here, for example "40000". It is reported and ignored, and Count keeps
					// the value the element already had.
					if(Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.Int16>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(propertyAttribute), out newCount))
					{
						elementTypedToAvoidSpanningPartialClasses.Count = newCount;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "count", typeof(System.Int16), propertyAttribute);
					}
				}
			}
			System.Boolean newGlobal;
			if(!serializationContext.Result.Failed)
			{
				propertyAttribute = reader.GetAttribute("global");
				if(propertyAttribute != null)
				{
					if(Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.Boolean>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(propertyAttribute), out newGlobal))
					{
						elementTypedToAvoidSpanningPartialClasses.Global = newGlobal;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "global", typeof(System.Boolean), propertyAttribute);
					}
				}
			}
			System.String newConfidenceThreshold;
			if(!serializationContext.Result.Failed)
			{
				propertyAttribute = reader.GetAttribute("confidenceThreshold");
				if(propertyAttribute != null)
				{
					// The threshold is kept as text. Nothing here checks that it is a number.
					if(Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.String>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(propertyAttribute), out newConfidenceThreshold))
					{
						elementTypedToAvoidSpanningPartialClasses.ConfidenceThreshold = newConfidenceThreshold;
					}
					else
					{
						TmlSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "confidenceThreshold", typeof(System.String), propertyAttribute);
					}
				}
			}
			#endregion // Read xml attributes
		}


		/// <summary>
		/// Create an instance of Decision or one of its subclasses.  The class is dictated by the xml tag of the element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.  Must not be null.</param>
		/// <param name="reader">The xml reader.  The reader should be positioned at the start of an xml element (not an attribute).  Must not be null.</param>
		/// <param name="partition">The partition into which the new element will be placed.  Must not be null.</param>
		/// <returns>An intance of Decision or one of its subclasses if successful; null otherwise.</returns>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The caller is responsible for making sure the reader is valid and
			// positioned at the beginning of an element.

			#region Check inputs

			System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if(reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if(partition == null) throw new System.ArgumentNullException("partition");

			#endregion // Check Inputs

			// Stays null when the context has already failed, the reader is at end of file, or it
			// is not on an element.
			Microsoft.VisualStudio.Modeling.ModelElement elementToReturn = null;

			// The reader may be on an unexpected xml node, in which case we return null.
			if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				// Create an instance of this element based on the xml start tag.
				string localName = reader.LocalName;
				// The tag comparison uses the current culture, the same comparer the lookup tables
				// use, so direct and derived tags are matched the same way.
				if (string.Compare(localName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					elementToReturn = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					#region Determine derived class
					// The table is built once per serializer instance, from the
					// DomainDataDirectory of the partition passed on the first call that needs it.
					if(derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory); // Lazy initialize lookup table.

					System.Diagnostics.Debug.Assert(derivedClasses != null); // Derived class lookup table initialized.

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// An unrecognized tag yields null with no message here, leaving the caller to
					// decide how to handle it.
					if(derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// The cast to DecisionSerializer is what allows calling the protected
						// CreateInstance on another serializer instance. Each derived serializer
						// therefore has to derive from this class.
						DecisionSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DecisionSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						// The derived serializer creates an instance of its own class, not
						// Decision.
						elementToReturn = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
					#endregion
            }

			return elementToReturn;
		}
		/// <summary>
		/// Create an instance of Decision from an xml element.  Do not create instances for derived classes here.
		/// </summary>
		/// <param name="serializationContext">The serialization context.  Must not be null.</param>
		/// <param name="reader">The xml reader, positioned at an XmlElement.  Must not be null.</param>
		/// <param name="partition">The partition where the new element will be placed.  Must not be null.</param>
		/// <returns>The new element if successful; null otherwise.</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			System.String propertyAttribute = reader.GetAttribute("Id");
			try
			{
				System.Guid newId;
				// A missing or empty Id is tolerated. A fresh Guid is generated and the
				// substitution is reported, so the element is still created.
				if (string.IsNullOrEmpty(propertyAttribute))
				{
					// Assign a new id if this element doesn't have one already.
					newId = System.Guid.NewGuid();
					TmlSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newId);
				}
				else
				{
					// The Guid constructor accepts several layouts, such as 32 bare digits,
					// hyphenated, or braced. Malformed text throws FormatException, and the
					// element is then skipped by returning null.
					newId = new System.Guid(propertyAttribute);
				}
				// The element keeps the Id from the file so that monikers written with that Id can
				// resolve to it.
				return new Decision(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, newId));
			}
			catch(System.ArgumentNullException )
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), propertyAttribute);
			}
			catch(System.FormatException )
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), propertyAttribute);
			}
			catch(System.OverflowException )
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), propertyAttribute);
			}
			return null;
		}

		/// <summary>
		/// Construct the lookup table of xmltag -> derived classes
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(derivedClasses == null);
			// Uses the same CurrentCulture comparer as the direct tag check in TryCreateInstance.
			derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(Decision.DomainClassId);
			System.Diagnostics.Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassesList = domainClass.AllDescendants;
			if(derivedClassesList != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClassesList)
				{
					System.Type implementationType = derivedClass.ImplementationClass;
					// Abstract descendants are left out because no instance of them can be created
					// from a tag.
					if(!implementationType.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if(derivedSerializer != null)
						{
							string tagName = derivedSerializer.XmlTagName;

							// A descendant whose serializer has no tag name cannot be selected by
							// tag and is not registered.
							if(!string.IsNullOrEmpty(tagName))
							{
								// Two descendants with the same tag trip this assert in debug
								// builds. In release builds Dictionary.Add throws
								// ArgumentException for the duplicate.
								System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(tagName));
								derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Create an instance of Moniker or one of its subclasses.  The class is dictated by the xml tag of the element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.  Must not be null.</param>
		/// <param name="reader">The xml reader.  The reader should be positioned at the start of an xml element (not an attribute).  Must not be null.</param>
		/// <param name="sourceRolePlayer">The source role player that may play the role.  Must not be null.</param>
		/// <param name="relDomainClassId">The relationship that contains the source role.</param>
		/// <param name="partition">The partition into which the new element will be placed.  Must not be null.</param>
		/// <returns>An intance of Moniker or one of its subclasses if successful; null otherwise.</returns>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The caller is responsible for making sure the reader is valid and
			// positioned at the beginning of an element.

			#region Check inputs

			System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if(reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(partition != null);
			if(partition == null) throw new System.ArgumentNullException("partition");

			#endregion // Check Inputs

			Microsoft.VisualStudio.Modeling.Moniker monikerToReturn = null;

			// Returns null under the same conditions as TryCreateInstance: a failed context, end
			// of file, or a non-element node.
			if(!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				// Moniker elements use their own tag, so derived moniker tags come from a separate
				// table.
				if (string.Compare(localName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					monikerToReturn = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{

					#region Determine derived class and create moniker instance
					if(derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory); // Lazy initialize lookup table.

					System.Diagnostics.Debug.Assert(derivedClassMonikers != null); // Derived class lookup table initialized.

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if(derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						DecisionSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DecisionSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						monikerToReturn = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					#endregion // Determine derived class and create moniker instance
				}
			}
			return monikerToReturn;
		}
		/// <summary>
		/// Create an instance of Decision from an xml element.  Do not create instances for derived classes here.
		/// </summary>
		/// <param name="serializationContext">The serialization context.  Must not be null.</param>
		/// <param name="reader">The xml reader, positioned at an XmlElement.  Must not be null.</param>
		/// <param name="sourceRolePlayer">The source role player that may play the role.  Must not be null.</param>
		/// <param name="relDomainClassId">The relationship that contains the source role.</param>
		/// <param name="partition">The partition where the new element will be placed.  Must not be null.</param>
		/// <returns>The new element if successful; null otherwise.</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Create an instance of the moniker from the ref attribute.
			string monikerIdStr = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// Unlike an element, a reference with no Id cannot be given a new one. It is reported
			// and no moniker is created.
			if (string.IsNullOrEmpty(monikerIdStr))
			{
				TmlSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				System.Guid monikerIdGuid = new System.Guid(monikerIdStr);
				// Normalizes the id to the lowercase hyphenated "D" form that
				// CalculateQualifiedName writes, so keys match however the id was spelled in the
				// file. For example, "0123456789ABCDEF0123456789ABCDEF" becomes
				// "01234567-89ab-cdef-0123-456789abcdef".
				monikerIdStr = monikerIdGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);

				// The key combines the normalized id, the relationship and the Decision class, and
				// the moniker is resolved against that key later.
				Microsoft.VisualStudio.Modeling.Moniker monikerToReturn = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerIdStr, relDomainClassId, Decision.DomainClassId, partition.Store), partition.Store);
				monikerToReturn.Location = serializationContext.Location;

				// The file position is recorded only when the reader supplies line information, so
				// Line and Column may stay unset.
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if(lineInfo != null)
				{
					monikerToReturn.Line = lineInfo.LineNumber;
					monikerToReturn.Column = lineInfo.LinePosition;
				}
				return monikerToReturn;
			}
			catch(System.FormatException )
			{
				// monikerIdStr still holds the unescaped text from the file here, because the
				// reassignment above happens only after parsing succeeds.
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerIdStr);
			}
			catch(System.OverflowException )
			{
				TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerIdStr);
			}
			return null;
		}

		/// <summary>
		/// Construct the lookup table of xmltag -> derived class monikers
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(Decision.DomainClassId);
			System.Diagnostics.Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainClass.AllDescendants;
			if(derivedClasses != null)
			{
				// Unlike the element table, abstract descendants are included here, because
				// creating a moniker creates no element of that class.
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClasses)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if(derivedSerializer != null)
					{
						string tagName = derivedSerializer.MonikerTagName;

						if(!string.IsNullOrEmpty(tagName))
						{
							System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(tagName));
							derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}

		#endregion // Deserialization

		#region Serialization
		//---------------------------------------------------------------------
		// Serialization code
		//---------------------------------------------------------------------
		/// <summary>
		/// Writes <paramref name="element"/> starting at its xml element tag.  Places all properties in the xml tag's attributes, and then serializes any child objects.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to write as xml.</param>
		/// <param name="writer">The xml writer that is already positioned at the start of the element to be written.  Implementations of this function may write child elements, but must not move the current position of the xml writer.</param>
		/// <param name="sourceRolePlayer">The source role player that plays the source role of the relationship being serialized as a moniker.  Must not be null.</param>
		/// <param name="relSerializer">The Declarative XML Serializer for the relationship whose source role is to be serialized.  Must not be null.</param>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check inputs

			System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if(writer == null) throw new System.ArgumentNullException("writer");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(relSerializer != null);
			if(relSerializer == null) throw new System.ArgumentNullException("relSerializer");

			#endregion // Check Inputs

			string qualifiedName;
			// The qualified name is the element Id in "D" form, which matches both the Id
			// attribute written by Write and the normalized form built by CreateMonikerInstance.
			qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(qualifiedName));
			// Begin element tag
			writer.WriteStartElement(MonikerTagName);

			// Write out xml attributes.
			writer.WriteAttributeString(MonikerAttributeName, qualifiedName);

			// Close current element - do not put any serialization past this line as we need this to always happen at the start of a Write function.
			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes <paramref name="element"/> starting at its xml element tag.  Places all properties in the xml tag's attributes, and then serializes any child objects.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to write as xml.  It must be an instance of Decision or one if its subclasses.</param>
		/// <param name="writer">The xml writer that is already positioned at the start of the element to be written.  Implementations of this function may write child elements, but must not move the current position of the xml writer.</param>
		/// <param name="rootElementSettings">Optional root element setting that provide the schema namespace and schema version so that they can be put on the root element in the custom encoding file.</param>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			#region Check Inputs

			System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if(writer == null) throw new System.ArgumentNullException("writer");

			#endregion // Check Inputs

			// Begin element tag
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			// Write version number.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Write out id.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			// Write out xml attributes.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Children are skipped after an attribute failure, but the end tag below is still
			// written so the open element is closed.
			if(!serializationContext.Result.Failed)
			{
				// Write out child xml elements.
				base.WriteElements(serializationContext, element, writer);
			}
			// Close current element - do not put any serialization past this line as we need this to always happen at the start of a Write function.
			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes <paramref name="element"/> starting at its xml element tag.  Places all properties in the xml tag's attriubtes, and then serializes any child objects.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to write as xml.</param>
		/// <param name="writer">The xml writer that is already positioned at the start of the element to be written.  Implementations of this function may write child elements, but must not move the current position of the xml writer.</param>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			// Inherited attributes are written before Decision's own attributes, matching the
			// order used when reading.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// We cast the element as the actual element type since the caller that
			// creates the instance and calls into here ensures we have the actual
			// type we need.
			Decision elementTypedToAvoidSpanningPartialClasses = element as Decision;
			System.Diagnostics.Debug.Assert(elementTypedToAvoidSpanningPartialClasses != null, "Expecting an instance of Decision");

			#region Write out xml attributes

			DecisionTypeEnum propertyType;
			string serializedProperty;
			if(!serializationContext.Result.Failed)
			{
				propertyType = elementTypedToAvoidSpanningPartialClasses.Type;
				serializedProperty = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<DecisionTypeEnum>(serializationContext, propertyType);
				if(!serializationContext.Result.Failed)
				{
					// The enum is compared by its serialized name, so only the value that
					// serializes to "Custom" is omitted by default.
					if(serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedProperty, "Custom") != 0) // Custom
					{
						writer.WriteAttributeString("type", serializedProperty);
					}
				}
			}
			System.Int16 propertyCount;
			if(!serializationContext.Result.Failed)
			{
				propertyCount = elementTypedToAvoidSpanningPartialClasses.Count;
				serializedProperty = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<System.Int16>(serializationContext, propertyCount);
				if(!serializationContext.Result.Failed)
				{
					// Defaults are compared as serialized text and omitted unless
					// WriteOptionalPropertiesWithDefaultValue is set, so a Count of 3 writes no
					// attribute. Reading leaves a property untouched when its attribute is absent,
					// so this only round-trips if a new Decision starts with Count 3.
					if(serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedProperty, "3") != 0) // 3
					{
						writer.WriteAttributeString("count", serializedProperty);
					}
				}
			}
			System.Boolean propertyGlobal;
			if(!serializationContext.Result.Failed)
			{
				propertyGlobal = elementTypedToAvoidSpanningPartialClasses.Global;
				serializedProperty = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<System.Boolean>(serializationContext, propertyGlobal);
				if(!serializationContext.Result.Failed)
				{
					// Booleans serialize as "True" or "False" here, so only false is omitted
					// unless defaults are requested.
					if(serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedProperty, "False") != 0) // False
					{
						writer.WriteAttributeString("global", serializedProperty);
					}
				}
			}
			System.String propertyConfidenceThreshold;
			if(!serializationContext.Result.Failed)
			{
				propertyConfidenceThreshold = elementTypedToAvoidSpanningPartialClasses.ConfidenceThreshold;
				if(!serializationContext.Result.Failed)
				{
					// The threshold is compared as raw text with no numeric parsing, so "0.6"
					// differs from "0.60" and is written. A null threshold is never written, even
					// when defaults are requested.
					if(propertyConfidenceThreshold != null && (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyConfidenceThreshold, "0.60") != 0)) // 0.60
					{
						writer.WriteAttributeString("confidenceThreshold", propertyConfidenceThreshold);
					}
				}
			}
			#endregion // Write out xml attributes
		}

		/// <summary>
		/// Calculate the name used to uniquely identify cross references in the custom encoded file format.
		/// </summary>
		/// <param name="directory">The MXS serializer directory.</param>
		/// <param name="element">The element whose qualified name is needed.  Must not be null.</param>
		/// <returns>A string containing the qualified name.  If it is null or empty the element is not serialized.</returns>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Check Inputs

			System.Diagnostics.Debug.Assert(directory != null);
			if(directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new System.ArgumentNullException("element");

			#endregion // Check Inputs

			// We cast the element as the actual element type since the caller that
			// creates the instance and calls into here ensures we have the actual
			// type we need.
			Decision elementTypedToAvoidSpanningPartialClasses = element as Decision;
			System.Diagnostics.Debug.Assert(elementTypedToAvoidSpanningPartialClasses != null,"Expecting an instance of Decision!");
			// Uses "D" format so the result matches the Id attribute and the moniker key exactly.
			return elementTypedToAvoidSpanningPartialClasses.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Get the prefix used to reference any monikers (if needed).
		/// </summary>
		/// <param name="directory">The MXS serializer directory.</param>
		/// <param name="element">The element used to determine which moniker prefix is needed.  Must not be null.</param>
		/// <returns>A string containing the prefix.</returns>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Check inputs
			System.Diagnostics.Debug.Assert(directory != null);
			if(directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new System.ArgumentNullException("element");
			#endregion // Check Inputs
			// No prefix is used, so references are plain Ids.
			return string.Empty;
		}
		#endregion // Serialization
	}
}
#pragma warning restore 1591
