// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// RegisterAsDslToolsEditorAttribute, ProvideRelatedFileAttribute and RelatedFileType (package registration attributes
// over the served RegistrationAttribute).
using System;
using Microsoft.VisualStudio.Shell;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>How a related file is tied to its primary file.</summary>
	[Flags]
	public enum RelatedFileType
	{
		/// <summary>The related file's name is the primary file's name plus the related extension.</summary>
		FileName = 1,
	}

	/// <summary>Registers the package as a DSL Tools designer package.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class RegisterAsDslToolsEditorAttribute : RegistrationAttribute
	{
		private static string KeyName(RegistrationContext context)
		{
			return "DSLTools\\Packages\\" + context.ComponentType.GUID.ToString("B");
		}

		public override void Register(RegistrationContext context)
		{
			using (Key key = context.CreateKey(KeyName(context)))
			{
				key.SetValue(string.Empty, context.ComponentType.Name);
			}
		}

		public override void Unregister(RegistrationContext context)
		{
			context.RemoveKey(KeyName(context));
		}
	}

	/// <summary>
	/// Registers a file that goes with a primary file in a project system (e.g. the .diagram of a .tml, nested under it).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ProvideRelatedFileAttribute : RegistrationAttribute
	{
		private readonly string primaryFileExtension;
		private readonly string relatedFileExtension;

		public ProvideRelatedFileAttribute(string primaryFileExtension, string relatedFileExtension)
		{
			this.primaryFileExtension = primaryFileExtension;
			this.relatedFileExtension = relatedFileExtension;
		}

		/// <summary>The GUID of the project system (project type).</summary>
		public string ProjectSystem { get; set; }

		public RelatedFileType FileOptions { get; set; }

		private string KeyName
		{
			get { return "Projects\\" + ProjectSystem + "\\RelatedFiles\\" + primaryFileExtension + "\\" + relatedFileExtension; }
		}

		public override void Register(RegistrationContext context)
		{
			using (Key key = context.CreateKey(KeyName))
			{
				key.SetValue(string.Empty, (int)FileOptions);
			}
		}

		public override void Unregister(RegistrationContext context)
		{
			context.RemoveKey(KeyName);
		}
	}
}
