/*
 * Builds the list that pairs every domain class id of the Tml language with the serializer type
 * that reads and writes it as XML, and exposes it through the AllSerializers override of the
 * modeling framework's DomainXmlSerializationBehavior. The list lives in a static field, is filled
 * on the first read of AllSerializers and is reused on every later read by any instance. A
 * subclass can add entries by overriding CustomSerializerTypes; these are appended after the 49
 * built-in entries, and the property is consulted only during that first build. Warning 1591 for
 * missing XML documentation is suppressed across the file.
 */
#pragma warning disable 1591

namespace Caldetix.Studio.Tml
{
	#region TmlSerializationBehaviorBase
	/// <summary>
	/// Abstract, so only a subclass such as TmlSerializationBehavior is created; its one override,
	/// AllSerializers, supplies the table of class ids and serializer types.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Generated code.")]
	public abstract class TmlSerializationBehaviorBase : global::Microsoft.VisualStudio.Modeling.DomainXmlSerializationBehavior {
		#region Constructor

		/// <summary>
		/// TmlSerializationBehaviorBase Constructor.
		/// </summary>
		protected TmlSerializationBehaviorBase()
			: base() {
		}
		#endregion

		#region AllSerializers method

		/// <summary>
		/// Cached list of all serializer types.
		/// </summary>
		private static global::System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> serializerTypes;

		/// <summary>
		/// The merged serializers.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Generated code.")]
		#region Customize AllSerializers property declaration
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		#endregion //Customize AllSerializers property declaration
		protected virtual global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> CustomSerializerTypes {
		// A subclass overrides this getter to return extra DomainXmlSerializerDirectoryEntry
		// items. It is read only once, when AllSerializers builds its static list, so a value that
		// changes later, or differs between subclasses, has no effect after the first build.
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get {
				// Null here means no custom entries: AllSerializers turns it into a count of 0 and
				// appends nothing, the same outcome as an empty collection.
				return null;
			}
		}

