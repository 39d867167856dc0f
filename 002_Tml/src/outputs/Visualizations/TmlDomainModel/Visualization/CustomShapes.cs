using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Microsoft.VisualStudio.TextTemplating;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Represents a visible shape on a diagram.
	/// </summary>
	[DisplayNameResource("Caldetix.Studio.Tml.ErrorHandlerShape.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Caldetix.Studio.Tml.ErrorHandlerShape.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("a1448941-15b7-4d0d-af60-29ff0f2699f8")]
	public partial class ErrorHandlerShape : Port
	{
		#region Constructor, domain class Id

		/// <summary>
		/// ErrorHandlerShape domain class id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid("a1448941-15b7-4d0d-af60-29ff0f2699f8");

		/// <summary>
		/// Standard Constructor taking a Store as the argument.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be applied during the initialization.</param>
		public ErrorHandlerShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Standard constructor taking a Partition as the argument.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be applied during the initialization.</param>
		public ErrorHandlerShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion // Constructor, domain class Id

		#region Double click handler and navigation support

		/// <summary>
		/// Opens the module file of the underlying state.
		/// </summary>
		public override void OnDoubleClick(DiagramPointEventArgs e)
		{
			base.OnDoubleClick(e);

			EnvDTE.DTE dteObject = Store.GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
			// The DTE supplies both the active document and its project, so navigation cannot go
			// on without it.
			if (dteObject == null) throw new InvalidOperationException("Failed to retrieve DTE.");

			// retrieve the current project
			EnvDTE.Project project = dteObject.ActiveDocument.ProjectItem.ContainingProject;
			if (project == null) throw new InvalidOperationException("Failed to retrieve project.");

			// Module files are looked up in a "Modules" folder beside the project file. For
			// example, "D:\App\App.csproj" gives "D:\App\Modules".
			string projDir = System.IO.Path.GetDirectoryName(project.FullName);
			string modulesDir = System.IO.Path.Combine(projDir, "Modules");

			// Get the underlying element
			State state = ModelElement as State;

			// An empty EncodedName means there is no module file to open, so nothing beyond the
			// base handler happens. For example, EncodedName "Main" opens "Main.tml".
			if (state.EncodedName.Length != 0)
			{
				string fileName = state.EncodedName + ".tml";

				// A return point to the current document is recorded only when the state has a
				// Target.
				if (state.Target != null) 
					NavigationHistory.PushReturn(System.IO.Path.Combine(modulesDir, fileName), dteObject.ActiveDocument.FullName);

				NavigationHelper.GotoFile(Store, project, modulesDir, fileName);
			}
		}

		#endregion // Double click handler and navigation support
	}
}
