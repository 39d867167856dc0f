// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// ShapeElement, the base of every shape: bounds, parent and child shapes, style set, shape fields, decorators,
// associated property notifications, and the fix-up that creates a child shape for a new model element.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>A presentation element drawn on a diagram.</summary>
	[DomainObjectId("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a21")]
	public abstract partial class ShapeElement : PresentationElement, IGeometryHost
	{
		public static readonly new Guid DomainClassId = new Guid("9a1a3b3e-5c2f-4b8e-a51f-2d4c6e8f0a21");

		// class-level defaults for shape classes that do not override ClassStyleSet, ShapeFields or Decorators
		private static readonly Dictionary<Type, StyleSet> defaultClassStyleSets = new Dictionary<Type, StyleSet>();
		private static readonly Dictionary<Type, IList<ShapeField>> defaultShapeFields = new Dictionary<Type, IList<ShapeField>>();
		private static readonly Dictionary<Type, IList<Decorator>> defaultDecorators = new Dictionary<Type, IList<Decorator>>();

		private RectangleD absoluteBounds;
		private ShapeElement parentShape;
		private readonly List<ShapeElement> nestedChildShapes = new List<ShapeElement>();
		private readonly List<ShapeElement> relativeChildShapes = new List<ShapeElement>();
		private StyleSet styleSet;
		private bool initialized;
		private bool instanceResourcesInitialized;

		protected ShapeElement(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			DiagramStoreState.Get(this.Store);
		}

		#region Parent and children
		/// <summary>The diagram this shape is on (the shape itself for a diagram).</summary>
		public virtual Diagram Diagram
		{
			get
			{
				for (ShapeElement shape = this; shape != null; shape = shape.parentShape)
				{
					Diagram diagram = shape as Diagram;
					if (diagram != null)
					{
						return diagram;
					}
				}
				return null;
			}
		}

		/// <summary>The shape this one is a nested or relative child of.</summary>
		public ShapeElement ParentShape
		{
			get { return this.parentShape; }
		}

		/// <summary>Shapes placed inside this one (for a diagram: every top-level shape and connector).</summary>
		public ReadOnlyCollection<ShapeElement> NestedChildShapes
		{
			get { return this.nestedChildShapes.AsReadOnly(); }
		}

		/// <summary>Shapes placed relative to this one, outside it (ports on its edge).</summary>
		public ReadOnlyCollection<ShapeElement> RelativeChildShapes
		{
			get { return this.relativeChildShapes.AsReadOnly(); }
		}

		internal void AddNestedChild(ShapeElement child)
		{
			this.AddChild(child, this.nestedChildShapes);
		}

		internal void AddRelativeChild(ShapeElement child)
		{
			this.AddChild(child, this.relativeChildShapes);
		}

		private void AddChild(ShapeElement child, List<ShapeElement> list)
		{
			if (child == null) throw new ArgumentNullException("child");
			if (child.parentShape != null)
			{
				child.parentShape.RemoveChild(child);
			}
			list.Add(child);
			child.parentShape = this;
			this.Store.LogUndo(delegate
			{
				list.Remove(child);
				child.parentShape = null;
			});
			this.Invalidate();
		}

		internal void RemoveChild(ShapeElement child)
		{
			List<ShapeElement> list = this.nestedChildShapes.Contains(child) ? this.nestedChildShapes : this.relativeChildShapes;
			int index = list.IndexOf(child);
			if (index < 0)
			{
				return;
			}
			list.RemoveAt(index);
			child.parentShape = null;
			ShapeElement parent = this;
			this.Store.LogUndo(delegate
			{
				list.Insert(Math.Min(index, list.Count), child);
				child.parentShape = parent;
			});
			this.Invalidate();
		}

		/// <summary>This shape and every shape below it (nested and relative), depth first.</summary>
		internal IEnumerable<ShapeElement> SelfAndDescendants()
		{
			yield return this;
			foreach (ShapeElement child in this.nestedChildShapes.ToArray())
			{
				foreach (ShapeElement shape in child.SelfAndDescendants())
				{
					yield return shape;
				}
			}
			foreach (ShapeElement child in this.relativeChildShapes.ToArray())
			{
				foreach (ShapeElement shape in child.SelfAndDescendants())
				{
					yield return shape;
				}
			}
		}
		#endregion

		#region Bounds
		/// <summary>The shape's box in diagram coordinates (inches). Moving it moves its child shapes along.</summary>
		public virtual RectangleD AbsoluteBounds
		{
			get { return this.absoluteBounds; }
			set { this.SetAbsoluteBounds(value); }
		}

		internal void SetAbsoluteBounds(RectangleD value)
		{
			RectangleD old = this.absoluteBounds;
			if (old.X == value.X && old.Y == value.Y && old.Width == value.Width && old.Height == value.Height)
			{
				return;
			}
			this.absoluteBounds = value;
			this.Store.LogUndo(delegate { this.absoluteBounds = old; });
			double dx = value.X - old.X, dy = value.Y - old.Y;
			if ((dx != 0 || dy != 0) && !(this is Diagram))
			{
				foreach (ShapeElement child in this.nestedChildShapes)
				{
					child.Offset(dx, dy);
				}
				foreach (ShapeElement child in this.relativeChildShapes)
				{
					child.Offset(dx, dy);
				}
			}
			this.OnAbsoluteBoundsChanged();
			this.Invalidate();
		}

		/// <summary>Moves the shape by the given amounts.</summary>
		internal virtual void Offset(double dx, double dy)
		{
			RectangleD bounds = this.absoluteBounds;
			bounds.X += dx;
			bounds.Y += dy;
			this.SetAbsoluteBounds(bounds);
		}

		/// <summary>Called when the shape has moved or been resized (connectors re-route).</summary>
		internal void OnAbsoluteBoundsChanged()
		{
			Diagram diagram = this.Diagram;
			if (diagram != null && diagram != this)
			{
				foreach (ShapeElement shape in diagram.NestedChildShapes)
				{
					BinaryLinkShapeBase link = shape as BinaryLinkShapeBase;
					if (link != null && (link.FromShape == this || link.ToShape == this))
					{
						link.Route();
					}
				}
			}
		}

		RectangleD IGeometryHost.GeometryBoundingBox
		{
			get { return this.absoluteBounds; }
		}
		#endregion

		#region Style set
		/// <summary>The style set shared by the shapes of this class (made once by CreateClassStyleSet).</summary>
		protected virtual StyleSet ClassStyleSet
		{
			get { return GetOrCreate(defaultClassStyleSets, this.GetType(), this.CreateClassStyleSet); }
		}

		/// <summary>The value the class-level cache holds for the shape class, made by create the first time.</summary>
		private static T GetOrCreate<T>(Dictionary<Type, T> cache, Type shapeType, Func<T> create)
		{
			lock (cache)
			{
				T value;
				if (!cache.TryGetValue(shapeType, out value))
				{
					value = create();
					cache[shapeType] = value;
				}
				return value;
			}
		}

		/// <summary>Makes a style set and lets the shape class initialize it (InitializeResources).</summary>
		protected StyleSet CreateClassStyleSet()
		{
			StyleSet set = new StyleSet();
			this.InitializeResources(set);
			return set;
		}

		/// <summary>Sets the pens and brushes of the class style set.</summary>
		protected virtual void InitializeResources(StyleSet classStyleSet)
		{
		}

		/// <summary>Sets what is particular to this shape (called once per shape).</summary>
		protected virtual void InitializeInstanceResources()
		{
		}

		/// <summary>This shape's own style set: overrides made on it apply to this shape only.</summary>
		public StyleSet StyleSet
		{
			get
			{
				if (this.styleSet == null)
				{
					this.styleSet = new StyleSet(this.ClassStyleSet);
					this.styleSet.Changed += delegate { this.Invalidate(); };
					this.EnsureInstanceResources();
				}
				return this.styleSet;
			}
		}

		internal void EnsureInstanceResources()
		{
			if (!this.instanceResourcesInitialized)
			{
				this.instanceResourcesInitialized = true;
				this.InitializeInstanceResources();
			}
		}
		#endregion

		#region Shape fields and decorators
		/// <summary>The shape fields of this class (made once by CreateShapeFields).</summary>
		public virtual IList<ShapeField> ShapeFields
		{
			get { return GetOrCreate(defaultShapeFields, this.GetType(), this.CreateShapeFields); }
		}

		/// <summary>Makes the field list and lets the shape class fill it (InitializeShapeFields).</summary>
		protected IList<ShapeField> CreateShapeFields()
		{
			List<ShapeField> fields = new List<ShapeField>();
			this.InitializeShapeFields(fields);
			return fields;
		}

		protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
		}

		/// <summary>The decorators of this class (made once by CreateDecorators).</summary>
		public virtual IList<Decorator> Decorators
		{
			get { return GetOrCreate(defaultDecorators, this.GetType(), this.CreateDecorators); }
		}

		/// <summary>Makes the decorator list and lets the shape class fill it from its shape fields (InitializeDecorators).</summary>
		protected IList<Decorator> CreateDecorators()
		{
			List<Decorator> decorators = new List<Decorator>();
			this.InitializeDecorators(this.ShapeFields, decorators);
			return decorators;
		}

		protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
		}

		/// <summary>The decorator of the list whose field has the given name, or null.</summary>
		public static Decorator FindDecorator(IList<Decorator> decorators, string decoratorName)
		{
			if (decorators == null) throw new ArgumentNullException("decorators");
			foreach (Decorator decorator in decorators)
			{
				if (decorator != null && decorator.Field != null && string.Equals(decorator.Field.Name, decoratorName, StringComparison.Ordinal))
				{
					return decorator;
				}
			}
			return null;
		}

		/// <summary>The decorator of this shape whose field has the given name, or null.</summary>
		public Decorator FindDecorator(string decoratorName)
		{
			return FindDecorator(this.Decorators, decoratorName);
		}

		/// <summary>The field of the list with the given name, or null.</summary>
		public static ShapeField FindShapeField(IList<ShapeField> shapeFields, string shapeFieldName)
		{
			if (shapeFields == null) throw new ArgumentNullException("shapeFields");
			foreach (ShapeField field in shapeFields)
			{
				if (field != null && string.Equals(field.Name, shapeFieldName, StringComparison.Ordinal))
				{
					return field;
				}
			}
			return null;
		}
		#endregion

		#region Associated properties
		/// <summary>
		/// Makes the shapes of the store hear about changes of the given domain property (of the element they present,
		/// or of the shape itself): OnAssociatedPropertyChanged is called on them.
		/// </summary>
		public static void AssociateValueWith(Store store, Guid domainPropertyId)
		{
			if (store == null) throw new ArgumentNullException("store");
			DiagramStoreState.Get(store);
			lock (DiagramStoreState.AssociatedProperties)
			{
				DiagramStoreState.AssociatedProperties.Add(domainPropertyId);
			}
		}

		/// <summary>Called when a property associated through AssociateValueWith changes.</summary>
		protected virtual void OnAssociatedPropertyChanged(PropertyChangedEventArgs e)
		{
			this.Invalidate();
		}

		internal void RaiseAssociatedPropertyChanged(PropertyChangedEventArgs e)
		{
			this.OnAssociatedPropertyChanged(e);
		}
		#endregion

		#region Appearance
		/// <summary>The outline of the shape.</summary>
		public virtual ShapeGeometry ShapeGeometry
		{
			get { return ShapeGeometries.Rectangle; }
		}

		/// <summary>true to fill the shape with a gradient from white to its background colour.</summary>
		public virtual bool HasBackgroundGradient
		{
			get { return false; }
		}

		public virtual LinearGradientMode BackgroundGradientMode
		{
			get { return LinearGradientMode.Horizontal; }
		}

		/// <summary>Repaints the views showing this shape.</summary>
		internal void Invalidate()
		{
			Diagram diagram = this.Diagram;
			if (diagram != null)
			{
				diagram.InvalidateViews();
			}
		}
		#endregion

		#region Life cycle
		/// <summary>Called once, when the shape is first placed on its diagram (created or loaded).</summary>
		public virtual void OnInitialize()
		{
		}

		/// <summary>Called after the shape's bounds have been set up.</summary>
		public virtual void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
		}

		/// <summary>Called when the shape has been added to its diagram and bound to its element.</summary>
		public virtual void OnShapeInserted()
		{
		}

		/// <summary>Called when the user double-clicks the shape.</summary>
		public virtual void OnDoubleClick(DiagramPointEventArgs e)
		{
		}

		/// <summary>Called when a child shape made by fix-up has been added to this shape and bound to its element.</summary>
		protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
		}

		/// <summary>Makes the shape for a model element placed under this shape (the diagram decides which shape).</summary>
		protected virtual ShapeElement CreateChildShape(ModelElement element)
		{
			Diagram diagram = this.Diagram;
			return diagram != null && diagram != this ? diagram.CreateChildShape(element) : null;
		}

		/// <summary>false keeps fix-up from making a shape for the element.</summary>
		protected virtual bool ShouldAddShapeForElement(ModelElement element)
		{
			return true;
		}

		internal void EnsureInitialized()
		{
			if (!this.initialized)
			{
				this.initialized = true;
				// the class style set is made now: shape classes associate their properties there
				StyleSet style = this.StyleSet;
				this.OnInitialize();
			}
		}

		/// <summary>Deleting a shape deletes its child shapes and the connectors attached to it.</summary>
		protected override void OnDeleting()
		{
			base.OnDeleting();
			List<ShapeElement> doomed = new List<ShapeElement>(this.nestedChildShapes);
			doomed.AddRange(this.relativeChildShapes);
			Diagram diagram = this.Diagram;
			if (diagram != null && diagram != this)
			{
				foreach (ShapeElement shape in diagram.NestedChildShapes)
				{
					BinaryLinkShapeBase link = shape as BinaryLinkShapeBase;
					if (link != null && (link.FromShape == this || link.ToShape == this))
					{
						doomed.Add(link);
					}
				}
			}
			foreach (ShapeElement shape in doomed)
			{
				if (!shape.IsDeleted)
				{
					shape.Delete();
				}
			}
			if (this.parentShape != null)
			{
				ShapeElement parent = this.parentShape;
				parent.RemoveChild(this);
				parent.Invalidate();
			}
		}
		#endregion

		#region Fix-up
		/// <summary>
		/// Makes the shape of a model element under this shape, unless the element already has one on this diagram:
		/// the diagram makes it (CreateChildShape), it is bound to the element, put in place and initialized.
		/// </summary>
		internal ShapeElement FixUpChildShape(ModelElement element, bool createdDuringViewFixup)
		{
			Diagram diagram = this.Diagram;
			if (diagram == null || element == null || element.IsDeleted)
			{
				return null;
			}
			foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(element))
			{
				ShapeElement existing = presentation as ShapeElement;
				if (existing != null && !existing.IsDeleted && existing.Diagram == diagram)
				{
					return existing;
				}
			}
			if (!diagram.ShouldAddShapeForElement(element))
			{
				return null;
			}
			ShapeElement child = this.CreateChildShape(element);
			if (child == null)
			{
				return null;
			}
			if (createdDuringViewFixup && child is BinaryLinkShapeBase)
			{
				// a connector read from the diagram file carries no element: bind it rather than make a second one
				BinaryLinkShapeBase loaded = diagram.FindUnboundConnector(child.GetType(), element as ElementLink);
				if (loaded != null)
				{
					child.Delete();
					loaded.ModelElement = element;
					return loaded;
				}
			}
			this.AddFixedUpChild(child, element, createdDuringViewFixup);
			return child;
		}

		private void AddFixedUpChild(ShapeElement child, ModelElement element, bool createdDuringViewFixup)
		{
			Diagram diagram = this.Diagram;
			child.ModelElement = element;
			if (child is LinkShape)
			{
				diagram.AddNestedChild(child);
			}
			else if (child is Port && diagram.SupportsPorts && !(this is Diagram))
			{
				this.AddRelativeChild(child);
			}
			else
			{
				this.AddNestedChild(child);
			}
			this.OnChildConfiguring(child, createdDuringViewFixup);
			child.EnsureInitialized();
			NodeShape node = child as NodeShape;
			if (node != null)
			{
				if (node.AbsoluteBounds.Width <= 0 || node.AbsoluteBounds.Height <= 0)
				{
					node.Size = node.DefaultSize;
				}
				if (child.ParentShape == this && this.RelativeChildShapes.Contains(child))
				{
					diagram.PlacePort(node, this);
				}
				else if (diagram.ShouldAutoPlaceChildShapes)
				{
					diagram.PlaceNewShape(node, this);
				}
				node.OnBoundsFixup(BoundsFixupState.ViewFixup, 0, createdDuringViewFixup);
			}
			else
			{
				BinaryLinkShapeBase link = child as BinaryLinkShapeBase;
				if (link != null)
				{
					link.Route();
				}
			}
			child.OnShapeInserted();
		}
		#endregion
	}
}
