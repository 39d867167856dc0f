namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// DomainClass Confirmation.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("47cefa70-1b39-4326-83ac-9d0416ef6fca")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Confirmation.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Confirmation.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[System.Diagnostics.DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	public class Confirmation : global::Microsoft.VisualStudio.Modeling.ModelElement
	{
		
		#region Public Properties

		/// <summary>
		/// Returns the value of EncodedName.
		/// </summary>
		public string GetEncodedNameValue()
		{
			// Computed from the current Name on each read and never stored, so it cannot fall out
			// of step with Name.
			return global::Caldetix.Studio.Tml.NavigationHelper.EncodeName(this.Name);
		}

		#endregion
		#region Constructor, domain model reference
		
		/// <summary>
		/// Confirmation domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x47cefa70, 0x1b39, 0x4326, 0x83, 0xac, 0x9d, 0x04, 0x16, 0xef, 0x6f, 0xca);
	
		/// <summary>
		/// Constructor called when the model is being loaded or this element
		/// is being copied. If your domain class has business rules and 
		/// you call CreateElement you can call rules manually from here.
		/// </summary>
		public Confirmation(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null) ? (global::Microsoft.VisualStudio.Modeling.Partition)null : store.DefaultPartition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Constructor called when the model is being loaded or this element
		/// is being copied. If your domain class has business rules and 
		/// you call CreateElement you can call rules manually from here.
		/// </summary>
		public Confirmation(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		
		#endregion

		#region Domain Properties
		
		#region Name domain property code (Read/Write)
		
		/// <summary>
		/// Name domain property's value.
		/// </summary>
		private string namePropertyStorage = string.Empty;
		
		/// <summary>
		/// Name domain property's domain property Id.
		/// </summary>
		public static readonly global::System.Guid NameDomainPropertyId = new global::System.Guid(0x7170c25c, 0x3c59, 0x427b, 0x8e, 0x2d, 0x94, 0x7d, 0x15, 0x20, 0xa1, 0x45);
		
		/// <summary>
		/// Gets or sets the value of the Name domain property. 
		/// The Name of the Confirmation
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("7170c25c-3c59-427b-8e2d-947d1520a145")]
		[global::Microsoft.VisualStudio.Modeling.ElementName]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Confirmation/Name.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Confirmation/Name.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.Confirmation/Name.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string Name
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.namePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Goes through the handler so the store sees ValueChanging and ValueChanged.
				// Writing namePropertyStorage directly would bypass those notifications.
				global::Caldetix.Studio.Tml.Confirmation.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// NamePropertyHandler
		/// </summary>
		internal sealed class NamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.Confirmation, string>
		{
			
			/// <summary>
			/// Private ctor.
			/// </summary>
			private NamePropertyHandler()
				: base()
			{
			}
			
			/// <summary>
			/// Returns the Id of the property this handler is meant for.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return Caldetix.Studio.Tml.Confirmation.NameDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Returns the value of the property.
			/// </summary>
			public sealed override string GetValue(global::Caldetix.Studio.Tml.Confirmation element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.namePropertyStorage;
			}
			
			/// <summary>
			/// Sets the Value of this property
			/// </summary>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.Confirmation element, string newValue)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// String comparison is by value, so assigning an equal name raises no change
				// events.
				if ((newValue != oldValue))
				{
					// The order matters: ValueChanging runs while the old value is still stored,
					// and ValueChanged runs after the storage holds the new one.
					base.ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Propertyvalue handler instance.
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Confirmation.NamePropertyHandler Instance = new global::Caldetix.Studio.Tml.Confirmation.NamePropertyHandler();
		}
		#endregion


		#region EncodedName calculated property code
		/// <summary>
		/// EncodedName domain property's domain property Id.
		/// </summary>
		public static readonly global::System.Guid EncodedNameDomainPropertyId = new global::System.Guid(0x8f89ce24, 0x20b0, 0x4017, 0x8d, 0xbd, 0xd4, 0xf7, 0x96, 0x76, 0xe1, 0x8e);
		
		/// <summary>
		/// Gets the value of the EncodedName domain property. 
		/// </summary>
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8f89ce24-20b0-4017-8dbd-d4f79676e18e")]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.Confirmation/EncodedName.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.Confirmation/EncodedName.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public string EncodedName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Calculated property with no setter. The value always comes from
				// GetEncodedNameValue.
				return global::Caldetix.Studio.Tml.Confirmation.EncodedNamePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// EncodedNamePropertyHandler
		/// </summary>
		internal sealed class EncodedNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<global::Caldetix.Studio.Tml.Confirmation, string>
		{
		
			/// <summary>
			///  Private CTOR
			/// </summary>
			private EncodedNamePropertyHandler()
				 : base()
			{
			}

			/// <summary>
			/// Returns the Id of the property this handler is meant for.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return Caldetix.Studio.Tml.Confirmation.EncodedNameDomainPropertyId;
				}
			}

			/// <summary>
			/// Returns the value of the property.
			/// </summary>
			public sealed override string GetValue(global::Caldetix.Studio.Tml.Confirmation element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.GetEncodedNameValue();
			}

			/// <summary>
			///  Property value handler instance
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.Confirmation.EncodedNamePropertyHandler Instance = new global::Caldetix.Studio.Tml.Confirmation.EncodedNamePropertyHandler();
		}
		#endregion

		#endregion
		#region Linkages
		#region Forward navigating domain properties
		/// <summary>
		/// Gets the UserInput in the UserInputHasConfirmation relationship
		/// </summary>
		public virtual global::Caldetix.Studio.Tml.UserInput UserInput
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null when no UserInputHasConfirmation link exists, and also when the linked
				// element is not a UserInput.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId) as global::Caldetix.Studio.Tml.UserInput;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.UserInputHasConfirmation.ConfirmationDomainRoleId, value);
			}
		}
		#endregion
		#endregion
	}
	/// <summary>
	/// DomainClass MultiPathTransitionConnectorBase.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("fbb9adc7-5ca5-45bb-87bd-6b62b1ba1aad")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.MultiPathTransitionConnector.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.MultiPathTransitionConnector.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public abstract class MultiPathTransitionConnectorBase : global::Caldetix.Studio.Tml.TransitionConnector
	{
		
		#region Constructor, domain model reference

		/// <summary>
		/// MultiPathTransitionConnectorBase domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xfbb9adc7, 0x5ca5, 0x45bb, 0x87, 0xbd, 0x6b, 0x62, 0xb1, 0xba, 0x1a, 0xad);
		
		/// <summary>
		/// Initializes a new instance of <see cref="MultiPathTransitionConnectorBase"/>.
		/// </summary>
		protected MultiPathTransitionConnectorBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		
		#region LabelPosition domain property code

		/// <summary>
		/// LabelPosition domain property's value.
		/// </summary>
		private global::Caldetix.Studio.Tml.LabelPositionEnum labelPositionPropertyStorage = global::Caldetix.Studio.Tml.LabelPositionEnum.SourceTop;
		
		/// <summary>
		/// LabelPosition domain property's domain property Id.
		/// </summary>
		public static readonly global::System.Guid LabelPositionDomainPropertyId = new global::System.Guid(0xf107a5db, 0x7405, 0x4507, 0x84, 0x4c, 0x59, 0x97, 0x66, 0x3e, 0x38, 0x23);
		
		/// <summary>
		/// Gets or sets the value of the LabelPosition domain property. 
		/// Specifies where to position the label on the link.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(global::Caldetix.Studio.Tml.LabelPositionEnum.SourceTop)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("f107a5db-7405-4507-844c-5997663e3823")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Caldetix.Studio.Tml.MultiPathTransitionConnector/LabelPosition.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Caldetix.Studio.Tml.MultiPathTransitionConnector/LabelPosition.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResource("Caldetix.Studio.Tml.MultiPathTransitionConnector/LabelPosition.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public global::Caldetix.Studio.Tml.LabelPositionEnum LabelPosition
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.labelPositionPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.LabelPositionPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// LabelPositionPropertyHandler
		/// </summary>
		internal sealed class LabelPositionPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase, global::Caldetix.Studio.Tml.LabelPositionEnum>
		{
			
			/// <summary>
			/// Private ctor.
			/// </summary>
			private LabelPositionPropertyHandler()
				: base()
			{
			}
			
			/// <summary>
			/// Returns the Id of the property this handler is meant for.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.LabelPositionDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Returns the value of the property.
			/// </summary>
			public sealed override global::Caldetix.Studio.Tml.LabelPositionEnum GetValue(global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase element)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.labelPositionPropertyStorage;
			}
			
			/// <summary>
			/// Sets the Value of this property
			/// </summary>
			public sealed override void SetValue(global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase element, global::Caldetix.Studio.Tml.LabelPositionEnum newValue)
			{
				if ((element == null))
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::Caldetix.Studio.Tml.LabelPositionEnum oldValue = this.GetValue(element);
				// Same change check as Name: assigning the current position raises no events.
				if ((newValue != oldValue))
				{
					base.ValueChanging(element, oldValue, newValue);
					element.labelPositionPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Propertyvalue handler instance.
			/// </summary>
			public static readonly global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.LabelPositionPropertyHandler Instance = new global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.LabelPositionPropertyHandler();
		}
		#endregion


		#endregion
		#region Decorator related code

		/// <summary>
		/// The cached StyleSet for the class that contains this shape
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		
		/// <summary>
		/// Used to lazy initialize shape fields used by this shape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		
		/// <summary>
		/// Used to lazy initialize decorators used by this shape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;


		/// <summary>
		/// Overridden and protected so that it won't be called directly from
		/// user code. See <see cref="Decorators"/>.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cache is static, so the first instance that asks builds the style set, and
				// every instance of this class and its subclass then shares it. A change to it
				// affects all such connectors.
				if ((null == MultiPathTransitionConnectorBase.classStyleSet))
				{
					MultiPathTransitionConnectorBase.classStyleSet = this.CreateClassStyleSet();
				}
				return MultiPathTransitionConnectorBase.classStyleSet;
			}
		}
		
		/// <summary>
		/// The list of shape fields for this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if ((null == MultiPathTransitionConnectorBase.shapeFields))
				{
					MultiPathTransitionConnectorBase.shapeFields = this.CreateShapeFields();
				}
				return MultiPathTransitionConnectorBase.shapeFields;
			}
		}
		
		/// <summary>
		/// Raised when the shape has initialized its list of decorators.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// The list of decorators for this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if ((null == MultiPathTransitionConnectorBase.decorators))
				{
					MultiPathTransitionConnectorBase.decorators = this.CreateDecorators();
					global::System.EventHandler handler = MultiPathTransitionConnectorBase.DecoratorsInitialized; // copy the reference for thread-safety
					if ((null != (object)handler))
					{
						// Raised only once, when the shared list is first built. Handlers added
						// after that are never called for it.
						handler(this, global::System.EventArgs.Empty);
					}
				}
				return MultiPathTransitionConnectorBase.decorators;
			}
		}
		
		/// <summary>
		/// Searches for the decorator with the given name and returns it or null if not found.
		/// </summary>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindMultiPathTransitionConnectorDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, because the list is only built
			// there.
			return (null != (object)decorators) ? global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName) : null;
		}
		
		/// <summary>
		/// Called after the element and all its internal elements are deserialized and initialized.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			// Reading Decorators here builds the shared list if no instance has done so yet.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		
		/// <summary>
		/// Resources that are used by instances of this shape
		/// </summary>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings penSettings0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
			penSettings0.Width = ((float)(0.01));
			classStyleSet.OverridePen(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine, penSettings0);
			global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings brushSettings1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			brushSettings1.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.DimGray);
			classStyleSet.OverrideBrush(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ShapeText, brushSettings1);
		}
		
		/// <summary>
		/// Resources that are unique to instances of this shape
		/// </summary>
		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();
			// Only the target end gets a decorator, a filled arrow; the source end has none.
			base.SetDecorators(null, global::Microsoft.VisualStudio.Modeling.Diagrams.LinkDecorator.DecoratorFilledArrow, false);
		}
		
		/// <summary>
		/// Initializes the field shape list for this shape.
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
		}
		
		/// <summary>
		/// Initializes the decorator list for this shape.
		/// </summary>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			// "NameDecorator" is the key that OnAssociatedPropertyChanged passes to FindDecorator
			// when the label position changes. Both must stay the same.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("NameDecorator");
			textField0.DefaultText = global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("MultiPathTransitionConnectorNameDecoratorDefaultText");
			textField0.DefaultFocusable = true;
			textField0.DefaultAutoSize = true;
			textField0.AnchoringBehavior.MinimumHeightInLines = 1; // AUTO-GENERATED
			textField0.AnchoringBehavior.MinimumWidthInCharacters = 1; // AUTO-GENERATED
			textField0.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// Starts at SourceTop, matching the LabelPosition default, so the label of a new
			// connector sits where the property says.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecorator(textField0, global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecoratorPosition.SourceTop, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator0);
		}
		#endregion

	}
	/// <summary>
	/// DomainClass MultiPathTransitionConnector.
	/// </summary>
	[System.CLSCompliant(true)]
	public class MultiPathTransitionConnector : global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase
	{
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			// Registers both properties so that changes to them reach OnAssociatedPropertyChanged
			// below.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.AssociateValueWith(base.Store, global::Caldetix.Studio.Tml.DataTransition.DefaultDomainPropertyId);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.AssociateValueWith(base.Store, global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.LabelPositionDomainPropertyId);
		}
		protected override void OnAssociatedPropertyChanged(global::Microsoft.VisualStudio.Modeling.Diagrams.PropertyChangedEventArgs e)
		{
			// Matched by property name. "Default" is the DataTransition property registered above,
			// and "LabelPosition" comes from the base class.
			if ("Default".Equals(e.PropertyName)) {
				// When true, the line and its decorator are painted green through instance
				// overrides. When false, the overrides are cleared so the class style applies
				// again.
				if (((bool) e.NewValue)) {
					global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings p0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
					p0.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.Green);
					global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings b0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
					b0.Color = p0.Color;
					StyleSet.OverridePen(Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLineDecorator, p0);
					StyleSet.OverrideBrush(Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ConnectionLineDecorator, b0);
					StyleSet.OverridePen(Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine, p0);
				} else {
					StyleSet.ClearPenOverride(Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine);
					StyleSet.ClearPenOverride(Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLineDecorator);
					StyleSet.ClearBrushOverride(Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ConnectionLineDecorator);
				}
			} else if ("LabelPosition".Equals(e.PropertyName)) {
				global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator0 = base.FindDecorator("NameDecorator");
				if (null != decorator0) {
					global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecorator cdec0 = (decorator0 as global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecorator);
					// Made visible first, so a label hidden by an earlier unmatched value shows
					// again once a known position is chosen.
					decorator0.Field.DefaultVisibility = true;
					// Matched by the enum member's name. A value with no matching branch hides the
					// label instead of moving it.
					string newVal0 = e.NewValue.ToString();
					if (newVal0.Equals("SourceTop")) {
						cdec0.Position = global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecoratorPosition.SourceTop;
					} else if (newVal0.Equals("SourceBottom")) {
						cdec0.Position = global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecoratorPosition.SourceBottom;
					} else if (newVal0.Equals("TargetTop")) {
						cdec0.Position = global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecoratorPosition.TargetTop;
					} else if (newVal0.Equals("TargetBottom")) {
						cdec0.Position = global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectorDecoratorPosition.TargetBottom;
					} else {
						decorator0.Field.DefaultVisibility = false;
					}
				}
			}
			// The base handler runs only after the style and decorator changes above.
			base.OnAssociatedPropertyChanged(e);
		}
		/// <summary>
		/// Constructor called when the model is being loaded or this element
		/// is being copied. If your domain class has business rules and 
		/// you call CreateElement you can call rules manually from here.
		/// </summary>
		public MultiPathTransitionConnector(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null) ? (global::Microsoft.VisualStudio.Modeling.Partition)null : store.DefaultPartition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Constructor called when the model is being loaded or this element
		/// is being copied. If your domain class has business rules and 
		/// you call CreateElement you can call rules manually from here.
		/// </summary>
		public MultiPathTransitionConnector(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}
}
namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Domain-specific view for the Decision dialog.
	/// </summary>
	public partial class DecisionForm : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// Constructor for the DecisionForm
		/// </summary>
		public DecisionForm(global::Caldetix.Studio.Tml.Decision decision)
		{
			this.InitializeComponent();
			this.fDecision = decision;
			this.Text = this.fDecision.Name;
			// The list must be filled before SelectedItem is set, since selecting an item that is
			// not in the list has no effect.
			this.decisionType.DataSource = global::System.Enum.GetValues(typeof(global::Caldetix.Studio.Tml.DecisionTypeEnum));
			this.decisionType.SelectedItem = this.fDecision.Type;
			this.globalCheckBox.Checked = this.fDecision.Global;
			this.count.Text = this.fDecision.Count.ToString();
			// Cleared so that count_LostFocus, which writes only when Modified is true, treats the
			// loaded value as unedited and leaves the store alone if the user just tabs through.
			this.count.Modified = false;
			this.confidenceThreshold.Text = this.fDecision.ConfidenceThreshold;
			this.confidenceThreshold.Modified = false;
			this.notes.Text = this.fDecision.Notes;
			this.notes.Modified = false;
			this.updateTypeDisplay();
			// Cleared only after every control has been loaded from the decision. Setting
			// DataSource, SelectedItem and Checked above raises SelectedIndexChanged and
			// CheckedChanged, and those handlers return early while this flag is true, so opening
			// the dialog never starts a transaction or writes back to the store.
			this.fInitializing = false;
		}
		private void updateTypeDisplay()
		{
			// Visibility depends on the type. xTimesThru shows the count and the global flag.
			// HighConfidence and LowConfidence show the threshold. Every other type hides all five
			// controls.
			if (this.fDecision.Type.Equals(global::Caldetix.Studio.Tml.DecisionTypeEnum.xTimesThru))
			{
				this.countLabel.Visible = true;
				this.count.Visible = true;
				this.globalCheckBox.Visible = true;
				this.confidenceThresholdLabel.Visible = false;
				this.confidenceThreshold.Visible = false;
			}
			else if (this.fDecision.Type.Equals(global::Caldetix.Studio.Tml.DecisionTypeEnum.HighConfidence) || this.fDecision.Type.Equals(global::Caldetix.Studio.Tml.DecisionTypeEnum.LowConfidence))
			{
				this.countLabel.Visible = false;
				this.count.Visible = false;
				this.globalCheckBox.Visible = false;
				this.confidenceThresholdLabel.Visible = true;
				this.confidenceThreshold.Visible = true;
			}
			else
			{
				this.countLabel.Visible = false;
				this.count.Visible = false;
				this.globalCheckBox.Visible = false;
				this.confidenceThresholdLabel.Visible = false;
				this.confidenceThreshold.Visible = false;
			}
		}
		private void close_Click(object sender, global::System.EventArgs e)
		{
			// The button also carries DialogResult.Cancel and is the form's CancelButton, so
			// Escape closes the dialog too. Each field's handler commits its own edits; nothing is
			// written here.
			this.Close();
		}
		private void decisionType_SelectedIndexChanged(object sender, global::System.EventArgs e)
		{
			if (this.fInitializing)
			{
				return;
			}
			using (global::Microsoft.VisualStudio.Modeling.Transaction tx = this.fDecision.Store.TransactionManager.BeginTransaction("update decision type"))
			{
				this.fDecision.Type = (DecisionTypeEnum)this.decisionType.SelectedItem;
				tx.Commit();
			}
			// Runs after the commit because updateTypeDisplay reads the type from the decision,
			// not from the combo box.
			this.updateTypeDisplay();
		}
		private void globalCheckBox_CheckedChanged(object sender, global::System.EventArgs e)
		{
			if (this.fInitializing)
			{
				return;
			}
			using (global::Microsoft.VisualStudio.Modeling.Transaction tx = this.fDecision.Store.TransactionManager.BeginTransaction("update global flag"))
			{
				this.fDecision.Global = this.globalCheckBox.Checked;
				tx.Commit();
			}
		}
		private void count_LostFocus(object sender, global::System.EventArgs e)
		{
			if (!this.count.Modified)
			{
				return;
			}
			try
			{
				// If the assignment or Commit throws, the transaction is disposed without being
				// committed and its changes are rolled back.
				using (global::Microsoft.VisualStudio.Modeling.Transaction tx = this.fDecision.Store.TransactionManager.BeginTransaction("update decision count"))
				{
					// Convert.ToInt16 accepts only -32768 to 32767. Text outside that range raises
					// OverflowException, and empty or non-numeric text raises FormatException;
					// both reach the general catch below. Example: "12" stores 12, "40000" is
					// rejected.
					this.fDecision.Count = global::System.Convert.ToInt16(this.count.Text);
					tx.Commit();
					// Reset only after a successful commit, so a failed write leaves the field
					// marked as edited.
					this.count.Modified = false;
				}
			}
			catch (global::System.ArgumentOutOfRangeException ex)
			{
				// Shows only the parameter name of the range error, then puts the stored count
				// back into the field so the box and the model agree again.
				global::System.Windows.Forms.MessageBox.Show(ex.ParamName, "Validation Error", global::System.Windows.Forms.MessageBoxButtons.OK);
				this.count.Text = this.fDecision.Count.ToString();
			}
			catch
			{
				global::System.Windows.Forms.MessageBox.Show("Invalid Value: " + this.count.Text, "Validation Error", global::System.Windows.Forms.MessageBoxButtons.OK);
				this.count.Text = this.fDecision.Count.ToString();
			}
		}
		private void confidenceThreshold_LostFocus(object sender, global::System.EventArgs e)
		{
			if (!this.confidenceThreshold.Modified)
			{
				return;
			}
			try
			{
				using (global::Microsoft.VisualStudio.Modeling.Transaction tx = this.fDecision.Store.TransactionManager.BeginTransaction("update threshold value"))
				{
					// The threshold is stored as text and is not parsed here. Only
					// ArgumentOutOfRangeException is caught, so any other exception from the
					// setter or the commit leaves this handler.
					this.fDecision.ConfidenceThreshold = this.confidenceThreshold.Text;
					tx.Commit();
					this.confidenceThreshold.Modified = false;
				}
			}
			catch (global::System.ArgumentOutOfRangeException ex)
			{
				global::System.Windows.Forms.MessageBox.Show(ex.ParamName, "Validation Error", global::System.Windows.Forms.MessageBoxButtons.OK);
				// Restores the stored threshold so the box shows what the model holds.
				this.confidenceThreshold.Text = this.fDecision.ConfidenceThreshold;
			}
		}
		private void notes_LostFocus(object sender, global::System.EventArgs e)
		{
			if (!this.notes.Modified)
			{
				return;
			}
			using (global::Microsoft.VisualStudio.Modeling.Transaction tx = this.fDecision.Store.TransactionManager.BeginTransaction("update decision notes"))
			{
				// Written without validation. The box accepts Return, so the text may contain line
				// breaks.
				this.fDecision.Notes = this.notes.Text;
				tx.Commit();
				this.notes.Modified = false;
			}
		}
	}
}
