using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
    /// <summary>
    /// Base class of the node shape displaying a UserInput element of a model.
    /// </summary>
    [DescriptionResource("Caldetix.Studio.Tml.UserInputShape.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("Caldetix.Studio.Tml.UserInputShape.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [CLSCompliant(true)]
    [DomainObjectId("0331fd7c-c7a5-4ea2-a6fb-999702699116")]
    public abstract class UserInputShapeBase : NodeShape
    {
        #region Static properties

        /// <summary>
        /// Get the domain model ClassId.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x0331fd7c, 0xc7a5, 0x4ea2, 0xa6, 0xfb, 0x99, 0x97, 0x02, 0x69, 0x91, 0x16);

        #endregion

        #region Per-class style set, shape fields and decorators

        /// <summary>
        /// These statics are per declaring class, so UserInputShape and any other subclass share
        /// one style set, field list and decorator list.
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
            // Synchronized locks on the UserInputShapeBase type for these static accessors.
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
                    // Fires once, on the first build, with the triggering instance as sender.
                    // Later subscribers miss it.
                    if (decoratorsInitialized != null)
                    {
                        decoratorsInitialized(this, EventArgs.Empty);
                    }
                }
                return decorators;
            }
        }

        /// <summary>
        /// Finds a decorator associated with UserInputShape.
        /// </summary>
        public static Decorator FindUserInputShapeDecorator(string decoratorName)
        {
            // Returns null until some shape derived from this class has read Decorators.
            if (decorators == null) return null;
            return ShapeElement.FindDecorator(decorators, decoratorName);
        }

        #endregion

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
                    // Only decorators that report RequiresHost are given this shape as their host.
                    decorator.ConfigureHostShape(this);
                }
            }
        }

        #endregion

        #region Shape size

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

        #endregion

        #region Shape styles

        /// <summary>
        /// Initialize the collection of shape fields associated with this shape type.
        /// </summary>
        protected override void InitializeResources(StyleSet classStyleSet)
        {
            base.InitializeResources(classStyleSet);

            // Outline pen settings for this shape.
            PenSettings outlinePen = new PenSettings();
            // UserInputShape.OnAssociatedPropertyChanged sets colors only on this outline pen, so
            // the 0.01 width set here stays in effect.
            outlinePen.Width = 0.01F;
            classStyleSet.OverridePen(DiagramPens.ShapeOutline, outlinePen);

            // Fill brush settings for this shape.
            BrushSettings backgroundBrush = new BrushSettings();
            // LightSteelBlue is the base color for the horizontal gradient enabled below.
            backgroundBrush.Color = Color.FromKnownColor(KnownColor.LightSteelBlue);
            classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, backgroundBrush);
        }

        /// <summary>
        /// Indicates whether the shape has a background gradient.
        /// </summary>
        public override bool HasBackgroundGradient
        {
            get
            {
                // Returning true makes the renderer apply the gradient, in the direction
                // BackgroundGradientMode gives.
                return true;
            }
        }

        /// <summary>
        /// Direction of the background gradient.
        /// </summary>
        public override LinearGradientMode BackgroundGradientMode
        {
            get
            {
                return LinearGradientMode.Horizontal;
            }
        }

        #endregion

        #region Decorators

        /// <summary>
        /// Initialize the collection of shape fields associated with this shape type.
        /// </summary>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            base.InitializeShapeFields(shapeFields);

            // "NameDecorator" must match the lookup in InitializeDecorators, or no decorator gets
            // the field.
            TextField nameField = new TextField("NameDecorator");
            nameField.DefaultText = TmlDomainModel.SingletonResourceManager.GetString("UserInputShapeNameDecoratorDefaultText");
            nameField.DefaultFocusable = true;
            nameField.DefaultAutoSize = true;
            nameField.AnchoringBehavior.MinimumHeightInLines = 1;
            nameField.AnchoringBehavior.MinimumWidthInCharacters = 1;
            nameField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
            shapeFields.Add(nameField);
        }

        /// <summary>
        /// Initialize the collection of decorators associated with this shape type.
        /// </summary>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);

            // This relies on InitializeShapeFields having run first on the same list.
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

            // Repositioning happens only on iteration 0, once per fixup.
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

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        protected UserInputShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #endregion
    }
}
