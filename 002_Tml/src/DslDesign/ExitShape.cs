using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using EnvDTE;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// DomainClass ExitShape.
	/// A node shape displaying an Exit element of a model.
	/// </summary>
	[DescriptionResource("Caldetix.Studio.Tml.ExitShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("Caldetix.Studio.Tml.ExitShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("c4b2e3a1-7d5f-4e8a-9b6c-2f1d0e3a4b5c")]
	public abstract class ExitShapeBase : NodeShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// ExitShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0xc4b2e3a1, 0x7d5f, 0x4e8a, 0x9b, 0x6c, 0x2f, 0x1d, 0x0e, 0x3a, 0x4b, 0x5c);

		/// <summary>
		/// ExitShape domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		protected ExitShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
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
		/// Finds a decorator associated with ExitShape.
		/// </summary>
		public static Decorator FindExitShapeDecorator(string decoratorName)
		{
			if (decorators == null) return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		#endregion

		#region Overriding methods that visually represent an ExitShape instance

		/// <summary>
		/// Gets a value that defines how the shape will be represented visually. Defaults
		/// to Rectangle. ExitShape overrides this property to indicate a
		/// different shape.
		/// </summary>
		public override ShapeGeometry ShapeGeometry
		{
			get
			{
				return ShapeGeometries.Circle;
			}
		}

		/// <summary>
		/// Initializes the shape fields this shape is referencing, copies resources from the passed-in style 
		/// set (defined in .dsl file) and defines pen/brush overrides. But not the shape fields themselves.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			// Border: the end of a dialog is drawn with a heavy ring
			PenSettings penSettings = new PenSettings();
			penSettings.Width = 0.04F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);
		}

		/// <summary>
		/// Default size is set to 0.3 here
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// The Tml exit element is meant to be small, like the start element..
				return new SizeD(0.3, 0.3);
			}
		}

		#endregion
	}

	/// <summary>
	/// DomainClass ExitShape.
	/// </summary>
	[CLSCompliant(true)]
	public class ExitShape : ExitShapeBase
	{
		#region Constructors

		/// <summary>
		/// ExitShape constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		public ExitShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// ExitShape constructor.
		/// </summary>
		/// <param name="partition">Partition where the new element is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element is created.</param>
		public ExitShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Double click handler and navigation support

		/// <summary>
		/// Returns to the document that opened this module (recorded by NavigationHistory.PushReturn
		/// when a Module, ErrorHandler or Confirmation shape was double clicked).
		/// </summary>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

			DTE dte = Store.GetService(typeof(DTE)) as DTE;
			if (dte == null)
			{
				throw new InvalidOperationException("Failed to retrieve DTE.");
			}

			string returnFile = NavigationHistory.PopReturn(dte.ActiveDocument.FullName);
			if (returnFile.Length != 0)
			{
				VsShellUtilities.OpenDocument(Store, returnFile);
			}
		}

		#endregion
	}
}
