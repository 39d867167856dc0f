using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextTemplating;

namespace Caldetix.Studio.Tml
{
	#region TmlDirectiveProcessor
	/// <summary>
	/// Directive processor that gives a text template the VoiceApplicationModel of a .tml file:
	/// &lt;#@ Tml processor="TmlDirectiveProcessor" requires="fileName='Module.tml'" provides="VoiceApplicationModel=Model" #&gt;
	/// adds a property (VoiceApplicationModel unless renamed) holding the loaded model to the template class.
	/// </summary>
	internal sealed class TmlDirectiveProcessor : RequiresProvidesDirectiveProcessor
	{
		/// <summary>
		/// The name of the directive handled.
		/// </summary>
		public const string TmlDirectiveTag = "Tml";

		private const string FileNameRequirement = "fileName";
		private const string ModelProvision = "VoiceApplicationModel";

		/// <summary>
		/// Friendly name of the processor.
		/// </summary>
		protected override string FriendlyName
		{
			get { return "TmlDirectiveProcessor"; }
		}

		public override bool IsDirectiveSupported(string directiveName)
		{
			return string.Equals(directiveName, TmlDirectiveTag, StringComparison.OrdinalIgnoreCase);
		}

		protected override void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary)
		{
			if (!requiresDictionary.ContainsKey(FileNameRequirement))
			{
				requiresDictionary[FileNameRequirement] = null;
			}
		}

		protected override void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary)
		{
			if (!providesDictionary.ContainsKey(ModelProvision))
			{
				providesDictionary[ModelProvision] = ModelProvision;
			}
		}

		/// <summary>
		/// Mono.TextTemplating's argument parser leaves the '=' and the quotes on a value (fileName='x' gives ='x'):
		/// they are taken off here.
		/// </summary>
		protected override void PostProcessArguments(string directiveName, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			foreach (IDictionary<string, string> arguments in new IDictionary<string, string>[] { requiresArguments, providesArguments })
			{
				foreach (string key in new List<string>(arguments.Keys))
				{
					string value = arguments[key];
					if (value != null && value.StartsWith("=", StringComparison.Ordinal))
					{
						arguments[key] = value.Substring(1).Trim().Trim('\'', '"');
					}
				}
			}
		}

		/// <summary>
		/// Adds the model property and its field to the template class.
		/// </summary>
		protected override void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			string name = providesArguments[ModelProvision];
			codeBuffer.AppendFormat(CultureInfo.InvariantCulture,
				"private global::Caldetix.Studio.Tml.VoiceApplicationModel {0}Value;\r\n" +
				"public global::Caldetix.Studio.Tml.VoiceApplicationModel {0} {{ get {{ return this.{0}Value; }} }}\r\n",
				name);
		}

		protected override void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
		}

		/// <summary>
		/// Loads the model file (relative to the template) into a new store when the template initializes.
		/// </summary>
		protected override void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			string fileName = this.Host.ResolvePath(requiresArguments[FileNameRequirement]);
			string name = providesArguments[ModelProvision];
			codeBuffer.AppendFormat(CultureInfo.InvariantCulture,
				"{{\r\n" +
				"\tglobal::Microsoft.VisualStudio.Modeling.Store store = new global::Microsoft.VisualStudio.Modeling.Store(typeof(global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(global::Caldetix.Studio.Tml.TmlDomainModel));\r\n" +
				"\tthis.{0}Value = global::Caldetix.Studio.Tml.TmlSerializationHelper.Instance.LoadModel(store, @\"{1}\", null, null);\r\n" +
				"\tif (this.{0}Value == null)\r\n" +
				"\t{{\r\n" +
				"\t\tthrow new global::System.InvalidOperationException(@\"Failed to load model: {1}\");\r\n" +
				"\t}}\r\n" +
				"}}\r\n",
				name, fileName.Replace("\"", "\"\""));
		}

		/// <summary>
		/// The template needs the model, the modeling framework and the designer assemblies.
		/// </summary>
		public override string[] GetReferencesForProcessingRun()
		{
			List<string> references = new List<string>(base.GetReferencesForProcessingRun() ?? new string[0]);
			references.Add(typeof(ModelElement).Assembly.Location);
			references.Add(typeof(VoiceApplicationModel).Assembly.Location);
			references.Add(typeof(System.Drawing.Color).Assembly.Location);
			references.Add(typeof(System.Windows.Forms.Control).Assembly.Location);
			return references.ToArray();
		}

		public override string[] GetImportsForProcessingRun()
		{
			List<string> imports = new List<string>(base.GetImportsForProcessingRun() ?? new string[0]);
			imports.Add("Microsoft.VisualStudio.Modeling");
			imports.Add("Caldetix.Studio.Tml");
			return imports.ToArray();
		}
	}
	#endregion
}
