// Stand-in for the Visual Studio shell: the toolbox service (categories of toolbox items and the selected item).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;

namespace VisualStudio.StandIn
{
	/// <summary>The toolbox: items by category (tab), the selected category and the selected item.</summary>
	public sealed class Toolbox : IToolboxService
	{
		private readonly List<KeyValuePair<string, ToolboxItem>> items = new List<KeyValuePair<string, ToolboxItem>>();
		private ToolboxItem selectedItem;
		private string selectedCategory;

		/// <summary>Raised when items are added or the selection changes.</summary>
		public event EventHandler Changed;

		private void OnChanged()
		{
			EventHandler handler = Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public CategoryNameCollection CategoryNames
		{
			get { return new CategoryNameCollection(items.Select(i => i.Key).Distinct().ToArray()); }
		}

		public string SelectedCategory
		{
			get { return selectedCategory; }
			set
			{
				selectedCategory = value;
				OnChanged();
			}
		}

		public void AddToolboxItem(ToolboxItem toolboxItem, string category)
		{
			items.Add(new KeyValuePair<string, ToolboxItem>(category ?? string.Empty, toolboxItem));
			OnChanged();
		}

		public ToolboxItemCollection GetToolboxItems(string category)
		{
			return new ToolboxItemCollection(items.Where(i => i.Key == category).Select(i => i.Value).ToArray());
		}

		public ToolboxItemCollection GetToolboxItems()
		{
			return new ToolboxItemCollection(items.Select(i => i.Value).ToArray());
		}

		public ToolboxItem GetSelectedToolboxItem()
		{
			return selectedItem;
		}

		public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
		{
			selectedItem = toolboxItem;
			OnChanged();
		}

		/// <summary>The selected item was used (e.g. dropped): the toolbox goes back to the pointer.</summary>
		public void SelectedToolboxItemUsed()
		{
			SetSelectedToolboxItem(null);
		}

		#region IToolboxService (members nothing calls)
		/// <summary>
		/// These overloads throw NotSupportedException here, while the toolbox service of Visual
		/// Studio carries them out, e.g. adding an item to the selected category or serializing an
		/// item for drag and drop.
		/// </summary>
		void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
		ToolboxItem IToolboxService.GetSelectedToolboxItem(IDesignerHost host) { throw new NotSupportedException(); }
		void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
		void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format) { throw new NotSupportedException(); }
		void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { throw new NotSupportedException(); }
		void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) { throw new NotSupportedException(); }
		void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) { throw new NotSupportedException(); }
		ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject) { throw new NotSupportedException(); }
		ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
		ToolboxItemCollection IToolboxService.GetToolboxItems(IDesignerHost host) { throw new NotSupportedException(); }
		ToolboxItemCollection IToolboxService.GetToolboxItems(string category, IDesignerHost host) { throw new NotSupportedException(); }
		bool IToolboxService.IsSupported(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
		bool IToolboxService.IsSupported(object serializedObject, ICollection filterAttributes) { throw new NotSupportedException(); }
		bool IToolboxService.IsToolboxItem(object serializedObject) { throw new NotSupportedException(); }
		bool IToolboxService.IsToolboxItem(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
		void IToolboxService.Refresh() { throw new NotSupportedException(); }
		void IToolboxService.RemoveCreator(string format) { throw new NotSupportedException(); }
		void IToolboxService.RemoveCreator(string format, IDesignerHost host) { throw new NotSupportedException(); }
		void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem, string category) { throw new NotSupportedException(); }
		object IToolboxService.SerializeToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
		bool IToolboxService.SetCursor() { throw new NotSupportedException(); }
		#endregion
	}
}
