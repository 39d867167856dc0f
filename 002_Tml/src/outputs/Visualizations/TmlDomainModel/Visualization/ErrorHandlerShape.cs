using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;


namespace Caldetix.Studio.Tml
{
	public partial class ErrorHandlerShape
	{
		#region Class StyleSet
		/// <summary>
		/// Static, so one style set serves every ErrorHandlerShape. It is built on the first read
		/// and never rebuilt.
		/// </summary>
		private static StyleSet classStyleSet;

		/// <summary>
		/// Override of ClassStyleSet, used to share the same style set for all instances
		/// of this shape type.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion // Class StyleSet

		#region ShapeFields

		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// Returns the set of ShapeFields for this NodeShape. This instance is shared by all
		/// shape instances of the same type.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion // ShapeFields

		#region Decorators

		private static IList<Decorator> decorators;

		/// <summary>
		/// Backing delegate for the static event. The accessors are Synchronized, so on a static
		/// member they lock on the type.
		/// </summary>
		private static EventHandler decoratorsInitialized;
		/// <summary>
		/// Occurs when the Decorators collection has been initialized.
		/// </summary>
		/// <remarks>
		/// Shapes are initialized lazily, meaning that we do not create the
		/// decorators or shape fields until they are needed to improve
		/// performance. This event is therefore only raised when the shape
		/// is used for the first time.
		/// </remarks>
		public static event EventHandler DecoratorsInitialized
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { decoratorsInitialized += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { decoratorsInitialized -= value; }
		}

		/// <summary>
		/// Returns the set of Decorators for this NodeShape. This instance is shared by all
		/// shape instances of the same type.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = CreateDecorators();
					// Raised only by the call that builds the list. Handlers added after that
					// never receive it.
					if (decoratorsInitialized != null)
					{
						decoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds a shape decorator by name.
		/// </summary>
		public static Decorator FindErrorHandlerShapeDecorator(string decoratorName)
		{
			// Returns null until Decorators has been read at least once.
			if (decorators == null) return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		#endregion // Decorators

		#region Default Size
		public override SizeD DefaultSize
		{
			// A square 0.08 diagram units on each side, which keeps this port small against its
			// host.
			get { return new SizeD(.08, .08); }
		}
		#endregion

		#region InitializeResources
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			PenSettings outlinePenSettings = new PenSettings();
			outlinePenSettings.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, outlinePenSettings);
			BrushSettings backBrushSettings = new BrushSettings();
			// Because the style set is shared, this red background applies to every instance.
			backBrushSettings.Color = Color.FromKnownColor(KnownColor.Red);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, backBrushSettings);
		}
		#endregion

		#region Gradient brush support
		/// <summary>
		/// Returns true if the diagram style set has a gradient brush for the shape background.
		/// </summary>
		/// <remarks>
		/// If you return true for this property without taking special precautions, it can result
		/// in a major performance penalty.  Specifically, if neither
		/// DiagramBrushes.ShapeBackground.BackgroundBrushStyle.LinearGradientStartColor nor 
		/// DiagramBrushes.ShapeBackground.BackgroundBrushStyle.RadialGradientInnerColor 
		/// are overridden, then VSSDK will end up recalculating the gradient brush on every repaint,
		/// and will create an entirely new brush (even if the colors and rectangle bounds do not change).  
		/// </remarks>
		public override bool HasBackgroundGradient
		{
			// Returning true makes even this solid background go through the gradient brush path.
			get
			{
				// Note that this is standard VSSDK style check for whether we need to use a gradient brush for
				// even straight color backgrounds.  Change this appropriately based on the BackgroundBrushStyle
				// of DiagramBrushes.ShapeBackground, which is used by whatever brush calculation scheme you 
				// ultimately return for GetBackgroundBrush.
				return true;
			}
		}

		/// <summary>
		/// Return the LinearGradientMode for the background, or a value of -1 if the backgorund does
		/// not use a linear gradient.
		/// </summary>
		public override LinearGradientMode BackgroundGradientMode
		{
			get
			{
				return LinearGradientMode.Horizontal;
			}
		}

		#endregion // Gradient brush support

	}
}
