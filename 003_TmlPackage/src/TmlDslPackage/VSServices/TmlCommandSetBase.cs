/*
 * Supplies the designer's shared commands: showing the TML explorer tool window, validating the
 * whole model and validating the current selection. Selection validation turns each selected shape
 * or element into a model element, walks its embedded children depth-first to build a list, then
 * hands that list to the document's validation controller. The helper properties give derived
 * command sets the current document, view, explorer window and explorer selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;


namespace Caldetix.Studio.Tml
{
	internal abstract class TmlCommandSetBase : CommandSet
	{
		protected TmlCommandSetBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		protected override IList<MenuCommand> GetMenuCommands()
		{
			IList<MenuCommand> commandList = base.GetMenuCommands();

			// The explorer command takes the TML editor factory's GUID as its context.
			commandList.Add(new CommandContextBoundMenuCommand(ServiceProvider, new EventHandler(OnMenuViewModelExplorer), Constants.ViewTmlExplorerCommand, typeof(TmlEditorFactory).GUID));

			MenuCommand statusValidateModel = new DynamicStatusMenuCommand(new EventHandler(OnStatusValidateModel), new EventHandler(OnMenuValidateModel), CommonModelingCommands.ValidateModel);
			commandList.Add(statusValidateModel);

			MenuCommand statusValidate = new DynamicStatusMenuCommand(new EventHandler(OnStatusValidate), new EventHandler(OnMenuValidate), CommonModelingCommands.Validate);
			commandList.Add(statusValidate);

			return commandList;
		}
		
		internal virtual void OnMenuViewModelExplorer(object sender, EventArgs e)
		{
			TmlExplorerToolWindow twd = this.TmlExplorerToolWindow;
			if (twd != null)
			{
				twd.Show();
			}
		}

		internal virtual void OnStatusValidateModel(object sender, EventArgs e)
		{
			MenuCommand menu = sender as MenuCommand;
			// The whole-model validation command is always shown and enabled.
			menu.Enabled = menu.Visible = true;
		}

		internal virtual void OnMenuValidateModel(object sender, EventArgs e)
		{
			// Does nothing when the current document is not a TML document or has no store.
			// Otherwise, every element of the store is validated with the Menu category.
			if ((CurrentTmlDocData != null) && (CurrentTmlDocData.Store != null))
			{
				CurrentTmlDocData.ValidationController.Validate(CurrentTmlDocData.Store, ValidationCategories.Menu);
			};
		}
		
		internal virtual void OnStatusValidate(object sender, EventArgs e)
		{
			MenuCommand menu = sender as MenuCommand;
			// Hidden by default, and shown only if at least one selected object resolves to a
			// model element.
			menu.Enabled = menu.Visible = false;
	
			foreach (object selectedObject in this.CurrentSelection)
			{
				ModelElement validateTarget = GetValidationTarget(selectedObject);
				if (validateTarget != null)
				{
					menu.Enabled = menu.Visible = true;
					break;
				}
			}
		}
		
		internal virtual void OnMenuValidate(object sender, EventArgs e)
		{
			if ((CurrentTmlDocData != null) && (CurrentTmlDocData.Store != null))
			{
				List<ModelElement> validationList = new List<ModelElement>();
				// The walker follows embedding relationships only, so each target brings in the
				// elements it contains, and the visitor appends each one to validationList.
				DepthFirstElementWalker walker = new DepthFirstElementWalker(new ValidateCommandVisitor(validationList), new EmbeddingVisitorFilter(), true);
				foreach (object selectedObject in this.CurrentSelection)
				{
					ModelElement validateTarget = GetValidationTarget(selectedObject);
					// A target already collected as part of an earlier target's subtree is not
					// walked again.
					if ((validateTarget != null) && !validationList.Contains(validateTarget))
					{
						walker.DoTraverse(validateTarget);
					}
				}
				CurrentTmlDocData.ValidationController.Validate(validationList, ValidationCategories.Menu);
			}
		}
		

		
		/// <summary>
		/// A diagram shape maps to the model element it presents, or to null if it has none. Any
		/// other object is used directly when it is a model element.
		/// </summary>
		private static ModelElement GetValidationTarget(object selectedObject)
		{
			ModelElement validationTarget = null;
			PresentationElement pel = selectedObject as PresentationElement;
			if (pel != null)
			{
				if (pel.Subject != null)
				{
					validationTarget = pel.Subject;
				}
			}
			else
			{
				validationTarget = selectedObject as ModelElement;
			}
			return validationTarget;
		}
		
		private sealed class ValidateCommandVisitor : IElementVisitor
		{
			private IList<ModelElement> validationList;
			
			public ValidateCommandVisitor(IList<ModelElement> elementList)
			{
				validationList = elementList;
			}
			
			public void StartTraverse(ElementWalker walker)
			{ }
			public void EndTraverse(ElementWalker walker)
			{ }
			/// <summary>
			/// Returning true lets the walk continue into the element's children.
			/// </summary>
			public bool Visit(ElementWalker walker, ModelElement element)
			{
				validationList.Add(element);
				return true;
			}
		}

		#region Helper Methods

		protected TmlDocData CurrentTmlDocData
		{
			get
			{
				return MonitorSelection.CurrentDocument as TmlDocData;
			}
		}

		protected TmlDocView CurrentTmlDocView
		{
			get
			{
				return MonitorSelection.CurrentDocumentView as TmlDocView;
			}
		}

		protected TmlExplorerToolWindow TmlExplorerToolWindow
		{
			get
			{
				TmlExplorerToolWindow toolWindow = null;
				// Returns null when the package service is not a ModelingPackage. Otherwise, the
				// tool window is created if it does not exist yet.
				ModelingPackage package = ServiceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as ModelingPackage;
				if (package != null)
				{
					toolWindow = package.GetToolWindow(typeof(TmlExplorerToolWindow), true) as TmlExplorerToolWindow;
				}
				return toolWindow;
			}
		}

		protected object ExplorerSelection
		{
			get
			{
				// Only the first selected component is returned, or null when nothing is selected
				// or the window is unavailable.
				object selection = null;
				TmlExplorerToolWindow toolWindow = this.TmlExplorerToolWindow;
				if (toolWindow != null)
				{
					foreach (object selected in toolWindow.GetSelectedComponents())
					{
						selection = selected;
						break;
					}
				}
				return selection;
			}
		}
		#endregion
	}
}
