namespace Caldetix.Studio.Tml
{
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Globalization;
	using System.Security.Permissions;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Validation;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Shell;
	using VSShell = Microsoft.VisualStudio.Shell;
#region //BaseClosures.cs
#region TmlDeleteClosureBase
    //We need to explicitly support the IElementVisitorFilter interface here in the base class.
    public class TmlDeleteClosureBase : Microsoft.VisualStudio.Modeling.IElementVisitorFilter
    {
    
        /// <summary>
        /// This dictionary is used as a set of domain role ids, and the boolean values are never
        /// read. It is created lazily by DomainRoles, but the constructor always fills it, so it is
        /// not empty after construction.
        /// </summary>
        private System.Collections.Specialized.HybridDictionary domainRoles;

        /// <summary>
        /// DomainRoleId based filter constructor
        /// </summary>
        public TmlDeleteClosureBase()
            :
            base()
        {
            //Setup the domainRoles dictionary.
            DomainRoles.Add(VoiceApplicationModelHasStates.StateDomainRoleId, true);
            // Both ends of each error-handler relationship are listed, so the delete walk crosses
            // these links in either direction. Deleting a Fetch, UserInput, Transfer or Record
            // reaches its error handler, and deleting an error handler also reaches the element
            // that owns it. HybridDictionary.Add throws on a duplicate key, so each role id may
            // appear only once in this list.
            DomainRoles.Add(Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId, true);
            // Only the Confirmation end is listed. Deleting a UserInput also deletes its
            // confirmation, but deleting a confirmation leaves the UserInput in place.
            DomainRoles.Add(Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId, true);
            // Only the child ends are listed for the presentation, audio and grammar
            // relationships. Deletion flows from the owner to these children and never back up to
            // the owner.
            DomainRoles.Add(Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.AudioPresentationHasGrammars.GrammarDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId, true);
        }

        //Override when we should visit a specific relationship
        public virtual Microsoft.VisualStudio.Modeling.VisitorFilterResult ShouldVisitRelationship(Microsoft.VisualStudio.Modeling.ElementWalker walker, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.DomainRoleInfo sourceRoleInfo, Microsoft.VisualStudio.Modeling.DomainRelationshipInfo domainRelationshipInfo, Microsoft.VisualStudio.Modeling.ElementLink targetRelationship)
        {
            //Basic filter by default - include all relationships
            return VisitorFilterResult.Yes;
        }

        //Override when we should visit a related role player
        public virtual Microsoft.VisualStudio.Modeling.VisitorFilterResult ShouldVisitRolePlayer(Microsoft.VisualStudio.Modeling.ElementWalker walker, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ElementLink elementLink, Microsoft.VisualStudio.Modeling.DomainRoleInfo targetDomainRole, Microsoft.VisualStudio.Modeling.ModelElement targetRolePlayer)
        {
            // A null role cannot be looked up in the set, so it is rejected up front rather than
            // treated as "don't care".
            if (targetDomainRole == null) throw new System.ArgumentNullException("targetDomainRole");
            // A role player is accepted only when it plays one of the listed roles; any other role
            // gets DoNotCare. ShouldVisitRelationship accepts every link in this class, so this
            // test alone decides what the delete walk reaches.
            return DomainRoles.Contains(targetDomainRole.Id) ? Microsoft.VisualStudio.Modeling.VisitorFilterResult.Yes : Microsoft.VisualStudio.Modeling.VisitorFilterResult.DoNotCare;
        }

        /// <summary>
        /// Only this class fills the set, so the role list cannot change after construction.
        /// </summary>
        private System.Collections.Specialized.HybridDictionary DomainRoles
        {
            get
            {
                if (domainRoles == null)
                {
                    domainRoles = new System.Collections.Specialized.HybridDictionary();
                }
                return domainRoles;
            }
        }
    }
#endregion

#region TmlCopyClosureBase
    //We need to explicitly support the IElementVisitorFilter interface here in the base class.
    public class TmlCopyClosureBase : Microsoft.VisualStudio.Modeling.IElementVisitorFilter
    {
        /// <summary>
        /// This set holds a separate role list for copying, filled the same way as in the delete
        /// closure.
        /// </summary>
        private System.Collections.Specialized.HybridDictionary domainRoles;

