/*
 * Registers the Tml modeling language with a Visual Studio modeling store. TmlDomainModel gives
 * the store its element, relationship, diagram, shape and rule types, the domain properties with
 * their handlers, and the two roles of each relationship. It builds new elements and links from a
 * Type by looking the type up in a static Type-to-number map and switching on that number. The two
 * maps, the resource manager and the copy and delete filter chains are static and built on first
 * use, so every instance in the process shares them. Two static methods switch the three diagram
 * rules on or off in a given store, and warnings 219 and 162 stay silenced from here to the end of
 * the file.
 */
#pragma warning disable 219, 162

namespace Caldetix.Studio.Tml
{
	#region TmlDomainModel domain model
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.TmlDomainModel.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("2b5402fa-6869-4167-a3be-133094c1bfc4")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.TmlDomainModel.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public partial class TmlDomainModel : global::Microsoft.VisualStudio.Modeling.DomainModel
	{
		#region Constructor, domain model Id
		/// <summary>
		/// TmlDomainModel domain model Id
		/// </summary>
		public static readonly global::System.Guid DomainModelId = new global::System.Guid(0x2b5402fa, 0x6869, 0x4167, 0xa3, 0xbe, 0x13, 0x30, 0x94, 0xc1, 0xbf, 0xc4);
		
		/// <summary>
		/// TmlDomainModel domain model constructor.
		/// Requires an activated Store, which it will transparently enable the domain model on.
		/// </summary>
		/// <param name="store">Store in which to instantiate the domain model.</param>
		public TmlDomainModel(global::Microsoft.VisualStudio.Modeling.Store store)
			: base(store, DomainModelId)
		{
		}
		#endregion
		#region Domain model reflection
		
		/// <summary>
		/// Gets a collection of the types in this domain model.
		/// </summary>
		protected sealed override global::System.Type[] GetGeneratedDomainModelTypes()
		{
			// The store reads this array to learn every type the language brings: model elements,
			// relationship classes, the diagram, connectors and shapes, and the three rule classes
			// at the end. Being listed here does not make a type creatable. Data, State and
			// PresentationBase appear here but have no entry in createElementMap. Relationship
			// classes are built through CreateElementLink instead, and the rule classes through
			// neither factory method. A new element or shape class has to be added both here and
			// to the factory map if it should be known to the store and also creatable by type.
			return new global::System.Type[] {
				typeof(global::Caldetix.Studio.Tml.VoiceApplicationModel),
				typeof(global::Caldetix.Studio.Tml.Exit),
				typeof(global::Caldetix.Studio.Tml.Fetch),
				typeof(global::Caldetix.Studio.Tml.Decision),
				typeof(global::Caldetix.Studio.Tml.UserInput),
				typeof(global::Caldetix.Studio.Tml.Module),
				typeof(global::Caldetix.Studio.Tml.Data),
				typeof(global::Caldetix.Studio.Tml.Transfer),
				typeof(global::Caldetix.Studio.Tml.State),
				typeof(global::Caldetix.Studio.Tml.Start),
				typeof(global::Caldetix.Studio.Tml.ErrorHandler),
				typeof(global::Caldetix.Studio.Tml.Confirmation),
				typeof(global::Caldetix.Studio.Tml.SubDialog),
				typeof(global::Caldetix.Studio.Tml.Presentation),
				typeof(global::Caldetix.Studio.Tml.AudioPresentation),
				typeof(global::Caldetix.Studio.Tml.PresentationBase),
				typeof(global::Caldetix.Studio.Tml.MobilePresentation),
				typeof(global::Caldetix.Studio.Tml.WebPresentation),
				typeof(global::Caldetix.Studio.Tml.Audio),
				typeof(global::Caldetix.Studio.Tml.Grammar),
				typeof(global::Caldetix.Studio.Tml.Record),
				typeof(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates),
				typeof(global::Caldetix.Studio.Tml.Transition),
				typeof(global::Caldetix.Studio.Tml.RecoTransition),
				typeof(global::Caldetix.Studio.Tml.DataTransition),
				typeof(global::Caldetix.Studio.Tml.FetchHasErrorHandler),
				typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandler),
				typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmation),
				typeof(global::Caldetix.Studio.Tml.TransitionBase),
				typeof(global::Caldetix.Studio.Tml.TransferHasErrorHandler),
				typeof(global::Caldetix.Studio.Tml.PresentationHasPresentationBases),
				typeof(global::Caldetix.Studio.Tml.AudioPresentationHasAudio),
				typeof(global::Caldetix.Studio.Tml.AudioPresentationHasGrammars),
				typeof(global::Caldetix.Studio.Tml.RecordHasErrorHandler),
				typeof(global::Caldetix.Studio.Tml.TmlDiagram),
				typeof(global::Caldetix.Studio.Tml.TransitionConnector),
				typeof(global::Caldetix.Studio.Tml.MultiPathTransitionConnector),
				typeof(global::Caldetix.Studio.Tml.DataFetchShape),
				typeof(global::Caldetix.Studio.Tml.ModuleShape),
				typeof(global::Caldetix.Studio.Tml.ExitShape),
				typeof(global::Caldetix.Studio.Tml.TransferShape),
				typeof(global::Caldetix.Studio.Tml.StartShape),
				typeof(global::Caldetix.Studio.Tml.DataDecisionShape),
				typeof(global::Caldetix.Studio.Tml.SubDialogShape),
				typeof(global::Caldetix.Studio.Tml.PresentationShape),
				typeof(global::Caldetix.Studio.Tml.UserInputShape),
				typeof(global::Caldetix.Studio.Tml.RecordShape),
				typeof(global::Caldetix.Studio.Tml.ErrorHandlerShape),
				typeof(global::Caldetix.Studio.Tml.ConfirmationShape),
				typeof(global::Caldetix.Studio.Tml.FixUpDiagram),
				typeof(global::Caldetix.Studio.Tml.DecoratorPropertyChanged),
				typeof(global::Caldetix.Studio.Tml.ConnectorRolePlayerChanged),
			};
		}
		/// <summary>
		/// Gets a list of properties implemented in this domain model.
		/// </summary>
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			// Each entry ties one domain property to its owning class, the name the store knows it
			// by, its Guid Id and the nested handler type that reads and writes the value. For
			// example, the Fetch entries register URL, NameList, FetchAudio, Method, EncodingType
			// and GobackPassThru, each with the Id and handler declared on Fetch. The name is a
			// plain string, so nothing checks it against the Id and handler it sits beside.
			// LabelPosition is the one entry whose Id and handler come from
			// MultiPathTransitionConnectorBase while its owning type is given as
			// MultiPathTransitionConnector.
			return new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] {
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Exit), "Type", global::Caldetix.Studio.Tml.Exit.TypeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Exit.TypePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Fetch), "URL", global::Caldetix.Studio.Tml.Fetch.URLDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Fetch.URLPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Fetch), "NameList", global::Caldetix.Studio.Tml.Fetch.NameListDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Fetch.NameListPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Fetch), "FetchAudio", global::Caldetix.Studio.Tml.Fetch.FetchAudioDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Fetch.FetchAudioPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Fetch), "Method", global::Caldetix.Studio.Tml.Fetch.MethodDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Fetch.MethodPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Fetch), "EncodingType", global::Caldetix.Studio.Tml.Fetch.EncodingTypeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Fetch.EncodingTypePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Fetch), "GobackPassThru", global::Caldetix.Studio.Tml.Fetch.GobackPassThruDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Fetch.GobackPassThruPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Decision), "Type", global::Caldetix.Studio.Tml.Decision.TypeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Decision.TypePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Decision), "Count", global::Caldetix.Studio.Tml.Decision.CountDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Decision.CountPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Decision), "Global", global::Caldetix.Studio.Tml.Decision.GlobalDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Decision.GlobalPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Decision), "ConfidenceThreshold", global::Caldetix.Studio.Tml.Decision.ConfidenceThresholdDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Decision.ConfidenceThresholdPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.UserInput), "Type", global::Caldetix.Studio.Tml.UserInput.TypeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.UserInput.TypePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.UserInput), "GobackStopsHere", global::Caldetix.Studio.Tml.UserInput.GobackStopsHereDomainPropertyId, typeof(global::Caldetix.Studio.Tml.UserInput.GobackStopsHerePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.UserInput), "Properties", global::Caldetix.Studio.Tml.UserInput.PropertiesDomainPropertyId, typeof(global::Caldetix.Studio.Tml.UserInput.PropertiesPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Transfer), "Destination", global::Caldetix.Studio.Tml.Transfer.DestinationDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Transfer.DestinationPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Transfer), "Type", global::Caldetix.Studio.Tml.Transfer.TypeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Transfer.TypePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Transfer), "TransferAudio", global::Caldetix.Studio.Tml.Transfer.TransferAudioDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Transfer.TransferAudioPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Transfer), "DTMFTermination", global::Caldetix.Studio.Tml.Transfer.DTMFTerminationDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Transfer.DTMFTerminationPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Transfer), "VoiceTermination", global::Caldetix.Studio.Tml.Transfer.VoiceTerminationDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Transfer.VoiceTerminationPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.State), "Name", global::Caldetix.Studio.Tml.State.NameDomainPropertyId, typeof(global::Caldetix.Studio.Tml.State.NamePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.State), "Notes", global::Caldetix.Studio.Tml.State.NotesDomainPropertyId, typeof(global::Caldetix.Studio.Tml.State.NotesPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.State), "EncodedName", global::Caldetix.Studio.Tml.State.EncodedNameDomainPropertyId, typeof(global::Caldetix.Studio.Tml.State.EncodedNamePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Confirmation), "Name", global::Caldetix.Studio.Tml.Confirmation.NameDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Confirmation.NamePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Confirmation), "EncodedName", global::Caldetix.Studio.Tml.Confirmation.EncodedNameDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Confirmation.EncodedNamePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.AudioPresentation), "Type", global::Caldetix.Studio.Tml.AudioPresentation.TypeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.AudioPresentation.TypePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.PresentationBase), "Language", global::Caldetix.Studio.Tml.PresentationBase.LanguageDomainPropertyId, typeof(global::Caldetix.Studio.Tml.PresentationBase.LanguagePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.PresentationBase), "Modality", global::Caldetix.Studio.Tml.PresentationBase.ModalityDomainPropertyId, typeof(global::Caldetix.Studio.Tml.PresentationBase.ModalityPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Audio), "Content", global::Caldetix.Studio.Tml.Audio.ContentDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Audio.ContentPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Audio), "XML", global::Caldetix.Studio.Tml.Audio.XMLDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Audio.XMLPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Audio), "Handler", global::Caldetix.Studio.Tml.Audio.HandlerDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Audio.HandlerPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Audio), "Count", global::Caldetix.Studio.Tml.Audio.CountDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Audio.CountPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Audio), "Mark", global::Caldetix.Studio.Tml.Audio.MarkDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Audio.MarkPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Grammar), "Type", global::Caldetix.Studio.Tml.Grammar.TypeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Grammar.TypePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Grammar), "Input", global::Caldetix.Studio.Tml.Grammar.InputDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Grammar.InputPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Grammar), "Mode", global::Caldetix.Studio.Tml.Grammar.ModeDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Grammar.ModePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Record), "Beep", global::Caldetix.Studio.Tml.Record.BeepDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Record.BeepPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Record), "MaxSilence", global::Caldetix.Studio.Tml.Record.MaxSilenceDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Record.MaxSilencePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.Record), "MaxDuration", global::Caldetix.Studio.Tml.Record.MaxDurationDomainPropertyId, typeof(global::Caldetix.Studio.Tml.Record.MaxDurationPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.RecoTransition), "GrammarResult", global::Caldetix.Studio.Tml.RecoTransition.GrammarResultDomainPropertyId, typeof(global::Caldetix.Studio.Tml.RecoTransition.GrammarResultPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.RecoTransition), "DTMF", global::Caldetix.Studio.Tml.RecoTransition.DTMFDomainPropertyId, typeof(global::Caldetix.Studio.Tml.RecoTransition.DTMFPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.RecoTransition), "Name", global::Caldetix.Studio.Tml.RecoTransition.NameDomainPropertyId, typeof(global::Caldetix.Studio.Tml.RecoTransition.NamePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.RecoTransition), "Label", global::Caldetix.Studio.Tml.RecoTransition.LabelDomainPropertyId, typeof(global::Caldetix.Studio.Tml.RecoTransition.LabelPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.DataTransition), "Condition", global::Caldetix.Studio.Tml.DataTransition.ConditionDomainPropertyId, typeof(global::Caldetix.Studio.Tml.DataTransition.ConditionPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.DataTransition), "Default", global::Caldetix.Studio.Tml.DataTransition.DefaultDomainPropertyId, typeof(global::Caldetix.Studio.Tml.DataTransition.DefaultPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.DataTransition), "Name", global::Caldetix.Studio.Tml.DataTransition.NameDomainPropertyId, typeof(global::Caldetix.Studio.Tml.DataTransition.NamePropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.TransitionBase), "CreateCodeStub", global::Caldetix.Studio.Tml.TransitionBase.CreateCodeStubDomainPropertyId, typeof(global::Caldetix.Studio.Tml.TransitionBase.CreateCodeStubPropertyHandler)),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Caldetix.Studio.Tml.MultiPathTransitionConnector), "LabelPosition", global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.LabelPositionDomainPropertyId, typeof(global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.LabelPositionPropertyHandler)),
			};
		}
		/// <summary>
		/// Gets a list of relationships implemented in this domain model.
		/// </summary>
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			// Roles are listed in pairs, two entries for each relationship class, each pairing the
			// relationship type with a role name and that role's Id. Most relationships name their
			// ends after the classes they join, for example Fetch and ErrorHandler for
			// FetchHasErrorHandler. Transition and TransitionBase use SourceState and TargetState,
			// RecoTransition uses UserInput and State, and DataTransition uses Data and State.
			// Every relationship class in the type list above contributes both of its roles here.
			return new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] {
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates), "VoiceApplicationModel", global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates), "State", global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.StateDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.Transition), "SourceState", global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.Transition), "TargetState", global::Caldetix.Studio.Tml.Transition.TargetStateDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.RecoTransition), "UserInput", global::Caldetix.Studio.Tml.RecoTransition.UserInputDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.RecoTransition), "State", global::Caldetix.Studio.Tml.RecoTransition.StateDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.DataTransition), "Data", global::Caldetix.Studio.Tml.DataTransition.DataDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.DataTransition), "State", global::Caldetix.Studio.Tml.DataTransition.StateDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.FetchHasErrorHandler), "Fetch", global::Caldetix.Studio.Tml.FetchHasErrorHandler.FetchDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.FetchHasErrorHandler), "ErrorHandler", global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandler), "UserInput", global::Caldetix.Studio.Tml.UserInputHasErrorHandler.UserInputDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandler), "ErrorHandler", global::Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmation), "UserInput", global::Caldetix.Studio.Tml.UserInputHasConfirmation.UserInputDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmation), "Confirmation", global::Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.TransitionBase), "SourceState", global::Caldetix.Studio.Tml.TransitionBase.SourceStateDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.TransitionBase), "TargetState", global::Caldetix.Studio.Tml.TransitionBase.TargetStateDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.TransferHasErrorHandler), "Transfer", global::Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.TransferHasErrorHandler), "ErrorHandler", global::Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.PresentationHasPresentationBases), "Presentation", global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.PresentationHasPresentationBases), "PresentationBase", global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.AudioPresentationHasAudio), "AudioPresentation", global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioPresentationDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.AudioPresentationHasAudio), "Audio", global::Caldetix.Studio.Tml.AudioPresentationHasAudio.AudioDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.AudioPresentationHasGrammars), "AudioPresentation", global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.AudioPresentationDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.AudioPresentationHasGrammars), "Grammar", global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.GrammarDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.RecordHasErrorHandler), "Record", global::Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId),
				new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Caldetix.Studio.Tml.RecordHasErrorHandler), "ErrorHandler", global::Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId),
			};
		}
		#endregion
		#region Factory methods

		/// <summary>
		/// Creates an element of specified type
		/// </summary>
		/// <param name="partition">Partition where the element should be created.</param>
		/// <param name="elementType">Element type to create - this should derive from ModelElement and be supported in the domain model.</param>
		/// <param name="propertyAssignments">New element property assignments. Can be null.</param>
		public sealed override global::Microsoft.VisualStudio.Modeling.ModelElement CreateElement(global::Microsoft.VisualStudio.Modeling.Partition partition, global::System.Type elementType, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		{
			// A null type is rejected first, with the parameter name. Without this check, the
			// dictionary lookup below would throw for the null key instead. partition and
			// propertyAssignments are not checked here and go unchanged to the chosen constructor.
			if (elementType == null) throw new global::System.ArgumentNullException("elementType");

			// The map is static and is filled only on the first call, whichever instance or store
			// makes it. All later calls reuse the same map as it stands.
			if (createElementMap == null)
			{
				// The capacity of 36 is only an initial size hint. The map receives 33 entries,
				// numbered 0 to 32, and would simply grow if more were added.
				createElementMap = new global::System.Collections.Generic.Dictionary<System.Type, int>(36);
				// The number given to each type here is the case label the switch below uses to
				// pick a constructor, so a type's number and its case must match. For example,
				// Grammar gets 16 here, and case 16 builds a Grammar. The lookup uses the Type
				// exactly as passed, so a base class or an unlisted type such as State or Data is
				// not matched to anything and ends in the ArgumentException below.
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.VoiceApplicationModel), 0);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Exit), 1);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Fetch), 2);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Decision), 3);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.UserInput), 4);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Module), 5);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Transfer), 6);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Start), 7);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.ErrorHandler), 8);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Confirmation), 9);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.SubDialog), 10);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Presentation), 11);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.AudioPresentation), 12);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.MobilePresentation), 13);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.WebPresentation), 14);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Audio), 15);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Grammar), 16);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.Record), 17);
				// From here on, the numbers cover the diagram, the two connector classes and the
				// shape classes. These are built through the same lookup and switch as the model
				// elements above.
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.TmlDiagram), 18);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.TransitionConnector), 19);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.MultiPathTransitionConnector), 20);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.DataFetchShape), 21);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.ModuleShape), 22);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.ExitShape), 23);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.TransferShape), 24);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.StartShape), 25);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.DataDecisionShape), 26);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.SubDialogShape), 27);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.PresentationShape), 28);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.UserInputShape), 29);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.RecordShape), 30);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.ErrorHandlerShape), 31);
				createElementMap.Add(typeof(global::Caldetix.Studio.Tml.ConfirmationShape), 32);
			}
			int index;
			// TryGetValue tests membership and fetches the number in a single lookup. A miss means
			// the type cannot be created through this method, whatever else the store knows about
			// that type.
			if (!createElementMap.TryGetValue(elementType, out index))
			{
				// The message comes from the UnrecognizedElementType resource and is formatted for
				// the current culture with the type's short Name as its argument. For example,
				// passing typeof(PresentationBase) raises an ArgumentException built from that
				// name, with elementType as the parameter name.
				string error = string.Format(System.Globalization.CultureInfo.CurrentCulture, SingletonResourceManager.GetString("UnrecognizedElementType"), elementType.Name);
				throw new global::System.ArgumentException(error, "elementType");
			}
			// Each case calls the two-argument constructor of one class with the partition and the
			// property assignments, then returns the new object as a ModelElement.
			switch (index)
			{
				case 0:
					return new global::Caldetix.Studio.Tml.VoiceApplicationModel(partition, propertyAssignments);
				case 1:
					return new global::Caldetix.Studio.Tml.Exit(partition, propertyAssignments);
				case 2:
					return new global::Caldetix.Studio.Tml.Fetch(partition, propertyAssignments);
				case 3:
					return new global::Caldetix.Studio.Tml.Decision(partition, propertyAssignments);
				case 4:
					return new global::Caldetix.Studio.Tml.UserInput(partition, propertyAssignments);
				case 5:
					return new global::Caldetix.Studio.Tml.Module(partition, propertyAssignments);
				case 6:
					return new global::Caldetix.Studio.Tml.Transfer(partition, propertyAssignments);
				case 7:
					return new global::Caldetix.Studio.Tml.Start(partition, propertyAssignments);
				case 8:
					return new global::Caldetix.Studio.Tml.ErrorHandler(partition, propertyAssignments);
				case 9:
					return new global::Caldetix.Studio.Tml.Confirmation(partition, propertyAssignments);
				case 10:
					return new global::Caldetix.Studio.Tml.SubDialog(partition, propertyAssignments);
				case 11:
					return new global::Caldetix.Studio.Tml.Presentation(partition, propertyAssignments);
				case 12:
					return new global::Caldetix.Studio.Tml.AudioPresentation(partition, propertyAssignments);
				case 13:
					return new global::Caldetix.Studio.Tml.MobilePresentation(partition, propertyAssignments);
				case 14:
					return new global::Caldetix.Studio.Tml.WebPresentation(partition, propertyAssignments);
				case 15:
					return new global::Caldetix.Studio.Tml.Audio(partition, propertyAssignments);
				case 16:
					return new global::Caldetix.Studio.Tml.Grammar(partition, propertyAssignments);
				case 17:
					return new global::Caldetix.Studio.Tml.Record(partition, propertyAssignments);
				case 18:
					return new global::Caldetix.Studio.Tml.TmlDiagram(partition, propertyAssignments);
				case 19:
					return new global::Caldetix.Studio.Tml.TransitionConnector(partition, propertyAssignments);
				case 20:
					return new global::Caldetix.Studio.Tml.MultiPathTransitionConnector(partition, propertyAssignments);
				case 21:
					return new global::Caldetix.Studio.Tml.DataFetchShape(partition, propertyAssignments);
				case 22:
					return new global::Caldetix.Studio.Tml.ModuleShape(partition, propertyAssignments);
				case 23:
					return new global::Caldetix.Studio.Tml.ExitShape(partition, propertyAssignments);
				case 24:
					return new global::Caldetix.Studio.Tml.TransferShape(partition, propertyAssignments);
				case 25:
					return new global::Caldetix.Studio.Tml.StartShape(partition, propertyAssignments);
				case 26:
					return new global::Caldetix.Studio.Tml.DataDecisionShape(partition, propertyAssignments);
				case 27:
					return new global::Caldetix.Studio.Tml.SubDialogShape(partition, propertyAssignments);
				case 28:
					return new global::Caldetix.Studio.Tml.PresentationShape(partition, propertyAssignments);
				case 29:
					return new global::Caldetix.Studio.Tml.UserInputShape(partition, propertyAssignments);
				case 30:
					return new global::Caldetix.Studio.Tml.RecordShape(partition, propertyAssignments);
				case 31:
					return new global::Caldetix.Studio.Tml.ErrorHandlerShape(partition, propertyAssignments);
				case 32:
					return new global::Caldetix.Studio.Tml.ConfirmationShape(partition, propertyAssignments);
				default:
					return null;
			}
		}
		/// <summary>
		/// Creates an element link of specified type.
		/// </summary>
		/// <param name="partition">Partition where the element link should be created.</param>
		/// <param name="elementLinkType">Element type to create - this should derive from ElementLink and be supported in the domain model.</param>
		/// <param name="roleAssignments">Role players for the new element link.
		/// <para>Each must derive from DomainRole and be supported in the domain model.</para>
		/// <para>A role player can reference an existing ModelElement instance; alternatively, use ElementFactory.CreateNewElement to normalize in the correct Partition.</para></param>
		/// <param name="propertyAssignments">New element property assignments. Can be null.</param>
		public sealed override global::Microsoft.VisualStudio.Modeling.ElementLink CreateElementLink(global::Microsoft.VisualStudio.Modeling.Partition partition, global::System.Type elementLinkType, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		{
			// The link type and the role assignments are both checked before any lookup, and each
			// throws ArgumentNullException with its own parameter name. propertyAssignments may be
			// null and is passed along unchanged, as in CreateElement.
			if (elementLinkType == null) throw new global::System.ArgumentNullException("elementLinkType");
			if (roleAssignments == null) throw new global::System.ArgumentNullException("roleAssignments");
			// Like createElementMap, this static map is filled on the first call and shared by
			// every later call.
			if (createElementLinkMap == null)
			{
				// The capacity of 13 is a size hint; twelve link types are added, numbered 0 to
				// 11. TransitionBase is registered as a relationship with its own two roles, but
				// it is not in this map, so asking for it ends in the ArgumentException below.
				createElementLinkMap = new global::System.Collections.Generic.Dictionary<System.Type, int>(13);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates), 0);
				// Transition, RecoTransition and DataTransition each have their own number, so
				// asking for one never builds another. The number chosen here is matched by the
				// case with the same value in the switch below.
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.Transition), 1);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.RecoTransition), 2);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.DataTransition), 3);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.FetchHasErrorHandler), 4);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandler), 5);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmation), 6);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.TransferHasErrorHandler), 7);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.PresentationHasPresentationBases), 8);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.AudioPresentationHasAudio), 9);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.AudioPresentationHasGrammars), 10);
				createElementLinkMap.Add(typeof(global::Caldetix.Studio.Tml.RecordHasErrorHandler), 11);
			}
			int index;
			// A link type not in the map is reported with the UnrecognizedElementLinkType resource
			// text. The text is formatted for the current culture with the type's short Name and
			// thrown as an ArgumentException naming elementLinkType.
			if (!createElementLinkMap.TryGetValue(elementLinkType, out index))
			{
				string error = string.Format(System.Globalization.CultureInfo.CurrentCulture, SingletonResourceManager.GetString("UnrecognizedElementLinkType"), elementLinkType.Name);
				throw new global::System.ArgumentException(error, "elementLinkType");
			}
			// Each case passes partition, roleAssignments and propertyAssignments to the
			// three-argument constructor of the chosen link class. For example, index 4 builds a
			// FetchHasErrorHandler from the role players it is given.
			switch (index)
			{
				case 0:
					return new global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates(partition, roleAssignments, propertyAssignments);
				case 1:
					return new global::Caldetix.Studio.Tml.Transition(partition, roleAssignments, propertyAssignments);
				case 2:
					return new global::Caldetix.Studio.Tml.RecoTransition(partition, roleAssignments, propertyAssignments);
				case 3:
					return new global::Caldetix.Studio.Tml.DataTransition(partition, roleAssignments, propertyAssignments);
				case 4:
					return new global::Caldetix.Studio.Tml.FetchHasErrorHandler(partition, roleAssignments, propertyAssignments);
				case 5:
					return new global::Caldetix.Studio.Tml.UserInputHasErrorHandler(partition, roleAssignments, propertyAssignments);
				case 6:
					return new global::Caldetix.Studio.Tml.UserInputHasConfirmation(partition, roleAssignments, propertyAssignments);
				case 7:
					return new global::Caldetix.Studio.Tml.TransferHasErrorHandler(partition, roleAssignments, propertyAssignments);
				case 8:
					return new global::Caldetix.Studio.Tml.PresentationHasPresentationBases(partition, roleAssignments, propertyAssignments);
				case 9:
					return new global::Caldetix.Studio.Tml.AudioPresentationHasAudio(partition, roleAssignments, propertyAssignments);
				case 10:
					return new global::Caldetix.Studio.Tml.AudioPresentationHasGrammars(partition, roleAssignments, propertyAssignments);
				case 11:
					return new global::Caldetix.Studio.Tml.RecordHasErrorHandler(partition, roleAssignments, propertyAssignments);
				default:
					return null;
			}
		}

		/// <summary>
		/// Maps each creatable element type to its case number in CreateElement; it stays null
		/// until that method's first call.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementMap;
		/// <summary>
		/// Maps each creatable link type to its case number in CreateElementLink; it stays null
		/// until that method's first call.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementLinkMap;

		#endregion
		#region Resource manager access
		/// <summary>
		/// The base name of the resource file associated with this domain model.
		/// </summary>
		public const string ResourceBaseName = "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx";
		/// <summary>
		/// Gets the ResourceManager for the domain model. This property is associated with the ResourceBaseName property.
		/// </summary>
		public override global::System.Resources.ResourceManager ResourceManager
		{
			// DebuggerStepThrough makes the debugger step over this getter rather than into it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The instance property returns the static singleton, so every TmlDomainModel, in
				// every store, shares one ResourceManager.
				return SingletonResourceManager;
			}
		}
		/// <summary>
		/// Gets the singleton ResourceManager for the domain model. This property is associated with the ResourceBaseName property.
		/// </summary>
		public static global::System.Resources.ResourceManager SingletonResourceManager
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The manager is created on first access and kept in the static field below.
				// CreateElement and CreateElementLink reach it through this property when they
				// build their error messages.
				if (resourceManager == null)
				{
					// Resources are looked up under ResourceBaseName in the assembly that defines
					// TmlDomainModel. That assembly must therefore carry the resource file for
					// lookups such as UnrecognizedElementType to find their text.
					resourceManager = new global::System.Resources.ResourceManager(ResourceBaseName, typeof(TmlDomainModel).Assembly);
				}
				return resourceManager;
			}
		}

		/// <summary>
		/// Backing field of SingletonResourceManager; it stays null until the property is first
		/// read.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceManager;
		#endregion
		#region Copy/Remove closures
		
		
		/// <summary>
		/// Returns the ElementVisitorFilter for the requested type of closure. 
		/// This filter will be used as part of the algorithm to calculate the copy/remove closures. 
		/// The filter can accept or reject the traversal of any relationship instance in the model.
		/// </summary>
		/// <param name="type">The ClosureType.</param>
		/// <param name="rootElements">The collection of ModelElements for which to calculate the closure.</param>
		/// <returns>The composite ElementVisitorFilter.</returns>
		public override global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter GetClosureFilter(global::Microsoft.VisualStudio.Modeling.ClosureType type, global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.ModelElement> rootElements)
		{
			// Copy and delete closures get this model's own cached filter chains, whatever
			// rootElements holds, so one filter object serves every set of roots. The root
			// elements are used only when the request falls through to the base class.
			switch (type)
			{
				case global::Microsoft.VisualStudio.Modeling.ClosureType.CopyClosure:
					return CopyClosure;
				case global::Microsoft.VisualStudio.Modeling.ClosureType.DeleteClosure:
					return DeleteClosure;
			}
			// Any ClosureType other than copy and delete gets the base DomainModel's filter, with
			// the same arguments passed on.
			return base.GetClosureFilter( type, rootElements );
		}

		/// <summary>
		/// Cached chain returned by CopyClosure; it stays null until that property is first read.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter copyClosure;
		/// <summary>
		/// Cached chain returned by DeleteClosure, stored under the name removeClosure; it stays
		/// null until that property is first read.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter removeClosure;

		/// <summary>
		/// Returns one chain shared by all copy requests. The chain is built on the first read, and
		/// the same instance is handed out afterwards.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter CopyClosure
		{
			get
			{
				if (copyClosure == null)
				{
					// ChainingElementVisitorFilter combines the filters added to it into a single
					// IElementVisitorFilter, and that single object is what GetClosureFilter
					// returns to the store.
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter newCopyClosure = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					// TmlCopyClosure is added before the library's CoreDesignSurfaceCopyClosure.
					// The chain with both filters is the whole copy filter this model supplies, so
					// dropping either one changes what a copy takes along.
					newCopyClosure.AddFilter( new TmlCopyClosure() );
					newCopyClosure.AddFilter( new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceCopyClosure() );
					copyClosure = newCopyClosure;
				}
				return copyClosure;
			}
		}

		/// <summary>
		/// Mirror of CopyClosure for deletion: one shared chain, built on the first read and kept
		/// in removeClosure.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter DeleteClosure
		{
			get
			{
				if (removeClosure == null)
				{
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter newRemoveClosure = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					// TmlDeleteClosure goes in first and the library's
					// CoreDesignSurfaceDeleteClosure second, matching the layout of the copy
					// chain.
					newRemoveClosure.AddFilter( new TmlDeleteClosure() );
					newRemoveClosure.AddFilter( new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDeleteClosure() );
					removeClosure = newRemoveClosure;
				}
				return removeClosure;
			}
		}
		#endregion
		#region Diagram Fixup
		/// <summary>
		/// Enables diagram fixup rules for the domain model
		/// </summary>
		/// <param name="store">Store where the domain model is installed.</param>
		public static void EnableDiagramRules(global::Microsoft.VisualStudio.Modeling.Store store)
		{
			// A null store is rejected before its RuleManager is touched.
			if (store == null) throw new global::System.ArgumentNullException("store");
			// The rules are switched through this store's own RuleManager, so only the store
			// passed in is affected.
			global::Microsoft.VisualStudio.Modeling.RuleManager ruleManager = store.RuleManager;
			// The same three rule types, FixUpDiagram, DecoratorPropertyChanged and
			// ConnectorRolePlayerChanged, are enabled here and disabled in DisableDiagramRules.
			// All three also appear in GetGeneratedDomainModelTypes, so a further diagram rule
			// would be listed in all three places.
			ruleManager.EnableRule(typeof(global::Caldetix.Studio.Tml.FixUpDiagram));
			ruleManager.EnableRule(typeof(global::Caldetix.Studio.Tml.DecoratorPropertyChanged));
			ruleManager.EnableRule(typeof(global::Caldetix.Studio.Tml.ConnectorRolePlayerChanged));
		}
		/// <summary>
		/// Disables diagram fixup rules for the domain model
		/// </summary>
		/// <param name="store">Store where the domain model is installed.</param>
		public static void DisableDiagramRules(global::Microsoft.VisualStudio.Modeling.Store store)
		{
			// As in EnableDiagramRules, a null store throws ArgumentNullException before anything
			// else happens.
			if (store == null) throw new global::System.ArgumentNullException("store");
			global::Microsoft.VisualStudio.Modeling.RuleManager ruleManager = store.RuleManager;
			// Disables exactly the three rules that EnableDiagramRules enables, in the same order,
			// so after this call all three are off in the given store.
			ruleManager.DisableRule(typeof(global::Caldetix.Studio.Tml.FixUpDiagram));
			ruleManager.DisableRule(typeof(global::Caldetix.Studio.Tml.DecoratorPropertyChanged));
			ruleManager.DisableRule(typeof(global::Caldetix.Studio.Tml.ConnectorRolePlayerChanged));
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 219, 162
