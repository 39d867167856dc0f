namespace Caldetix.Studio.Tml
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	#region RecordShape

	/// <summary>
	/// A shape that represents a Record on a diagram.
	/// </summary>
	[CLSCompliant(true)]
	[DomainObjectId("51633f7c-eaea-4b00-8f24-2518b7ce82d1")]
	[DisplayNameResource("Caldetix.Studio.Tml.RecordShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.RecordShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public partial class RecordShape : NodeShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// RecordShape domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x51633f7c, 0xeaea, 0x4b00, 0x8f, 0x24, 0x25, 0x18, 0xb7, 0xce, 0x82, 0xd1);

		/// <summary>
		/// Initializes a new instance of <see cref="RecordShape"/>.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> where the new element is to be created.</param>
		/// <param name="propertyAssignments">A list of domain property id/value pairs to set once the ModelElement has been created.</param>
		/// <remarks>Calls OnInitialize() after the model element has been fully constructed.(Requires inclusion of the ClassHasInitialize directive).</remarks>
		public RecordShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}
		/// <summary>
		///  Initializes a new instance of <see cref="RecordShape"/> for an existing <see cref="Partition"/>.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="propertyAssignments">A list of domain property id/value pairs to set once the ModelElement has been created.</param>
		/// <remarks>Calls OnInitialize() after the model element has been fully constructed.(Requires inclusion of the ClassHasInitialize directive).</remarks>
		public RecordShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region User code (not preserved)
		#region Properties
		private static StyleSet classStyleSet;
		private static IList<ShapeField> shapeFields;

#pragma warning disable 1591 // we don't want comments about overriding properties

		/// <summary>
		/// A reference to the class style set for the <see cref="RecordShape"/> class
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			// The style set is static, so every RecordShape on every diagram shares it; the first
			// read builds it and later reads reuse it.
			get
			{
				// If our class style set is null, then create it.
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		/// <summary>
		/// Provides a list of ShapeFields for this shape.
		/// </summary>
        public override IList<ShapeField> ShapeFields
        {
            get
            {
                // Cached per class rather than per shape. InitializeShapeFields and
                // InitializeDecorators rely on this list holding a field named "NameDecorator".
                if (shapeFields == null)
                {
                    shapeFields = this.CreateShapeFields();
                }
                return shapeFields;
            }
        }

		#endregion
#pragma warning restore 1591

		#region Custom AcceptsSelectFrom processing (not generatable)
		#endregion

		#region Custom Decorators processing (need to add event handlers)

		/// Add event hooks for the static event.
		private static EventHandler decoratorsInitializedHandler;
		/// <summary>
		/// Event called when the Decorators list for RecordShape is initialized
		/// Expected use is at the time of property browser registration for
		/// Decorator-type extensions to shapes that are user-interactive.
		/// </summary>
		public static event EventHandler DecoratorsInitialized
		{
			// Synchronized on a static accessor locks the type, so adding and removing handlers
			// from several threads does not lose a subscription.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				decoratorsInitializedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				decoratorsInitializedHandler -= value;
			}
		}
		private static IList<Decorator> decorators;
		/// <summary>
		/// A list of <see cref="Decorator"/>s this shape implements.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// The event fires only on this first build. A handler added after any shape
					// has read Decorators is never called.
					decorators = base.CreateDecorators();
					if (null != decoratorsInitializedHandler)
					{
						decoratorsInitializedHandler(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		/// <summary>
		/// Finish access to this shape class's decorators
		/// </summary>
		public static Decorator FindRecordShapeDecorator(string decoratorName)
		{
			// This returns null until some RecordShape has read Decorators, because the list is
			// built lazily there.
			return (decorators == null) ? null : FindDecorator(decorators, decoratorName);
		}
		#endregion
		#region Custom Shape initialization and positioning

		/// <summary>
		/// Initialize the shape.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			// Reading Decorators here may be what triggers the one-time build and the
			// DecoratorsInitialized event.
			foreach (Decorator d in Decorators)
			{
				if (d.RequiresHost)
				{
					d.ConfigureHostShape(this);
				}
			}
		}

        /// <summary>
        /// Provides the default size to use for a new, unconfigured instance of this shape. The size
        /// will be automatically converted to points when the shape is instantiated. This size may be
        /// modified by subsequent layout operations, or by user layout interaction.
        /// </summary>
        public override SizeD DefaultSize
        {
            get
            {
                // Example: a new record shape starts 1.3 wide and 0.5 high before any layout or
                // user resize.
                return new SizeD(1.3, 0.5);
            }
        }

		/// <summary>
		/// This method gets called to initialize any font and color resources owned by this shape type.
		/// To override color settings, set the property values on the passed classStyleSet.  Note that these
		/// values are shared among all instances of this class.  To build instance-specific temporary colors,
		/// use the CreateInstanceResource method, getting the brush settings from the ClassColorSet after
		/// setting the settings appropriately.
		/// </summary>
		/// <param name="classStyleSet">StyleSet to initialize.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources (classStyleSet);
			// Provides the pen used by any object that contains this shape to draw its border.
			PenSettings penSettings = new PenSettings();
			// This is a thin outline. Because it is set on the class style set, it applies to all
			// record shapes, not to one instance.
			penSettings.Width = 0.01f;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);
			// Allow the background to be filled by the user
			BrushSettings brushSettings = new BrushSettings();
			// This colour is the start of the horizontal gradient enabled by HasBackgroundGradient
			// and BackgroundGradientMode.
			brushSettings.Color =  Color.FromKnownColor( KnownColor.DarkSeaGreen);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, brushSettings);
		}
		/// <summary>
		/// Gets a value to indicate that the background should be filled with a color gradient.
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the value of which direction the background gradient brush
		/// should be moving.
		/// </summary>
		public override System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode
		{
			get { return System.Drawing.Drawing2D.LinearGradientMode.Horizontal; }
		}
		#endregion

		#region Initializing ShapeFields for named, editable shape text fields.

		
		/// <summary>
		/// This method gets called when the instance list is being initialized,
		/// to give the shape a chance to define its text fields.
		/// </summary>
		/// <param name="shapeFields">List of ShapeFields for this shape.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// Custom mapping for NameDecorator
			// Provides the shape used to display the name of the record
			TextField textField = new TextField("NameDecorator" );
			textField.DefaultText = TmlDomainModel.SingletonResourceManager.GetString("RecordShapeNameDecoratorDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			// At least one line high and one character wide, so auto-size never shrinks the name
			// to nothing when the text is empty.
			textField.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add( textField);
		}
		#endregion
		#region Initializing custom ShapeFields and children for wrapping shapes

		/// <summary>
		/// Initialize the Decorator list on this shape's class descriptor.
		/// </summary>
		/// <param name="shapeFields">ShapeField list collected by InitializeShapeFields.</param>
		/// <param name="decorators">Decorators list from the class descriptor, add to this list.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			// Custom mapping for NameDecorator
			// Provides the shape used to display the name of the record
			ShapeField shapeField = FindShapeField(shapeFields, "NameDecorator");
			// A zero offset keeps the name centred on the shape.
			Decorator decorator = new ShapeDecorator(shapeField, ShapeDecoratorPosition.Center, new PointD(0, 0));
			decorators.Add(decorator);
		}
		#endregion
		#region Custom OnBoundsFixup for Decorators (only if shape has Decorators)

		/// <summary>
		/// Fix up any decorator host shapes after layout.
		/// </summary>
		/// <param name="fixupState">Current fixup state</param>
		/// <param name="iteration">Current iteration</param>
		/// <param name="createdDuringViewFixup">Is this shape being created during view fixup?</param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Host shapes are repositioned only on the first fixup pass, so a decorator is not
			// moved again on each later iteration.
			if (iteration == 0)
			{
				foreach (Decorator d in Decorators)
				{
					if (d.RequiresHost)
					{
						d.RepositionHostShape(d.GetHostShape(this));
					}
				}
			}
		}
		#endregion
		#endregion
		#region User code (preserved in later runs)

		#region MSBuild task generated code

		/// <summary>
		/// This is called when the user double clicks on the record shape
		/// </summary>
		/// <param name="e"></param>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);
			// Any other or missing ModelElement makes a double-click do nothing beyond the base
			// behaviour.
			Record record = ModelElement as Record;
			if(record != null)
			{
				RecordForm rfrm = new RecordForm(record);
				// The modal dialog blocks the designer until it is closed.
				rfrm.ShowDialog();
			}
		}
		#endregion

		#endregion
	}
	#endregion

}
