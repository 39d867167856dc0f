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
		public static readonly new Guid DomainClassId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a26");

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
		public static readonly new Guid DomainClassId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a27");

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
		/// along the line between their centres.
		/// </summary>
		internal void Route()
		{
			if (this.fromShape == null || this.toShape == null)
			{
				return;
			}
			RectangleD from = this.fromShape.AbsoluteBounds, to = this.toShape.AbsoluteBounds;
			PointD start = ClipToBox(from, to.Center), end = ClipToBox(to, from.Center);
			this.SetEdgePoints(new PointD[] { start, end });
		}

		/// <summary>Where the line from the centre of <paramref name="box"/> towards <paramref name="toward"/> leaves the box.</summary>
		private static PointD ClipToBox(RectangleD box, PointD toward)
		{
			PointD center = box.Center;
			double dx = toward.X - center.X, dy = toward.Y - center.Y;
			if (Math.Abs(dx) < 1e-9 && Math.Abs(dy) < 1e-9)
			{
				return center;
			}
			double halfW = box.Width / 2, halfH = box.Height / 2;
			double sx = Math.Abs(dx) < 1e-9 ? double.MaxValue : halfW / Math.Abs(dx);
			double sy = Math.Abs(dy) < 1e-9 ? double.MaxValue : halfH / Math.Abs(dy);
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
		public static readonly new Guid DomainClassId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a28");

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
