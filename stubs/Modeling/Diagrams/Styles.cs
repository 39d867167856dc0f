// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// style sets (pens and brushes by resource id) with class and instance overrides.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>Names a pen or a brush of a style set.</summary>
	public sealed class StyleSetResourceId
	{
		public StyleSetResourceId(string prefix, string name)
		{
			this.Prefix = prefix ?? string.Empty;
			this.Name = name ?? string.Empty;
		}

		public string Prefix { get; private set; }

		public string Name { get; private set; }

		public override string ToString()
		{
			return this.Prefix + "." + this.Name;
		}
	}

	/// <summary>Pen settings; only the values that were set override the pen they are applied to.</summary>
	public class PenSettings
	{
		/// <summary>
		/// This stub keeps only a pen's colour and width. The library's PenSettings also carries
		/// other pen properties, such as dash style, and none of those are stored or merged here.
		/// </summary>
		private Color color;
		private float width;

		public PenSettings()
		{
		}

		public Color Color
		{
			get { return this.color; }
			set { this.color = value; this.HasColor = true; }
		}

		public float Width
		{
			get { return this.width; }
			set { this.width = value; this.HasWidth = true; }
		}

		internal bool HasColor { get; private set; }

		internal bool HasWidth { get; private set; }

		/// <summary>These settings laid over <paramref name="under"/>.</summary>
		internal PenSettings Over(PenSettings under)
		{
			PenSettings result = new PenSettings();
			if (this.HasColor) result.Color = this.color; else if (under != null && under.HasColor) result.Color = under.Color;
			if (this.HasWidth) result.Width = this.width; else if (under != null && under.HasWidth) result.Width = under.Width;
			return result;
		}
	}

	/// <summary>Brush settings; only a colour that was set overrides the brush.</summary>
	public class BrushSettings
	{
		private Color color;

		public BrushSettings()
		{
		}

		public Color Color
		{
			get { return this.color; }
			set { this.color = value; this.HasColor = true; }
		}

		internal bool HasColor { get; private set; }

		internal BrushSettings Over(BrushSettings under)
		{
			BrushSettings result = new BrushSettings();
			if (this.HasColor) result.Color = this.color; else if (under != null && under.HasColor) result.Color = under.Color;
			return result;
		}
	}

	/// <summary>The pens every diagram style set knows.</summary>
	public static class DiagramPens
	{
		public static readonly StyleSetResourceId ShapeOutline = new StyleSetResourceId(string.Empty, "ShapeOutline");
		public static readonly StyleSetResourceId ConnectionLine = new StyleSetResourceId(string.Empty, "ConnectionLine");
		public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId(string.Empty, "ConnectionLineDecorator");

		internal static PenSettings Default(StyleSetResourceId id)
		{
			PenSettings settings = new PenSettings();
			settings.Color = Color.Black;
			settings.Width = 0.01f;
			return settings;
		}
	}

	/// <summary>The brushes every diagram style set knows.</summary>
	public static class DiagramBrushes
	{
		public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId(string.Empty, "ShapeBackground");
		public static readonly StyleSetResourceId ShapeText = new StyleSetResourceId(string.Empty, "ShapeText");
		public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId(string.Empty, "ConnectionLineDecorator");
		internal static readonly StyleSetResourceId DiagramBackground = new StyleSetResourceId(string.Empty, "DiagramBackground");

		internal static BrushSettings Default(StyleSetResourceId id)
		{
			BrushSettings settings = new BrushSettings();
			if (id == ShapeBackground || id == DiagramBackground)
			{
				settings.Color = Color.White;
			}
			else
			{
				settings.Color = Color.Black;
			}
			return settings;
		}
	}

	/// <summary>
	/// Pens and brushes of a shape class (the class style set) or of one shape (its instance style set, which
	/// falls back to its class style set for what it does not override).
	/// </summary>
	public class StyleSet
	{
		private readonly StyleSet parent;
		private readonly Dictionary<StyleSetResourceId, PenSettings> pens = new Dictionary<StyleSetResourceId, PenSettings>();
		private readonly Dictionary<StyleSetResourceId, BrushSettings> brushes = new Dictionary<StyleSetResourceId, BrushSettings>();

		public StyleSet()
		{
		}

		internal StyleSet(StyleSet parent)
		{
			this.parent = parent;
		}

		/// <summary>Raised when an override changes (the views showing it repaint).</summary>
		internal event EventHandler Changed;

		public void OverridePen(StyleSetResourceId penId, PenSettings settings)
		{
			if (penId == null) throw new ArgumentNullException("penId");
			if (settings == null) throw new ArgumentNullException("settings");
			PenSettings existing;
			this.pens.TryGetValue(penId, out existing);
			this.pens[penId] = settings.Over(existing);
			this.OnChanged();
		}

		public void OverrideBrush(StyleSetResourceId brushId, BrushSettings settings)
		{
			if (brushId == null) throw new ArgumentNullException("brushId");
			if (settings == null) throw new ArgumentNullException("settings");
			BrushSettings existing;
			this.brushes.TryGetValue(brushId, out existing);
			this.brushes[brushId] = settings.Over(existing);
			this.OnChanged();
		}

		public void ClearPenOverride(StyleSetResourceId penId)
		{
			if (penId == null) throw new ArgumentNullException("penId");
			if (this.pens.Remove(penId)) this.OnChanged();
		}

		public void ClearBrushOverride(StyleSetResourceId brushId)
		{
			if (brushId == null) throw new ArgumentNullException("brushId");
			if (this.brushes.Remove(brushId)) this.OnChanged();
		}

		/// <summary>The pen settings in force: own override over the parent's over the default.</summary>
		internal PenSettings GetPenSettings(StyleSetResourceId penId)
		{
			PenSettings under = this.parent != null ? this.parent.GetPenSettings(penId) : DiagramPens.Default(penId);
			PenSettings own;
			return this.pens.TryGetValue(penId, out own) ? own.Over(under) : under;
		}

		internal BrushSettings GetBrushSettings(StyleSetResourceId brushId)
		{
			BrushSettings under = this.parent != null ? this.parent.GetBrushSettings(brushId) : DiagramBrushes.Default(brushId);
			BrushSettings own;
			return this.brushes.TryGetValue(brushId, out own) ? own.Over(under) : under;
		}

		private void OnChanged()
		{
			EventHandler handler = this.Changed;
			if (handler != null) handler(this, EventArgs.Empty);
		}
	}
}
