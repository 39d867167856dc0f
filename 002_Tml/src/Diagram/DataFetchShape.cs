using System;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.ExtensionEnablement;
using Caldetix.Studio.Tml;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// DomainClass DataFetchShape.
	/// </summary>
	[DescriptionResource("Caldetix.Studio.Tml.DataFetchShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("Caldetix.Studio.Tml.DataFetchShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("5e5f6f60-41ce-457f-8879-f5f259b9237e")]
	public abstract class DataFetchShapeBase : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// DataFetchShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x5e5f6f60U, 0x41ce, 0x457f, 0x88, 0x79, 0xf5, 0xf2, 0x59, 0xb9, 0x23, 0x7e);

		/// <summary>
		/// DataFetchShape domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		protected DataFetchShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Diagram rules

		#endregion

		#region Diagram Resources

		private static StyleSet classStyleSet;

		/// <summary>
		/// DataFetchShape style set
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					// Created on first access and shared by every instance of the type, so
					// class-level pen and brush overrides affect all shapes.
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}



		#endregion

		#region ShapeFields

		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// ShapeFields for DataFetchShape
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				// Shared by every instance, like the style set and decorators.
				if (shapeFields == null) shapeFields = CreateShapeFields();
				return shapeFields;
			}
		}

		#endregion

		#region Decorators

		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		private static EventHandler decoratorsInitialized;

		/// <summary>
		/// Occurs when the shape class decorators are initialized.
		/// </summary>
		public static event EventHandler DecoratorsInitialized
		{
			add { decoratorsInitialized += value; }
			remove { decoratorsInitialized -= value; }
		}

		/// <summary>
		/// DataFetchShape Decorators
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// Built once and shared by all DataFetchShape instances, so per-instance state
					// must not be stored in a decorator.
					decorators = CreateDecorators();

					// Fires only once per shape type, when the shared list is first built, with
					// the first instance that asked as sender; handlers added afterwards are never
					// called.
					if (decoratorsInitialized != null) decoratorsInitialized(this, EventArgs.Empty);
				}
				return decorators;
			}
		}

		/// <summary>
		/// Find a decorator in a shape class that was initialized using
		/// FixedSizeShape's default decoration support.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to find.</param>
		/// <returns>A Decorator, or null if a decorator with the specified name is not found.</returns>
		public static Decorator FindDataFetchShapeDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, because the list is created
			// lazily.
			if (decorators == null)
			{
				return null;
			}

			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Manage any additional shape initialization. Typically, the host shape would be configured here.
		/// </summary>
		public override void OnInitialize()
		{
			// Base initialization runs before host shapes are configured.
			base.OnInitialize();
			// Reading Decorators here builds the shared list if no instance has done so yet.
			foreach (Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		#endregion

		#region Default Size

		/// <summary>
		/// DataFetchShape's default size.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Overridden in DataFetchShape, so this size applies only to other subclasses.
				return new SizeD(1.3, 1.3);
			}
		}


		#endregion

		#region Initialize resources

		/// <summary>
		/// Initialize the GDI resources used to display this shape. This method is called once only
		/// for each shape type; all instances of the shape subsequently share the same resources (no savings
		/// in the default DSL, as brushes and fonts are cached automatically, but useful for saving time
		/// and memory when resources are used explicitly).
		/// </summary>
		/// <param name="classStyleSet">The shape's style set, which is a store for disposable GDI resources.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);

			PenSettings pen1 = new PenSettings();
			// A thin outline; a per-instance pen override in DataFetchShape replaces it while
			// GobackPassThru is false.
			pen1.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, pen1);

			BrushSettings brush1 = new BrushSettings();
			brush1.Color = Color.CornflowerBlue;
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, brush1);
		}

		#endregion

		#region ShapeGeometry

		/// <summary>
		/// DataFetchShape's geometry.
		/// </summary>
		public override ShapeGeometry ShapeGeometry
		{
			get
			{
				// Overridden in DataFetchShape by a polygon.
				return ShapeGeometries.Circle;
			}
		}


		#endregion

		#region Initialize shape fields

		/// <summary>
		/// Initialize the fields to be used for this shape. ShapeFields are shared by all instances of the same shape type.
		/// </summary>
		/// <param name="shapeFields">The list of shapefields to add to.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			// "NameDecorator" must match the name looked up in InitializeDecorators; otherwise
			// FindShapeField gets no field to decorate.
			TextField textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("NameDecorator");
			textField.DefaultText = TmlDomainModel.SingletonResourceManager.GetString("DataFetchShapeNameDecoratorDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			// One line by one character keeps the text field from collapsing to nothing when the
			// name is empty.
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			shapeFields.Add(textField);
		}

		#endregion

		#region Initialize decorators

		/// <summary>
		/// Initialize the decorators used by this shape. Decorators are the point of interaction with the shape; the parts that can
		/// be clicked on or interacted with using menu commands. 
		/// Decorators are shared by all instances of the same shape type, and mostly contain information and links
		/// to the fields they decorate.
		/// </summary>
		/// <param name="shapeFields">The ShapeFields available for decoration on this shape.</param>
		/// <param name="decorators">The list of decorators to add to.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			// Relies on InitializeShapeFields having added the field with this exact name.
			ShapeField shapeField1 = ShapeElement.FindShapeField(shapeFields, "NameDecorator");

			Decorator decorator1 = new ShapeDecorator(
				shapeField1,
				ShapeDecoratorPosition.Center,
				PointD.Empty);
			decorators.Add(decorator1);
		}

		#endregion

		#region Decorator event handlers

		/// <summary>
		/// Fixup the bounds of the shape based on decorator sizes. This occurs in two passes: a first to determine the initial
		/// size of the shape, and a second which fixes up the extents of the shape based on size values determine dynamically.
		/// </summary>
		/// <param name="fixupState">The state to pass through to the fixup algorithms; used to measure the shape for a particular DC instead of the default DC.</param>
		/// <param name="iteration">The iteration. Fixup is a two-pass process, and the second pass is used after dynamic shape sizes have been set up.</param>
		/// <param name="createdDuringViewFixup">Whether the shape was created during view fixup.</param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Host shapes are repositioned only in the first pass, before dynamic sizing in the
			// second pass changes the extents.
			if (iteration == 0)
			{
				foreach (Decorator decorator in Decorators)
				{
					// We do this in the first pass to put the shape into the center of the resized shape before
					//  any dynamic shape resizing takes place.
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		#endregion

	}

	/// <summary>
	/// DomainClass DataFetchShape.
	/// </summary>
	[CLSCompliant(true)]
	public class DataFetchShape : DataFetchShapeBase
	{
		#region Constructor

		/// <summary>
		/// DataFetchShape constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		public DataFetchShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((global::Microsoft.VisualStudio.Modeling.Partition) (null == store ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// DataFetchShape constructor.
		/// </summary>
		/// <param name="partition">Partition where the new element is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		public DataFetchShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Events

		/// <summary>
		/// Event handler for the DoubleClick event. Shows the Fetch editor window.
		/// </summary>
		/// <param name="e">Arguments used to determine modifer keys.</param>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);
			// The dialog opens only when the backing element is a Fetch; ShowDialog blocks until
			// the form is closed.
			Fetch fetch = this.ModelElement as Fetch;
			if (fetch != null)
			{
				FetchForm form = new FetchForm(fetch);
				form.ShowDialog();
			}
		}

		#endregion

		#region Shape Geometry

		/// <summary>
		/// Returns a polygon shape geometry for the shape.
		/// </summary>
		public override ShapeGeometry ShapeGeometry
		{
			// Each read builds a new polygon; the points span x 0 to 56 and y 0 to 50, with the
			// top edge (6..56) shifted 6 right of the bottom edge (0..50), giving a slanted
			// four-sided outline that replaces the base circle.
			get
			{
				Point point1,point2,point3,point4;
				point1 = new Point(6,0);
				point2 = new Point(0,50);
				point3 = new Point(50,50);
				point4 = new Point(56,0);
            
				Point[] points = new Point[4] {
					point1,
					point2,
					point3,
					point4
				};
				PolygonShapeGeometry pg = new PolygonShapeGeometry();
				pg.Points = points;
				return pg;
			}
		}


		#endregion


		#region Default Size

		/// <summary>
		/// Changes the default size of the shape.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Overrides the base 1.3 by 1.3 size, giving a shape 1.3 wide and 0.5 high to
				// match the flatter polygon.
				return new SizeD(1.3, 0.5);
			}
		}


		#endregion

		#region Initialize resources

		/// <summary>
		/// Initializes resources that the shape needs.
		/// </summary>
		/// <param name="classStyleSet">The parent style set to add to.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// Base pen and brush overrides are applied first, then the association is registered;
			// this runs once per shape type, so it covers every DataFetchShape.
			base.InitializeResources (classStyleSet);
			//Associate the GobackPassThru value to the DataFetchShape
			AssociateValueWith(Store,
				global::Caldetix.Studio.Tml.Fetch.GobackPassThruDomainPropertyId );
		}

		#endregion
	
		#region PropertyChanged event handler

		/// <summary>
		/// Event handler for the PropertyChanged event.  Draws the shape red dependent
		/// on the GobackPassThru value.
		/// </summary>
		/// <param name="e">The argument to add to the event.</param>
		protected override void OnAssociatedPropertyChanged(PropertyChangedEventArgs e)
		{
			//If GobackPassThru changes...
			if("GobackPassThru".Equals(e.PropertyName))
			{
				//If GobackPassThru is false, set the host border to red.
				if(e.NewValue.Equals(false))
				{
					//Create a new pen...
					PenSettings newPen = new PenSettings();
					//With the color of red...
					newPen.Color = Color.FromKnownColor(KnownColor.Red);
					//Set the host border to the red pen.
					this.StyleSet.OverridePen(DiagramPens.ShapeOutline,newPen);
				}
				//If it does not equal false, remove the red border.
				else
				{
					//Clear the border.
					this.StyleSet.ClearPenOverride(DiagramPens.ShapeOutline);
				}
			}
			//Let the shape know about the property change.
			base.OnAssociatedPropertyChanged (e);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Called after the shape has been inserted into the NodeShape.Shapes list, and its
		/// ModelElement property has been set.  
		/// </summary>
		public override void OnShapeInserted()
		{
			// The property-changed handler reacts only to changes, so a shape loaded with
			// GobackPassThru already false would otherwise keep the default outline.
			base.OnShapeInserted();
			//Force the shape to take on the value of the GobackPassThru
			//value that it when is serialized.
			ShapeHelper.ForceAssociatedPropertyValueUpdate(this, "GobackPassThru");
		}
		#endregion
	}
}
