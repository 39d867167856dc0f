// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// ModelExplorerToolWindow, ModelExplorerTreeContainer and ExplorerElementVisitor (the model explorer: a tree of the
// elements of the active model document).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>
	/// The model explorer tool window: its tree container shows the model of the shell's active document and follows
	/// the shell when another document becomes active.
	/// </summary>
	public abstract class ModelExplorerToolWindow : ToolWindow, IVsSelectionEvents
	{
		private ModelExplorerTreeContainer treeContainer;
		private IVsMonitorSelection monitorSelection;
		private uint selectionEventsCookie;

		protected ModelExplorerToolWindow(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>Creates the tree container shown in the window.</summary>
		protected abstract ModelExplorerTreeContainer CreateTreeContainer();

		/// <summary>The tree container (made on first use, showing the active document's model).</summary>
		public ModelExplorerTreeContainer TreeContainer
		{
			get
			{
				if (treeContainer == null)
				{
					treeContainer = CreateTreeContainer();
					treeContainer.ObjectModelBrowser.AfterSelect += OnTreeAfterSelect;
					monitorSelection = GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
					if (monitorSelection != null)
					{
						monitorSelection.AdviseSelectionEvents(this, out selectionEventsCookie);
					}
					treeContainer.ModelingDocData = new MonitorSelectionService(this).CurrentDocument as ModelingDocData;
				}
				return treeContainer;
			}
		}

		public override IWin32Window Window
		{
			get { return TreeContainer; }
		}

		private void OnTreeAfterSelect(object sender, TreeViewEventArgs e)
		{
			SetSelectedComponents(e.Node != null && e.Node.Tag != null ? new object[] { e.Node.Tag } : new object[0]);
		}

		#region IVsSelectionEvents
		public int OnElementValueChanged(uint elementid, object varValueOld, object varValueNew)
		{
			if (elementid == (uint)VSConstants.VSSELELEMID.SEID_DocumentFrame && treeContainer != null)
			{
				object docData = null;
				IVsWindowFrame frame = varValueNew as IVsWindowFrame;
				if (frame != null)
				{
					frame.GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out docData);
				}
				treeContainer.ModelingDocData = docData as ModelingDocData;
			}
			return VSConstants.S_OK;
		}

		public int OnCmdUIContextChanged(uint dwCmdUICookie, int fActive)
		{
			return VSConstants.S_OK;
		}

		int IVsSelectionEvents.OnSelectionChanged(IVsHierarchy pHierOld, uint itemidOld, IVsMultiItemSelect pMISOld, ISelectionContainer pSCOld, IVsHierarchy pHierNew, uint itemidNew, IVsMultiItemSelect pMISNew, ISelectionContainer pSCNew) { throw new NotSupportedException(); }
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (monitorSelection != null)
				{
					monitorSelection.UnadviseSelectionEvents(selectionEventsCookie);
					monitorSelection = null;
				}
				if (treeContainer != null)
				{
					treeContainer.Dispose();
					treeContainer = null;
				}
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The tree of the model explorer: under each root element, the elements embedded in it (walked with the element
	/// visitor), each node named after its element.
	/// </summary>
	public abstract class ModelExplorerTreeContainer : UserControl
	{
		private readonly IServiceProvider serviceProvider;
		private readonly TreeView treeView;
		private readonly Dictionary<Guid, bool> nodeSettings = new Dictionary<Guid, bool>();
		private readonly Dictionary<ModelElement, TreeNode> nodes = new Dictionary<ModelElement, TreeNode>();
		private ModelingDocData docData;

		protected ModelExplorerTreeContainer(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
			treeView = new TreeView();
			treeView.Dock = DockStyle.Fill;
			treeView.HideSelection = false;
			treeView.MouseUp += OnTreeMouseUp;
			Controls.Add(treeView);
		}

		/// <summary>The context menu shown over the tree.</summary>
		protected abstract CommandID ContextMenuCommandId { get; }

		/// <summary>The domain class of the root elements.</summary>
		protected abstract Guid RootElementDomainClassId { get; }

		/// <summary>The visitor that adds a node for each element walked.</summary>
		protected virtual IElementVisitor CreateElementVisitor()
		{
			return new ExplorerElementVisitor(this);
		}

		/// <summary>The elements at the top of the tree.</summary>
		protected virtual IList FindRootElements(Store store)
		{
			return store.ElementDirectory.FindElements(RootElementDomainClassId);
		}

		/// <summary>
		/// Sets how the elements of a domain class (and its subclasses) show: with their class name after their own name
		/// when showsDomainClass (the callers give no image).
		/// </summary>
		public void AddExplorerNodeCustomSetting(Guid domainClassId, Image image, bool showsDomainClass)
		{
			nodeSettings[domainClassId] = showsDomainClass;
		}

		/// <summary>The tree view.</summary>
		public TreeView ObjectModelBrowser
		{
			get { return treeView; }
		}

		/// <summary>The document whose model is shown; setting it rebuilds the tree.</summary>
		public ModelingDocData ModelingDocData
		{
			get { return docData; }
			set
			{
				if (docData != null)
				{
					docData.Store.TransactionCommitted -= OnTransactionCommitted;
				}
				docData = value;
				if (docData != null)
				{
					docData.Store.TransactionCommitted += OnTransactionCommitted;
				}
				RefreshBrowserView();
			}
		}

		/// <summary>Committed changes to the model show in the tree.</summary>
		private void OnTransactionCommitted(object sender, TransactionEventArgs e)
		{
			RefreshBrowserView();
		}

		/// <summary>Rebuilds the tree from the document's store.</summary>
		private void RefreshBrowserView()
		{
			treeView.BeginUpdate();
			try
			{
				treeView.Nodes.Clear();
				nodes.Clear();
				if (docData != null && docData.RootElement != null)
				{
					Store store = docData.Store;
					IElementVisitor visitor = CreateElementVisitor();
					foreach (ModelElement root in FindRootElements(store))
					{
						new DepthFirstElementWalker(visitor, new EmbeddingVisitorFilter(), false).DoTraverse(root);
					}
					treeView.ExpandAll();
				}
			}
			finally
			{
				treeView.EndUpdate();
			}
		}

		/// <summary>Adds the node of an element under the node of the element embedding it (or at the top).</summary>
		internal void AddElementNode(ModelElement element)
		{
			if (nodes.ContainsKey(element))
			{
				return;
			}
			DomainClassInfo domainClass = element.GetDomainClass();
			string text = GetElementName(element, domainClass);
			if (ShowsDomainClass(domainClass))
			{
				text = string.IsNullOrEmpty(text) ? domainClass.Name : text + " (" + domainClass.Name + ")";
			}
			else if (string.IsNullOrEmpty(text))
			{
				text = domainClass.Name;
			}
			TreeNode node = new TreeNode(text);
			node.Tag = element;
			ModelElement parent = DomainClassInfo.FindEmbeddingElement(element);
			TreeNode parentNode;
			if (parent != null && nodes.TryGetValue(parent, out parentNode))
			{
				parentNode.Nodes.Add(node);
			}
			else
			{
				treeView.Nodes.Add(node);
			}
			nodes[element] = node;
		}

		private static string GetElementName(ModelElement element, DomainClassInfo domainClass)
		{
			DomainPropertyInfo nameProperty = domainClass.NameDomainProperty;
			if (nameProperty == null)
			{
				return null;
			}
			object name = nameProperty.GetValue(element);
			return name != null ? name.ToString() : null;
		}

		private bool ShowsDomainClass(DomainClassInfo domainClass)
		{
			for (DomainClassInfo c = domainClass; c != null; c = c.BaseDomainClass)
			{
				bool showsDomainClass;
				if (nodeSettings.TryGetValue(c.Id, out showsDomainClass))
				{
					return showsDomainClass;
				}
			}
			return false;
		}

		private void OnTreeMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right || ContextMenuCommandId == null)
			{
				return;
			}
			IMenuCommandService menuCommandService = serviceProvider.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
			if (menuCommandService != null)
			{
				Point screen = treeView.PointToScreen(e.Location);
				menuCommandService.ShowContextMenu(ContextMenuCommandId, screen.X, screen.Y);
			}
		}
	}

	/// <summary>Adds a node to the explorer tree for each element it visits.</summary>
	public class ExplorerElementVisitor : IElementVisitor
	{
		private readonly ModelExplorerTreeContainer treeContainer;

		public ExplorerElementVisitor(ModelExplorerTreeContainer treeContainer)
		{
			this.treeContainer = treeContainer;
		}

		public void StartTraverse(ElementWalker walker)
		{
		}

		public void EndTraverse(ElementWalker walker)
		{
		}

		public bool Visit(ElementWalker walker, ModelElement element)
		{
			if (!(element is ElementLink))
			{
				treeContainer.AddElementNode(element);
			}
			return true;
		}
	}
}
