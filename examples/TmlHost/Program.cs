// The example host of the TML designer: it does Visual Studio's part. It makes the Visual Studio shell stand-in,
// loads TmlPackage by its type (as Visual Studio does from the package's registration), opens the .tml files named on
// the command line through the package's editor factory, runs each "/command <name>" given after them (as
// devenv /command does; names: the CommandID fields of the package's Constants and of CommonModelingCommands, and
// File.Save), prints the error list, and shows the main window unless it was given commands.
//
//   mono TmlHost.exe <file.tml>... [/command <name>]...
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudio.StandIn;

namespace TmlHost
{
	internal static class Program
	{
		private const string PackageAssembly = "TmlPackage";
		private const string PackageType = "Caldetix.Studio.Tml.TmlPackage";

		[STAThread]
		private static int Main(string[] args)
		{
			List<string> files = new List<string>();
			List<string> commands = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (string.Equals(args[i], "/command", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
				{
					commands.Add(args[++i]);
				}
				else if (commands.Count == 0)
				{
					files.Add(args[i]);
				}
				else
				{
					Console.Error.WriteLine("Files come before the commands: " + args[i]);
					return 2;
				}
			}
			if (files.Count == 0)
			{
				Console.Error.WriteLine("Usage: TmlHost.exe <file.tml>... [/command <name>]...");
				return 2;
			}

			int exitCode = 0;
			using (VisualStudioShell shell = new VisualStudioShell())
			{
				if (commands.Count > 0)
				{
					// Nobody is there to answer: a message box is printed and answered with its default button.
					shell.MessageBoxHandler = AnswerWithDefault;
				}
				shell.LoadPackage(Assembly.Load(PackageAssembly).GetType(PackageType, true));

				foreach (string file in files)
				{
					try
					{
						shell.OpenDocument(file);
						Console.WriteLine("Opened " + file);
					}
					catch (Exception x)
					{
						Console.WriteLine("Cannot open " + file + ": " + x.Message);
						exitCode = 1;
					}
				}

				foreach (string command in commands)
				{
					try
					{
						if (!shell.QueryStatus(command))
						{
							Console.WriteLine(command + ": not available");
						}
						else
						{
							Console.WriteLine(shell.ExecuteCommand(command) ? command + ": done" : command + ": cancelled");
						}
					}
					catch (Exception x)
					{
						Console.WriteLine(command + ": failed: " + x.Message);
						exitCode = 1;
					}
				}

				Console.WriteLine("Error list: " + shell.ErrorList.Entries.Count + " item(s)");
				foreach (ErrorListEntry entry in shell.ErrorList.Entries)
				{
					Console.WriteLine("  " + entry);
				}

				if (commands.Count == 0)
				{
					Application.Run(shell.MainWindow);
				}
			}
			return exitCode;
		}

		private static int AnswerWithDefault(string title, string text, OLEMSGBUTTON buttons, OLEMSGDEFBUTTON defaultButton, OLEMSGICON icon)
		{
			int[] results;
			switch (buttons)
			{
				case OLEMSGBUTTON.OLEMSGBUTTON_OKCANCEL: results = new[] { (int)DialogResult.OK, (int)DialogResult.Cancel }; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_ABORTRETRYIGNORE: results = new[] { (int)DialogResult.Abort, (int)DialogResult.Retry, (int)DialogResult.Ignore }; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_YESNOCANCEL: results = new[] { (int)DialogResult.Yes, (int)DialogResult.No, (int)DialogResult.Cancel }; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_YESNO: results = new[] { (int)DialogResult.Yes, (int)DialogResult.No }; break;
				case OLEMSGBUTTON.OLEMSGBUTTON_RETRYCANCEL: results = new[] { (int)DialogResult.Retry, (int)DialogResult.Cancel }; break;
				default: results = new[] { (int)DialogResult.OK }; break;
			}
			int index = defaultButton == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND ? 1 : defaultButton == OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_THIRD ? 2 : 0;
			int answer = results[Math.Min(index, results.Length - 1)];
			Console.WriteLine(title + ": " + text + " -> " + (DialogResult)answer);
			return answer;
		}
	}
}
