namespace Caldetix.Studio.Tml
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;


    #region TransitionConnector

	/// <summary>
	/// A link shape that represents a Transition in a diagram.
	/// </summary>
    [CLSCompliant(true)]
    [DomainObjectId("30f29bba-61a3-43dd-910b-91852d6719ac")]
    [DisplayNameResource("Caldetix.Studio.Tml.TransitionConnector.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DescriptionResource("Caldetix.Studio.Tml.TransitionConnector.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    public partial class TransitionConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// TransitionConnector domain class Id.
		/// </summary>
        public static readonly Guid DomainClassId = new Guid(0x30f29bba, 0x61a3, 0x43dd, 0x91, 0x0b, 0x91, 0x85, 0x2d, 0x67, 0x19, 0xac);

		/// <summary>
		/// Initializes a new instance of <see cref="TransitionConnector"/>.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> where the new element is to be created.</param>
		/// <param name="propertyAssignments">A list of domain property id/value pairs to set once the ModelElement has been created.</param>
		/// <remarks>Calls OnInitialize() after the model element has been fully constructed.(Requires inclusion of the ClassHasInitialize directive).</remarks>
		public TransitionConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}
		/// <summary>
		///  Initializes a new instance of <see cref="TransitionConnector"/> for an existing <see cref="Partition"/>.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="propertyAssignments">A list of domain property id/value pairs to set once the ModelElement has been created.</param>
		/// <remarks>Calls OnInitialize() after the model element has been fully constructed.(Requires inclusion of the ClassHasInitialize directive).</remarks>
		public TransitionConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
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
		/// A reference to the class style set for the <see cref="TransitionConnector"/> class
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// If our class style set is null, then create it.
				if (classStyleSet == null)
				{
					// Shared by all TransitionConnector instances; changes made here affect every
					// connector.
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
                if (shapeFields == null)
                {
                    // Built once per class and reused by every connector.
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
		/// Event called when the Decorators list for TransitionConnector is initialized
		/// Expected use is at the time of property browser registration for
		/// Decorator-type extensions to shapes that are user-interactive.
		/// </summary>
		public static event EventHandler DecoratorsInitialized
		{
			// Locking the type keeps concurrent subscribe and unsubscribe calls from dropping a
			// handler.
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
					// Subscribers only see this first build; a handler added later is never
					// invoked.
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
		public static Decorator FindTransitionConnectorDecorator(string decoratorName)
		{
			// This is null until a connector's Decorators property has been read at least once.
			return (decorators == null) ? null : FindDecorator(decorators, decoratorName);
		}
		#endregion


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
			// Allow the line thickness to be controlled
			PenSettings penSettings = new PenSettings();
			// Set on the class style set, so the thin line applies to every connector.
			penSettings.Width = 0.01f;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, penSettings);
			// Allow the Text Color to be controlled
			BrushSettings brushSettings = new BrushSettings();
			// Only the text brush changes; the line keeps the pen set above.
			brushSettings.Color =  Color.FromKnownColor( KnownColor.DimGray);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeText, brushSettings);
		}
		/// <summary>
		/// Initialize per-instance resources for the shape.
		/// This method gets called only once, when the first instance of this class is added to a view.
		/// </summary>
		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();
			// No decorator at the source end and a filled arrow at the target end, so the arrow
			// shows the transition's direction.
			SetDecorators(null, LinkDecorator.DecoratorFilledArrow, false);
		}
		#endregion
		#region User code (preserved in later runs)

		#region MSBuild task generated code

		/// <summary>
		/// Called when the mouse is double clicked
		/// To display the transition dialog
		/// </summary>
		/// <param name="e"></param>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

			// This will be the Transition Model element type
			TransitionBase transitionElement = ModelElement as TransitionBase;

			// It can be a regular TransitionElement, a Data Transition element or a Reco Transition element
			if(transitionElement is RecoTransition)
			{
				RecoTransitionForm rtrfrm = new RecoTransitionForm(transitionElement as RecoTransition);
				rtrfrm.ShowDialog();
			}
			else if(transitionElement is DataTransition)
			{
				DataTransitionForm dtrfrm = new DataTransitionForm(transitionElement as DataTransition);
				dtrfrm.ShowDialog();
			}
			else if(transitionElement is Transition)
			{
				TransitionForm trfrm = new TransitionForm(transitionElement as Transition);
				trfrm.ShowDialog();
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
