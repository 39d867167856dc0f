// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Design:
// the resource-based DisplayName/Description/Category attributes and ModelingToolboxItem.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling.Design
{
	/// <summary>Looks up a string in a domain model's resources (the key itself when it cannot be found).</summary>
	internal static class ResourceLookup
	{
		internal static string GetString(string key, Type resourceManagerType, string resourceManagerName)
		{
			if (key == null || resourceManagerType == null || resourceManagerName == null)
			{
				return key;
			}
			try
			{
				string value = new ResourceManager(resourceManagerName, resourceManagerType.Assembly).GetString(key, CultureInfo.CurrentUICulture);
				return value ?? key;
			}
			catch (MissingManifestResourceException)
			{
				return key;
			}
		}
	}

	/// <summary>A DisplayNameAttribute whose text is read from resources.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event, AllowMultiple = false, Inherited = true)]
	public sealed class DisplayNameResourceAttribute : DisplayNameAttribute
	{
		private readonly string displayNameKey;
		private readonly Type resourceManagerType;
		private readonly string resourceManagerName;
		private string text;

		public DisplayNameResourceAttribute(string displayNameKey, Type resourceManagerType, string resourceManagerName)
		{
			this.displayNameKey = displayNameKey;
			this.resourceManagerType = resourceManagerType;
			this.resourceManagerName = resourceManagerName;
		}

		public override string DisplayName
		{
			get
			{
				if (this.text == null)
				{
					this.text = ResourceLookup.GetString(this.displayNameKey, this.resourceManagerType, this.resourceManagerName);
				}
				return this.text;
			}
		}
	}

	/// <summary>A DescriptionAttribute whose text is read from resources.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class DescriptionResourceAttribute : DescriptionAttribute
	{
		private readonly string descriptionKey;
		private readonly Type resourceManagerType;
		private readonly string resourceManagerName;
		private string text;

		public DescriptionResourceAttribute(string descriptionKey, Type resourceManagerType, string resourceManagerName)
		{
			this.descriptionKey = descriptionKey;
			this.resourceManagerType = resourceManagerType;
			this.resourceManagerName = resourceManagerName;
		}

		public override string Description
		{
			get
			{
				if (this.text == null)
				{
					this.text = ResourceLookup.GetString(this.descriptionKey, this.resourceManagerType, this.resourceManagerName);
				}
				return this.text;
			}
		}
	}

	/// <summary>A CategoryAttribute whose text is read from resources.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class CategoryResourceAttribute : CategoryAttribute
	{
		private readonly Type resourceManagerType;
		private readonly string resourceManagerName;

		public CategoryResourceAttribute(string categoryKey, Type resourceManagerType, string resourceManagerName)
			: base(categoryKey)
		{
			this.resourceManagerType = resourceManagerType;
			this.resourceManagerName = resourceManagerName;
		}

		protected override string GetLocalizedString(string value)
		{
			return ResourceLookup.GetString(value, this.resourceManagerType, this.resourceManagerName);
		}
	}

	/// <summary>A toolbox item that carries the element group prototype it creates and its filters.</summary>
	public class ModelingToolboxItem : ToolboxItem
	{
		private readonly string tabName;
		private readonly ElementGroupPrototype prototype;

		/// <summary>
		/// This stub drops id, position, tabNameId and f1Keyword, unlike the SDK's
		/// ModelingToolboxItem, which keeps id and position as its Id and Position properties.
		/// </summary>
		public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabName, string f1Keyword, string tooltip, ElementGroupPrototype prototype, params ToolboxItemFilterAttribute[] filters)
		{
			this.tabName = tabName;
			this.prototype = prototype;
			this.DisplayName = displayName ?? string.Empty;
			this.Description = tooltip ?? string.Empty;
			if (bitmap != null)
			{
				this.Bitmap = bitmap;
			}
			this.Filter = (ICollection)(filters ?? new ToolboxItemFilterAttribute[0]);
		}

		internal string TabName { get { return this.tabName; } }

		/// <summary>The element group this tool creates (null for a connection tool).</summary>
		internal ElementGroupPrototype Prototype { get { return this.prototype; } }
	}
}
