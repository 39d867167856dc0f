/*
 * Runs each editor on a Windows Forms message loop and checks what it wrote back to the model. Run
 * shows the form modally, runs the test's steps from its Shown handler and then closes it, while a
 * 100 ms timer calls AnswerDialogs to deal with nested dialogs: message boxes are closed and their
 * text kept in messages, types registered through When get their answer, and any other dialog is
 * closed and noted as unexpected. Tests then assert on messages, and a RealProxy-based DTE lets
 * UIForm find a project and add the grammar file it writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Caldetix.Studio.Tml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;
using Record = Caldetix.Studio.Tml.Record;

namespace Tml.Tests
{
	/// <summary>
	/// The element editors, each opened with ShowDialog on an element of a loaded model (Data/All.tml) as its
	/// shape's double-click does, and driven as a user would: type into a field and leave it, pick an item, tick a box,
	/// click a button. Nested dialogs (message boxes, AddPresentationForm, FileViewer) are answered when they open.
	/// </summary>
	public class FormsTests
	{
		/// <summary>
		/// Texts of dismissed message boxes and notes of unexpected dialogs, in the order they were
		/// handled; tests compare this list to the messages they expect.
		/// </summary>
		private readonly List<string> messages = new List<string>();
		/// <summary>
		/// Forms already handled, including the form under test, so later timer ticks skip them
		/// instead of answering or closing them again.
		/// </summary>
		private readonly List<Form> opened = new List<Form>();
		/// <summary>
		/// Answer for each dialog type, keyed by the dialog's exact runtime type.
		/// </summary>
		private readonly Dictionary<Type, Action<Form>> answers = new Dictionary<Type, Action<Form>>();

		private static VoiceApplicationModel LoadAll(IServiceProvider services, out string file)
		{
			// The model is loaded from a temp copy, so any file an editor writes beside the model
			// goes next to the copy and not the data file.
			file = TmlFiles.TempCopy(File.ReadAllText(TmlFiles.DataFile("All.tml")));
			Store store = new Store(services, typeof(CoreDesignSurfaceDomainModel), typeof(TmlDomainModel));
			TmlDomainModel.EnableDiagramRules(store);
			SerializationResult result = new SerializationResult();
			VoiceApplicationModel model = TmlSerializationHelper.Instance.LoadModelAndDiagram(result, store, file, file + ".diagram", null, null);
			// All serialization messages are joined into the failure text, so a broken All.tml
			// shows why it failed to load.
			Assert.False(result.Failed, string.Join("; ", result.Select(m => m.Message)));
			return model;
		}

		private static VoiceApplicationModel LoadAll()
		{
			string file;
			// No service provider is passed, so the editor gets no DTE; only the grammar-edit test
			// supplies one.
			return LoadAll(null, out file);
		}

		/// <summary>Shows the form modally, runs the user's steps once it is shown, then closes it.</summary>
		private void Run(Form form, Action user)
		{
			Exception failure = null;
			// A Windows Forms timer ticks on the UI thread, so it keeps firing inside ShowDialog's
			// modal loop and inside any nested dialog a step opens.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate { this.AnswerDialogs(); };
			this.opened.Add(form);
			// The steps run from Shown so the form's controls exist and can take focus; Close in
			// finally ends ShowDialog even when a step throws.
			form.Shown += delegate
			{
				timer.Start();
				try { user(); }
				catch (Exception ex) { failure = ex; }
				finally { form.Close(); }
			};
			form.ShowDialog();
			timer.Stop();
			timer.Dispose();
			// A failure in the Shown handler is captured there and rethrown here, after the form
			// has closed.
			if (failure != null) throw new Xunit.Sdk.XunitException("in the form: " + failure);
		}

		/// <summary>Closes message boxes (keeping their text) and hands other dialogs to their answer.</summary>
		private void AnswerDialogs()
		{
			// OpenForms is copied to a list first because closing a dialog changes the collection
			// during enumeration.
			foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
			{
				if (this.opened.Contains(dialog)) continue;
				if (dialog.GetType().Name.Contains("MessageBox"))
				{
					// Mono's message box draws its text itself and keeps it in this field.
					FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					// Falls back to the form's caption when that field isn't present.
					this.messages.Add(text != null ? (string)text.GetValue(dialog) : dialog.Text);
					this.opened.Add(dialog);
					dialog.Close();
				}
				else if (this.answers.ContainsKey(dialog.GetType()))
				{
					// The dialog is marked as handled before its answer runs, so a later tick
					// never calls the answer twice even if the dialog is still open.
					this.opened.Add(dialog);
					this.answers[dialog.GetType()](dialog);
				}
				else
				{
					// a dialog nobody expected: close it rather than wait for a user
					this.opened.Add(dialog);
					this.messages.Add("unexpected " + dialog.GetType().Name);
					dialog.Close();
				}
			}
		}

		private void When<T>(Action<T> answer) where T : Form
		{
			// Registering again for the same type replaces the earlier answer; the cast holds
			// because lookup uses the dialog's exact type.
			this.answers[typeof(T)] = delegate(Form f) { answer((T)f); };
		}

		private static T Find<T>(Form form, string name) where T : Control
		{
			// Searches nested controls too; Single fails the test when no control, or more than
			// one, has that name.
			return (T)form.Controls.Find(name, true).Single();
		}

		/// <summary>Types text into a box and leaves it (the forms commit on LostFocus).</summary>
		private static void TypeInto(Form form, string box, string text)
		{
			TextBox textBox = Find<TextBox>(form, box);
			textBox.Focus();
			textBox.Text = text;
			// Setting Text from code clears Modified, so it is set afterwards, as typing would
			// leave it.
			textBox.Modified = true;
			// Moving to the next control takes focus off the box; the assert confirms it left,
			// since a box that keeps focus never commits.
			form.SelectNextControl(textBox, true, true, true, true);
			Assert.False(textBox.Focused, "focus did not leave " + box);
		}

		private static void Click(Form form, string button)
		{
			// PerformClick raises Click just as a user's click would.
			Find<Button>(form, button).PerformClick();
		}

		private static void ClickCell(DataGridView grid, int column, int row)
		{
			// what the grid does when the user clicks a cell's content
			grid.CurrentCell = grid.Rows[row].Cells[column];
			// OnCellContentClick is protected, so reflection calls it with the column and row a
			// user would have clicked, after CurrentCell is set to that cell.
			typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
		}

		private static TLink Link<TLink>(VoiceApplicationModel model, string name) where TLink : TransitionBase
		{
			// Name is read through reflection because the lookup is generic over TransitionBase;
			// Single requires exactly one link of that type with that name.
			return model.Store.ElementDirectory.FindElements<TLink>().Single(l => (string)l.GetType().GetProperty("Name").GetValue(l, null) == name);
		}

		[Theory]
		[InlineData("Menu", typeof(UIForm))]
		[InlineData("Message", typeof(RecordForm))]
		[InlineData("Agent", typeof(TransferForm))]
		[InlineData("Check", typeof(DecisionForm))]
		[InlineData("Lookup", typeof(FetchForm))]
		[InlineData("Survey", typeof(FetchForm))]
		[InlineData("Welcome", typeof(AudioForm))]
		[InlineData("Menu>Agent", typeof(RecoTransitionForm))]
		[InlineData("Check>Survey", typeof(DataTransitionForm))]
		[InlineData("Welcome>Menu", typeof(TransitionForm))]
		public void DoubleClick_OnTheShape_OpensItsEditor(string element, Type editor)
		{
			VoiceApplicationModel model = LoadAll();
			string[] ends = element.Split('>');
			// 'A>B' names the transition from state A to state B; a plain name is a state.
			ModelElement clicked = ends.Length == 1
				? (ModelElement)TmlFiles.State<State>(model, ends[0])
				: model.Store.ElementDirectory.FindElements<TransitionBase>().Single(l => l.SourceState.Name == ends[0] && l.TargetState.Name == ends[1]);
			List<Form> shown = new List<Form>();
			// The answer records the editor and closes it, which lets the modal editor opened by
			// the double-click return.
			this.answers[editor] = delegate(Form f) { shown.Add(f); f.Close(); };
			// Run isn't used because the shape creates the editor, so only the timer can reach it.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate { this.AnswerDialogs(); };
			timer.Start();
			// The double-click blocks until the editor closes, which happens on a timer tick.
			TmlFiles.ShapeOf(clicked).OnDoubleClick(new DiagramPointEventArgs(null, new PointD(0, 0)));
			timer.Dispose();
			// Exactly one editor of the expected type appeared, and no message box or other dialog
			// did.
			Assert.Single(shown);
			Assert.Empty(this.messages);
		}

		[Fact]
		public void UIForm_GobackCombo_SetsUserInput()
		{
			UserInput menu = TmlFiles.State<UserInput>(LoadAll(), "Menu");
			UIForm form = new UIForm(menu);
			this.Run(form, delegate
			{
				Find<ComboBox>(form, "gobackStopsHere").SelectedItem = GobackStopsHereEnum.True;
				TypeInto(form, "properties", "barge=false");
			});
			Assert.Equal(GobackStopsHereEnum.True, menu.GobackStopsHere);
			Assert.Equal("barge=false", menu.Properties);
		}

		[Fact]
		public void UIForm_GrammarEdit_WritesStubUnderGrammarsLanguageModel_AndAddsItToProject()
		{
			List<string> added = new List<string>();
			string file = null;
			// The fake reads file through lambdas because LoadAll sets file only on the next line.
			EnvDTE.DTE dte = FakeDte.Make(() => Path.Combine(Path.GetDirectoryName(file), "App.csproj"), () => file, added);
			UserInput menu = TmlFiles.State<UserInput>(LoadAll(new Services(dte), out file), "Menu");
			string viewed = null;
			this.When<FileViewer>(delegate(FileViewer viewer) { viewed = viewer.Text; viewer.Close(); });

			UIForm form = new UIForm(menu);
			// Column 3 of the first grammar row is clicked to edit that row's grammar.
			this.Run(form, delegate { ClickCell(Find<DataGridView>(form, "grammarGrid"), 3, 0); });

			// The stub is expected under Grammars, then en-US, then Model, beside the model copy.
			string grammar = Path.Combine(Path.GetDirectoryName(file), "Grammars", "en-US", "Model", "menu-voice.grxml");
			Assert.True(File.Exists(grammar), grammar);
			Assert.Contains("xml:lang=\"en-US\"", File.ReadAllText(grammar));
			// AddFromFile on the fake project records each path, so this proves the file was added
			// exactly once.
			Assert.Equal(new[] { grammar }, added);
			Assert.Equal("menu-voice.grxml", viewed);
			Assert.Empty(this.messages);
		}

		[Fact]
		public void RecordForm_AddNewLanguage_OpensAddPresentationForm_AndShowsTheNewLanguage()
		{
			Record record = TmlFiles.State<Record>(LoadAll(), "Message");
			// The answer picks fr-FR and confirms, as a user would in the dialog the new-language
			// entry opens.
			this.When<AddPresentationForm>(delegate(AddPresentationForm add)
			{
				Find<ComboBox>(add, "language").Text = "fr-FR";
				Click(add, "ok");
			});
			RecordForm form = new RecordForm(record);
			ComboBox language = Find<ComboBox>(form, "language");
			this.Run(form, delegate
			{
				// Selecting the last item opens AddPresentationForm; once it is answered the combo
				// is expected to show fr-FR.
				language.SelectedIndex = language.Items.Count - 1;
				Assert.Equal("fr-FR", language.SelectedItem);
				TypeInto(form, "maxDuration", "120");
			});
			// The new language is added as an audio presentation after the existing en-US one.
			AudioPresentation french = Assert.IsType<AudioPresentation>(record.PresentationBases.Last());
			Assert.Equal(new[] { "en-US", "fr-FR" }, record.PresentationBases.Select(p => p.Language));
			Assert.Equal("Audio", french.Modality);
			Assert.Equal(120, record.MaxDuration);
		}

		[Fact]
		public void TransferForm_TypeCombo_SetsTransfer_AndHidesTerminations()
		{
			Transfer agent = TmlFiles.State<Transfer>(LoadAll(), "Agent");
			TransferForm form = new TransferForm(agent);
			this.Run(form, delegate
			{
				Find<ComboBox>(form, "transferType").SelectedItem = TransferTypeEnum.Blind;
				// Choosing a blind transfer hides the DTMF termination box while the form is still
				// open.
				Assert.False(Find<TextBox>(form, "dtmfTermination").Visible);
				TypeInto(form, "destination", "tel:5550199");
			});
			Assert.Equal(TransferTypeEnum.Blind, agent.Type);
			Assert.Equal("tel:5550199", agent.Destination);
		}

		[Fact]
		public void DecisionForm_Count_SetsDecision()
		{
			Decision check = TmlFiles.State<Decision>(LoadAll(), "Check");
			DecisionForm form = new DecisionForm(check);
			this.Run(form, delegate { TypeInto(form, "count", "5"); });
			Assert.Equal(5, check.Count);
		}

		[Fact]
		public void DataTransitionForm_Default_SetsTransition_AndHidesCondition()
		{
			DataTransition more = Link<DataTransition>(LoadAll(), "More");
			DataTransitionForm form = new DataTransitionForm(more);
			this.Run(form, delegate
			{
				// The title names the source and target states.
				Assert.Equal("Check -> Survey", form.Text);
				Find<CheckBox>(form, "defaultTransition").Checked = true;
				Assert.False(Find<TextBox>(form, "condition").Visible);
			});
			Assert.True(more.Default);
		}

		[Fact]
		public void RecoTransitionForm_NameAndResult_SetTransition()
		{
			RecoTransition agent = Link<RecoTransition>(LoadAll(), "Agent");
			RecoTransitionForm form = new RecoTransitionForm(agent);
			this.Run(form, delegate
			{
				Assert.Equal("Menu -> Agent", form.Text);
				TypeInto(form, "transitionName", "Operator");
				TypeInto(form, "grammarResult", "operator");
				TypeInto(form, "dtmf", "*0");
			});
			Assert.Equal("Operator", agent.Name);
			Assert.Equal("operator", agent.GrammarResult);
			Assert.Equal("*0", agent.DTMF);
			// Label is built from the name and the DTMF in brackets, so both edits show in it.
			Assert.Equal("Operator [*0]", agent.Label);
		}

		[Fact]
		public void TransitionForm_CodeStub_SetsTransition()
		{
			Transition welcome = Transition.GetLinkToTarget(TmlFiles.State<Presentation>(LoadAll(), "Welcome"));
			TransitionForm form = new TransitionForm(welcome);
			this.Run(form, delegate { Find<CheckBox>(form, "jsCodeStub").Checked = false; });
			Assert.False(welcome.CreateCodeStub);
		}

		[Fact]
		public void FetchForm_OnSubDialog_SetsItsFields()
		{
			SubDialog survey = TmlFiles.State<SubDialog>(LoadAll(), "Survey");
			FetchForm form = new FetchForm(survey);
			this.Run(form, delegate
			{
				TypeInto(form, "nameList", "caller score");
				Find<CheckBox>(form, "gobackPassThru").Checked = false;
			});
			Assert.Equal("caller score", survey.NameList);
			Assert.False(survey.GobackPassThru);
		}

		[Fact]
		public void AudioForm_Add_AddsAudioToTheLanguage()
		{
			Presentation welcome = TmlFiles.State<Presentation>(LoadAll(), "Welcome");
			AudioPresentation english = welcome.PresentationBases.OfType<AudioPresentation>().Single();
			AudioForm form = new AudioForm(welcome);
			this.Run(form, delegate { Click(form, "add"); });
			// Add appends a second audio entry to the English presentation, and the new entry
			// holds one item.
			Assert.Equal(2, english.Audio.Count);
			Assert.Equal(1, english.Audio[1].Count);
		}

		[Fact]
		public void AudioBuilderForm_Ok_BuildsContentAndSegments()
		{
			Audio audio = TmlFiles.State<Presentation>(LoadAll(), "Welcome").PresentationBases.OfType<AudioPresentation>().Single().Audio[0];
			AudioBuilderForm form = new AudioBuilderForm(audio);
			this.Run(form, delegate
			{
				TypeInto(form, "content", "Your balance is [$12.50].");
				// The bracketed amount makes the content two segments, and OK commits it.
				Assert.Equal(2, Find<ListView>(form, "segments").Items.Count);
				Click(form, "ok");
			});
			Assert.Equal("Your balance is [$12.50].", audio.Content);
			// The bracketed amount is written into the audio XML with Money as its library.
			Assert.Contains("<Library>Money</Library>", audio.XML);
		}

		[Fact]
		public void FileViewer_Save_WritesTheFile()
		{
			string file = TmlFiles.TempCopy("one\tuno", "items.txt");
			FileViewer form = new FileViewer(file, "One grammar item per line");
			this.Run(form, delegate
			{
				TypeInto(form, "content", "one\tuno\r\ntwo\tdos");
				Click(form, "save");
			});
			// Lines are joined with CRLF and the file is compared as text, so the viewer must save
			// exactly what was typed.
			Assert.Equal("one\tuno\r\ntwo\tdos", File.ReadAllText(file));
		}

		[Theory]
		[InlineData("Decision", "count", "0", "Count must be an integer [1-9]")]
		[InlineData("Record", "maxSilence", "2000", "Maximum Silence must be an integer [1-1800] seconds")]
		[InlineData("RecoTransition", "dtmf", "12a", "Must be a DTMF string '0-9#* (or empty)'")]
		[InlineData("Fetch", "url", "", "URL must contain a value")]
		public void RejectedValue_ShowsItsMessage_AndLeavesTheModel(string element, string box, string value, string message)
		{
			VoiceApplicationModel model = LoadAll();
			Form form;
			Func<object> read;
			// Each case pairs an editor with a reader for the one model value the rejected input
			// would change.
			switch (element)
			{
				case "Decision":
					Decision check = TmlFiles.State<Decision>(model, "Check");
					form = new DecisionForm(check); read = () => check.Count; break;
				case "Record":
					Record record = TmlFiles.State<Record>(model, "Message");
					form = new RecordForm(record); read = () => record.MaxSilence; break;
				case "RecoTransition":
					RecoTransition agent = Link<RecoTransition>(model, "Agent");
					form = new RecoTransitionForm(agent); read = () => agent.DTMF; break;
				default:
					Fetch lookup = TmlFiles.State<Fetch>(model, "Lookup");
					form = new FetchForm(lookup); read = () => lookup.URL; break;
			}
			// The value is read before the form opens so the test can show it is unchanged
			// afterwards.
			object before = read();
			this.Run(form, delegate
			{
				TypeInto(form, box, value);
				// After rejection the box shows the model's value again while the form is still
				// open.
				Assert.Equal(before.ToString(), Find<TextBox>(form, box).Text);
			});
			// Exactly one message, with the expected text; an unexpected dialog would add a second
			// entry.
			Assert.Equal(new[] { message }, this.messages);
			Assert.Equal(before, read());
		}

		private sealed class Services : IServiceProvider
		{
			private readonly EnvDTE.DTE dte;
			public Services(EnvDTE.DTE dte) { this.dte = dte; }
			/// <summary>
			/// Only a request for the DTE gets an answer; every other service is null.
			/// </summary>
			public object GetService(Type serviceType) { return serviceType == typeof(EnvDTE.DTE) ? this.dte : null; }
		}

		/// <summary>A DTE whose active document is the model file in a project beside it; answers only what UIForm asks.</summary>
		private sealed class FakeDte : RealProxy
		{
			/// <summary>
			/// Handlers keyed by the called member's name; property getters appear as get_ followed
			/// by the property name.
			/// </summary>
			private readonly Dictionary<string, Func<object[], object>> members;

			private FakeDte(Type type, Dictionary<string, Func<object[], object>> members) : base(type) { this.members = members; }

			private static T Of<T>(Dictionary<string, Func<object[], object>> members)
			{
				// The transparent proxy implements interface T and sends every call on it to
				// Invoke.
				return (T)new FakeDte(typeof(T), members).GetTransparentProxy();
			}

			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				Func<object[], object> member;
				if (!this.members.TryGetValue(call.MethodName, out member))
				{
					// A member without a handler fails the call with NotSupportedException naming
					// it, so any further member UIForm asks for shows up in the test.
					return new ReturnMessage(new NotSupportedException(call.MethodName), call);
				}
				// The handler's result becomes the return value; no out arguments are passed back.
				return new ReturnMessage(member(call.Args), null, 0, call.LogicalCallContext, call);
			}

			public static EnvDTE.DTE Make(Func<string> projectFile, Func<string> modelFile, List<string> added)
			{
				// The fakes are chained as UIForm walks them: the DTE's active document, its
				// project item, the containing project with its file name and project items, and
				// AddFromFile on those items.
				EnvDTE.ProjectItems items = Of<EnvDTE.ProjectItems>(new Dictionary<string, Func<object[], object>> { { "AddFromFile", a => { added.Add((string)a[0]); return null; } } });
				EnvDTE.Project project = Of<EnvDTE.Project>(new Dictionary<string, Func<object[], object>> { { "get_FullName", a => projectFile() }, { "get_ProjectItems", a => items } });
				EnvDTE.ProjectItem item = Of<EnvDTE.ProjectItem>(new Dictionary<string, Func<object[], object>> { { "get_ContainingProject", a => project } });
				EnvDTE.Document document = Of<EnvDTE.Document>(new Dictionary<string, Func<object[], object>> { { "get_FullName", a => modelFile() }, { "get_ProjectItem", a => item } });
				return Of<EnvDTE.DTE>(new Dictionary<string, Func<object[], object>> { { "get_ActiveDocument", a => document } });
			}
		}
	}
}
