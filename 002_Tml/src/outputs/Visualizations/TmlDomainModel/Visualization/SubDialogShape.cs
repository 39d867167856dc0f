using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Caldetix.Studio.Tml;


namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Holds the shared shape setup; SubDialogShape adds the model-specific behavior on top.
	/// </summary>
	[DescriptionResource("Caldetix.Studio.Tml.SubDialogShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("fe8b8e71-04ba-49c3-bc99-2ba3f1bc441b")]
	[DisplayNameResource("Caldetix.Studio.Tml.SubDialogShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public abstract class SubDialogShapeBase : NodeShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// SubDialogShape domain class id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid("fe8b8e71-04ba-49c3-bc99-2ba3f1bc441b");

		/// <summary>
		/// Constructor taking a Partition as the argument.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be applied during the initialization.</param>
		protected SubDialogShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion // Constructor, domain class Id

		#region Class StyleSet
		/// <summary>
		/// A static field in the abstract base, so it is shared by every class deriving from
		/// SubDialogShapeBase, not held once per derived type.
		/// </summary>
		private static StyleSet classStyleSet;

		/// <summary>
		/// Override of ClassStyleSet, used to share the same style set for all instances
		/// of this shape type.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					// Built by whichever instance reads it first, through that instance's virtual
					// InitializeResources. This is where SubDialogShape's override runs.
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion // Class StyleSet

		#region ShapeFields

		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// Returns the set of ShapeFields for this NodeShape. This instance is shared by all
		/// shape instances of the same type.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion // ShapeFields

		#region Decorators

		private static IList<Decorator> decorators;

		private static EventHandler decoratorsInitialized;
		/// <summary>
		/// Occurs when the Decorators collection has been initialized.
		/// </summary>
		/// <remarks>
		/// Shapes are initialized lazily, meaning that we do not create the
		/// decorators or shape fields until they are needed to improve
		/// performance. This event is therefore only raised when the shape
		/// is used for the first time.
		/// </remarks>
		public static event EventHandler DecoratorsInitialized
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { decoratorsInitialized += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { decoratorsInitialized -= value; }
		}

		/// <summary>
		/// Returns the set of Decorators for this NodeShape. This instance is shared by all
		/// shape instances of the same type.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = CreateDecorators();
					if (decoratorsInitialized != null)
					{
						decoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds a shape decorator by name.
		/// </summary>
		public static Decorator FindSubDialogShapeDecorator(string decoratorName)
		{
			if (decorators == null) return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// The decorator list is shared, but each instance still has to hook up its own host shapes
		/// for decorators that require a host.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();

			// Host decorators need to keep track of their connections
			foreach (Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion // Decorators

		#region Default Size
		public override SizeD DefaultSize
		{
			// A default of 1.3 by 0.5 diagram units, wide enough for a one-line name.
			get { return new SizeD(1.3, .5); }
		}
		#endregion

		#region InitializeResources
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			PenSettings outlinePenSettings = new PenSettings();
			outlinePenSettings.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, outlinePenSettings);
			BrushSettings backBrushSettings = new BrushSettings();
			// Applied to the shared class style set, so every sub-dialog shape has a light gray
			// fill unless an instance override is set.
			backBrushSettings.Color = Color.FromKnownColor(KnownColor.LightGray);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, backBrushSettings);
		}
		#endregion

		#region Gradient brush support
		/// <summary>
		/// Returns true if the diagram style set has a gradient brush for the shape background.
		/// </summary>
		/// <remarks>
		/// If you return true for this property without taking special precautions, it can result
		/// in a major performance penalty.  Specifically, if neither
		/// DiagramBrushes.ShapeBackground.BackgroundBrushStyle.LinearGradientStartColor nor 
		/// DiagramBrushes.ShapeBackground.BackgroundBrushStyle.RadialGradientInnerColor 
		/// are overridden, then VSSDK will end up recalculating the gradient brush on every repaint,
		/// and will create an entirely new brush (even if the colors and rectangle bounds do not change).  
		/// </remarks>
		public override bool HasBackgroundGradient
		{
			get
			{
				// Note that this is standard VSSDK style check for whether we need to use a gradient brush for
				// even straight color backgrounds.  Change this appropriately based on the BackgroundBrushStyle
				// of DiagramBrushes.ShapeBackground, which is used by whatever brush calculation scheme you 
				// ultimately return for GetBackgroundBrush.
				return true;
			}
		}

		/// <summary>
		/// Return the LinearGradientMode for the background, or a value of -1 if the backgorund does
		/// not use a linear gradient.
		/// </summary>
		public override LinearGradientMode BackgroundGradientMode
		{
			get
			{
				return LinearGradientMode.Horizontal;
			}
		}

		#endregion // Gradient brush support

		#region Shape geometry
		public override ShapeGeometry ShapeGeometry
		{
			get { return ShapeGeometries.RoundedRectangle; }
		}
		#endregion

		#region Custom shape field initialization
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			// "NameDecorator" must match the name looked up in InitializeDecorators. A mismatch
			// leaves the decorator without its field.
			TextField textField = new TextField("NameDecorator");
			// The default text is read from the domain model resources, so it can be localized.
			textField.DefaultText = TmlDomainModel.SingletonResourceManager.GetString("SubDialogShapeNameDecoratorDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Marked Invisible for accessibility clients.
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add(textField);
		}
		#endregion

		#region Custom decorator initialization
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			ShapeField textField = ShapeElement.FindShapeField(shapeFields, "NameDecorator");

			// The name field is centered on the shape with no offset.
			Decorator decorator = new ShapeDecorator(textField, ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator);
		}
		#endregion

		#region Bounds fix-up

		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Host shapes are repositioned only on the first fixup pass, so later passes do not
			// move them again.
			if (iteration == 0)
			{
				foreach (Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		#endregion // Bounds fix-up
	}

	[CLSCompliant(true)]
	public class SubDialogShape : SubDialogShapeBase
	{
		#region Constructors

		/// <summary>
		/// Standard Constructor taking a Store as the argument.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be applied during the initialization.</param>
		public SubDialogShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Standard constructor taking a Partition as the argument.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be applied during the initialization.</param>
		public SubDialogShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion // Constructors

		#region Class StyleSet
		/// <summary>
		/// Associates the GobackPassThru value with the shape so that its changes are reported.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The base runs first so that the class style set is fully set up before the property
			// association is added.
			base.InitializeResources(classStyleSet);

			// The shape outline depends on the value of Fetch.GobackPassThru, so the store is
			// told here that this value should be watched for changes.
			AssociateValueWith(this.Store, Fetch.GobackPassThruDomainPropertyId);
		}
		#endregion // Class StyleSet

		#region Double click handler and navigation support

		/// <summary>
		/// Opens the editing form for the underlying subdialog.
		/// </summary>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

			// Bring up the appropriate editing form.
			SubDialog subdialog = ModelElement as SubDialog;
			// A shape whose element is not a SubDialog ignores the double-click beyond the base
			// handling.
			if (subdialog != null)
			{
				FetchForm form = new FetchForm(subdialog);
				form.ShowDialog();
			}
		}

		#endregion // Double click handler and navigation support

		#region Custom compartment painting
		protected override void OnAssociatedPropertyChanged(Microsoft.VisualStudio.Modeling.Diagrams.PropertyChangedEventArgs e)
		{
			// Matches the domain property name as a literal string, so renaming the property
			// requires changing this string too.
			if ("GobackPassThru".Equals(e.PropertyName))
			{
				// NewValue arrives boxed. Equals(false) is true only for a boxed false.
				if (e.NewValue.Equals(false))
				{
					PenSettings penSettings = new PenSettings();
					penSettings.Color = Color.Red;
					// Overrides only this instance's outline, painting it red while GobackPassThru
					// is false. The shared class style set is left alone.
					StyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);
				}
				else
				{
					// Removing the override brings back the class outline from
					// InitializeResources.
					StyleSet.ClearPenOverride(DiagramPens.ShapeOutline);
				}
			}
			// The base is called after the override so that its own handling sees the updated
			// style.
			base.OnAssociatedPropertyChanged(e);
		}
		#endregion

		#region Initialization
		public override void OnShapeInserted()
		{
			base.OnShapeInserted();
			// Association events fire only on change. Forcing an update here paints a newly
			// inserted or loaded shape from its stored GobackPassThru value, instead of waiting
			// for the first edit.
			ShapeHelper.ForceAssociatedPropertyValueUpdate(this, "GobackPassThru");
		}

		#endregion // Initialization
	}
}
