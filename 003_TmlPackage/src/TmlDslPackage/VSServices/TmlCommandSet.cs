/*
 * Adds the generate-module, generate-application and publish commands to the TML designer's
 * command set. Each handler resolves the DTE, builds an AppGen for the project of the active
 * document and drives it. The generate commands clear read-only flags, run templates inside a
 * templating error session, register the output with the project and finally mark all generated
 * files read-only again. Publishing uploads the generated folder tree to a WebDAV location built
 * from the publish server setting and the user name entered in a dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;
using EnvDTE;

namespace Caldetix.Studio.Tml
{
	internal class TmlCommandSet: TmlCommandSetBase
	{
		protected override IList<MenuCommand> GetMenuCommands()
		{
			IList<MenuCommand> menuCommandList = base.GetMenuCommands();

			// Each command pairs a status handler, which decides visibility before the menu shows,
			// with an execute handler.
			MenuCommand statusGenerateModule = new DynamicStatusMenuCommand(new EventHandler(OnStatusGenerateModule), new EventHandler(OnMenuGenerateModule), Constants.GenerateModuleCommand);
			menuCommandList.Add(statusGenerateModule);

			MenuCommand statusGenerateApplication = new DynamicStatusMenuCommand(new EventHandler(OnStatusGenerateApplication), new EventHandler(OnMenuGenerateApplication), Constants.GenerateApplicationCommand);
			menuCommandList.Add(statusGenerateApplication);

			MenuCommand statusPublishApplication = new DynamicStatusMenuCommand(new EventHandler(OnStatusPublishApplication), new EventHandler(OnMenuPublishApplication), Constants.PublishApplicationCommand);
			menuCommandList.Add(statusPublishApplication);

			return menuCommandList;
		}
		
		internal virtual void OnStatusGenerateModule(object sender, EventArgs e)
		{
			MenuCommand menu = sender as MenuCommand;
			if(menu != null)
			{
				DTE dte = ServiceProvider.GetService(typeof(DTE)) as DTE;
				if(dte == null)
				{
					throw new InvalidOperationException("Failed to retrieve DTE.");
				}
				// Generation reads the .tml file from disk, so the command is hidden while the
				// active document has unsaved changes that would not be included.
				if(dte.ActiveDocument.ProjectItem.IsDirty)
				{
					menu.Enabled = menu.Visible = false;
				}
				else
				{
					menu.Enabled = menu.Visible = true;
				}
			}
		}

		internal virtual void OnMenuGenerateModule(object sender, EventArgs e)
		{
			DTE dte = ServiceProvider.GetService(typeof(DTE)) as DTE;
			if(dte == null)
			{
                throw new InvalidOperationException("Failed to retrieve DTE.");
			}

			// The module name and the language list both come from the active document's file
			// path.
			AppGen appGen = new AppGen(dte.ActiveDocument.ProjectItem.ContainingProject, ServiceProvider);
			ITextTemplating textTemplating = ServiceProvider.GetService(typeof(STextTemplating)) as ITextTemplating;
			if(textTemplating == null)
			{
				throw new System.InvalidOperationException("Failed to retrieve Text Templating service.");
			}

			// Generated files left read-only by an earlier run are overwritten during generation,
			// so they are made writable first. GenPath exists because the AppGen constructor
			// created it.
			ApplyAttributesToDirRecursively(appGen.GenPath, FileAttributes.Normal);

			// Template errors raised during generation are collected in one error session of the
			// templating service.
			textTemplating.BeginErrorSession();
			appGen.GenerateModule(textTemplating, dte.ActiveDocument.FullName);
			textTemplating.EndErrorSession();

			appGen.AddDirectoriesToProject();

			// Everything under GenPath ends read-only, including output from earlier runs.
			ApplyAttributesToDirRecursively(appGen.GenPath, FileAttributes.ReadOnly);
		}

		/// <summary>
		/// Sets the attributes of every file in the tree, replacing the existing flags rather than
		/// adding to them. The folders themselves are left unchanged.
		/// </summary>
		private void ApplyAttributesToDirRecursively(string directory, FileAttributes attributes)
		{
			DirectoryInfo di = new DirectoryInfo(directory);

			foreach(FileInfo fi in di.GetFiles())
			{
				fi.Attributes = attributes;
			}

			foreach(DirectoryInfo subDi in di.GetDirectories())
			{
				ApplyAttributesToDirRecursively(subDi.FullName, attributes);
			}
		}
		
		internal virtual void OnStatusGenerateApplication(object sender, EventArgs e)
		{
			MenuCommand menu = sender as MenuCommand;
			if(menu != null)
			{
				DTE dte = ServiceProvider.GetService(typeof(DTE)) as DTE;
				if(dte == null)
				{
					throw new InvalidOperationException("Failed to retrieve DTE.");
				}
				if(dte.ActiveDocument.ProjectItem.IsDirty)
				{
					menu.Enabled = menu.Visible = false;
				}
				else
				{
					menu.Enabled = menu.Visible = true;
				}
			}
		}

		internal virtual void OnMenuGenerateApplication(object sender, EventArgs e)
		{
			DTE dte = ServiceProvider.GetService(typeof(DTE)) as DTE;
			if(dte == null)
			{
                throw new InvalidOperationException("Failed to retrieve DTE.");
			}

			AppGen appGen = new AppGen(dte.ActiveDocument.ProjectItem.ContainingProject, ServiceProvider);
			ITextTemplating textTemplating = ServiceProvider.GetService(typeof(STextTemplating)) as ITextTemplating;
			if(textTemplating == null)
			{
				throw new System.InvalidOperationException("Failed to retrieve Text Templating service.");
			}

			// Unlike the single-module command, this one deletes the whole output tree first, so
			// models that were removed leave no stale output behind.
			appGen.PurgeGeneratedApplication();

			textTemplating.BeginErrorSession();
			appGen.GenerateApplication(textTemplating);
			textTemplating.EndErrorSession();

			appGen.AddDirectoriesToProject();

			ApplyAttributesToDirRecursively(appGen.GenPath, FileAttributes.ReadOnly);
		}

		internal virtual void OnStatusPublishApplication(object sender, EventArgs e)
		{
			MenuCommand menu = sender as MenuCommand;
			if(menu != null)
			{
				DTE dte = ServiceProvider.GetService(typeof(DTE)) as DTE;
				if(dte == null)
				{
					throw new InvalidOperationException("Failed to retrieve DTE.");
				}
				AppGen appGen = new AppGen(dte.ActiveDocument.ProjectItem.ContainingProject, ServiceProvider);
				// Constructing AppGen creates the output and images folders when they are missing,
				// before this check runs.
				if(Directory.Exists(appGen.GenPath))
				{
					menu.Enabled = menu.Visible = true;
				}
				else
				{
					menu.Enabled = menu.Visible = false;
				}
			}
		}

		internal virtual void OnMenuPublishApplication(object sender, EventArgs e)
		{
			DTE dte = ServiceProvider.GetService(typeof(DTE)) as DTE;
			if(dte == null)
			{
                throw new InvalidOperationException("Failed to retrieve DTE.");
			}

			AppGen appGen = new AppGen(dte.ActiveDocument.ProjectItem.ContainingProject, ServiceProvider);

			PublishApplicationForm paForm = new PublishApplicationForm();

			// Nothing is uploaded unless the dialog is confirmed.
			if(paForm.ShowDialog() == DialogResult.OK)
			{
				// The user name is appended directly to the server setting, so the setting needs a
				// trailing slash for the user name to form its own path segment. The application
				// goes into a VoiceStudio folder below it.
				string dir = (System.Configuration.ConfigurationManager.AppSettings["PublishServer"] ?? "https://publish.voicehost.example/") + paForm.User;
				string d = dir + "/VoiceStudio/";
				WebDav wd = new WebDav(dir, paForm.User, paForm.Password);

				// Any existing remote folder is deleted first, so a publish replaces the earlier
				// contents instead of merging with them.
				if(wd.DirectoryExists(d))
				{
					wd.Delete(d);
				}

				CopyDirectoryToDav(wd, appGen.GenPath, d);

				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Application successfully published to:\r\n{0}\r\n", d);
				sb.Append("Studio TFN 555-010-0100\r\n");
				MessageBox.Show(sb.ToString(), "Publish", MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Mirrors a local tree into WebDAV depth-first: each remote folder is created before its
		/// files, and subfolders follow. For example, GenPath\en-US\vxml\Billing.vxml becomes
		/// .../VoiceStudio/en-US/vxml/Billing.vxml.
		/// </summary>
		private void CopyDirectoryToDav(WebDav wd, string from, string to)
		{
			// A trailing slash is ensured so file and folder names can be appended by
			// concatenation.
			if(to[to.Length - 1] != '/')
			{
				to += '/';
			}
			wd.CreateDirectory(to);

			DirectoryInfo di = new DirectoryInfo(from);

			foreach(FileInfo fi in di.GetFiles())
			{
				string tp = to + fi.Name;
				wd.CreateFile(tp, fi.FullName);
			}

			foreach(DirectoryInfo subDi in di.GetDirectories())
			{
				CopyDirectoryToDav(wd, subDi.FullName, to + subDi.Name);
			}
		}

		/// <summary>
		/// Local counterpart of CopyDirectoryToDav, which overwrites existing target files.
		/// </summary>
		private void CopyDirectory(string from, string to)
		{
			if(to[to.Length - 1] != Path.DirectorySeparatorChar)
			{
				to += Path.DirectorySeparatorChar;
			}
			AppGen.CreateDirectory(to);

			DirectoryInfo di = new DirectoryInfo(from);

			foreach(FileInfo fi in di.GetFiles())
			{
				string tp = to + fi.Name;
				File.Copy(fi.FullName, tp, true);
				FileInfo fi2 = new FileInfo(tp);
				// The copy is reset to Normal so read-only flags on the generated source do not
				// carry over.
				fi2.Attributes = FileAttributes.Normal;
			}

			foreach(DirectoryInfo subDi in di.GetDirectories())
			{
				CopyDirectory(subDi.FullName, to + subDi.Name);
			}
		}

		public TmlCommandSet(IServiceProvider serviceProvider)
			: base(serviceProvider)
        {
            
        }
	}
}
