// Stand-in for the Visual Studio shell: the automation model (EnvDTE's DTE, Project, ProjectItems, ProjectItem,
// Document) over a project folder on disk. The project is the project file found in the folder of the active
// document or the nearest folder above it; its items are the files and folders on disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnvDTE;

namespace VisualStudio.StandIn
{
	/// <summary>The automation root: the active document of the shell.</summary>
	public sealed class Dte : DTE
	{
		private readonly VisualStudioShell shell;

		internal Dte(VisualStudioShell shell)
		{
			this.shell = shell;
		}

		/// <summary>The document of the active document window (null when none).</summary>
		public Document ActiveDocument
		{
			get
			{
				string fileName = shell.ActiveDocumentFileName;
				return fileName != null ? new DiskDocument(shell, fileName) : null;
			}
		}

		#region DTE (members nothing calls)
		string EnvDTE.DTE.Name { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.FileName { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.Version { get { throw new NotSupportedException(); } }
		object EnvDTE.DTE.CommandBars { get { throw new NotSupportedException(); } }
		EnvDTE.Windows EnvDTE.DTE.Windows { get { throw new NotSupportedException(); } }
		EnvDTE.Events EnvDTE.DTE.Events { get { throw new NotSupportedException(); } }
		EnvDTE.AddIns EnvDTE.DTE.AddIns { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE.DTE.MainWindow { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE.DTE.ActiveWindow { get { throw new NotSupportedException(); } }
		EnvDTE.vsDisplay EnvDTE.DTE.DisplayMode { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Solution EnvDTE.DTE.Solution { get { throw new NotSupportedException(); } }
		EnvDTE.Commands EnvDTE.DTE.Commands { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE.DTE.get_Properties(string Category, string Page) { throw new NotSupportedException(); }
		EnvDTE.SelectedItems EnvDTE.DTE.SelectedItems { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.CommandLineArguments { get { throw new NotSupportedException(); } }
		bool EnvDTE.DTE.get_IsOpenFile(string ViewKind, string FileName) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.DTE.DTE { get { throw new NotSupportedException(); } }
		int EnvDTE.DTE.LocaleID { get { throw new NotSupportedException(); } }
		EnvDTE.WindowConfigurations EnvDTE.DTE.WindowConfigurations { get { throw new NotSupportedException(); } }
		EnvDTE.Documents EnvDTE.DTE.Documents { get { throw new NotSupportedException(); } }
		EnvDTE.Globals EnvDTE.DTE.Globals { get { throw new NotSupportedException(); } }
		EnvDTE.StatusBar EnvDTE.DTE.StatusBar { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.FullName { get { throw new NotSupportedException(); } }
		bool EnvDTE.DTE.UserControl { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ObjectExtenders EnvDTE.DTE.ObjectExtenders { get { throw new NotSupportedException(); } }
		EnvDTE.Find EnvDTE.DTE.Find { get { throw new NotSupportedException(); } }
		EnvDTE.vsIDEMode EnvDTE.DTE.Mode { get { throw new NotSupportedException(); } }
		EnvDTE.ItemOperations EnvDTE.DTE.ItemOperations { get { throw new NotSupportedException(); } }
		EnvDTE.UndoContext EnvDTE.DTE.UndoContext { get { throw new NotSupportedException(); } }
		EnvDTE.Macros EnvDTE.DTE.Macros { get { throw new NotSupportedException(); } }
		object EnvDTE.DTE.ActiveSolutionProjects { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.DTE.MacrosIDE { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.RegistryRoot { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.DTE.Application { get { throw new NotSupportedException(); } }
		EnvDTE.ContextAttributes EnvDTE.DTE.ContextAttributes { get { throw new NotSupportedException(); } }
		EnvDTE.SourceControl EnvDTE.DTE.SourceControl { get { throw new NotSupportedException(); } }
		bool EnvDTE.DTE.SuppressUI { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Debugger EnvDTE.DTE.Debugger { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.Edition { get { throw new NotSupportedException(); } }
		void EnvDTE.DTE.Quit() { throw new NotSupportedException(); }
		object EnvDTE.DTE.GetObject(string Name) { throw new NotSupportedException(); }
		EnvDTE.Window EnvDTE.DTE.OpenFile(string ViewKind, string FileName) { throw new NotSupportedException(); }
		void EnvDTE.DTE.ExecuteCommand(string CommandName, string CommandArgs) { throw new NotSupportedException(); }
		EnvDTE.wizardResult EnvDTE.DTE.LaunchWizard(string VSZFile, ref object[] ContextParams) { throw new NotSupportedException(); }
		string EnvDTE.DTE.SatelliteDllPath(string Path, string Name) { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>A document open in the shell.</summary>
	internal sealed class DiskDocument : Document
	{
		private readonly VisualStudioShell shell;
		private readonly string fullName;

		public DiskDocument(VisualStudioShell shell, string fullName)
		{
			this.shell = shell;
			this.fullName = fullName;
		}

		public string FullName
		{
			get { return fullName; }
		}

		/// <summary>The document's item in the project holding it (null when no project file is found above it).</summary>
		public ProjectItem ProjectItem
		{
			get
			{
				// The project is taken from the first project file, by ordinal name, in the
				// document's folder or the nearest folder above it. An item is made for the
				// document even when that project does not list it. In Visual Studio, ProjectItem
				// comes from the project the document was opened in.
				DiskProject project = DiskProject.Find(shell, Path.GetDirectoryName(fullName));
				return project != null ? new DiskProjectItem(shell, project, fullName) : null;
			}
		}

		#region Document (members nothing calls)
		EnvDTE.DTE EnvDTE.Document.DTE { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Kind { get { throw new NotSupportedException(); } }
		EnvDTE.Documents EnvDTE.Document.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE.Document.ActiveWindow { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Name { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Path { get { throw new NotSupportedException(); } }
		bool EnvDTE.Document.ReadOnly { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		bool EnvDTE.Document.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Windows EnvDTE.Document.Windows { get { throw new NotSupportedException(); } }
		object EnvDTE.Document.Selection { get { throw new NotSupportedException(); } }
		object EnvDTE.Document.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		object EnvDTE.Document.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.ExtenderCATID { get { throw new NotSupportedException(); } }
		int EnvDTE.Document.IndentSize { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Language { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		int EnvDTE.Document.TabSize { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Type { get { throw new NotSupportedException(); } }
		void EnvDTE.Document.Activate() { throw new NotSupportedException(); }
		void EnvDTE.Document.Close(EnvDTE.vsSaveChanges Save) { throw new NotSupportedException(); }
		EnvDTE.Window EnvDTE.Document.NewWindow() { throw new NotSupportedException(); }
		bool EnvDTE.Document.Redo() { throw new NotSupportedException(); }
		bool EnvDTE.Document.Undo() { throw new NotSupportedException(); }
		EnvDTE.vsSaveStatus EnvDTE.Document.Save(string FileName) { throw new NotSupportedException(); }
		object EnvDTE.Document.Object(string ModelKind) { throw new NotSupportedException(); }
		void EnvDTE.Document.PrintOut() { throw new NotSupportedException(); }
		void EnvDTE.Document.ClearBookmarks() { throw new NotSupportedException(); }
		bool EnvDTE.Document.MarkText(string Pattern, int Flags) { throw new NotSupportedException(); }
		bool EnvDTE.Document.ReplaceText(string FindText, string ReplaceText, int Flags) { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>A project: its project file and the folder holding it.</summary>
	internal sealed class DiskProject : Project
	{
		private readonly VisualStudioShell shell;
		private readonly string fullName;

		public DiskProject(VisualStudioShell shell, string fullName)
		{
			this.shell = shell;
			this.fullName = fullName;
		}

		/// <summary>The project of the project file in folder or in the nearest folder above it, or null.</summary>
		public static DiskProject Find(VisualStudioShell shell, string folder)
		{
			for (DirectoryInfo directory = new DirectoryInfo(folder); directory != null; directory = directory.Parent)
			{
				FileInfo projectFile = directory.GetFiles("*.*proj").OrderBy(f => f.Name, StringComparer.Ordinal).FirstOrDefault();
				if (projectFile != null)
				{
					return new DiskProject(shell, projectFile.FullName);
				}
			}
			return null;
		}

		/// <summary>The path of the project file.</summary>
		public string FullName
		{
			get { return fullName; }
		}

		public ProjectItems ProjectItems
		{
			// The items are whatever is on disk in the project folder, not what the project file
			// includes, so files the project leaves out still show up here, unlike in Visual
			// Studio.
			get { return new DiskProjectItems(shell, this, Path.GetDirectoryName(fullName)); }
		}

		#region Project (members nothing calls)
		string EnvDTE.Project.Name { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE.Project.FileName { get { throw new NotSupportedException(); } }
		bool EnvDTE.Project.IsDirty { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Projects EnvDTE.Project.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.Project.DTE { get { throw new NotSupportedException(); } }
		string EnvDTE.Project.Kind { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE.Project.Properties { get { throw new NotSupportedException(); } }
		string EnvDTE.Project.UniqueName { get { throw new NotSupportedException(); } }
		object EnvDTE.Project.Object { get { throw new NotSupportedException(); } }
		object EnvDTE.Project.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		object EnvDTE.Project.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.Project.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool EnvDTE.Project.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ConfigurationManager EnvDTE.Project.ConfigurationManager { get { throw new NotSupportedException(); } }
		EnvDTE.Globals EnvDTE.Project.Globals { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.Project.ParentProjectItem { get { throw new NotSupportedException(); } }
		EnvDTE.CodeModel EnvDTE.Project.CodeModel { get { throw new NotSupportedException(); } }
		void EnvDTE.Project.SaveAs(string NewFileName) { throw new NotSupportedException(); }
		void EnvDTE.Project.Save(string FileName) { throw new NotSupportedException(); }
		void EnvDTE.Project.Delete() { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>The items of a project folder: its files and folders (the project file aside).</summary>
	internal sealed class DiskProjectItems : ProjectItems
	{
		private readonly VisualStudioShell shell;
		private readonly DiskProject project;
		private readonly string folder;

		public DiskProjectItems(VisualStudioShell shell, DiskProject project, string folder)
		{
			this.shell = shell;
			this.project = project;
			this.folder = folder;
		}

		private IEnumerable<ProjectItem> Items
		{
			get
			{
				if (!Directory.Exists(folder))
				{
					yield break;
				}
				foreach (string path in Directory.GetFileSystemEntries(folder).OrderBy(p => p, StringComparer.Ordinal))
				{
					if (!string.Equals(path, project.FullName, StringComparison.Ordinal))
					{
						yield return new DiskProjectItem(shell, project, path);
					}
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		/// <summary>The item of a file on disk (it must be inside the project folder).</summary>
		public ProjectItem AddFromFile(string FileName)
		{
			string fullPath = Path.GetFullPath(FileName);
			if (!File.Exists(fullPath))
			{
				throw new FileNotFoundException("No such file.", fullPath);
			}
			// Only an item for a file already on disk under the project folder is returned, and
			// nothing is written to the project file. A file outside the folder throws
			// ArgumentException, whereas Visual Studio's AddFromFile adds the file to the project,
			// as a link when it lies outside the project folder.
			return ItemInProject(fullPath);
		}

		/// <summary>The item of a folder on disk (it must be inside the project folder).</summary>
		public ProjectItem AddFromDirectory(string Directory)
		{
			string fullPath = Path.GetFullPath(Directory);
			if (!System.IO.Directory.Exists(fullPath))
			{
				throw new DirectoryNotFoundException(fullPath);
			}
			// As with AddFromFile, the project is left unchanged, while Visual Studio's
			// AddFromDirectory adds the folder and its contents to the project.
			return ItemInProject(fullPath);
		}

		private ProjectItem ItemInProject(string fullPath)
		{
			string projectFolder = Path.GetDirectoryName(project.FullName) + Path.DirectorySeparatorChar;
			if (!fullPath.StartsWith(projectFolder, StringComparison.Ordinal))
			{
				throw new ArgumentException("The path is outside the project folder " + projectFolder + ".");
			}
			return new DiskProjectItem(shell, project, fullPath);
		}

		#region ProjectItems (members nothing calls)
		/// <summary>
		/// Count, Item and the other members below throw NotSupportedException, unlike in Visual
		/// Studio, so the items can only be walked with foreach.
		/// </summary>
		int EnvDTE.ProjectItems.Count { get { throw new NotSupportedException(); } }
		object EnvDTE.ProjectItems.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.ProjectItems.DTE { get { throw new NotSupportedException(); } }
		string EnvDTE.ProjectItems.Kind { get { throw new NotSupportedException(); } }
		EnvDTE.Project EnvDTE.ProjectItems.ContainingProject { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.ProjectItems.Item(object index) { throw new NotSupportedException(); }
		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromTemplate(string FileName, string Name) { throw new NotSupportedException(); }
		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFolder(string Name, string Kind) { throw new NotSupportedException(); }
		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromFileCopy(string FilePath) { throw new NotSupportedException(); }
		#endregion
	}

	/// <summary>A file or folder of a project.</summary>
	internal sealed class DiskProjectItem : ProjectItem
	{
		private readonly VisualStudioShell shell;
		private readonly DiskProject project;
		private readonly string path;

		public DiskProjectItem(VisualStudioShell shell, DiskProject project, string path)
		{
			this.shell = shell;
			this.project = project;
			this.path = path;
		}

		public string Name
		{
			get { return Path.GetFileName(path); }
			// Renaming throws here, while Visual Studio's ProjectItem.Name setter renames the
			// item.
			set { throw new NotSupportedException(); }
		}

		public Project ContainingProject
		{
			get { return project; }
		}

		/// <summary>True when the item's document is open with unsaved changes.</summary>
		public bool IsDirty
		{
			get { return shell.IsDocumentDirty(path); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>Removes the item from the project and deletes it from disk.</summary>
		public void Delete()
		{
			// Only the file or folder on disk is removed; the project file is not edited, so any
			// entry it holds for the item stays. Visual Studio's Delete also removes the item from
			// the project.
			if (Directory.Exists(path))
			{
				Directory.Delete(path, true);
			}
			else if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		#region ProjectItem (members nothing calls)
		EnvDTE.ProjectItems EnvDTE.ProjectItem.ProjectItems { get { throw new NotSupportedException(); } }
		string EnvDTE.ProjectItem.get_FileNames(short index) { throw new NotSupportedException(); }
		short EnvDTE.ProjectItem.FileCount { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItems EnvDTE.ProjectItem.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE.ProjectItem.Properties { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.ProjectItem.DTE { get { throw new NotSupportedException(); } }
		string EnvDTE.ProjectItem.Kind { get { throw new NotSupportedException(); } }
		bool EnvDTE.ProjectItem.get_IsOpen(string ViewKind) { throw new NotSupportedException(); }
		object EnvDTE.ProjectItem.Object { get { throw new NotSupportedException(); } }
		object EnvDTE.ProjectItem.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		object EnvDTE.ProjectItem.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.ProjectItem.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool EnvDTE.ProjectItem.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ConfigurationManager EnvDTE.ProjectItem.ConfigurationManager { get { throw new NotSupportedException(); } }
		EnvDTE.FileCodeModel EnvDTE.ProjectItem.FileCodeModel { get { throw new NotSupportedException(); } }
		EnvDTE.Document EnvDTE.ProjectItem.Document { get { throw new NotSupportedException(); } }
		EnvDTE.Project EnvDTE.ProjectItem.SubProject { get { throw new NotSupportedException(); } }
		bool EnvDTE.ProjectItem.SaveAs(string NewFileName) { throw new NotSupportedException(); }
		EnvDTE.Window EnvDTE.ProjectItem.Open(string ViewKind) { throw new NotSupportedException(); }
		void EnvDTE.ProjectItem.Remove() { throw new NotSupportedException(); }
		void EnvDTE.ProjectItem.ExpandView() { throw new NotSupportedException(); }
		void EnvDTE.ProjectItem.Save(string FileName) { throw new NotSupportedException(); }
		#endregion
	}
}
