namespace Caldetix.Studio.Tml
{
	#region TransitionBase domain class

	/// <summary>
	/// The TransitionBase domain class.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.TransitionBase.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.TransitionBase.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("78089ADC-B5DB-43fd-8C2F-E2A63CC84A5A")]
	[global::System.CLSCompliant(true)]
	public abstract class TransitionBase : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain properties

		/// <summary>
		/// TransitionBase domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		protected TransitionBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}

			#region CreateCodeStub domain property

			/// <summary>
			/// CreateCodeStub domain property backing member.
			/// </summary>
			private bool createCodeStubPropertyStorage;
	
			/// <summary>
			/// CreateCodeStub domain property 'CreateCodeStub'.
			/// </summary>
			[Microsoft.VisualStudio.Modeling.DomainObjectId("18089F3B-C812-4ee4-BB51-08CAD7570746")]
			[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.TransitionBase/CreateCodeStub.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
			[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.TransitionBase/CreateCodeStub.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
			public bool CreateCodeStub
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return this.createCodeStubPropertyStorage;
				}
				[global::System.Diagnostics.DebuggerStepThrough]
				set
				{
					// The setter goes through the handler so the change raises notifications. The
					// getter reads the field directly.
					global::Caldetix.Studio.Tml.TransitionBase.CreateCodeStubPropertyHandler.Instance.SetValue(this, value);
				}
			}

			#endregion


		#endregion

		#region Role targets

		#region SourceState domain role

		/// <summary>
		/// SourceState domain role 'SourceState'.
		/// </summary>
		/// <strongly-typed>True | SourceState</strongly-typed>

		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"Targets", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.TransitionBase/SourceState.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("1961A3CD-75C7-4787-A894-9B9C402C92E7")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.TransitionBase/SourceState.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.TransitionBase/SourceState.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public abstract global::Caldetix.Studio.Tml.State SourceState
		{
			// Concrete links supply this role. RecoTransition maps it onto its UserInput role.
			get;
			set;
		}

		/// <summary>
		/// Static getter for SourceState domain role.
		/// </summary>
		/// <param name="element">Instance of <see cref="global::Caldetix.Studio.Tml.TransitionBase"/>.</param>
		/// <returns><see cref="global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection{State}"/> representing multiplicity of role target for given element</returns>
		[global::System.Diagnostics.DebuggerStepThrough] // Make it easy to step into the real property accessor code
		public static global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State> GetSources(global::Caldetix.Studio.Tml.State element)
		{
			// The role id passed is the role the given State plays, here the target role. The
			// collection yields the states at the other end, which are the sources of transitions
			// pointing into element.
			return new global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State>(element, global::Caldetix.Studio.Tml.TransitionBase.TargetStateDomainRoleId);
		}

		#endregion

		#region TargetState domain role

		/// <summary>
		/// TargetState domain role 'TargetState'.
		/// </summary>
		/// <strongly-typed>True | TargetState</strongly-typed>

		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"Sources", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.TransitionBase/TargetState.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("96269747-652B-4c84-B9E3-6CF3D5E235CC")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.TransitionBase/TargetState.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.TransitionBase/TargetState.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public abstract global::Caldetix.Studio.Tml.State TargetState
		{
			// Concrete links supply this role. RecoTransition maps it onto its State role.
			get;
			set;
		}

