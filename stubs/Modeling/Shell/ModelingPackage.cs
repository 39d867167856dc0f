// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// ModelingPackage, the base of a DSL package. It does not derive from the served Microsoft.VisualStudio.Shell.Package
// (that one cannot be sited under Mono); it carries the members the package code calls itself.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>
	/// Base class of a DSL package: sited by the shell through IVsPackage.SetSite, it registers editor factories,
	/// tool windows, commands (its own menu command service) and toolbox items.
	/// </summary>
	public abstract class ModelingPackage : IVsPackage, IServiceProvider, IDisposable
	{
		private IServiceProvider site;
		private MenuCommandService menuCommandService;
		private readonly List<uint> editorCookies = new List<uint>();
		private readonly List<Type> toolWindowTypes = new List<Type>();
		private readonly Dictionary<Type, ToolWindow> toolWindows = new Dictionary<Type, ToolWindow>();

		protected ModelingPackage()
		{
		}

		/// <summary>Performs the package initialization; called once the package is sited.</summary>
		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// True while the shell is in design mode (the design-mode UI context is active), which is when the
		/// designer's toolbox items are wanted.
		/// </summary>
		protected bool DesignTimeRunMode
		{
			get { return MonitorSelectionService.IsCommandContextActive(this, VSConstants.UICONTEXT_DesignMode); }
		}

		/// <summary>Registers an editor factory with the shell (SVsRegisterEditors) under the factory's GUID.</summary>
		protected void RegisterEditorFactory(IVsEditorFactory factory)
		{
			IVsRegisterEditors registerEditors = GetService(typeof(SVsRegisterEditors)) as IVsRegisterEditors;
			if (registerEditors == null)
			{
				throw new InvalidOperationException("The shell offers no editor registration service.");
			}
			Guid editorGuid = factory.GetType().GUID;
			uint cookie;
			ErrorHandler.ThrowOnFailure(registerEditors.RegisterEditor(ref editorGuid, factory, out cookie));
			editorCookies.Add(cookie);
		}

		/// <summary>Makes a tool window type known to the package so that GetToolWindow can create it.</summary>
		protected void AddToolWindow(Type toolWindowType)
		{
			if (!toolWindowTypes.Contains(toolWindowType))
			{
				toolWindowTypes.Add(toolWindowType);
			}
		}

		/// <summary>
		/// Returns the package's instance of a tool window; with forceCreate, creates it (constructed with the package as
		/// its service provider) and gets it a frame from the shell.
		/// </summary>
		public ToolWindow GetToolWindow(Type toolWindowType, bool forceCreate)
		{
			ToolWindow toolWindow;
			if (toolWindows.TryGetValue(toolWindowType, out toolWindow) || !forceCreate)
			{
				return toolWindow;
			}
			if (!toolWindowTypes.Contains(toolWindowType))
			{
				return null;
			}
			toolWindow = (ToolWindow)Activator.CreateInstance(toolWindowType, new object[] { this });
			toolWindows[toolWindowType] = toolWindow;

			IVsUIShell uiShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
			if (uiShell != null)
			{
				Guid clsid = Guid.Empty;
				Guid persistenceSlot = toolWindowType.GUID;
				Guid autoActivate = Guid.Empty;
				IVsWindowFrame frame;
				ErrorHandler.ThrowOnFailure(uiShell.CreateToolWindow((uint)__VSCREATETOOLWIN.CTW_fInitNew, 0, toolWindow,
					ref clsid, ref persistenceSlot, ref autoActivate, null, toolWindow.WindowTitle, null, out frame));
				toolWindow.Frame = frame;
			}
			return toolWindow;
		}

		/// <summary>Adds the items from CreateToolboxItems to the shell's toolbox, each under its tab.</summary>
		protected virtual void SetupDynamicToolbox()
		{
			IToolboxService toolbox = GetService(typeof(IToolboxService)) as IToolboxService;
			if (toolbox == null)
			{
				return;
			}
			foreach (ModelingToolboxItem item in CreateToolboxItems())
			{
				toolbox.AddToolboxItem(item, item.TabName);
			}
		}

		/// <summary>Creates the toolbox items of the package's designers.</summary>
		protected virtual IList<ModelingToolboxItem> CreateToolboxItems()
		{
			return new List<ModelingToolboxItem>();
		}

		/// <summary>
		/// The package's services (itself as Package, its menu command service), otherwise the shell's.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(Microsoft.VisualStudio.Shell.Package))
			{
				return this;
			}
			if (serviceType == typeof(IMenuCommandService))
			{
				if (menuCommandService == null)
				{
					menuCommandService = new MenuCommandService(this);
				}
				return menuCommandService;
			}
			return site != null ? site.GetService(serviceType) : null;
		}

		#region IVsPackage
		/// <summary>Sites the package in the shell (which must also be a System.IServiceProvider) and initializes it.</summary>
		public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
		{
			IServiceProvider serviceProvider = psp as IServiceProvider;
			if (psp != null && serviceProvider == null)
			{
				throw new ArgumentException("The site must be a System.IServiceProvider.", "psp");
			}
			site = serviceProvider;
			if (site != null)
			{
				Initialize();
			}
			else
			{
				Dispose();
			}
			return VSConstants.S_OK;
		}

		public int Close()
		{
			Dispose();
			return VSConstants.S_OK;
		}

		/// <summary>Creates the tool window whose type has the GUID rguidPersistenceSlot (one added with AddToolWindow).</summary>
		public int CreateTool(ref Guid rguidPersistenceSlot)
		{
			foreach (Type toolWindowType in toolWindowTypes)
			{
				if (toolWindowType.GUID == rguidPersistenceSlot)
				{
					GetToolWindow(toolWindowType, true);
					return VSConstants.S_OK;
				}
			}
			return VSConstants.E_FAIL;
		}

		int IVsPackage.QueryClose(out int pfCanClose) { throw new NotSupportedException(); }
		int IVsPackage.GetAutomationObject(string pszPropName, out object ppDisp) { throw new NotSupportedException(); }
		int IVsPackage.ResetDefaults(uint grfFlags) { throw new NotSupportedException(); }
		int IVsPackage.GetPropertyPage(ref Guid rguidPage, VSPROPSHEETPAGE[] ppage) { throw new NotSupportedException(); }
		#endregion

		public void Dispose()
		{
			foreach (ToolWindow toolWindow in toolWindows.Values)
			{
				toolWindow.Dispose();
			}
			toolWindows.Clear();
			IVsRegisterEditors registerEditors = site != null ? site.GetService(typeof(SVsRegisterEditors)) as IVsRegisterEditors : null;
			if (registerEditors != null)
			{
				foreach (uint cookie in editorCookies)
				{
					registerEditors.UnregisterEditor(cookie);
				}
			}
			editorCookies.Clear();
			if (menuCommandService != null)
			{
				menuCommandService.Dispose();
				menuCommandService = null;
			}
		}
	}
}
