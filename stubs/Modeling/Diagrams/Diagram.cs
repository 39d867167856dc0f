// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// the diagram: its shapes, view fix-up (a shape for each element, a connector for each link), placement of new
// shapes and ports, hit testing, the views showing it, and a bitmap of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A diagram: the top shape, presenting a model's root element.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a29")]
	public abstract partial class Diagram : NodeShape, IDisposable
	{
		/// <summary>Size of a diagram page (inches): new shapes are placed across its width.</summary>
		private static readonly SizeD PageSize = new SizeD(11, 8.5);
		private const double Margin = 0.5;
		private const double Gap = 0.4;
		/// <summary>Width of the band of the page that new shapes are placed in (inches).</summary>
		private const double PlacementWidth = 6;

		private readonly List<DiagramClientView> clientViews = new List<DiagramClientView>();
		private string name = string.Empty;

		protected Diagram(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			this.SetAbsoluteBounds(new RectangleD(new PointD(0, 0), PageSize));
			// the diagram's fields are made first: it hooks the decorator maps of its shape classes there
			IList<ShapeField> fields = this.ShapeFields;
		}

		/// <summary>The diagram's name.</summary>
		public string Name
		{
			get { return this.name; }
			set
			{
				string old = this.name;
				this.name = value ?? string.Empty;
				this.Store.LogUndo(delegate { this.name = old; });
			}
		}

		#region Behaviour a DSL diagram overrides
		/// <summary>true to put ports on the edges of their parent shapes.</summary>
		public virtual bool SupportsPorts
		{
			get { return false; }
		}

		/// <summary>true to place new shapes where there is room (false leaves them where they were put).</summary>
		public virtual bool ShouldAutoPlaceChildShapes
		{
			get { return true; }
		}

		/// <summary>The toolbox filters of the items that can be dropped on the diagram.</summary>
		public virtual ICollection TargetToolboxItemFilterAttributes
		{
			get { return new object[0]; }
		}

		/// <summary>Called when the mouse enters a view showing the diagram.</summary>
		public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
		}

		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			return null;
		}
		#endregion

		#region Views
		/// <summary>The view showing the diagram (the last one to show it), or null.</summary>
		public DiagramView ActiveDiagramView { get; internal set; }

		internal IList<DiagramClientView> ClientViews
		{
			get { return this.clientViews; }
		}

		internal void InvalidateViews()
		{
			foreach (DiagramClientView view in this.clientViews.ToArray())
			{
				if (!view.IsDisposed)
				{
					if (view.SelectedShape != null && view.SelectedShape.IsDeleted)
					{
						view.SelectedShape = null;
					}
					view.Invalidate();
				}
			}
		}

		/// <summary>The shape drawn at the point (topmost first): a port, a node, a connector, else the diagram.</summary>
		public bool DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo)
		{
			if (hitTestInfo == null) throw new ArgumentNullException("hitTestInfo");
			ShapeElement hit = HitTestChildren(this, point);
			if (hit == null)
			{
				const double tolerance = 0.06;
				foreach (ShapeElement shape in this.NestedChildShapes)
				{
					LinkShape link = shape as LinkShape;
					if (link != null && DistanceToLine(link.EdgePoints, point) <= tolerance)
					{
						hit = link;
					}
				}
			}
			hitTestInfo.HitDiagramItem = new DiagramItem(hit ?? this);
			return hit != null;
		}

		private static ShapeElement HitTestChildren(ShapeElement parent, PointD point)
		{
			IList<ShapeElement> children = parent.NestedChildShapes;
			for (int i = children.Count - 1; i >= 0; i--)
			{
				ShapeElement child = children[i];
				if (child is LinkShape)
				{
					continue;
				}
				foreach (ShapeElement port in child.RelativeChildShapes)
				{
					RectangleD box = port.AbsoluteBounds;
					RectangleD grown = new RectangleD(box.X - 0.03, box.Y - 0.03, box.Width + 0.06, box.Height + 0.06);
					if (grown.Contains(point))
					{
						return port;
					}
				}
				if (child.AbsoluteBounds.Contains(point) && child.ShapeGeometry.HitTest(child, point))
				{
					return HitTestChildren(child, point) ?? child;
				}
			}
			return null;
		}

		private static double DistanceToLine(IList<PointD> points, PointD p)
		{
			double best = double.MaxValue;
			for (int i = 0; i + 1 < points.Count; i++)
			{
				PointD a = points[i], b = points[i + 1];
				double dx = b.X - a.X, dy = b.Y - a.Y;
				double lengthSquared = dx * dx + dy * dy;
				double t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared));
				double cx = a.X + t * dx - p.X, cy = a.Y + t * dy - p.Y;
				best = Math.Min(best, Math.Sqrt(cx * cx + cy * cy));
			}
			return best;
		}
		#endregion

		#region Fix-up
		/// <summary>
		/// Makes the shape for a new model element on every diagram that presents <paramref name="existingParent"/>,
		/// under the shape presenting it (the diagram for the root; the owner's shape for a port).
		/// </summary>
		public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild)
		{
			if (existingParent == null) throw new ArgumentNullException("existingParent");
			if (newChild == null) throw new ArgumentNullException("newChild");
			if (newChild.IsDeleted || existingParent.IsDeleted)
			{
				return;
			}
			foreach (PresentationElement presentation in new List<PresentationElement>(PresentationViewsSubject.GetPresentation(existingParent)))
			{
				ShapeElement parentShape = presentation as ShapeElement;
				if (parentShape != null && !parentShape.IsDeleted && parentShape.Diagram != null)
				{
					parentShape.FixUpChildShape(newChild, false);
				}
			}
		}

		/// <summary>
		/// Completes a diagram that has been read from a file (or just made) for its model root: drops shapes whose element
		/// is gone, binds the connectors read from the file to the links between their end shapes' elements, makes the
		/// missing shapes and connectors, and initializes every shape.
		/// </summary>
		public void PostDeserialization(bool succeeded)
		{
			if (!succeeded)
			{
				return;
			}
			ModelElement root = this.ModelElement;
			if (root == null)
			{
				return;
			}
			Transaction transaction = null;
			if (!this.Store.TransactionManager.InTransaction)
			{
				transaction = this.Store.TransactionManager.BeginTransaction("Diagram fix-up");
			}
			try
			{
				this.FixUpAll(root);
				if (transaction != null)
				{
					transaction.Commit();
				}
			}
			finally
			{
				if (transaction != null)
				{
					transaction.Dispose();
				}
			}
		}

		private void FixUpAll(ModelElement root)
		{
			List<ShapeElement> loaded = new List<ShapeElement>();
			foreach (ShapeElement shape in this.SelfAndDescendants())
			{
				if (shape == this)
				{
					continue;
				}
				if (shape.ModelElement == null && !(shape is LinkShape))
				{
					shape.Delete();
					continue;
				}
				loaded.Add(shape);
			}
			BinaryLinkShapeBase.ResolvePendingEnds(this);
			foreach (ShapeElement shape in loaded)
			{
				if (!shape.IsDeleted)
				{
					shape.EnsureInitialized();
				}
			}

			// every element embedded (at any depth) under the root, parents before children
			List<ModelElement> elements = new List<ModelElement>();
			HashSet<ModelElement> seen = new HashSet<ModelElement>();
			Queue<ModelElement> queue = new Queue<ModelElement>();
			queue.Enqueue(root);
			seen.Add(root);
			while (queue.Count > 0)
			{
				ModelElement parent = queue.Dequeue();
				ShapeElement parentShape = parent == root ? (ShapeElement)this : this.FindShape(parent);
				foreach (ElementLink link in new List<ElementLink>(parent.AllLinks))
				{
					DomainRelationshipInfo relationship = link.GetDomainRelationship();
					if (relationship == null || !relationship.IsEmbedding || link.GetRolePlayer(0) != parent)
					{
						continue;
					}
					ModelElement child = link.GetRolePlayer(1);
					if (child == null || !seen.Add(child))
					{
						continue;
					}
					elements.Add(child);
					if (parentShape != null)
					{
						parentShape.FixUpChildShape(child, true);
					}
					queue.Enqueue(child);
				}
			}

			// every other link between those elements gets a connector on the diagram
			foreach (ModelElement element in elements)
			{
				foreach (ElementLink link in new List<ElementLink>(element.AllLinks))
				{
					DomainRelationshipInfo relationship = link.GetDomainRelationship();
					if (relationship == null || relationship.IsEmbedding || link.GetRolePlayer(0) != element)
					{
						continue;
					}
					ModelElement target = link.GetRolePlayer(1);
					if (target != null && seen.Contains(target))
					{
						this.FixUpChildShape(link, true);
					}
				}
			}

			// connectors of the file that no link claimed
			foreach (ShapeElement shape in new List<ShapeElement>(this.NestedChildShapes))
			{
				if (shape is LinkShape && shape.ModelElement == null)
				{
					shape.Delete();
				}
			}
			foreach (ShapeElement shape in loaded)
			{
				if (!shape.IsDeleted)
				{
					shape.OnShapeInserted();
				}
			}
		}

		/// <summary>The shape presenting the element on this diagram, or null.</summary>
		internal ShapeElement FindShape(ModelElement element)
		{
			foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(element))
			{
				ShapeElement shape = presentation as ShapeElement;
				if (shape != null && !shape.IsDeleted && shape.Diagram == this)
				{
					return shape;
				}
			}
			return null;
		}

		/// <summary>A connector of the given class read from the file, not bound yet, between the shapes of the link's ends.</summary>
		internal BinaryLinkShapeBase FindUnboundConnector(Type connectorType, ElementLink link)
		{
			if (link == null || link.LinkedElements.Count != 2)
			{
				return null;
			}
			foreach (ShapeElement shape in this.NestedChildShapes)
			{
				BinaryLinkShapeBase connector = shape as BinaryLinkShapeBase;
				if (connector != null && connector.GetType() == connectorType && connector.ModelElement == null
					&& connector.FromShape != null && connector.ToShape != null
					&& connector.FromShape.ModelElement == link.LinkedElements[0] && connector.ToShape.ModelElement == link.LinkedElements[1])
				{
					return connector;
				}
			}
			return null;
		}

		/// <summary>Where the next shape dropped from the toolbox goes (set by the view for a drop).</summary>
		internal PointD? PendingPlacement { get; set; }

		/// <summary>Places a new shape: at the drop point, else in the first free place, row by row.</summary>
		internal void PlaceNewShape(NodeShape shape, ShapeElement parent)
		{
			SizeD size = shape.Size;
			if (this.PendingPlacement.HasValue && parent == this)
			{
				PointD point = this.PendingPlacement.Value;
				this.PendingPlacement = null;
				shape.AbsoluteBounds = new RectangleD(point.X, point.Y, size.Width, size.Height);
				return;
			}
			// across a band of the page, row after row, so that new states sit near each other
			for (double y = Margin; ; y += 0.25)
			{
				for (double x = Margin; x + size.Width <= PlacementWidth - Margin || x == Margin; x += 0.25)
				{
					RectangleD candidate = new RectangleD(x, y, size.Width, size.Height);
					if (this.IsFree(candidate, shape))
					{
						shape.AbsoluteBounds = candidate;
						return;
					}
				}
			}
		}

		private bool IsFree(RectangleD candidate, ShapeElement ignore)
		{
			RectangleD grown = new RectangleD(candidate.X - Gap, candidate.Y - Gap, candidate.Width + 2 * Gap, candidate.Height + 2 * Gap);
			foreach (ShapeElement other in this.NestedChildShapes)
			{
				if (other == ignore || other is LinkShape)
				{
					continue;
				}
				if (other.AbsoluteBounds.IntersectsWith(grown))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Puts a port on its parent's edge: the middle of the left, bottom, right or top side, the first one free.</summary>
		internal void PlacePort(NodeShape port, ShapeElement parent)
		{
			RectangleD box = parent.AbsoluteBounds;
			SizeD size = port.Size;
			PointD[] centers = new PointD[]
			{
				new PointD(box.Left, box.Top + box.Height / 2),
				new PointD(box.Left + box.Width / 2, box.Bottom),
				new PointD(box.Right, box.Top + box.Height / 2),
				new PointD(box.Left + box.Width / 2, box.Top),
			};
			RectangleD chosen = RectangleD.Empty;
			foreach (PointD center in centers)
			{
				RectangleD candidate = new RectangleD(Math.Round(center.X - size.Width / 2, 6), Math.Round(center.Y - size.Height / 2, 6), size.Width, size.Height);
				bool free = true;
				foreach (ShapeElement other in parent.RelativeChildShapes)
				{
					if (other != port && other.AbsoluteBounds.IntersectsWith(candidate))
					{
						free = false;
						break;
					}
				}
				if (free)
				{
					chosen = candidate;
					break;
				}
			}
			if (chosen.IsEmpty)
			{
				chosen = new RectangleD(box.Left - size.Width / 2, box.Top - size.Height / 2, size.Width, size.Height);
			}
			port.AbsoluteBounds = chosen;
		}
		#endregion

		#region Bitmap
		/// <summary>What a bitmap of the diagram favours.</summary>
		public enum CreateBitmapPreference
		{
			FavorClarityOverSmallSize,
		}

		/// <summary>A bitmap of the given shapes (all of the diagram for null), drawn as the views draw them.</summary>
		public Bitmap CreateBitmap(ICollection shapes, CreateBitmapPreference preference)
		{
			List<ShapeElement> selection = new List<ShapeElement>();
			if (shapes == null)
			{
				selection.AddRange(this.NestedChildShapes);
			}
			else
			{
				foreach (object item in shapes)
				{
					ShapeElement shape = item as ShapeElement;
					if (shape != null && shape != this)
					{
						selection.Add(shape);
					}
				}
			}
			const float dpi = 144f;
			RectangleD extent = DiagramPainter.GetExtent(selection);
			const double border = 0.2;
			extent = new RectangleD(extent.X - border, extent.Y - border, extent.Width + 2 * border, extent.Height + 2 * border);
			int width = Math.Max(1, (int)Math.Ceiling(extent.Width * dpi));
			int height = Math.Max(1, (int)Math.Ceiling(extent.Height * dpi));
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			bitmap.SetResolution(dpi, dpi);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				DiagramPainter.Paint(graphics, this, selection, dpi, new PointD(extent.X, extent.Y), null);
			}
			return bitmap;
		}
		#endregion

		#region Dispose
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.clientViews.Clear();
				this.ActiveDiagramView = null;
			}
		}
		#endregion
	}
}
