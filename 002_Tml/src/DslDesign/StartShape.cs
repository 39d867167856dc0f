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

namespace Caldetix.Studio.Tml
{
    /// <summary>
    /// A node shape displaying a Start element of a model.
    /// </summary>
    [DomainObjectId("4da15260-c66c-451e-8cc6-84bbd3858808")]
    [DescriptionResource("Caldetix.Studio.Tml.StartShape.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [CLSCompliant(true)]
    [DisplayNameResource("Caldetix.Studio.Tml.StartShape.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	public class StartShape : NodeShape
    {
        #region Static properties
        /// <summary>
        /// Get the domain model ClassId.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x4da15260, 0xc66c, 0x451e, 0x8c, 0xc6, 0x84, 0xbb, 0xd3, 0x85, 0x88, 0x08);
        #endregion

        #region Per-class style set, shape fields and decorators

        /// <summary>
        /// These statics are shared by every StartShape and are created lazily without locking.
        /// Once set, they are never rebuilt.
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
            // Synchronized locks on the StartShape type for these static accessors, so concurrent
            // add and remove calls are serialized.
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
                    // Raised only on the first build of the decorator list. Subscribers that
                    // arrive later get no notification.
                    if (decoratorsInitialized != null)
                    {
                        decoratorsInitialized(this, EventArgs.Empty);
                    }
                }
                return decorators;
            }
        }

        /// <summary>
        /// Finds a decorator associated with StartShape.
        /// </summary>
        public static Decorator FindStartShapeDecorator(string decoratorName)
        {
            // Returns null before any StartShape has read Decorators.
            if (decorators == null) return null;
            return ShapeElement.FindDecorator(decorators, decoratorName);
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Creates a new StartShape instance within specified store, initialized with specified property
        /// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
        /// host code or within custom DSL code.
        /// </summary>
        /// <param name="store">Store in which the new instance shall be created.</param>
        /// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
        public StartShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store != null ? store.DefaultPartition : null), propertyAssignments)
        {
        }

        /// <summary>
        /// Creates a new StartShape instance within specified partition, initialized with specified property
        /// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
        /// host code or within custom DSL code.
        /// </summary>
        /// <param name="partition">Partition in which to create the new instance.</param>
        /// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
        public StartShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #endregion


        #region Overriding methods that visually represent a StartShape instance

        /// <summary>
        /// Gets a value that defines how the shape will be represented visually. Defaults
		/// to Rectangle. StartShape overrides this property to indicate a
        /// different shape.
        /// </summary>
        public override ShapeGeometry ShapeGeometry
        {
            get
            {
				// The circle geometry overrides the base Rectangle for hit-testing, outlines and
				// connection points alike.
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
			// Border
			PenSettings penSettings = new PenSettings();
			penSettings.Width = 0.01F;
			// Only the outline width is overridden. Fill and colors stay as the class style set
			// supplies them.
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);
        }


        /// <summary>
		/// Default size is set to 0.3 here
        /// </summary>
        public override SizeD DefaultSize
        {
            get
            {
				// The Tml start element is meant to be small..
				return new SizeD(0.3, 0.3);
            }
        }

        #endregion
    }
}
