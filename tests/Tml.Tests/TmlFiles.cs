/*
 * Shared helpers for the TML test classes, imported with using static. They locate data files next
 * to the test assembly, write throwaway files into fresh temp folders, build stores holding both
 * domain models, and load a model with its diagram through TmlSerializationHelper. Lookup helpers
 * find a model's diagram, a named state or an element's single shape. Dump turns a model and its
 * top-level shapes into sorted text, so two models can be compared as strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Caldetix.Studio.Tml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

// The designer runs on one thread: its generated code keeps lazily built static tables (TmlDomainModel's
// element maps, the serializer lookups), so the test classes do not run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tml.Tests
{
	/// <summary>Loads and saves .tml files the way the designer's doc data does.</summary>
	internal static class TmlFiles
	{
		public static string DataFile(string name)
		{
			// CodeBase: the test runner may run a shadow copy of the assembly
			return Path.Combine(Path.GetDirectoryName(new Uri(typeof(TmlFiles).Assembly.CodeBase).LocalPath), "Data", name);
		}

		/// <summary>
		/// Every call makes a new GUID-named folder, so files from different calls never collide
		/// and file + ".diagram" is unique as well.
		/// </summary>
		public static string TempCopy(string text, string name = "Model.tml")
		{
			string dir = Path.Combine(Path.GetTempPath(), "tmltests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, name);
			File.WriteAllText(file, text);
			return file;
		}

		public static Store NewStore()
		{
			// The core design surface model is registered alongside the TML model so diagrams and
			// shapes can live in the store, and diagram rules are enabled before anything loads.
			Store store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(TmlDomainModel));
			TmlDomainModel.EnableDiagramRules(store);
			return store;
		}

		public static VoiceApplicationModel Load(string file, out SerializationResult result, out Store store)
		{
			store = NewStore();
			result = new SerializationResult();
			// The diagram is always read from file + ".diagram"; the result collects every message
			// from both reads.
			return TmlSerializationHelper.Instance.LoadModelAndDiagram(result, store, file, file + ".diagram", null, null);
		}

		public static TmlDiagram DiagramOf(VoiceApplicationModel model)
		{
			// Throws unless the model has exactly one TmlDiagram.
			return PresentationViewsSubject.GetPresentation(model).OfType<TmlDiagram>().Single();
		}

		public static T State<T>(VoiceApplicationModel model, string name) where T : State
		{
			return model.States.OfType<T>().Single(s => s.Name == name);
		}

		public static ShapeElement ShapeOf(ModelElement element)
		{
			// Throws unless the element has exactly one shape.
			return PresentationViewsSubject.GetPresentation(element).OfType<ShapeElement>().Single();
		}

		/// <summary>A text picture of a model and its diagram: elements, properties, links, shapes and bounds.</summary>
		public static string Dump(VoiceApplicationModel model)
		{
			StringBuilder sb = new StringBuilder();
			// States sorted by name and links sorted by target name give the same text whatever
			// order the store keeps.
			foreach (State state in model.States.OrderBy(s => s.Name))
			{
				DumpElement(sb, state, "");
				foreach (TransitionBase link in DomainRoleInfo.GetElementLinks<TransitionBase>(state, TransitionBase.SourceStateDomainRoleId).OrderBy(l => l.TargetState.Name))
				{
					DumpElement(sb, link, "  -> " + link.TargetState.Name + " ");
				}
				foreach (ModelElement child in Children(state))
				{
					DumpElement(sb, child, "  ");
					foreach (ModelElement grandChild in Children(child))
					{
						DumpElement(sb, grandChild, "    ");
					}
				}
			}
			// Shapes are sorted by type, bounds and element, and child lists are sorted too, so
			// two diagrams with equal shapes dump identically.
			foreach (ShapeElement shape in DiagramOf(model).NestedChildShapes.OrderBy(s => s.GetType().Name + s.AbsoluteBounds + Describe(s.ModelElement)))
			{
				sb.AppendLine(shape.GetType().Name + " " + shape.AbsoluteBounds + " " + Describe(shape.ModelElement) + " " +
					string.Join(",", shape.RelativeChildShapes.Select(c => c.GetType().Name + ":" + Describe(c.ModelElement)).OrderBy(c => c)));
			}
			return sb.ToString();
		}

		/// <summary>The embedded children of a state or presentation base.</summary>
		public static ModelElement[] Children(ModelElement element)
		{
			// One level only: a presentation's bases, an audio presentation's audio and grammars,
			// plus an error handler and a confirmation when they are set.
			var children = new System.Collections.Generic.List<ModelElement>();
			Presentation presentation = element as Presentation;
			if (presentation != null) children.AddRange(presentation.PresentationBases.Cast<ModelElement>());
			AudioPresentation audio = element as AudioPresentation;
			if (audio != null) { children.AddRange(audio.Audio.Cast<ModelElement>()); children.AddRange(audio.Grammars.Cast<ModelElement>()); }
			// Found by reflection, so any element type with an ErrorHandler property is covered.
			System.Reflection.PropertyInfo handler = element.GetType().GetProperty("ErrorHandler");
			if (handler != null && handler.GetValue(element, null) != null) children.Add((ModelElement)handler.GetValue(element, null));
			UserInput userInput = element as UserInput;
			if (userInput != null && userInput.Confirmation != null) children.Add(userInput.Confirmation);
			return children.ToArray();
		}

		private static string Describe(ModelElement element)
		{
			State state = element as State;
			if (state != null) return state.Name;
			TransitionBase link = element as TransitionBase;
			if (link != null) return link.SourceState.Name + ">" + link.TargetState.Name;
			// Null gives "-", and other elements give their type name.
			return element == null ? "-" : element.GetType().Name;
		}

		private static void DumpElement(StringBuilder sb, ModelElement element, string prefix)
		{
			sb.Append(prefix).Append(element.GetType().Name).Append(' ');
			foreach (System.Reflection.PropertyInfo property in element.GetType().GetProperties().OrderBy(p => p.Name))
			{
				Type t = property.PropertyType;
				// Writes only indexer-free properties declared in the TML namespace whose type is
				// string, bool, short or an enum, so store-level data and references stay out of
				// the dump.
				if (property.GetIndexParameters().Length == 0 && property.DeclaringType.Namespace == typeof(State).Namespace
					&& (t == typeof(string) || t == typeof(bool) || t == typeof(short) || t.IsEnum))
				{
					sb.Append(property.Name).Append('=').Append(property.GetValue(element, null)).Append(' ');
				}
			}
			sb.AppendLine();
		}
	}
}
