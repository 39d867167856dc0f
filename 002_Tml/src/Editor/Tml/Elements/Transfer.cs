using System;
using System.Globalization;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
	#region Transfer domain class

	/// <summary>
	/// A state that transfers the call to another destination.
	/// </summary>
	[CLSCompliant(true)]
	[DomainObjectId("1788e70e-43b0-40b3-9171-851867f3fa94")]
	[DisplayNameResource("Caldetix.Studio.Tml.Transfer.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.Transfer.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[ValidationState(ValidationState.Enabled)]
	public class Transfer : State
	{
		#region Constructor, domain class Id

		/// <summary>
		/// Transfer domain class Id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x1788e70e, 0x43b0, 0x40b3, 0x91, 0x71, 0x85, 0x18, 0x67, 0xf3, 0xfa, 0x94);
		#endregion

		#region Constructor

		/// <summary>
        /// Creates a standalone Transfer instance in the given Store.
        /// </summary>
        /// <param name="store">Store where the instance is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/values pairs to set once the instance is created.</param>
		public Transfer(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : this((store == null) ? null : store.DefaultPartition, propertyAssignments)
        { 
        }


		/// <summary>
        /// Creates a Transfer instance in the given Partition.
        /// </summary>
        /// <param name="partition">Partition where the instance is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/values pairs to set once the instance is created.</param>
		public Transfer(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        { 
        }

		#endregion

		#region Domain Properties

		#region Destination

		/// <summary>
		/// DomainProperty Id for Destination.
		/// </summary>
		public static readonly global::System.Guid DestinationDomainPropertyId = new System.Guid(0x809efabf, 0xcaa3, 0x4256, 0x98, 0x1a, 0x40, 0xaa, 0x95, 0x7d, 0x32, 0xc1);

		/// <summary>
		/// Storage for Destination.
		/// </summary>
		private string destinationPropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of the Destination domain property.
		/// The number or URI the call is transferred to.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("809efabf-caa3-4256-981a-40aa957d32c1")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Transfer/Destination.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Transfer/Destination.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Transfer/Destination.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string Destination
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				return this.destinationPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Transfer.DestinationPropertyHandler.Instance.SetValue(this, value);
			}
		}

		internal sealed class DestinationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Transfer, string>
		{
			private DestinationPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the Destination domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Transfer.DestinationDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the Destination domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the Destination domain property.</param>
			public sealed override string GetValue(Transfer element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.destinationPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the Destination domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the Destination domain property.</param>
			/// <param name="newValue">The new value of the Destination domain property.</param>
			public sealed override void SetValue(Transfer element, string newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				string oldValue = this.GetValue(element);

				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.destinationPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly DestinationPropertyHandler Instance = new DestinationPropertyHandler();
		}
		#endregion

		#region Type

		/// <summary>
		/// DomainProperty Id for Type.
		/// </summary>
		public static readonly global::System.Guid TypeDomainPropertyId = new System.Guid(0x8c6c8b72, 0x7429, 0x461a, 0xa3, 0x5d, 0x1b, 0x71, 0x7a, 0x62, 0x4a, 0xb1);

		/// <summary>
		/// Storage for Type.
		/// </summary>
		private global::Caldetix.Studio.Tml.TransferTypeEnum typePropertyStorage = global::Caldetix.Studio.Tml.TransferTypeEnum.Bridge;

		/// <summary>
		/// Gets or sets the value of the Type domain property.
		/// Bridge transfers return to the application; other transfers end it.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(global::Caldetix.Studio.Tml.TransferTypeEnum.Bridge)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8c6c8b72-7429-461a-a35d-1b717a624ab1")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Transfer/Type.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Transfer/Type.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Transfer/Type.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public global::Caldetix.Studio.Tml.TransferTypeEnum Type
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				return this.typePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Transfer.TypePropertyHandler.Instance.SetValue(this, value);
			}
		}

		internal sealed class TypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Transfer, global::Caldetix.Studio.Tml.TransferTypeEnum>
		{
			private TypePropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the Type domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Transfer.TypeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the Type domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the Type domain property.</param>
			public sealed override global::Caldetix.Studio.Tml.TransferTypeEnum GetValue(Transfer element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.typePropertyStorage;
			}

			/// <summary>
			/// Sets the value of the Type domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the Type domain property.</param>
			/// <param name="newValue">The new value of the Type domain property.</param>
			public sealed override void SetValue(Transfer element, global::Caldetix.Studio.Tml.TransferTypeEnum newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				global::Caldetix.Studio.Tml.TransferTypeEnum oldValue = this.GetValue(element);

				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();
		}
		#endregion

		#region TransferAudio

		/// <summary>
		/// DomainProperty Id for TransferAudio.
		/// </summary>
		public static readonly global::System.Guid TransferAudioDomainPropertyId = new System.Guid(0xa436605e, 0xd676, 0x42be, 0xb0, 0xa3, 0x47, 0xe4, 0xef, 0x70, 0x17, 0xf6);

		/// <summary>
		/// Storage for TransferAudio.
		/// </summary>
		private string transferAudioPropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of the TransferAudio domain property.
		/// Audio played while the transfer is connecting.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("a436605e-d676-42be-b0a3-47e4ef7017f6")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Transfer/TransferAudio.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Transfer/TransferAudio.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Transfer/TransferAudio.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string TransferAudio
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				return this.transferAudioPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Transfer.TransferAudioPropertyHandler.Instance.SetValue(this, value);
			}
		}

		internal sealed class TransferAudioPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Transfer, string>
		{
			private TransferAudioPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the TransferAudio domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Transfer.TransferAudioDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the TransferAudio domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the TransferAudio domain property.</param>
			public sealed override string GetValue(Transfer element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.transferAudioPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the TransferAudio domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the TransferAudio domain property.</param>
			/// <param name="newValue">The new value of the TransferAudio domain property.</param>
			public sealed override void SetValue(Transfer element, string newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				string oldValue = this.GetValue(element);

				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.transferAudioPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly TransferAudioPropertyHandler Instance = new TransferAudioPropertyHandler();
		}
		#endregion

		#region DTMFTermination

		/// <summary>
		/// DomainProperty Id for DTMFTermination.
		/// </summary>
		public static readonly global::System.Guid DTMFTerminationDomainPropertyId = new System.Guid(0xda48de8b, 0xfba2, 0x4ad2, 0x96, 0xa2, 0xb1, 0xf8, 0x66, 0x75, 0x5a, 0xf5);

		/// <summary>
		/// Storage for DTMFTermination.
		/// </summary>
		private string dTMFTerminationPropertyStorage = "**";

		/// <summary>
		/// Gets or sets the value of the DTMFTermination domain property.
		/// DTMF keys that end a bridge transfer.
		/// </summary>
		[global::System.ComponentModel.DefaultValue("**")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("da48de8b-fba2-4ad2-96a2-b1f866755af5")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Transfer/DTMFTermination.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Transfer/DTMFTermination.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Transfer/DTMFTermination.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string DTMFTermination
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				return this.dTMFTerminationPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Transfer.DTMFTerminationPropertyHandler.Instance.SetValue(this, value);
			}
		}

		internal sealed class DTMFTerminationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Transfer, string>
		{
			/// <summary>
			/// Rejects a value that is not a DTMF string (0-9, # and *, or empty) unless the store is undoing, redoing or rolling back.
			/// </summary>
			protected override void OnValueChanging(Transfer element, string oldValue, string newValue)
			{
				base.OnValueChanging(element, oldValue, newValue);

				if (!element.Store.InUndoRedoOrRollback)
				{
					if (newValue.Length > 0 && !System.Text.RegularExpressions.Regex.IsMatch(newValue, "^[0-9#*]+$"))
					{
						throw new ArgumentOutOfRangeException("DTMF Termination must be a DTMF string '0-9#* (or empty)'");
					}
				}
			}

			private DTMFTerminationPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the DTMFTermination domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Transfer.DTMFTerminationDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the DTMFTermination domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the DTMFTermination domain property.</param>
			public sealed override string GetValue(Transfer element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.dTMFTerminationPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the DTMFTermination domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the DTMFTermination domain property.</param>
			/// <param name="newValue">The new value of the DTMFTermination domain property.</param>
			public sealed override void SetValue(Transfer element, string newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				string oldValue = this.GetValue(element);

				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.dTMFTerminationPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly DTMFTerminationPropertyHandler Instance = new DTMFTerminationPropertyHandler();
		}
		#endregion

		#region VoiceTermination

		/// <summary>
		/// DomainProperty Id for VoiceTermination.
		/// </summary>
		public static readonly global::System.Guid VoiceTerminationDomainPropertyId = new System.Guid(0x3055acfe, 0x1c71, 0x4e7d, 0xa4, 0xec, 0xa2, 0xc9, 0x61, 0xd2, 0x80, 0x43);

		/// <summary>
		/// Storage for VoiceTermination.
		/// </summary>
		private string voiceTerminationPropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of the VoiceTermination domain property.
		/// Spoken phrase that ends a bridge transfer.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("3055acfe-1c71-4e7d-a4ec-a2c961d28043")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Transfer/VoiceTermination.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Transfer/VoiceTermination.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Transfer/VoiceTermination.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string VoiceTermination
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				return this.voiceTerminationPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Transfer.VoiceTerminationPropertyHandler.Instance.SetValue(this, value);
			}
		}

		internal sealed class VoiceTerminationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Transfer, string>
		{
			private VoiceTerminationPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the VoiceTermination domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Transfer.VoiceTerminationDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the VoiceTermination domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the VoiceTermination domain property.</param>
			public sealed override string GetValue(Transfer element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.voiceTerminationPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the VoiceTermination domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the VoiceTermination domain property.</param>
			/// <param name="newValue">The new value of the VoiceTermination domain property.</param>
			public sealed override void SetValue(Transfer element, string newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				string oldValue = this.GetValue(element);

				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.voiceTerminationPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly VoiceTerminationPropertyHandler Instance = new VoiceTerminationPropertyHandler();
		}
		#endregion

		#endregion

		#region Relationship properties
		/// <summary>
		/// Gets or sets the ErrorHandler in a TransferHasErrorHandler relationship.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId) as global::Caldetix.Studio.Tml.ErrorHandler;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId, value);
			}
		}
		#endregion

		#region Merge
		/// <summary>
		/// Returns whether the source prototype element can be merged into this target element.
		/// </summary>
		/// <param name="rootElement">Prototype element which is the root of the element group being merged.</param>
		/// <param name="elementGroupPrototype"> The element group to be merged.</param>
		/// <returns>True if this target element can be merged from the source element; False otherwise.</returns>
		protected override bool CanMerge(Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
		{
			if (elementGroupPrototype == null)
			{
				throw new ArgumentNullException("elementGroupPrototype");
			}
			if (rootElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassInfo rootElementClassInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				if (rootElementClassInfo.IsDerivedFrom(Caldetix.Studio.Tml.ErrorHandler.DomainClassId))
				{
					if (this.ErrorHandler != null)
					{
						return false;
					}
					return true;
				}
			}
			return base.CanMerge(rootElement, elementGroupPrototype);
		}

		/// <summary>
		/// Called before merging source element into the grouped target element.
		/// </summary>
		/// <param name="sourceElement">The source element being merged.</param>
		/// <param name="elementGroup">An ElementGroup with which to merge elements and relationships.</param>
		protected override void MergeRelate(Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			Caldetix.Studio.Tml.ErrorHandler errorHandler = sourceElement as Caldetix.Studio.Tml.ErrorHandler;
			if (errorHandler != null)
			{
				this.ErrorHandler = errorHandler;
			}
			else base.MergeRelate(sourceElement, elementGroup);
		}

		/// <summary>
		/// Called before the source element is deleted as part of a merge.
		/// </summary>
		/// <param name="sourceElement">The merged source element to be deleted.</param>
		protected override void MergeDisconnect(Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
		{
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			Caldetix.Studio.Tml.ErrorHandler errorHandler = sourceElement as Caldetix.Studio.Tml.ErrorHandler;
			if (errorHandler != null)
			{
				foreach (Caldetix.Studio.Tml.TransferHasErrorHandler link in Caldetix.Studio.Tml.TransferHasErrorHandler.GetLinks(this, errorHandler))
				{
					link.Delete(Caldetix.Studio.Tml.TransferHasErrorHandler.TransferDomainRoleId, Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId);
				}
			}
			else base.MergeDisconnect(sourceElement);
		}
		#endregion

		#region ValidateTransferMultiplicity

		/// <summary>
		/// Validates the Transfer multiplicity for related ErrorHandler element.
		/// </summary>
		/// <remarks>Called in the <see cref="ValidationCategories.Menu"/>, <see cref="ValidationCategories.Open"/> and <see cref="ValidationCategories.Save"/> ValidationCategories.</remarks>
		[ValidationMethod(ValidationCategories.Menu | ValidationCategories.Open | ValidationCategories.Save)]
		private void ValidateTransferMultiplicity(ValidationContext context)
		{
			if (this.ErrorHandler == null)
			{
				context.LogViolation(ViolationType.Error, string.Format(CultureInfo.CurrentCulture, global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "Transfer", this.Name, "ErrorHandler"), "DSL0001", this);
				return;
			}
		}

		#endregion
	}
	#endregion
}
