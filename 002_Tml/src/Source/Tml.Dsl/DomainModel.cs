/*
 * Acts as the root element of the voice application model, which owns State elements through the
 * VoiceApplicationModelHasStates relationship. Its merge overrides decide what may be pasted or
 * dropped onto it: plain states and a single Start are linked into States, while ErrorHandlers are
 * refused and left to the states that contain them. Two validation methods run when a model is
 * opened, loaded or validated from the menu. One feeds every element in the store to its domain
 * model's moniker resolver to report ambiguous monikers. The other walks each State and checks
 * names, transition counts by state kind, languages, DTMF keys, error handlers and default
 * transitions, using shared min/max helpers where -1 means no bound.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// VoiceApplicationModel domain model.
	/// </summary>
	[DisplayNameResource("Caldetix.Studio.Tml.VoiceApplicationModel.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.VoiceApplicationModel.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("e7ae2cc2-1fe0-4904-8c0c-24c86f6d6cd2")]
	[ValidationState(ValidationState.Enabled)]
	public class VoiceApplicationModel : ModelElement
	{
		#region Constructor
		/// <summary>
		/// VoiceApplicationModel domain model Constructor
		/// </summary>
		public VoiceApplicationModel(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		
		/// <summary>
		/// VoiceApplicationModel domain model Constructor
		/// </summary>
		public VoiceApplicationModel(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion 		

		#region Domain relationship containers
		
		/// <summary>
		/// Collection of elements related to this element through VoiceApplicationModelHasStates
		/// </summary>
		public virtual LinkedElementCollection<Caldetix.Studio.Tml.State> States
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Each call builds a new collection view over the links in which this element
				// plays the VoiceApplicationModel role, so adding to or removing from it creates
				// or deletes VoiceApplicationModelHasStates links.
				return new LinkedElementCollection<Caldetix.Studio.Tml.State>(this, VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId);
			}
		}
		#endregion
		
		#region DomainModel
		/// <summary>
		/// DomainModel VoiceApplicationModelDomainModel
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xe7ae2cc2, 0x1fe0, 0x4904, 0x8c, 0x0c, 0x24, 0xc8, 0x6f, 0x6d, 0x6c, 0xd2);
		#endregion
		
		#region Once only merging methods
		#region CanMerge override

		/// <summary>
		/// Determines whether the specified ProtoElementBase can be merged into this Element.
		/// <param name="rootElement">The ProtoElement to merge.</param>
		/// <param name="elementGroupPrototype">The element group to merge this element into.</param>
		/// </summary>
		protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			// A null prototype group is rejected before any type test, even when rootElement is
			// null.
			if (elementGroupPrototype == null)
			{
				throw new ArgumentNullException("elementGroupPrototype");
			}

			if (rootElement != null)
			{
				// The class is resolved through the partition's domain data directory, so the
				// IsDerivedFrom tests below follow the registered inheritance, subclasses
				// included.
				DomainClassInfo domainClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);

				// The order of these tests matters: ErrorHandler and Start are both States, so
				// without the earlier checks the State test below would accept them
				// unconditionally.
				if (domainClass.IsDerivedFrom(ErrorHandler.DomainClassId))
				{
					return CanMergeErrorHandler(rootElement, elementGroupPrototype);
				}

				if (domainClass.IsDerivedFrom(Start.DomainClassId))
				{
					return CanMergeStart(rootElement, elementGroupPrototype);
				}

				if (domainClass.IsDerivedFrom(State.DomainClassId))
				{
					return true;
				}
			}				
		
			// Only elements that are not States reach the default merge rules.
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
		
		/// <summary>
		/// Returns true only when States holds no Start yet. For example, a model that already
		/// contains a Start gets an index of 0 or more, so a second Start is refused.
		/// </summary>
		private bool CanMergeStart(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			// This will be the outermost Start, as ProtoElements are merged innermost outward. 
			// We can only merge if this is the first Start being merged.
			int startIndex = States.FindIndex(new Predicate<State>(CheckForStart));
			// FindIndex returns -1 when no element satisfies CheckForStart.
			return (-1 == startIndex);
		}
		
		/// <summary>
		/// Predicate for FindIndex; it matches Start and any subclass of it.
		/// </summary>
		private static bool CheckForStart(State state)
		{
			return state is Start;
		}
		
		/// <summary>
		/// We don't allow ErrorHandlers to be Moniker merged; they should only be Element merged. So
		/// allowing them to be Moniker merged will imply to the user that these objects exist in other applications
		/// too.
		/// </summary>
		private bool CanMergeErrorHandler(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			// The answer is false whatever the arguments, so no ErrorHandler root can be merged
			// directly into the model.
			return false;
		}
		#endregion
		
		#region Merge overrides
        /// <summary>
        /// Create a clean-up after the upgrader to make all the monikers resolvable.
        /// This will fix an issue from the old days where the service moniker was by default present but never used.
        /// </summary>
        [ValidationMethod(ValidationCategories.Open | ValidationCategories.Load)]
        private void ValidateMonikerAmbiguity(ValidationContext context)
        {
            // Resolvers are keyed by the id of the domain model whose elements they resolve.
            IDictionary<Guid, IMonikerResolver> monikerResolvers = TmlSerializationHelper.Instance.GetMonikerResolvers(Store);

            // This covers every element in the store, not just the states linked to this model.
            foreach (ModelElement element in Store.ElementDirectory.AllElements)
            {
                Guid domainModelId = element.GetDomainClass().DomainModel.Id;
                IMonikerResolver resolver = null;

                // Elements whose domain model has no resolver, or a null one, are skipped.
                if (monikerResolvers.TryGetValue(domainModelId, out resolver) && resolver != null)
                {
                    SimpleMonikerResolver simpleMonikerResolver = resolver as SimpleMonikerResolver;

                    if (simpleMonikerResolver != null)
                    {
                        try
                        {
                            // Registering the element lets the resolver detect a clash. If another
                            // element already holds the same moniker, it throws
                            // AmbiguousMonikerException. The error is logged against this model
                            // and the clashing element, and the loop continues with the next
                            // element.
                            simpleMonikerResolver.ProcessAddedElement(element);
                        }
                        catch (AmbiguousMonikerException e)
                        {
                            context.LogError(
                                string.Format(
                                    CultureInfo.CurrentCulture, 
                                    global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("AmbiguousMoniker"),
                                    e.Moniker,
                                    SerializationUtilities.GetElementName(element),
                                    SerializationUtilities.GetElementName(e.Element)),
                                "AmbiguousMoniker",
                                this,
                                e.Element);
                        }
                    }
                }
            }

            // Once every element has been fed in, each SimpleMonikerResolver is disposed and the
            // dictionary emptied, so the resolvers serve only this single pass.
            foreach (IMonikerResolver resolver in monikerResolvers.Values)
            {
                SimpleMonikerResolver simpleMonikerResolver = resolver as SimpleMonikerResolver;

                if (simpleMonikerResolver != null)
                {
                    simpleMonikerResolver.Dispose();
                }
            }

            monikerResolvers.Clear();
        }
        #endregion

        #region MergeRelate
		/// <summary>
		/// Merges the sourceElement relationships into this instance.
		/// </summary>
		/// <param name="sourceElement">Element being merged in.</param>
		/// <param name="elementGroup">Used to retrieve relationship information or to record new merge directives.</param>
		protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			// A null source throws instead of falling through to the type tests.
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}

			// ErrorHandler is tested first because it is also a State; otherwise the State branch
			// would link it directly to the model.
			ErrorHandler errorHandler = sourceElement as ErrorHandler;

			if (errorHandler != null)
			{
				// Don't do anything:
				// ErrorHandlers are contained by states.
			}
			else
			{	
				// Start and other States both end up in States. Start is tested separately, in the
				// same order CanMerge uses.
				Start startState = sourceElement as Start;
		
				if (startState != null)
				{
					States.Add(startState);
				}
				else
				{
					State stateMerged = sourceElement as State;

					if (stateMerged != null)
					{
						States.Add(stateMerged);
					}
					else
						base.MergeRelate(sourceElement, elementGroup);
				}
			}
		}
		#endregion
		
		#region MergeDisconnect 
		/// <summary>
		/// Disconnect the specified object as this element is unmerged.
		/// </summary>
		/// <param name="sourceElement">an object merged into the sourceElement</param>
		protected override void MergeDisconnect(ModelElement sourceElement)
		{
			// Mirrors MergeRelate: ErrorHandlers are ignored, and Start and other States have
			// their links to this model removed.
			if (null == sourceElement)
			{
				throw new ArgumentNullException("sourceElement");
			}
			
			ErrorHandler errorHandler = sourceElement as ErrorHandler;

			if (errorHandler != null)
			{
				// Don't do anything:
				// ErrorHandlers are contained by states.
			}
			else
			{	
				Start startState = sourceElement as Start;
			
				if (null != startState)
				{
					foreach(VoiceApplicationModelHasStates voiceApp in VoiceApplicationModelHasStates.GetLinks(this, startState))
					{
						// Only the link is removed. Both role ids are passed so the deletion does
						// not propagate through either role to the model or the state.
						voiceApp.Delete( new Guid[]{VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId, VoiceApplicationModelHasStates.StateDomainRoleId});	
					}
				}
				else
				{
					State state = sourceElement as State;
				
					if (null != state)
					{
						// GetLinks returns every link between this model and the state, so
						// duplicate links are removed as well.
						foreach(VoiceApplicationModelHasStates voiceApp in VoiceApplicationModelHasStates.GetLinks(this, state))
						{
							voiceApp.Delete( new Guid[]{VoiceApplicationModelHasStates.VoiceApplicationModelDomainRoleId, VoiceApplicationModelHasStates.StateDomainRoleId});
						}
					}
					else
						base.MergeDisconnect(sourceElement);
				}
			}
		}
		#endregion
		#endregion

        #region Validation @ Load time

        /// <summary>
        /// State verification array.
        /// Check for non-null State Name.
        /// </summary>
        [ValidationMethod(ValidationCategories.Open | ValidationCategories.Menu)]
        private void ValidateStates(ValidationContext context)
        {
            // Maps each encoded name to the most recent state seen with it; used to detect
            // duplicates.
            Dictionary<string, State> stateNames = new Dictionary<string, State>();
            // Declared but not filled by this method.
            List<State> orphanStates = new List<State>();
            // Shared across all Presentation states. The first Presentation fills it, and later
            // ones are compared with it.
            HashSet<string> applicationLanguages = new HashSet<string>();

            string errorMessage;
            State stateNamesEntry = null;
            // Set by any Presentation. UserInput and Record states are checked inside that branch,
            // so they count as well.
            bool presentationCounted = false;

            foreach (State state in States)
            {
                // Checking for name == null or null string
                if (state.EncodedName.Length == 0)
                {
                    // A state with no name is identified by its Id, since its name would give
                    // nothing to show.
                    errorMessage = string.Format(CultureInfo.CurrentCulture,
                           "State '{0}' has no name.", state.Id);
                    context.LogError(errorMessage, "Empty Name", state);
                }
                else
                {
                    // Checking for duplicate names
                    if (stateNames.TryGetValue(state.EncodedName, out stateNamesEntry))
                    {
						// module can order to have the same name
						Module m1 = state as Module;
						// A repeated name is allowed only when both states are Modules. For
						// example, two Modules named X pass, while a Module and a Decision named X
						// log a Duplicate Name error.
						Module m2 = stateNamesEntry as Module;
						if (m1 == null || m2 == null)
						{
							errorMessage = string.Format(CultureInfo.CurrentCulture,
								"State name: '{0}' is used more than once.", state.EncodedName);
							context.LogError(errorMessage, "Duplicate Name", state, stateNamesEntry);
						}
                    }
                    // The entry is overwritten, so a later duplicate is compared with the latest
                    // state of that name.
                    stateNames[state.EncodedName] = state;
                }

                // Checking for orphan states
                if (state is Start)
                {
                    // A Start must have no inbound transitions and exactly one outbound
                    // transition.
                    ValidateInboundTransitions(context, state, 0, 0);
                    ValidateOutboundTransitions(context, state, 1, 1);
                }
                else if (state is Exit)
                {
                    // An Exit needs at least one inbound transition and may have no outbound ones.
                    ValidateInboundTransitions(context, state, 1, -1);
                    ValidateOutboundTransitions(context, state, 0, 0);
                }
                else if (state is Presentation)
                {
                    presentationCounted = true;
                    Presentation presentation = state as Presentation;
                    // For the first Presentation this records its language/modality set. For later
                    // ones it checks them against that set.
                    ValidatePresentationLanguages(context, applicationLanguages, presentation);

                    // If the Presentation has no Audio, then it clearly can't have a grammar. OR, if it has any Audio,
                    // it must have a grammar.
                    foreach (PresentationBase presentationBase in presentation.PresentationBases)
                    {
                        // Only AudioPresentation entries are checked. A missing audio prompt, or a
                        // missing grammar on a UserInput, is a warning rather than an error.
                        if (presentationBase is AudioPresentation)
                        {
                            AudioPresentation audioPresentation = presentationBase as AudioPresentation;

                            if (0 == audioPresentation.Audio.Count)
                            {
                                errorMessage = string.Format(CultureInfo.CurrentCulture,
                                        "'{0}' {1} is missing audio.",
                                        state.Name,
                                        presentationBase.Language);
                                context.LogWarning(errorMessage, "No Prompt", state);
                            }

                            if (state is UserInput)
                            {
                                if (0 == audioPresentation.Grammars.Count)
                                {
                                    errorMessage = string.Format(CultureInfo.CurrentCulture,
                                        "'{0}' {1} is missing a grammar.",
                                        state.Name,
                                        presentationBase.Language);
                                    context.LogWarning(errorMessage, "No Grammar", state);
                                }
                            }
                        }
                    }

                    if (state is UserInput)
                    {
                        UserInput userInputState = state as UserInput;
                        // A UserInput needs at least one transition in and at least one out,
                        // unique DTMF keys across its transitions, and a valid error handler if it
                        // has one.
                        ValidateInboundTransitions(context, state, 1, -1);
                        ValidateOutboundTransitions(context, state, 1, -1);
                        ValidateDTMF(context, userInputState);
                        ValidateErrorHandler(context, state, userInputState.ErrorHandler);

						// If the confirmation modules has no exits, it is useless
						if (!ModuleHelper.CheckModuleExits(userInputState))
						{
							// Raised when ModuleHelper reports that the confirmation module lacks
							// the required exits.
							errorMessage = string.Format(CultureInfo.CurrentCulture,
								"'{0}' confirmation module must have a return and reprompt exit state.",
								state.Name);
							context.LogError(errorMessage, "Confirmation Return/Reprompt", state);
						}
                    }
                    else if (state is Record)
                    {
                        Record recordState = state as Record;
                        // A Record, like a plain Presentation below, continues along exactly one
                        // outbound transition.
                        ValidateInboundTransitions(context, state, 1, -1);
                        ValidateOutboundTransitions(context, state, 1, 1);
                        ValidateErrorHandler(context, state, recordState.ErrorHandler);
                    }
                    else
                    {
                        ValidateInboundTransitions(context, state, 1, -1);
                        ValidateOutboundTransitions(context, state, 1, 1);
                    }
                }
                else if (state is Decision)
                {
                    // Checks Decision states, which need at least one inbound transition.
                    ValidateInboundTransitions(context, state, 1, -1);

                    Decision decisionState = state as Decision;

                    bool valid = false;
                    // Custom decisions may branch to two or more targets. Every other decision
                    // type must have exactly two.
                    bool isCustom = decisionState.Type.Equals(DecisionTypeEnum.Custom);

                    if (isCustom)
                    {
                        valid = ValidateOutboundTransitions(context, state, 2, -1);
                    }
                    else
                    {
                        valid = ValidateOutboundTransitions(context, state, 2, 2);
                    }

                    // The default/condition check runs only when the outbound count passed, so a
                    // malformed decision does not also collect errors about its transitions.
                    if (valid)
                    {
                        // Conditions are required only on custom decisions. Other decision types
                        // are checked for the single default only.
                        ValidateDefaultDataDecision(context, decisionState, isCustom);
                    }
                }
                else if (state is Fetch)
                {
                    ValidateInboundTransitions(context, state, 1, -1);
                    ValidateOutboundTransitions(context, state, 1, -1);

                    Fetch fetchState = state as Fetch;
                    // An empty URL is an error, but the transition and error-handler checks below
                    // still run.
                    if (0 == fetchState.URL.Length)
                    {
                        errorMessage = string.Format(CultureInfo.CurrentCulture,
                                "'{0}' must have a URL.",
                                state.Name);

                        context.LogError(errorMessage, "URL Empty", state);
                    }

                    ValidateErrorHandler(context, state, fetchState.ErrorHandler);
                    // Branching is checked only when a Fetch has more than one target. Then
                    // exactly one transition must be the default, and every other one needs a
                    // condition.
                    if (state.Targets.Count > 1)
                    {
                        ValidateDefaultDataDecision(context, fetchState, true);
                    }
                }
                else if (state is Module)
                {
                    ValidateInboundTransitions(context, state, 1, -1);
                    Module module = state as Module;
                    
					// no exits, useless module
					if (!ModuleHelper.CheckModuleExits(module))
                    {
                        // A Module without exits, as reported by ModuleHelper, must have no
                        // outbound transition. Otherwise it must have exactly one.
                        ValidateOutboundTransitions(context, state, 0, 0);
                    }
                    else
                    {
                        ValidateOutboundTransitions(context, state, 1, 1);
                    }
                }
                else if (state is Transfer)
                {
                    Transfer transferState = state as Transfer;
                    // An empty destination is logged, but the remaining checks still run.
                    if (0 == transferState.Destination.Length)
                    {
                        errorMessage = string.Format(CultureInfo.CurrentCulture,
                                "'{0}' transfer state must have a destination.",
                                state.Name);

                        context.LogError(errorMessage, "Transfer Destination", state);
                    }

                    ValidateInboundTransitions(context, state, 1, -1);
                    // A Bridge transfer continues with exactly one outbound transition. Any other
                    // transfer type must have none.
                    if (transferState.Type.Equals(TransferTypeEnum.Bridge))
                    {
                        ValidateOutboundTransitions(context, state, 1, 1);
                    }
                    else
                    {
                        ValidateOutboundTransitions(context, state, 0, 0);
                    }
                    
                    ValidateErrorHandler(context, state, transferState.ErrorHandler);
                }
            }

            if (!presentationCounted)
            {
                // Logged once for the whole model, with no element attached, when no
                // Presentation-derived state was found.
                errorMessage = string.Format(CultureInfo.CurrentCulture, "This module must have at least one Presentation or UserInput state");
                context.LogError(errorMessage, "No Presentation");
            }
        }

        /// <summary>
        /// Counts the default transitions among the data state's targets and, when checkCondition
        /// is set, flags non-default transitions whose Condition is empty. For example, targets A
        /// (default), B (condition "x&gt;1") and C (default) give a count of 2, so the error is
        /// logged and false is returned.
        /// </summary>
        private bool ValidateDefaultDataDecision(ValidationContext context, Data data, bool checkCondition)
        {
            bool valid = true;
            string errorMessage;
            int countDefaultTransitions = 0;

            foreach (State targetState in data.Targets)
            {
                // Both the Decision and Fetch callers pass their state here as Data.
                DataTransition dataTransition = DataTransition.GetLink(data, targetState);

                if (dataTransition.Default)
                {
                    ++countDefaultTransitions;
                }
                else if (checkCondition && (0 == dataTransition.Condition.Length))
                {
                    errorMessage = string.Format(CultureInfo.CurrentCulture,
                                "'{0}' contains a transition with no condition.",
                                data.Name);

                    context.LogError(errorMessage, "Data Condition", dataTransition);
                    valid = false;
                }
            }

            // Both zero defaults and more than one default fail this check.
            if (countDefaultTransitions != 1)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture,
                            "'{0}' must have one default transition.",
                            data.Name);

                context.LogError(errorMessage, "Data Default", data);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// A missing error handler is valid. Otherwise it must have no inbound transitions, and it
        /// needs one outbound transition or none, depending on whether ModuleHelper finds exits.
        /// </summary>
        private bool ValidateErrorHandler(ValidationContext context, State parent, ErrorHandler errorHandler)
        {
            bool valid = true;
            string errorMessage;

            if (errorHandler == null)
            {
                return valid;
            }

            // allow only one exit state
            ValidateInboundTransitions(context, errorHandler, 0, 0);
            // Transition-count errors are logged here but do not change the return value. Only
            // chaining makes it false.
            if (!ModuleHelper.CheckModuleExits(errorHandler))
            {
                ValidateOutboundTransitions(context, errorHandler, 0, 0);
            }
            else
            {
                ValidateOutboundTransitions(context, errorHandler, 1, 1);
            }

            // we don't want to chain 2 error handlers together.
            if (1 == errorHandler.Targets.Count)
            {
                State nextState;

                nextState = errorHandler.Targets[0];
                if (nextState is ErrorHandler)
                {
                    errorMessage = string.Format(CultureInfo.CurrentCulture,
                            "State '{0}'s' error handler cannot be connected to another error handler.",
                            parent.Name);

                    context.LogError(errorMessage, "Error 2 Error", errorHandler, nextState as ErrorHandler);
                    valid = false;
                }
            }

            return valid;
        }

		/// <summary>
		/// A bound of -1 turns that side off. The minimum is tested first, so each call logs at
		/// most one error. For example, with min 1, max -1 and no sources, the message reads "must
		/// have at least 1 inbound transition".
		/// </summary>
		private bool ValidateInboundTransitions(ValidationContext context, State state, int min, int max)
		{
            bool valid = true;
			string errorMessage; 
			if (min != -1 && state.Sources.Count < min)
			{
				errorMessage = string.Format(CultureInfo.CurrentCulture,
							"'{0}' must have at least {1} inbound transition{2}.",
							state.Name, min, min == 1 ? "" : "s");

				context.LogError(errorMessage, "Minimum Inbound Transitions", state);
                valid = false;
			}
			else if (max != -1 && state.Sources.Count > max)
			{
				errorMessage = string.Format(CultureInfo.CurrentCulture,
							"'{0}' cannot have more than {1} inbound transition{2}.",
							state.Name, max, max == 1 ? "" : "s");

				context.LogError(errorMessage, "Minimum Inbound Transitions", state);
                valid = false;
			}

			return valid;
		}

        /// <summary>
        /// Same min/max rules as the inbound check, but applied to Targets.
        /// </summary>
        private bool ValidateOutboundTransitions( ValidationContext context, State state, int min, int max)
		{
            bool valid = true;
            string errorMessage;
			if ( min != -1 && state.Targets.Count < min )
			{
				errorMessage = string.Format(CultureInfo.CurrentCulture,
					"'{0}' must have at least {1} outbound transition{2}.",
					state.Name, min , min == 1 ? "":"s" );
				
				context.LogError( errorMessage, "Minimum Outbound Transitions", state );
                valid = false;
			}
			else if ( max != -1 && state.Targets.Count > max )
			{
				errorMessage = string.Format(CultureInfo.CurrentCulture, 
					"'{0}' cannot have more than {1} outbound transition{2}.",
					state.Name, max , max == 1 ? "":"s" );
				
				context.LogError( errorMessage, "Minimum Outbound Transitions", state );
                valid = false;
			}

			return valid;
		}
		/// <summary>
		/// Records the first transition that uses each DTMF key and logs every later one against
		/// it. Transitions with an empty DTMF are skipped. For example, keys "1", "1" and ""
		/// produce a single error, for the second transition.
		/// </summary>
		private bool ValidateDTMF(ValidationContext context, UserInput userinput)
		{
            bool valid = true;
            string errorMessage;

            Dictionary<string, RecoTransition> dtmfs = new Dictionary<string, RecoTransition>();

			foreach ( State state in userinput.Targets )
			{
				RecoTransition transition = RecoTransition.GetLink(userinput, state);

				if ( 0 == transition.DTMF.Length )
				{
					continue;
				}
				
				RecoTransition existingTransition;
				if (dtmfs.TryGetValue(transition.DTMF, out existingTransition))
				{
					errorMessage = string.Format(CultureInfo.CurrentCulture, 
						"Reco transition '{0}' cannot use the same DTMF as '{1}'.",
						transition.Name, 
						existingTransition.Name);
					
					context.LogError( 
						errorMessage, 
						"DTMF Duplication", transition, existingTransition );
                    valid = false;
				}
				else
				{
					dtmfs[transition.DTMF] = transition;
				}
			}
            return valid;
		}

		/// <summary>
		/// Compares the presentation's language/modality keys with the shared set. Each key is
		/// Language concatenated with Modality.
		/// </summary>
		private bool ValidatePresentationLanguages(ValidationContext context, HashSet<string> applicationLanguages, Presentation presentation)
		{
            bool valid = true;
			// The size is taken before the loop. An empty set means this is the first
			// Presentation, so all its keys are added instead of checked.
			int appTotal = applicationLanguages.Count;
			int stateTotal = 0;
			string errorMessage;
			
			//For each state
			foreach(PresentationBase pb in presentation.PresentationBases)
			{
				//	If no application
				if (0 == appTotal)
				{
					//	Add lang/modality
					applicationLanguages.Add(pb.Language + pb.Modality);
				}
				//	Else
				else
				{
					//  If not counted
					if (!applicationLanguages.Contains(pb.Language + pb.Modality))
					{
						// Error
						errorMessage = string.Format(CultureInfo.CurrentCulture, 
							"Presentation state '{0}' contains an extra language/modality '{1}/{2}'.",
							presentation.Name, pb.Language, pb.Modality);
					
						// Logging stops at the first unknown key, so one presentation reports at
						// most one extra language.
						context.LogError( 
							errorMessage, 
							"Extra Language", presentation);
                        valid = false;
						break;
					}
				}
				// Counts only the entries processed before any break, so a break usually also
				// triggers the missing-language check below.
				stateTotal++;
			}

			// If the count is different
			if (0 == stateTotal || stateTotal != applicationLanguages.Count)
			{
				// Error
				errorMessage = string.Format(CultureInfo.CurrentCulture, 
					"Presentation state '{0}' is missing a language/modality.",
					presentation.Name);
				
				context.LogError( 
					errorMessage, 
					"Missing Language", presentation);
                valid = false;
			}
            return valid;
		}
        #endregion
    }
}
