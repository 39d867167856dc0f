using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;

namespace Caldetix.Studio.Tml
{
    /// <summary>
    /// A node shape displaying a UserInput element of a model.
    /// </summary>

    [CLSCompliant(true)]
    public class UserInputShape : UserInputShapeBase
    {

        #region Constructors

        /// <summary>
        /// Creates a new UserInputShape instance within specified store, initialized with specified property
        /// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
        /// host code or within custom DSL code.
        /// </summary>
        /// <param name="store">Store in which the new instance shall be created.</param>
        /// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
        public UserInputShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store != null ? store.DefaultPartition : null), propertyAssignments)
        {
        }

        /// <summary>
        /// Creates a new UserInputShape instance within specified partition, initialized with specified property
        /// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
        /// host code or within custom DSL code.
        /// </summary>
        /// <param name="partition">Partition in which to create the new instance.</param>
        /// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
        public UserInputShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #endregion

        /// <summary>
        /// Overridden double-click event. Launches graphical UI in a form.
        /// </summary>
        public override void OnDoubleClick(DiagramPointEventArgs e)
        {
            base.OnDoubleClick(e);

            // If the model element is not a UserInput, the double-click does nothing beyond the
            // base handling.
            UserInput uiElement = this.ModelElement as UserInput;

            if (null != uiElement)
            {
                UIForm form = new UIForm(uiElement);
                // ShowDialog is modal and blocks the designer until the form closes.
                form.ShowDialog();
            }

        }

        #region Overriding methods that visually represent a UserInputShape instance

        /// <summary>
        /// Initializes the shape fields this shape is referencing, copies resources from the passed-in style 
        /// set (defined in .dsl file) and binds the shape to the GobackStopsHere property.
        /// </summary>
        protected override void InitializeResources(StyleSet classStyleSet)
        {
            base.InitializeResources(classStyleSet);
            // Registering the GobackStopsHere property is what makes OnAssociatedPropertyChanged
            // fire when that property changes.
            AssociateValueWith(Store, UserInput.GobackStopsHereDomainPropertyId);
        }

        /// <summary>
        /// Sets the outline color of this UserInputShape depending on the value of the "GobackStopsHere" property.
        /// Green if it is True.
        /// Red if it is End.
        /// Default outline otherwise.
        /// </summary>
        protected override void OnAssociatedPropertyChanged(PropertyChangedEventArgs e)
        {
            // The match is by string, so this literal must stay equal to the domain property name.
            if ("GobackStopsHere".Equals(e.PropertyName))
            {
                if (e.NewValue.Equals(GobackStopsHereEnum.True))
                {
                    PenSettings penSettings = new PenSettings();
                    penSettings.Color = Color.FromKnownColor(KnownColor.Green);
                    // The override goes on this shape's own StyleSet, so only this shape's outline
                    // changes color, not the whole class.
                    this.StyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);
                }
                else if (e.NewValue.Equals(GobackStopsHereEnum.End))
                {
                    PenSettings penSettings = new PenSettings();
                    penSettings.Color = Color.FromKnownColor(KnownColor.Red);
                    this.StyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);
                }
                else
                {
                    // Other values drop this shape's override, falling back to the class outline.
                    this.StyleSet.ClearPenOverride(DiagramPens.ShapeOutline);
                }
            }

            // The base handler runs for every property, including the ones handled above.
            base.OnAssociatedPropertyChanged(e);
        }

        /// <summary>
        /// Without this forced update, a shape in a reopened diagram keeps the default outline
        /// until GobackStopsHere next changes.
        /// </summary>
        public override void OnShapeInserted()
        {
            base.OnShapeInserted();
            // Forcing an update here handles the case when the shape is
            // first created in a reopened diagram, where the shape has no clue about
            // the associated values for the element.
            ShapeHelper.ForceAssociatedPropertyValueUpdate(this, "GobackStopsHere");
        }

        #endregion
    } // end UserInputShape
}
