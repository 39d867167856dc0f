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
		string DTE.Name { get { throw new NotSupportedException(); } }
		string DTE.FileName { get { throw new NotSupportedException(); } }
		string DTE.Version { get { throw new NotSupportedException(); } }
		object DTE.CommandBars { get { throw new NotSupportedException(); } }
		Windows DTE.Windows { get { throw new NotSupportedException(); } }
		Events DTE.Events { get { throw new NotSupportedException(); } }
		AddIns DTE.AddIns { get { throw new NotSupportedException(); } }
		Window DTE.MainWindow { get { throw new NotSupportedException(); } }
		Window DTE.ActiveWindow { get { throw new NotSupportedException(); } }
		vsDisplay DTE.DisplayMode { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		Solution DTE.Solution { get { throw new NotSupportedException(); } }
		Commands DTE.Commands { get { throw new NotSupportedException(); } }
		Properties DTE.this[string Category, string Page] { get { throw new NotSupportedException(); } }
		SelectedItems DTE.SelectedItems { get { throw new NotSupportedException(); } }
		string DTE.CommandLineArguments { get { throw new NotSupportedException(); } }
		bool DTE.this[string ViewKind, string FileName] { get { throw new NotSupportedException(); } }
		DTE DTE.DTE { get { throw new NotSupportedException(); } }
		int DTE.LocaleID { get { throw new NotSupportedException(); } }
		WindowConfigurations DTE.WindowConfigurations { get { throw new NotSupportedException(); } }
		Documents DTE.Documents { get { throw new NotSupportedException(); } }
		Globals DTE.Globals { get { throw new NotSupportedException(); } }
		StatusBar DTE.StatusBar { get { throw new NotSupportedException(); } }
		string DTE.FullName { get { throw new NotSupportedException(); } }
		bool DTE.UserControl { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		ObjectExtenders DTE.ObjectExtenders { get { throw new NotSupportedException(); } }
		Find DTE.Find { get { throw new NotSupportedException(); } }
		vsIDEMode DTE.Mode { get { throw new NotSupportedException(); } }
		ItemOperations DTE.ItemOperations { get { throw new NotSupportedException(); } }
		UndoContext DTE.UndoContext { get { throw new NotSupportedException(); } }
		Macros DTE.Macros { get { throw new NotSupportedException(); } }
		object DTE.ActiveSolutionProjects { get { throw new NotSupportedException(); } }
		DTE DTE.MacrosIDE { get { throw new NotSupportedException(); } }
		string DTE.RegistryRoot { get { throw new NotSupportedException(); } }
		DTE DTE.Application { get { throw new NotSupportedException(); } }
		ContextAttributes DTE.ContextAttributes { get { throw new NotSupportedException(); } }
		SourceControl DTE.SourceControl { get { throw new NotSupportedException(); } }
		bool DTE.SuppressUI { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		Debugger DTE.Debugger { get { throw new NotSupportedException(); } }
		string DTE.Edition { get { throw new NotSupportedException(); } }
		void DTE.Quit() { throw new NotSupportedException(); }
		object DTE.GetObject(string Name) { throw new NotSupportedException(); }
		Window DTE.OpenFile(string ViewKind, string FileName) { throw new NotSupportedException(); }
		void DTE.ExecuteCommand(string CommandName, string CommandArgs) { throw new NotSupportedException(); }
		wizardResult DTE.LaunchWizard(string VSZFile, ref object[] ContextParams) { throw new NotSupportedException(); }
		string DTE.SatelliteDllPath(string Path, string Name) { throw new NotSupportedException(); }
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
				DiskProject project = DiskProject.Find(shell, Path.GetDirectoryName(fullName));
				return project != null ? new DiskProjectItem(shell, project, fullName) : null;
			}
		}

		#region Document (members nothing calls)
		DTE Document.DTE { get { throw new NotSupportedException(); } }
		string Document.Kind { get { throw new NotSupportedException(); } }
		Documents Document.Collection { get { throw new NotSupportedException(); } }
		Window Document.ActiveWindow { get { throw new NotSupportedException(); } }
		string Document.Name { get { throw new NotSupportedException(); } }
		string Document.Path { get { throw new NotSupportedException(); } }
		bool Document.ReadOnly { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		bool Document.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		Windows Document.Windows { get { throw new NotSupportedException(); } }
		object Document.Selection { get { throw new NotSupportedException(); } }
		object Document.this[string ExtenderName] { get { throw new NotSupportedException(); } }
		object Document.ExtenderNames { get { throw new NotSupportedException(); } }
		string Document.ExtenderCATID { get { throw new NotSupportedException(); } }
		int Document.IndentSize { get { throw new NotSupportedException(); } }
		string Document.Language { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		int Document.TabSize { get { throw new NotSupportedException(); } }
		string Document.Type { get { throw new NotSupportedException(); } }
		void Document.Activate() { throw new NotSupportedException(); }
		void Document.Close(vsSaveChanges Save) { throw new NotSupportedException(); }
		Window Document.NewWindow() { throw new NotSupportedException(); }
		bool Document.Redo() { throw new NotSupportedException(); }
		bool Document.Undo() { throw new NotSupportedException(); }
		vsSaveStatus Document.Save(string FileName) { throw new NotSupportedException(); }
		object Document.Object(string ModelKind) { throw new NotSupportedException(); }
		void Document.PrintOut() { throw new NotSupportedException(); }
		void Document.ClearBookmarks() { throw new NotSupportedException(); }
		bool Document.MarkText(string Pattern, int Flags) { throw new NotSupportedException(); }
		bool Document.ReplaceText(string FindText, string ReplaceText, int Flags) { throw new NotSupportedException(); }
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

		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(fullName); }
		}

		public ProjectItems ProjectItems
		{
			get { return new DiskProjectItems(shell, this, Path.GetDirectoryName(fullName)); }
		}

		#region Project (members nothing calls)
		string Project.FileName { get { throw new NotSupportedException(); } }
		bool Project.IsDirty { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		Projects Project.Collection { get { throw new NotSupportedException(); } }
		DTE Project.DTE { get { throw new NotSupportedException(); } }
		string Project.Kind { get { throw new NotSupportedException(); } }
		Properties Project.Properties { get { throw new NotSupportedException(); } }
		string Project.UniqueName { get { throw new NotSupportedException(); } }
		object Project.Object { get { throw new NotSupportedException(); } }
		object Project.this[string ExtenderName] { get { throw new NotSupportedException(); } }
		object Project.ExtenderNames { get { throw new NotSupportedException(); } }
		string Project.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool Project.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		ConfigurationManager Project.ConfigurationManager { get { throw new NotSupportedException(); } }
		Globals Project.Globals { get { throw new NotSupportedException(); } }
		ProjectItem Project.ParentProjectItem { get { throw new NotSupportedException(); } }
		CodeModel Project.CodeModel { get { throw new NotSupportedException(); } }
		void Project.SaveAs(string NewFileName) { throw new NotSupportedException(); }
		void Project.Save(string FileName) { throw new NotSupportedException(); }
		void Project.Delete() { throw new NotSupportedException(); }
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

		public int Count
		{
			get { return Items.Count(); }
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
		object ProjectItems.Parent { get { throw new NotSupportedException(); } }
		DTE ProjectItems.DTE { get { throw new NotSupportedException(); } }
		string ProjectItems.Kind { get { throw new NotSupportedException(); } }
		Project ProjectItems.ContainingProject { get { throw new NotSupportedException(); } }
		ProjectItem ProjectItems.Item(object index) { throw new NotSupportedException(); }
		ProjectItem ProjectItems.AddFromTemplate(string FileName, string Name) { throw new NotSupportedException(); }
		ProjectItem ProjectItems.AddFolder(string Name, string Kind) { throw new NotSupportedException(); }
		ProjectItem ProjectItems.AddFromFileCopy(string FilePath) { throw new NotSupportedException(); }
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

		/// <summary>The items of a folder.</summary>
		public ProjectItems ProjectItems
		{
			get { return new DiskProjectItems(shell, project, path); }
		}

		/// <summary>Removes the item from the project and deletes it from disk.</summary>
		public void Delete()
		{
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
		string ProjectItem.this[short index] { get { throw new NotSupportedException(); } }
		short ProjectItem.FileCount { get { throw new NotSupportedException(); } }
		ProjectItems ProjectItem.Collection { get { throw new NotSupportedException(); } }
		Properties ProjectItem.Properties { get { throw new NotSupportedException(); } }
		DTE ProjectItem.DTE { get { throw new NotSupportedException(); } }
		string ProjectItem.Kind { get { throw new NotSupportedException(); } }
		bool ProjectItem.this[string ViewKind] { get { throw new NotSupportedException(); } }
		object ProjectItem.Object { get { throw new NotSupportedException(); } }
		object ProjectItem.this[string ExtenderName] { get { throw new NotSupportedException(); } }
		object ProjectItem.ExtenderNames { get { throw new NotSupportedException(); } }
		string ProjectItem.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool ProjectItem.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		ConfigurationManager ProjectItem.ConfigurationManager { get { throw new NotSupportedException(); } }
		FileCodeModel ProjectItem.FileCodeModel { get { throw new NotSupportedException(); } }
		Document ProjectItem.Document { get { throw new NotSupportedException(); } }
		Project ProjectItem.SubProject { get { throw new NotSupportedException(); } }
		bool ProjectItem.SaveAs(string NewFileName) { throw new NotSupportedException(); }
		Window ProjectItem.Open(string ViewKind) { throw new NotSupportedException(); }
		void ProjectItem.Remove() { throw new NotSupportedException(); }
		void ProjectItem.ExpandView() { throw new NotSupportedException(); }
		void ProjectItem.Save(string FileName) { throw new NotSupportedException(); }
		#endregion
	}
}