        /// <summary>
        /// DomainRoleId based filter constructor
        /// </summary>
        public TmlCopyClosureBase()
            :
            base()
        {
            //Setup the domainRoles dictionary.
            DomainRoles.Add(VoiceApplicationModelHasStates.StateDomainRoleId, true);
            // Only the ErrorHandler end of each error-handler relationship is listed here, unlike
            // the delete closure. Copying a Fetch, UserInput, Transfer or Record therefore brings
            // its handler along, but copying a handler alone does not pull in its owner.
            DomainRoles.Add(Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.AudioPresentationHasGrammars.GrammarDomainRoleId, true);
            DomainRoles.Add(Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId, true);
        }

        //Override when we should visit a specific relationship
        public virtual Microsoft.VisualStudio.Modeling.VisitorFilterResult ShouldVisitRelationship(Microsoft.VisualStudio.Modeling.ElementWalker walker, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.DomainRoleInfo sourceRoleInfo, Microsoft.VisualStudio.Modeling.DomainRelationshipInfo domainRelationshipInfo, Microsoft.VisualStudio.Modeling.ElementLink targetRelationship)
        {
            // Unlike the delete closure, relationships are filtered here too. A link is accepted
            // only when the source element plays one of the listed roles in it; any other link
            // gets DoNotCare.
            if (sourceRoleInfo == null) throw new System.ArgumentNullException("sourceRoleInfo");
            return DomainRoles.Contains(sourceRoleInfo.Id) ? Microsoft.VisualStudio.Modeling.VisitorFilterResult.Yes : Microsoft.VisualStudio.Modeling.VisitorFilterResult.DoNotCare;
        }

        //Override when we should visit a related role player
        public virtual Microsoft.VisualStudio.Modeling.VisitorFilterResult ShouldVisitRolePlayer(Microsoft.VisualStudio.Modeling.ElementWalker walker, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ElementLink elementLink, Microsoft.VisualStudio.Modeling.DomainRoleInfo targetDomainRole, Microsoft.VisualStudio.Modeling.ModelElement targetRolePlayer)
        {
            // A role player is accepted on the same terms as in the delete closure, but against
            // the copy role list.
            if (targetDomainRole == null) throw new System.ArgumentNullException("targetDomainRole");
            return DomainRoles.Contains(targetDomainRole.Id) ? Microsoft.VisualStudio.Modeling.VisitorFilterResult.Yes : Microsoft.VisualStudio.Modeling.VisitorFilterResult.DoNotCare;
        }
        private System.Collections.Specialized.HybridDictionary DomainRoles
        {
            get
            {
                if (domainRoles == null)
                {
                    domainRoles = new System.Collections.Specialized.HybridDictionary();
                }
                return domainRoles;
            }
        }
    }
#endregion

#region TmlDeleteClosure
    // Filter code which gets the transitive deletion closure. This 
    // class will follow all relationships participated in by the
    // starting element, recursively.

    [System.CLSCompliant(true)]
    public class TmlDeleteClosure : TmlDeleteClosureBase, Microsoft.VisualStudio.Modeling.IElementVisitorFilter
    {
    }
#endregion
#region TmlCopyClosure

    // Filter code which gets the copy closure. This 
    // class will follow only the roles that were specified in the constructor

