// Stand-in for the Visual Studio shell: the host that loads packages. It offers the services packages ask for
// (editor registration, UI shell and message boxes, document opening, running document table, selection monitoring,
// error list, toolbox, DTE, text templating), opens documents through the registered editor factories, keeps the
// document and tool window frames, and routes menu commands by CommandID to the packages' menu command services.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextTemplating.VSHost;

namespace VisualStudio.StandIn
{
	/// <summary>The Visual Studio shell stand-in.</summary>
	public sealed class VisualStudioShell : System.IServiceProvider, Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IDisposable
	{
		/// <summary>The name shown in titles.</summary>
		public const string AppName = "Voice Studio";

		/// <summary>The name of the shell's own save command.</summary>
		public const string SaveCommandName = "File.Save";

		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
		private readonly List<IVsPackage> packages = new List<IVsPackage>();
		private readonly Dictionary<string, Guid> editorExtensions = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
		private readonly List<KeyValuePair<string, CommandID>> commands = new List<KeyValuePair<string, CommandID>>();
		private readonly List<WindowFrame> frames = new List<WindowFrame>();
		private readonly List<ToolWindowVisibility> toolWindowVisibilities = new List<ToolWindowVisibility>();
		private WindowFrame activeDocumentFrame;
		private MainWindow mainWindow;

		public VisualStudioShell()
		{
			Editors = new RegisterEditors();
			RunningDocumentTable = new RunningDocumentTable();
			MonitorSelection = new MonitorSelection();
			ErrorList = new ErrorList();
			Toolbox = new Toolbox();
			TextTemplating = new TextTemplatingService(this);
			MessageBoxHandler = UIShell.ShowOnScreen;

			AddService(Editors, typeof(SVsRegisterEditors), typeof(IVsRegisterEditors));
			AddService(new UIShell(this), typeof(SVsUIShell), typeof(IVsUIShell));
			AddService(new UIShellOpenDocument(this), typeof(SVsUIShellOpenDocument), typeof(IVsUIShellOpenDocument));
			AddService(RunningDocumentTable, typeof(SVsRunningDocumentTable), typeof(IVsRunningDocumentTable));
			AddService(MonitorSelection, typeof(SVsShellMonitorSelection), typeof(IVsMonitorSelection));
			AddService(ErrorList, typeof(SVsErrorList), typeof(SVsTaskList), typeof(IVsTaskList));
			AddService(Toolbox, typeof(IToolboxService));
			AddService(new Dte(this), typeof(EnvDTE.DTE), typeof(SDTE));
			AddService(TextTemplating, typeof(STextTemplating), typeof(ITextTemplating));
		}

		public RegisterEditors Editors { get; private set; }
		public RunningDocumentTable RunningDocumentTable { get; private set; }
		public MonitorSelection MonitorSelection { get; private set; }
		public ErrorList ErrorList { get; private set; }
		public Toolbox Toolbox { get; private set; }
		public TextTemplatingService TextTemplating { get; private set; }

		/// <summary>Answers the message boxes of the shell (a real message box unless replaced).</summary>
		public MessageBoxHandler MessageBoxHandler { get; set; }

		/// <summary>Raised when a frame is added, activated, shown or closed.</summary>
		public event EventHandler FramesChanged;

		private void AddService(object service, params Type[] serviceTypes)
		{
			foreach (Type serviceType in serviceTypes)
			{
				services[serviceType] = service;
			}
		}

		public object GetService(Type serviceType)
		{
			object service;
			return services.TryGetValue(serviceType, out service) ? service : null;
		}

		int Microsoft.VisualStudio.OLE.Interop.IServiceProvider.QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject) { throw new NotSupportedException(); }