		/// <summary>
		/// Static getter for TargetState domain role.
		/// </summary>
		/// <param name="element">Instance of <see cref="global::Caldetix.Studio.Tml.TransitionBase"/>.</param>
		/// <returns><see cref="global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection{State}"/> representing multiplicity of role target for given element</returns>
		[global::System.Diagnostics.DebuggerStepThrough] // Make it easy to step into the real property accessor code
		public static global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State> GetTargets(global::Caldetix.Studio.Tml.State element)
		{
			// Mirror of GetSources. The given State plays the source role, so the collection
			// yields the states its transitions lead to.
			return new global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State>(element, global::Caldetix.Studio.Tml.TransitionBase.SourceStateDomainRoleId);
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for SourceState relationship directed toward the target.
		/// </summary>
		/// <param name="sourceStateInstance">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.TransitionBase"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.TransitionBase> GetLinksToTargets(global::Caldetix.Studio.Tml.State sourceStateInstance)
		{
			// source plays the SourceState role, so these are the transitions leaving that state.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.TransitionBase>(sourceStateInstance, global::Caldetix.Studio.Tml.TransitionBase.SourceStateDomainRoleId);
		}

		/// <summary>
		/// Static getter for TargetState relationship directed toward the source.
		/// </summary>
		/// <param name="targetStateInstance">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.TransitionBase"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.TransitionBase> GetLinksToSources(global::Caldetix.Studio.Tml.State targetStateInstance)
		{
			// targetStateInstance plays the TargetState role, so these are the transitions
			// entering that state.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.TransitionBase>(targetStateInstance, global::Caldetix.Studio.Tml.TransitionBase.TargetStateDomainRoleId);
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.State"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.State"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.TransitionBase"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.TransitionBase> GetLinks(global::Caldetix.Studio.Tml.State source, global::Caldetix.Studio.Tml.State target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.TransitionBase> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.TransitionBase>();
			// Only links in which source plays the SourceState role are scanned. Transitions that
			// enter source are not included.
			foreach (global::Caldetix.Studio.Tml.TransitionBase candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.TransitionBase>(source, global::Caldetix.Studio.Tml.TransitionBase.SourceStateDomainRoleId))
			{
				// target must not be null because Equals is called on it. Every link whose
				// TargetState equals target is kept, so several transitions between the same pair
				// of states are all returned.
				if (target.Equals(candidate.TargetState))
				{
					returnValue.Add(candidate);
				}
			}
			// The result is empty when no link joins the two states. It is wrapped read-only, so
			// callers cannot add to it.
			return returnValue.AsReadOnly();
		}

		/// <summary>
		/// Static convenience method to return the first link from instance of <see cref="global::Caldetix.Studio.Tml.State"/>
		/// to instance of <see cref="global::Caldetix.Studio.Tml.State"/>
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.TransitionBase"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.TransitionBase GetLink(global::Caldetix.Studio.Tml.State source, global::Caldetix.Studio.Tml.State target)
		{
			foreach (global::Caldetix.Studio.Tml.TransitionBase candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.TransitionBase>(source, global::Caldetix.Studio.Tml.TransitionBase.SourceStateDomainRoleId))
			{
				if (target.Equals(candidate.TargetState))
				{
					// Returns the first match in the order GetElementLinks yields the links. Any
					// further links between the same pair are ignored.
					return candidate;
				}
			}
			// When no link runs from source to target, the result is null rather than an
			// exception.
			return null;
		}
		#endregion
		#endregion

		#region Ids (for Domain Model, domain class, domain roles and domain properties)
		#region DomainClassId
		
		/// <summary>
		/// TransitionBase domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of TransitionBase.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x78089adc, 0xb5db, 0x43fd, 0x8c, 0x2f, 0xe2, 0xa6, 0x3c, 0xc8, 0x4a, 0x5a);
	
		#endregion

		#region SourceStateDomainRoleId
		
		/// <summary>
			/// TransitionBase domain relationship SourceState's domain role 'SourceState'.
		/// </summary>
		public static readonly global::System.Guid SourceStateDomainRoleId = new global::System.Guid(0x1961a3cd, 0x75c7, 0x4787, 0xa8, 0x94, 0x9b, 0x9c, 0x40, 0x2c, 0x92, 0xe7);

		#endregion

		#region TargetStateDomainRoleId
		
		/// <summary>
			/// TransitionBase domain relationship TargetState's domain role 'TargetState'.
		/// </summary>
		public static readonly global::System.Guid TargetStateDomainRoleId = new global::System.Guid(0x96269747, 0x652b, 0x4c84, 0xb9, 0xe3, 0x6c, 0xf3, 0xd5, 0xe2, 0x35, 0xcc);

		#endregion

		#region CreateCodeStub

		/// <summary>
		/// TransitionBase domain property 'CreateCodeStub' Id.
		/// </summary>
		public static readonly global::System.Guid CreateCodeStubDomainPropertyId = new global::System.Guid(0x18089f3b, 0xc812, 0x4ee4, 0xbb, 0x51, 0x08, 0xca, 0xd7, 0x57, 0x07, 0x46);

		#endregion
	#endregion

		#region Domain Property Handlers
	
		#region CreateCodeStub domain property handler

		/// <summary>
		/// CreateCodeStub domain property handler.
		/// </summary>
		internal sealed class CreateCodeStubPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.TransitionBase, bool>
		{
			#region Methods

			/// <summary>
			/// Private constructor; use the singleton <see cref="Instance"/>.
			/// </summary>
			private CreateCodeStubPropertyHandler()
			{
			}

			#region Value accessors

			/// <summary>
			/// Access the storage of the notifying 'CreateCodeStub' domain property.
			/// </summary>
			/// <param name="element">Element to query for its CreateCodeStub value.</param>
			/// <returns>The property value.</returns>
			public sealed override bool GetValue(global::Caldetix.Studio.Tml.TransitionBase element)
			{
				// Both accessors reject a null element with ArgumentNullException before touching
				// storage.
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.createCodeStubPropertyStorage;
			}

			/// <summary>
			/// Set the storage of the notifying 'CreateCodeStub' domain property, raising change notifications when the value differs.
			/// </summary>
			/// <param name="element">Element to set the CreateCodeStub value on.</param>
			/// <param name="newValue">New CreateCodeStub value.</param>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.TransitionBase element, bool newValue)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				bool oldValue = this.GetValue(element);
				// Assigning the current value does nothing: no change events fire and nothing is
				// written. The comparison is by value, so setting true over true is ignored.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the write, so handlers still see the old value in
					// storage. ValueChanged runs after the write with both values. Keep this order
					// when editing.
					this.ValueChanging(element, oldValue, newValue);
					element.createCodeStubPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#endregion

			#region Properties

			/// <summary>
			/// Domain Property Id for the CreateCodeStub property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to CreateCodeStub. The Guid has the same value as the
					// DomainObjectId attribute on that property, so change them together.
					return global::Caldetix.Studio.Tml.TransitionBase.CreateCodeStubDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the CreateCodeStub domain property.
			/// </summary>
			public static readonly TransitionBase.CreateCodeStubPropertyHandler Instance = new TransitionBase.CreateCodeStubPropertyHandler();
			#endregion
		}
		#endregion
		#endregion
	}

