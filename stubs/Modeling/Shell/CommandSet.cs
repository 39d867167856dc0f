// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// CommandSet (a designer's menu commands, added to the package's menu command service, with the standard Delete of
// the selection), CommonModelingCommands,
// DynamicStatusMenuCommand and CommandContextBoundMenuCommand (over the served OleMenuCommand).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>
	/// A designer's set of menu commands: Initialize adds the commands of GetMenuCommands to the menu command service.
	/// </summary>
	public abstract class CommandSet
	{
		private readonly IServiceProvider serviceProvider;
		private MonitorSelectionService monitorSelection;

		protected CommandSet(IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
			{
				throw new ArgumentNullException("serviceProvider");
			}
			this.serviceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider
		{
			get { return serviceProvider; }
		}

		/// <summary>Follows the shell's current window and document.</summary>
		protected MonitorSelectionService MonitorSelection
		{
			get
			{
				if (monitorSelection == null)
				{
					monitorSelection = new MonitorSelectionService(serviceProvider);
				}
				return monitorSelection;
			}
		}

		/// <summary>The components selected in the shell's current window (empty when it has none).</summary>
		protected ICollection CurrentSelection
		{
			get
			{
				ModelingWindowPane pane = MonitorSelection.CurrentWindow as ModelingWindowPane;
				return pane != null ? pane.GetSelectedComponents() : new object[0];
			}
		}

		/// <summary>The commands of this command set: those of every designer (Delete).</summary>
		protected virtual IList<MenuCommand> GetMenuCommands()
		{
			List<MenuCommand> commands = new List<MenuCommand>();
			commands.Add(new DynamicStatusMenuCommand(OnStatusDelete, OnMenuDelete, StandardCommands.Delete));
			return commands;
		}

		/// <summary>The model elements of the selected shapes, connectors and elements; not the diagram nor the model root.</summary>
		private List<ModelElement> DeletableSelection()
		{
			ModelingDocData docData = MonitorSelection.CurrentDocument as ModelingDocData;
			List<ModelElement> elements = new List<ModelElement>();
			foreach (object selected in CurrentSelection)
			{
				ModelElement element = selected is Diagram ? null : Design.ElementPropertyDescriptor.ElementOf(selected);
				if (element != null && !element.IsDeleted && (docData == null || element != docData.RootElement) && !elements.Contains(element))
				{
					elements.Add(element);
				}
			}
			return elements;
		}

		private void OnStatusDelete(object sender, EventArgs e)
		{
			MenuCommand command = (MenuCommand)sender;
			command.Visible = true;
			command.Enabled = DeletableSelection().Count > 0;
		}

		/// <summary>Deletes the selection, with what the delete closure takes along, in one transaction.</summary>
		private void OnMenuDelete(object sender, EventArgs e)
		{
			List<ModelElement> elements = DeletableSelection();
			if (elements.Count == 0)
			{
				return;
			}
			Store store = elements[0].Store;
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Delete"))
			{
				foreach (ModelElement element in store.GetDeleteClosure(elements))
				{
					element.Delete();
				}
				transaction.Commit();
			}
		}

		/// <summary>Adds the commands to the menu command service.</summary>
		public virtual void Initialize()
		{
			IMenuCommandService menuCommandService = serviceProvider.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
			if (menuCommandService == null)
			{
				throw new InvalidOperationException("No menu command service.");
			}
			foreach (MenuCommand command in GetMenuCommands())
			{
				menuCommandService.AddCommand(command);
			}
		}
	}

	/// <summary>The command ids of the modeling commands shared by every designer.</summary>
	public static class CommonModelingCommands
	{
		/// <summary>Command group of the shared modeling commands.</summary>
		private static readonly Guid ModelingCommandSet = new Guid("4ef4aaa6-43a9-48ed-a4ff-a39a0bf9b7ad");

		/// <summary>Validate the selected elements.</summary>
		public static readonly CommandID Validate = new CommandID(ModelingCommandSet, 0x2003);

		/// <summary>Validate the whole model.</summary>
		public static readonly CommandID ValidateModel = new CommandID(ModelingCommandSet, 0x2004);
	}

	/// <summary>A menu command whose status handler runs each time the shell asks for its status.</summary>
	public class DynamicStatusMenuCommand : OleMenuCommand
	{
		public DynamicStatusMenuCommand(EventHandler statusHandler, EventHandler invokeHandler, CommandID id)
			: base(invokeHandler, null, statusHandler, id)
		{
		}
	}

	/// <summary>
	/// A menu command available only while its command UI context (here an editor's) is active in the shell.
	/// </summary>
	public class CommandContextBoundMenuCommand : OleMenuCommand
	{
		private readonly IServiceProvider serviceProvider;
		private readonly Guid commandContext;

		public CommandContextBoundMenuCommand(IServiceProvider serviceProvider, EventHandler invokeHandler, CommandID id, Guid commandContext)
			: base(invokeHandler, id)
		{
			this.serviceProvider = serviceProvider;
			this.commandContext = commandContext;
			this.BeforeQueryStatus += OnBeforeQueryStatus;
		}

		private void OnBeforeQueryStatus(object sender, EventArgs e)
		{
			this.Visible = this.Enabled = MonitorSelectionService.IsCommandContextActive(serviceProvider, commandContext);
		}
	}

	/// <summary>Follows the shell's selection (SVsShellMonitorSelection): the current window and document.</summary>
	public class MonitorSelectionService
	{
		private readonly IServiceProvider serviceProvider;

		public MonitorSelectionService(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		/// <summary>The doc data of the active document.</summary>
		public object CurrentDocument
		{
			get { return GetFrameProperty(VSConstants.VSSELELEMID.SEID_DocumentFrame, __VSFPROPID.VSFPROPID_DocData); }
		}

		/// <summary>The view of the active document.</summary>
		public object CurrentDocumentView
		{
			get { return GetFrameProperty(VSConstants.VSSELELEMID.SEID_DocumentFrame, __VSFPROPID.VSFPROPID_DocView); }
		}

		/// <summary>The pane of the active window (document or tool window).</summary>
		public object CurrentWindow
		{
			get { return GetFrameProperty(VSConstants.VSSELELEMID.SEID_WindowFrame, __VSFPROPID.VSFPROPID_DocView); }
		}

		/// <summary>True when the shell's command UI context of the GUID is active.</summary>
		internal static bool IsCommandContextActive(IServiceProvider serviceProvider, Guid context)
		{
			IVsMonitorSelection monitor = serviceProvider.GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
			if (monitor == null)
			{
				return false;
			}
			uint cookie;
			int active;
			return ErrorHandler.Succeeded(monitor.GetCmdUIContextCookie(ref context, out cookie))
				&& ErrorHandler.Succeeded(monitor.IsCmdUIContextActive(cookie, out active)) && active != 0;
		}

		private object GetFrameProperty(VSConstants.VSSELELEMID element, __VSFPROPID property)
		{
			IVsMonitorSelection monitor = serviceProvider.GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
			if (monitor == null)
			{
				return null;
			}
			object value;
			if (ErrorHandler.Failed(monitor.GetCurrentElementValue((uint)element, out value)))
			{
				return null;
			}
			IVsWindowFrame frame = value as IVsWindowFrame;
			object result;
			if (frame == null || ErrorHandler.Failed(frame.GetProperty((int)property, out result)))
			{
				return null;
			}
			return result;
		}
	}
}
