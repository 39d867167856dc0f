using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// A node shape displaying a Transfer element of a model.
	/// </summary>
	[DescriptionResource("Caldetix.Studio.Tml.TransferShape.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("5d8e9f0a-1b2c-4d3e-8f4a-6b7c8d9e0f1a")]
	[DisplayNameResource("Caldetix.Studio.Tml.TransferShape.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class TransferShape : NodeShape
	{
		#region Static properties

		/// <summary>
		/// Get the domain model ClassId.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x5d8e9f0a, 0x1b2c, 0x4d3e, 0x8f, 0x4a, 0x6b, 0x7c, 0x8d, 0x9e, 0x0f, 0x1a);
		#endregion

		#region Per-class style set, shape fields and decorators

		private static StyleSet classStyleSet;
		private static IList<ShapeField> shapeFields;
		private static IList<Decorator> decorators;
		private static EventHandler decoratorsInitialized;

		/// <summary>
		/// Per-class style set for this shape.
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

		/// <summary>
		/// Per-class ShapeFields for this shape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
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
		/// Event fired when decorator initialization is complete for this shape type.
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

		/// <summary>
		/// List containing decorators used by this type.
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
		/// Finds a decorator associated with TransferShape.
		/// </summary>
		public static Decorator FindTransferShapeDecorator(string decoratorName)
		{
			if (decorators == null) return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new TransferShape instance within specified store, initialized with specified property
		/// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
		/// host code or within custom DSL code.
		/// </summary>
		/// <param name="store">Store in which the new instance shall be created.</param>
		/// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
		public TransferShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Creates a new TransferShape instance within specified partition, initialized with specified property
		/// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
		/// host code or within custom DSL code.
		/// </summary>
		/// <param name="partition">Partition in which to create the new instance.</param>
		/// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
		public TransferShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		/// <summary>
		/// Overridden double-click event. Opens the Transfer editor.
		/// </summary>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

			Transfer transfer = this.ModelElement as Transfer;
			if (transfer != null)
			{
				TransferForm form = new TransferForm(transfer);
				form.ShowDialog();
			}
		}

		#region Shape initialization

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

		#endregion

		#region Overriding methods that visually represent a TransferShape instance

		/// <summary>
		/// Default size for this shape.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				return new SizeD(1.3, 0.5);
			}
		}

		/// <summary>
		/// Initializes the shape fields this shape is referencing, copies resources from the passed-in style 
		/// set (defined in .dsl file) and defines pen/brush overrides. But not the shape fields themselves.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			// Border
			PenSettings penSettings = new PenSettings();
			penSettings.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);

			// Background color
			BrushSettings brushSettings = new BrushSettings();
			brushSettings.Color = Color.FromKnownColor(KnownColor.LightSalmon);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, brushSettings);
		}

		/// <summary>
		/// Gets a value to indicate that the background should be filled with a color gradient.
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Initialize the collection of shape fields associated with this shape type.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			TextField nameField = new TextField("NameDecorator");
			nameField.DefaultText = TmlDomainModel.SingletonResourceManager.GetString("TransferShapeNameDecoratorDefaultText");
			nameField.DefaultFocusable = true;
			nameField.DefaultAutoSize = true;
			nameField.AnchoringBehavior.MinimumHeightInLines = 1;
			nameField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			nameField.DefaultAccessibleState = AccessibleStates.Invisible;
			shapeFields.Add(nameField);
		}

		/// <summary>
		/// Initialize the collection of decorators associated with this shape type.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			ShapeField nameField = ShapeElement.FindShapeField(shapeFields, "NameDecorator");
			Decorator nameDecorator = new ShapeDecorator(nameField, ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(nameDecorator);
		}

		/// <summary>
		/// Ensure outer decorators are placed appropriately.
		/// </summary>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			if (iteration == 0)
			{
				foreach (Decorator decorator in this.Decorators)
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
}
