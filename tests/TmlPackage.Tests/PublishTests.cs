using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TmlPackage.Tests
{
	/// <summary>
	/// The local WebDAV server (Debian apache2 with mod_dav, mod_dav_fs and Basic authentication, webdav/httpd.conf),
	/// started by webdav/start-webdav.sh on the port of the PublishServer setting (App.config) with user voice/studio.
	/// </summary>
	public sealed class DavServer : IDisposable
	{
		public readonly string Address = ConfigurationManager.AppSettings["PublishServer"];
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "tmldav-" + Guid.NewGuid().ToString("N"));
		private readonly string script;

		public DavServer()
		{
			Uri address = new Uri(Address);
			Assert.True(address.IsLoopback, "PublishServer must point at this machine: " + Address);
			script = Path.GetDirectoryName(new Uri(typeof(DavServer).Assembly.CodeBase).LocalPath);
			// Walks up from the test assembly's folder to the repository root that holds the
			// script.
			while (!File.Exists(Path.Combine(script, "tests", "TmlPackage.Tests", "webdav", "start-webdav.sh")))
			{
				script = Path.GetDirectoryName(script);
			}
			script = Path.Combine(script, "tests", "TmlPackage.Tests", "webdav", "start-webdav.sh");
			Run(Folder + " " + address.Port + " voice studio");
		}

		/// <summary>The documents of the user's publishing folder on the server's disk.</summary>
		public string Published
		{
			// Server path voice/VoiceStudio/ is stored under docs on disk.
			get { return Path.Combine(Folder, "docs", "voice", "VoiceStudio"); }
		}

		private void Run(string arguments)
		{
			using (Process process = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" " + arguments) { UseShellExecute = false, RedirectStandardError = true }))
			{
				// Standard error is read to the end before waiting, so a full pipe cannot block
				// the script while the test waits for its exit.
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				Assert.True(process.ExitCode == 0, "start-webdav.sh " + arguments + ": " + error);
			}
		}

		public void Dispose()
		{
			// The server is stopped before its folder is deleted.
			Run("--stop " + Folder);
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// Publish Application (TmlCommandSet through WebDav) uploading the sample project's generated application to the
	/// local server; the publish form is filled in and the message box read and closed when they open.
	/// </summary>
	public class PublishTests : IClassFixture<DavServer>
	{
		private readonly DavServer server;

		public PublishTests(DavServer server)
		{
			this.server = server;
		}

		/// <summary>Runs Publish Application, answering its form with the user and password; returns the message shown.</summary>
		private static string Publish(PackageHost host, string user, string password)
		{
			string message = null;
			// A Windows Forms timer ticks on the UI message loop, which the modal publish form and
			// message box keep pumping, so it can answer them while ExecuteCommand is blocked.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				// OpenForms is copied first because closing a message box removes it from that
				// collection during the loop.
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					// A form whose DialogResult is already set has been accepted and is closing,
					// so it is not clicked a second time.
					if (form.GetType().Name == "PublishApplicationForm" && form.DialogResult == DialogResult.None)
					{
						TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
						boxes[0].Text = user;
						boxes[1].Text = password;
						((Button)form.AcceptButton).PerformClick();
					}
					else if (form.GetType().Name.Contains("MessageBox"))
					{
						// Mono's message box draws its text itself and keeps it in this field.
						message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
						form.Close();
					}
				}
			};
			timer.Start();
			try
			{
				host.Shell.ExecuteCommand("PublishApplicationCommand");
			}
			finally
			{
				// Disposed even when the command throws, so no tick reaches forms opened by later
				// tests.
				timer.Dispose();
			}
			return message;
		}

		/// <summary>The server holds the generated application: the same files, read back over HTTP.</summary>
		private void AssertPublished(PackageHost host)
		{
			string generated = Path.Combine(host.ProjectFolder, "GeneratedApplication");
			string[] files = GenerateTests.Files(generated);
			// The lists must match exactly, so files left over from an earlier publish fail the
			// test.
			Assert.Equal(files, GenerateTests.Files(server.Published));
			using (WebClient client = new WebClient { Credentials = new NetworkCredential("voice", "studio") })
			{
				foreach (string file in files)
				{
					Assert.Equal(File.ReadAllBytes(Path.Combine(generated, file)), client.DownloadData(server.Address + "voice/VoiceStudio/" + file));
				}
			}
		}

		[Fact]
		public void PublishUploadsTheGeneratedApplicationAndASecondPublishReplacesIt()
		{
			using (PackageHost host = GenerateTests.SampleHost())
			{
				host.Open("Main.tml");
				host.Shell.ExecuteCommand("GenerateApplicationCommand");

				string message = Publish(host, "voice", "studio");
				Assert.Equal("Application successfully published to:\r\n" + server.Address + "voice/VoiceStudio/\r\nStudio TFN 555-010-0100\r\n", message);
				AssertPublished(host);

				// Without the module Goodbye, the application published again leaves none of its files on the server.
				File.Delete(host.Module("Goodbye.tml"));
				File.Delete(host.Module("Goodbye.tml.diagram"));
				host.Shell.ExecuteCommand("GenerateApplicationCommand");
				Publish(host, "voice", "studio");
				AssertPublished(host);
				Assert.DoesNotContain(GenerateTests.Files(server.Published), f => f.Contains("Goodbye"));
			}
		}

		[Fact]
		public void PublishWithAWrongPasswordFailsWithoutUploading()
		{
			using (PackageHost host = GenerateTests.SampleHost())
			{
				host.Open("Main.tml");
				host.Shell.ExecuteCommand("GenerateApplicationCommand");
				// The class shares one server, so this publish sets a known state whatever test
				// ran before.
				Publish(host, "voice", "studio");
				string[] before = GenerateTests.Files(server.Published);
				File.Delete(host.Module("Goodbye.tml"));
				host.Shell.ExecuteCommand("GenerateApplicationCommand");

				WebException failure = Assert.Throws<WebException>(() => Publish(host, "voice", "wrong"));
				Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)failure.Response).StatusCode);
				Assert.Equal(before, GenerateTests.Files(server.Published));
			}
		}
	}
}
