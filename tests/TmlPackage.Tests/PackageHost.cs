using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Shell;
using VisualStudio.StandIn;
using Xunit;

// The package runs on the shell's one thread, as in Visual Studio (the generated TmlDomainModel.CreateElement fills a
// static map on first use): the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TmlPackage.Tests
{
	/// <summary>
	/// The package loaded in the shell stand-in as the TmlHost example loads it, over a fresh copy of the test project
	/// (Data/Project); message boxes are recorded and answered with Answer.
	/// </summary>
	internal sealed class PackageHost : IDisposable
	{
		public readonly VisualStudioShell Shell = new VisualStudioShell();
		/// <summary>
		/// Every host gets its own project folder, and Dispose removes it.
		/// </summary>
		public readonly string ProjectFolder = Path.Combine(Path.GetTempPath(), "tmlpackagetests-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Prompts = new List<string>();
		public DialogResult Answer = DialogResult.No;

		public PackageHost()
		{
			string data = Path.Combine(Path.GetDirectoryName(new Uri(typeof(PackageHost).Assembly.CodeBase).LocalPath), "Data", "Project");
			foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(ProjectFolder, file.Substring(data.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			// Message boxes never block. Each text is recorded and answered with Answer, which is
			// No unless a test changes it.
			Shell.MessageBoxHandler = (title, text, buttons, defaultButton, icon) =>
			{
				Prompts.Add(text);
				return (int)Answer;
			};
			// throwOnError is true, so a missing package type fails the constructor instead of
			// giving null.
			Shell.LoadPackage(Type.GetType("Caldetix.Studio.Tml.TmlPackage, TmlPackage", true));
		}

		public string Module(string name)
		{
			return Path.Combine(ProjectFolder, "Modules", name);
		}

		/// <summary>Opens a module through the package's editor factory; returns its doc data.</summary>
		public ModelingDocData Open(string name)
		{
			return (ModelingDocData)Shell.OpenDocument(Module(name)).DocData;
		}

		public void Dispose()
		{
			// The shell goes first because the documents it opened live in the project folder
			// removed next.
			Shell.Dispose();
			Directory.Delete(ProjectFolder, true);
		}
	}
}
