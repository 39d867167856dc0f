namespace Caldetix.Studio.Tml
{
	#region Transition domain class

	/// <summary>
	/// The Transition domain class: the single outgoing transition of a state that is neither a UserInput nor a Data state.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.Transition.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.Transition.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("6F5C21E2-618F-4F84-B470-B6AFB4912C63")]
	[global::System.CLSCompliant(true)]
	public class Transition : global::Caldetix.Studio.Tml.TransitionBase
	{
		#region Constructors

		/// <summary>
		/// Transition domain class constructor.
		/// </summary>
		/// <remarks>Automatically delegates to the simplified constructor overload when role assignment arguments are specified.</remarks>
		public Transition(global::Caldetix.Studio.Tml.State source, global::Caldetix.Studio.Tml.State target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.Transition.TargetStateDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// Transition domain class constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public Transition(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Transition domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public Transition(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// Transition domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public Transition(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region SourceState domain role

		/// <summary>
		/// SourceState domain role 'SourceState'.
		/// </summary>
		/// <strongly-typed>True | SourceState</strongly-typed>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"Target", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.Transition/SourceState.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("D9DC2BB4-94AB-496C-9C65-5ED2A93FF624")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.Transition/SourceState.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.Transition/SourceState.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public override global::Caldetix.Studio.Tml.State SourceState
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.State)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId, value);
			}
		}

		#endregion

		#region TargetState domain role

		/// <summary>
		/// TargetState domain role 'TargetState'.
		/// </summary>
		/// <strongly-typed>True | TargetState</strongly-typed>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"Source", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.Transition/TargetState.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("C1F26986-9432-4171-9911-7ADA8945D67F")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.Transition/TargetState.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.Transition/TargetState.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public override global::Caldetix.Studio.Tml.State TargetState
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.State)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.Transition.TargetStateDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.Transition.TargetStateDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the Transition leaving a state.
		/// </summary>
		/// <param name="sourceStateInstance">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.Transition"/>, or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.Transition GetLinkToTarget(global::Caldetix.Studio.Tml.State sourceStateInstance)
		{
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.Transition> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.Transition>(sourceStateInstance, global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId);
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of Target not obeyed.");
			if ( links.Count == 0 )
			{
				return null;
			}
			else
			{
				return links[0];
			}
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.State"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.State"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.Transition"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static new global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.Transition> GetLinks(global::Caldetix.Studio.Tml.State source, global::Caldetix.Studio.Tml.State target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.Transition> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.Transition>();
			foreach (global::Caldetix.Studio.Tml.Transition candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.Transition>(source, global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId))
			{
				if (target.Equals(candidate.TargetState))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for Domain Model, domain class, domain roles and domain properties)
		#region DomainClassId
		
		/// <summary>
		/// Transition domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of Transition.</remarks>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x6f5c21e2, 0x618f, 0x4f84, 0xb4, 0x70, 0xb6, 0xaf, 0xb4, 0x91, 0x2c, 0x63);
	
		#endregion

		#region SourceStateDomainRoleId
		
		/// <summary>
		/// Transition domain relationship's domain role 'SourceState'.
		/// </summary>
		public static readonly new global::System.Guid SourceStateDomainRoleId = new global::System.Guid(0xd9dc2bb4, 0x94ab, 0x496c, 0x9c, 0x65, 0x5e, 0xd2, 0xa9, 0x3f, 0xf6, 0x24);

		#endregion

		#region TargetStateDomainRoleId
		
		/// <summary>
		/// Transition domain relationship's domain role 'TargetState'.
		/// </summary>
		public static readonly new global::System.Guid TargetStateDomainRoleId = new global::System.Guid(0xc1f26986, 0x9432, 0x4171, 0x99, 0x11, 0x7a, 0xda, 0x89, 0x45, 0xd6, 0x7f);

		#endregion
		#endregion
	}

	#endregion
}
