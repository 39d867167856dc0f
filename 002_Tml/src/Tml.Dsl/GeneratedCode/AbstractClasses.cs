namespace Caldetix.Studio.Tml
{
	using System;
	
	
	#region Caldetix.Studio.Tml.Decision
	/// <summary>
	/// There are no comments for Decision in the schema.
	/// </summary>
	[global::System.CLSCompliantAttribute(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("05c5b7c5-1eee-4356-99e5-2f1eefe6104a")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.Decision.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.Decision.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public class Decision : global::Caldetix.Studio.Tml.Data
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of <see cref="Decision"/>.
		/// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Decision(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null) ? null : store.DefaultPartition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="Decision"/> for use by deserialization.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Decision(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainClass Id for Decision.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x05c5b7c5, 0x1eee, 0x4356, 0x99, 0xe5, 0x2f, 0x1e, 0xef, 0xe6, 0x10, 0x4a);
		#endregion 
		
		#region Property handlers
		
		#region TypePropertyHandler
		/// <summary>
		/// Type domain property id.
		/// </summary>
		public static readonly global::System.Guid TypeDomainPropertyId = new global::System.Guid(0x15c21c8b, 0xf0db, 0x4bdf, 0x96, 0xc3, 0x80, 0x4f, 0x0c, 0xf4, 0x5a, 0x5c);
		
		/// <summary>
		/// Domain Property storage variable.
		/// </summary>
		private global::Caldetix.Studio.Tml.DecisionTypeEnum typePropertyStorage = DecisionTypeEnum.Custom;
		
		/// <summary>
		/// Gets or sets the value of Type domain property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.Decision/Type.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("Caldetix.Studio.Tml.Decision/Type.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.Decision/Type.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(global::Caldetix.Studio.Tml.DecisionTypeEnum.Custom)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("15c21c8b-f0db-4bdf-96c3-804f0cf45a5c")]
		public global::Caldetix.Studio.Tml.DecisionTypeEnum Type
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads return the field directly and raise no events. For a new element the value
				// Custom comes from the field initializer. The DefaultValue attribute only tells
				// designers and serializers what the default is, so the two must be kept the same.
				return typePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the shared handler rather than the field so that change
				// events, and validation where a handler defines it, always run. Assigning
				// typePropertyStorage directly would bypass both.
				TypePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Handler for Type. It carries the property id, reads and writes the storage field, and
		/// raises change notifications around each write. Any enum value is accepted, because no
		/// OnValueChanging check is defined here.
		/// </summary>
		internal sealed class TypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Decision, global::Caldetix.Studio.Tml.DecisionTypeEnum>
		{
			/// <summary>
			/// The private constructor makes the static Instance the only handler object of this
			/// type.
			/// </summary>
			private TypePropertyHandler()
			{
			}
			/// <summary>
			/// Gets the <see cref="global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo"/> for this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must return the same Guid as the DomainObjectId attribute on the Type
					// property. Both identify the same domain property.
					return global::Caldetix.Studio.Tml.Decision.TypeDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to get the property value.</param>
			/// <returns>Domain property value.</returns>
			public sealed override global::Caldetix.Studio.Tml.DecisionTypeEnum GetValue(Decision element)
			{
				// The cast to object makes this a plain reference test, so no == overload on the
				// element type can change the outcome.
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				return element.typePropertyStorage;
			}
			
			/// <summary>
			/// Sets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to set the property value.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(Decision element, global::Caldetix.Studio.Tml.DecisionTypeEnum newValue)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				global::Caldetix.Studio.Tml.DecisionTypeEnum oldValue = this.GetValue(element);
				// An equal value returns without raising either event, so assigning the current
				// value is a no-op and is not validated again.
				if (newValue != oldValue)
				{
					// ValueChanging is raised before the field is written and ValueChanged after
					// it, so listeners see the old value first and the new one second. An
					// exception from OnValueChanging stops the write.
					this.ValueChanging(element, oldValue, newValue);
					// The field is written only between the two notifications. Code that writes it
					// anywhere else skips both events.
					element.typePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// A single shared instance serves every Decision. The handler keeps no per-element
			/// state, because each value lives in the element's own storage field.
			/// </summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();
		}
		#endregion
		
		#region CountPropertyHandler
		/// <summary>
		/// Count domain property id.
		/// </summary>
		public static readonly global::System.Guid CountDomainPropertyId = new global::System.Guid(0xb46bbd7b, 0xa5a2, 0x4670, 0xb2, 0x64, 0xbd, 0xce, 0x7a, 0xc3, 0x54, 0x12);
		
		/// <summary>
		/// Domain Property storage variable.
		/// </summary>
		private short countPropertyStorage = 3;
		
		/// <summary>
		/// Gets or sets the value of Count domain property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.Decision/Count.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("Caldetix.Studio.Tml.Decision/Count.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.Decision/Count.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(3)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("b46bbd7b-a5a2-4670-b264-bdce7ac35412")]
		public short Count
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The starting value 3 comes from the field initializer and must match the
				// DefaultValue(3) attribute. It also lies inside the range the handler accepts.
				return countPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				CountPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Handler for Count. It behaves like the other handlers but adds a range check in
		/// OnValueChanging.
		/// </summary>
		internal sealed class CountPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Decision, short>
		{
			private CountPropertyHandler()
			{
			}
			/// <summary>
			/// Gets the <see cref="global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo"/> for this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must stay equal to the DomainObjectId attribute on Count, since both
					// identify the same domain property.
					return global::Caldetix.Studio.Tml.Decision.CountDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to get the property value.</param>
			/// <returns>Domain property value.</returns>
			public sealed override short GetValue(Decision element)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				return element.countPropertyStorage;
			}
			
			/// <summary>
			/// Sets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to set the property value.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(Decision element, short newValue)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				short oldValue = this.GetValue(element);
				// A value equal to the stored one raises no events and skips the range check.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.countPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Assert values
			/// </summary>
			/// <param name="element">Element on which to check.</param>
			/// <param name="oldValue">Old property value.</param>
			/// <param name="newValue">New property value.</param>
			protected override void OnValueChanging(Decision element, short oldValue, short newValue) {
				// The base call runs before the check, so it also runs for values that are then
				// rejected.
				base.OnValueChanging(element, oldValue, newValue);
				// As with ConfidenceThreshold, the range check is skipped during undo, redo and
				// rollback so that restoring an earlier value is never rejected.
				if(!element.Store.InUndoRedoOrRollback) {
					// Both bounds are inclusive: 1 and 9 pass, while 0, 10 and any negative value
					// fail. The short type allows far more than this, so the range comes only from
					// this check. The field default of 3 lies inside the range, so a new element
					// starts valid without passing through here.
					if(!(newValue >= 1 && newValue <= 9)) {
						// This runs from ValueChanging, which SetValue calls before it writes the
						// field, so a throw here leaves countPropertyStorage at its old value and
						// ValueChanged is never raised.
						throw new global::System.ArgumentOutOfRangeException("Count must be an integer [1-9]");
					}
				}
			}
			public static readonly CountPropertyHandler Instance = new CountPropertyHandler();
		}
		#endregion
		
		#region GlobalPropertyHandler
		/// <summary>
		/// Global domain property id.
		/// </summary>
		public static readonly global::System.Guid GlobalDomainPropertyId = new global::System.Guid(0x1e24c75c, 0x7ed4, 0x404d, 0x97, 0xf0, 0xdd, 0xe9, 0x28, 0x1e, 0x53, 0xf6);
		
		/// <summary>
		/// Domain Property storage variable.
		/// </summary>
		private bool globalPropertyStorage = false;
		
		/// <summary>
		/// Gets or sets the value of Global domain property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.Decision/Global.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("Caldetix.Studio.Tml.Decision/Global.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.Decision/Global.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1e24c75c-7ed4-404d-97f0-dde9281e53f6")]
		public bool Global
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Global has no DefaultValue attribute, so its starting value of false comes only
				// from the field initializer.
				return globalPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				GlobalPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Handler for Global. Any bool is accepted, and events are raised only when the value
		/// actually flips.
		/// </summary>
		internal sealed class GlobalPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Decision, bool>
		{
			private GlobalPropertyHandler()
			{
			}
			/// <summary>
			/// Gets the <see cref="global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo"/> for this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.Decision.GlobalDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to get the property value.</param>
			/// <returns>Domain property value.</returns>
			public sealed override bool GetValue(Decision element)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				return element.globalPropertyStorage;
			}
			
			/// <summary>
			/// Sets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to set the property value.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(Decision element, bool newValue)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				bool oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.globalPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly GlobalPropertyHandler Instance = new GlobalPropertyHandler();
		}
		#endregion
		
		#region ConfidenceThresholdPropertyHandler
		/// <summary>
		/// ConfidenceThreshold domain property id.
		/// </summary>
		public static readonly global::System.Guid ConfidenceThresholdDomainPropertyId = new global::System.Guid(0x9b5eef99, 0x5b83, 0x4ab9, 0x90, 0xb7, 0x69, 0xa6, 0x91, 0x73, 0x52, 0x60);
		
		/// <summary>
		/// Domain Property storage variable.
		/// </summary>
		private string confidenceThresholdPropertyStorage = "0.60";
		
		/// <summary>
		/// Gets or sets the value of ConfidenceThreshold domain property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.Decision/ConfidenceThreshold.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("Caldetix.Studio.Tml.Decision/ConfidenceThreshold.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.Decision/ConfidenceThreshold.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue("0.60")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("9b5eef99-5b83-4ab9-90b7-69a691735260")]
		public string ConfidenceThreshold
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The initial "0.60" matches both the DefaultValue attribute and the pattern the
				// handler checks, so a new element holds an acceptable value before any
				// assignment.
				return confidenceThresholdPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				ConfidenceThresholdPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Handler for ConfidenceThreshold. The value is kept as text, and OnValueChanging
		/// restricts its format rather than parsing it to a number.
		/// </summary>
		internal sealed class ConfidenceThresholdPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Decision, string>
		{
			private ConfidenceThresholdPropertyHandler()
			{
			}
			/// <summary>
			/// Gets the <see cref="global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo"/> for this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must stay equal to the DomainObjectId attribute on ConfidenceThreshold,
					// since both identify the same domain property.
					return global::Caldetix.Studio.Tml.Decision.ConfidenceThresholdDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to get the property value.</param>
			/// <returns>Domain property value.</returns>
			public sealed override string GetValue(Decision element)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				return element.confidenceThresholdPropertyStorage;
			}
			
			/// <summary>
			/// Sets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to set the property value.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(Decision element, string newValue)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				// oldValue is read through GetValue so the null check and the read follow the same
				// path as any other caller.
				string oldValue = this.GetValue(element);
				// For strings != compares the text, so a different instance holding the same
				// characters raises no events and skips validation. Null against null also counts
				// as equal.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.confidenceThresholdPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Assert values
			/// </summary>
			/// <param name="element">Element on which to check.</param>
			/// <param name="oldValue">Old property value.</param>
			/// <param name="newValue">New property value.</param>
			protected override void OnValueChanging(Decision element, string oldValue, string newValue) {
				// The base call runs before the format check, so it also runs for values that are
				// then rejected.
				base.OnValueChanging(element, oldValue, newValue);
				// Undo, redo and rollback put back values the store already held, so the format
				// check is skipped for them and such a restore is never rejected here.
				if(!element.Store.InUndoRedoOrRollback) {
					// The pattern accepts only "0." followed by one or more digits, or "1."
					// followed by one or more zeros. For example "0.60", "0.5", "0.0" and "1.000"
					// pass, while "1", "0", ".5", "1.5", "0,5" and the empty string fail and reach
					// the exception below. A null value makes Regex.Match throw
					// ArgumentNullException before the pattern is tried.
					global::System.Text.RegularExpressions.Match match = global::System.Text.RegularExpressions.Regex.Match(newValue, @"^(0\.\d+|1\.0+)$");
					if(!match.Success) {
						throw new global::System.ArgumentOutOfRangeException("Confidence threshold must be a decimal value from 0.0 to 1.0");
					}
				}
			}
			public static readonly ConfidenceThresholdPropertyHandler Instance = new ConfidenceThresholdPropertyHandler();
		}
		#endregion
		#endregion
	}
	#endregion
	
	#region Caldetix.Studio.Tml.Module
	/// <summary>
	/// There are no comments for Caldetix.Studio.Tml.Module in the schema.
	/// </summary>
	[global::System.CLSCompliantAttribute(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("5cb00060-7334-4fa4-8055-0b99873c7fec")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.Module.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.Module.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public class Module : global::Caldetix.Studio.Tml.State
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of <see cref="Module"/>.
		/// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Module(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null) ? null : store.DefaultPartition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="Module"/> for use by deserialization.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Module(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainClass Id for Module.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x5cb00060, 0x7334, 0x4fa4, 0x80, 0x55, 0x0b, 0x99, 0x87, 0x3c, 0x7f, 0xec);
		#endregion 
		
		#region Property handlers
		#endregion
	}
	#endregion
	
	#region Caldetix.Studio.Tml.Start
	/// <summary>
	/// There are no comments for Caldetix.Studio.Tml.Start in the schema.
	/// </summary>
	[global::System.CLSCompliantAttribute(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("14bf2dc2-8e76-427e-bf50-a9b6c059964c")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.Start.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.Start.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public class Start : global::Caldetix.Studio.Tml.State
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of <see cref="Start"/>.
		/// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Start(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null) ? null : store.DefaultPartition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="Start"/> for use by deserialization.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Start(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainClass Id for Start.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x14bf2dc2, 0x8e76, 0x427e, 0xbf, 0x50, 0xa9, 0xb6, 0xc0, 0x59, 0x96, 0x4c);
		#endregion 
		
		#region Property handlers
		#endregion
	}
	#endregion
	
	#region Caldetix.Studio.Tml.ErrorHandler
	/// <summary>
	/// There are no comments for Caldetix.Studio.Tml.ErrorHandler in the schema.
	/// </summary>
	[global::System.CLSCompliantAttribute(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("0a7f05a3-c440-44f5-b016-9f8e37595328")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.ErrorHandler.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.ErrorHandler.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public class ErrorHandler : global::Caldetix.Studio.Tml.State
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of <see cref="ErrorHandler"/>.
		/// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public ErrorHandler(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null) ? null : store.DefaultPartition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="ErrorHandler"/> for use by deserialization.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public ErrorHandler(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainClass Id for ErrorHandler.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x0a7f05a3, 0xc440, 0x44f5, 0xb0, 0x16, 0x9f, 0x8e, 0x37, 0x59, 0x53, 0x28);
		#endregion 
		
		#region Property handlers
		#endregion
		
		#region Role Players
		
		/// <summary>
		/// Gets or sets the <see cref="global::Caldetix.Studio.Tml.Fetch"/> linked to this <see cref="ErrorHandler"/> via a <see cref="global::Caldetix.Studio.Tml.FetchHasErrorHandler"/>.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.Fetch Fetch
		{
		    [global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The as cast yields null both when no FetchHasErrorHandler link exists for this
				// role and when the linked element is not a Fetch.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId) as global::Caldetix.Studio.Tml.Fetch;
			}
		    [global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Each of the four role properties on ErrorHandler uses a different relationship's
				// role id, so this setter touches only the FetchHasErrorHandler link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.FetchHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="global::Caldetix.Studio.Tml.UserInput"/> linked to this <see cref="ErrorHandler"/> via a <see cref="global::Caldetix.Studio.Tml.UserInputHasErrorHandler"/>.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.UserInput UserInput
		{
		    [global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This returns null when there is no UserInputHasErrorHandler link, or when the
				// linked element is not a UserInput.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId) as global::Caldetix.Studio.Tml.UserInput;
			}
		    [global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="global::Caldetix.Studio.Tml.Transfer"/> linked to this <see cref="ErrorHandler"/> via a <see cref="global::Caldetix.Studio.Tml.TransferHasErrorHandler"/>.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.Transfer Transfer
		{
		    [global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This returns null when there is no TransferHasErrorHandler link, or when the
				// linked element is not a Transfer.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId) as global::Caldetix.Studio.Tml.Transfer;
			}
		    [global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.TransferHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="global::Caldetix.Studio.Tml.Record"/> linked to this <see cref="ErrorHandler"/> via a <see cref="global::Caldetix.Studio.Tml.RecordHasErrorHandler"/>.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.Record Record
		{
		    [global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This returns null when there is no RecordHasErrorHandler link, or when the
				// linked element is not a Record.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId) as global::Caldetix.Studio.Tml.Record;
			}
		    [global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.RecordHasErrorHandler.ErrorHandlerDomainRoleId, value);
			}
		}
		#endregion
	}
	#endregion
	
	#region Caldetix.Studio.Tml.SubDialog
	/// <summary>
	/// There are no comments for Caldetix.Studio.Tml.SubDialog in the schema.
	/// </summary>
	[global::System.CLSCompliantAttribute(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("78dcdde9-0ccf-40c4-9280-af80e2cd1866")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.SubDialog.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.SubDialog.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public class SubDialog : global::Caldetix.Studio.Tml.Fetch
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of <see cref="SubDialog"/>.
		/// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public SubDialog(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null) ? null : store.DefaultPartition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="SubDialog"/> for use by deserialization.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public SubDialog(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainClass Id for SubDialog.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x78dcdde9, 0x0ccf, 0x40c4, 0x92, 0x80, 0xaf, 0x80, 0xe2, 0xcd, 0x18, 0x66);
		#endregion 
		
		#region Property handlers
		#endregion
	}
	#endregion
	
	#region Caldetix.Studio.Tml.PresentationBase
	/// <summary>
	/// There are no comments for PresentationBase in the schema.
	/// </summary>
	[global::System.CLSCompliantAttribute(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("994f380b-cffe-411f-a267-25916e511ba5")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.PresentationBase.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.PresentationBase.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public abstract class PresentationBase : global::Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of <see cref="PresentationBase"/> for use by deserialization.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected PresentationBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainClass Id for PresentationBase.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x994f380b, 0xcffe, 0x411f, 0xa2, 0x67, 0x25, 0x91, 0x6e, 0x51, 0x1b, 0xa5);
		#endregion 
		
		#region Properties
		#region LanguagePropertyHandler
		/// <summary>
		/// Language domain property id.
		/// </summary>
		public static readonly global::System.Guid LanguageDomainPropertyId = new global::System.Guid(0xc188e4bc, 0x25dc, 0x4bdd, 0x9c, 0x1d, 0x2b, 0xd0, 0xe6, 0x59, 0x95, 0x4d);
		
		/// <summary>
		/// Domain Property storage variable.
		/// </summary>
		private string languagePropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the value of Language domain property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.PresentationBase/Language.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.PresentationBase/Language.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c188e4bc-25dc-4bdd-9c1d-2bd0e659954d")]
		public string Language
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Language starts as the empty string rather than null. A later assignment can
				// still store null, because the handler does not check the value.
				return languagePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// ReadOnly(true) only marks Language as read-only in designers such as the
				// property grid. Code can still assign it through this setter and the handler.
				LanguagePropertyHandler.Instance.SetValue(this, value);
			}
		}
		internal sealed class LanguagePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<PresentationBase, string>
		{
			private LanguagePropertyHandler()
			{
			}
			/// <summary>
			/// Gets the <see cref="global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo"/> for this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.PresentationBase.LanguageDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to get the property value.</param>
			/// <returns>Domain property value.</returns>
			public sealed override string GetValue(PresentationBase element)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				return element.languagePropertyStorage;
			}
			
			/// <summary>
			/// Sets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to set the property value.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(PresentationBase element, string newValue)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.languagePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly LanguagePropertyHandler Instance = new LanguagePropertyHandler();
		}
		#endregion
		
		#region ModalityPropertyHandler
		/// <summary>
		/// Modality domain property id.
		/// </summary>
		public static readonly global::System.Guid ModalityDomainPropertyId = new global::System.Guid(0x342053e8, 0x6c0d, 0x4ae0, 0xb8, 0x5a, 0xef, 0x2d, 0xb3, 0x29, 0x38, 0x24);
		
		/// <summary>
		/// Domain Property storage variable.
		/// </summary>
		private string modalityPropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the value of Modality domain property.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.PresentationBase/Modality.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.PresentationBase/Modality.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("342053e8-6c0d-4ae0-b85a-ef2db3293824")]
		public string Modality
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return modalityPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// ReadOnly(true) affects only designers, and this setter still writes Modality
				// through the handler. There is no format check, so any string, including null, is
				// stored.
				ModalityPropertyHandler.Instance.SetValue(this, value);
			}
		}
		internal sealed class ModalityPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<PresentationBase, string>
		{
			private ModalityPropertyHandler()
			{
			}
			/// <summary>
			/// Gets the <see cref="global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo"/> for this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::Caldetix.Studio.Tml.PresentationBase.ModalityDomainPropertyId;
				}
			}
			/// <summary>
			/// Gets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to get the property value.</param>
			/// <returns>Domain property value.</returns>
			public sealed override string GetValue(PresentationBase element)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				return element.modalityPropertyStorage;
			}
			
			/// <summary>
			/// Sets the domain property value for the specified domain element.
			/// </summary>
			/// <param name="element">Element on which to set the property value.</param>
			/// <param name="newValue">New property value.</param>
			public sealed override void SetValue(PresentationBase element, string newValue)
			{
				if ((object)element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.modalityPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly ModalityPropertyHandler Instance = new ModalityPropertyHandler();
		}
		#endregion
		#endregion
		
		#region Role Players
		
		/// <summary>
		/// Gets or sets the <see cref="global::Caldetix.Studio.Tml.Presentation"/> linked to this <see cref="PresentationBase"/> via a <see cref="global::Caldetix.Studio.Tml.PresentationHasPresentationBases"/>.
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.Presentation Presentation
		{
		    [global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This returns null when the element has no PresentationHasPresentationBases link,
				// or when the linked element is not a Presentation.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId) as global::Caldetix.Studio.Tml.Presentation;
			}
		    [global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId, value);
			}
		}
		#endregion
	}
	#endregion
}
