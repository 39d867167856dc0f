namespace Caldetix.Studio.Tml
{
	#region VoiceApplicationModelHasStates domain relationship

	/// <summary>
	/// Embeds the states of a voice application model.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.VoiceApplicationModelHasStates.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.VoiceApplicationModelHasStates.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("1F221E7B-499F-4A8F-80AC-AB9F7F22389C")]
	[global::System.CLSCompliant(true)]
	public partial class VoiceApplicationModelHasStates : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// VoiceApplicationModelHasStates domain relationship constructor.
		/// </summary>
		/// <param name="source">VoiceApplicationModel playing the VoiceApplicationModel role.</param>
		/// <param name="target">State playing the State role.</param>
		public VoiceApplicationModelHasStates(global::Caldetix.Studio.Tml.VoiceApplicationModel source, global::Caldetix.Studio.Tml.State target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.StateDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// VoiceApplicationModelHasStates domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public VoiceApplicationModelHasStates(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// VoiceApplicationModelHasStates domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public VoiceApplicationModelHasStates(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// VoiceApplicationModelHasStates domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public VoiceApplicationModelHasStates(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region VoiceApplicationModel domain role

		/// <summary>
		/// VoiceApplicationModel domain role 'VoiceApplicationModel'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"States", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.VoiceApplicationModelHasStates/VoiceApplicationModel.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("32F29411-893F-46E2-8B97-9F175A3F7FDC")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.VoiceApplicationModelHasStates/VoiceApplicationModel.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.VoiceApplicationModelHasStates/VoiceApplicationModel.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.VoiceApplicationModel VoiceApplicationModel
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.VoiceApplicationModel)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId, value);
			}
		}

		#endregion

		#region State domain role

		/// <summary>
		/// State domain role 'State'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"VoiceApplicationModel", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.VoiceApplicationModelHasStates/State.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("6174697C-D0A4-4354-A5D8-B753DB081444")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.VoiceApplicationModelHasStates/State.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.VoiceApplicationModelHasStates/State.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.State State
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.State)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.StateDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.StateDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the links from a <see cref="global::Caldetix.Studio.Tml.VoiceApplicationModel"/> to its States.
		/// </summary>
		/// <param name="voiceApplicationModelInstance">Instance of <see cref="global::Caldetix.Studio.Tml.VoiceApplicationModel"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates> GetLinksToStates(global::Caldetix.Studio.Tml.VoiceApplicationModel voiceApplicationModelInstance)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates>(voiceApplicationModelInstance, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId);
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.VoiceApplicationModel"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.State"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.VoiceApplicationModel"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.State"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates> GetLinks(global::Caldetix.Studio.Tml.VoiceApplicationModel source, global::Caldetix.Studio.Tml.State target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates>();
			foreach (global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates>(source, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId))
			{
				if (target.Equals(candidate.State))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// VoiceApplicationModelHasStates domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of VoiceApplicationModelHasStates.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x1f221e7b, 0x499f, 0x4a8f, 0x80, 0xac, 0xab, 0x9f, 0x7f, 0x22, 0x38, 0x9c);
	
		#endregion

		#region VoiceApplicationModelDomainRoleId
		
		/// <summary>
		/// VoiceApplicationModelHasStates domain relationship's domain role 'VoiceApplicationModel'.
		/// </summary>
		public static readonly global::System.Guid VoiceApplicationModelDomainRoleId = new global::System.Guid(0x32f29411, 0x893f, 0x46e2, 0x8b, 0x97, 0x9f, 0x17, 0x5a, 0x3f, 0x7f, 0xdc);

		#endregion

		#region StateDomainRoleId
		
		/// <summary>
		/// VoiceApplicationModelHasStates domain relationship's domain role 'State'.
		/// </summary>
		public static readonly global::System.Guid StateDomainRoleId = new global::System.Guid(0x6174697c, 0xd0a4, 0x4354, 0xa5, 0xd8, 0xb7, 0x53, 0xdb, 0x08, 0x14, 0x44);

		#endregion
		#endregion
	}

	#endregion

	#region FetchHasErrorHandler domain relationship

	/// <summary>
	/// Embeds the error handler of a fetch state.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.FetchHasErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.FetchHasErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("DA44E344-160D-4D29-B65E-8972E3D5FA9B")]
	[global::System.CLSCompliant(true)]
	public partial class FetchHasErrorHandler : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// FetchHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="source">Fetch playing the Fetch role.</param>
		/// <param name="target">ErrorHandler playing the ErrorHandler role.</param>
		public FetchHasErrorHandler(global::Caldetix.Studio.Tml.Fetch source, global::Caldetix.Studio.Tml.ErrorHandler target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// FetchHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public FetchHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// FetchHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public FetchHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// FetchHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public FetchHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region Fetch domain role

		/// <summary>
		/// Fetch domain role 'Fetch'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"ErrorHandler", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.FetchHasErrorHandler/Fetch.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("C6DAB879-1A6B-4434-A80A-DBBC90402BC3")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.FetchHasErrorHandler/Fetch.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.FetchHasErrorHandler/Fetch.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Fetch Fetch
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Fetch)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId, value);
			}
		}

		#endregion

		#region ErrorHandler domain role

		/// <summary>
		/// ErrorHandler domain role 'ErrorHandler'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"Fetch", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.FetchHasErrorHandler/ErrorHandler.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("8FC6A674-7CAE-4630-81D0-8A9A468D9A4F")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.FetchHasErrorHandler/ErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.FetchHasErrorHandler/ErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.ErrorHandler)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the link from a <see cref="global::Caldetix.Studio.Tml.Fetch"/> to its ErrorHandler.
		/// </summary>
		/// <param name="fetchInstance">Instance of <see cref="global::Caldetix.Studio.Tml.Fetch"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.FetchHasErrorHandler"/>, or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.FetchHasErrorHandler GetLinkToErrorHandler(global::Caldetix.Studio.Tml.Fetch fetchInstance)
		{
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.FetchHasErrorHandler> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.FetchHasErrorHandler>(fetchInstance, global::Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId);
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of ErrorHandler not obeyed.");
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
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.Fetch"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.Fetch"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.FetchHasErrorHandler"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.FetchHasErrorHandler> GetLinks(global::Caldetix.Studio.Tml.Fetch source, global::Caldetix.Studio.Tml.ErrorHandler target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.FetchHasErrorHandler> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.FetchHasErrorHandler>();
			foreach (global::Caldetix.Studio.Tml.FetchHasErrorHandler candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.FetchHasErrorHandler>(source, global::Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId))
			{
				if (target.Equals(candidate.ErrorHandler))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// FetchHasErrorHandler domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of FetchHasErrorHandler.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xda44e344, 0x160d, 0x4d29, 0xb6, 0x5e, 0x89, 0x72, 0xe3, 0xd5, 0xfa, 0x9b);
	
		#endregion

		#region FetchDomainRoleId
		
		/// <summary>
		/// FetchHasErrorHandler domain relationship's domain role 'Fetch'.
		/// </summary>
		public static readonly global::System.Guid FetchDomainRoleId = new global::System.Guid(0xc6dab879, 0x1a6b, 0x4434, 0xa8, 0x0a, 0xdb, 0xbc, 0x90, 0x40, 0x2b, 0xc3);

		#endregion

		#region ErrorHandlerDomainRoleId
		
		/// <summary>
		/// FetchHasErrorHandler domain relationship's domain role 'ErrorHandler'.
		/// </summary>
		public static readonly global::System.Guid ErrorHandlerDomainRoleId = new global::System.Guid(0x8fc6a674, 0x7cae, 0x4630, 0x81, 0xd0, 0x8a, 0x9a, 0x46, 0x8d, 0x9a, 0x4f);

		#endregion
		#endregion
	}

	#endregion

	#region UserInputHasErrorHandler domain relationship

	/// <summary>
	/// Embeds the error handler of a user input state.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.UserInputHasErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.UserInputHasErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("31743788-83A4-4C64-A928-526F56172F58")]
	[global::System.CLSCompliant(true)]
	public partial class UserInputHasErrorHandler : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// UserInputHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="source">UserInput playing the UserInput role.</param>
		/// <param name="target">ErrorHandler playing the ErrorHandler role.</param>
		public UserInputHasErrorHandler(global::Caldetix.Studio.Tml.UserInput source, global::Caldetix.Studio.Tml.ErrorHandler target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// UserInputHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public UserInputHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// UserInputHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public UserInputHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// UserInputHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public UserInputHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region UserInput domain role

		/// <summary>
		/// UserInput domain role 'UserInput'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"ErrorHandler", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.UserInputHasErrorHandler/UserInput.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("B9A262A1-B42B-498F-87D4-7A3AE3BB1C48")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.UserInputHasErrorHandler/UserInput.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.UserInputHasErrorHandler/UserInput.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.UserInput UserInput
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.UserInput)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId, value);
			}
		}

		#endregion

		#region ErrorHandler domain role

		/// <summary>
		/// ErrorHandler domain role 'ErrorHandler'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"UserInput", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.UserInputHasErrorHandler/ErrorHandler.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("008BD4CA-0BC4-4443-92FF-400955EA2107")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.UserInputHasErrorHandler/ErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.UserInputHasErrorHandler/ErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.ErrorHandler)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the link from a <see cref="global::Caldetix.Studio.Tml.UserInput"/> to its ErrorHandler.
		/// </summary>
		/// <param name="userInputInstance">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.UserInputHasErrorHandler"/>, or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.UserInputHasErrorHandler GetLinkToErrorHandler(global::Caldetix.Studio.Tml.UserInput userInputInstance)
		{
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.UserInputHasErrorHandler> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.UserInputHasErrorHandler>(userInputInstance, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId);
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of ErrorHandler not obeyed.");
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
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.UserInputHasErrorHandler"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.UserInputHasErrorHandler> GetLinks(global::Caldetix.Studio.Tml.UserInput source, global::Caldetix.Studio.Tml.ErrorHandler target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.UserInputHasErrorHandler> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.UserInputHasErrorHandler>();
			foreach (global::Caldetix.Studio.Tml.UserInputHasErrorHandler candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.UserInputHasErrorHandler>(source, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId))
			{
				if (target.Equals(candidate.ErrorHandler))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// UserInputHasErrorHandler domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of UserInputHasErrorHandler.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x31743788, 0x83a4, 0x4c64, 0xa9, 0x28, 0x52, 0x6f, 0x56, 0x17, 0x2f, 0x58);
	
		#endregion

		#region UserInputDomainRoleId
		
		/// <summary>
		/// UserInputHasErrorHandler domain relationship's domain role 'UserInput'.
		/// </summary>
		public static readonly global::System.Guid UserInputDomainRoleId = new global::System.Guid(0xb9a262a1, 0xb42b, 0x498f, 0x87, 0xd4, 0x7a, 0x3a, 0xe3, 0xbb, 0x1c, 0x48);

		#endregion

		#region ErrorHandlerDomainRoleId
		
		/// <summary>
		/// UserInputHasErrorHandler domain relationship's domain role 'ErrorHandler'.
		/// </summary>
		public static readonly global::System.Guid ErrorHandlerDomainRoleId = new global::System.Guid(0x008bd4ca, 0x0bc4, 0x4443, 0x92, 0xff, 0x40, 0x09, 0x55, 0xea, 0x21, 0x07);

		#endregion
		#endregion
	}

	#endregion

	#region RecordHasErrorHandler domain relationship

	/// <summary>
	/// Embeds the error handler of a record state.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecordHasErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecordHasErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("1D4F7ADC-7D71-45AA-908A-C65AE81CFA38")]
	[global::System.CLSCompliant(true)]
	public partial class RecordHasErrorHandler : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// RecordHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="source">Record playing the Record role.</param>
		/// <param name="target">ErrorHandler playing the ErrorHandler role.</param>
		public RecordHasErrorHandler(global::Caldetix.Studio.Tml.Record source, global::Caldetix.Studio.Tml.ErrorHandler target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// RecordHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public RecordHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// RecordHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public RecordHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// RecordHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public RecordHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region Record domain role

		/// <summary>
		/// Record domain role 'Record'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"ErrorHandler", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.RecordHasErrorHandler/Record.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("72C56E42-804C-4DF2-8FE8-0354075DB06F")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecordHasErrorHandler/Record.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecordHasErrorHandler/Record.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Record Record
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Record)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId, value);
			}
		}

		#endregion

		#region ErrorHandler domain role

		/// <summary>
		/// ErrorHandler domain role 'ErrorHandler'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"Record", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.RecordHasErrorHandler/ErrorHandler.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("46B8A9E3-F912-455F-BDCB-577BD01FB34B")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.RecordHasErrorHandler/ErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.RecordHasErrorHandler/ErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.ErrorHandler)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the link from a <see cref="global::Caldetix.Studio.Tml.Record"/> to its ErrorHandler.
		/// </summary>
		/// <param name="recordInstance">Instance of <see cref="global::Caldetix.Studio.Tml.Record"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.RecordHasErrorHandler"/>, or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.RecordHasErrorHandler GetLinkToErrorHandler(global::Caldetix.Studio.Tml.Record recordInstance)
		{
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.RecordHasErrorHandler> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.RecordHasErrorHandler>(recordInstance, global::Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId);
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of ErrorHandler not obeyed.");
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
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.Record"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.Record"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.RecordHasErrorHandler"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.RecordHasErrorHandler> GetLinks(global::Caldetix.Studio.Tml.Record source, global::Caldetix.Studio.Tml.ErrorHandler target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.RecordHasErrorHandler> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.RecordHasErrorHandler>();
			foreach (global::Caldetix.Studio.Tml.RecordHasErrorHandler candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.RecordHasErrorHandler>(source, global::Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId))
			{
				if (target.Equals(candidate.ErrorHandler))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// RecordHasErrorHandler domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of RecordHasErrorHandler.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x1d4f7adc, 0x7d71, 0x45aa, 0x90, 0x8a, 0xc6, 0x5a, 0xe8, 0x1c, 0xfa, 0x38);
	
		#endregion

		#region RecordDomainRoleId
		
		/// <summary>
		/// RecordHasErrorHandler domain relationship's domain role 'Record'.
		/// </summary>
		public static readonly global::System.Guid RecordDomainRoleId = new global::System.Guid(0x72c56e42, 0x804c, 0x4df2, 0x8f, 0xe8, 0x03, 0x54, 0x07, 0x5d, 0xb0, 0x6f);

		#endregion

		#region ErrorHandlerDomainRoleId
		
		/// <summary>
		/// RecordHasErrorHandler domain relationship's domain role 'ErrorHandler'.
		/// </summary>
		public static readonly global::System.Guid ErrorHandlerDomainRoleId = new global::System.Guid(0x46b8a9e3, 0xf912, 0x455f, 0xbd, 0xcb, 0x57, 0x7b, 0xd0, 0x1f, 0xb3, 0x4b);

		#endregion
		#endregion
	}

	#endregion

	#region TransferHasErrorHandler domain relationship

	/// <summary>
	/// Embeds the error handler of a transfer state.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.TransferHasErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.TransferHasErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("DCF44D24-E5DE-446F-9943-D95D297CD80B")]
	[global::System.CLSCompliant(true)]
	public partial class TransferHasErrorHandler : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// TransferHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="source">Transfer playing the Transfer role.</param>
		/// <param name="target">ErrorHandler playing the ErrorHandler role.</param>
		public TransferHasErrorHandler(global::Caldetix.Studio.Tml.Transfer source, global::Caldetix.Studio.Tml.ErrorHandler target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// TransferHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public TransferHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// TransferHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public TransferHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// TransferHasErrorHandler domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public TransferHasErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region Transfer domain role

		/// <summary>
		/// Transfer domain role 'Transfer'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"ErrorHandler", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.TransferHasErrorHandler/Transfer.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("EF62D0B9-FA54-49B6-8BAD-EBD1FA6B137A")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.TransferHasErrorHandler/Transfer.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.TransferHasErrorHandler/Transfer.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Transfer Transfer
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Transfer)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId, value);
			}
		}

		#endregion

		#region ErrorHandler domain role

		/// <summary>
		/// ErrorHandler domain role 'ErrorHandler'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"Transfer", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.TransferHasErrorHandler/ErrorHandler.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("B3E9B15C-4549-478D-92B1-BF30F45B84A1")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.TransferHasErrorHandler/ErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.TransferHasErrorHandler/ErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.ErrorHandler)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the link from a <see cref="global::Caldetix.Studio.Tml.Transfer"/> to its ErrorHandler.
		/// </summary>
		/// <param name="transferInstance">Instance of <see cref="global::Caldetix.Studio.Tml.Transfer"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.TransferHasErrorHandler"/>, or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.TransferHasErrorHandler GetLinkToErrorHandler(global::Caldetix.Studio.Tml.Transfer transferInstance)
		{
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.TransferHasErrorHandler> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.TransferHasErrorHandler>(transferInstance, global::Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId);
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of ErrorHandler not obeyed.");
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
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.Transfer"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.Transfer"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.ErrorHandler"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.TransferHasErrorHandler"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.TransferHasErrorHandler> GetLinks(global::Caldetix.Studio.Tml.Transfer source, global::Caldetix.Studio.Tml.ErrorHandler target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.TransferHasErrorHandler> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.TransferHasErrorHandler>();
			foreach (global::Caldetix.Studio.Tml.TransferHasErrorHandler candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.TransferHasErrorHandler>(source, global::Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId))
			{
				if (target.Equals(candidate.ErrorHandler))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// TransferHasErrorHandler domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of TransferHasErrorHandler.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xdcf44d24, 0xe5de, 0x446f, 0x99, 0x43, 0xd9, 0x5d, 0x29, 0x7c, 0xd8, 0x0b);
	
		#endregion

		#region TransferDomainRoleId
		
		/// <summary>
		/// TransferHasErrorHandler domain relationship's domain role 'Transfer'.
		/// </summary>
		public static readonly global::System.Guid TransferDomainRoleId = new global::System.Guid(0xef62d0b9, 0xfa54, 0x49b6, 0x8b, 0xad, 0xeb, 0xd1, 0xfa, 0x6b, 0x13, 0x7a);

		#endregion

		#region ErrorHandlerDomainRoleId
		
		/// <summary>
		/// TransferHasErrorHandler domain relationship's domain role 'ErrorHandler'.
		/// </summary>
		public static readonly global::System.Guid ErrorHandlerDomainRoleId = new global::System.Guid(0xb3e9b15c, 0x4549, 0x478d, 0x92, 0xb1, 0xbf, 0x30, 0xf4, 0x5b, 0x84, 0xa1);

		#endregion
		#endregion
	}

	#endregion

	#region UserInputHasConfirmation domain relationship

	/// <summary>
	/// Embeds the confirmation of a user input state.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.UserInputHasConfirmation.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.UserInputHasConfirmation.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("5DB3A520-DC13-40C0-BBB3-1C8DB1DFBA6E")]
	[global::System.CLSCompliant(true)]
	public partial class UserInputHasConfirmation : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// UserInputHasConfirmation domain relationship constructor.
		/// </summary>
		/// <param name="source">UserInput playing the UserInput role.</param>
		/// <param name="target">Confirmation playing the Confirmation role.</param>
		public UserInputHasConfirmation(global::Caldetix.Studio.Tml.UserInput source, global::Caldetix.Studio.Tml.Confirmation target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// UserInputHasConfirmation domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public UserInputHasConfirmation(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// UserInputHasConfirmation domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public UserInputHasConfirmation(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// UserInputHasConfirmation domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public UserInputHasConfirmation(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region UserInput domain role

		/// <summary>
		/// UserInput domain role 'UserInput'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"Confirmation", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.UserInputHasConfirmation/UserInput.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("87FC0611-4370-4FAA-B219-FC832D662AB4")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.UserInputHasConfirmation/UserInput.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.UserInputHasConfirmation/UserInput.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.UserInput UserInput
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.UserInput)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId, value);
			}
		}

		#endregion

		#region Confirmation domain role

		/// <summary>
		/// Confirmation domain role 'Confirmation'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"UserInput", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.UserInputHasConfirmation/Confirmation.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("3F23BCC3-ACC3-44A4-A4FF-294B28E7574D")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.UserInputHasConfirmation/Confirmation.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.UserInputHasConfirmation/Confirmation.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Confirmation Confirmation
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Confirmation)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the link from a <see cref="global::Caldetix.Studio.Tml.UserInput"/> to its Confirmation.
		/// </summary>
		/// <param name="userInputInstance">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <returns>Instance of <see cref="global::Caldetix.Studio.Tml.UserInputHasConfirmation"/>, or null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Caldetix.Studio.Tml.UserInputHasConfirmation GetLinkToConfirmation(global::Caldetix.Studio.Tml.UserInput userInputInstance)
		{
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.UserInputHasConfirmation> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.UserInputHasConfirmation>(userInputInstance, global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId);
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of Confirmation not obeyed.");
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
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.Confirmation"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.UserInput"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.Confirmation"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.UserInputHasConfirmation"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.UserInputHasConfirmation> GetLinks(global::Caldetix.Studio.Tml.UserInput source, global::Caldetix.Studio.Tml.Confirmation target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.UserInputHasConfirmation> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.UserInputHasConfirmation>();
			foreach (global::Caldetix.Studio.Tml.UserInputHasConfirmation candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.UserInputHasConfirmation>(source, global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId))
			{
				if (target.Equals(candidate.Confirmation))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// UserInputHasConfirmation domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of UserInputHasConfirmation.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x5db3a520, 0xdc13, 0x40c0, 0xbb, 0xb3, 0x1c, 0x8d, 0xb1, 0xdf, 0xba, 0x6e);
	
		#endregion

		#region UserInputDomainRoleId
		
		/// <summary>
		/// UserInputHasConfirmation domain relationship's domain role 'UserInput'.
		/// </summary>
		public static readonly global::System.Guid UserInputDomainRoleId = new global::System.Guid(0x87fc0611, 0x4370, 0x4faa, 0xb2, 0x19, 0xfc, 0x83, 0x2d, 0x66, 0x2a, 0xb4);

		#endregion

		#region ConfirmationDomainRoleId
		
		/// <summary>
		/// UserInputHasConfirmation domain relationship's domain role 'Confirmation'.
		/// </summary>
		public static readonly global::System.Guid ConfirmationDomainRoleId = new global::System.Guid(0x3f23bcc3, 0xacc3, 0x44a4, 0xa4, 0xff, 0x29, 0x4b, 0x28, 0xe7, 0x57, 0x4d);

		#endregion
		#endregion
	}

	#endregion

	#region PresentationHasPresentationBases domain relationship

	/// <summary>
	/// Embeds the language presentations of a presentation state.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.PresentationHasPresentationBases.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.PresentationHasPresentationBases.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("6BAFBD66-5E52-47B8-8E0C-DCC0681747FD")]
	[global::System.CLSCompliant(true)]
	public partial class PresentationHasPresentationBases : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// PresentationHasPresentationBases domain relationship constructor.
		/// </summary>
		/// <param name="source">Presentation playing the Presentation role.</param>
		/// <param name="target">PresentationBase playing the PresentationBase role.</param>
		public PresentationHasPresentationBases(global::Caldetix.Studio.Tml.Presentation source, global::Caldetix.Studio.Tml.PresentationBase target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// PresentationHasPresentationBases domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public PresentationHasPresentationBases(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// PresentationHasPresentationBases domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public PresentationHasPresentationBases(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// PresentationHasPresentationBases domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public PresentationHasPresentationBases(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region Presentation domain role

		/// <summary>
		/// Presentation domain role 'Presentation'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"PresentationBases", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.PresentationHasPresentationBases/Presentation.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.OneMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("A30FCFF2-4E7E-4D47-A800-7A478E8C4445")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.PresentationHasPresentationBases/Presentation.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.PresentationHasPresentationBases/Presentation.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Presentation Presentation
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Presentation)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId, value);
			}
		}

		#endregion

		#region PresentationBase domain role

		/// <summary>
		/// PresentationBase domain role 'PresentationBase'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"Presentation", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.PresentationHasPresentationBases/PresentationBase.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("5AE077E1-58A6-4332-84D2-74A53A111E20")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.PresentationHasPresentationBases/PresentationBase.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.PresentationHasPresentationBases/PresentationBase.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.PresentationBase PresentationBase
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.PresentationBase)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the links from a <see cref="global::Caldetix.Studio.Tml.Presentation"/> to its PresentationBases.
		/// </summary>
		/// <param name="presentationInstance">Instance of <see cref="global::Caldetix.Studio.Tml.Presentation"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.PresentationHasPresentationBases"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.PresentationHasPresentationBases> GetLinksToPresentationBases(global::Caldetix.Studio.Tml.Presentation presentationInstance)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.PresentationHasPresentationBases>(presentationInstance, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId);
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.Presentation"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.PresentationBase"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.Presentation"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.PresentationBase"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.PresentationHasPresentationBases"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.PresentationHasPresentationBases> GetLinks(global::Caldetix.Studio.Tml.Presentation source, global::Caldetix.Studio.Tml.PresentationBase target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.PresentationHasPresentationBases> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.PresentationHasPresentationBases>();
			foreach (global::Caldetix.Studio.Tml.PresentationHasPresentationBases candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.PresentationHasPresentationBases>(source, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId))
			{
				if (target.Equals(candidate.PresentationBase))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// PresentationHasPresentationBases domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of PresentationHasPresentationBases.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x6bafbd66, 0x5e52, 0x47b8, 0x8e, 0x0c, 0xdc, 0xc0, 0x68, 0x17, 0x47, 0xfd);
	
		#endregion

		#region PresentationDomainRoleId
		
		/// <summary>
		/// PresentationHasPresentationBases domain relationship's domain role 'Presentation'.
		/// </summary>
		public static readonly global::System.Guid PresentationDomainRoleId = new global::System.Guid(0xa30fcff2, 0x4e7e, 0x4d47, 0xa8, 0x00, 0x7a, 0x47, 0x8e, 0x8c, 0x44, 0x45);

		#endregion

		#region PresentationBaseDomainRoleId
		
		/// <summary>
		/// PresentationHasPresentationBases domain relationship's domain role 'PresentationBase'.
		/// </summary>
		public static readonly global::System.Guid PresentationBaseDomainRoleId = new global::System.Guid(0x5ae077e1, 0x58a6, 0x4332, 0x84, 0xd2, 0x74, 0xa5, 0x3a, 0x11, 0x1e, 0x20);

		#endregion
		#endregion
	}

	#endregion

	#region AudioPresentationHasAudio domain relationship

	/// <summary>
	/// Embeds the audio items of an audio presentation.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.AudioPresentationHasAudio.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.AudioPresentationHasAudio.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("3EDED356-2D76-49C3-8435-4B0A81336FA8")]
	[global::System.CLSCompliant(true)]
	public partial class AudioPresentationHasAudio : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// AudioPresentationHasAudio domain relationship constructor.
		/// </summary>
		/// <param name="source">AudioPresentation playing the AudioPresentation role.</param>
		/// <param name="target">Audio playing the Audio role.</param>
		public AudioPresentationHasAudio(global::Caldetix.Studio.Tml.AudioPresentation source, global::Caldetix.Studio.Tml.Audio target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioPresentationDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// AudioPresentationHasAudio domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public AudioPresentationHasAudio(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// AudioPresentationHasAudio domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public AudioPresentationHasAudio(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// AudioPresentationHasAudio domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public AudioPresentationHasAudio(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region AudioPresentation domain role

		/// <summary>
		/// AudioPresentation domain role 'AudioPresentation'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"Audio", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.AudioPresentationHasAudio/AudioPresentation.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("43A85FF8-7EE9-4C24-BA41-F00A020F75CD")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.AudioPresentationHasAudio/AudioPresentation.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.AudioPresentationHasAudio/AudioPresentation.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.AudioPresentation AudioPresentation
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.AudioPresentation)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioPresentationDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioPresentationDomainRoleId, value);
			}
		}

		#endregion

		#region Audio domain role

		/// <summary>
		/// Audio domain role 'Audio'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"AudioPresentation", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.AudioPresentationHasAudio/Audio.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("DBAAE422-B52B-48BC-AE92-20489AD39424")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.AudioPresentationHasAudio/Audio.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.AudioPresentationHasAudio/Audio.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Audio Audio
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Audio)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the links from a <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/> to its Audio.
		/// </summary>
		/// <param name="audioPresentationInstance">Instance of <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.AudioPresentationHasAudio"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.AudioPresentationHasAudio> GetLinksToAudio(global::Caldetix.Studio.Tml.AudioPresentation audioPresentationInstance)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.AudioPresentationHasAudio>(audioPresentationInstance, global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioPresentationDomainRoleId);
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.Audio"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.Audio"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.AudioPresentationHasAudio"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.AudioPresentationHasAudio> GetLinks(global::Caldetix.Studio.Tml.AudioPresentation source, global::Caldetix.Studio.Tml.Audio target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.AudioPresentationHasAudio> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.AudioPresentationHasAudio>();
			foreach (global::Caldetix.Studio.Tml.AudioPresentationHasAudio candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.AudioPresentationHasAudio>(source, global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioPresentationDomainRoleId))
			{
				if (target.Equals(candidate.Audio))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// AudioPresentationHasAudio domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of AudioPresentationHasAudio.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x3eded356, 0x2d76, 0x49c3, 0x84, 0x35, 0x4b, 0x0a, 0x81, 0x33, 0x6f, 0xa8);
	
		#endregion

		#region AudioPresentationDomainRoleId
		
		/// <summary>
		/// AudioPresentationHasAudio domain relationship's domain role 'AudioPresentation'.
		/// </summary>
		public static readonly global::System.Guid AudioPresentationDomainRoleId = new global::System.Guid(0x43a85ff8, 0x7ee9, 0x4c24, 0xba, 0x41, 0xf0, 0x0a, 0x02, 0x0f, 0x75, 0xcd);

		#endregion

		#region AudioDomainRoleId
		
		/// <summary>
		/// AudioPresentationHasAudio domain relationship's domain role 'Audio'.
		/// </summary>
		public static readonly global::System.Guid AudioDomainRoleId = new global::System.Guid(0xdbaae422, 0xb52b, 0x48bc, 0xae, 0x92, 0x20, 0x48, 0x9a, 0xd3, 0x94, 0x24);

		#endregion
		#endregion
	}

	#endregion

	#region AudioPresentationHasGrammars domain relationship

	/// <summary>
	/// Embeds the grammars of an audio presentation.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.AudioPresentationHasGrammars.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.AudioPresentationHasGrammars.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("B92C5687-2EF8-4F4C-8408-DF8C68C9476F")]
	[global::System.CLSCompliant(true)]
	public partial class AudioPresentationHasGrammars : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructors

		/// <summary>
		/// AudioPresentationHasGrammars domain relationship constructor.
		/// </summary>
		/// <param name="source">AudioPresentation playing the AudioPresentation role.</param>
		/// <param name="target">Grammar playing the Grammar role.</param>
		public AudioPresentationHasGrammars(global::Caldetix.Studio.Tml.AudioPresentation source, global::Caldetix.Studio.Tml.Grammar target)
			: 
				this((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.AudioPresentationDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.GrammarDomainRoleId, target))
		{
		}
	
		/// <summary>
		/// AudioPresentationHasGrammars domain relationship constructor.
		/// </summary>
		/// <param name="store">Store where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public AudioPresentationHasGrammars(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// AudioPresentationHasGrammars domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public AudioPresentationHasGrammars(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				this(partition, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// AudioPresentationHasGrammars domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition where the link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the link is created.</param>
		/// <remarks>Calls the standard SDK ElementLink constructor.</remarks>
		public AudioPresentationHasGrammars(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion

		#region Role targets

		#region AudioPresentation domain role

		/// <summary>
		/// AudioPresentation domain role 'AudioPresentation'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = @"Grammars", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.AudioPresentationHasGrammars/AudioPresentation.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("C8471859-64A7-4285-BCC1-82FB25B75582")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.AudioPresentationHasGrammars/AudioPresentation.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.AudioPresentationHasGrammars/AudioPresentation.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.AudioPresentation AudioPresentation
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.AudioPresentation)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.AudioPresentationDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.AudioPresentationDomainRoleId, value);
			}
		}

		#endregion

		#region Grammar domain role

		/// <summary>
		/// Grammar domain role 'Grammar'.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = @"AudioPresentation", PropertyDisplayNameKey = @"Caldetix.Studio.Tml.AudioPresentationHasGrammars/Grammar.PropertyDisplayName", PropagatesDelete = true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("9E1356F8-537B-4A0C-ADB4-58A0E1480AE5")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"Caldetix.Studio.Tml.AudioPresentationHasGrammars/Grammar.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"Caldetix.Studio.Tml.AudioPresentationHasGrammars/Grammar.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), @"Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public virtual global::Caldetix.Studio.Tml.Grammar Grammar
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::Caldetix.Studio.Tml.Grammar)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.GrammarDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.GrammarDomainRoleId, value);
			}
		}

		#endregion
		#endregion

		#region Relationship static helpers

		#region Links

		/// <summary>
		/// Static getter for the links from a <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/> to its Grammars.
		/// </summary>
		/// <param name="audioPresentationInstance">Instance of <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.AudioPresentationHasGrammars"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.AudioPresentationHasGrammars> GetLinksToGrammars(global::Caldetix.Studio.Tml.AudioPresentation audioPresentationInstance)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.AudioPresentationHasGrammars>(audioPresentationInstance, global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.AudioPresentationDomainRoleId);
		}

		/// <summary>
		/// Static getter for all links from instance of <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/>
		/// going to instance of <see cref="global::Caldetix.Studio.Tml.Grammar"/>.
		/// </summary>
		/// <param name="source">Instance of <see cref="global::Caldetix.Studio.Tml.AudioPresentation"/>.</param>
		/// <param name="target">Instance of <see cref="global::Caldetix.Studio.Tml.Grammar"/>.</param>
		/// <returns>ReadOnlyCollection of <see cref="global::Caldetix.Studio.Tml.AudioPresentationHasGrammars"/></returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Caldetix.Studio.Tml.AudioPresentationHasGrammars> GetLinks(global::Caldetix.Studio.Tml.AudioPresentation source, global::Caldetix.Studio.Tml.Grammar target)
		{
			global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.AudioPresentationHasGrammars> returnValue = new global::System.Collections.Generic.List<global::Caldetix.Studio.Tml.AudioPresentationHasGrammars>();
			foreach (global::Caldetix.Studio.Tml.AudioPresentationHasGrammars candidate in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Caldetix.Studio.Tml.AudioPresentationHasGrammars>(source, global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.AudioPresentationDomainRoleId))
			{
				if (target.Equals(candidate.Grammar))
				{
					returnValue.Add(candidate);
				}
			}
			return returnValue.AsReadOnly();
		}
		#endregion
		#endregion

		#region Ids (for domain relationship and domain roles)
		#region DomainClassId
		
		/// <summary>
		/// AudioPresentationHasGrammars domain class Id.
		/// </summary>
		/// <remarks>This identifier is Static so can be used without an instance of AudioPresentationHasGrammars.</remarks>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xb92c5687, 0x2ef8, 0x4f4c, 0x84, 0x08, 0xdf, 0x8c, 0x68, 0xc9, 0x47, 0x6f);
	
		#endregion

		#region AudioPresentationDomainRoleId
		
		/// <summary>
		/// AudioPresentationHasGrammars domain relationship's domain role 'AudioPresentation'.
		/// </summary>
		public static readonly global::System.Guid AudioPresentationDomainRoleId = new global::System.Guid(0xc8471859, 0x64a7, 0x4285, 0xbc, 0xc1, 0x82, 0xfb, 0x25, 0xb7, 0x55, 0x82);

		#endregion

		#region GrammarDomainRoleId
		
		/// <summary>
		/// AudioPresentationHasGrammars domain relationship's domain role 'Grammar'.
		/// </summary>
		public static readonly global::System.Guid GrammarDomainRoleId = new global::System.Guid(0x9e1356f8, 0x537b, 0x4a0c, 0xad, 0xb4, 0x58, 0xa0, 0xe1, 0x48, 0x0a, 0xe5);

		#endregion
		#endregion
	}

	#endregion

}
