/*
 * Generates application output from .tml models by running text templates found under the
 * project's Templates folder, writing the results into a GeneratedApplication folder and adding
 * them to the Visual Studio project. The constructor derives every path from the project file's
 * folder and makes sure the images subfolder exists. GenerateApplication clears the generated
 * regions of the app-root files, then calls GenerateModule for each model in Modules.
 * GenerateModule exports the diagram image, reads the model's languages and expands each template
 * either once per language or once overall. PurgeGeneratedApplication deletes the output tree, and
 * AddDirectoriesToProject registers the folders with the project afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using EnvDTE;

namespace Caldetix.Studio.Tml
{
	internal class AppGen
	{
		//===================================================================================================================================
		#region Member variables
		//===================================================================================================================================

		private const string fgGenFolder = "GeneratedApplication";
		/// <summary>
		/// Folder names below the project root: model files (*.tml) are read from Modules, each
		/// subfolder of Templates is one template type, and JavaScript is only registered with the
		/// project.
		/// </summary>
		private const string fgModuleFolder = "Modules";
		private const string fgTemplateFolder = "Templates";
		private const string fgJavaScriptFolder = "JavaScript";

		/// <summary>
		/// All paths are fixed in the constructor. fGenImagePath lies inside fGenPath, so creating
		/// it also creates the output root.
		/// </summary>
		private Project fProject;
		private string fProjectRoot;
		private string fGenPath;
		private string fGenImagePath;
		private string fTemplatePath;
		private IServiceProvider fServiceProvider;

		#endregion

		//===================================================================================================================================
		#region Construction
		//===================================================================================================================================

		public string GenPath
		{
			get
			{
				return fGenPath;
			}
		}

	    /// <summary>
	    /// Throws for a null project. The root is the folder of project.FullName:
	    /// C:\Work\App\App.csproj gives C:\Work\App, with GeneratedApplication under it and images
	    /// under that.
	    /// </summary>
	    public AppGen(Project project, IServiceProvider serviceProvider)
	    {
			if(project == null)
			{
				throw new InvalidOperationException("Failed to retrieve project.");
			}
			fProject = project;

			fProjectRoot = Path.GetDirectoryName(project.FullName);
			fGenPath = Path.Combine(fProjectRoot, fgGenFolder);
			fGenImagePath = Path.Combine(fGenPath, "images");
			fTemplatePath = Path.Combine(fProjectRoot, fgTemplateFolder);
			fServiceProvider = serviceProvider;

			// Every AppGen construction leaves the output folder and its images subfolder on disk,
			// so callers can walk GenPath straight away.
			if(!Directory.Exists(fGenImagePath))
			{
				CreateDirectory(fGenImagePath);
			}
		}

		#endregion

		//===================================================================================================================================
		#region Methods
		//===================================================================================================================================

		private List<string> GetApplicationLanguages(string modelFile)
		{
			List<string> languages = new List<string>();
			// The model is loaded into a new, separate store only to read its languages; the store
			// is not tied to any open editor.
			Store store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(TmlDomainModel));
			// The load runs inside a serializing transaction, which is committed once the
			// languages have been read.
			using(Transaction t = store.TransactionManager.BeginTransaction("Deserialize", true))
			{
				VoiceApplicationModel model = TmlSerializationHelper.Instance.LoadModel(store, modelFile, null, null);
				// Only the first Presentation state is read, and its PresentationBase languages
				// are returned in order, duplicates included. With no Presentation state the list
				// is empty, and language-specific templates then produce no output.
				foreach(State s in model.States)
				{
					if(s is Presentation)
					{
						Presentation p = s as Presentation;
						foreach(PresentationBase pb in p.PresentationBases)
						{
							languages.Add(pb.Language);
						}
						break;
					}
				}
				t.Commit();
			}
			
			return languages;
		}

		public void GenerateModule(ITextTemplating templatingService, string modelFile)
		{
			string[] types = Directory.GetDirectories(fTemplatePath);
			string application = "";

			// The module name is the file name without .tml, so C:\Work\App\Modules\Billing.tml
			// gives Billing. The match is case-sensitive and needs a path separator; any other
			// path makes the method return without doing anything.
			Match m = Regex.Match(modelFile, @"[\\/]([^\\/]+)\.tml$");
			if(m.Success)
			{
				application = m.Groups[1].ToString();
			}
			else
			{
				return;
			}

			// export the model diagram as an image
			DiagramExporter de = new DiagramExporter(fServiceProvider);
			// The diagram is written into the images folder. The project item added next expects
			// the exported file to be named after the module with a .jpg extension.
			de.ExportDiagram(modelFile, fGenImagePath, ImageFormat.Jpeg, true);

			try
			{
				// Any failure to add the image to the project is swallowed so that generation
				// continues.
				fProject.ProjectItems.AddFromFile(Path.Combine(fGenImagePath, application + ".jpg"));
			}
			catch
			{
			}

			// find all available languages
			List<string> langs = GetApplicationLanguages(modelFile);

			List<string> currLangs = new List<string>();
			foreach(string type in types)
			{
				string typeName = "";
				string templateContent = "";
				string templateFile = "";

				// Each subfolder of Templates is one module type named after the folder. It is
				// skipped unless it holds a non-empty main.tmltt.
				m = Regex.Match(type, @"[\\/]([^\\/]+)$");
				if(m.Success)
				{
					typeName = m.Groups[1].ToString();
					templateFile = Path.Combine(type, "main.tmltt");
					if(!File.Exists(templateFile))
					{
						continue;
					}

					templateContent = File.ReadAllText(templateFile);
					if(string.IsNullOrEmpty(templateContent))
					{
						continue;
					}
				}
				else
				{
					continue;
				}

				// is this a language-specific module?
				m = Regex.Match(templateContent, @"@@LANGUAGE@@");
				// A template that mentions @@LANGUAGE@@ is expanded once per model language.
				// Otherwise the list holds one empty string, which later selects an output folder
				// with no language level.
				if(m.Success)
				{
					// this is a language-specific module 

					// generate the module for each app language
					currLangs.Clear();
					foreach(string result in langs)
					{
						currLangs.Add(result);
					}
				}
				else
				{
					// this is not a language-specific module

					currLangs.Clear();
					currLangs.Add(string.Empty);
				}

				foreach(string lang in currLangs)
				{
					string outDir;

					// compute output directory

					if(lang.Length > 0)
					{
						// Language en-US and type vxml give GeneratedApplication\en-US\vxml. With
						// no language, the type folder sits directly under GeneratedApplication.
						outDir = Path.Combine(fGenPath, lang, typeName);
					}
					else
					{
						outDir = Path.Combine(fGenPath, typeName);
					}

					// The folder is created even when the template later yields no output.
					CreateDirectory(outDir);

					// substitute tokens

					string processedContent = templateContent.Replace("@@MODELFILE@@", modelFile);
					processedContent = processedContent.Replace("@@MODULENAME@@", application);
					processedContent = processedContent.Replace("@@PROJECTROOT@@", fProjectRoot);
					processedContent = processedContent.Replace("@@LANGUAGE@@", lang);

					// generate module output

					string output = templatingService.ProcessTemplate(templateFile, processedContent, null, null).Trim();
					if(output.Length > 0)
					{
						// figure out the default file extension
						string extension = "";
						// The extension comes from the output directive: <#@ output
						// extension=".vxml" #> gives .vxml and the file Billing.vxml. A missing
						// directive, or a value without a leading dot, leaves the file with no
						// extension.
						m = Regex.Match(processedContent, @"<#@\s*output(.+?)#>");
						if(m.Success)
						{
							string directive = m.Groups[1].ToString();
							m = Regex.Match(directive, @"extension\s*=\s*""(\..+?)""");
							if(m.Success)
							{
								extension = m.Groups[1].ToString();
							}
						}
							
						// write file	
						string outFile = Path.Combine(outDir, application + extension);
						// Any existing file is overwritten, so callers must make earlier output
						// writable first.
						File.WriteAllText(outFile, output);

						try
						{
							fProject.ProjectItems.AddFromFile(outFile);
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs in two phases: reset the app-root files, then regenerate every model under Modules
		/// in the order Directory.GetFiles returns them.
		/// </summary>
		public void GenerateApplication(ITextTemplating templatingService)
		{
			// Remove all content between comments in application roots.

			string[] appRootFiles = Directory.GetFiles(fProjectRoot, "app-root.vxml.*");
			foreach(string appRootFile in appRootFiles)
			{
				string appRoot = File.ReadAllText(appRootFile);
				string startTag = "<!-- begin generated -->";
				string endTag = "<!-- end generated -->";
				// The pattern is greedy and spans line breaks, so everything from the first begin
				// marker to the last end marker collapses to the two markers on separate lines.
				// Files without both markers are left unchanged.
				Regex regex = new Regex(startTag + ".*" + endTag, RegexOptions.Singleline);
				appRoot = regex.Replace(appRoot, startTag + "\r\n" + endTag);
				File.WriteAllText(appRootFile, appRoot);
			}

			// Generate modules.

			string[] models = Directory.GetFiles(Path.Combine(fProjectRoot, fgModuleFolder), "*.tml");
			foreach(string model in models)
			{
				GenerateModule(templatingService, model);
			}
		}

		/// <summary>
		/// Detaches the generated folder from the project, deletes it from disk, then recreates the
		/// empty output and images folders.
		/// </summary>
		public void PurgeGeneratedApplication()
		{
			// remove items from project

			foreach(ProjectItem projectItem in fProject.ProjectItems)
			{
				if(projectItem.Name.Equals(fgGenFolder))
				{
					projectItem.Delete();
				}
			}

			// recreate directory

			if(Directory.Exists(fGenPath))
			{
				// Generated files may be marked read-only, and a recursive Directory.Delete fails
				// on read-only files, so their attributes are reset first.
				foreach(string file in Directory.GetFiles(fGenPath, "*", SearchOption.AllDirectories))
				{
					File.SetAttributes(file, FileAttributes.Normal);
				}
				Directory.Delete(fGenPath, true);
			}
			CreateDirectory(fGenImagePath);
		}

		/// <summary>
		/// Creates the folder if needed and throws if it still does not exist afterwards, so
		/// callers can rely on it when the call returns.
		/// </summary>
		public static void CreateDirectory(string path)
		{
			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			if(!Directory.Exists(path))
			{
				throw new InvalidOperationException("Failed to create directory: " + path);
			}
		}
		
		public void AddDirectoriesToProject()
		{
			// Each registration is wrapped separately, so a failure in one neither stops the
			// others nor reaches the caller.
			try
			{
				fProject.ProjectItems.AddFromDirectory(Path.Combine(fProjectRoot, fgJavaScriptFolder));
			}
			catch
			{
			}
			try
			{
				fProject.ProjectItems.AddFromDirectory(Path.Combine(fProjectRoot, fgGenFolder));
			}
			catch
			{
			}
			try
			{
				string[] appRootFiles = Directory.GetFiles(fProjectRoot, "app-root.vxml.*");
				foreach(string appRootFile in appRootFiles)
				{
					fProject.ProjectItems.AddFromFile(appRootFile);
				}
			}
			catch
			{
			}
		}

		#endregion
	}
}
