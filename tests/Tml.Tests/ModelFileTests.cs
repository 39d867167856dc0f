/*
 * Tests that a .tml model and its .diagram file load into a fresh store through the shared
 * TmlFiles helpers, with every state kind, link kind and shape carrying the expected properties. A
 * save followed by a reload must give the same text dump. A missing or empty diagram file must
 * still leave exactly one shape per element, and malformed input must fail with a message and
 * return no model. Each Load builds a new store, so no test sees another test's elements.
 */
using System.IO;
using System.Linq;
using System.Text;
using Caldetix.Studio.Tml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;
using Record = Caldetix.Studio.Tml.Record;
using static Tml.Tests.TmlFiles;

namespace Tml.Tests
{
	/// <summary>Opening and saving a .tml model with its .diagram (DocData.Load / Save).</summary>
	public class ModelFileTests
	{
		/// <summary>
		/// Joins every serialization message into one string, so a failed assertion shows why
		/// loading or saving failed.
		/// </summary>
		private static string Messages(SerializationResult result)
		{
			return string.Join("\n", result.Select(m => m.ToString()));
		}

		[Fact]
		public void LoadsEveryStateAndLinkKindWithItsDiagram()
		{
			// Reads All.tml and All.tml.diagram from the Data folder next to the test assembly.
			VoiceApplicationModel model = Load(DataFile("All.tml"), out SerializationResult result, out Store store);

			Assert.False(result.Failed, Messages(result));
			// Names are sorted before comparing, so the check does not depend on the order in
			// which the file lists its states.
			Assert.Equal(new[] { "Agent", "Billing", "Bye", "Check", "Lookup", "Menu", "Message", "Start", "Survey", "Welcome" }, model.States.Select(s => s.Name).OrderBy(n => n));

			// State<T> throws unless exactly one state of that kind has that name, so each lookup
			// also proves there is no duplicate.
			Transfer agent = State<Transfer>(model, "Agent");
			Assert.Equal(("tel:5550100", TransferTypeEnum.Bridge, "hold.wav", "#", "stop", "Agent Error"),
				(agent.Destination, agent.Type, agent.TransferAudio, agent.DTMFTermination, agent.VoiceTermination, agent.ErrorHandler.Name));
			Decision check = State<Decision>(model, "Check");
			// Count is a short in the model, so the literal 2 is cast to make the tuple element
			// types equal for Assert.Equal.
			Assert.Equal((DecisionTypeEnum.xTimesThru, (short)2, true, "0.75"), (check.Type, check.Count, check.Global, check.ConfidenceThreshold));
			Fetch lookup = State<Fetch>(model, "Lookup");
			Assert.Equal(("http://localhost/lookup", "account", "wait.wav", false, "Lookup Error"), (lookup.URL, lookup.NameList, lookup.FetchAudio, lookup.GobackPassThru, lookup.ErrorHandler.Name));
			SubDialog survey = State<SubDialog>(model, "Survey");
			Assert.Equal(("http://localhost/survey", true, "Survey Error"), (survey.URL, survey.GobackPassThru, survey.ErrorHandler.Name));
			Record message = State<Record>(model, "Message");
			Assert.Equal((false, (short)3, (short)60, "Message Error"), (message.Beep, message.MaxSilence, message.MaxDuration, message.ErrorHandler.Name));
			Assert.Equal(ExitTypeEnum.Reprompt, State<Exit>(model, "Bye").Type);
			UserInput menu = State<UserInput>(model, "Menu");
			Assert.Equal((UserInputTypeEnum.ConfidenceBasedConfirmation, GobackStopsHereEnum.End, "p=1", "Confidence Based Confirmation"),
				(menu.Type, menu.GobackStopsHere, menu.Properties, menu.Confirmation.Name));
			Presentation welcome = State<Presentation>(model, "Welcome");
			// Presentation bases keep the file's order: audio, then web, then mobile.
			Assert.Equal(new[] { "AudioPresentation", "WebPresentation", "MobilePresentation" }, welcome.PresentationBases.Select(p => p.GetType().Name));
			Assert.Equal("Welcome.", ((AudioPresentation)welcome.PresentationBases[0]).Audio.Single().Content);
			AudioPresentation menuAudio = (AudioPresentation)menu.PresentationBases.Single();
			Assert.Equal(new[] { GrammarModeEnum.Voice, GrammarModeEnum.Dtmf }, menuAudio.Grammars.Select(g => g.Mode).ToArray());
			Assert.Equal(((short)2, true), (menuAudio.Audio.Single().Count, menuAudio.Audio.Single().Mark));

			// links
			Assert.Same(welcome, State<Start>(model, "Start").Target);
			Assert.True(Transition.GetLinkToTarget(welcome).CreateCodeStub);
			Assert.Same(State<Exit>(model, "Bye"), menu.ErrorHandler.Target);
			// GetLink finds the one reco link between this source and target, which carries its
			// own name, grammar result and DTMF key.
			RecoTransition toAgent = RecoTransition.GetLink(menu, agent);
			Assert.Equal(("Agent", "agent", "0", true), (toAgent.Name, toAgent.GrammarResult, toAgent.DTMF, toAgent.CreateCodeStub));
			// The menu has three outgoing transitions in all.
			Assert.Equal(3, menu.Targets.Count);
			DataTransition more = DataTransition.GetLink(check, survey);
			Assert.Equal(("More", "retries < 2", false), (more.Name, more.Condition, more.Default));
			Assert.True(DataTransition.GetLink(check, State<Module>(model, "Billing")).Default);
			Assert.Equal(2, State<Exit>(model, "Bye").DataSources.Count);

			// shapes
			TmlDiagram diagram = DiagramOf(model);
			// Each state kind maps to its own shape class; Decision and Fetch use
			// DataDecisionShape and DataFetchShape.
			Assert.Equal(new[] { typeof(StartShape), typeof(PresentationShape), typeof(UserInputShape), typeof(RecordShape), typeof(DataDecisionShape), typeof(DataFetchShape), typeof(SubDialogShape), typeof(TransferShape), typeof(ModuleShape), typeof(ExitShape) },
				new State[] { State<Start>(model, "Start"), welcome, menu, message, check, lookup, survey, agent, State<Module>(model, "Billing"), State<Exit>(model, "Bye") }.Select(s => ShapeOf(s).GetType()));
			// The stored bounds survive loading exactly: x 4.5, y 2, width 1.3 and height 0.5.
			Assert.Equal(new RectangleD(4.5, 2, 1.3, 0.5), ShapeOf(survey).AbsoluteBounds);
			Assert.IsType<ErrorHandlerShape>(ShapeOf(menu.ErrorHandler));
			// Error handler and confirmation shapes are nested in the shape of the state that
			// embeds them, not placed on the diagram itself.
			Assert.Same(ShapeOf(menu), ShapeOf(menu.ErrorHandler).ParentShape);
			Assert.Same(ShapeOf(agent), ShapeOf(agent.ErrorHandler).ParentShape);
			Assert.Same(ShapeOf(menu), ShapeOf(menu.Confirmation).ParentShape);
			Assert.IsType<TransitionConnector>(ShapeOf(Transition.GetLinkToTarget(welcome)));
			Assert.IsType<MultiPathTransitionConnector>(ShapeOf(toAgent));
			Assert.IsType<MultiPathTransitionConnector>(ShapeOf(more));
			// Thirteen connectors sit directly on the diagram, the same count expected when shapes
			// are created without a diagram file.
			Assert.Equal(13, diagram.NestedChildShapes.OfType<BinaryLinkShape>().Count());
		}