		#region Packages and commands
		/// <summary>
		/// Loads a package as Visual Studio does from its registration: creates it, reads its registration attributes
		/// (editor extensions, directive processors) and sites it, which initializes it.
		/// </summary>
		public IVsPackage LoadPackage(Type packageType)
		{
			IVsPackage package = (IVsPackage)Activator.CreateInstance(packageType, true);
			foreach (ProvideEditorExtensionAttribute extension in packageType.GetCustomAttributes(typeof(ProvideEditorExtensionAttribute), true))
			{
				editorExtensions[extension.Extension] = extension.Factory;
			}
			foreach (ProvideDirectiveProcessorAttribute processor in packageType.GetCustomAttributes(typeof(ProvideDirectiveProcessorAttribute), true))
			{
				TextTemplating.AddDirectiveProcessor(processor.Name, processor.Type);
			}
			for (Type type = packageType; type != null; type = type.BaseType)
			{
				foreach (CustomAttributeData attribute in CustomAttributeData.GetCustomAttributes(type))
				{
					if (attribute.AttributeType == typeof(ProvideToolWindowVisibilityAttribute))
					{
						object toolWindow = attribute.ConstructorArguments[0].Value;
						toolWindowVisibilities.Add(new ToolWindowVisibility
						{
							Package = package,
							ToolWindow = toolWindow is Type ? ((Type)toolWindow).GUID : new Guid((string)toolWindow),
							Context = new Guid((string)attribute.ConstructorArguments[1].Value),
						});
					}
				}
			}
			packages.Add(package);
			ErrorHandler.ThrowOnFailure(package.SetSite(this));
			AddCommandNames(packageType.Assembly.GetTypes());
			AddCommandNames(new Type[] { typeof(CommonModelingCommands), typeof(StandardCommands) });
			return package;
		}

		/// <summary>A tool window shown while a command UI context (an editor's) is active ([ProvideToolWindowVisibility]).</summary>
		private sealed class ToolWindowVisibility
		{
			public IVsPackage Package;
			public Guid ToolWindow;
			public Guid Context;
		}

		/// <summary>Shows (creating them through their package) the tool windows that go with a command UI context.</summary>
		private void ShowToolWindowsOf(Guid context)
		{
			foreach (ToolWindowVisibility visibility in toolWindowVisibilities)
			{
				if (visibility.Context != context)
				{
					continue;
				}
				WindowFrame frame = frames.FirstOrDefault(f => !f.IsDocument && f.Pane.GetType().GUID == visibility.ToolWindow);
				if (frame == null)
				{
					Guid slot = visibility.ToolWindow;
					ErrorHandler.ThrowOnFailure(visibility.Package.CreateTool(ref slot));
					frame = frames.FirstOrDefault(f => !f.IsDocument && f.Pane.GetType().GUID == visibility.ToolWindow);
				}
				if (frame != null && !frame.IsShown)
				{
					frame.ShowNoActivate();
				}
			}
		}