    [System.CLSCompliant(true)]
    public class TmlCopyClosure : TmlCopyClosureBase, Microsoft.VisualStudio.Modeling.IElementVisitorFilter
    {
    }
#endregion
#endregion

#region //AbstractClasses.cs
	#region Data
	/// <summary>
	/// DomainClass Data.
	/// </summary>
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("9850d765-2988-4412-a6f6-55f1e37d7b68")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Data.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Data.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public abstract class Data : State
	{
		#region Constructor, domain properties
		/// <summary>
		/// DomainClass Data domain class id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x9850d765, 0x2988, 0x4412, 0xa6, 0xf6, 0x55, 0xf1, 0xe3, 0x7d, 0x7b, 0x68);

	#region Constructor
		/// <summary>
		/// Initializes a new instance of <see cref="Data"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		protected Data(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
	#endregion
		#endregion

		#region Association accessors
		/// <summary>
		/// Target
		/// UpperBound for Target is Unbounded
		/// LowerBound for Target is 0
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.State> Targets
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Each call returns a new collection, which is a live view over the DataTransition
				// links in which this element plays the Data role. Adding or removing through it
				// creates or deletes links, and an empty collection is within the 0..unbounded
				// bounds.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.State>(this, global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId);
			}
		}
		#endregion
	}
	#endregion

	#region Fetch
	/// <summary>
	/// DomainClass Fetch.
	/// </summary>
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("577ab34e-aff6-4b6c-a73e-527fa334b348")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Fetch.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Fetch.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Validation.ValidationState(global::Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	public class Fetch : Data
	{
		#region Constructor, domain properties
		/// <summary>
		/// DomainClass Fetch domain class id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x577ab34e, 0xaff6, 0x4b6c, 0xa7, 0x3e, 0x52, 0x7f, 0xa3, 0x34, 0xb3, 0x48);

		/// <summary>
		/// URL domain property id.
		/// </summary>
		public static readonly global::System.Guid URLDomainPropertyId = new System.Guid(0x95f4bd68, 0x00a1, 0x49ed, 0xbc, 0x19, 0x88, 0x32, 0xf9, 0x93, 0x3e, 0xb5);

		/// <summary>
		/// NameList domain property id.
		/// </summary>
		public static readonly global::System.Guid NameListDomainPropertyId = new System.Guid(0x9d9cb588, 0x619d, 0x4d17, 0xa7, 0x1c, 0x75, 0x54, 0xe1, 0xd4, 0xc1, 0x8c);

		/// <summary>
		/// FetchAudio domain property id.
		/// </summary>
		public static readonly global::System.Guid FetchAudioDomainPropertyId = new System.Guid(0xf1762595, 0xb39c, 0x4fa8, 0xa4, 0xec, 0x9f, 0x4d, 0x67, 0xd9, 0xdb, 0x2c);

		/// <summary>
		/// Method domain property id.
		/// </summary>
		public static readonly global::System.Guid MethodDomainPropertyId = new System.Guid(0x608e4369, 0x6ee4, 0x443e, 0x9b, 0xf0, 0xd3, 0xcb, 0x7e, 0x40, 0x3a, 0x65);

		/// <summary>
		/// EncodingType domain property id.
		/// </summary>
		public static readonly global::System.Guid EncodingTypeDomainPropertyId = new System.Guid(0xf5fad9af, 0x1e01, 0x4ad9, 0x9b, 0x7f, 0x1b, 0xa3, 0x7e, 0xf9, 0xe0, 0xb9);

		/// <summary>
		/// GobackPassThru domain property id.
		/// </summary>
		public static readonly global::System.Guid GobackPassThruDomainPropertyId = new System.Guid(0xd047fd71, 0x4330, 0x4490, 0x9a, 0x6f, 0xf5, 0x35, 0x96, 0xbb, 0xd8, 0xb7);

	#region String constructor
		/// <summary>
		/// Strings start empty rather than null. The empty-URL check runs only on a change, so a
		/// new Fetch keeps an empty URL until one is set.
		/// </summary>
		private string uRLPropertyStorage = string.Empty;
		private string nameListPropertyStorage = string.Empty;
		private string fetchAudioPropertyStorage = string.Empty;
	#endregion

	#region Enum constructor
		/// <summary>
		/// These initial values must match the DefaultValue attributes on Method and EncodingType.
		/// The property grid compares the current value against DefaultValue to decide whether the
		/// property counts as changed.
		/// </summary>
		private global::Caldetix.Studio.Tml.FetchMethodEnum methodPropertyStorage = global::Caldetix.Studio.Tml.FetchMethodEnum.@get;
		private global::Caldetix.Studio.Tml.FetchEncodingTypeEnum encodingTypePropertyStorage = global::Caldetix.Studio.Tml.FetchEncodingTypeEnum.urlencoded;
	#endregion
		/// <summary>
		/// Initializes a new instance of <see cref="Fetch"/>.
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		public Fetch(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) :
				this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="Fetch"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public Fetch(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

	#region Custom code
	#region Validation
		/// <summary>
		/// This runs when a model is opened or saved and when validation is requested from the
		/// menu. The missing handler is logged as an error, matching the lower bound of 1 on
		/// ErrorHandler. The format arguments are, in order, the class name, the element name and
		/// the role name.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)]
		private void ValidateFetchMultiplicity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// ErrorHandler is null whenever no FetchHasErrorHandler link exists for this Fetch.
			if (this.ErrorHandler == null)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Error,
					string.Format(global::System.Globalization.CultureInfo.CurrentCulture,
						global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),
						"Fetch",
						this.Name,
						"ErrorHandler"),
					"DSL0001",
					this);
			}
		}
	#endregion
	#endregion

	#region URL domain property code

		/// <summary>
		/// Gets or sets the value of the URL domain property.
		/// </summary>
		[global::System.CLSCompliant(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("95f4bd68-00a1-49ed-bc19-8832f9933eb5")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Fetch/URL.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Fetch/URL.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Fetch/URL.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string URL
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.uRLPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The setter goes through the handler so the store sees the change and can run
				// rules and undo it. Writing the field directly would bypass that. Like any store
				// property change, this must run inside a transaction.
				global::Caldetix.Studio.Tml.Fetch.URLPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#region URLPropertyHandler
		/// <summary>
		/// One shared instance serves every Fetch. The private constructor keeps other instances
		/// from being created.
		/// </summary>
		internal sealed class URLPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Fetch, string>
		{
			/// <summary>
			/// Returns the singleton value of this PropertyHandler
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Fetch.URLPropertyHandler Instance = new global::Caldetix.Studio.Tml.Fetch.URLPropertyHandler();

			private URLPropertyHandler() : base()
			{
			}
			/// <summary>
			/// DomainPropertyId for the URL domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.Fetch.URLDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the URL domain property.
			/// </summary>
			/// <param name="element">Fetch instance from which to get the value of the URL domain property.</param>
			/// <returns>Value of the URL domain property.</returns>
			public sealed override string GetValue(Fetch element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.uRLPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the URL domain property.
			/// </summary>
			/// <param name="element">Fetch instance on which to set the value of the URL domain property.</param>
			/// <param name="newValue">Value to which to set the value of the URL
			/// domain property on <paramref name="element"/>.</param>
			public sealed override void SetValue(Fetch element, string newValue)
			{
				// A null element is rejected before any read, so GetValue below always receives an
				// element.
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				// When the new value equals the old one, the method returns without raising
				// events. Reassigning the same value never runs the OnValueChanging check and
				// records no change. Because string != compares contents, setting "" on a new
				// Fetch is a no-op and does not throw.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the field is written, so an exception from
					// OnValueChanging leaves the stored value untouched. ValueChanged runs after
					// the write, so handlers see the new value in place.
					base.ValueChanging(element, oldValue, newValue);
					element.uRLPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}

			#region Custom code

		/// <summary>
		/// Empty URLs from ordinary edits are rejected before the new value is stored. Undo, redo
		/// and rollback are exempt so they can restore an earlier empty value, for example undoing
		/// the first URL assignment back to the initial string.Empty.
		/// </summary>
		protected override void OnValueChanging(Fetch element, string oldValue, string newValue)
		{
			base.OnValueChanging (element, oldValue, newValue);
			if(!element.Store.InUndoRedoOrRollback)
			{
				// Only length is tested, so a URL made of spaces passes.
				if(0 == newValue.Length)
				{
					throw new ArgumentOutOfRangeException("URL must contain a value");
				}
			}
		}
			#endregion

		}
		#endregion

	#endregion

	#region NameList domain property code

		/// <summary>
		/// Gets or sets the value of the NameList domain property.
		/// </summary>
		[global::System.CLSCompliant(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("9d9cb588-619d-4d17-a71c-7554e1d4c18c")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Fetch/NameList.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Fetch/NameList.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Fetch/NameList.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string NameList
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.nameListPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Fetch.NameListPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#region NameListPropertyHandler
		internal sealed class NameListPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Fetch, string>
		{
			/// <summary>
			/// Returns the singleton value of this PropertyHandler
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Fetch.NameListPropertyHandler Instance = new global::Caldetix.Studio.Tml.Fetch.NameListPropertyHandler();

			private NameListPropertyHandler() : base()
			{
			}
			/// <summary>
			/// DomainPropertyId for the NameList domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.Fetch.NameListDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the NameList domain property.
			/// </summary>
			/// <param name="element">Fetch instance from which to get the value of the NameList domain property.</param>
			/// <returns>Value of the NameList domain property.</returns>
			public sealed override string GetValue(Fetch element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.nameListPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the NameList domain property.
			/// </summary>
			/// <param name="element">Fetch instance on which to set the value of the NameList domain property.</param>
			/// <param name="newValue">Value to which to set the value of the NameList
			/// domain property on <paramref name="element"/>.</param>
			public sealed override void SetValue(Fetch element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
					element.nameListPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

	#endregion

	#region FetchAudio domain property code

		/// <summary>
		/// Gets or sets the value of the FetchAudio domain property.
		/// </summary>
		[global::System.CLSCompliant(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("f1762595-b39c-4fa8-a4ec-9f4d67d9db2c")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Fetch/FetchAudio.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Fetch/FetchAudio.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Fetch/FetchAudio.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string FetchAudio
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.fetchAudioPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Fetch.FetchAudioPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#region FetchAudioPropertyHandler
		internal sealed class FetchAudioPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Fetch, string>
		{
			/// <summary>
			/// Returns the singleton value of this PropertyHandler
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Fetch.FetchAudioPropertyHandler Instance = new global::Caldetix.Studio.Tml.Fetch.FetchAudioPropertyHandler();

			private FetchAudioPropertyHandler() : base()
			{
			}
			/// <summary>
			/// DomainPropertyId for the FetchAudio domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.Fetch.FetchAudioDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the FetchAudio domain property.
			/// </summary>
			/// <param name="element">Fetch instance from which to get the value of the FetchAudio domain property.</param>
			/// <returns>Value of the FetchAudio domain property.</returns>
			public sealed override string GetValue(Fetch element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.fetchAudioPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the FetchAudio domain property.
			/// </summary>
			/// <param name="element">Fetch instance on which to set the value of the FetchAudio domain property.</param>
			/// <param name="newValue">Value to which to set the value of the FetchAudio
			/// domain property on <paramref name="element"/>.</param>
			public sealed override void SetValue(Fetch element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
					element.fetchAudioPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

	#endregion

	#region Method domain property code

		/// <summary>
		/// Gets or sets the value of the Method domain property.
		/// </summary>
		[global::System.CLSCompliant(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("608e4369-6ee4-443e-9bf0-d3cb7e403a65")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Fetch/Method.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Fetch/Method.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Fetch/Method.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(global::Caldetix.Studio.Tml.FetchMethodEnum.@get)]
		public global::Caldetix.Studio.Tml.FetchMethodEnum Method
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.methodPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Fetch.MethodPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#region MethodPropertyHandler
		internal sealed class MethodPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Fetch, FetchMethodEnum>
		{
			/// <summary>
			/// Returns the singleton value of this PropertyHandler
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Fetch.MethodPropertyHandler Instance = new global::Caldetix.Studio.Tml.Fetch.MethodPropertyHandler();

			private MethodPropertyHandler() : base()
			{
			}
			/// <summary>
			/// DomainPropertyId for the Method domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.Fetch.MethodDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the Method domain property.
			/// </summary>
			/// <param name="element">Fetch instance from which to get the value of the Method domain property.</param>
			/// <returns>Value of the Method domain property.</returns>
			public sealed override global::Caldetix.Studio.Tml.FetchMethodEnum GetValue(Fetch element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.methodPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the Method domain property.
			/// </summary>
			/// <param name="element">Fetch instance on which to set the value of the Method domain property.</param>
			/// <param name="newValue">Value to which to set the value of the Method
			/// domain property on <paramref name="element"/>.</param>
			public sealed override void SetValue(Fetch element, FetchMethodEnum newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				FetchMethodEnum oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
					element.methodPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

	#endregion

	#region EncodingType domain property code

		/// <summary>
		/// Gets or sets the value of the EncodingType domain property.
		/// </summary>
		[global::System.CLSCompliant(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("f5fad9af-1e01-4ad9-9b7f-1ba37ef9e0b9")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Fetch/EncodingType.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Fetch/EncodingType.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Fetch/EncodingType.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(global::Caldetix.Studio.Tml.FetchEncodingTypeEnum.urlencoded)]
		public global::Caldetix.Studio.Tml.FetchEncodingTypeEnum EncodingType
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.encodingTypePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Fetch.EncodingTypePropertyHandler.Instance.SetValue(this, value);
			}
		}

		#region EncodingTypePropertyHandler
		internal sealed class EncodingTypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Fetch, FetchEncodingTypeEnum>
		{
			/// <summary>
			/// Returns the singleton value of this PropertyHandler
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Fetch.EncodingTypePropertyHandler Instance = new global::Caldetix.Studio.Tml.Fetch.EncodingTypePropertyHandler();

			private EncodingTypePropertyHandler() : base()
			{
			}
			/// <summary>
			/// DomainPropertyId for the EncodingType domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.Fetch.EncodingTypeDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the EncodingType domain property.
			/// </summary>
			/// <param name="element">Fetch instance from which to get the value of the EncodingType domain property.</param>
			/// <returns>Value of the EncodingType domain property.</returns>
			public sealed override global::Caldetix.Studio.Tml.FetchEncodingTypeEnum GetValue(Fetch element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.encodingTypePropertyStorage;
			}

			/// <summary>
			/// Sets the value of the EncodingType domain property.
			/// </summary>
			/// <param name="element">Fetch instance on which to set the value of the EncodingType domain property.</param>
			/// <param name="newValue">Value to which to set the value of the EncodingType
			/// domain property on <paramref name="element"/>.</param>
			public sealed override void SetValue(Fetch element, FetchEncodingTypeEnum newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				FetchEncodingTypeEnum oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
					element.encodingTypePropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

	#endregion

	#region GobackPassThru domain property code

		/// <summary>
		/// Gets or sets the value of the GobackPassThru domain property.
		/// </summary>
		[global::System.CLSCompliant(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("d047fd71-4330-4490-9a6f-f53596bbd8b7")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Fetch/GobackPassThru.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Fetch/GobackPassThru.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Fetch/GobackPassThru.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public bool GobackPassThru
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.gobackPassThruPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Fetch.GobackPassThruPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// A new Fetch starts with GobackPassThru false.
		/// </summary>
		private bool gobackPassThruPropertyStorage;

		#region GobackPassThruPropertyHandler
		internal sealed class GobackPassThruPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Fetch, bool>
		{
			/// <summary>
			/// Returns the singleton value of this PropertyHandler
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Fetch.GobackPassThruPropertyHandler Instance = new global::Caldetix.Studio.Tml.Fetch.GobackPassThruPropertyHandler();

			private GobackPassThruPropertyHandler() : base()
			{
			}
			/// <summary>
			/// DomainPropertyId for the GobackPassThru domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.Fetch.GobackPassThruDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets the value of the GobackPassThru domain property.
			/// </summary>
			/// <param name="element">Fetch instance from which to get the value of the GobackPassThru domain property.</param>
			/// <returns>Value of the GobackPassThru domain property.</returns>
			public sealed override bool GetValue(Fetch element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.gobackPassThruPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the GobackPassThru domain property.
			/// </summary>
			/// <param name="element">Fetch instance on which to set the value of the GobackPassThru domain property.</param>
			/// <param name="newValue">Value to which to set the value of the GobackPassThru
			/// domain property on <paramref name="element"/>.</param>
			public sealed override void SetValue(Fetch element, bool newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
					element.gobackPassThruPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

	#endregion
		#endregion

		#region Association accessors
		/// <summary>
		/// ErrorHandler
		/// LowerBound for ErrorHandler is 1
		/// UpperBound for ErrorHandler is 1
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The as-cast yields null both when no link exists and when the linked element is
				// not an ErrorHandler.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this,Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId) as global::Caldetix.Studio.Tml.ErrorHandler;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This keeps a single FetchHasErrorHandler link for the Fetch role, matching the
				// upper bound of 1.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId, value);
			}
		}
		#endregion

	#region Overrides
		/// <summary>
		/// Tells the framework whether elements can be merged together using the merge directive.
		/// </summary>
		/// <param name="rootElement">Root element of the prototype, may be null if the root element of the prototype is not set.</param>
		/// <param name="elementGroupPrototype">Prototype to be merged.</param>
		/// <returns>True if the merge can go ahead, false otherwise.</returns>
		protected override bool CanMerge(Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
		{
			// The prototype must not be null even though only rootElement is inspected here,
			// because it is passed on to the base class.
			if(elementGroupPrototype == null) throw new System.ArgumentNullException("elementGroupPrototype");
			// A prototype without a root element skips the handler check and is left to the base
			// class.
			if(rootElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassInfo prototypeDomainClass = base.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				// IsDerivedFrom also matches subclasses of ErrorHandler, so any handler type
				// dropped on a Fetch is routed through the one-handler check.
				if (prototypeDomainClass.IsDerivedFrom(ErrorHandler.DomainClassId))
				{
					// A Fetch holds at most one error handler. The first handler may be merged,
					// and a second one is refused while a handler is linked.
					if(this.ErrorHandler != null)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}
			return base.CanMerge(rootElement, elementGroupPrototype);
		}

		/// <summary>
		/// Tells the framework whether to merge related elements.
		/// </summary>
		/// <param name="sourceElement">Element to be merged.</param>
		/// <param name="elementGroup">Element group that contains sourceElement and all other elements that are being merged.</param>
		protected override void MergeRelate(Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			if(sourceElement == null) throw new System.ArgumentNullException("sourceElement");
			// Error handlers are related through the ErrorHandler role; every other kind of
			// element is left to the base class.
			Caldetix.Studio.Tml.ErrorHandler matchedSourceElementAsErrorHandler = sourceElement as Caldetix.Studio.Tml.ErrorHandler;
			if(matchedSourceElementAsErrorHandler != null)
			{
				// Going through the property keeps the FetchHasErrorHandler link at most one per
				// Fetch.
				this.ErrorHandler = matchedSourceElementAsErrorHandler;
				return;
			}
			base.MergeRelate(sourceElement, elementGroup);
		}

		/// <summary>
		/// Tells the framework whether to merge disconnected relationships.
		/// </summary>
		/// <param name="sourceElement">Element to be merged.</param>
		protected override void MergeDisconnect(Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
		{
			if(sourceElement == null) throw new System.ArgumentNullException("sourceElement");
			Caldetix.Studio.Tml.ErrorHandler matchedSourceElementAsErrorHandler = sourceElement as Caldetix.Studio.Tml.ErrorHandler;
			if(matchedSourceElementAsErrorHandler != null)
			{
				// Only the links between this Fetch and this particular handler are visited.
				foreach(Caldetix.Studio.Tml.FetchHasErrorHandler link in Caldetix.Studio.Tml.FetchHasErrorHandler.GetLinks(this, matchedSourceElementAsErrorHandler))
				{
					// Passing both role ids keeps deletion from spreading to either role player.
					// Only the link is removed, and the Fetch and the error handler both stay in
					// the model.
					link.Delete(FetchHasErrorHandler.FetchDomainRoleId, FetchHasErrorHandler.ErrorHandlerDomainRoleId);
				}
				// Returning here stops the base class from trying to disconnect the same element
				// again.
				return;
			}
			base.MergeDisconnect(sourceElement);
		}
		#endregion
	}
	#endregion
#endregion
}