	#endregion

	#region RecoTransition domain class

	/// <summary>
	/// The RecoTransition domain class.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecoTransition.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecoTransition.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("CAADB81D-5CFC-42bd-9C35-345BD1C658C5")]
	[global::System.CLSCompliant(true)]
	public class RecoTransition : global::Caldetix.Studio.Tml.TransitionBase
	{

        /// <summary>
        /// Builds the text for the calculated Label property: Name, followed by DTMF in brackets
        /// when DTMF is not empty. For example, Name "Yes" with DTMF "1" gives "Yes [1]", and with
        /// an empty DTMF gives "Yes".
        /// </summary>
        public string GetLabelValue() {
    
                // Name defaults to an empty string. A new transition with DTMF "5" therefore
                // labels as " [5]", with a leading space.
                string v = this.Name;
        
            // DTMF must not be null here because Length is read from it. The default empty string
            // and the DTMF validation both keep it a string of digits, '#' or '*'.
            if (this.DTMF.Length > 0)
		    {
			  v += " [" + this.DTMF + "]"; 
		    }		   
            return v;
        }
        #region Constructors, domain properties

		#region GrammarResult domain property

		/// <summary>
		/// GrammarResult domain property backing member.
		/// </summary>
		private string grammarResultPropertyStorage = string.Empty;
	
