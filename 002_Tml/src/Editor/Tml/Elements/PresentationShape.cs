using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.CodeDom.Compiler;
using System.Windows.Forms;

namespace Caldetix.Studio.Tml
{
	#region PresentationShape
	/// <summary>
	/// Represents a specific instance of the Presentation domain class on a diagram.
	/// </summary>
	[DisplayNameResource("Caldetix.Studio.Tml.PresentationShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.PresentationShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("8de0c200-dcf0-4b44-9ff2-45c3829dd4bb")]
	public class PresentationShape : NodeShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// PresentationShape domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new System.Guid(0x8de0c200, 0xdcf0, 0x4b44, 0x9f, 0xf2, 0x45, 0xc3, 0x82, 0x9d, 0xd4, 0xbb);
		#endregion

		#region Constructor

		/// <summary>
        /// Initializes a new instance of <see cref="PresentationShape"/> for an existing instance of the <see cref="Caldetix.Studio.Tml.Presentation"/> domain class.
        /// </summary>
        /// <param name="store">The <see cref="Store"/> where the new instance is to be initialized.</param>
        /// <param name="propertyAssignments">A list of domain property id/value pairs to set once the instance is initialized.</param>
		public PresentationShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null) ? null : store.DefaultPartition, propertyAssignments)
        { 
        }


		/// <summary>
        /// Initializes a new instance of <see cref="PresentationShape"/> for an existing instance of the <see cref="Caldetix.Studio.Tml.Presentation"/> domain class.
        /// </summary>
        /// <param name="partition">The <see cref="Partition"/> where the new instance is to be initialized.</param>
        /// <param name="propertyAssignments">A list of domain property id/value pairs to set once the instance is initialized.</param>
		public PresentationShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        { 
        }

		#endregion

		#region OnDoubleClick override
		/// <summary>
		/// Double-clicking opens the audio form modally for the presentation. Nothing happens when
		/// the shape is not bound to a Presentation.
		/// </summary>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

			Presentation element = this.ModelElement as Presentation;
			if (element != null)
			{
				// Display the audio form for the presentation
				AudioForm m = new AudioForm(element);
				// ShowDialog blocks the double-click handler until the form is closed.
				m.ShowDialog();
			}
		}
		#endregion

		#region Style Set Overrides
#pragma warning disable 109
		/// <summary>
		/// One style set is shared by every PresentationShape. 'new' hides the base field, and
		/// warning 109 is silenced for the case where there is nothing to hide.
		/// </summary>
		private new static StyleSet classStyleSet;
