/*
 * Checks the TML designer end to end: each test builds its own PackageHost over a fresh project
 * copy, opens a module, drives it through shell commands, selection and property descriptors, and
 * then reads the store, the diagram, the error list and the files on disk. The private helpers
 * stand in for the user. Rename edits the model inside a transaction, Click selects a shape the
 * way a mouse press would, and ShapeOf finds the shape to click. Delete and property edits act on
 * the current selection, so a Click must come before them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldetix.Studio.Tml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudio.StandIn;
using Xunit;

namespace TmlPackage.Tests
{
	/// <summary>The designer jobs of the package (003_TmlPackage) as the shell stand-in runs them.</summary>
	public class PackageTests
	{
		/// <summary>
		/// Changes one state's name in its own committed transaction, as an edit in the designer
		/// would, which marks the document dirty; Single throws unless exactly one state has the
		/// old name.
		/// </summary>
		private static void Rename(ModelingDocData docData, string from, string to)
		{
			VoiceApplicationModel model = (VoiceApplicationModel)docData.RootElement;
			// Store elements can only be changed inside a transaction; the change is applied to
			// the model only when Commit runs.
			using (Transaction t = docData.Store.TransactionManager.BeginTransaction("Rename"))
			{
				model.States.Single(s => s.Name == from).Name = to;
				t.Commit();
			}
		}

		/// <summary>A left press of the mouse on the shape in the document's diagram view.</summary>
		internal static void Click(WindowFrame frame, ShapeElement shape)
		{
			// AbsoluteBounds is in diagram world units (inches), so the center is scaled by 96 to
			// pixels; a center at (1.5, 0.75) gives the point (144, 72).
			PointD center = shape.AbsoluteBounds.Center;
			// OnMouseDown is protected on Control, so it is invoked by reflection on the client
			// view, which picks the shape under the point and selects it as the user's press
			// would.
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(((DiagramView)frame.Pane.Window).DiagramClientView,
				new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)(center.X * 96), (int)(center.Y * 96), 0) });
		}

		/// <summary>
		/// Single throws unless the element has exactly one shape among its presentation elements.
		/// </summary>
		internal static ShapeElement ShapeOf(ModelElement element)
		{
			return PresentationViewsSubject.GetPresentation(element).OfType<ShapeElement>().Single();
		}

		[Fact]
		public void PackageLoadRegistersEditorFactoryCommandsToolboxAndExplorer()
		{
			using (PackageHost host = new PackageHost())
			{
				// The package's editor factory must be known to the shell under this id, or
				// opening .tml files through the shell fails.
				Assert.Contains(new Guid("bc6bf4f8-5775-496b-8b60-6dbdc96fe716"), host.Shell.Editors.EditorGuids);
				string[] commands = host.Shell.Commands.Select(c => c.Key).ToArray();
				Assert.Subset(new[] { "File.Save", "ViewTmlExplorerCommand", "GenerateApplicationCommand", "GenerateModuleCommand", "PublishApplicationCommand", "Validate", "ValidateModel", "Delete" }.ToHashSet(), commands.ToHashSet());
				// Every tool of the designer's toolbox must be registered: eleven in all.
				Assert.Equal(11, host.Shell.Toolbox.GetToolboxItems().Count);

				// The explorer command is bound to the editor's context: available once a .tml document is active.
				Assert.False(host.Shell.QueryStatus("ViewTmlExplorerCommand"));
				host.Open("Main.tml");
				Assert.True(host.Shell.ExecuteCommand("ViewTmlExplorerCommand"));
				WindowFrame explorer = host.Shell.Frames.Single(f => !f.IsDocument);
				Assert.True(explorer.IsShown);
				TreeView tree = ((ModelExplorerToolWindow)explorer.Pane).TreeContainer.ObjectModelBrowser;
				// Node texts carry more after the state name, so only the first word of each is
				// compared.
				Assert.Equal(new[] { "Start", "Welcome", "Done" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text.Split(' ')[0]).ToArray());
			}
		}

		[Fact]
		public void OpeningTmlGivesModelAndViewOfItsDiagram()
		{
			using (PackageHost host = new PackageHost())
			{
				WindowFrame frame = host.Shell.OpenDocument(host.Module("Main.tml"));
				VoiceApplicationModel model = (VoiceApplicationModel)((ModelingDocData)frame.DocData).RootElement;
				Assert.Equal(new[] { "Start", "Welcome", "Done" }, model.States.Select(s => s.Name).ToArray());

				TmlDiagram diagram = Assert.IsType<TmlDiagram>(((DiagramDocView)frame.Pane).Diagram);
				Assert.Same(model, diagram.Subject);
				Assert.Equal(3, diagram.NestedChildShapes.OfType<NodeShape>().Count());
				Assert.Equal(2, diagram.NestedChildShapes.OfType<LinkShape>().Count());
				Assert.IsType<DiagramView>(frame.Pane.Window);
			}
		}

		[Fact]
		public void OpeningUnreadableFileFailsAndListsTheSerializationError()
		{
			using (PackageHost host = new PackageHost())
			{
				// An unclosed tag, so the XML of the module cannot be read.
				File.WriteAllText(host.Module("Bad.tml"), "<voiceApplicationModel");
				Assert.ThrowsAny<Exception>(() => host.Open("Bad.tml"));
				// A failed open leaves no document window behind.
				Assert.Null(host.Shell.ActiveDocumentFrame);
				Assert.Contains(host.Shell.ErrorList.Entries, e => e.Category == __VSERRORCATEGORY.EC_ERROR && e.Document.EndsWith("Bad.tml"));
			}
		}

		[Fact]
		public void ValidatePutsTheErrorsOfABrokenModelInTheErrorList()
		{
			using (PackageHost host = new PackageHost())
			{
				host.Open("Broken.tml");
				// Opening does not validate, so the list stays empty until a validate command
				// runs.
				Assert.Empty(host.Shell.ErrorList.Entries);

				Assert.True(host.Shell.ExecuteCommand("ValidateModel"));
				string[] errors = host.Shell.ErrorList.Entries.Where(e => e.Category == __VSERRORCATEGORY.EC_ERROR).Select(e => e.Text).ToArray();
				Assert.NotEmpty(errors);
				// Each error must name the state 'Silent', the broken part of this module.
				Assert.All(errors, e => Assert.Contains("'Silent'", e));

				// Validate works on the selection: the diagram, whose subject is the whole model.
				Assert.True(host.Shell.ExecuteCommand("Validate"));
				Assert.Equal(errors, host.Shell.ErrorList.Entries.Where(e => e.Category == __VSERRORCATEGORY.EC_ERROR).Select(e => e.Text).ToArray());
			}
		}

		[Fact]
		public void SaveWritesTheModelAndItsDiagram()
		{
			using (PackageHost host = new PackageHost())
			{
				ModelingDocData docData = host.Open("Main.tml");
				Rename(docData, "Welcome", "Hello");
				Assert.True(host.Shell.IsDocumentDirty(host.Module("Main.tml")));
				// With the diagram file deleted, the asserts below show that Save writes it again
				// from the shapes in memory.
				File.Delete(host.Module("Main.tml.diagram"));

				Assert.True(host.Shell.ExecuteCommand("File.Save"));

				Assert.False(host.Shell.IsDocumentDirty(host.Module("Main.tml")));
				Assert.Contains("name=\"Hello\"", File.ReadAllText(host.Module("Main.tml")));
				Assert.Contains("presentationShape", File.ReadAllText(host.Module("Main.tml.diagram")));
			}
		}

		[Fact]
		public void CanSaveRefusesAModelFailingSaveValidationUnlessTheUserAgrees()
		{
			using (PackageHost host = new PackageHost())
			{
				ModelingDocData docData = host.Open("Broken.tml");
				// The rename dirties the document but leaves it invalid, so saving runs into save
				// validation.
				Rename(docData, "Silent", "Quiet");
				string before = File.ReadAllText(host.Module("Broken.tml"));

				host.Answer = DialogResult.No;
				// With No as the answer, the save is refused after exactly one prompt and the file
				// keeps its old text.
				Assert.False(host.Shell.ExecuteCommand("File.Save"));
				Assert.Single(host.Prompts);
				Assert.Equal(before, File.ReadAllText(host.Module("Broken.tml")));
				// The refused save lists its errors, now under the new name.
				Assert.Contains(host.Shell.ErrorList.Entries, e => e.Text.Contains("Quiet"));

				host.Answer = DialogResult.Yes;
				// With Yes as the answer, the same save goes through and writes the invalid model.
				Assert.True(host.Shell.ExecuteCommand("File.Save"));
				Assert.Contains("name=\"Quiet\"", File.ReadAllText(host.Module("Broken.tml")));
			}
		}
	
		[Fact]
		public void DeleteRemovesTheSelectedStateWithWhatItOwnsItsTransitionsAndShapes()
		{
			using (PackageHost host = new PackageHost())
			{
				WindowFrame frame = host.Shell.OpenDocument(host.Module("All.tml"));
				Store store = ((ModelingDocData)frame.DocData).Store;
				VoiceApplicationModel model = (VoiceApplicationModel)((ModelingDocData)frame.DocData).RootElement;
				UserInput menu = model.States.OfType<UserInput>().Single();
				// Nothing is selected yet, so Delete is unavailable.
				Assert.False(host.Shell.QueryStatus("Delete"));

				// The confirmation port: the user input stays and becomes a plain menu.
				Click(frame, ShapeOf(menu.Confirmation));
				Assert.True(host.Shell.ExecuteCommand("Delete"));
				Assert.Null(menu.Confirmation);
				Assert.Equal(UserInputTypeEnum.Menu, menu.Type);
				Assert.Empty(store.ElementDirectory.FindElements<ConfirmationShape>());

				// Counts taken before the second delete, so the asserts below measure only what
				// removing the menu takes away.
				int states = model.States.Count, connectors = store.ElementDirectory.FindElements<LinkShape>().Count;
				Click(frame, ShapeOf(menu));
				Assert.True(host.Shell.ExecuteCommand("Delete"));
				Assert.True(menu.IsDeleted);
				Assert.Equal(states - 1, model.States.Count);
				Assert.DoesNotContain(store.ElementDirectory.FindElements<ErrorHandler>(), h => h.Name == "Menu Error");
				Assert.Empty(store.ElementDirectory.FindElements<Grammar>());
				// Removing the menu takes five connectors with it.
				Assert.Equal(connectors - 5, store.ElementDirectory.FindElements<LinkShape>().Count);
				// No shape is left without a live model element; only the diagram itself may
				// remain as a shape.
				Assert.All(store.ElementDirectory.FindElements<ShapeElement>(), s => Assert.True(s is Diagram || (s.ModelElement != null && !s.ModelElement.IsDeleted)));

				Assert.True(host.Shell.ExecuteCommand("File.Save"));
				// Both the saved model and the saved diagram must hold no trace of the deleted
				// elements, while the other states are kept.
				Assert.DoesNotContain("000000000012", File.ReadAllText(host.Module("All.tml")));
				Assert.DoesNotContain("Menu Error", File.ReadAllText(host.Module("All.tml")));
				Assert.DoesNotContain("000000000012", File.ReadAllText(host.Module("All.tml.diagram")));
				Assert.Contains("name=\"Welcome\"", File.ReadAllText(host.Module("All.tml")));
			}
		}
	
		[Fact]
		public void PropertiesOfTheSelectedShapeRenameItsStateAndSetAnExitType()
		{
			using (PackageHost host = new PackageHost())
			{
				WindowFrame frame = host.Shell.OpenDocument(host.Module("All.tml"));
				VoiceApplicationModel model = (VoiceApplicationModel)((ModelingDocData)frame.DocData).RootElement;
				UserInput menu = model.States.OfType<UserInput>().Single();
				Click(frame, ShapeOf(menu));
				// The click made the menu's shape the pane's primary selection, and its properties
				// are those of that shape.
				ShapeElement shape = (ShapeElement)frame.Pane.PrimarySelection;
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(shape);
				// EncodedName can be read but not set from the grid.
				Assert.True(properties["EncodedName"].IsReadOnly);
				// Setting Name on the shape changes the name of the state, and the shape's text
				// follows it.
				properties["Name"].SetValue(shape, "Greeting");
				Assert.Equal("Greeting", menu.Name);
				Assert.Contains("Greeting", shape.Decorators.Select(d => (d.Field as TextField)?.GetDisplayText(shape)));

				// A value the element rejects keeps the old one and shows why.
				Decision check = model.States.OfType<Decision>().Single();
				Click(frame, ShapeOf(check));
				// Twelve lies outside the allowed range of one to nine, so the value is refused.
				TypeDescriptor.GetProperties(frame.Pane.PrimarySelection)["Count"].SetValue(frame.Pane.PrimarySelection, (short)12);
				// The old value, 2, stays and the reason is shown in a message box.
				Assert.Equal(2, check.Count);
				Assert.Contains(host.Prompts, p => p.Contains("Count must be an integer [1-9]"));

				Exit bye = model.States.OfType<Exit>().Single();
				Click(frame, ShapeOf(bye));
				// Sets the exit type through the selected exit shape; the save below must write it
				// as the type of the state named Bye.
				TypeDescriptor.GetProperties(frame.Pane.PrimarySelection)["Type"].SetValue(frame.Pane.PrimarySelection, ExitTypeEnum.Return);
				Assert.True(host.Shell.ExecuteCommand("File.Save"));
				string saved = File.ReadAllText(host.Module("All.tml"));
				Assert.Contains("name=\"Greeting\"", saved);
				Assert.Contains("name=\"Bye\" type=\"Return\"", saved);
			}
		}
	}
}
