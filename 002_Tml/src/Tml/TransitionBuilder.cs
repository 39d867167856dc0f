namespace Caldetix.Studio.Tml
{
	using System;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// Contains static functions that decide which elements may be connected by transitions and create those transitions.
	/// </summary>
	public static class TransitionBuilder
	{

		#region Entry points

		/// <summary>
		/// Determines whether the specified candidate can serve as the source for a new relationship.
		/// The result depends partly on the type of connection being made.
		/// </summary>
		/// <param name="candidate">The candidate.</param>
		/// <returns>
		/// 	<c>true</c> if the candidate is accepted as a source; otherwise, <c>false</c>.
		/// </returns>
		public static bool CanAcceptSource(ModelElement candidate)
		{
			// A null candidate gives false rather than an exception.
			if (candidate == null) return false;
			// UserInput, Data and Module are accepted as sources without looking at their existing
			// links. Their limits are applied per pair in CanAcceptSourceAndTarget.
			if (candidate is UserInput) {
				return true;
			} else if (candidate is Presentation) {
				// Presentation, Start and ErrorHandler are accepted only while their Targets
				// collection is empty.
				return CanAcceptPresentationAsSource(candidate as Presentation);
			} else if (candidate is Data) {
				return true;
			} else if (candidate is Module) {
				return true;
			} else if (candidate is Start) {
				return CanAcceptStartAsSource(candidate as Start);
			} else if (candidate is ErrorHandler) {
				return CanAcceptErrorHandlerAsSource(candidate as ErrorHandler);
			} else if (candidate is Transfer) {
				// Transfer is accepted only when its Type is Bridge and its Targets collection is
				// empty.
				return CanAcceptTransferAsSource(candidate as Transfer);
			}
			// Any other element type can never start a transition.
			return false;
		}


		/// <summary>
		/// Determines whether the specified candidate can serve as the target for a new relationship.
		/// The result depends partly on the type of connection being made.
		/// </summary>
		/// <param name="candidate">The candidate.</param>
		/// <returns>
		/// 	<c>true</c> if the candidate is accepted as a target; otherwise, <c>false</c>.
		/// </returns>
		public static bool CanAcceptTarget(ModelElement candidate)
		{
			// A null candidate gives false rather than an exception.
			if (candidate == null) return false;
			// Start and ErrorHandler are tested before State. An element matching one of them and
			// also State takes the earlier branch. Both of those helpers return false, so only a
			// State candidate can give true here.
			if (candidate is Start) {
				Start targetStart = candidate as Start;
				return CanAcceptStartAsTarget(targetStart); // permitted for [Start, Start]

			} else if (candidate is Start) {
				Start targetStart = candidate as Start;
				return CanAcceptStartAsTarget(targetStart); // permitted for [ErrorHandler, Start]

			} else if (candidate is ErrorHandler) {
				ErrorHandler targetErrorHandler = candidate as ErrorHandler;
				return CanAcceptErrorHandlerAsTarget(targetErrorHandler); // permitted for [Presentation, ErrorHandler]

			} else if (candidate is ErrorHandler) {
				ErrorHandler targetErrorHandler = candidate as ErrorHandler;
				return CanAcceptErrorHandlerAsTarget(targetErrorHandler); // permitted for [ErrorHandler, ErrorHandler]

			} else if (candidate is Start) {
				Start targetStart = candidate as Start;
				return CanAcceptStartAsTarget(targetStart); // permitted for [Module, Start]

			} else if (candidate is ErrorHandler) {
				ErrorHandler targetErrorHandler = candidate as ErrorHandler;
				return CanAcceptErrorHandlerAsTarget(targetErrorHandler); // permitted for [Module, ErrorHandler]

			} else if (candidate is State) {
				// A State is accepted as a target without any condition. Source-specific rules are
				// applied later in CanAcceptSourceAndTarget.
				return true; // permitted for [Presentation, State]

			} else if (candidate is State) {
				return true; // permitted for [ErrorHandler, State]

			} else if (candidate is State) {
				return true; // permitted for [Module, State]

			}
			// Elements that are not a Start, ErrorHandler or State are never accepted as targets.
			return false;
		}


		/// <summary>
		/// Determines whether the specified source and target candidates can be connected.
		/// This depends partly upon the type of connection being made.
		/// You can only call this member if CanAcceptSource has agreed to accept the source.
		/// </summary>
		/// <param name="candidateSource">The candidate source.</param>
		/// <param name="candidateTarget">The candidate target.</param>
		/// <returns>
		/// 	<c>true</c> if the source and target combination is accepted; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">Thrown if the source argument is a null reference.</exception>
		public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
		{
			UserInput linkSourceUserInput;
			Start linkTargetStart;
			ErrorHandler linkTargetErrorHandler;
			State linkTargetState;
			Presentation linkSourcePresentation;
			Data linkSourceData;
			Module linkSourceModule;
			Start linkSourceStart;
			ErrorHandler linkSourceErrorHandler;
			Transfer linkSourceTransfer;
			// A null source with a null target gives false. A null source with a non-null target
			// throws. This is the only case in which this method throws.
			if (candidateSource == null)
			{
				if( candidateTarget != null )
				{
					throw new ArgumentNullException("candidateSource");
				}
				return false;
			}
			
			bool canAcceptSource = CanAcceptSource(candidateSource);
			// If the source is refused, the result is false. If the source is accepted but the
			// target is null, the result is true. This lets the same method answer a source-only
			// query before a target has been picked.
			if (!(canAcceptSource && candidateTarget != null))
			{
				return canAcceptSource;
			}
			
			// Source types are tested in this order: UserInput, Presentation, Data, Module, Start,
			// ErrorHandler, Transfer. A source whose target is not a Start, ErrorHandler or State
			// matches none of the inner branches, falls through every block and ends at the final
			// false.
			if (candidateSource is UserInput) {
				if (candidateTarget is Start) {
					// [UserInput, Start]
					// check_for_existing, matching_domain_roles,
					linkSourceUserInput = candidateSource as UserInput;
					linkTargetStart = candidateTarget as Start;
					// This pair helper always returns false, so [UserInput, Start] is refused
					// before the duplicate check runs.
					if (!CanAcceptUserInputAndStartAsSourceAndTarget( linkSourceUserInput, linkTargetStart))return false;
					// Two RecoTransitions between the same UserInput and Start are not allowed.
					// Count must be zero for the pair to be accepted.
					if (!(linkTargetStart != null && linkSourceUserInput != null && RecoTransition.GetLinks(linkSourceUserInput, linkTargetStart).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is ErrorHandler) {
					// [UserInput, ErrorHandler]
					// check_for_existing, matching_domain_roles,
					linkSourceUserInput = candidateSource as UserInput;
					linkTargetErrorHandler = candidateTarget as ErrorHandler;
					if (!CanAcceptUserInputAndErrorHandlerAsSourceAndTarget( linkSourceUserInput, linkTargetErrorHandler))return false;
					if (!(linkTargetErrorHandler != null && linkSourceUserInput != null && RecoTransition.GetLinks(linkSourceUserInput, linkTargetErrorHandler).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is State) {
					// [UserInput, State]
					// check_for_existing, matching_domain_roles,
					linkSourceUserInput = candidateSource as UserInput;
					linkTargetState = candidateTarget as State;
					// No pair helper exists for [UserInput, State]. The only rule is that no
					// RecoTransition already joins the two elements. A UserInput may therefore
					// link to many different States, one link each.
					if (!(linkTargetState != null && linkSourceUserInput != null && RecoTransition.GetLinks(linkSourceUserInput, linkTargetState).Count <= 0)) return false;
					return true;
				} 
			}
			
			if (candidateSource is Presentation) {
				if (candidateTarget is Start) {
					// [Presentation, Start]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourcePresentation = candidateSource as Presentation;
					linkTargetStart = candidateTarget as Start;
					if (!CanAcceptPresentationAndStartAsSourceAndTarget( linkSourcePresentation, linkTargetStart))return false;
					// The Presentation may have no outgoing Transition yet, whatever its target.
					// Together with the Targets check in CanAcceptSource, this limits a
					// Presentation to a single outgoing Transition.
					if (!(linkSourcePresentation != null && Transition.GetLinkToTarget(linkSourcePresentation) == null)) return false;
					// The existing-link check runs after the single-outgoing check. For Transition
					// sources it can only fail if a link already exists, which the line above has
					// already ruled out.
					if (!(linkTargetStart != null && linkSourcePresentation != null && Transition.GetLinks(linkSourcePresentation, linkTargetStart).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is ErrorHandler) {
					// [Presentation, ErrorHandler]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourcePresentation = candidateSource as Presentation;
					linkTargetErrorHandler = candidateTarget as ErrorHandler;
					if (!CanAcceptPresentationAndErrorHandlerAsSourceAndTarget( linkSourcePresentation, linkTargetErrorHandler))return false;
					if (!(linkSourcePresentation != null && Transition.GetLinkToTarget(linkSourcePresentation) == null)) return false;
					if (!(linkTargetErrorHandler != null && linkSourcePresentation != null && Transition.GetLinks(linkSourcePresentation, linkTargetErrorHandler).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is State) {
					// [Presentation, State]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourcePresentation = candidateSource as Presentation;
					linkTargetState = candidateTarget as State;
					// The pair helper returns true, so [Presentation, State] depends only on the
					// two link checks below.
					if (!CanAcceptPresentationAndStateAsSourceAndTarget( linkSourcePresentation, linkTargetState))return false;
					if (!(linkSourcePresentation != null && Transition.GetLinkToTarget(linkSourcePresentation) == null)) return false;
					if (!(linkTargetState != null && linkSourcePresentation != null && Transition.GetLinks(linkSourcePresentation, linkTargetState).Count <= 0)) return false;
					return true;
				} 
			}
			
			if (candidateSource is Data) {
				if (candidateTarget is Start) {
					// [Data, Start]
					// check_for_existing, matching_domain_roles,
					linkSourceData = candidateSource as Data;
					linkTargetStart = candidateTarget as Start;
					if (!CanAcceptDataAndStartAsSourceAndTarget( linkSourceData, linkTargetStart))return false;
					// Data sources use DataTransition, not Transition. They have no
					// single-outgoing rule, only the rule of no repeated link to the same target.
					if (!(linkTargetStart != null && linkSourceData != null && DataTransition.GetLinks(linkSourceData, linkTargetStart).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is ErrorHandler) {
					// [Data, ErrorHandler]
					// check_for_existing, matching_domain_roles,
					linkSourceData = candidateSource as Data;
					linkTargetErrorHandler = candidateTarget as ErrorHandler;
					if (!CanAcceptDataAndErrorHandlerAsSourceAndTarget( linkSourceData, linkTargetErrorHandler))return false;
					if (!(linkTargetErrorHandler != null && linkSourceData != null && DataTransition.GetLinks(linkSourceData, linkTargetErrorHandler).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is State) {
					// [Data, State]
					// check_for_existing, matching_domain_roles,
					linkSourceData = candidateSource as Data;
					linkTargetState = candidateTarget as State;
					// No pair helper exists for [Data, State]. A Data element may reach several
					// States, as long as each State is linked only once.
					if (!(linkTargetState != null && linkSourceData != null && DataTransition.GetLinks(linkSourceData, linkTargetState).Count <= 0)) return false;
					return true;
				} 
			}
			
			if (candidateSource is Module) {
				if (candidateTarget is Start) {
					// [Module, Start]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceModule = candidateSource as Module;
					linkTargetStart = candidateTarget as Start;
					if (!CanAcceptModuleAndStartAsSourceAndTarget( linkSourceModule, linkTargetStart))return false;
					// Module passes CanAcceptSource without any condition, so this check alone
					// keeps a Module to one outgoing Transition.
					if (!(linkSourceModule != null && Transition.GetLinkToTarget(linkSourceModule) == null)) return false;
					if (!(linkTargetStart != null && linkSourceModule != null && Transition.GetLinks(linkSourceModule, linkTargetStart).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is ErrorHandler) {
					// [Module, ErrorHandler]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceModule = candidateSource as Module;
					linkTargetErrorHandler = candidateTarget as ErrorHandler;
					if (!CanAcceptModuleAndErrorHandlerAsSourceAndTarget( linkSourceModule, linkTargetErrorHandler))return false;
					if (!(linkSourceModule != null && Transition.GetLinkToTarget(linkSourceModule) == null)) return false;
					if (!(linkTargetErrorHandler != null && linkSourceModule != null && Transition.GetLinks(linkSourceModule, linkTargetErrorHandler).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is State) {
					// [Module, State]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceModule = candidateSource as Module;
					linkTargetState = candidateTarget as State;
					// No pair helper exists for [Module, State]. The pair is accepted once the
					// Module has no outgoing Transition and none goes to this State.
					if (!(linkSourceModule != null && Transition.GetLinkToTarget(linkSourceModule) == null)) return false;
					if (!(linkTargetState != null && linkSourceModule != null && Transition.GetLinks(linkSourceModule, linkTargetState).Count <= 0)) return false;
					return true;
				} 
			}
			
			if (candidateSource is Start) {
				if (candidateTarget is Start) {
					// [Start, Start]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceStart = candidateSource as Start;
					linkTargetStart = candidateTarget as Start;
					// Start to Start is refused by its pair helper. CanAcceptTarget also refuses a
					// Start target.
					if (!CanAcceptStartAndStartAsSourceAndTarget( linkSourceStart, linkTargetStart))return false;
					if (!(linkSourceStart != null && Transition.GetLinkToTarget(linkSourceStart) == null)) return false;
					if (!(linkTargetStart != null && linkSourceStart != null && Transition.GetLinks(linkSourceStart, linkTargetStart).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is ErrorHandler) {
					// [Start, ErrorHandler]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceStart = candidateSource as Start;
					linkTargetErrorHandler = candidateTarget as ErrorHandler;
					if (!CanAcceptStartAndErrorHandlerAsSourceAndTarget( linkSourceStart, linkTargetErrorHandler))return false;
					if (!(linkSourceStart != null && Transition.GetLinkToTarget(linkSourceStart) == null)) return false;
					if (!(linkTargetErrorHandler != null && linkSourceStart != null && Transition.GetLinks(linkSourceStart, linkTargetErrorHandler).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is State) {
					// [Start, State]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceStart = candidateSource as Start;
					linkTargetState = candidateTarget as State;
					// Start to State is the only Start-source pair whose helper returns true. A
					// Start can still have only one outgoing Transition.
					if (!CanAcceptStartAndStateAsSourceAndTarget( linkSourceStart, linkTargetState))return false;
					if (!(linkSourceStart != null && Transition.GetLinkToTarget(linkSourceStart) == null)) return false;
					if (!(linkTargetState != null && linkSourceStart != null && Transition.GetLinks(linkSourceStart, linkTargetState).Count <= 0)) return false;
					return true;
				} 
			}
			
			if (candidateSource is ErrorHandler) {
				if (candidateTarget is Start) {
					// [ErrorHandler, Start]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceErrorHandler = candidateSource as ErrorHandler;
					linkTargetStart = candidateTarget as Start;
					if (!CanAcceptErrorHandlerAndStartAsSourceAndTarget( linkSourceErrorHandler, linkTargetStart))return false;
					if (!(linkSourceErrorHandler != null && Transition.GetLinkToTarget(linkSourceErrorHandler) == null)) return false;
					if (!(linkTargetStart != null && linkSourceErrorHandler != null && Transition.GetLinks(linkSourceErrorHandler, linkTargetStart).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is ErrorHandler) {
					// [ErrorHandler, ErrorHandler]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceErrorHandler = candidateSource as ErrorHandler;
					linkTargetErrorHandler = candidateTarget as ErrorHandler;
					if (!CanAcceptErrorHandlerAndErrorHandlerAsSourceAndTarget( linkSourceErrorHandler, linkTargetErrorHandler))return false;
					if (!(linkSourceErrorHandler != null && Transition.GetLinkToTarget(linkSourceErrorHandler) == null)) return false;
					if (!(linkTargetErrorHandler != null && linkSourceErrorHandler != null && Transition.GetLinks(linkSourceErrorHandler, linkTargetErrorHandler).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is State) {
					// [ErrorHandler, State]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceErrorHandler = candidateSource as ErrorHandler;
					linkTargetState = candidateTarget as State;
					// The ErrorHandler to State helper returns true. The single-outgoing and
					// duplicate checks below still apply.
					if (!CanAcceptErrorHandlerAndStateAsSourceAndTarget( linkSourceErrorHandler, linkTargetState))return false;
					if (!(linkSourceErrorHandler != null && Transition.GetLinkToTarget(linkSourceErrorHandler) == null)) return false;
					if (!(linkTargetState != null && linkSourceErrorHandler != null && Transition.GetLinks(linkSourceErrorHandler, linkTargetState).Count <= 0)) return false;
					return true;
				} 
			}
			
			if (candidateSource is Transfer) {
				if (candidateTarget is Start) {
					// [Transfer, Start]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceTransfer = candidateSource as Transfer;
					linkTargetStart = candidateTarget as Start;
					if (!CanAcceptTransferAndStartAsSourceAndTarget( linkSourceTransfer, linkTargetStart))return false;
					if (!(linkSourceTransfer != null && Transition.GetLinkToTarget(linkSourceTransfer) == null)) return false;
					if (!(linkTargetStart != null && linkSourceTransfer != null && Transition.GetLinks(linkSourceTransfer, linkTargetStart).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is ErrorHandler) {
					// [Transfer, ErrorHandler]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceTransfer = candidateSource as Transfer;
					linkTargetErrorHandler = candidateTarget as ErrorHandler;
					if (!CanAcceptTransferAndErrorHandlerAsSourceAndTarget( linkSourceTransfer, linkTargetErrorHandler))return false;
					if (!(linkSourceTransfer != null && Transition.GetLinkToTarget(linkSourceTransfer) == null)) return false;
					if (!(linkTargetErrorHandler != null && linkSourceTransfer != null && Transition.GetLinks(linkSourceTransfer, linkTargetErrorHandler).Count <= 0)) return false;
					return true;
				} else if (candidateTarget is State) {
					// [Transfer, State]
					// check_for_existing, matching_domain_roles, presentation_has_link
					linkSourceTransfer = candidateSource as Transfer;
					linkTargetState = candidateTarget as State;
					// Only Bridge Transfers get this far, because CanAcceptTransferAsSource
					// filters on Type. Of the three pairs, only a State target can pass its
					// helper.
					if (!CanAcceptTransferAndStateAsSourceAndTarget( linkSourceTransfer, linkTargetState))return false;
					if (!(linkSourceTransfer != null && Transition.GetLinkToTarget(linkSourceTransfer) == null)) return false;
					if (!(linkTargetState != null && linkSourceTransfer != null && Transition.GetLinks(linkSourceTransfer, linkTargetState).Count <= 0)) return false;
					return true;
				} 
			}
			return false;
		}

		/// <summary>
		/// Create the relationship.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="target">The target.</param>
		/// <exception cref="ArgumentNullException">Thrown if the source argument is a null reference.</exception>
		/// <returns>A relationship of type ElementLink or a subtype.</returns>
		public static ElementLink Connect(ModelElement source, ModelElement target)
		{
			UserInput linkSourceUserInput;
			Start linkTargetStart;
			ElementLink link;
			ErrorHandler linkTargetErrorHandler;
			State linkTargetState;
			Presentation linkSourcePresentation;
			Data linkSourceData;
			Module linkSourceModule;
			Start linkSourceStart;
			ErrorHandler linkSourceErrorHandler;
			Transfer linkSourceTransfer;
			// Unlike the query methods, Connect rejects a null source outright.
			if (source == null)
			{
				throw new ArgumentNullException( "source" );
			}
			// Unlike the query methods, Connect needs both ends. A null target throws instead of
			// being treated as a source-only request.
			if (target == null)
			{
				throw new ArgumentNullException( "target" );
			}
			// The full set of connection rules is run again here, so Connect never builds a link
			// that the query methods would refuse. A refused pair falls through to the exception
			// below.
			if (CanAcceptSourceAndTarget(source, target))
			{
				if (source is UserInput) {
					if (target is Start) {
						// [UserInput, Start]
						linkSourceUserInput = source as UserInput;
						linkTargetStart = target as Start;
						// The link class depends on the source: UserInput sources get
						// RecoTransition, Data sources get DataTransition, and all other sources
						// get Transition. This must stay in step with the GetLinks class used for
						// the same pair in CanAcceptSourceAndTarget, or the duplicate check would
						// look at the wrong relationship.
						link = new RecoTransition( linkSourceUserInput, linkTargetStart);
						// A unique name is set only when the link's domain class has a name
						// property. Links without one are returned unnamed.
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is ErrorHandler) {
						// [UserInput, ErrorHandler]
						linkSourceUserInput = source as UserInput;
						linkTargetErrorHandler = target as ErrorHandler;
						link = new RecoTransition( linkSourceUserInput, linkTargetErrorHandler);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is State) {
						// [UserInput, State]
						linkSourceUserInput = source as UserInput;
						linkTargetState = target as State;
						link = new RecoTransition( linkSourceUserInput, linkTargetState);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} 
				} 
				
				if (source is Presentation) {
					if (target is Start) {
						// [Presentation, Start]
						linkSourcePresentation = source as Presentation;
						linkTargetStart = target as Start;
						link = new Transition( linkSourcePresentation, linkTargetStart);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is ErrorHandler) {
						// [Presentation, ErrorHandler]
						linkSourcePresentation = source as Presentation;
						linkTargetErrorHandler = target as ErrorHandler;
						link = new Transition( linkSourcePresentation, linkTargetErrorHandler);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is State) {
						// [Presentation, State]
						linkSourcePresentation = source as Presentation;
						linkTargetState = target as State;
						link = new Transition( linkSourcePresentation, linkTargetState);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} 
				} 
				
				if (source is Data) {
					if (target is Start) {
						// [Data, Start]
						linkSourceData = source as Data;
						linkTargetStart = target as Start;
						link = new DataTransition( linkSourceData, linkTargetStart);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is ErrorHandler) {
						// [Data, ErrorHandler]
						linkSourceData = source as Data;
						linkTargetErrorHandler = target as ErrorHandler;
						link = new DataTransition( linkSourceData, linkTargetErrorHandler);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is State) {
						// [Data, State]
						linkSourceData = source as Data;
						linkTargetState = target as State;
						link = new DataTransition( linkSourceData, linkTargetState);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} 
				} 
				
				if (source is Module) {
					if (target is Start) {
						// [Module, Start]
						linkSourceModule = source as Module;
						linkTargetStart = target as Start;
						link = new Transition( linkSourceModule, linkTargetStart);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is ErrorHandler) {
						// [Module, ErrorHandler]
						linkSourceModule = source as Module;
						linkTargetErrorHandler = target as ErrorHandler;
						link = new Transition( linkSourceModule, linkTargetErrorHandler);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is State) {
						// [Module, State]
						linkSourceModule = source as Module;
						linkTargetState = target as State;
						link = new Transition( linkSourceModule, linkTargetState);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} 
				} 
				
				if (source is Start) {
					if (target is Start) {
						// [Start, Start]
						linkSourceStart = source as Start;
						linkTargetStart = target as Start;
						link = new Transition( linkSourceStart, linkTargetStart);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is ErrorHandler) {
						// [Start, ErrorHandler]
						linkSourceStart = source as Start;
						linkTargetErrorHandler = target as ErrorHandler;
						link = new Transition( linkSourceStart, linkTargetErrorHandler);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is State) {
						// [Start, State]
						linkSourceStart = source as Start;
						linkTargetState = target as State;
						link = new Transition( linkSourceStart, linkTargetState);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} 
				} 
				
				if (source is ErrorHandler) {
					if (target is Start) {
						// [ErrorHandler, Start]
						linkSourceErrorHandler = source as ErrorHandler;
						linkTargetStart = target as Start;
						link = new Transition( linkSourceErrorHandler, linkTargetStart);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is ErrorHandler) {
						// [ErrorHandler, ErrorHandler]
						linkSourceErrorHandler = source as ErrorHandler;
						linkTargetErrorHandler = target as ErrorHandler;
						link = new Transition( linkSourceErrorHandler, linkTargetErrorHandler);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is State) {
						// [ErrorHandler, State]
						linkSourceErrorHandler = source as ErrorHandler;
						linkTargetState = target as State;
						link = new Transition( linkSourceErrorHandler, linkTargetState);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} 
				} 
				
				if (source is Transfer) {
					if (target is Start) {
						// [Transfer, Start]
						linkSourceTransfer = source as Transfer;
						linkTargetStart = target as Start;
						link = new Transition( linkSourceTransfer, linkTargetStart);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is ErrorHandler) {
						// [Transfer, ErrorHandler]
						linkSourceTransfer = source as Transfer;
						linkTargetErrorHandler = target as ErrorHandler;
						link = new Transition( linkSourceTransfer, linkTargetErrorHandler);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} else if (target is State) {
						// [Transfer, State]
						linkSourceTransfer = source as Transfer;
						linkTargetState = target as State;
						link = new Transition( linkSourceTransfer, linkTargetState);
						if (DomainClassInfo.HasNameProperty(link))
						{
							DomainClassInfo.SetUniqueName(link);
						}
						return link;
					} 
				} 
			}
			// Reached when CanAcceptSourceAndTarget refuses the pair, or when no type branch
			// matches it. Debug.Fail reports only in debug builds, but the
			// InvalidOperationException is thrown in every build, so callers must query first.
			Debug.Fail("Having agreed that the connection can be accepted we should never fail to make one.");
			throw new InvalidOperationException();
		}
		#endregion

		#region Relationship semantics test 1-ends
				#region Start
		/// <summary>
		/// Test if Start is acceptable as the source of the relationship currently being constructed.
		/// </summary>
		/// <param name="candidate">The model element to be tested.</param>
		/// <returns>True if Transition does enable Start to be the source of the link.</returns>
		private static bool CanAcceptStartAsSource(Start candidate)
		{
			// A Start may be a source only while Targets is empty. Once it has one target, no
			// second outgoing link can begin from it.
			return (candidate.Targets.Count < 1);
		}

		/// <summary>
		/// Test if Start is acceptable as the target of the relationship currently being constructed.
		/// </summary>
		/// <param name="candidate">The model element to be tested.</param>
		/// <returns>True if Transition does enable Start to be the target of the link.</returns>
		private static bool CanAcceptStartAsTarget(Start candidate)
		{
			// A Start is never accepted as a target, so no link can end at a Start through this
			// builder.
			return false;
		}
				#endregion


				#region Presentation
		/// <summary>
		/// Test if Presentation is acceptable as the source of the relationship currently being constructed.
		/// </summary>
		/// <param name="candidate">The model element to be tested.</param>
		/// <returns>True if Transition does enable Presentation to be the source of the link.</returns>
		private static bool CanAcceptPresentationAsSource(Presentation candidate)
		{
			// A Presentation may be a source only while Targets is empty. For example, with a
			// Targets count of 1, 1 < 1 is false and the source is refused.
			return (candidate.Targets.Count < 1);
		}
				#endregion


				#region ErrorHandler
		/// <summary>
		/// Test if ErrorHandler is acceptable as the source of the relationship currently being constructed.
		/// </summary>
		/// <param name="candidate">The model element to be tested.</param>
		/// <returns>True if Transition does enable ErrorHandler to be the source of the link.</returns>
		private static bool CanAcceptErrorHandlerAsSource(ErrorHandler candidate)
		{
			// An ErrorHandler may be a source only while Targets is empty.
			return (candidate.Targets.Count < 1);
		}

		/// <summary>
		/// Test if ErrorHandler is acceptable as the target of the relationship currently being constructed.
		/// </summary>
		/// <param name="candidate">The model element to be tested.</param>
		/// <returns>True if Transition does enable ErrorHandler to be the target of the link.</returns>
		private static bool CanAcceptErrorHandlerAsTarget(ErrorHandler candidate)
		{
			// An ErrorHandler is never accepted as a target, so every pair that ends at an
			// ErrorHandler is refused in CanAcceptTarget.
			return false;
		}
				#endregion


				#region Transfer
		/// <summary>
		/// Test if Transfer is acceptable as the source of the relationship currently being constructed.
		/// </summary>
		/// <param name="candidate">The model element to be tested.</param>
		/// <returns>True if Transition does enable Transfer to be the source of the link.</returns>
		private static bool CanAcceptTransferAsSource(Transfer candidate)
		{
			// Both conditions must hold. A non-Bridge Transfer, or a Bridge Transfer that already
			// has a target, cannot start a link.
			return (candidate.Type.Equals(TransferTypeEnum.Bridge) && candidate.Targets.Count < 1);
		}
				#endregion

		#endregion


		#region Relationship semantics test 2-ends
				#region UserInput & Start: UserInput -> Start
		/// <summary>
		/// Determine whether the relationship can go from UserInput to Start in a UserInput to Start relationship.
		/// </summary>
		/// <param name="sourceUserInput">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetStart">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if RecoTransition does enable UserInput to be the source of the link while
		/// Start is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptUserInputAndStartAsSourceAndTarget(UserInput sourceUserInput, Start targetStart)
		{
			// Returning false refuses the [UserInput, Start] pair. A change here must agree with
			// CanAcceptStartAsTarget, which also refuses Start targets.
			return false;
		}
				#endregion


				#region Presentation & Start: Presentation -> Start
		/// <summary>
		/// Determine whether the relationship can go from Presentation to Start in a Presentation to Start relationship.
		/// </summary>
		/// <param name="sourcePresentation">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetStart">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Presentation to be the source of the link while
		/// Start is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptPresentationAndStartAsSourceAndTarget(Presentation sourcePresentation, Start targetStart)
		{
			// Returning false refuses the [Presentation, Start] pair.
			return false;
		}
				#endregion


				#region Data & Start: Data -> Start
		/// <summary>
		/// Determine whether the relationship can go from Data to Start in a Data to Start relationship.
		/// </summary>
		/// <param name="sourceData">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetStart">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if DataTransition does enable Data to be the source of the link while
		/// Start is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptDataAndStartAsSourceAndTarget(Data sourceData, Start targetStart)
		{
			// Returning false refuses the [Data, Start] pair.
			return false;
		}
				#endregion


				#region Module & Start: Module -> Start
		/// <summary>
		/// Determine whether the relationship can go from Module to Start in a Module to Start relationship.
		/// </summary>
		/// <param name="sourceModule">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetStart">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Module to be the source of the link while
		/// Start is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptModuleAndStartAsSourceAndTarget(Module sourceModule, Start targetStart)
		{
			// Returning false refuses the [Module, Start] pair.
			return false;
		}
				#endregion


				#region Start & Start: Start -> Start
		/// <summary>
		/// Determine whether the relationship can go from Start to Start in a Start to Start relationship.
		/// </summary>
		/// <param name="sourceStart">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetStart">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Start to be the source of the link while
		/// Start is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptStartAndStartAsSourceAndTarget(Start sourceStart, Start targetStart)
		{
			// Returning false refuses the [Start, Start] pair.
			return false;
		}
				#endregion


				#region ErrorHandler & Start: ErrorHandler -> Start
		/// <summary>
		/// Determine whether the relationship can go from ErrorHandler to Start in a ErrorHandler to Start relationship.
		/// </summary>
		/// <param name="sourceErrorHandler">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetStart">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable ErrorHandler to be the source of the link while
		/// Start is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptErrorHandlerAndStartAsSourceAndTarget(ErrorHandler sourceErrorHandler, Start targetStart)
		{
			// Returning false refuses the [ErrorHandler, Start] pair.
			return false;
		}
				#endregion


				#region Start & State: Start -> State
		/// <summary>
		/// Determine whether the relationship can go from Start to State in a Start to State relationship.
		/// </summary>
		/// <param name="sourceStart">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetState">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Start to be the source of the link while
		/// State is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptStartAndStateAsSourceAndTarget(Start sourceStart, State targetState)
		{
			// Returning true leaves [Start, State] governed by the single-outgoing and duplicate
			// checks in CanAcceptSourceAndTarget.
			return true;
		}
				#endregion


				#region Presentation & State: Presentation -> State
		/// <summary>
		/// Determine whether the relationship can go from Presentation to State in a Presentation to State relationship.
		/// </summary>
		/// <param name="sourcePresentation">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetState">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Presentation to be the source of the link while
		/// State is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptPresentationAndStateAsSourceAndTarget(Presentation sourcePresentation, State targetState)
		{
			// Returning true leaves [Presentation, State] governed by the single-outgoing and
			// duplicate checks in the caller.
			return true;
		}
				#endregion


				#region ErrorHandler & State: ErrorHandler -> State
		/// <summary>
		/// Determine whether the relationship can go from ErrorHandler to State in a ErrorHandler to State relationship.
		/// </summary>
		/// <param name="sourceAudio">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetState">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable ErrorHandler to be the source of the link while
		/// State is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptErrorHandlerAndStateAsSourceAndTarget(ErrorHandler sourceAudio, State targetState)
		{
			// Returning true leaves [ErrorHandler, State] governed by the single-outgoing and
			// duplicate checks in the caller.
			return true;
		}
				#endregion


				#region ErrorHandler & ErrorHandler: ErrorHandler -> ErrorHandler
		/// <summary>
		/// Determine whether the relationship can go from ErrorHandler to ErrorHandler in a ErrorHandler to ErrorHandler relationship.
		/// </summary>
		/// <param name="sourceErrorHandler">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetErrorHandler">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable ErrorHandler to be the source of the link while
		/// ErrorHandler is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptErrorHandlerAndErrorHandlerAsSourceAndTarget(ErrorHandler sourceErrorHandler, ErrorHandler targetErrorHandler)
		{
			// Returning false refuses the [ErrorHandler, ErrorHandler] pair.
			// CanAcceptErrorHandlerAsTarget agrees with this.
			return false;
		}
				#endregion


				#region Presentation & ErrorHandler: Presentation -> ErrorHandler
		/// <summary>
		/// Determine whether the relationship can go from Presentation to ErrorHandler in a Presentation to ErrorHandler relationship.
		/// </summary>
		/// <param name="sourcePresentation">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetErrorHandler">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Presentation to be the source of the link while
		/// ErrorHandler is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptPresentationAndErrorHandlerAsSourceAndTarget(Presentation sourcePresentation, ErrorHandler targetErrorHandler)
		{
			// Returning false refuses the [Presentation, ErrorHandler] pair.
			return false;
		}
				#endregion


				#region Module & ErrorHandler: Module -> ErrorHandler
		/// <summary>
		/// Determine whether the relationship can go from Module to ErrorHandler in a Module to ErrorHandler relationship.
		/// </summary>
		/// <param name="sourceModule">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetErrorHandler">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Module to be the source of the link while
		/// ErrorHandler is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptModuleAndErrorHandlerAsSourceAndTarget(Module sourceModule, ErrorHandler targetErrorHandler)
		{
			// Returning false refuses the [Module, ErrorHandler] pair.
			return false;
		}
				#endregion


				#region Start & ErrorHandler: Start -> ErrorHandler
		/// <summary>
		/// Determine whether the relationship can go from Start to ErrorHandler in a Start to ErrorHandler relationship.
		/// </summary>
		/// <param name="sourceStart">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetErrorHandler">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Start to be the source of the link while
		/// ErrorHandler is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptStartAndErrorHandlerAsSourceAndTarget(Start sourceStart, ErrorHandler targetErrorHandler)
		{
			// Returning false refuses the [Start, ErrorHandler] pair.
			return false;
		}
				#endregion


				#region Data & ErrorHandler: Data -> ErrorHandler
		/// <summary>
		/// Determine whether the relationship can go from Data to ErrorHandler in a Data to ErrorHandler relationship.
		/// </summary>
		/// <param name="sourceData">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetErrorHandler">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if DataTransition does enable Data to be the source of the link while
		/// ErrorHandler is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptDataAndErrorHandlerAsSourceAndTarget(Data sourceData, ErrorHandler targetErrorHandler)
		{
			// Returning false refuses the [Data, ErrorHandler] pair.
			return false;
		}
				#endregion


				#region UserInput & ErrorHandler: UserInput -> ErrorHandler
		/// <summary>
		/// Determine whether the relationship can go from UserInput to ErrorHandler in a UserInput to ErrorHandler relationship.
		/// </summary>
		/// <param name="sourceUserInput">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetErrorHandler">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if RecoTransition does enable UserInput to be the source of the link while
		/// ErrorHandler is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptUserInputAndErrorHandlerAsSourceAndTarget(UserInput sourceUserInput, ErrorHandler targetErrorHandler)
		{
			// Returning false refuses the [UserInput, ErrorHandler] pair.
			return false;
		}
				#endregion


				#region Transfer & Start: Transfer -> Start
		/// <summary>
		/// Determine whether the relationship can go from Transfer to Start in a Transfer to Start relationship.
		/// </summary>
		/// <param name="sourceTransfer">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetStart">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Transfer to be the source of the link while
		/// Start is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptTransferAndStartAsSourceAndTarget(Transfer sourceTransfer, Start targetStart)
		{
			// Returning false refuses the [Transfer, Start] pair.
			return false;
		}
				#endregion


				#region Transfer & ErrorHandler: Transfer -> ErrorHandler
		/// <summary>
		/// Determine whether the relationship can go from Transfer to ErrorHandler in a Transfer to ErrorHandler relationship.
		/// </summary>
		/// <param name="sourceTransfer">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetErrorHandler">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Transfer to be the source of the link while
		/// ErrorHandler is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptTransferAndErrorHandlerAsSourceAndTarget(Transfer sourceTransfer, ErrorHandler targetErrorHandler)
		{
			// Returning false refuses the [Transfer, ErrorHandler] pair.
			return false;
		}
				#endregion


				#region Transfer & State: Transfer -> State
		/// <summary>
		/// Determine whether the relationship can go from Transfer to State in a Transfer to State relationship.
		/// </summary>
		/// <param name="sourceTransfer">The model element that will be the link's source if the it is created.</param>
		/// <param name="targetState">The model element that will be the link's target if the link is created.</param>
		/// <returns>True if Transition does enable Transfer to be the source of the link while
		/// State is the the target of the link, otherwise false.</returns>
		private static bool CanAcceptTransferAndStateAsSourceAndTarget(Transfer sourceTransfer, State targetState)
		{
			// Returning true makes State the only target a Bridge Transfer can link to.
			return true;
		}
				#endregion

		#endregion

	}
}
