namespace Caldetix.Studio.Tml
{
    using System;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;

    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// This class is called when user clicks on the connector tool and then clicks on the state shapes . This action will create a connection
    /// between the state shapes connected to the source and target endpoints of the link.
    /// </summary>
    class TransitionConnectAction : ConnectAction
	{
		#region Member Variables

		/// <summary>
		/// Created on first request and reused for every later call.
		/// </summary>
		ConnectionType[] connectionTypes;

		#endregion

		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="diagram">Diagram</param>
		public TransitionConnectAction(Diagram diagram) :
			base(diagram, true)
		{
		}

		#endregion

		#region ConnectAction Overrides

		/// <summary>
		/// Returns the cursor based on if connection can be established
		/// between the source and the shape under the cursor
		/// </summary>
		/// <param name="currentCursor">current cursor</param>
		/// <param name="diagramClientView">diagram client view</param>
		/// <param name="mousePosition">mouse position</param>
		/// <returns>cursor type</returns>
		public override Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
		{
            // The check applies only before a source shape has been pressed, and only when the
            // cursor is not already No. Until then the shape under the pointer is tested as a
            // possible source.
            if (MouseDownHitShape == null && currentCursor != Cursors.No)
			{
				DiagramHitTestInfo hitInfo = new DiagramHitTestInfo(diagramClientView);
				Diagram.DoHitTest(mousePosition, hitInfo);
				ShapeElement targetShapeElement = hitInfo.HitDiagramItem.Shape;
				// The array has a single entry, so index 0 is the only connection type.
				ConnectionType connectionType = this.GetConnectionTypes(targetShapeElement, null)[0];
				// The warning text is filled by the call but not shown here.
				string warning = string.Empty;
				if (!connectionType.CanCreateConnection(targetShapeElement, null, ref warning))
				{
					return Cursors.No;
				}

			}
			return base.GetCursor(currentCursor, diagramClientView, mousePosition);
		}

		#endregion

		#region Protected Methods
		/// <summary>
		/// Gets connection types
		/// </summary>
		/// <param name="sourceShapeElement">source shape</param>
		/// <param name="targetShapeElement">target shape</param>
		/// <returns>connection types</returns>
		protected override ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			// Both shapes are ignored, so the same array is returned for any pair.
			if (this.connectionTypes == null)
			{
				this.connectionTypes = new ConnectionType[] {
					new TransitionConnectionType()
				};
			}
			return this.connectionTypes;
		}
		#endregion

        #region TransitionConnectionTypeBase Class

        private class TransitionConnectionTypeBase : ConnectionType
        {
            protected TransitionConnectionTypeBase()
            {
            }

            /// <summary>
            /// Removes pass through shapes in the hierarchy
            /// </summary>
            /// <param name="shape">shape</param>
            /// <returns>shape</returns>
            static ShapeElement RemovePassThroughShapes(ShapeElement shape)
            {
                // A compartment is replaced by its parent shape. Only one level is unwrapped.
                if (shape is Compartment)
                {
                    return shape.ParentShape;
                }
                SwimlaneShape swimlaneShape = shape as SwimlaneShape;
                // Only a swimlane that forwards drag and drop to its parent is unwrapped. Other
                // swimlanes stay as the endpoint.
                if (swimlaneShape != null && swimlaneShape.ForwardDragDropToParent)
                {
                    return shape.ParentShape;
                }
                return shape;
            }

            /// <summary>
            /// Returns true if source and target can create connection
            /// </summary>
            /// <param name="sourceShapeElement">source shape element</param>
            /// <param name="targetShapeElement">target shape element</param>
            /// <param name="connectionWarning">connection warning</param>
            /// <returns>true</returns>
            public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
            {
                if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");

                sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
                ModelElement sourceModelElement = sourceShapeElement.ModelElement;
                // A shape without a model element is used as the element itself, since
                // ShapeElement derives from ModelElement.
                if (sourceModelElement == null) sourceModelElement = sourceShapeElement;
                // A null target means only the source is tested, as the cursor check does before a
                // target exists.
                if (targetShapeElement == null)
                {
                    return TransitionBuilder.CanAcceptSource(sourceModelElement);
                }

                targetShapeElement = RemovePassThroughShapes(targetShapeElement);
                ModelElement targetModelElement = targetShapeElement.ModelElement;
                if (targetModelElement == null) targetModelElement = targetShapeElement;

                return TransitionBuilder.CanAcceptSourceAndTarget(sourceModelElement, targetModelElement);
            }

            /// <summary>
            /// Determines whether valid connection can exists between the source and target shape
            /// </summary>
            /// <param name="sourceShapeElement">source shape</param>
            /// <param name="targetShapeElement">target shape</param>
            /// <returns>true if the source and target can connect</returns>
            public override bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
            {
                // This returns true for every pair, so acceptance rests on CanCreateConnection.
                return true;
            }

            /// <summary>
            /// Creates a connection between source and target
            /// </summary>
            /// <param name="sourceShapeElement">source shape</param>
            /// <param name="targetShapeElement">target shape</param>
            /// <param name="paintFeedbackArgs">paint feed back args</param>
            public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement,PaintFeedbackArgs paintFeedbackArgs)
            {
                if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");
                if (targetShapeElement == null) throw new ArgumentNullException("targetShapeElement");
                // Shapes are unwrapped the same way as in CanCreateConnection, so the elements
                // connected are the ones that were checked.
                sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
                targetShapeElement = RemovePassThroughShapes(targetShapeElement);
                ModelElement sourceModelElement = sourceShapeElement.ModelElement;
                if (sourceModelElement == null) sourceModelElement = sourceShapeElement;
                ModelElement targetModelElement = targetShapeElement.ModelElement;
                if (targetModelElement == null) targetModelElement = targetShapeElement;
                TransitionBuilder.Connect(sourceModelElement, targetModelElement);
            }

        }

        #endregion

        #region TransitionConnectionType Class

            /// <summary>
            /// This is the only concrete connection type that GetConnectionTypes hands out.
            /// </summary>
            private class TransitionConnectionType : TransitionConnectionTypeBase
            {
                public TransitionConnectionType() : base()
                {
                }
            }

            #endregion
    }
}
