/*
 * Draws a shape as the polygon in Points, stretched to fill the host's bounding box. The polygon
 * is scaled on each axis to the box's width and height, then shifted so its top-left corner meets
 * the box's, so only the proportions of Points matter.
 */
#pragma warning disable 1572, 1573, 1591


namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// The PolygonShapeGeometry draws a specified path and conforms to the shapes size restrictions
	/// </summary>
	public class PolygonShapeGeometry : global::Microsoft.VisualStudio.Modeling.Diagrams.RectangleShapeGeometry
	{
		#region Fields
		private global::System.Drawing.Point[] points;
		#endregion

		#region Properties
		/// <summary>
		/// The shape's Points along with the orient points determine what the shape will draw
		/// </summary>
		public global::System.Drawing.Point[] Points
		{
			get
			{
				return this.points;
			}
			set
			{
				this.points = value;
			}
		}
		#endregion

		#region Methods
		#region Default Code		
		public override System.Drawing.Drawing2D.GraphicsPath GetPath(global::Microsoft.VisualStudio.Modeling.Diagrams.IGeometryHost geometryHost)
		{
			global::System.Drawing.RectangleF rect = Microsoft.VisualStudio.Modeling.Diagrams.RectangleD.ToRectangleF(geometryHost.GeometryBoundingBox);

			global::System.Drawing.Drawing2D.GraphicsPath path = base.UninitializedPath;
			// Reset clears whatever the path supplied by the base class already holds before the
			// polygon is added.
			path.Reset();
			path.AddPolygon(this.Points);
			global::System.Drawing.RectangleF bounds = path.GetBounds();

			// Example: the points (0,0), (10,0) and (5,20) give bounds of 10 by 20, and a 100 by
			// 50 box gives scales of 10 and 2.5, turning the points into (0,0), (100,0) and
			// (50,50). Points need distinct x values and distinct y values, or a bound has zero
			// size.
			float scaleX = rect.Width / bounds.Width;
			float scaleY = rect.Height / bounds.Height;

			global::System.Drawing.Drawing2D.Matrix matrix = new global::System.Drawing.Drawing2D.Matrix();
			matrix.Scale(scaleX, scaleY);
			path.Transform(matrix);

			// Bounds are measured again because scaling about the origin also moves them; a left
			// edge at 5 scaled by 10 lands at 50.
			bounds = path.GetBounds();

			global::System.Drawing.Drawing2D.Matrix translateMatrix = new global::System.Drawing.Drawing2D.Matrix();
			translateMatrix.Translate(rect.Left - bounds.Left, rect.Top - bounds.Top);
			path.Transform(translateMatrix);

			return path;
		}
		#endregion
		#endregion
	}
}
