using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using EnvDTE;
using System.IO;
using Microsoft.VisualStudio.Shell;

namespace Caldetix.Studio.Tml
{
    /// <summary>
    /// A node shape displaying a Module element of a model.
    /// </summary>
    [DescriptionResource("Caldetix.Studio.Tml.ModuleShape.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DomainObjectId("ac1b7c3d-be09-4ea6-8a7e-6d81b8dbe790")]
    [DisplayNameResource("Caldetix.Studio.Tml.ModuleShape.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [CLSCompliant(true)]
	public class ModuleShape : NodeShape
	{
		#region Static properties

		/// <summary>
		/// Get the domain model ClassId.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xac1b7c3d,0xbe09,0x4ea6, 0x8a,0x7e, 0x6d,0x81,0xb8,0xdb,0xe7,0x90);
		#endregion

		#region Per-class style set, shape fields and decorators

		/// <summary>
		/// These statics are shared by every ModuleShape and are built lazily on first access
		/// without a lock. The first caller's result is kept for the lifetime of the process.
		/// </summary>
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
			// Synchronized on a static accessor locks on the type, so concurrent subscribe and
			// unsubscribe calls cannot lose a handler.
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
					// The event fires only once, when the decorator list is first built, with the
					// triggering instance as sender. Handlers added after that never see it.
					if (decoratorsInitialized != null)
					{
						decoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds a decorator associated with ModuleShape.
		/// </summary>
		public static Decorator FindModuleShapeDecorator(string decoratorName)
		{
			// Returns null until some ModuleShape has read Decorators, even if decoratorName is
			// valid.
			if (decorators == null) return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new ModuleShape instance within specified store, initialized with specified property
		/// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
		/// host code or within custom DSL code.
		/// </summary>
		/// <param name="store">Store in which the new instance shall be created.</param>
		/// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
		public ModuleShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Creates a new ModuleShape instance within specified partition, initialized with specified property
		/// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
		/// host code or within custom DSL code.
		/// </summary>
		/// <param name="partition">Partition in which to create the new instance.</param>
		/// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
		public ModuleShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}



		#endregion



        /// <summary>
		/// Overridden double-click event
		/// </summary>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

            // Throws rather than returning when the DTE service is unavailable, so the
            // double-click surfaces the failure.
            DTE dte = Store.GetService(typeof(DTE)) as DTE;
            if (dte == null)
            {
                throw new InvalidOperationException("Failed to retrieve DTE.");
            }

            // The Modules folder is resolved relative to the project that owns the active
            // document, not this diagram's element.
            Project project = dte.ActiveDocument.ProjectItem.ContainingProject;
            if (project == null)
            {
                throw new InvalidOperationException("Failed to retrieve project.");
            }

            // Use regular System.IO, as VsPath utilities needs existing (indexed) items
            string modulesPath = Path.Combine(Path.GetDirectoryName(project.FullName), "Modules");

            State stateElement = this.ModelElement as State;
            // An element with an empty EncodedName has no file to open, so navigation is skipped.
            // Example: EncodedName "Login" opens "Login.tml" in <project dir>\Modules.
            if (0 == stateElement.EncodedName.Length)
            {
                return;
            }
            string moduleFileName = stateElement.EncodedName + ".tml";

            // If the href is empty, then we don't have anywhere to navigate back to.
            // This is a lazy check also for a modification of the href, in which case
            // the modified href is already on the stack anyway..
            if (null != stateElement.Target)
            {
                // The return entry pairs the module file with the current document so navigation
                // can come back here. It is pushed only when Target is set.
                NavigationHistory.PushReturn(
                    Path.Combine(modulesPath, moduleFileName),
                    dte.ActiveDocument.FullName);
            }

            // Navigation runs whether or not a return entry was pushed.
            NavigationHelper.GotoFile(Store, project, modulesPath, moduleFileName);
        } //onDoubleClick

		#region Shape initialization

		/// <summary>
		/// Shape instance initialization.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();

			// Decorators that need a host shape get it configured once per shape instance, after
			// base initialization.
			foreach (Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		#endregion

		#region Overriding methods that visually represent a ModuleShape instance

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
			// This thin border width replaces the outline width from the style set for all
			// ModuleShapes.
			penSettings.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);

            // Background color
            BrushSettings brushSettings = new BrushSettings();
            // The LightGray fill is drawn flat, because HasBackgroundGradient returns false.
            brushSettings.Color = Color.FromKnownColor(KnownColor.LightGray);
            classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, brushSettings);
		}

		/// <summary>
		/// Gets a value indicating whether ModuleShape instances have gradients for their backgrounds. ModuleShape
		/// instances may have other characteristics that can cause the DslDiagrams renderer to create a gradient for
		/// the background. The ModuleShape class overrides this to indicate it does not require any additional
		/// background gradient. The default value is true. If any parts of the shape have characteristics that the
		/// renderer cannot easily replicate in a gradient, this returns true.
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Initialize the collection of shape fields associated with this shape type.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			// "NameDecorator" must match the name looked up in InitializeDecorators. Otherwise
			// FindShapeField finds no field for the decorator.
			TextField nameField = new TextField("NameDecorator");
			nameField.DefaultText = TmlDomainModel.SingletonResourceManager.GetString("ModuleShapeNameDecoratorDefaultText");
			nameField.DefaultFocusable = true;
			nameField.DefaultAutoSize = true;
			nameField.AnchoringBehavior.MinimumHeightInLines = 1;
			nameField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// The name field is marked invisible to accessibility tools.
			nameField.DefaultAccessibleState = AccessibleStates.Invisible;
			shapeFields.Add(nameField);
		}

		/// <summary>
		/// Initialize the collection of decorators associated with this shape type.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			// This depends on InitializeShapeFields having already added "NameDecorator" to the
			// same list.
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

			// Host shapes are repositioned only on the first fixup pass, so later passes do not
			// move them again.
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