		[Fact]
		public void SavingAndLoadingAgainGivesTheSameModelAndShapes()
		{
			// The rename is committed before saving, so the reloaded dump matches only if this
			// in-memory change was written out.
			VoiceApplicationModel model = Load(DataFile("All.tml"), out SerializationResult result, out Store store);
			using (Transaction t = store.TransactionManager.BeginTransaction("Rename"))
			{
				State<UserInput>(model, "Menu").Confirmation.Name = "Check Choice";
				t.Commit();
			}
			// An empty Model.tml in a fresh temp folder, which the save overwrites, so nothing is
			// written beside the data files.
			string file = TempCopy("");
			SerializationResult saved = new SerializationResult();

			// Model and diagram are written to the same pair of paths that Load reads back: file
			// and file + ".diagram".
			TmlSerializationHelper.Instance.SaveModelAndDiagram(saved, model, file, DiagramOf(model), file + ".diagram", Encoding.UTF8, true);
			VoiceApplicationModel again = Load(file, out SerializationResult reloaded, out Store store2);

			Assert.False(saved.Failed, Messages(saved));
			Assert.False(reloaded.Failed, Messages(reloaded));
			// Dump lists states, links, embedded children and top-level shapes with their bounds,
			// so any lost property or moved shape changes the string.
			Assert.Equal(Dump(model), Dump(again));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AModelWithoutADiagramGetsOneShapePerElement(bool emptyDiagramFile)
		{
			// The model text is copied into a fresh folder that holds no .diagram file.
			string file = TempCopy(File.ReadAllText(DataFile("All.tml")));
			// With true an empty .diagram file exists, with false there is none; both cases must
			// load without failure.
			if (emptyDiagramFile) File.WriteAllText(file + ".diagram", "");

			VoiceApplicationModel model = Load(file, out SerializationResult result, out Store store);

			Assert.False(result.Failed, Messages(result));
			// Collects every element that should get a shape: the states, their embedded error
			// handlers and confirmations, all links leaving states, and the link leaving each user
			// input's error handler when it has a target.
			ModelElement[] elements = model.States.Cast<ModelElement>()
				.Concat(model.States.SelectMany(s => Children(s)).Where(c => c is ErrorHandler || c is Confirmation))
				.Concat(model.States.SelectMany(s => DomainRoleInfo.GetElementLinks<TransitionBase>(s, TransitionBase.SourceStateDomainRoleId)))
				.Concat(model.States.OfType<UserInput>().Select(u => u.ErrorHandler).Where(e => e.Target != null).Select(e => (ModelElement)Transition.GetLinkToTarget(e)))
				.ToArray();
			// 10 states, 6 embedded handlers and confirmations, 12 links from states and 1 link
			// from an error handler give 29 elements.
			Assert.Equal(10 + 6 + 12 + 1, elements.Length);
			// Each element must have exactly one presentation, so creating the shapes produced no
			// duplicates.
			Assert.All(elements, e => Assert.Single(PresentationViewsSubject.GetPresentation(e)));
			// 10 state shapes plus 13 connectors at top level; the 6 embedded shapes are nested
			// and not counted here.
			Assert.Equal(10 + 13, DiagramOf(model).NestedChildShapes.Count);
		}

		/// <summary>
		/// The first text never closes its start element, so the XML breaks at the closing states
		/// tag; the second is well formed, but its exit moniker refers to an Id that no element in
		/// the file has.
		/// </summary>
		[Theory]
		[InlineData("<voiceApplicationModel dslVersion=\"1.0.0.0\" Id=\"00000000-0000-4000-8000-000000000001\"><states><start Id=\"00000000-0000-4000-8000-000000000010\" name=\"Start\"></states></voiceApplicationModel>", "'states'")]
		[InlineData("<voiceApplicationModel dslVersion=\"1.0.0.0\" Id=\"00000000-0000-4000-8000-000000000001\"><states><start Id=\"00000000-0000-4000-8000-000000000010\" name=\"Start\"><target><transition><exitMoniker Id=\"00000000-0000-4000-8000-0000000000ff\" /></transition></target></start></states></voiceApplicationModel>", "0000000000ff")]
		public void ABrokenFileGivesMessagesAndNoModel(string text, string named)
		{
			// On failure Load returns null, and at least one message must name the offending tag
			// or Id.
			VoiceApplicationModel model = Load(TempCopy(text), out SerializationResult result, out Store store);

			Assert.Null(model);
			Assert.True(result.Failed);
			Assert.Contains(result, m => m.ToString().Contains(named));
		}
	}
}
