// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// the plain drawing of a diagram, shared by the views and the bitmap of a diagram: each shape as its outline with
// its text decorators, a port as the small square it is, a connector as a line with its end decorator and label.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	internal static class DiagramPainter
	{
		/// <summary>
		/// Maps world coordinates (inches) to the device (pixels), and draws there: GDI+ implementations differ on
		/// gradients and text under a scaling world transform, so everything is drawn in device units.
		/// </summary>
		internal sealed class DeviceMapping : IDisposable
		{
			private readonly float dpi;
			private readonly PointD origin;
			private readonly Font font;

			internal DeviceMapping(float dpi, PointD origin)
			{
				this.dpi = dpi;
				this.origin = origin;
				this.font = new Font(FontFamily.GenericSansSerif, FontSize * dpi, GraphicsUnit.Pixel);
			}

			internal float Dpi
			{
				get { return this.dpi; }
			}

			internal PointF ToDevice(PointD point)
			{
				return new PointF((float)((point.X - this.origin.X) * this.dpi), (float)((point.Y - this.origin.Y) * this.dpi));
			}

			internal RectangleF ToDevice(RectangleD box)
			{
				PointF corner = this.ToDevice(box.Location);
				return new RectangleF(corner.X, corner.Y, (float)(box.Width * this.dpi), (float)(box.Height * this.dpi));
			}

			/// <summary>The world path moved to device coordinates.</summary>
			internal void ToDevice(GraphicsPath path)
			{
				using (Matrix matrix = new Matrix())
				{
					matrix.Translate((float)(-this.origin.X * this.dpi), (float)(-this.origin.Y * this.dpi));
					matrix.Scale(this.dpi, this.dpi);
					path.Transform(matrix);
				}
			}

			/// <summary>A pen of the given world width (at least a pixel).</summary>
			internal Pen CreatePen(Color color, float worldWidth)
			{
				return new Pen(color, Math.Max(1f, worldWidth * this.dpi));
			}

			/// <summary>Size of the text in world units.</summary>
			internal SizeF MeasureString(Graphics graphics, string text)
			{
				SizeF size = graphics.MeasureString(text, this.font);
				return new SizeF(size.Width / this.dpi, size.Height / this.dpi);
			}

			/// <summary>Draws text laid out in a world box (format null: from the box's top-left corner).</summary>
			internal void DrawString(Graphics graphics, string text, Brush brush, RectangleF worldBox, StringFormat format)
			{
				RectangleF box = this.ToDevice(new RectangleD(worldBox.X, worldBox.Y, worldBox.Width, worldBox.Height));
				if (format != null)
				{
					format.FormatFlags |= StringFormatFlags.NoClip;
					graphics.DrawString(text, this.font, brush, box, format);
				}
				else
				{
					graphics.DrawString(text, this.font, brush, box.Location);
				}
			}

			public void Dispose()
			{
				this.font.Dispose();
			}
		}

		/// <summary>Font size of decorator text, in inches (8 points).</summary>
		private const float FontSize = 8f / 72f;

		/// <summary>
		/// Draws the given top-level shapes of the diagram (nodes with their children, then connectors), world
		/// coordinates scaled by <paramref name="dpi"/> with <paramref name="origin"/> at the top-left corner.
		/// </summary>
		internal static void Paint(Graphics graphics, Diagram diagram, IList<ShapeElement> shapes, float dpi, PointD origin, MouseAction feedback)
		{
			SmoothingMode smoothing = graphics.SmoothingMode;
			TextRenderingHint textHint = graphics.TextRenderingHint;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			try
			{
				using (DeviceMapping device = new DeviceMapping(dpi, origin))
				{
					foreach (ShapeElement shape in shapes)
					{
						if (!(shape is LinkShape) && !shape.IsDeleted)
						{
							PaintNode(graphics, shape, device);
						}
					}
					foreach (ShapeElement shape in shapes)
					{
						LinkShape link = shape as LinkShape;
						if (link != null && !link.IsDeleted)
						{
							PaintLink(graphics, link, device);
						}
					}
					if (feedback != null)
					{
						feedback.PaintFeedback(graphics, device);
					}
				}
			}
			finally
			{
				graphics.SmoothingMode = smoothing;
				graphics.TextRenderingHint = textHint;
			}
		}

		/// <summary>The box covering the given shapes, their child shapes and connector routes.</summary>
		internal static RectangleD GetExtent(IList<ShapeElement> shapes)
		{
			bool any = false;
			RectangleD extent = RectangleD.Empty;
			foreach (ShapeElement top in shapes)
			{
				foreach (ShapeElement shape in top.SelfAndDescendants())
				{
					LinkShape link = shape as LinkShape;
					if (link != null)
					{
						foreach (PointD point in link.EdgePoints)
						{
							RectangleD box = new RectangleD(point.X - 0.1, point.Y - 0.2, 0.2, 0.4);
							extent = any ? RectangleD.Union(extent, box) : box;
							any = true;
						}
					}
					else if (!(shape is Diagram))
					{
						extent = any ? RectangleD.Union(extent, shape.AbsoluteBounds) : shape.AbsoluteBounds;
						any = true;
					}
				}
			}
			return extent;
		}

		private static void PaintNode(Graphics graphics, ShapeElement shape, DeviceMapping device)
		{
			RectangleD bounds = shape.AbsoluteBounds;
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				StyleSet style = shape.StyleSet;
				using (GraphicsPath path = shape.ShapeGeometry.GetPath(shape))
				{
					device.ToDevice(path);
					Color background = style.GetBrushSettings(DiagramBrushes.ShapeBackground).Color;
					RectangleF box = device.ToDevice(bounds);
					box.Inflate(1, 1);
					using (Brush brush = shape.HasBackgroundGradient
						? (Brush)new LinearGradientBrush(box, Color.White, background, shape.BackgroundGradientMode)
						: new SolidBrush(background))
					{
						graphics.FillPath(brush, path);
					}
					PenSettings outline = style.GetPenSettings(DiagramPens.ShapeOutline);
					using (Pen pen = device.CreatePen(outline.Color, outline.Width))
					{
						graphics.DrawPath(pen, path);
					}
				}
				using (Brush textBrush = new SolidBrush(style.GetBrushSettings(DiagramBrushes.ShapeText).Color))
				{
					foreach (Decorator decorator in shape.Decorators)
					{
						ShapeDecorator shapeDecorator = decorator as ShapeDecorator;
						TextField field = decorator.Field as TextField;
						if (shapeDecorator == null || field == null || !field.DefaultVisibility)
						{
							continue;
						}
						string text = field.GetDisplayText(shape);
						if (!string.IsNullOrEmpty(text))
						{
							DrawShapeText(graphics, text, device, textBrush, bounds, shapeDecorator);
						}
					}
				}
			}
			foreach (ShapeElement child in shape.NestedChildShapes)
			{
				if (!(child is LinkShape))
				{
					PaintNode(graphics, child, device);
				}
			}
			foreach (ShapeElement child in shape.RelativeChildShapes)
			{
				PaintNode(graphics, child, device);
			}
		}

		private static void DrawShapeText(Graphics graphics, string text, DeviceMapping font, Brush brush, RectangleD bounds, ShapeDecorator decorator)
		{
			RectangleF box = RectangleD.ToRectangleF(bounds);
			box.Offset((float)decorator.Offset.X, (float)decorator.Offset.Y);
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				font.DrawString(graphics, text, brush, box, format);
			}
		}

		private static void PaintLink(Graphics graphics, LinkShape link, DeviceMapping device)
		{
			IList<PointD> points = link.EdgePoints;
			if (points.Count < 2)
			{
				return;
			}
			StyleSet style = link.StyleSet;
			PointF[] line = new PointF[points.Count];
			PointF[] deviceLine = new PointF[points.Count];
			for (int i = 0; i < points.Count; i++)
			{
				line[i] = new PointF((float)points[i].X, (float)points[i].Y);
				deviceLine[i] = device.ToDevice(points[i]);
			}
			PenSettings lineSettings = style.GetPenSettings(DiagramPens.ConnectionLine);
			using (Pen pen = device.CreatePen(lineSettings.Color, lineSettings.Width))
			{
				graphics.DrawLines(pen, deviceLine);
			}
			PenSettings decoratorPen = style.GetPenSettings(DiagramPens.ConnectionLineDecorator);
			BrushSettings decoratorBrush = style.GetBrushSettings(DiagramBrushes.ConnectionLineDecorator);
			using (Pen pen = device.CreatePen(decoratorPen.Color, decoratorPen.Width))
			using (Brush brush = new SolidBrush(decoratorBrush.Color))
			{
				if (link.DecoratorTo != null)
				{
					link.DecoratorTo.Draw(graphics, deviceLine[deviceLine.Length - 1], deviceLine[deviceLine.Length - 2], device.Dpi, pen, brush);
				}
				if (link.DecoratorFrom != null)
				{
					link.DecoratorFrom.Draw(graphics, deviceLine[0], deviceLine[1], device.Dpi, pen, brush);
				}
			}
			using (Brush textBrush = new SolidBrush(style.GetBrushSettings(DiagramBrushes.ShapeText).Color))
			{
				foreach (Decorator decorator in link.Decorators)
				{
					ConnectorDecorator connectorDecorator = decorator as ConnectorDecorator;
					TextField field = decorator.Field as TextField;
					if (connectorDecorator == null || field == null || !field.DefaultVisibility)
					{
						continue;
					}
					string text = field.GetDisplayText(link);
					if (!string.IsNullOrEmpty(text))
					{
						DrawLinkText(graphics, text, device, textBrush, line, connectorDecorator);
					}
				}
			}
		}

		/// <summary>Writes a connector label beside the source end or the target end, above or below the line.</summary>
		private static void DrawLinkText(Graphics graphics, string text, DeviceMapping font, Brush brush, PointF[] line, ConnectorDecorator decorator)
		{
			bool source = decorator.Position == ConnectorDecoratorPosition.SourceTop || decorator.Position == ConnectorDecoratorPosition.SourceBottom;
			PointF anchor = source ? line[0] : line[line.Length - 1];
			PointF toward = source ? line[1] : line[line.Length - 2];
			bool top = decorator.Position == ConnectorDecoratorPosition.SourceTop || decorator.Position == ConnectorDecoratorPosition.TargetTop;
			SizeF size = font.MeasureString(graphics, text);
			double dx = toward.X - anchor.X, dy = toward.Y - anchor.Y;
			double length = Math.Sqrt(dx * dx + dy * dy);
			float step = 0.12f;
			float x = anchor.X, y = anchor.Y;
			if (length > 1e-6)
			{
				x += (float)(dx / length * step);
				y += (float)(dy / length * step);
			}
			// beside the line: to the right of a vertical line, above or below a horizontal one
			float left = Math.Abs(dx) < Math.Abs(dy) ? x + 0.03f : (dx >= 0 ? x : x - size.Width);
			float upper = top ? y - size.Height - 0.01f : y + 0.01f;
			left += (float)decorator.Offset.X;
			upper += (float)decorator.Offset.Y;
			font.DrawString(graphics, text, brush, new RectangleF(left, upper, size.Width, size.Height), null);
		}
	}
}
