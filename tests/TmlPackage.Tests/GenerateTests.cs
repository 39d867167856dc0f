/*
 * Runs the package's Generate Application and Generate Module commands on a copy of the sample
 * project and checks the files written under GeneratedApplication. SampleHost creates a
 * PackageHost, walks up from the test assembly's folder to the one holding
 * examples/TmlHost/SampleProject, and replaces the host's Modules folder with the sample's files.
 * Each test opens a .tml file first, then runs a command through the host shell and inspects the
 * output tree and the shell's error list.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudio.StandIn;
using Xunit;

namespace TmlPackage.Tests
{
	/// <summary>
	/// Generate Application and Generate Module (TmlCommandSet through AppGen and the shell's text templating) on the
	/// sample project of examples/TmlHost: modules Main and Goodbye (languages en-US and es-ES), the template
	/// VoiceXml (per language: each state's name and kind) and Script (once per module), and app-root.vxml.en-US.
	/// </summary>
	public class GenerateTests
	{
		/// <summary>The package host over the sample project (in place of the test project's modules).</summary>
		internal static PackageHost SampleHost()
		{
			PackageHost host = new PackageHost();
			string sample = Path.GetDirectoryName(new Uri(typeof(GenerateTests).Assembly.CodeBase).LocalPath);
			// Climbs one folder at a time; if no ancestor holds the sample, GetDirectoryName
			// finally yields null and Path.Combine throws.
			while (!Directory.Exists(Path.Combine(sample, "examples", "TmlHost", "SampleProject")))
			{
				sample = Path.GetDirectoryName(sample);
			}
			sample = Path.Combine(sample, "examples", "TmlHost", "SampleProject");
			// The host's own Modules folder is removed first, so only the sample's modules get
			// generated.
			Directory.Delete(Path.Combine(host.ProjectFolder, "Modules"), true);
			foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
			{
				// Each path is made relative to the sample root by cutting its length plus one
				// separator, then rebuilt under the project folder.
				string copy = Path.Combine(host.ProjectFolder, file.Substring(sample.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			return host;
		}

		/// <summary>The files under a folder, relative, with '/', in order.</summary>
		internal static string[] Files(string folder)
		{
			// Ordinal order puts upper-case names first, so Script sorts before en-US and images.
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.Select(f => f.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/'))
				.OrderBy(f => f, StringComparer.Ordinal).ToArray();
		}

		private static string Generated(PackageHost host, params string[] path)
		{
			return Path.Combine(host.ProjectFolder, "GeneratedApplication", Path.Combine(path));
		}

		[Fact]
		public void GenerateApplicationWritesEachModulePerLanguageItsPictureAndClearsTheAppRoot()
		{
			using (PackageHost host = SampleHost())
			{
				host.Open("Main.tml");
				Assert.True(host.Shell.ExecuteCommand("GenerateApplicationCommand"));

				Assert.Empty(host.Shell.ErrorList.Entries);
				Assert.Equal(new[]
				{
					"Script/Goodbye.js", "Script/Main.js",
					"en-US/VoiceXml/Goodbye.vxml", "en-US/VoiceXml/Main.vxml",
					"es-ES/VoiceXml/Goodbye.vxml", "es-ES/VoiceXml/Main.vxml",
					"images/Goodbye.jpg", "images/Main.jpg",
				}, Files(Generated(host)));
				string vxml = File.ReadAllText(Generated(host, "es-ES", "VoiceXml", "Goodbye.vxml"));
				Assert.Contains("xml:lang=\"es-ES\"", vxml);
				Assert.Contains("<!-- module Goodbye -->", vxml);
				// Line endings are normalised to \n so the form sequence matches whether CRLF or
				// LF was written.
				Assert.Contains("<form id=\"Start\"><!-- Start --></form>\n  <form id=\"Farewell\"><!-- Presentation --></form>\n  <form id=\"Hang Up\"><!-- Exit --></form>", vxml.Replace("\r\n", "\n"));
				Assert.Contains("{ name: \"Welcome\", kind: \"Presentation\" },", File.ReadAllText(Generated(host, "Script", "Main.js")));
				byte[] picture = File.ReadAllBytes(Generated(host, "images", "Main.jpg"));
				// 0xFF 0xD8 is the JPEG start-of-image marker.
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, picture.Take(2).ToArray());
				string appRoot = File.ReadAllText(Path.Combine(host.ProjectFolder, "app-root.vxml.en-US"));
				// The generated section of the app root is emptied, leaving its two markers back
				// to back.
				Assert.Contains("<!-- begin generated -->\r\n<!-- end generated -->", appRoot);
				Assert.DoesNotContain("stale", appRoot);

				// A second run replaces the (read-only) output of the first: what the first left is purged.
				File.WriteAllText(Generated(host, "Script", "Old.js"), "");
				Assert.True(host.Shell.ExecuteCommand("GenerateApplicationCommand"));
				Assert.Equal(8, Files(Generated(host)).Length);
				Assert.False(File.Exists(Generated(host, "Script", "Old.js")));
			}
		}

		[Fact]
		public void GenerateModuleWritesTheActiveModuleReadOnly()
		{
			using (PackageHost host = SampleHost())
			{
				host.Open("Goodbye.tml");
				Assert.True(host.Shell.ExecuteCommand("GenerateModuleCommand"));

				Assert.Equal(new[] { "Script/Goodbye.js", "en-US/VoiceXml/Goodbye.vxml", "es-ES/VoiceXml/Goodbye.vxml", "images/Goodbye.jpg" },
					Files(Generated(host)));
				Assert.All(Directory.GetFiles(Generated(host), "*", SearchOption.AllDirectories),
					f => Assert.True(File.GetAttributes(f).HasFlag(FileAttributes.ReadOnly), f));
				// Generate Module leaves the app root alone, so its stale text is still there.
				Assert.Contains("stale", File.ReadAllText(Path.Combine(host.ProjectFolder, "app-root.vxml.en-US")));
			}
		}

		[Fact]
		public void TemplateWithAnErrorIsReportedAndWritesNothing()
		{
			using (PackageHost host = SampleHost())
			{
				string broken = Path.Combine(host.ProjectFolder, "Templates", "Broken");
				Directory.CreateDirectory(broken);
				// The template reads a member the generated class lacks, so transforming it fails.
				File.WriteAllText(Path.Combine(broken, "main.tmltt"),
					"<#@ template language=\"C#\" #>\n<#@ output extension=\".txt\" #>\n" +
					"<#@ Tml processor=\"TmlDirectiveProcessor\" requires=\"fileName='@@MODELFILE@@'\" #>\n<#= this.NoSuchMember #>\n");
				host.Open("Main.tml");
				Assert.True(host.Shell.ExecuteCommand("GenerateModuleCommand"));

				// Exactly one error entry is expected, and it must name the missing member.
				ErrorListEntry error = Assert.Single(host.Shell.ErrorList.Entries);
				Assert.Equal(__VSERRORCATEGORY.EC_ERROR, error.Category);
				Assert.Contains("NoSuchMember", error.Text);
				// The broken template writes nothing, while the other templates still produce
				// Main.js.
				Assert.Empty(Directory.GetFiles(Generated(host, "Broken")));
				Assert.True(File.Exists(Generated(host, "Script", "Main.js")));
			}
		}
	}
}
