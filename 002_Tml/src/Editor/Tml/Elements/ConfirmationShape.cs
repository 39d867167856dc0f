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
using DslDiagrams = Microsoft.VisualStudio.Modeling.Diagrams;
using EnvDTE;
using System.IO;

namespace Caldetix.Studio.Tml
{
	#region ConfirmationShape
	/// <summary>
	/// Represents a specific instance of the Confirmation domain class on a diagram.
	/// </summary>
	[DisplayNameResource("Caldetix.Studio.Tml.ConfirmationShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.ConfirmationShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("9153a443-2eeb-46ad-a98f-d6637139defc")]
	public class ConfirmationShape : Port
	{
		#region Constructor, domain class Id

		/// <summary>
		/// ConfirmationShape domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new System.Guid(0x9153a443, 0x2eeb, 0x46ad, 0xa9, 0x8f, 0xd6, 0x63, 0x71, 0x39, 0xde, 0xfc);
		#endregion

		#region Constructor

		/// <summary>
        /// Initializes a new instance of <see cref="ConfirmationShape"/> for an existing instance of the <see cref="Caldetix.Studio.Tml.Confirmation"/> domain class.
        /// </summary>
        /// <param name="store">The <see cref="Store"/> where the new instance is to be initialized.</param>
        /// <param name="propertyAssignments">A list of domain property id/value pairs to set once the instance is initialized.</param>
		public ConfirmationShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null) ? null : store.DefaultPartition, propertyAssignments)
        { 
        }


		/// <summary>
        /// Initializes a new instance of <see cref="ConfirmationShape"/> for an existing instance of the <see cref="Caldetix.Studio.Tml.Confirmation"/> domain class.
        /// </summary>
        /// <param name="partition">The <see cref="Partition"/> where the new instance is to be initialized.</param>
        /// <param name="propertyAssignments">A list of domain property id/value pairs to set once the instance is initialized.</param>
		public ConfirmationShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        { 
        }

		#endregion

		#region OnDoubleClick override
		/// <summary>
		/// Double-clicking opens the module file named by the confirmation's EncodedName. The file
		/// is looked for in a "Modules" folder beside the project that contains the active
		/// document.
		/// </summary>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

			// The DTE comes from the store's service provider. Without it the project cannot be
			// found, so the click throws instead of doing nothing.
			EnvDTE.DTE dte = base.Store.GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
			if (dte == null)
			{
				throw new InvalidOperationException("Failed to retrieve DTE.");
			}

			// The project is the one that contains the active document, not one chosen from the
			// model.
			EnvDTE.Project project = dte.ActiveDocument.ProjectItem.ContainingProject;
			if (project == null)
			{
				throw new InvalidOperationException("Failed to retrieve project.");
			}

			// Example: for a project file C:\Work\App\App.csproj this gives C:\Work\App\Modules.
			string modulesPath = Path.Combine(Path.GetDirectoryName(project.FullName), "Modules");

			Confirmation record = this.ModelElement as Confirmation;
			// An empty EncodedName means there is no module to open, so the double-click stops
			// after the base handling.
			if (record.EncodedName.Length != 0)
			{
				// Example: an EncodedName of "Welcome" targets "Welcome.tml" in the Modules
				// folder.
				string fileName = record.EncodedName + ".tml";

				// The return entry is pushed before navigating, while dte.ActiveDocument still
				// names the document being left. It pairs the target module path with that
				// document.
				NavigationHistory.PushReturn(Path.Combine(modulesPath, fileName), dte.ActiveDocument.FullName);
				NavigationHelper.GotoFile(base.Store, project, modulesPath, fileName);
			}
		}
		#endregion

		#region OnDeleting override
		/// <summary>
		/// When the shape is deleted, the confirmation's user input type is reset to Menu. This
		/// runs after the base deletion handling.
		/// </summary>
		protected override void OnDeleting()
		{
			base.OnDeleting();

			Confirmation record = this.ModelElement as Confirmation;
			record.UserInput.Type = UserInputTypeEnum.Menu;
		}
		#endregion

		#region Style Set Overrides
#pragma warning disable 109
		/// <summary>
		/// One style set is shared by every ConfirmationShape. 'new' hides the base field, and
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
				// The style set is built lazily on first access and then reused for the whole
				// type.
				if(classStyleSet == null)
				{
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

		/// <summary>
		/// Gets a list of decorators on the ConfirmationShape. 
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
					if(ConfirmationShape.DecoratorsInitialized != null)
					{
						ConfirmationShape.DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}		
		}

		/// <summary> 
		/// Returns the Decorator for a specified name 
		/// </summary>
		/// <param name="decoratorName">Decorator Name</param>
		public static Decorator FindConfirmationShapeDecorator(String decoratorName)
		{
			// This returns null until the Decorators property has been read at least once, because
			// the static list is only created there.
			if (decorators == null)
				return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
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
				// This is a small square, 0.08 by 0.08 in diagram world units.
				return new SizeD(0.08, 0.08);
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
			// The outline width is in the same world units as DefaultSize.
			penSettings.Width= 0.01f;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);

			BrushSettings brushSettings = new BrushSettings();
			// The blue background is combined with the horizontal gradient declared below.
			brushSettings.Color=  Color.FromKnownColor(KnownColor.Blue);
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
				// Always true, so the background is drawn with a gradient rather than a solid
				// fill.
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

	}
	#endregion
}
