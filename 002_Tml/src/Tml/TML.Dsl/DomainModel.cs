using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;

/// <summary>
/// UserInput is a type of presentation that prompts the user for some sort of input.
/// </summary>
#region Type UserInput
namespace Caldetix.Studio.Tml
{
	// UserInput
	[ValidationState(ValidationState.Enabled)]
	[DomainObjectId("0a0efbe5-481f-4240-b6cf-d2f7f912b0a6")]
	[DisplayNameResource("Caldetix.Studio.Tml.UserInput.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.UserInput.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class UserInput : global::Caldetix.Studio.Tml.Presentation
	{
		#region Constructor, domain properties
		/// <summary>
		/// Runs on save, on open and from the validation menu, so a missing ErrorHandler is
		/// reported each time.
		/// </summary>
		[ValidationMethod(ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Open)]
		private void ValidateUserInputMultiplicity(ValidationContext context)
		{
			// A UserInput must have an ErrorHandler. Without one, error DSL0001 is logged against
			// this element.
			if (ErrorHandler == null)
			{
				// The format arguments are the class name, this element's Name and the missing
				// role name, in that order.
				context.LogViolation(ViolationType.Error, string.Format(CultureInfo.CurrentCulture,TmlDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),"UserInput",this.Name,"ErrorHandler"),"DSL0001",this);
			}
		}


		/// <summary>
		/// UserInput domain class id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xa0efbe5,0x481f,0x4240,0xb6, 0xcf, 0xd2, 0xf7, 0xf9, 0x12, 0xb0, 0xa6);
		
		/// <summary>
		/// UserInput constructor.
		/// </summary>
		/// <param name="store">Store in which this instance should be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance has been initialized. These assignments are only performed when the create command is not aborted.</param>
		public UserInput(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// UserInput constructor.
		/// </summary>
		/// <param name="partition">Partition in which this instance should be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance has been initialized. These assignments are only performed when the create command is not aborted.</param>
		public UserInput(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Type handler for Type
		/// <summary>
		/// Domain Property handler for Type.
		/// Description: Type of the input
		/// </summary>
		internal sealed class TypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<UserInput, global::Caldetix.Studio.Tml.UserInputTypeEnum>
		{
			/// <summary>
			/// Private so that Instance is the only handler object.
			/// </summary>
			private TypePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the UserInput.Type domain property value handler.
			/// </summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();

			/// <summary>
			/// Gets the Id of the UserInput.Type domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the Type property id declared below.
					return TypeDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			public sealed override global::Caldetix.Studio.Tml.UserInputTypeEnum GetValue(UserInput element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.typePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			public sealed override void SetValue(UserInput element, global::Caldetix.Studio.Tml.UserInputTypeEnum newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");

				global::Caldetix.Studio.Tml.UserInputTypeEnum oldValue = GetValue(element);
				// Setting the current value again raises no ValueChanging or ValueChanged, so
				// OnValueChanged and its Confirmation handling do not run.
				if (newValue != oldValue)
				{
					// ValueChanging runs while the storage still holds the old value, and
					// ValueChanged runs after it holds the new one. Keep this order.
					ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Handles component changes when the Type property value has changed on an existing element
			/// </summary>
			protected override void OnValueChanged(UserInput element, global::Caldetix.Studio.Tml.UserInputTypeEnum oldValue, global::Caldetix.Studio.Tml.UserInputTypeEnum newValue)
			{
			    // Undo, redo, rollback and file loading restore the Confirmation link themselves,
			    // so creating or deleting one here as well would leave two Confirmations or remove
			    // one that was just restored.
			    if (!element.Store.InUndoRedoOrRollback && !element.Store.InSerializationTransaction)
			    {
			        // The Confirmation child exists exactly while Type is
			        // ConfidenceBasedConfirmation. Switching to any other value deletes it, and
			        // switching back creates a fresh one, so edits made to the old one are not
			        // kept.
			        if (newValue.Equals(global::Caldetix.Studio.Tml.UserInputTypeEnum.ConfidenceBasedConfirmation))
			        {
			            // Only create when none is linked, since the Confirmation role holds at
			            // most one element.
			            if (element.Confirmation == null)
			            {
			                // Assigning through the Confirmation property creates the
			                // UserInputHasConfirmation link. The Name is set only after the
			                // element is linked.
			                element.Confirmation = new Confirmation(element.Store);
			                element.Confirmation.Name = "Confidence Based Confirmation";
			            }
			        }
			        else
			        {
			            if (element.Confirmation != null)
			            {
			                // Deleting the element also removes its link, so Confirmation reads
			                // null afterwards.
			                element.Confirmation.Delete();
			            }
			        }
			    }
				// The base call comes after the side effects, so anything it triggers sees the
				// Confirmation already added or removed.
				base.OnValueChanged(element, oldValue, newValue);
			}
		}
		/// <summary>
		/// Domain Property id for Type.
		/// </summary>
		public static readonly global::System.Guid TypeDomainPropertyId = new System.Guid(0x7ee95c4a,0xf640,0x4bbd,0xb9, 0xc7, 0x36, 0xa3, 0x9b, 0x6b, 0xb1, 0x22);

		/// <summary>
		/// This initial value must stay equal to the DefaultValue attribute below. Otherwise the
		/// property grid would show every new element as changed from its default.
		/// </summary>
		private global::Caldetix.Studio.Tml.UserInputTypeEnum typePropertyStorage = global::Caldetix.Studio.Tml.UserInputTypeEnum.Menu;
		
		[global::System.ComponentModel.DefaultValue(global::Caldetix.Studio.Tml.UserInputTypeEnum.Menu)]
		[DescriptionResource("Caldetix.Studio.Tml.UserInput/Type.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("7ee95c4a-f640-4bbd-b9c7-36a39b6bb122")]
		[CategoryResource("Caldetix.Studio.Tml.UserInput/Type.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("Caldetix.Studio.Tml.UserInput/Type.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public global::Caldetix.Studio.Tml.UserInputTypeEnum Type
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return typePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the handler so the equality check and change events apply.
				// Only the handler assigns the storage field.
				TypePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region Type handler for GobackStopsHere
		/// <summary>
		/// Domain Property handler for GobackStopsHere.
		/// Description: Goback stops at this UserInput
		/// </summary>
		internal sealed class GobackStopsHerePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<UserInput, global::Caldetix.Studio.Tml.GobackStopsHereEnum>
		{
			private GobackStopsHerePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the UserInput.GobackStopsHere domain property value handler.
			/// </summary>
			public static readonly GobackStopsHerePropertyHandler Instance = new GobackStopsHerePropertyHandler();

			/// <summary>
			/// Gets the Id of the UserInput.GobackStopsHere domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return GobackStopsHereDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			public sealed override global::Caldetix.Studio.Tml.GobackStopsHereEnum GetValue(UserInput element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.gobackStopsHerePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			public sealed override void SetValue(UserInput element, global::Caldetix.Studio.Tml.GobackStopsHereEnum newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");

				global::Caldetix.Studio.Tml.GobackStopsHereEnum oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.gobackStopsHerePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		/// <summary>
		/// Domain Property id for GobackStopsHere.
		/// </summary>
		public static readonly global::System.Guid GobackStopsHereDomainPropertyId = new System.Guid(0x9a373491,0x36f5,0x4f30,0xa1, 0xb4, 0x25, 0x5f, 0x69, 0xed, 0x51, 0x24);

		/// <summary>
		/// Must stay equal to the DefaultValue attribute below, as with Type.
		/// </summary>
		private global::Caldetix.Studio.Tml.GobackStopsHereEnum gobackStopsHerePropertyStorage = global::Caldetix.Studio.Tml.GobackStopsHereEnum.True;
		
		[global::System.ComponentModel.DefaultValue(global::Caldetix.Studio.Tml.GobackStopsHereEnum.True)]
		[DomainObjectId("9a373491-36f5-4f30-a1b4-255f69ed5124")]
		[DisplayNameResource("Caldetix.Studio.Tml.UserInput/GobackStopsHere.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[CategoryResource("Caldetix.Studio.Tml.UserInput/GobackStopsHere.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Caldetix.Studio.Tml.UserInput/GobackStopsHere.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public global::Caldetix.Studio.Tml.GobackStopsHereEnum GobackStopsHere
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return gobackStopsHerePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				GobackStopsHerePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region Type handler for Properties
		/// <summary>
		/// Domain Property handler for Properties.
		/// Description: The "Properties" element which is passed to the container. If existent, it will be suffixed by the &lt;prompt&gt;, &lt;noinput&gt;, &lt;help&gt; and/or &lt;nomatch&gt; elements.
		/// </summary>
		internal sealed class PropertiesPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<UserInput, global::System.String>
		{
			private PropertiesPropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the UserInput.Properties domain property value handler.
			/// </summary>
			public static readonly PropertiesPropertyHandler Instance = new PropertiesPropertyHandler();

			/// <summary>
			/// Gets the Id of the UserInput.Properties domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return PropertiesDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			public sealed override global::System.String GetValue(UserInput element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.propertiesPropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			public sealed override void SetValue(UserInput element, global::System.String newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");

				global::System.String oldValue = GetValue(element);
				// Strings compare by value here. Null and empty differ, so setting null over the
				// default empty string counts as a change.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.propertiesPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		/// <summary>
		/// Domain Property id for Properties.
		/// </summary>
		public static readonly global::System.Guid PropertiesDomainPropertyId = new System.Guid(0x725848db,0x3229,0x41fd,0xad, 0x82, 0xae, 0xa8, 0xcf, 0x86, 0xcd, 0x35);
		
		[DescriptionResource("Caldetix.Studio.Tml.UserInput/Properties.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("Caldetix.Studio.Tml.UserInput/Properties.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("725848db-3229-41fd-ad82-aea8cf86cd35")]
		[CategoryResource("Caldetix.Studio.Tml.UserInput/Properties.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string Properties
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return propertiesPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				PropertiesPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts empty rather than null. There is no DefaultValue attribute for this property.
		/// </summary>
		private global::System.String propertiesPropertyStorage = string.Empty;
		#endregion
		#region Targets domain role

		/// <summary>
		/// DomainRole 'Targets' property accessor.
		/// 
		/// Role 'Targets': DomainEnd representing the DomainClass State.
		/// </summary>
		public virtual LinkedElementCollection<global::Caldetix.Studio.Tml.State> Targets
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A new collection object is built on each read. It is a view over the
				// RecoTransition links in which this element plays the UserInput role.
				return new LinkedElementCollection<global::Caldetix.Studio.Tml.State>(this, global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId);
			}
		}

		#endregion
		#region ErrorHandler domain role

		/// <summary>
		/// DomainRole 'ErrorHandler' property accessor.
		/// 
		/// Role 'ErrorHandler': DomainEnd representing the DomainClass ErrorHandler.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null when no UserInputHasErrorHandler link exists for this element.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId) as global::Caldetix.Studio.Tml.ErrorHandler;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Replaces any existing link for this role, because the role holds at most one
				// element.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId, value);
			}
		}

		#endregion
		#region Confirmation domain role

		/// <summary>
		/// DomainRole 'Confirmation' property accessor.
		/// 
		/// Role 'Confirmation': DomainEnd representing the DomainClass Confirmation.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.Confirmation Confirmation
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null when no UserInputHasConfirmation link exists.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId) as global::Caldetix.Studio.Tml.Confirmation;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId, value);
			}
		}

		#endregion
		#region Merge and Relate/Disconnect overrides
		/// <summary>
		/// Perform logic necessary to determine if the element and the specified
		/// role patterns can merge. Element merging occurs when an abstraction rule 
		/// changes the type of an element to a more derived class, migrating 
		/// any relationships that were allowed on the old type and are allowed 
		/// on the new type. To support this scenario, the underlying
		/// existing relationships must also merge with the specified relationships.
		/// Rules that change an element type and perform this step
		/// are responsible for performing a ChangeTypeOnTransaction commit to
		/// ensure the graph is in a valid state.
		/// </summary>
		/// <param name="rootElement">ProtoElement that defines the element being merged. Can be null.</param>
		/// <param name="elementGroupPrototype">ElementGroupPrototype that defines the roles being merged on this element.</param>
		/// <returns>bool indicating if the element and the roles can merge.</returns>
		/// <remarks>Derived classes should handle the root element merging first,
		/// then call the base classes to allow other rules to operate on the
		/// incoming and outgoing element roles as well.</remarks>
		protected override bool CanMerge(Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
		{
			// Unlike the other arguments, a null rootElement is allowed and is left to the base
			// class.
			if (elementGroupPrototype == null)
				throw new System.ArgumentNullException("elementGroupPrototype");
		
			if (rootElement != null)
			{
				// The prototype's class is resolved from its id, so derived classes of
				// ErrorHandler or Confirmation take the same branches below.
				Microsoft.VisualStudio.Modeling.DomainClassInfo rootDomainClassInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);

				// Cannot include Caldetix.Studio.Tml.ErrorHandler because there is only one
				if (rootDomainClassInfo.IsDerivedFrom(Caldetix.Studio.Tml.ErrorHandler.DomainClassId))
				{
					// ErrorHandler is single-valued. A merge is accepted only while the slot is
					// empty, and the base check is skipped either way.
					if (this.ErrorHandler != null)
						return false;
					return true;
				}
				// Cannot include Caldetix.Studio.Tml.Confirmation because there is only one
				if (rootDomainClassInfo.IsDerivedFrom(Caldetix.Studio.Tml.Confirmation.DomainClassId))
				{
					// Same rule for Confirmation, which is also single-valued.
					if (this.Confirmation != null)
						return false;
					return true;
				}
			}
			// Any other element type is left to the base class to accept or refuse.
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
	
		/// <summary>
		/// Called by Merge to create a relationship between the current element and 
		/// the specified element. This method should be treated as virtual, in that 
		/// it will be called by the merge operation. Specific merge semantics may 
		/// dictate that MergeRelate() should be called instead, for cases where the 
		/// supplied source element is also going away. MergeRelate() will cause Disconnect() 
		/// to automatically be called for any outgoing or incoming links on the source
		/// element.
		/// </summary>
		/// <param name="sourceElement">ModelElement the merge source.</param>
		/// <param name="elementGroup">ElementGroupPrototype.</param>
		protected override void MergeRelate(Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			if (sourceElement == null)
				throw new System.ArgumentNullException("sourceElement");

			// The source element's type picks which single-valued role receives it. Anything else
			// goes to the base class.
			global::Caldetix.Studio.Tml.ErrorHandler cachedErrorHandler = sourceElement as global::Caldetix.Studio.Tml.ErrorHandler;
			if(cachedErrorHandler != null)
			{
				// CanMerge refuses when an ErrorHandler is already linked, so this assignment
				// fills an empty slot during a merge.
				this.ErrorHandler = cachedErrorHandler;
			}
			else
			{
				global::Caldetix.Studio.Tml.Confirmation cachedConfirmation = sourceElement as global::Caldetix.Studio.Tml.Confirmation;
				if(cachedConfirmation != null)
				{
					// As with ErrorHandler, CanMerge has already checked that the slot is empty.
					this.Confirmation = cachedConfirmation;
				}
				else
					base.MergeRelate(sourceElement, elementGroup);
			}
		}
        /// <summary>
        /// Called by Merge to remove all relationships between element types that
        /// did not exist as part of the result of an element migration rule. When
        /// such element change occurs, the underlying relationships need to be
        /// updated to reflect the new element type at the same time, to maintain
        /// a valid heterogeneous object graph.
        /// </summary>
        /// <param name="sourceElement">ModelElement</param>
        protected override void MergeDisconnect(Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
        {
            if(sourceElement == null)
                throw new System.ArgumentNullException("sourceElement");

			global::Caldetix.Studio.Tml.ErrorHandler cachedErrorHandler = sourceElement as global::Caldetix.Studio.Tml.ErrorHandler;
			if(cachedErrorHandler != null)
			{
				// Only links between this element and the given ErrorHandler are removed. Other
				// links are untouched.
				foreach (global::Caldetix.Studio.Tml.UserInputHasErrorHandler elementLink in global::Caldetix.Studio.Tml.UserInputHasErrorHandler.GetLinks(this, cachedErrorHandler))
				{
					// Passing both role ids stops the deletion from spreading to either end, so
					// the UserInput and the ErrorHandler survive and only the link goes.
					elementLink.Delete(global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId);
				}
			}
			else
			{
				global::Caldetix.Studio.Tml.Confirmation cachedConfirmation = sourceElement as global::Caldetix.Studio.Tml.Confirmation;
				if(cachedConfirmation != null)
				{
					foreach (global::Caldetix.Studio.Tml.UserInputHasConfirmation elementLink in global::Caldetix.Studio.Tml.UserInputHasConfirmation.GetLinks(this, cachedConfirmation))
					{
						// Both role ids are passed so only the link is deleted, not the
						// Confirmation or this element.
						elementLink.Delete(global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId, global::Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId);
					}
				}
				else
					base.MergeDisconnect(sourceElement);
			}
		}
		#endregion
	}
}
#endregion
