/*
 * Tests the model's rules without a diagram or file: validation messages, the links
 * TransitionBuilder creates or refuses, toolbox items merging into a model, what a delete takes
 * along, and the AudioTransaction and GrammarTransaction editing objects. Models are built in a
 * NewStore store inside a committed transaction. Errors then validates that store for one category
 * and strips each message's prefix, so assertions compare only the text. Drop reaches the toolbox
 * prototype's non-public merge methods through reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Caldetix.Studio.Tml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Xunit;
using Record = Caldetix.Studio.Tml.Record;
using static Tml.Tests.TmlFiles;

namespace Tml.Tests
{
	/// <summary>Validation, connecting states, toolbox drops and the audio/grammar editing objects.</summary>
	public class ModelRuleTests
	{
		/// <summary>
		/// Names the state before adding it to the model's States and returns it typed, so the
		/// caller can keep setting it up; it must run inside an open transaction.
		/// </summary>
		private static T Add<T>(VoiceApplicationModel model, T state, string name) where T : State
		{
			state.Name = name;
			model.States.Add(state);
			return state;
		}

		/// <summary>
		/// Validates the whole store for the given categories and returns the error texts.
		/// </summary>
		private static string[] Errors(Store store, ValidationCategories categories)
		{
			ValidationController controller = new ValidationController();
			controller.Validate(store, categories);
			// a message reads "Error <code>: <description>"
			return controller.ErrorMessages.Select(m => m.ToString()).Select(m => m.Substring(m.IndexOf(": ") + 2)).ToArray();
		}

		[Fact]
		public void ValidateStatesReportsWhatABrokenModelBreaks()
		{
			Store store = NewStore();
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				VoiceApplicationModel model = new VoiceApplicationModel(store);
				Add(model, new Start(store), "Start");
				Exit bye = Add(model, new Exit(store), "Bye");
				Decision decision = Add(model, new Decision(store), "Same");
				// "same" differs from "Same" only in case, and the duplicate-name check still
				// reports it.
				Fetch fetch = Add(model, new Fetch(store), "same");
				fetch.ErrorHandler = new ErrorHandler(store);
				// Two default links leaving one decision break the one-default rule.
				new DataTransition(decision, bye).Default = true;
				new DataTransition(decision, fetch).Default = true;
				Transfer transfer = Add(model, new Transfer(store), "Agent");
				// A blind transfer may have no outgoing transition, so the transition to Bye below
				// is reported.
				transfer.Type = TransferTypeEnum.Blind;
				transfer.ErrorHandler = new ErrorHandler(store);
				new Transition(transfer, bye);
				UserInput menu = Add(model, new UserInput(store), "Menu");
				// Both reco transitions use DTMF 9, so the second one is reported against the
				// first.
				new RecoTransition(menu, bye) { Name = "Quit", DTMF = "9" };
				new RecoTransition(menu, transfer) { Name = "Agent", DTMF = "9" };
				t.Commit();
			}

			// Only the Menu category runs, and Contains is used so that further reports do not
			// fail the test.
			string[] errors = Errors(store, ValidationCategories.Menu);

			Assert.Contains("State name: 'same' is used more than once.", errors);
			Assert.Contains("'Start' must have at least 1 outbound transition.", errors);
			Assert.Contains("'Same' must have one default transition.", errors);
			Assert.Contains("'same' must have a URL.", errors);
			Assert.Contains("'Agent' transfer state must have a destination.", errors);
			Assert.Contains("'Agent' cannot have more than 0 outbound transitions.", errors);
			Assert.Contains("Reco transition 'Agent' cannot use the same DTMF as 'Quit'.", errors);
			// Bye, an exit with only incoming links, must produce no message of its own.
			Assert.DoesNotContain(errors, e => e.StartsWith("'Bye'"));
		}

		[Fact]
		public void MultiplicityChecksReportAMissingErrorHandlerOrPresentation()
		{
			Store store = NewStore();
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				VoiceApplicationModel model = new VoiceApplicationModel(store);
				Add(model, new UserInput(store), "Ask");
				Add(model, new Record(store), "Rec").PresentationBases.Add(new AudioPresentation(store));
				Add(model, new Fetch(store), "Get");
				Add(model, new Transfer(store), "Call");
				Fetch complete = Add(model, new Fetch(store), "Fine");
				complete.ErrorHandler = new ErrorHandler(store);
				t.Commit();
			}

			// The Save category runs the multiplicity checks on embedded children.
			string[] errors = Errors(store, ValidationCategories.Save);

			// Ordinal sorting makes the expected order independent of validation order. Fine has a
			// handler and Rec has a presentation base, so neither is reported for those, while Ask
			// is reported both as a UserInput and as a Presentation with no bases.
			Assert.Equal(new[] { "Fetch 'Get' has no ErrorHandler.", "Presentation 'Ask' has no PresentationBases.", "Record 'Rec' has no ErrorHandler.", "Transfer 'Call' has no ErrorHandler.", "UserInput 'Ask' has no ErrorHandler." },
				errors.OrderBy(e => e, StringComparer.Ordinal));
		}

		[Fact]
		public void TransitionBuilderConnectsEachSourceKindWithItsLinkAndRefusesWhatItsRulesRefuse()
		{
			Store store = NewStore();
			using (Transaction t = store.TransactionManager.BeginTransaction("connect"))
			{
				VoiceApplicationModel model = new VoiceApplicationModel(store);
				Start start = Add(model, new Start(store), "Start");
				Presentation welcome = Add(model, new Presentation(store), "Welcome");
				UserInput menu = Add(model, new UserInput(store), "Menu");
				menu.ErrorHandler = new ErrorHandler(store);
				Decision check = Add(model, new Decision(store), "Check");
				Transfer bridge = Add(model, new Transfer(store), "Bridge");
				Transfer blind = Add(model, new Transfer(store), "Blind");
				blind.Type = TransferTypeEnum.Blind;
				Exit bye = Add(model, new Exit(store), "Bye");

				// Connect chooses the link class from the source: a plain Transition from a
				// presentation or transfer, a RecoTransition from a user input, and a
				// DataTransition from a decision.
				Assert.IsType<Transition>(TransitionBuilder.Connect(welcome, menu));
				Assert.IsType<RecoTransition>(TransitionBuilder.Connect(menu, check));
				Assert.IsType<DataTransition>(TransitionBuilder.Connect(check, bye));
				Assert.IsType<Transition>(TransitionBuilder.Connect(bridge, bye));
				Assert.Same(menu, welcome.Target);

				Assert.True(TransitionBuilder.CanAcceptSourceAndTarget(menu, bye));      // many reco transitions...
				Assert.False(TransitionBuilder.CanAcceptSourceAndTarget(menu, check));   // ...but one per target
				Assert.True(TransitionBuilder.CanAcceptSourceAndTarget(check, menu));
				Assert.False(TransitionBuilder.CanAcceptSourceAndTarget(welcome, bye));  // one transition from a presentation
				Assert.False(TransitionBuilder.CanAcceptSource(bridge));                 // or from a transfer
				Assert.False(TransitionBuilder.CanAcceptSource(blind));                  // and none from a blind transfer
				Assert.False(TransitionBuilder.CanAcceptSource(bye));
				// Start can never be a target, whether from itself or from a decision; an error
				// handler can be a source but not a target.
				Assert.False(TransitionBuilder.CanAcceptSourceAndTarget(start, start));
				Assert.False(TransitionBuilder.CanAcceptSourceAndTarget(check, start));
				Assert.False(TransitionBuilder.CanAcceptSourceAndTarget(start, menu.ErrorHandler));
				Assert.True(TransitionBuilder.CanAcceptSourceAndTarget(menu.ErrorHandler, bye));
				t.Commit();
			}
		}

		/// <summary>Drops a toolbox item on a model as the designer's diagram view does (the stand-in's merge is internal).</summary>
		private static bool Drop(ModelingToolboxItem item, ModelElement target, bool merge)
		{
			// Prototype and the merge methods are not public, so they are looked up with NonPublic
			// as well as Public instance flags.
			const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			object prototype = typeof(ModelingToolboxItem).GetProperty("Prototype", Internal).GetValue(item, null);
			// A null prototype or a refusal from CanMergeInto gives false; with merge false only
			// the check runs and the model is left unchanged.
			if (prototype == null || !(bool)prototype.GetType().GetMethod("CanMergeInto", Internal).Invoke(prototype, new object[] { target })) return false;
			if (merge) prototype.GetType().GetMethod("MergeInto", Internal).Invoke(prototype, new object[] { target });
			return true;
		}

		[Fact]
		public void AToolboxPrototypeOfEachStateMergesIntoAModelWithItsErrorHandlerAndAudio()
		{
			// A ServiceContainer with no services registered is enough to create the items.
			var items = new TmlToolboxHelper(new System.ComponentModel.Design.ServiceContainer()).CreateToolboxItems();
			Store store = NewStore();
			VoiceApplicationModel model;
			using (Transaction t = store.TransactionManager.BeginTransaction("drop"))
			{
				model = new VoiceApplicationModel(store);
				// Ten items merge, one per state kind; the eleventh counted below does not merge
				// into a model.
				Assert.Equal(10, items.Count(i => Drop(i, model, true)));
				// Once one Start has merged, a second Start is refused.
				Assert.False(Drop(items.First(i => i.DisplayName == "Start"), model, false));   // one Start only
				t.Commit();
			}

			Assert.Equal(11, items.Count);
			Assert.Equal(new[] { "Decision", "Exit", "Fetch", "Module", "Presentation", "Record", "Start", "SubDialog", "Transfer", "UserInput" }, model.States.Select(s => s.GetType().Name).OrderBy(n => n));
			// Each state kind that needs an error handler arrives with one named Default Error
			// Handler.
			Assert.Equal(new[] { "Fetch", "Record", "SubDialog", "Transfer", "UserInput" },
				model.States.Where(s => Children(s).OfType<ErrorHandler>().Any(e => e.Name == "Default Error Handler")).Select(s => s.GetType().Name).OrderBy(n => n));
			// Record and UserInput are Presentations too, and each of these three kinds arrives
			// with exactly one audio presentation; Single throws if there are none or several.
			Assert.Equal(new[] { "Presentation", "Record", "UserInput" },
				model.States.OfType<Presentation>().Where(p => p.PresentationBases.OfType<AudioPresentation>().Single().Modality == "Audio").Select(s => s.GetType().Name).OrderBy(n => n));
		}

		[Fact]
		public void DeletingAStateDeletesWhatItEmbedsAndItsLinksButNotTheModel()
		{
			VoiceApplicationModel model = Load(DataFile("All.tml"), out SerializationResult result, out Store store);
			UserInput menu = State<UserInput>(model, "Menu");
			// Captured before the delete so that IsDeleted can be checked on each of them once the
			// menu is gone.
			ModelElement[] embedded = { menu.ErrorHandler, menu.Confirmation, menu.PresentationBases[0], ((AudioPresentation)menu.PresentationBases[0]).Grammars[0] };
			Transfer agent = State<Transfer>(model, "Agent");
			// Only the agent's handler is deleted directly; the agent itself must go with it.
			ErrorHandler agentError = agent.ErrorHandler;

			using (Transaction t = store.TransactionManager.BeginTransaction("delete"))
			{
				menu.Delete();
				agentError.Delete();   // an error handler takes its owner along (TmlDeleteClosure)
				t.Commit();
			}

			Assert.False(model.IsDeleted);
			Assert.All(embedded, e => Assert.True(e.IsDeleted));
			Assert.True(agent.IsDeleted);
			// Menu and Agent are gone and every other state remains.
			Assert.Equal(new[] { "Billing", "Bye", "Check", "Lookup", "Message", "Start", "Survey", "Welcome" }, model.States.Select(s => s.Name).OrderBy(n => n));
			// Links to or from the deleted states are removed, leaving Welcome with no target and
			// Message with no reco sources.
			Assert.Null(State<Presentation>(model, "Welcome").Target);
			Assert.Empty(State<Record>(model, "Message").RecoSources);
		}

		/// <summary>
		/// Builds a model holding one Presentation named Main Menu that has an empty audio
		/// presentation, and returns that audio presentation; the grammar test takes its default
		/// file name from that state name.
		/// </summary>
		private static AudioPresentation NewAudioPresentation(out Store store)
		{
			store = NewStore();
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				VoiceApplicationModel model = new VoiceApplicationModel(store);
				AudioPresentation ap = new AudioPresentation(store);
				Add(model, new Presentation(store), "Main Menu").PresentationBases.Add(ap);
				t.Commit();
				return ap;
			}
		}

		[Fact]
		public void AudioContentIsParsedIntoSegmentsAndStaleSegmentsAreDropped()
		{
			AudioTransaction audio = new AudioTransaction(NewAudioPresentation(out Store store));

			// Braces and square brackets mark variable segments such as {John} and [$12.50]; the
			// text around them becomes other segments, with "Hello" split off as a coart segment.
			audio.Content = "Hello {John} your balance is [$12.50]. Call us";
			// The segments are stored as XML in Audio.XML and read back with XmlSerializer.
			AudioContents first = (AudioContents)new XmlSerializer(typeof(AudioContents)).Deserialize(new StringReader(audio.Audio.XML));
			audio.Content = "Call us";
			AudioContents second = (AudioContents)new XmlSerializer(typeof(AudioContents)).Deserialize(new StringReader(audio.Audio.XML));

			// Each segment is written as Content:Type:CoArt:Library, so {John} is a kVariable from
			// Proper Names with no coart.
			Assert.Equal(new[] { "Hello:kCoart:propername:", "{John}:kVariable::Proper Names", "your balance is:kStatic::", "[$12.50]:kVariable::Money", "Call us:kStatic::" },
				first.AudioSegments.Select(s => s.Content + ":" + s.Type + ":" + s.CoArt + ":" + s.Library));
			Assert.Null(first.AudioSegments[1].BulkAudioFilename);
			// A variable segment's URL is the lowercase hex MD5 of its text, taken in the default
			// encoding, followed by .wav.
			string md5 = string.Concat(MD5.Create().ComputeHash(Encoding.Default.GetBytes("[$12.50]")).Select(b => b.ToString("x2")));
			Assert.Equal(md5 + ".wav", first.AudioSegments[3].URL);
			Assert.Equal("Call us", audio.Audio.Content);
			// After the content is replaced, only the new segment remains, at position 0.
			Assert.Equal(new[] { "Call us:0" }, second.AudioSegments.Select(s => s.Content + ":" + s.Position));
		}

		[Fact]
		public void GrammarTypeAndModeRenameTheGrammarFile()
		{
			GrammarTransaction grammar = new GrammarTransaction(NewAudioPresentation(out Store store));
			// The default input is built from the presentation name: Main Menu becomes main_menu,
			// followed by -voice.grxml.
			Assert.Equal("main_menu-voice.grxml", grammar.Input);

			grammar.Input = "yes-voice.grxml";
			// A mode change keeps a typed base name and swaps only the mode part, so
			// yes-voice.grxml becomes yes-dtmf.grxml.
			grammar.Mode = GrammarModeEnum.Dtmf;
			Assert.Equal("yes-dtmf.grxml", grammar.Input);
			// A type change rebuilds the name from the presentation, with .txt for an item list.
			grammar.Type = GrammarTypeEnum.ItemList;
			Assert.Equal("main_menu-dtmf.txt", grammar.Input);
			grammar.Type = GrammarTypeEnum.URL;
			grammar.Mode = GrammarModeEnum.Voice;
			Assert.Equal("http://", grammar.Input);
		}
	}
}