		/// <summary>Names the commands that the packages' menu command services hold, after their CommandID fields.</summary>
		private void AddCommandNames(IEnumerable<Type> types)
		{
			foreach (Type type in types)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (field.FieldType != typeof(CommandID) || type.ContainsGenericParameters)
					{
						continue;
					}
					CommandID id = (CommandID)field.GetValue(null);
					if (id != null && FindCommand(id) != null && !commands.Any(c => c.Key == field.Name))
					{
						commands.Add(new KeyValuePair<string, CommandID>(field.Name, id));
					}
				}
			}
		}

		/// <summary>The commands by name (File.Save first).</summary>
		public IList<KeyValuePair<string, CommandID>> Commands
		{
			get
			{
				List<KeyValuePair<string, CommandID>> all = new List<KeyValuePair<string, CommandID>>();
				all.Add(new KeyValuePair<string, CommandID>(SaveCommandName, null));
				all.AddRange(commands);
				return all;
			}
		}

		/// <summary>The command of a package's menu command service, or null.</summary>
		public MenuCommand FindCommand(CommandID id)
		{
			foreach (IVsPackage package in packages)
			{
				System.IServiceProvider provider = package as System.IServiceProvider;
				IMenuCommandService menuCommandService = provider != null ? provider.GetService(typeof(IMenuCommandService)) as IMenuCommandService : null;
				MenuCommand command = menuCommandService != null ? menuCommandService.FindCommand(id) : null;
				if (command != null)
				{
					return command;
				}
			}
			return null;
		}

		/// <summary>Asks a command for its status (its status handler runs) and tells whether it is enabled and visible.</summary>
		public bool QueryStatus(string name)
		{
			if (name == SaveCommandName)
			{
				return activeDocumentFrame != null;
			}
			MenuCommand command = FindCommandByName(name);
			int status = command.OleStatus;
			return command.Enabled && command.Visible;
		}

		/// <summary>
		/// Runs a command by name (File.Save or a CommandID field name); false when it is not enabled. Throws for an
		/// unknown name.
		/// </summary>
		public bool ExecuteCommand(string name)
		{
			if (!QueryStatus(name))
			{
				return false;
			}
			if (name == SaveCommandName)
			{
				return SaveActiveDocument();
			}
			FindCommandByName(name).Invoke();
			return true;
		}

		private MenuCommand FindCommandByName(string name)
		{
			foreach (KeyValuePair<string, CommandID> command in commands)
			{
				if (command.Key == name)
				{
					return FindCommand(command.Value);
				}
			}
			throw new ArgumentException("No command named " + name + ". Commands: " + string.Join(", ", Commands.Select(c => c.Key)) + ".", "name");
		}

		/// <summary>Saves the active document through the running document table; false when the save was cancelled.</summary>
		public bool SaveActiveDocument()
		{
			if (activeDocumentFrame == null)
			{
				return false;
			}
			uint cookie = RunningDocumentTable.GetDocumentCookie(activeDocumentFrame.Moniker);
			int hr = RunningDocumentTable.SaveDocuments((uint)__VSRDTSAVEOPTIONS.RDTSAVEOPT_ForceSave, null, VSConstants.VSITEMID_NIL, cookie);
			if (hr == VSConstants.OLE_E_PROMPTSAVECANCELLED)
			{
				return false;
			}
			ErrorHandler.ThrowOnFailure(hr);
			return true;
		}
		#endregion

		#region Documents and frames
		/// <summary>Opens a file (as VsShellUtilities.OpenDocument does) and returns its frame.</summary>
		public WindowFrame OpenDocument(string path)
		{
			string fullPath = Path.GetFullPath(path);
			VsShellUtilities.OpenDocument(this, fullPath);
			return FindDocumentFrame(fullPath);
		}

		/// <summary>
		/// Opens a file in a new document window: the editor factory registered for its extension makes the doc data
		/// and the view; the doc data is registered in the running document table and loaded.
		/// </summary>
		internal WindowFrame OpenDocumentWindow(string path, Guid logicalView)
		{
			Guid editorGuid;
			if (!editorExtensions.TryGetValue(Path.GetExtension(path), out editorGuid))
			{
				throw new InvalidOperationException("No editor is registered for " + Path.GetExtension(path) + " files.");
			}
			IVsEditorFactory factory = Editors.Find(editorGuid);
			if (factory == null)
			{
				throw new InvalidOperationException("The editor " + editorGuid.ToString("B") + " is not registered.");
			}
			string physicalView;
			ErrorHandler.ThrowOnFailure(factory.MapLogicalView(ref logicalView, out physicalView));
			IntPtr viewPointer, docDataPointer;
			string caption;
			Guid commandUIContext;
			int flags;
			ErrorHandler.ThrowOnFailure(factory.CreateEditorInstance((uint)__VSCREATEEDITORFLAGS.CEF_OPENFILE, path, physicalView, null,
				VSConstants.VSITEMID_NIL, IntPtr.Zero, out viewPointer, out docDataPointer, out caption, out commandUIContext, out flags));
			object view = Marshal.GetObjectForIUnknown(viewPointer);
			object docData = Marshal.GetObjectForIUnknown(docDataPointer);
			uint cookie;
			try
			{
				ErrorHandler.ThrowOnFailure(RunningDocumentTable.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, path, null, VSConstants.VSITEMID_NIL, docDataPointer, out cookie));
			}
			finally
			{
				Marshal.Release(viewPointer);
				Marshal.Release(docDataPointer);
			}
			try
			{
				ErrorHandler.ThrowOnFailure(((IVsPersistDocData)docData).LoadDocData(path));
			}
			catch
			{
				RunningDocumentTable.UnlockDocument((uint)_VSRDTFLAGS.RDT_EditLock, cookie);
				throw;
			}
			return AddFrame(new WindowFrame(this, (ModelingWindowPane)view, docData, path, Path.GetFileName(path) + caption, commandUIContext, true));
		}

		/// <summary>The frames, documents first.</summary>
		public IList<WindowFrame> Frames
		{
			get { return frames.OrderBy(f => f.IsDocument ? 0 : 1).ToList(); }
		}

		/// <summary>The frame of the active document, or null.</summary>
		public WindowFrame ActiveDocumentFrame
		{
			get { return activeDocumentFrame; }
		}

		/// <summary>The file name of the active document, or null.</summary>
		public string ActiveDocumentFileName
		{
			get { return activeDocumentFrame != null ? activeDocumentFrame.Moniker : null; }
		}

		/// <summary>The frame showing a file, or null.</summary>
		public WindowFrame FindDocumentFrame(string path)
		{
			string fullPath = Path.GetFullPath(path);
			return frames.FirstOrDefault(f => f.IsDocument && string.Equals(Path.GetFullPath(f.Moniker), fullPath, StringComparison.Ordinal));
		}

		/// <summary>True when the file is open with unsaved changes.</summary>
		public bool IsDocumentDirty(string path)
		{
			uint cookie = RunningDocumentTable.GetDocumentCookie(path);
			return cookie != 0 && RunningDocumentTable.IsDocumentDirty(cookie);
		}

		internal WindowFrame AddFrame(WindowFrame frame)
		{
			frames.Add(frame);
			OnFramesChanged();
			return frame;
		}

		/// <summary>Makes a frame the active window (and, for a document, the active document with its editor's context).</summary>
		internal void ActivateFrame(WindowFrame frame)
		{
			if (frame.IsDocument && frame != activeDocumentFrame)
			{
				if (activeDocumentFrame != null)
				{
					MonitorSelection.SetCmdUIContext(activeDocumentFrame.CommandUIContext, false);
				}
				activeDocumentFrame = frame;
				MonitorSelection.SetCmdUIContext(frame.CommandUIContext, true);
				MonitorSelection.SetElementValue(VSConstants.VSSELELEMID.SEID_DocumentFrame, frame);
				MonitorSelection.SetElementValue(VSConstants.VSSELELEMID.SEID_WindowFrame, frame);
				ShowToolWindowsOf(frame.CommandUIContext);
			}
			MonitorSelection.SetElementValue(VSConstants.VSSELELEMID.SEID_WindowFrame, frame);
			OnFramesChanged();
		}

		internal void ShowFrame(WindowFrame frame)
		{
			OnFramesChanged();
		}

		/// <summary>Closes a frame; a document's doc data leaves the running document table and is closed.</summary>
		internal void CloseFrame(WindowFrame frame)
		{
			frames.Remove(frame);
			if (frame.IsDocument)
			{
				uint cookie = RunningDocumentTable.GetDocumentCookie(frame.Moniker);
				if (cookie != 0)
				{
					RunningDocumentTable.UnlockDocument((uint)_VSRDTFLAGS.RDT_EditLock, cookie);
				}
				frame.Pane.Dispose();
				IVsPersistDocData persist = frame.DocData as IVsPersistDocData;
				if (persist != null && !RunningDocumentTable.IsMonikerValid(frame.Moniker))
				{
					persist.Close();
				}
				if (frame == activeDocumentFrame)
				{
					MonitorSelection.SetCmdUIContext(frame.CommandUIContext, false);
					activeDocumentFrame = frames.LastOrDefault(f => f.IsDocument);
					MonitorSelection.SetElementValue(VSConstants.VSSELELEMID.SEID_DocumentFrame, activeDocumentFrame);
					if (activeDocumentFrame != null)
					{
						MonitorSelection.SetCmdUIContext(activeDocumentFrame.CommandUIContext, true);
					}
				}
			}
			OnFramesChanged();
		}

		private void OnFramesChanged()
		{
			EventHandler handler = FramesChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion

		/// <summary>The main window (made on first use).</summary>
		public System.Windows.Forms.Form MainWindow
		{
			get
			{
				if (mainWindow == null)
				{
					mainWindow = new MainWindow(this);
				}
				return mainWindow;
			}
		}

		public void Dispose()
		{
			foreach (WindowFrame frame in frames.ToArray())
			{
				if (frame.IsDocument)
				{
					CloseFrame(frame);
				}
			}
			foreach (IVsPackage package in packages)
			{
				package.Close();
			}
			packages.Clear();
			if (mainWindow != null)
			{
				mainWindow.Dispose();
				mainWindow = null;
			}
		}
	}
}
