// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// connectors: link shapes, their end decorators, their end shapes and their route (edge points).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A connector drawn as a line through its edge points.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a26")]
	public abstract partial class LinkShape : ShapeElement
	{
		private readonly List<PointD> edgePoints = new List<PointD>();

		protected LinkShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			this.FixedFrom = "Algorithm";
			this.FixedTo = "Algorithm";
		}

		/// <summary>Decorator drawn at the source end (null for none).</summary>
		internal LinkDecorator DecoratorFrom { get; private set; }

		/// <summary>Decorator drawn at the target end (null for none).</summary>
		internal LinkDecorator DecoratorTo { get; private set; }

		/// <summary>Sets the end decorators of this connector.</summary>
		protected void SetDecorators(LinkDecorator sourceDecorator, LinkDecorator targetDecorator, bool setDefaultDecorators)
		{
			this.DecoratorFrom = sourceDecorator;
			this.DecoratorTo = targetDecorator;
			this.Invalidate();
		}

		/// <summary>The points the line goes through, source end first (diagram coordinates).</summary>
		internal ReadOnlyCollection<PointD> EdgePoints
		{
			get { return this.edgePoints.AsReadOnly(); }
		}

		internal void SetEdgePoints(IList<PointD> points)
		{
			List<PointD> old = new List<PointD>(this.edgePoints);
			this.edgePoints.Clear();
			this.edgePoints.AddRange(points);
			this.Store.LogUndo(delegate
			{
				this.edgePoints.Clear();
				this.edgePoints.AddRange(old);
			});
			this.Invalidate();
		}

		/// <summary>How the source end was placed ("Algorithm": by routing).</summary>
		internal string FixedFrom { get; set; }

		internal string FixedTo { get; set; }

		internal override void Offset(double dx, double dy)
		{
			List<PointD> moved = new List<PointD>();
			foreach (PointD point in this.edgePoints)
			{
				moved.Add(new PointD(point.X + dx, point.Y + dy));
			}
			this.SetEdgePoints(moved);
		}
	}

	/// <summary>A connector between two node shapes.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a27")]
	public abstract partial class BinaryLinkShapeBase : LinkShape
	{
		private NodeShape fromShape;
		private NodeShape toShape;

		protected BinaryLinkShapeBase(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The shape at the source end.</summary>
		public virtual NodeShape FromShape
		{
			get { return this.fromShape; }
			set { this.SetEnds(value, this.toShape); }
		}

		/// <summary>The shape at the target end.</summary>
		public virtual NodeShape ToShape
		{
			get { return this.toShape; }
			set { this.SetEnds(this.fromShape, value); }
		}

		internal void SetEnds(NodeShape from, NodeShape to)
		{
			NodeShape oldFrom = this.fromShape, oldTo = this.toShape;
			if (oldFrom == from && oldTo == to)
			{
				return;
			}
			this.fromShape = from;
			this.toShape = to;
			this.Store.LogUndo(delegate
			{
				this.fromShape = oldFrom;
				this.toShape = oldTo;
			});
			this.Route();
		}

		/// <summary>
		/// Routes the connector: a straight line between the two end shapes, from the edge of one to the edge of the other
		/// along the line between their centres; connectors joining the same two shapes are set apart side by side.
		/// </summary>
		internal void Route()
		{
			if (this.fromShape == null || this.toShape == null)
			{
				return;
			}
			RectangleD from = this.fromShape.AbsoluteBounds, to = this.toShape.AbsoluteBounds;
			PointD fromCenter = from.Center, toCenter = to.Center;
			double shift = this.ParallelShift();
			if (shift != 0)
			{
				// perpendicular to the line between the shapes, taken in one direction for both ways of linking them
				bool forward = this.fromShape.Id.CompareTo(this.toShape.Id) < 0;
				PointD a = forward ? fromCenter : toCenter, b = forward ? toCenter : fromCenter;
				double dx = b.X - a.X, dy = b.Y - a.Y, length = Math.Sqrt(dx * dx + dy * dy);
				if (length > 1e-9)
				{
					double nx = -dy / length * shift, ny = dx / length * shift;
					fromCenter = new PointD(fromCenter.X + nx, fromCenter.Y + ny);
					toCenter = new PointD(toCenter.X + nx, toCenter.Y + ny);
				}
			}
			PointD start = ClipToOutline(this.fromShape, fromCenter, toCenter), end = ClipToOutline(this.toShape, toCenter, fromCenter);
			this.SetEdgePoints(new PointD[] { start, end });
		}

		/// <summary>Offset of this connector among the connectors of its diagram that join the same two shapes.</summary>
		private double ParallelShift()
		{
			Diagram diagram = this.Diagram;
			if (diagram == null)
			{
				return 0;
			}
			int index = -1, count = 0;
			foreach (ShapeElement shape in diagram.NestedChildShapes)
			{
				BinaryLinkShapeBase other = shape as BinaryLinkShapeBase;
				if (other == null || other.IsDeleted)
				{
					continue;
				}
				if ((other.fromShape == this.fromShape && other.toShape == this.toShape) || (other.fromShape == this.toShape && other.toShape == this.fromShape))
				{
					if (other == this)
					{
						index = count;
					}
					count++;
				}
			}
			if (index < 0 || count < 2)
			{
				return 0;
			}
			const double spacing = 0.15;
			return (index - (count - 1) / 2.0) * spacing;
		}

		/// <summary>Where the line from <paramref name="center"/> towards <paramref name="toward"/> leaves the shape's outline.</summary>
		private static PointD ClipToOutline(NodeShape shape, PointD center, PointD toward)
		{
			PointD onBox = ClipToBox(shape.AbsoluteBounds, center, toward);
			ShapeGeometry geometry = shape.ShapeGeometry;
			if (geometry.GetType() == typeof(RectangleShapeGeometry) || !geometry.HitTest(shape, center))
			{
				return onBox;
			}
			// the outline lies between the centre (inside) and the box edge: halve the interval until it is found
			double inside = 0, outside = 1;
			for (int i = 0; i < 20; i++)
			{
				double t = (inside + outside) / 2;
				PointD p = new PointD(center.X + (onBox.X - center.X) * t, center.Y + (onBox.Y - center.Y) * t);
				if (geometry.HitTest(shape, p))
				{
					inside = t;
				}
				else
				{
					outside = t;
				}
			}
			return new PointD(Math.Round(center.X + (onBox.X - center.X) * inside, 6), Math.Round(center.Y + (onBox.Y - center.Y) * inside, 6));
		}

		/// <summary>Where the line from <paramref name="center"/> (inside the box) towards <paramref name="toward"/> leaves the box.</summary>
		private static PointD ClipToBox(RectangleD box, PointD center, PointD toward)
		{
			double dx = toward.X - center.X, dy = toward.Y - center.Y;
			if (Math.Abs(dx) < 1e-9 && Math.Abs(dy) < 1e-9)
			{
				return center;
			}
			double sx = Math.Abs(dx) < 1e-9 ? double.MaxValue : (dx > 0 ? box.Right - center.X : center.X - box.Left) / Math.Abs(dx);
			double sy = Math.Abs(dy) < 1e-9 ? double.MaxValue : (dy > 0 ? box.Bottom - center.Y : center.Y - box.Top) / Math.Abs(dy);
			double s = Math.Min(Math.Min(sx, sy), 1);
			return new PointD(Math.Round(center.X + dx * s, 6), Math.Round(center.Y + dy * s, 6));
		}

		/// <summary>Ids of the end shapes read from a file, until the diagram has been read (see ResolvePendingEnds).</summary>
		internal Guid PendingFromShapeId { get; set; }

		internal Guid PendingToShapeId { get; set; }

		/// <summary>Attaches the connectors read from a file to their end shapes (by the shape ids they were read with).</summary>
		internal static void ResolvePendingEnds(Diagram diagram)
		{
			Dictionary<Guid, NodeShape> shapes = new Dictionary<Guid, NodeShape>();
			List<BinaryLinkShapeBase> pending = new List<BinaryLinkShapeBase>();
			foreach (ShapeElement shape in diagram.SelfAndDescendants())
			{
				NodeShape node = shape as NodeShape;
				if (node != null)
				{
					shapes[node.Id] = node;
				}
				BinaryLinkShapeBase link = shape as BinaryLinkShapeBase;
				if (link != null && (link.PendingFromShapeId != Guid.Empty || link.PendingToShapeId != Guid.Empty))
				{
					pending.Add(link);
				}
			}
			foreach (BinaryLinkShapeBase link in pending)
			{
				NodeShape from, to;
				shapes.TryGetValue(link.PendingFromShapeId, out from);
				shapes.TryGetValue(link.PendingToShapeId, out to);
				link.PendingFromShapeId = Guid.Empty;
				link.PendingToShapeId = Guid.Empty;
				if (from != null && to != null)
				{
					// keep the route read from the file
					List<PointD> points = new List<PointD>(link.EdgePoints);
					link.SetEnds(from, to);
					if (points.Count >= 2)
					{
						link.SetEdgePoints(points);
					}
				}
			}
		}

		/// <summary>Deleting a connector detaches it from its end shapes.</summary>
		protected override void OnDeleting()
		{
			base.OnDeleting();
			this.fromShape = null;
			this.toShape = null;
		}
	}

	/// <summary>A connector between two node shapes, presenting a link between their elements.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a28")]
	public abstract partial class BinaryLinkShape : BinaryLinkShapeBase
	{
		protected BinaryLinkShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>Attaches the connector to its two end shapes and routes it.</summary>
		public virtual void Connect(NodeShape fromShape, NodeShape toShape)
		{
			this.SetEnds(fromShape, toShape);
		}
	}
}