#pragma warning restore 109
		/// <summary>
		/// Returns the StyleSet for this shape. 
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if(classStyleSet == null)
				{
					// The style set is built lazily on first access and then reused for the whole
					// type.
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		#endregion

		#region ShapeField Overrides

		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// Gets the list of fields that represent domain properties on this shape. 
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if(shapeFields == null)
				{
					// Shape fields are built once per type and shared by all instances.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		#endregion

		#region Decorator Overrides

		private static IList<Decorator> decorators;
		/// <summary>
		/// Raised when the Decorators collection is initialized.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;
		/// <Summary> 
		/// Gets a list of decorators on the PresentationShape. 
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// Decorators are built once per type. DecoratorsInitialized fires only on this
					// first build, so a subscriber attached afterwards never sees it.
					decorators = base.CreateDecorators();
					// Raise the event to inform subscribers that decorators initialized.
					if(PresentationShape.DecoratorsInitialized != null)
					{
						PresentationShape.DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}		
		}

		/// <summary> 
		/// Returns the Decorator for a specified name
		/// </summary>
		/// <param name="decoratorName">Decorator Name</param>
		public static Decorator FindPresentationShapeDecorator(String decoratorName)
		{
			// This returns null until the Decorators property has been read at least once, because
			// the static list is only created there.
			if (decorators == null)
				return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#region ConfigureHostShape called during OnInitialize

		/// <summary>
		/// Assign any host shape appropriately to all the decorators which have RequiresHost flag set.
		/// </summary>
		public override void OnInitialize()
		{
		   // Reading Decorators in the loop below builds the per-type list on first use, so
		   // OnInitialize also triggers that one-time setup.
		   base.OnInitialize();

		   // Configure host for each decorator  and let decorator to assign host.
		   foreach (Decorator decorator in this.Decorators)
		   {
			   // Invoke this method only when a decorator requires host.
			   if (decorator.RequiresHost)
			   {
				   // Only decorators that require a host are given this shape as their host. The
				   // others are left untouched.
				   decorator.ConfigureHostShape(this);
			   }
		   }
		}
		#endregion
		#endregion

		#region Default Size Override

		/// <summary>
		/// Gets the default size for the shape. Specifically, the designer uses
		/// the DefaultSize to set the initial size for a shape when a user drops
		/// a new shape on to a diagram.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// This is 1.3 wide by 0.5 high in diagram world units, so a new shape is wider
				// than it is tall.
				return new SizeD(1.3, 0.5);
			}
		}

		#endregion

		#region Resource initialization

		/// <summary>
		/// Initialize the style set resources for this shape type. 
		/// </summary>
		/// <param name="classStyleSet">StyleSet for this shape</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources (classStyleSet);

			PenSettings penSettings = new PenSettings();
			penSettings.Width= 0.01f;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);

			BrushSettings brushSettings = new BrushSettings();
			brushSettings.Color=  Color.FromKnownColor(KnownColor.AntiqueWhite);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, brushSettings);
		}

		#endregion

		#region HasBackgroundGradient support

		/// <summary> 
		/// Returns whether a shape has a background gradient, or
		/// whether it has a solid background.
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				return true;
			}
		}

		/// <summary> 
		/// If the shape has a background gradient, it returns the
		/// gradient mode of the background.
		/// </summary>
		public override System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode
		{
			get
			{
				return System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			}

		}
		#endregion

		#region Geometry override

		/// <summary>
		/// Gets or sets the geometry of the shape.
		/// </summary>
		public override ShapeGeometry ShapeGeometry
		{
			get
			{
				// The shape is drawn as a rounded rectangle regardless of its size.
				return ShapeGeometries.RoundedRectangle;
			}
		}
		#endregion

		#region InitializeShapeFields override

		/// <summary>
		/// Initialize the list of ShapeField objects which will be associated with this ShapeElement.
		/// This method is invoked once per type the first time an instance of this type is instantiated.The base class implementation is required.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			// The name "NameDecorator" must match the lookup in InitializeDecorators. If the names
			// differ, no field is found for the decorator.
			TextField textField = new TextField("NameDecorator");
			textField.DefaultText = global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("PresentationShapeNameDecoratorDefaultText");
			textField.DefaultFocusable = true;
			// Auto-size lets the field follow its text. The minimums keep it at least one line
			// high and one character wide even when the text is empty.
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = (double)1.000000;
			textField.AnchoringBehavior.MinimumWidthInCharacters = (double)1.000000;
			// The field is marked invisible to accessibility clients.
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			shapeFields.Add( textField);
		}

		#endregion

		#region InitializeDecorators override

		/// <summary>
		/// Initialize the list of Decorator objects which will be associated with this ShapeElement.
		/// This method is invoked once per type the first time an instance of this type is instantiated.The base class implementation is required.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			// The decorator will specify the property to be displayed in the corresponding field.
			ShapeField shapeField = ShapeElement.FindShapeField(shapeFields, "NameDecorator");
			// The decorator is centred on the shape with no offset.
			Decorator decorator = new ShapeDecorator(shapeField, ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator	);
		}

		#endregion

		#region OnBoundsFixup override

		/// <summary>
		/// All the decorators has to be fixed up(repositioned)
		/// when the host presentation shape moves or its size gets changed.
		/// </summary>
		/// <param name="fixupState">Current state of the ShapeElements on the diagram. The fixup state includes verifying
		/// whether a shape is selected, is moving or is resizing. </param>
		/// <param name="iteration">The fixup iteration. This is used by Windowless ShapeFields that need up to
		/// two iterations for bounds fixup.</param>
		/// <param name="createdDuringViewFixup">Indicates whether this ShapeElement was created during view fixup.</param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Host shapes are repositioned only on the first fixup pass. A second pass, which
			// windowless fields may need, does not move them again.
			if (iteration == 0)
			{
				foreach (Decorator decorator in this.Decorators)
				{
					//Check whether decorator has a host shape
					if (decorator.RequiresHost)
					{
						// Reposition host shape
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion
	}
	#endregion
}
