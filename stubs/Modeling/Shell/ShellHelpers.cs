// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// PackageUtility (message boxes through the shell's IVsUIShell), SubordinateFileHelper and
// SubordinateDocumentLockHolder (a model file's dependent files in the project and the running document table),
// ModelingSchemaResolver (XML schemas found on disk).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>Shell helpers for packages.</summary>
	public static class PackageUtility
	{
		/// <summary>Shows a message box through the shell (SVsUIShell) and returns the button chosen.</summary>
		public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, OLEMSGBUTTON button, OLEMSGDEFBUTTON defaultButton, OLEMSGICON icon)
		{
			IVsUIShell uiShell = serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
			if (uiShell == null)
			{
				throw new InvalidOperationException("The shell offers no UI shell service.");
			}
			Guid unused = Guid.Empty;
			int result;
			ErrorHandler.ThrowOnFailure(uiShell.ShowMessageBox(0, ref unused, null, message, null, 0, button, defaultButton, icon, 0, out result));
			return (DialogResult)result;
		}
	}

	/// <summary>Files that depend on a model file (its diagram): their project items and their documents.</summary>
	public static class SubordinateFileHelper
	{
		/// <summary>The project item id of the child of parentItemId whose name ends with extension, or VSITEMID_NIL.</summary>
		public static uint GetChildProjectItemId(IVsHierarchy hierarchy, uint parentItemId, string extension)
		{
			object value;
			if (ErrorHandler.Failed(hierarchy.GetProperty(parentItemId, (int)__VSHPROPID.VSHPROPID_FirstChild, out value)))
			{
				return VSConstants.VSITEMID_NIL;
			}
			uint child = ToItemId(value);
			while (child != VSConstants.VSITEMID_NIL)
			{
				string name;
				if (ErrorHandler.Succeeded(hierarchy.GetCanonicalName(child, out name)) && name != null
					&& name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
				{
					return child;
				}
				if (ErrorHandler.Failed(hierarchy.GetProperty(child, (int)__VSHPROPID.VSHPROPID_NextSibling, out value)))
				{
					break;
				}
				child = ToItemId(value);
			}
			return VSConstants.VSITEMID_NIL;
		}

		private static uint ToItemId(object value)
		{
			if (value is int)
			{
				return unchecked((uint)(int)value);
			}
			if (value is uint)
			{
				return (uint)value;
			}
			return VSConstants.VSITEMID_NIL;
		}

		/// <summary>
		/// Takes an edit lock in the running document table on the subordinate file's document. Returns null when the
		/// file is open in a document that is not a model document (it cannot be taken over); the holder's
		/// SubordinateDocData is null when the file is not open.
		/// </summary>
		public static SubordinateDocumentLockHolder LockSubordinateDocument(IServiceProvider serviceProvider, DocData parentDocument, string fileName, uint itemId)
		{
			IVsRunningDocumentTable rdt = serviceProvider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
			if (rdt == null)
			{
				return new SubordinateDocumentLockHolder(null, null, 0);
			}
			IVsHierarchy hierarchy;
			uint foundItemId;
			IntPtr docDataPointer;
			uint cookie;
			int hr = rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, fileName, out hierarchy, out foundItemId, out docDataPointer, out cookie);
			if (hr != VSConstants.S_OK || docDataPointer == IntPtr.Zero)
			{
				return new SubordinateDocumentLockHolder(null, null, 0);
			}
			object docData = Marshal.GetObjectForIUnknown(docDataPointer);
			Marshal.Release(docDataPointer);
			ModelingDocData subordinate = docData as ModelingDocData;
			if (subordinate == null)
			{
				rdt.UnlockDocument((uint)_VSRDTFLAGS.RDT_EditLock, cookie);
				return null;
			}
			return new SubordinateDocumentLockHolder(rdt, subordinate, cookie);
		}
	}

	/// <summary>Holds an edit lock on a subordinate document until disposed.</summary>
	public sealed class SubordinateDocumentLockHolder : IDisposable
	{
		private IVsRunningDocumentTable rdt;
		private readonly ModelingDocData subordinateDocData;
		private readonly uint cookie;

		internal SubordinateDocumentLockHolder(IVsRunningDocumentTable rdt, ModelingDocData subordinateDocData, uint cookie)
		{
			this.rdt = rdt;
			this.subordinateDocData = subordinateDocData;
			this.cookie = cookie;
		}

		public ModelingDocData SubordinateDocData
		{
			get { return subordinateDocData; }
		}

		public void Dispose()
		{
			if (rdt != null && subordinateDocData != null)
			{
				rdt.UnlockDocument((uint)_VSRDTFLAGS.RDT_EditLock, cookie);
			}
			rdt = null;
		}
	}

	/// <summary>
	/// Finds the XML schema files of a target namespace among the .xsd files of the schema folders: "Schemas" beside the
	/// running program and beside the package assemblies.
	/// </summary>
	public class ModelingSchemaResolver : ISchemaResolver
	{
		private readonly IServiceProvider serviceProvider;

		public ModelingSchemaResolver(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		public IList<string> ResolveSchema(string targetNamespace)
		{
			List<string> schemas = new List<string>();
			foreach (string folder in SchemaFolders())
			{
				if (!Directory.Exists(folder))
				{
					continue;
				}
				foreach (string file in Directory.GetFiles(folder, "*.xsd"))
				{
					XmlSchema schema;
					try
					{
						using (XmlReader reader = XmlReader.Create(file))
						{
							schema = XmlSchema.Read(reader, null);
						}
					}
					catch (XmlException)
					{
						continue;
					}
					if (string.Equals(schema.TargetNamespace ?? string.Empty, targetNamespace ?? string.Empty, StringComparison.Ordinal))
					{
						schemas.Add(file);
					}
				}
			}
			return schemas;
		}

		private IEnumerable<string> SchemaFolders()
		{
			List<string> folders = new List<string>();
			folders.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schemas"));
			object package = serviceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Package));
			if (package != null)
			{
				string packageFolder = Path.Combine(Path.GetDirectoryName(package.GetType().Assembly.Location), "Schemas");
				if (!folders.Contains(packageFolder))
				{
					folders.Add(packageFolder);
				}
			}
			return folders;
		}
	}
}
