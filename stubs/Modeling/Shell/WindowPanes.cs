// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// ModelingWindowPane, ModelingDocView, DiagramDocView, SingleDiagramDocView and ToolWindow (window panes that the
// shell hosts in its frames; Window is the Windows Forms control shown).
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>A window pane: a control, the components selected in it, and services from its provider.</summary>
	public abstract class ModelingWindowPane : IServiceProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private ICollection selection = new object[0];

		protected ModelingWindowPane(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		/// <summary>The control shown in the pane's frame.</summary>
		public abstract IWin32Window Window { get; }

		/// <summary>The help service receiving context keywords of the selection (null when the shell has none).</summary>
		protected IHelpService SelectionHelpService
		{
			get { return GetService(typeof(IHelpService)) as IHelpService; }
		}

		/// <summary>The components selected in the pane.</summary>
		public ICollection GetSelectedComponents()
		{
			return selection;
		}

		/// <summary>The first selected component, or null.</summary>
		public object PrimarySelection
		{
			get
			{
				foreach (object selected in selection)
				{
					return selected;
				}
				return null;
			}
		}

		/// <summary>Raised after the selection changed (the shell's Properties window shows it).</summary>
		internal event EventHandler SelectionChanged;

		/// <summary>Replaces the selection and calls OnSelectionChanged.</summary>
		protected void SetSelectedComponents(ICollection components)
		{
			selection = components ?? new object[0];
			OnSelectionChanged(EventArgs.Empty);
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Called after the selection changed.</summary>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
		}

		public virtual object GetService(Type serviceType)
		{
			return serviceProvider != null ? serviceProvider.GetService(serviceType) : null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>A view of a model document.</summary>
	public abstract class ModelingDocView : ModelingWindowPane
	{
		private readonly ModelingDocData docData;

		protected ModelingDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			if (docData == null)
			{
				throw new ArgumentNullException("docData");
			}
			this.docData = docData;
			docData.AddView(this);
		}

		public ModelingDocData DocData
		{
			get { return docData; }
		}

		/// <summary>The context menu shown over the view (null for none).</summary>
		protected virtual CommandID ContextMenuId
		{
			get { return null; }
		}

		/// <summary>The toolbox tab of the view's tools.</summary>
		protected virtual string DefaultToolboxTabName
		{
			get { return null; }
		}

		/// <summary>How many tools the view's toolbox tab holds.</summary>
		protected virtual int DefaultToolboxTabToolboxItemsCount
		{
			get { return 0; }
		}

		/// <summary>Shows the document's content; the base brings the view's toolbox tab forward.</summary>
		protected virtual bool LoadView()
		{
			IToolboxService toolbox = GetService(typeof(IToolboxService)) as IToolboxService;
			if (toolbox != null && !string.IsNullOrEmpty(DefaultToolboxTabName))
			{
				toolbox.SelectedCategory = DefaultToolboxTabName;
			}
			return true;
		}

		internal void InitializeView()
		{
			LoadView();
		}

		/// <summary>Shows the view's context menu (ContextMenuId) at a screen point through the menu command service.</summary>
		protected void ShowContextMenu(int x, int y)
		{
			IMenuCommandService menuCommandService = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
			if (menuCommandService != null && ContextMenuId != null)
			{
				menuCommandService.ShowContextMenu(ContextMenuId, x, y);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				docData.RemoveView(this);
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>A document view showing a diagram in a diagram view control.</summary>
	public abstract class DiagramDocView : ModelingDocView
	{
		private DiagramView diagramView;

		protected DiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}

		/// <summary>The diagram view control (made on first use, with the shell's toolbox).</summary>
		private DiagramView CurrentDesigner
		{
			get
			{
				if (diagramView == null)
				{
					diagramView = new DiagramView();
					diagramView.ToolboxService = GetService(typeof(IToolboxService)) as IToolboxService;
					diagramView.DiagramClientView.SelectionChanged += OnDiagramSelectionChanged;
					diagramView.DiagramClientView.MouseUp += OnDiagramMouseUp;
				}
				return diagramView;
			}
		}

		/// <summary>The diagram shown.</summary>
		public virtual Diagram Diagram
		{
			get { return diagramView != null ? diagramView.Diagram : null; }
			set
			{
				CurrentDesigner.Diagram = value;
				SetSelectedComponents(value != null ? new object[] { value } : new object[0]);
			}
		}

		public override IWin32Window Window
		{
			get { return CurrentDesigner; }
		}

		private void OnDiagramSelectionChanged(object sender, EventArgs e)
		{
			// With no shape selected, the diagram itself is.
			ShapeElement shape = diagramView.DiagramClientView.SelectedShape ?? diagramView.Diagram;
			SetSelectedComponents(shape != null ? new object[] { shape } : new object[0]);
		}

		private void OnDiagramMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				System.Drawing.Point screen = diagramView.DiagramClientView.PointToScreen(e.Location);
				ShowContextMenu(screen.X, screen.Y);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && diagramView != null)
			{
				diagramView.Dispose();
				diagramView = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>A document view showing the document's one diagram.</summary>
	public abstract class SingleDiagramDocView : DiagramDocView
	{
		protected SingleDiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}
	}

	/// <summary>A tool window: shown in a frame that the shell makes for it (see ModelingPackage.GetToolWindow).</summary>
	public abstract class ToolWindow : ModelingWindowPane
	{
		protected ToolWindow(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>The caption of the tool window.</summary>
		public abstract string WindowTitle { get; }

		/// <summary>Resource id of the tool window's image strip (-1: none).</summary>
		protected virtual int BitmapResource
		{
			get { return -1; }
		}

		/// <summary>Index of the tool window's image in the strip (-1: none).</summary>
		protected virtual int BitmapIndex
		{
			get { return -1; }
		}

		/// <summary>The shell frame holding the window.</summary>
		public IVsWindowFrame Frame { get; internal set; }

		/// <summary>Shows the tool window's frame.</summary>
		public void Show()
		{
			if (Frame != null)
			{
				ErrorHandler.ThrowOnFailure(Frame.Show());
			}
		}
	}
}