		/// <summary>
		/// Gets all serializer types for instances of model element classes defined by the Domain Specific Language (DSL).
		/// </summary>
		/// <returns>List of DomainXmlSerializerDirectoryEntry instances.</returns>
		#region Customize AllSerializers property
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		#endregion //Customize AllSerializers property
		public override global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> AllSerializers {
			// Each read returns a read-only wrapper over the cached list, so callers cannot add or
			// remove entries through it.
			get {
				// Built on the first read only. serializerTypes is static, so the list is shared
				// by every instance of every subclass, and later reads go straight to the return.
				if (serializerTypes == null) {
					// Read through this virtual property, so whichever override the first caller's
					// type provides decides the custom entries for everyone.
					global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> customSerializers = this.CustomSerializerTypes;
					// c is the custom entry count: 0 when the property returned null, otherwise
					// its Count; for example, 3 custom entries give c = 3.
					int c = customSerializers == null ? 0 : customSerializers.Count;
					// Capacity is the 49 built-in entries added below plus c, so with 3 custom
					// entries the list is sized at 52 and the later AddRange fits without growing
					// the list.
					serializerTypes = new global::System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry>(49 + c);
					// Each entry pairs a domain class id with the serializer Type to use for it.
					// Only types are stored here, not serializer objects.
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.VoiceApplicationModel.DomainClassId, typeof(global::Caldetix.Studio.Tml.VoiceApplicationModelSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Exit.DomainClassId, typeof(global::Caldetix.Studio.Tml.ExitSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Fetch.DomainClassId, typeof(global::Caldetix.Studio.Tml.FetchSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Decision.DomainClassId, typeof(global::Caldetix.Studio.Tml.DecisionSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.UserInput.DomainClassId, typeof(global::Caldetix.Studio.Tml.UserInputSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Module.DomainClassId, typeof(global::Caldetix.Studio.Tml.ModuleSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Data.DomainClassId, typeof(global::Caldetix.Studio.Tml.DataSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Transfer.DomainClassId, typeof(global::Caldetix.Studio.Tml.TransferSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.State.DomainClassId, typeof(global::Caldetix.Studio.Tml.StateSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Start.DomainClassId, typeof(global::Caldetix.Studio.Tml.StartSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.ErrorHandler.DomainClassId, typeof(global::Caldetix.Studio.Tml.ErrorHandlerSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Confirmation.DomainClassId, typeof(global::Caldetix.Studio.Tml.ConfirmationSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.SubDialog.DomainClassId, typeof(global::Caldetix.Studio.Tml.SubDialogSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Presentation.DomainClassId, typeof(global::Caldetix.Studio.Tml.PresentationSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.AudioPresentation.DomainClassId, typeof(global::Caldetix.Studio.Tml.AudioPresentationSerializer)));
					// PresentationBase gets its own entry with PresentationBaseSerializer,
					// separate from Presentation and its other presentation kinds listed around
					// it.
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.PresentationBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.PresentationBaseSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.MobilePresentation.DomainClassId, typeof(global::Caldetix.Studio.Tml.MobilePresentationSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.WebPresentation.DomainClassId, typeof(global::Caldetix.Studio.Tml.WebPresentationSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Audio.DomainClassId, typeof(global::Caldetix.Studio.Tml.AudioSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Grammar.DomainClassId, typeof(global::Caldetix.Studio.Tml.GrammarSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Record.DomainClassId, typeof(global::Caldetix.Studio.Tml.RecordSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.DomainClassId, typeof(global::Caldetix.Studio.Tml.VoiceApplicationModelHasStatesSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.Transition.DomainClassId, typeof(global::Caldetix.Studio.Tml.TransitionSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.RecoTransition.DomainClassId, typeof(global::Caldetix.Studio.Tml.RecoTransitionSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.DataTransition.DomainClassId, typeof(global::Caldetix.Studio.Tml.DataTransitionSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.FetchHasErrorHandler.DomainClassId, typeof(global::Caldetix.Studio.Tml.FetchHasErrorHandlerSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.UserInputHasErrorHandler.DomainClassId, typeof(global::Caldetix.Studio.Tml.UserInputHasErrorHandlerSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.UserInputHasConfirmation.DomainClassId, typeof(global::Caldetix.Studio.Tml.UserInputHasConfirmationSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.TransitionBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.TransitionBaseSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.TransferHasErrorHandler.DomainClassId, typeof(global::Caldetix.Studio.Tml.TransferHasErrorHandlerSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.PresentationHasPresentationBases.DomainClassId, typeof(global::Caldetix.Studio.Tml.PresentationHasPresentationBasesSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.AudioPresentationHasAudio.DomainClassId, typeof(global::Caldetix.Studio.Tml.AudioPresentationHasAudioSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.AudioPresentationHasGrammars.DomainClassId, typeof(global::Caldetix.Studio.Tml.AudioPresentationHasGrammarsSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.RecordHasErrorHandler.DomainClassId, typeof(global::Caldetix.Studio.Tml.RecordHasErrorHandlerSerializer)));
					// Here the id comes from DataFetchShapeBase while the serializer type is
					// DataFetchShapeSerializer. The same pairing of a Base-suffixed id with the
					// serializer without Base is used for ExitShapeBase, DataDecisionShapeBase,
					// SubDialogShapeBase, UserInputShapeBase and MultiPathTransitionConnectorBase.
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.DataFetchShapeBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.DataFetchShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.ModuleShape.DomainClassId, typeof(global::Caldetix.Studio.Tml.ModuleShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.ExitShapeBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.ExitShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.TransferShape.DomainClassId, typeof(global::Caldetix.Studio.Tml.TransferShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.StartShape.DomainClassId, typeof(global::Caldetix.Studio.Tml.StartShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.ErrorHandlerShape.DomainClassId, typeof(global::Caldetix.Studio.Tml.ErrorHandlerShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.ConfirmationShape.DomainClassId, typeof(global::Caldetix.Studio.Tml.ConfirmationShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.DataDecisionShapeBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.DataDecisionShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.SubDialogShapeBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.SubDialogShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.PresentationShape.DomainClassId, typeof(global::Caldetix.Studio.Tml.PresentationShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.UserInputShapeBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.UserInputShapeSerializer)));
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.RecordShape.DomainClassId, typeof(global::Caldetix.Studio.Tml.RecordShapeSerializer)));
					// TransitionConnector has its own entry, so its id resolves to
					// TransitionConnectorSerializer and not to the multi-path connector serializer
					// below.
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.TransitionConnector.DomainClassId, typeof(global::Caldetix.Studio.Tml.TransitionConnectorSerializer)));
					// MultiPathTransitionConnectorSerializer is registered under
					// MultiPathTransitionConnectorBase.DomainClassId. Its base serializer uses the
					// same id to find the descendant classes it can create. It derives, through
					// MultiPathTransitionConnectorSerializerBase, from the
					// TransitionConnectorSerializer registered just above.
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.DomainClassId, typeof(global::Caldetix.Studio.Tml.MultiPathTransitionConnectorSerializer)));
					// This is the last built-in entry, the 49th. The constant 49 in the capacity
					// above counts exactly these entries and must change if entries are added or
					// removed.
					serializerTypes.Add(new global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(global::Caldetix.Studio.Tml.TmlDiagram.DomainClassId, typeof(global::Caldetix.Studio.Tml.TmlDiagramSerializer)));
					// Custom entries are appended only when there is at least one, and always
					// after all built-in entries.
					if (c > 0) {
						// AddRange copies the items of the read-only collection into the cached
						// list; the collection object itself is not kept.
						serializerTypes.AddRange(customSerializers);
					}
				}				return serializerTypes.AsReadOnly();
			}
		}

		#endregion //AllSerializers method
	}
	#endregion //TmlSerializationBehaviorBase
}
#pragma warning restore 1591