		#endregion
		#region DTMF domain property

		/// <summary>
		/// DTMF domain property backing member.
		/// </summary>
		private string dTMFPropertyStorage = string.Empty;
	
		#endregion
		#region Name domain property

		/// <summary>
		/// Name domain property backing member.
		/// </summary>
		private string namePropertyStorage = string.Empty;
	
		#endregion

		#region Constructor

		/// <summary>
		/// RecoTransition domain class constructor.
		/// </summary>
		/// <remarks>Automatically delegates to the simplified constructor overload when role assignment arguments are specified.</remarks>
		public RecoTransition(global::Caldetix.Studio.Tml.UserInput source, global::Caldetix.Studio.Tml.State target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.RecoTransition.StateDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// RecoTransition domain class constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public RecoTransition(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// RecoTransition domain class constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public RecoTransition(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// RecoTransition domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public RecoTransition(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// RecoTransition domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public RecoTransition(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion
		#endregion
		#region Role targets

		#region UserInput domain role

		/// <summary>
		/// UserInput domain role 'UserInput'.
		/// </summary>
		/// <strongly-typed>True | UserInput</strongly-typed>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"Targets", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.RecoTransition/UserInput.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("3E50DD33-86DD-448c-8856-1C1452C2FED0")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecoTransition/UserInput.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecoTransition/UserInput.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.UserInput UserInput
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.UserInput)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId, value);
			}
		}

		/// <summary>
		/// Static getter for UserInput domain role.
		/// </summary>
		/// <param name="element">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns><see cref="global::Microsoft.VisualStudio.Modeling.LinkedElementCollection{UserInput}"/> representing multiplicity of role target for given element</returns>
		[global::System.Diagnostics.DebuggerStepThrough] // Make it easy to step into the real property accessor code
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.UserInput> GetRecoSources(global::Caldetix.Studio.Tml.State element)
		{
			// The State role id is passed because the given element plays that role. The result is
			// the UserInput elements that have a RecoTransition into it. Unlike
			// TransitionBase.GetSources, this returns a LinkedElementCollection rather than a
			// read-only one.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.UserInput>(element, global::Caldetix.Studio.Tml.RecoTransition.StateDomainRoleId);
		}

		#endregion

		#endregion
		#region Role properties

		#region SourceState domain role

		/// <summary>
		/// SourceState domain role 'SourceState'.
		/// </summary>
		/// <strongly-typed>True | SourceState</strongly-typed>

		public override global::Caldetix.Studio.Tml.State SourceState
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// SourceState and UserInput are the same role on this class. UserInput converts to
				// State without a cast, so this getter adds no failure of its own.
				return this.UserInput;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Because of this cast, SourceState on a RecoTransition only accepts a UserInput.
				// Any other State throws InvalidCastException, while null passes the cast
				// unchanged.
				this.UserInput = (global::Caldetix.Studio.Tml.UserInput)value;
			}
		}

		#endregion

		#region State domain role

		/// <summary>
		/// State domain role 'State'.
		/// </summary>
		/// <strongly-typed>True | State</strongly-typed>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"RecoSources", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.RecoTransition/State.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("A51932BB-6B17-47bc-AC25-7E275AA51564")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecoTransition/State.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecoTransition/State.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.State State
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.State)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.RecoTransition.StateDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.RecoTransition.StateDomainRoleId, value);
			}
		}

		/// <summary>
		/// Static getter for State domain role.
		/// </summary>
		/// <param name="element">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <returns><see cref="global::Microsoft.VisualStudio.Modeling.LinkedElementCollection{State}"/> representing multiplicity of role target for given element</returns>
		[global::System.Diagnostics.DebuggerStepThrough] // Make it easy to step into the real property accessor code
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.State> GetTargets(global::Caldetix.Studio.Tml.UserInput element)
		{
			// Mirror of GetRecoSources. The given UserInput plays the UserInput role, and the
			// result is the States its RecoTransitions lead to.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.State>(element, global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId);
		}

		/// <summary>
		/// TargetState domain role 'TargetState'.
		/// </summary>
		/// <strongly-typed>True | TargetState</strongly-typed>

		public override global::Caldetix.Studio.Tml.State TargetState
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// TargetState and State are the same role on this class, so reading either gives
				// the same element.
				return this.State;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writing TargetState writes the State role, so both properties change together.
				this.State = value;
			}
		}

		#endregion

		#region GrammarResult domain property

		/// <summary>
		/// GrammarResult domain property 'GrammarResult'.
		/// </summary>
		/// <notify>Storage handled by RecoTransition.GrammarResultPropertyHandler</notify>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("90CD7D70-4A84-4092-B5DA-3A4D3A49308C")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResource(@"Caldetix.Studio.Tml.RecoTransition/GrammarResult.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecoTransition/GrammarResult.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecoTransition/GrammarResult.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string GrammarResult
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.grammarResultPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The setter goes through the handler so the change raises notifications. No
				// validation is applied to GrammarResult.
				global::Caldetix.Studio.Tml.RecoTransition.GrammarResultPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DTMF domain property 'DTMF'.
		/// </summary>
		/// <notify>Storage handled by RecoTransition.DTMFPropertyHandler</notify>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("B5ACA875-542C-4c3a-92ED-C5093160E097")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResource(@"Caldetix.Studio.Tml.RecoTransition/DTMF.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecoTransition/DTMF.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecoTransition/DTMF.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string DTMF
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.dTMFPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The setter goes through the handler, which runs the DTMF format check before
				// storing the value.
				global::Caldetix.Studio.Tml.RecoTransition.DTMFPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Name domain property 'Name'.
		/// </summary>
		/// <notify>Storage handled by RecoTransition.NamePropertyHandler</notify>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("9BD812E2-B8E6-4427-AAB7-5B7A7C6565BF")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResource(@"Caldetix.Studio.Tml.RecoTransition/Name.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecoTransition/Name.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecoTransition/Name.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string Name
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.namePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The setter goes through the handler so the change raises notifications. Label
				// reads Name, so it changes too.
				global::Caldetix.Studio.Tml.RecoTransition.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Label calculated domain property 'Label'.
		/// <para>Label is calculated from [Name] [DTMF]</para>
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("9A733E4A-9BF0-4c37-A246-45437EBE9E68")]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource(@"Caldetix.Studio.Tml.RecoTransition/Label.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecoTransition/Label.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecoTransition/Label.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		public string Label
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The property has no setter and is marked ReadOnly. Its value comes from the
				// handler on every read.
				return global::Caldetix.Studio.Tml.RecoTransition.LabelPropertyHandler.Instance.GetValue(this);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for UserInput relationship directed toward the target.
		/// </summary>
		/// <param name="userInputInstance">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.RecoTransition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.RecoTransition> GetLinksToTargets(global::Caldetix.Studio.Tml.UserInput userInputInstance)
		{
			// userInputInstance plays the UserInput role, so these are the RecoTransitions leaving
			// it.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.RecoTransition>(userInputInstance, global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId);
		}

		/// <summary>
		/// Static getter for State relationship directed toward the source.
		/// </summary>
		/// <param name="stateInstance">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.RecoTransition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.RecoTransition> GetLinksToRecoSources(global::Caldetix.Studio.Tml.State stateInstance)
		{
			// stateInstance plays the State role, so these are the RecoTransitions entering it.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.RecoTransition>(stateInstance, global::Caldetix.Studio.Tml.RecoTransition.StateDomainRoleId);
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.State"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.RecoTransition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.RecoTransition> GetLinks(global::Caldetix.Studio.Tml.UserInput source, global::Caldetix.Studio.Tml.State target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.RecoTransition> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.RecoTransition>();
			// Only links in which source plays the UserInput role are scanned. Transitions that
			// enter source are not included.
			foreach (global::Caldetix.Studio.Tml.RecoTransition candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.RecoTransition>(source, global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId))
			{
				// target must not be null because Equals is called on it. Every RecoTransition
				// from source whose State equals target is kept, so duplicates between the same
				// pair are all returned.
				if (target.Equals(candidate.State))
				{
					returnValue.Add(candidate);
				}
			}
			// The result is empty when no RecoTransition joins the two elements. It is wrapped
			// read-only, so callers cannot add to it.
			return returnValue.AsReadOnly();
		}

		/// <summary>
		/// Static convenience method to return the first link from instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>
		/// to instance of <see cref="global::Caldetix.Studio.Tml.State"/>
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.RecoTransition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.RecoTransition GetLink(global::Caldetix.Studio.Tml.UserInput source, global::Caldetix.Studio.Tml.State target)
		{
			foreach (global::Caldetix.Studio.Tml.RecoTransition candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.RecoTransition>(source, global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId))
			{
				if (target.Equals(candidate.State))
				{
					// Returns the first match in the order GetElementLinks yields the links. Later
					// links between the same pair are ignored.
					return candidate;
				}
			}
			// When no RecoTransition runs from source to target, the result is null rather than an
			// exception.
			return null;
		}
		#endregion
		#endregion

		#region Ids (for Domain Model, domain class, domain roles and domain properties)
		#region DomainClassId
		
		/// <summary>
		/// RecoTransition domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of RecoTransition.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xcaadb81d, 0x5cfc, 0x42bd, 0x9c, 0x35, 0x34, 0x5b, 0xd1, 0xc6, 0x58, 0xc5);
	
		#endregion

		#region UserInputDomainRoleId
		
		/// <summary>
			/// RecoTransition domain relationship RecoSources's domain role 'UserInput'.
		/// </summary>
		public static readonly global::System.Guid UserInputDomainRoleId = new global::System.Guid(0x3e50dd33, 0x86dd, 0x448c, 0x88, 0x56, 0x1c, 0x14, 0x52, 0xc2, 0xfe, 0xd0);

		#endregion
		#region StateDomainRoleId
		
		/// <summary>
			/// RecoTransition domain relationship RecoSources's domain role 'State'.
		/// </summary>
		public static readonly global::System.Guid StateDomainRoleId = new global::System.Guid(0xa51932bb, 0x6b17, 0x47bc, 0xac, 0x25, 0x7e, 0x27, 0x5a, 0xa5, 0x15, 0x64);

		#endregion

		#region GrammarResult

		/// <summary>
		/// RecoTransition Domain Class property 'GrammarResult' Id.
		/// </summary>
		public static readonly global::System.Guid GrammarResultDomainPropertyId = new global::System.Guid(0x90cd7d70, 0x4a84, 0x4092, 0xb5, 0xda, 0x3a, 0x4d, 0x3a, 0x49, 0x30, 0x8c);
		#endregion
		#region DTMF

		/// <summary>
		/// RecoTransition Domain Class property 'DTMF' Id.
		/// </summary>
		public static readonly global::System.Guid DTMFDomainPropertyId = new global::System.Guid(0xb5aca875, 0x542c, 0x4c3a, 0x92, 0xed, 0xc5, 0x09, 0x31, 0x60, 0xe0, 0x97);
		#endregion
		#region Name

		/// <summary>
		/// RecoTransition Domain Class property 'Name' Id.
		/// </summary>
		public static readonly global::System.Guid NameDomainPropertyId = new global::System.Guid(0x9bd812e2, 0xb8e6, 0x4427, 0xaa, 0xb7, 0x5b, 0x7a, 0x7c, 0x65, 0x65, 0xbf);
		#endregion
		#region Label

		/// <summary>
		/// RecoTransition Domain Class property 'Label' Id.
		/// </summary>
		public static readonly global::System.Guid LabelDomainPropertyId = new global::System.Guid(0x9a733e4a, 0x9bf0, 0x4c37, 0xa2, 0x46, 0x45, 0x43, 0x7e, 0xbe, 0x9e, 0x68);
		#endregion
	#endregion

		#region Domain Property Handlers

		#region DTMF domain property handler

		/// <summary>
		/// DTMF domain property handler.
		/// </summary>
		internal sealed class DTMFPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.RecoTransition, string>
		{
			#region Methods
			/// <summary>
			/// Runs inside ValueChanging, before the new DTMF value is written to storage. The
			/// value is checked here only when it differs from the current one, because SetValue
			/// returns early otherwise.
			/// </summary>
			protected override void OnValueChanging(global::Caldetix.Studio.Tml.RecoTransition element, string oldValue, string newValue)
			{
				// The base call comes first, so it runs even for a value that the check below then
				// rejects.
				base.OnValueChanging (element, oldValue, newValue);

				   // Validation is skipped while the store is undoing, redoing or rolling back, so
				   // restoring an earlier DTMF value is never rejected. Every other change to DTMF
				   // is checked here.
				   if (!element.Store.InUndoRedoOrRollback)
	{
		// An empty string is accepted without matching. This is how DTMF is cleared, and it is
		// also the default value of the backing field.
		if(newValue.Length == 0){ return ;}
		// The pattern accepts one or more characters from 0-9, '#' and '*', and nothing else. For
		// example "12#" and "*0" pass, while "1 2" and "12a" fail.
		System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(newValue, "^[0-9#*]+$");
		// The throw propagates out of ValueChanging in SetValue, which runs before the storage
		// write. A rejected value therefore leaves DTMF unchanged and raises no ValueChanged.
		if (!match.Success){throw new System.ArgumentOutOfRangeException("Must be a DTMF string '0-9#* (or empty)'");}
	}



			}

			/// <summary>
			/// Private constructor; use the singleton <see cref="Instance"/>.
			/// </summary>
			private DTMFPropertyHandler()
			{
			}

			#region Value accessors

			/// <summary>
			/// Access the storage of the notifying 'DTMF' domain property.
			/// </summary>
			/// <param name="element">Element to query for its DTMF value.</param>
			/// <returns>The property value.</returns>
			public sealed override string GetValue(global::Caldetix.Studio.Tml.RecoTransition element)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.dTMFPropertyStorage;
			}

			/// <summary>
			/// Set the storage of the notifying 'DTMF' domain property, raising change notifications when the value differs.
			/// </summary>
			/// <param name="element">Element to set the DTMF value on.</param>
			/// <param name="newValue">New DTMF value.</param>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.RecoTransition element, string newValue)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// Strings are compared by value, so assigning an equal string from another
				// instance is ignored. No validation runs in that case.
				if (newValue != oldValue)
				{
					// Raises OnValueChanging, which holds the DTMF check. A throw here stops
					// before the write below.
					this.ValueChanging(element, oldValue, newValue);
					element.dTMFPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#endregion

			#region Properties

			/// <summary>
			/// Domain Property Id for the DTMF property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to DTMF. The Guid has the same value as the DomainObjectId
					// attribute on the DTMF property.
					return global::Caldetix.Studio.Tml.RecoTransition.DTMFDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the DTMF domain property.
			/// </summary>
			public static readonly RecoTransition.DTMFPropertyHandler Instance = new RecoTransition.DTMFPropertyHandler();
			#endregion
		}
		#endregion
		#region GrammarResult domain property handler

		/// <summary>
		/// GrammarResult domain property handler.
		/// </summary>
		internal sealed class GrammarResultPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.RecoTransition, string>
		{
			#region Methods

			/// <summary>
			/// Private constructor; use the singleton <see cref="Instance"/>.
			/// </summary>
			private GrammarResultPropertyHandler()
			{
			}

			#region Value accessors

			/// <summary>
			/// Access the storage of the notifying 'GrammarResult' domain property.
			/// </summary>
			/// <param name="element">Element to query for its GrammarResult value.</param>
			/// <returns>The property value.</returns>
			public sealed override string GetValue(global::Caldetix.Studio.Tml.RecoTransition element)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.grammarResultPropertyStorage;
			}

			/// <summary>
			/// Set the storage of the notifying 'GrammarResult' domain property, raising change notifications when the value differs.
			/// </summary>
			/// <param name="element">Element to set the GrammarResult value on.</param>
			/// <param name="newValue">New GrammarResult value.</param>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.RecoTransition element, string newValue)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// Strings are compared by value, so assigning an equal string from another
				// instance changes nothing and raises no events.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.grammarResultPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#endregion

			#region Properties

			/// <summary>
			/// Domain Property Id for the GrammarResult property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to GrammarResult. The Guid has the same value as the
					// DomainObjectId attribute on that property.
					return global::Caldetix.Studio.Tml.RecoTransition.GrammarResultDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the GrammarResult domain property.
			/// </summary>
			public static readonly RecoTransition.GrammarResultPropertyHandler Instance = new RecoTransition.GrammarResultPropertyHandler();
			#endregion
		}
		#endregion
		#region Name domain property handler

		/// <summary>
		/// Name domain property handler.
		/// </summary>
		internal sealed class NamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.RecoTransition, string>
		{
			#region Methods

			/// <summary>
			/// Private constructor; use the singleton <see cref="Instance"/>.
			/// </summary>
			private NamePropertyHandler()
			{
			}

			#region Value accessors

			/// <summary>
			/// Access the storage of the notifying 'Name' domain property.
			/// </summary>
			/// <param name="element">Element to query for its Name value.</param>
			/// <returns>The property value.</returns>
			public sealed override string GetValue(global::Caldetix.Studio.Tml.RecoTransition element)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.namePropertyStorage;
			}

			/// <summary>
			/// Set the storage of the notifying 'Name' domain property, raising change notifications when the value differs.
			/// </summary>
			/// <param name="element">Element to set the Name value on.</param>
			/// <param name="newValue">New Name value.</param>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.RecoTransition element, string newValue)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// Strings are compared by value, so an equal string raises no events. A changed
				// Name also changes the calculated Label.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#endregion

			#region Properties

			/// <summary>
			/// Domain Property Id for the Name property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to Name. The Guid has the same value as the DomainObjectId
					// attribute on that property.
					return global::Caldetix.Studio.Tml.RecoTransition.NameDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the Name domain property.
			/// </summary>
			public static readonly RecoTransition.NamePropertyHandler Instance = new RecoTransition.NamePropertyHandler();
			#endregion
		}
		#endregion
		#region Label domain property handler

		/// <summary>
		/// Label domain property handler.
		/// </summary>
		internal sealed class LabelPropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::Caldetix.Studio.Tml.RecoTransition, string>
		{
			#region Methods

			/// <summary>
			/// Private constructor; use the singleton <see cref="Instance"/>.
			/// </summary>
			private LabelPropertyHandler()
			{
			}

			#region Value accessors
			/// <summary>
			/// Access the calculation of the notifying 'Label' domain property.
			/// </summary>
			/// <param name="element">Element to query for its Label value.</param>
			/// <returns>The property value.</returns>
			public sealed override string GetValue(global::Caldetix.Studio.Tml.RecoTransition element)
			{
				// A null element is rejected here before GetLabelValue is called.
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// Label has no storage of its own. Each read recomputes it from Name and DTMF, so
				// it always matches their current values and cannot be set.
				return element.GetLabelValue();
			}
			#endregion
			#endregion

			#region Properties

			/// <summary>
			/// Domain Property Id for the Label property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to Label. The Guid has the same value as the
					// DomainObjectId attribute on the calculated property.
					return global::Caldetix.Studio.Tml.RecoTransition.LabelDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the Label domain property.
			/// </summary>
			public static readonly RecoTransition.LabelPropertyHandler Instance = new RecoTransition.LabelPropertyHandler();
			#endregion
		}
		#endregion
		#endregion
	}

	#endregion
}
