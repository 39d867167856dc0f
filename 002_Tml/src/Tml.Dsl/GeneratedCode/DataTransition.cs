namespace Caldetix.Studio.Tml
{
	#region DataTransition domain class

	/// <summary>
	/// The DataTransition domain class: a conditional or default transition leaving a Data state (Decision, Fetch, SubDialog).
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.DataTransition.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.DataTransition.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("B54ADA8D-7E80-4365-987F-D08BF849B2F0")]
	[global::System.CLSCompliant(true)]
	public class DataTransition : global::Caldetix.Studio.Tml.TransitionBase
	{
		#region Constructors, domain properties

		#region Condition domain property

		/// <summary>
		/// Condition domain property backing member.
		/// </summary>
		private string conditionPropertyStorage = string.Empty;
	
		#endregion
		#region Default domain property

		/// <summary>
		/// Default domain property backing member.
		/// </summary>
		private bool defaultPropertyStorage;
	
		#endregion
		#region Name domain property

		/// <summary>
		/// Name domain property backing member.
		/// </summary>
		private string namePropertyStorage = string.Empty;
	
		#endregion

		#region Constructor

		/// <summary>
		/// DataTransition domain class constructor.
		/// </summary>
		/// <remarks>Automatically delegates to the simplified constructor overload when role assignment arguments are specified.</remarks>
		public DataTransition(global::Caldetix.Studio.Tml.Data source, global::Caldetix.Studio.Tml.State target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.DataTransition.StateDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// DataTransition domain class constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public DataTransition(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// DataTransition domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public DataTransition(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// DataTransition domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public DataTransition(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion
		#endregion
		#region Role targets

		#region Data domain role

		/// <summary>
		/// Data domain role 'Data'.
		/// </summary>
		/// <strongly-typed>True | Data</strongly-typed>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"Targets", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.DataTransition/Data.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("45A27B54-5712-4155-B0FC-2FA705E736B9")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.DataTransition/Data.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.DataTransition/Data.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Data Data
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Data)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId, value);
			}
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
				return this.Data;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.Data = (global::Caldetix.Studio.Tml.Data)value;
			}
		}

		#endregion

		#region State domain role

		/// <summary>
		/// State domain role 'State'.
		/// </summary>
		/// <strongly-typed>True | State</strongly-typed>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"DataSources", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.DataTransition/State.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("179B19F5-5A37-4074-A6A2-93CDDB25A2E9")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.DataTransition/State.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.DataTransition/State.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.State State
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.State)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.DataTransition.StateDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.DataTransition.StateDomainRoleId, value);
			}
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
				return this.State;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.State = value;
			}
		}

		#endregion

		#region Domain properties

		/// <summary>
		/// Condition domain property 'Condition'.
		/// </summary>
		/// <notify>Storage handled by DataTransition.ConditionPropertyHandler</notify>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("B7E9A752-9F45-4DCE-A028-F8CCD8812138")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResource(@"Caldetix.Studio.Tml.DataTransition/Condition.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.DataTransition/Condition.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.DataTransition/Condition.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string Condition
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.conditionPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.DataTransition.ConditionPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Default domain property 'Default'.
		/// </summary>
		/// <notify>Storage handled by DataTransition.DefaultPropertyHandler</notify>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("F3D83175-7494-417D-847B-19637A65ACF1")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResource(@"Caldetix.Studio.Tml.DataTransition/Default.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.DataTransition/Default.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.DataTransition/Default.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public bool Default
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.defaultPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.DataTransition.DefaultPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Name domain property 'Name'.
		/// </summary>
		/// <notify>Storage handled by DataTransition.NamePropertyHandler</notify>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("D7D5FA4B-85DE-4BA8-81AA-4E191DE47CC9")]
		[Microsoft.VisualStudio.Modeling.Design.CategoryResource(@"Caldetix.Studio.Tml.DataTransition/Name.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.DataTransition/Name.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.DataTransition/Name.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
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
				global::Caldetix.Studio.Tml.DataTransition.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for Data relationship directed toward the target.
		/// </summary>
		/// <param name="dataInstance">Instance of <see cref="global::Caldetix.Studio.Tml.Data"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.DataTransition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.DataTransition> GetLinksToTargets(global::Caldetix.Studio.Tml.Data dataInstance)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.DataTransition>(dataInstance, global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId);
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.Data"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.State"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.Data"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.DataTransition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.DataTransition> GetLinks(global::Caldetix.Studio.Tml.Data source, global::Caldetix.Studio.Tml.State target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.DataTransition> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.DataTransition>();
			foreach (global::Caldetix.Studio.Tml.DataTransition candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.DataTransition>(source, global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId))
			{
				if (target.Equals(candidate.State))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}

		/// <summary>
		/// Static convenience method to return the first link from instance of <see cref="global::Caldetix.Studio.Tml.Data"/>
		/// to instance of <see cref="global::Caldetix.Studio.Tml.State"/>
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.Data"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.DataTransition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.DataTransition GetLink(global::Caldetix.Studio.Tml.Data source, global::Caldetix.Studio.Tml.State target)
		{
			foreach (global::Caldetix.Studio.Tml.DataTransition candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.DataTransition>(source, global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId))
			{
				if (target.Equals(candidate.State))
				{
					return candidate;
				}
			}
			return null;
		}
		#endregion
		#endregion

		#region Ids (for Domain Model, domain class, domain roles and domain properties)
		#region DomainClassId
		
		/// <summary>
		/// DataTransition domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of DataTransition.</remarks>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0xb54ada8d, 0x7e80, 0x4365, 0x98, 0x7f, 0xd0, 0x8b, 0xf8, 0x49, 0xb2, 0xf0);
	
		#endregion

		#region DataDomainRoleId
		
		/// <summary>
		/// DataTransition domain relationship's domain role 'Data'.
		/// </summary>
		public static readonly global::System.Guid DataDomainRoleId = new global::System.Guid(0x45a27b54, 0x5712, 0x4155, 0xb0, 0xfc, 0x2f, 0xa7, 0x05, 0xe7, 0x36, 0xb9);

		#endregion
		#region StateDomainRoleId
		
		/// <summary>
		/// DataTransition domain relationship's domain role 'State'.
		/// </summary>
		public static readonly global::System.Guid StateDomainRoleId = new global::System.Guid(0x179b19f5, 0x5a37, 0x4074, 0xa6, 0xa2, 0x93, 0xcd, 0xdb, 0x25, 0xa2, 0xe9);

		#endregion

		#region Condition

		/// <summary>
		/// DataTransition Domain Class property 'Condition' Id.
		/// </summary>
		public static readonly global::System.Guid ConditionDomainPropertyId = new global::System.Guid(0xb7e9a752, 0x9f45, 0x4dce, 0xa0, 0x28, 0xf8, 0xcc, 0xd8, 0x81, 0x21, 0x38);
		#endregion
		#region Default

		/// <summary>
		/// DataTransition Domain Class property 'Default' Id.
		/// </summary>
		public static readonly global::System.Guid DefaultDomainPropertyId = new global::System.Guid(0xf3d83175, 0x7494, 0x417d, 0x84, 0x7b, 0x19, 0x63, 0x7a, 0x65, 0xac, 0xf1);
		#endregion
		#region Name

		/// <summary>
		/// DataTransition Domain Class property 'Name' Id.
		/// </summary>
		public static readonly global::System.Guid NameDomainPropertyId = new global::System.Guid(0xd7d5fa4b, 0x85de, 0x4ba8, 0x81, 0xaa, 0x4e, 0x19, 0x1d, 0xe4, 0x7c, 0xc9);
		#endregion
	#endregion

		#region Domain Property Handlers

		#region Condition domain property handler

		/// <summary>
		/// Condition domain property handler.
		/// </summary>
		internal sealed class ConditionPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.DataTransition, string>
		{
			#region Methods

			/// <summary>
			/// Private constructor; use the singleton <see cref="Instance"/>.
			/// </summary>
			private ConditionPropertyHandler()
			{
			}

			#region Value accessors

			/// <summary>
			/// Access the storage of the notifying 'Condition' domain property.
			/// </summary>
			/// <param name="element">Element to query for its Condition value.</param>
			/// <returns>The property value.</returns>
			public sealed override string GetValue(global::Caldetix.Studio.Tml.DataTransition element)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.conditionPropertyStorage;
			}

			/// <summary>
			/// Set the storage of the notifying 'Condition' domain property, raising change notifications when the value differs.
			/// </summary>
			/// <param name="element">Element to set the Condition value on.</param>
			/// <param name="newValue">New Condition value.</param>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.DataTransition element, string newValue)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.conditionPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#endregion

			#region Properties

			/// <summary>
			/// Domain Property Id for the Condition property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.DataTransition.ConditionDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the Condition domain property.
			/// </summary>
			public static readonly DataTransition.ConditionPropertyHandler Instance = new DataTransition.ConditionPropertyHandler();
			#endregion
		}
		#endregion
		#region Default domain property handler

		/// <summary>
		/// Default domain property handler.
		/// </summary>
		internal sealed class DefaultPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.DataTransition, bool>
		{
			#region Methods

			/// <summary>
			/// Private constructor; use the singleton <see cref="Instance"/>.
			/// </summary>
			private DefaultPropertyHandler()
			{
			}

			#region Value accessors

			/// <summary>
			/// Access the storage of the notifying 'Default' domain property.
			/// </summary>
			/// <param name="element">Element to query for its Default value.</param>
			/// <returns>The property value.</returns>
			public sealed override bool GetValue(global::Caldetix.Studio.Tml.DataTransition element)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.defaultPropertyStorage;
			}

			/// <summary>
			/// Set the storage of the notifying 'Default' domain property, raising change notifications when the value differs.
			/// </summary>
			/// <param name="element">Element to set the Default value on.</param>
			/// <param name="newValue">New Default value.</param>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.DataTransition element, bool newValue)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				bool oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.defaultPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
			#endregion

			#region Properties

			/// <summary>
			/// Domain Property Id for the Default property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.DataTransition.DefaultDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the Default domain property.
			/// </summary>
			public static readonly DataTransition.DefaultPropertyHandler Instance = new DataTransition.DefaultPropertyHandler();
			#endregion
		}
		#endregion
		#region Name domain property handler

		/// <summary>
		/// Name domain property handler.
		/// </summary>
		internal sealed class NamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.DataTransition, string>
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
			public sealed override string GetValue(global::Caldetix.Studio.Tml.DataTransition element)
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
			public sealed override void SetValue(global::Caldetix.Studio.Tml.DataTransition element, string newValue)
			{
				if (null == element)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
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
					return global::Caldetix.Studio.Tml.DataTransition.NameDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the singleton handler instance for the Name domain property.
			/// </summary>
			public static readonly DataTransition.NamePropertyHandler Instance = new DataTransition.NamePropertyHandler();
			#endregion
		}
		#endregion
		#endregion
	}

	#endregion
}
