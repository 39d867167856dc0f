using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling;
using DslDiagrams = Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	#region Record domain class

	/// <summary>
	/// A presentation that records the caller's input.
	/// </summary>
	[CLSCompliant(true)]
	[DomainObjectId("5f667976-eab8-448f-80eb-4199224d456d")]
	[DisplayNameResource("Caldetix.Studio.Tml.Record.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.Record.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[ValidationState(ValidationState.Enabled)]
	public class Record : Presentation
	{
		#region Constructor, domain class Id

		/// <summary>
		/// Record domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x5f667976, 0xeab8, 0x448f, 0x80, 0xeb, 0x41, 0x99, 0x22, 0x4d, 0x45, 0x6d);
		#endregion

		#region Constructor

		/// <summary>
        /// Creates a standalone Record instance in the given Store.
        /// </summary>
        /// <param name="store">Store where the instance is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/values pairs to set once the instance is created.</param>
		public Record(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : this((store == null) ? null : store.DefaultPartition, propertyAssignments)
        { 
        }


		/// <summary>
        /// Creates a Record instance in the given Partition.
        /// </summary>
        /// <param name="partition">Partition where the instance is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/values pairs to set once the instance is created.</param>
		public Record(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        { 
        }

		#endregion

		#region Domain Properties

		#region Beep

		/// <summary>
		/// DomainProperty Id for Beep.
		/// </summary>
		public static readonly global::System.Guid BeepDomainPropertyId = new System.Guid(0x95ef78da, 0xc2e8, 0x4b98, 0xa4, 0xbe, 0xe8, 0xf6, 0xb5, 0x3e, 0x62, 0x43);

		/// <summary>
		/// Storage for Beep.
		/// </summary>
		private bool beepPropertyStorage = true;

		/// <summary>
		/// Gets or sets the value of the Beep domain property.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("95ef78da-c2e8-4b98-a4be-e8f6b53e6243")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Record/Beep.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Record/Beep.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Record/Beep.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public bool Beep
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				// This reads the backing field directly and raises no notifications.
				return this.beepPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The setter goes through the handler so that ValueChanging and ValueChanged run.
				// Writing the field directly would skip both.
				global::Caldetix.Studio.Tml.Record.BeepPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// This is a singleton handler. The private constructor forces every caller to use
		/// Instance.
		/// </summary>
		internal sealed class BeepPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Record, bool>
		{
			private BeepPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the Beep domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Record.BeepDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the Beep domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the Beep domain property.</param>
			public sealed override bool GetValue(Record element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.beepPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the Beep domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the Beep domain property.</param>
			/// <param name="newValue">The new value of the Beep domain property.</param>
			public sealed override void SetValue(Record element, bool newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				bool oldValue = this.GetValue(element);

				// Setting the current value again does nothing, so no change events are raised.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the field is written. If a handler throws there,
					// the stored value stays unchanged.
					this.ValueChanging(element, oldValue, newValue);
					element.beepPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly BeepPropertyHandler Instance = new BeepPropertyHandler();
		}
		#endregion

		#region MaxSilence

		/// <summary>
		/// DomainProperty Id for MaxSilence.
		/// </summary>
		public static readonly global::System.Guid MaxSilenceDomainPropertyId = new System.Guid(0x61d9fbb0, 0xc660, 0x4669, 0xb6, 0xa1, 0x1a, 0x13, 0x88, 0x93, 0xa1, 0xe9);

		/// <summary>
		/// Storage for MaxSilence.
		/// </summary>
		private short maxSilencePropertyStorage = 2;

		/// <summary>
		/// Gets or sets the value of the MaxSilence domain property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("61d9fbb0-c660-4669-b6a1-1a138893a1e9")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Record/MaxSilence.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Record/MaxSilence.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(2)]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Record/MaxSilence.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public short MaxSilence
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				// MaxSilence defaults to 2 seconds, which lies inside the accepted range. The
				// field initializer and the DefaultValue attribute must agree.
				return this.maxSilencePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Record.MaxSilencePropertyHandler.Instance.SetValue(this, value);
			}
		}

		internal sealed class MaxSilencePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Record, short>
		{
			/// <summary>
			/// Rejects values outside 1 to 1800 seconds unless the store is undoing, redoing or rolling back.
			/// </summary>
			protected override void OnValueChanging(Record element, short oldValue, short newValue)
			{
				base.OnValueChanging(element, oldValue, newValue);

				// During undo, redo or rollback the store is restoring an earlier value. The range
				// check is skipped so that restoring can never fail.
				if (!element.Store.InUndoRedoOrRollback)
				{
					// The range is inclusive: 1 and 1800 are accepted, while 0 and 1801 throw.
					// 1800 seconds is 30 minutes.
					if (newValue < 1 || newValue > 1800)
					{
						throw new ArgumentOutOfRangeException("Maximum Silence must be an integer [1-1800] seconds");
					}
				}
			}

			private MaxSilencePropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the MaxSilence domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Record.MaxSilenceDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the MaxSilence domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the MaxSilence domain property.</param>
			public sealed override short GetValue(Record element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.maxSilencePropertyStorage;
			}

			/// <summary>
			/// Sets the value of the MaxSilence domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the MaxSilence domain property.</param>
			/// <param name="newValue">The new value of the MaxSilence domain property.</param>
			public sealed override void SetValue(Record element, short newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				short oldValue = this.GetValue(element);

				// A value equal to the stored one never reaches OnValueChanging, so it is not
				// re-validated.
				if (newValue != oldValue)
				{
					// OnValueChanging holds the range check. An out-of-range value throws here,
					// before the field is written, and so is never stored.
					this.ValueChanging(element, oldValue, newValue);
					element.maxSilencePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly MaxSilencePropertyHandler Instance = new MaxSilencePropertyHandler();

}

		#endregion

		#region MaxDuration

		/// <summary>
		/// DomainProperty Id for MaxDuration.
		/// </summary>
		public static readonly global::System.Guid MaxDurationDomainPropertyId = new System.Guid(0x9a6b0a54, 0xb285, 0x4a72, 0xbd, 0x20, 0xd, 0x10, 0xd7, 0x3c, 0x84, 0x3a);

		/// <summary>
		/// Storage for MaxDuration.
		/// </summary>
		private short maxDurationPropertyStorage = 300;

		/// <summary>
		/// Gets or sets the value of the MaxDuration domain property.
		/// The maximum length of the recording in seconds.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("9a6b0a54-b285-4a72-bd20-0d10d73c843a")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Record/MaxDuration.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Record/MaxDuration.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(300)]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Record/MaxDuration.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public short MaxDuration
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				// MaxDuration defaults to 300 seconds, which is 5 minutes. The field initializer
				// and the DefaultValue attribute must agree.
				return this.maxDurationPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.Record.MaxDurationPropertyHandler.Instance.SetValue(this, value);
			}
		}

		internal sealed class MaxDurationPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Record, short>
		{
			/// <summary>
			/// Rejects values outside 1 to 1800 seconds unless the store is undoing, redoing or rolling back.
			/// </summary>
			protected override void OnValueChanging(Record element, short oldValue, short newValue)
			{
				base.OnValueChanging(element, oldValue, newValue);

				// The range check is skipped during undo, redo or rollback so that restoring an
				// earlier value cannot fail.
				if (!element.Store.InUndoRedoOrRollback)
				{
					// The range is the same inclusive 1 to 1800 seconds as MaxSilence. MaxDuration
					// is not checked against MaxSilence.
					if (newValue < 1 || newValue > 1800)
					{
						throw new ArgumentOutOfRangeException("Maximum Duration must be an integer [1-1800] seconds");
					}
				}
			}

			private MaxDurationPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the DomainPropertyId for the MaxDuration domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get	
				{
					return global::Caldetix.Studio.Tml.Record.MaxDurationDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the value of the MaxDuration domain property.
			/// </summary>
			/// <param name="element">Element on which to get the value of the MaxDuration domain property.</param>
			public sealed override short GetValue(Record element)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				return element.maxDurationPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the MaxDuration domain property.
			/// </summary>
			/// <param name="element">Element on which to set the value of the MaxDuration domain property.</param>
			/// <param name="newValue">The new value of the MaxDuration domain property.</param>
			public sealed override void SetValue(Record element, short newValue)
			{
				if (element == null)
				{
					 throw new ArgumentNullException("element");
				}
				// get oldValue here and pass it to ValueChanged()
				// so that it is available for inheritors overriding ValueChanged()
				short oldValue = this.GetValue(element);

				if (newValue != oldValue)
				{
					// OnValueChanging runs first, so a rejected value leaves the stored duration
					// unchanged.
					this.ValueChanging(element, oldValue, newValue);
					element.maxDurationPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>Singleton instance.</summary>
			public static readonly MaxDurationPropertyHandler Instance = new MaxDurationPropertyHandler();

}

		#endregion
		#endregion

		#region Relationship properties
		/// <summary>
		/// Gets or sets the ErrorHandler in a RecordHasErrorHandler relationship.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.ErrorHandler ErrorHandler
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get	
			{
				// This returns null when no RecordHasErrorHandler link exists. The multiplicity
				// validation below reports that case as an error.
				return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId) as global::Caldetix.Studio.Tml.ErrorHandler;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The linked ErrorHandler is set through the Record role of RecordHasErrorHandler.
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId, value);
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
				// A null prototype group is rejected outright. A null root element falls through
				// to the base class instead.
				throw new ArgumentNullException("elementGroupPrototype");
			}
			if (rootElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassInfo rootElementClassInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				// Any class derived from ErrorHandler is accepted only while no handler is linked,
				// which keeps a record at one error handler at most.
				if (rootElementClassInfo.IsDerivedFrom(Caldetix.Studio.Tml.ErrorHandler.DomainClassId))
				{
					if (this.ErrorHandler != null)
					{
						return false;
					}
					return true;
				}
			}
			// Root elements that are not ErrorHandlers are left to the base class to decide.
			return base.CanMerge(rootElement, elementGroupPrototype);
		}

		/// <summary>
		/// Called before merging source element into the grouped target element. You can use this method to 
		/// modify newly created ModelElements before they are handled by parent/child InLink/OutLink relationships
		/// and role player property associations.
		/// </summary>
		/// <param name="sourceElement">The source element being merged.</param>
		/// <param name="elementGroup">An ElementGroup with which to merge elements and relationships.</param>
		protected override void MergeRelate(Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			// An ErrorHandler source is linked through the ErrorHandler property. Any other
			// element goes to the base class.
			Caldetix.Studio.Tml.ErrorHandler errorHandler = sourceElement as Caldetix.Studio.Tml.ErrorHandler;
			if (errorHandler != null)
			{
				this.ErrorHandler = errorHandler;
			}
			else base.MergeRelate(sourceElement, elementGroup);
		}

		/// <summary>
		/// Called before the source element is deleted as part of a merge.You can use this method to manipulate merged 
		/// aspects of the source element (such as parent/child relationships) before the source element is deleted.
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
				// This removes every link between this record and that handler. The two role ids
				// stop deletion from propagating, so only the links go and both elements remain.
				foreach (Caldetix.Studio.Tml.RecordHasErrorHandler link in Caldetix.Studio.Tml.RecordHasErrorHandler.GetLinks(this, errorHandler))
				{
					link.Delete(Caldetix.Studio.Tml.RecordHasErrorHandler.RecordDomainRoleId, Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId);
				}
			}
			else base.MergeDisconnect(sourceElement);
		}
		#endregion

		#region ValidateRecordMultiplicity

		/// <summary>
		/// Validates the Record multiplicity for related ErrorHandler element.
		/// </summary>
		/// <remarks>Called in the <see cref="ValidationCategories.Menu"/>, <see cref="ValidationCategories.Open"/> and <see cref="ValidationCategories.Save"/> ValidationCategories.</remarks>
		[ValidationMethod(ValidationCategories.Menu | ValidationCategories.Open | ValidationCategories.Save)]
		private void ValidateRecordMultiplicity(ValidationContext context)
		{
			// A record with no error handler is logged as an Error with code DSL0001. This check
			// runs on menu validation, open and save.
			if (this.ErrorHandler == null)
			{
				// "Record", the record's Name and "ErrorHandler" fill the placeholders of the
				// resource string, in that order.
				context.LogViolation(ViolationType.Error, string.Format(CultureInfo.CurrentCulture, global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "Record", this.Name, "ErrorHandler"), "DSL0001", this);
				return;
			}
		}

		#endregion
	}
	#endregion
}
