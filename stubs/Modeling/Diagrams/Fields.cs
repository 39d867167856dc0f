// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// shape fields and decorators (the text a shape or connector shows and where), link end decorators, images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>Why the bounds of a shape are being fixed up.</summary>
	public enum BoundsFixupState
	{
		ViewFixup,
	}

	/// <summary>How a text field may shrink.</summary>
	public sealed class AnchoringBehavior
	{
		internal AnchoringBehavior()
		{
			this.MinimumHeightInLines = 1;
			this.MinimumWidthInCharacters = 1;
		}

		public double MinimumHeightInLines { get; set; }

		public double MinimumWidthInCharacters { get; set; }
	}

	/// <summary>Names a domain property whose value a decorator shows.</summary>
	public class AssociatedPropertyInfo
	{
		public AssociatedPropertyInfo(Guid domainPropertyId)
		{
			this.DomainPropertyId = domainPropertyId;
		}

		public Guid DomainPropertyId { get; private set; }
	}

	/// <summary>A named part of a shape class that shows something (shared by every shape of the class).</summary>
	public abstract class ShapeField
	{
		private bool defaultVisibility = true;

		protected ShapeField(string fieldName)
		{
			if (fieldName == null) throw new ArgumentNullException("fieldName");
			this.Name = fieldName;
		}

		public string Name { get; private set; }

		/// <summary>false hides the field on every shape of the class.</summary>
		public virtual bool DefaultVisibility
		{
			get { return this.defaultVisibility; }
			set { this.defaultVisibility = value; }
		}
	}

	/// <summary>A field showing text: the value of its associated property, or its default text.</summary>
	public class TextField : ShapeField
	{
		// (domain class the association is limited to, or Guid.Empty; domain property)
		private readonly List<KeyValuePair<Guid, Guid>> associations = new List<KeyValuePair<Guid, Guid>>();
		private readonly AnchoringBehavior anchoringBehavior = new AnchoringBehavior();

		public TextField(string fieldName)
			: base(fieldName)
		{
			this.DefaultText = string.Empty;
		}

		public string DefaultText { get; set; }

		public bool DefaultFocusable { get; set; }

		public bool DefaultAutoSize { get; set; }

		public AccessibleStates DefaultAccessibleState { get; set; }

		public AnchoringBehavior AnchoringBehavior
		{
			get { return this.anchoringBehavior; }
		}

		internal void AssociateValueWith(Guid domainClassId, Guid domainPropertyId)
		{
			KeyValuePair<Guid, Guid> pair = new KeyValuePair<Guid, Guid>(domainClassId, domainPropertyId);
			if (!this.associations.Contains(pair))
			{
				this.associations.Add(pair);
			}
		}

		/// <summary>The text the field shows on the given shape.</summary>
		public string GetDisplayText(ShapeElement shape)
		{
			ModelElement element = shape.ModelElement;
			if (element != null && !element.IsDeleted)
			{
				DomainClassInfo elementClass = element.GetDomainClass();
				foreach (KeyValuePair<Guid, Guid> pair in this.associations)
				{
					if (pair.Key != Guid.Empty && !elementClass.IsDerivedFrom(pair.Key))
					{
						continue;
					}
					DomainPropertyInfo property = element.Store.DomainDataDirectory.FindDomainProperty(pair.Value);
					if (property == null || !elementClass.IsDerivedFrom(property.DomainClass.Id))
					{
						continue;
					}
					object value = property.GetValue(element);
					return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
				}
			}
			return this.DefaultText ?? string.Empty;
		}
	}

	/// <summary>Places a field on a shape or a connector (shared by every shape of the class).</summary>
	public abstract class Decorator
	{
		protected Decorator(ShapeField field, PointD offset)
		{
			if (field == null) throw new ArgumentNullException("field");
			this.Field = field;
			this.Offset = offset;
		}

		public ShapeField Field { get; private set; }

		public PointD Offset { get; set; }

		/// <summary>
		/// true for a decorator that needs a host shape of its own. The stand-in draws every decorator straight
		/// onto its shape, so none does.
		/// </summary>
		public bool RequiresHost
		{
			get { return false; }
		}

		/// <summary>The host shape of this decorator on the given shape (none: see RequiresHost).</summary>
		public NodeShape GetHostShape(ShapeElement parentShape)
		{
			return null;
		}

		/// <summary>Creates the host shape on the given shape (nothing to create: see RequiresHost).</summary>
		public void ConfigureHostShape(ShapeElement parentShape)
		{
		}

		/// <summary>Moves a host shape to the decorator's position (nothing to move: see RequiresHost).</summary>
		public void RepositionHostShape(NodeShape hostShape)
		{
		}

		/// <summary>Shows the value of the given property (of whatever element the shape presents).</summary>
		public void AssociateValueWith(Store store, AssociatedPropertyInfo propertyInfo)
		{
			this.AssociateValueWith(store, Guid.Empty, propertyInfo);
		}

		/// <summary>Shows the value of the given property when the shape presents an element of the given class.</summary>
		public void AssociateValueWith(Store store, Guid domainClassId, AssociatedPropertyInfo propertyInfo)
		{
			if (propertyInfo == null) throw new ArgumentNullException("propertyInfo");
			TextField textField = this.Field as TextField;
			if (textField == null)
			{
				throw new InvalidOperationException("Only a text field shows a property value.");
			}
			textField.AssociateValueWith(domainClassId, propertyInfo.DomainPropertyId);
		}

		/// <summary>Redraws the shapes (of the given class's elements) that show the element's value through this decorator.</summary>
		public void UpdateDecoratorHostShapes(ModelElement modelElement, Guid domainClassId)
		{
			if (modelElement == null) throw new ArgumentNullException("modelElement");
			if (modelElement.IsDeleted || !modelElement.GetDomainClass().IsDerivedFrom(domainClassId))
			{
				return;
			}
			foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(modelElement))
			{
				ShapeElement shape = presentation as ShapeElement;
				if (shape != null && shape.Decorators.Contains(this))
				{
					shape.Invalidate();
				}
			}
		}
	}

	/// <summary>Where a decorator sits on a node shape.</summary>
	public enum ShapeDecoratorPosition
	{
		Center,
	}

	/// <summary>A decorator on a node shape.</summary>
	public class ShapeDecorator : Decorator
	{
		public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset)
			: base(field, offset)
		{
		}
	}

	/// <summary>Where a decorator sits along a connector.</summary>
	public enum ConnectorDecoratorPosition
	{
		SourceTop,
		SourceBottom,
		TargetTop,
		TargetBottom,
	}

	/// <summary>A decorator on a connector.</summary>
	public class ConnectorDecorator : Decorator
	{
		public ConnectorDecorator(ShapeField field, ConnectorDecoratorPosition position, PointD offset)
			: base(field, offset)
		{
			this.Position = position;
		}

		public ConnectorDecoratorPosition Position { get; set; }
	}

	/// <summary>What is drawn at the end of a connector.</summary>
	public abstract class LinkDecorator
	{
		private static readonly LinkDecorator filledArrow = new FilledArrowLinkDecorator();

		internal LinkDecorator()
		{
		}

		/// <summary>A filled arrow head.</summary>
		public static LinkDecorator DecoratorFilledArrow
		{
			get { return filledArrow; }
		}

		/// <summary>Draws the decorator at <paramref name="tip"/>, the line arriving from <paramref name="from"/> (device units, <paramref name="dpi"/> pixels an inch).</summary>
		internal abstract void Draw(Graphics graphics, PointF tip, PointF from, float dpi, Pen pen, Brush brush);

		private sealed class FilledArrowLinkDecorator : LinkDecorator
		{
			internal override void Draw(Graphics graphics, PointF tip, PointF from, float dpi, Pen pen, Brush brush)
			{
				double dx = tip.X - from.X, dy = tip.Y - from.Y;
				double length = Math.Sqrt(dx * dx + dy * dy);
				if (length < 1e-6) return;
				dx /= length;
				dy /= length;
				double size = 0.1 * dpi, half = 0.04 * dpi;
				PointF back = new PointF((float)(tip.X - dx * size), (float)(tip.Y - dy * size));
				PointF[] head = new PointF[]
				{
					tip,
					new PointF((float)(back.X - dy * half), (float)(back.Y + dx * half)),
					new PointF((float)(back.X + dy * half), (float)(back.Y - dx * half)),
				};
				graphics.FillPolygon(brush, head);
				graphics.DrawPolygon(pen, head);
			}
		}
	}

	/// <summary>A change of a property that shapes are associated with (see ShapeElement.AssociateValueWith).</summary>
	public class PropertyChangedEventArgs : EventArgs
	{
		internal PropertyChangedEventArgs(string propertyName, object newValue)
		{
			this.PropertyName = propertyName;
			this.NewValue = newValue;
		}

		public string PropertyName { get; private set; }

		public object NewValue { get; private set; }
	}

	/// <summary>Turns the image objects that resources hold into images.</summary>
	public static class ImageHelper
	{
		public static Image GetImage(object imageObject)
		{
			if (imageObject == null) return null;
			Image image = imageObject as Image;
			if (image != null) return image;
			Icon icon = imageObject as Icon;
			if (icon != null) return icon.ToBitmap();
			byte[] bytes = imageObject as byte[];
			if (bytes != null)
			{
				return Image.FromStream(new MemoryStream(bytes));
			}
			Stream stream = imageObject as Stream;
			if (stream != null) return Image.FromStream(stream);
			string path = imageObject as string;
			if (path != null && File.Exists(path)) return Image.FromFile(path);
			throw new ArgumentException("Not an image: " + imageObject.GetType().FullName, "imageObject");
		}
	}
}
