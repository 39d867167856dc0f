// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// node shapes (boxes with a size), ports (small shapes on their parent's edge), swimlanes and compartments.
using System;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A shape with a box: states, ports, the diagram itself.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a22")]
	public abstract partial class NodeShape : ShapeElement
	{
		protected NodeShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The size a new shape of this class gets.</summary>
		public virtual SizeD DefaultSize
		{
			get { return new SizeD(1, 1); }
		}

		/// <summary>The size of the shape (keeping its top-left corner).</summary>
		public virtual SizeD Size
		{
			get { return this.AbsoluteBounds.Size; }
			set
			{
				RectangleD bounds = this.AbsoluteBounds;
				bounds.Width = value.Width;
				bounds.Height = value.Height;
				this.AbsoluteBounds = bounds;
			}
		}
	}

	/// <summary>A small node shape that sits on the edge of its parent shape (a relative child).</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a23")]
	public abstract partial class Port : NodeShape
	{
		protected Port(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public override SizeD DefaultSize
		{
			get { return new SizeD(0.08, 0.08); }
		}
	}

	/// <summary>A lane of a diagram that other shapes sit in.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a24")]
	public abstract partial class SwimlaneShape : NodeShape
	{
		protected SwimlaneShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>true if drops and connections on the lane go to its parent instead.</summary>
		public virtual bool ForwardDragDropToParent
		{
			get { return true; }
		}
	}

	/// <summary>A part of a compartment shape listing elements.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a25")]
	public abstract partial class Compartment : ShapeElement
	{
		protected Compartment(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}
}
