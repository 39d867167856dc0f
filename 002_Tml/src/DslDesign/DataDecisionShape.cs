using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// DomainClass DataDecisionShape.
	/// </summary>
	[DescriptionResource("Caldetix.Studio.Tml.DataDecisionShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("Caldetix.Studio.Tml.DataDecisionShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("8a3f6c2e-9d14-4b7a-a5e8-3c0b1d2f4e6a")]
	public abstract class DataDecisionShapeBase : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// DataDecisionShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x8a3f6c2eU, 0x9d14, 0x4b7a, 0xa5, 0xe8, 0x3c, 0x0b, 0x1d, 0x2f, 0x4e, 0x6a);

		/// <summary>
		/// DataDecisionShape domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		protected DataDecisionShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Diagram Resources

		private static StyleSet classStyleSet;

		/// <summary>
		/// DataDecisionShape style set
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// DataDecisionShape shape fields
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Occurs when the shape class decorators are initialized.
		/// </summary>
		private static EventHandler decoratorsInitialized;

		/// <summary>
		/// Occurs when the shape class decorators are initialized.
		/// </summary>
		public static event EventHandler DecoratorsInitialized
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				decoratorsInitialized += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				decoratorsInitialized -= value;
			}
		}

		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// DataDecisionShape decorators
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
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
		/// Find a decorator in a shape class that was initialized using
		/// InitializeDecorators.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to find.</param>
		/// <returns>The decorator, or null if not found.</returns>
		public static Decorator FindDataDecisionShapeDecorator(string decoratorName)
		{
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// Shape instance initialization.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();

			foreach (Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Initializes resources that the shape needs.
		/// </summary>
		/// <param name="classStyleSet">The parent style set to add to.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);

			PenSettings pen1 = new PenSettings();
			pen1.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, pen1);

			BrushSettings brush1 = new BrushSettings();
			brush1.Color = Color.Khaki;
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, brush1);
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

			TextField textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("NameDecorator");
			textField.DefaultText = TmlDomainModel.SingletonResourceManager.GetString("DataDecisionShapeNameDecoratorDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			shapeFields.Add(textField);
		}

		#endregion

		#region Initialize decorators

		/// <summary>
		/// Initialize the decorators used by this shape.
		/// </summary>
		/// <param name="shapeFields">The ShapeFields available for decoration on this shape.</param>
		/// <param name="decorators">The list of decorators to add to.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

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
		/// Fixup the bounds of the shape based on decorator sizes.
		/// </summary>
		/// <param name="fixupState">The state to pass through to the fixup algorithms.</param>
		/// <param name="iteration">The iteration.</param>
		/// <param name="createdDuringViewFixup">Whether the shape was created during view fixup.</param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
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

		#endregion
	}

	/// <summary>
	/// DomainClass DataDecisionShape.
	/// </summary>
	[CLSCompliant(true)]
	public class DataDecisionShape : DataDecisionShapeBase
	{
		#region Constructor

		/// <summary>
		/// DataDecisionShape constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		public DataDecisionShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((global::Microsoft.VisualStudio.Modeling.Partition) (null == store ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// DataDecisionShape constructor.
		/// </summary>
		/// <param name="partition">Partition where the new element is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		public DataDecisionShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Events

		/// <summary>
		/// Event handler for the DoubleClick event. Shows the Decision editor window.
		/// </summary>
		/// <param name="e">Arguments used to determine modifer keys.</param>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);
			Decision decision = this.ModelElement as Decision;
			if (decision != null)
			{
				DecisionForm form = new DecisionForm(decision);
				form.ShowDialog();
			}
		}

		#endregion

		#region Shape Geometry

		/// <summary>
		/// Returns a diamond shaped polygon geometry for the shape.
		/// </summary>
		public override ShapeGeometry ShapeGeometry
		{
			get
			{
				Point[] points = new Point[4] {
					new Point(50, 0),
					new Point(100, 50),
					new Point(50, 100),
					new Point(0, 50)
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
				return new SizeD(1, 1);
			}
		}

		#endregion
	}
}
