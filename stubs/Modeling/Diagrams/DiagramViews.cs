// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// the Windows Forms views of a diagram (DiagramView with its DiagramClientView), hit testing results, the event
// arguments handed to shapes, and the mouse actions (ConnectAction: press on a source, release on a target).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Design;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>Arguments of an event in a view of a diagram.</summary>
	public class DiagramEventArgs : EventArgs
	{
		public DiagramEventArgs(DiagramClientView diagramClientView)
		{
			this.DiagramClientView = diagramClientView;
		}

		public DiagramClientView DiagramClientView { get; private set; }
	}

	/// <summary>Arguments of a mouse event at a point of the diagram.</summary>
	public class DiagramPointEventArgs : DiagramEventArgs
	{
		public DiagramPointEventArgs(DiagramClientView diagramClientView, PointD mousePosition)
			: base(diagramClientView)
		{
		}
	}

	public delegate void MouseActionEventHandler(object sender, DiagramEventArgs e);

	/// <summary>What a hit test found.</summary>
	public class DiagramItem
	{
		public DiagramItem(ShapeElement shape)
		{
			this.Shape = shape;
		}

		public ShapeElement Shape { get; private set; }
	}

	/// <summary>The result of Diagram.DoHitTest for a view.</summary>
	public class DiagramHitTestInfo
	{
		public DiagramHitTestInfo(DiagramClientView view)
		{
		}

		/// <summary>The item at the point (the diagram itself where there is no shape).</summary>
		public DiagramItem HitDiagramItem { get; internal set; }
	}

	/// <summary>Handed to ConnectionType.CreateConnection.</summary>
	public class PaintFeedbackArgs
	{
		internal PaintFeedbackArgs()
		{
		}
	}

	/// <summary>A mode of the mouse in a view (active while set as the view's ActiveMouseAction).</summary>
	public abstract class MouseAction : IDisposable
	{
		protected MouseAction(Diagram diagram)
		{
			this.Diagram = diagram;
		}

		public Diagram Diagram { get; private set; }

		public event MouseActionEventHandler MouseActionActivated;

		public event MouseActionEventHandler MouseActionDeactivated;

		/// <summary>The cursor to show at the mouse position.</summary>
		public virtual Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
		{
			return currentCursor;
		}

		internal virtual void OnMouseDown(DiagramClientView view, PointD point)
		{
		}

		internal virtual void OnMouseMove(DiagramClientView view, PointD point)
		{
		}

		internal virtual void OnMouseUp(DiagramClientView view, PointD point)
		{
		}

		/// <summary>Draws what the action shows while in progress.</summary>
		internal virtual void PaintFeedback(Graphics graphics, DiagramPainter.DeviceMapping device)
		{
		}

		internal void RaiseActivated(DiagramClientView view)
		{
			MouseActionEventHandler handler = this.MouseActionActivated;
			if (handler != null) handler(this, new DiagramEventArgs(view));
		}

		internal virtual void RaiseDeactivated(DiagramClientView view)
		{
			MouseActionEventHandler handler = this.MouseActionDeactivated;
			if (handler != null) handler(this, new DiagramEventArgs(view));
		}

		/// <summary>The shape at the point of the view (the diagram where there is none).</summary>
		internal ShapeElement HitShape(DiagramClientView view, PointD point)
		{
			DiagramHitTestInfo info = new DiagramHitTestInfo(view);
			this.Diagram.DoHitTest(point, info);
			return info.HitDiagramItem.Shape;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>What may connect what, and how to make the connection.</summary>
	public abstract class ConnectionType
	{
		protected ConnectionType()
		{
		}

		/// <summary>true if a connection may start at the source (target null) or join source and target.</summary>
		public virtual bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
		{
			return sourceShapeElement != null && (targetShapeElement == null || this.IsValidSourceAndTarget(sourceShapeElement, targetShapeElement));
		}

		public virtual bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			return true;
		}

		/// <summary>Makes the connection (in the transaction the connect action opened).</summary>
		public virtual void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
		{
		}
	}

	/// <summary>Draws a connection: press the mouse on the source shape, release it on the target shape.</summary>
	public class ConnectAction : MouseAction
	{
		private PointD? currentPoint;

		public ConnectAction(Diagram diagram, bool canSelectCommentShapes)
			: base(diagram)
		{
		}

		/// <summary>The source shape the mouse was pressed on (null before the press).</summary>
		protected ShapeElement MouseDownHitShape { get; private set; }

		/// <summary>The kinds of connection the action may make between the two shapes.</summary>
		protected virtual ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			return new ConnectionType[0];
		}

		public override Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
		{
			if (this.MouseDownHitShape == null)
			{
				return Cursors.Cross;
			}
			ShapeElement target = this.HitShape(diagramClientView, mousePosition);
			return this.FindConnectionType(this.MouseDownHitShape, target) != null ? Cursors.Cross : Cursors.No;
		}

		private ConnectionType FindConnectionType(ShapeElement source, ShapeElement target)
		{
			if (source == null)
			{
				return null;
			}
			foreach (ConnectionType type in this.GetConnectionTypes(source, target) ?? new ConnectionType[0])
			{
				string warning = string.Empty;
				if (type != null && (target == null || type.IsValidSourceAndTarget(source, target)) && type.CanCreateConnection(source, target, ref warning))
				{
					return type;
				}
			}
			return null;
		}

		internal override void OnMouseDown(DiagramClientView view, PointD point)
		{
			ShapeElement source = this.HitShape(view, point);
			this.MouseDownHitShape = source != this.Diagram && this.FindConnectionType(source, null) != null ? source : null;
			this.currentPoint = point;
		}

		internal override void OnMouseMove(DiagramClientView view, PointD point)
		{
			if (this.MouseDownHitShape != null)
			{
				this.currentPoint = point;
				view.Invalidate();
			}
		}

		internal override void OnMouseUp(DiagramClientView view, PointD point)
		{
			ShapeElement source = this.MouseDownHitShape;
			if (source == null)
			{
				return;
			}
			this.MouseDownHitShape = null;
			this.currentPoint = null;
			ShapeElement target = this.HitShape(view, point);
			ConnectionType type = this.FindConnectionType(source, target);
			if (type != null && target != null)
			{
				using (Transaction transaction = this.Diagram.Store.TransactionManager.BeginTransaction("Create connection"))
				{
					type.CreateConnection(source, target, new PaintFeedbackArgs());
					transaction.Commit();
				}
			}
			view.ActiveMouseAction = null;
		}

		internal override void PaintFeedback(Graphics graphics, DiagramPainter.DeviceMapping device)
		{
			if (this.MouseDownHitShape != null && this.currentPoint.HasValue)
			{
				using (Pen pen = new Pen(Color.Gray, 1))
				{
					pen.DashStyle = DashStyle.Dash;
					graphics.DrawLine(pen, device.ToDevice(this.MouseDownHitShape.AbsoluteBounds.Center), device.ToDevice(this.currentPoint.Value));
				}
			}
		}

		internal override void RaiseDeactivated(DiagramClientView view)
		{
			this.MouseDownHitShape = null;
			this.currentPoint = null;
			base.RaiseDeactivated(view);
		}
	}

	/// <summary>A scrolling window showing a diagram in its client view, with the toolbox the host gives it.</summary>
	public class DiagramView : ScrollableControl
	{
		private readonly DiagramClientView clientView;
		private Diagram diagram;

		public DiagramView()
		{
			this.AutoScroll = true;
			this.BackColor = SystemColors.ControlDark;
			this.clientView = new DiagramClientView(this);
			this.Controls.Add(this.clientView);
		}

		public DiagramClientView DiagramClientView
		{
			get { return this.clientView; }
		}

		/// <summary>The diagram shown.</summary>
		public Diagram Diagram
		{
			get { return this.diagram; }
			set
			{
				if (this.diagram == value)
				{
					return;
				}
				if (this.diagram != null)
				{
					this.diagram.ClientViews.Remove(this.clientView);
					if (this.diagram.ActiveDiagramView == this)
					{
						this.diagram.ActiveDiagramView = null;
					}
				}
				this.diagram = value;
				if (value != null)
				{
					value.ClientViews.Add(this.clientView);
					value.ActiveDiagramView = this;
				}
				this.clientView.ActiveMouseAction = null;
				this.clientView.UpdateExtent();
				this.clientView.Invalidate();
			}
		}

		/// <summary>The toolbox of the host (given by the doc view, else asked from the control's site).</summary>
		public IToolboxService Toolbox
		{
			get { return this.ToolboxService ?? this.GetService(typeof(IToolboxService)) as IToolboxService; }
		}

		internal IToolboxService ToolboxService { get; set; }

		/// <summary>true if the toolbox item selected in the host's toolbox carries the given filter string.</summary>
		public bool SelectedToolboxItemSupportsFilterString(string filterString)
		{
			ToolboxItem item = this.SelectedToolboxItem;
			return item != null && HasFilterString(item, filterString);
		}

		/// <summary>true if the toolbox item carries the given filter string.</summary>
		internal static bool HasFilterString(ToolboxItem item, string filterString)
		{
			foreach (object filter in item.Filter)
			{
				ToolboxItemFilterAttribute attribute = filter as ToolboxItemFilterAttribute;
				if (attribute != null && string.Equals(attribute.FilterString, filterString, StringComparison.Ordinal))
				{
					return true;
				}
			}
			return false;
		}

		internal ToolboxItem SelectedToolboxItem
		{
			get
			{
				IToolboxService toolbox = this.Toolbox;
				return toolbox != null ? toolbox.GetSelectedToolboxItem() : null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Diagram = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The control that draws a diagram and passes the mouse to it: hit testing, selection, double-clicks to the shape,
	/// mouse enter to the diagram, presses and releases to the active mouse action, and a click on the diagram with a
	/// toolbox item selected drops that item's elements there.
	/// </summary>
	public class DiagramClientView : Control
	{
		private const float Dpi = 96f;
		private readonly DiagramView view;
		private MouseAction activeMouseAction;
		private ShapeElement selectedShape;

		internal DiagramClientView(DiagramView view)
		{
			this.view = view;
			this.DoubleBuffered = true;
			this.BackColor = Color.White;
			this.SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
			this.UpdateExtent();
		}

		public Diagram Diagram
		{
			get { return this.view != null ? this.view.Diagram : null; }
		}

		/// <summary>The mouse action in force (null: select, double-click, drop).</summary>
		public MouseAction ActiveMouseAction
		{
			get { return this.activeMouseAction; }
			set
			{
				if (this.activeMouseAction == value)
				{
					return;
				}
				MouseAction old = this.activeMouseAction;
				this.activeMouseAction = value;
				if (old != null)
				{
					old.RaiseDeactivated(this);
				}
				if (value != null)
				{
					value.RaiseActivated(this);
				}
				this.Cursor = Cursors.Default;
				this.Invalidate();
			}
		}

		/// <summary>The shape selected with the mouse (null for none).</summary>
		internal ShapeElement SelectedShape
		{
			get { return this.selectedShape; }
			set
			{
				if (this.selectedShape == value)
				{
					return;
				}
				this.selectedShape = value;
				this.Invalidate();
				EventHandler handler = this.SelectionChanged;
				if (handler != null) handler(this, EventArgs.Empty);
			}
		}

		internal event EventHandler SelectionChanged;

		/// <summary>Diagram coordinates of a point of the control.</summary>
		internal PointD ToWorld(Point point)
		{
			return new PointD(point.X / Dpi, point.Y / Dpi);
		}

		/// <summary>Sizes the control to the diagram (at least the page), so that the view scrolls over all of it.</summary>
		internal void UpdateExtent()
		{
			Diagram diagram = this.Diagram;
			RectangleD extent = diagram != null ? diagram.AbsoluteBounds : new RectangleD(0, 0, 11, 8.5);
			if (diagram != null)
			{
				RectangleD shapes = DiagramPainter.GetExtent(diagram.NestedChildShapes);
				extent = RectangleD.Union(extent, new RectangleD(0, 0, shapes.Right + 0.5, shapes.Bottom + 0.5));
			}
			Size size = new Size((int)Math.Ceiling(extent.Right * Dpi), (int)Math.Ceiling(extent.Bottom * Dpi));
			if (this.Size != size)
			{
				this.Size = size;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Diagram diagram = this.Diagram;
			if (diagram == null || diagram.IsDeleted)
			{
				return;
			}
			this.UpdateExtent();
			DiagramPainter.Paint(e.Graphics, diagram, diagram.NestedChildShapes, Dpi, new PointD(0, 0), this.activeMouseAction);
			ShapeElement selected = this.selectedShape;
			if (selected != null && !selected.IsDeleted && selected != diagram && !(selected is LinkShape))
			{
				RectangleD box = selected.AbsoluteBounds;
				using (Pen pen = new Pen(SystemColors.Highlight, 1))
				{
					pen.DashStyle = DashStyle.Dot;
					e.Graphics.DrawRectangle(pen, (float)(box.X * Dpi) - 2, (float)(box.Y * Dpi) - 2, (float)(box.Width * Dpi) + 4, (float)(box.Height * Dpi) + 4);
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.NotifyMouseEnter(this.PointToClient(Control.MousePosition));
		}

		private void NotifyMouseEnter(Point point)
		{
			Diagram diagram = this.Diagram;
			if (diagram != null && !diagram.IsDeleted)
			{
				diagram.OnViewMouseEnter(new DiagramPointEventArgs(this, this.ToWorld(point)));
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.Focus();
			Diagram diagram = this.Diagram;
			if (diagram == null || diagram.IsDeleted || e.Button != MouseButtons.Left)
			{
				return;
			}
			// the toolbox selection may have changed since the mouse came in: let the diagram pick its action again
			this.NotifyMouseEnter(e.Location);
			PointD point = this.ToWorld(e.Location);
			if (this.activeMouseAction != null)
			{
				this.activeMouseAction.OnMouseDown(this, point);
				return;
			}
			DiagramHitTestInfo info = new DiagramHitTestInfo(this);
			diagram.DoHitTest(point, info);
			ShapeElement hit = info.HitDiagramItem.Shape;
			this.SelectedShape = hit == diagram ? null : hit;
			if (hit == diagram)
			{
				this.DropSelectedToolboxItem(point);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.activeMouseAction != null && this.Diagram != null)
			{
				PointD point = this.ToWorld(e.Location);
				this.activeMouseAction.OnMouseMove(this, point);
				if (this.activeMouseAction != null)
				{
					this.Cursor = this.activeMouseAction.GetCursor(this.Cursor, this, point);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.activeMouseAction != null && this.Diagram != null && e.Button == MouseButtons.Left)
			{
				this.activeMouseAction.OnMouseUp(this, this.ToWorld(e.Location));
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			Diagram diagram = this.Diagram;
			if (diagram == null || diagram.IsDeleted || e.Button != MouseButtons.Left)
			{
				return;
			}
			PointD point = this.ToWorld(e.Location);
			DiagramHitTestInfo info = new DiagramHitTestInfo(this);
			diagram.DoHitTest(point, info);
			info.HitDiagramItem.Shape.OnDoubleClick(new DiagramPointEventArgs(this, point));
		}

		/// <summary>true if the item carries every filter the diagram requires (TargetToolboxItemFilterAttributes).</summary>
		private static bool AcceptsFilters(Diagram diagram, ToolboxItem item)
		{
			foreach (object target in diagram.TargetToolboxItemFilterAttributes)
			{
				ToolboxItemFilterAttribute required = target as ToolboxItemFilterAttribute;
				if (required == null || required.FilterType != ToolboxItemFilterType.Require)
				{
					continue;
				}
				if (!DiagramView.HasFilterString(item, required.FilterString))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Merges the elements of the selected toolbox item into the diagram's model element, at the point.</summary>
		internal void DropSelectedToolboxItem(PointD point)
		{
			Diagram diagram = this.Diagram;
			ModelingToolboxItem item = this.view != null ? this.view.SelectedToolboxItem as ModelingToolboxItem : null;
			ModelElement target = diagram != null ? diagram.ModelElement : null;
			if (item == null || item.Prototype == null || target == null || !AcceptsFilters(diagram, item) || !item.Prototype.CanMergeInto(target))
			{
				return;
			}
			using (Transaction transaction = diagram.Store.TransactionManager.BeginTransaction("Drop " + item.DisplayName))
			{
				diagram.PendingPlacement = point;
				try
				{
					item.Prototype.MergeInto(target);
					transaction.Commit();
				}
				finally
				{
					diagram.PendingPlacement = null;
				}
			}
			IToolboxService toolbox = this.view.Toolbox;
			if (toolbox != null)
			{
				toolbox.SelectedToolboxItemUsed();
			}
			this.Invalidate();
		}
	}
}
