/*
 * Tests Project by adding concepts, saving the project as a .grxml grammar and loading that file
 * back with PCFGrammar, so each nonterminal's alternatives can be compared as compact text.
 * NewProject gives every test its own temp directory, SaveAndLoad checks the path Save returns and
 * hands back the loaded grammar with its root name, and Describe and Rules turn rules into
 * strings. The cases cover regexp and number-range expansion, spoken ordinals, DTMF keying,
 * rejected input, virtual roots, repeatable saves and copying rules from a library.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using GrammarControls;
using Xunit;
using Rule = GrammarControls.Rule;

namespace GrammarControls.Tests
{
    public class ProjectTests
    {
        static Project NewProject(string name)
        {
            // The path ends with a directory separator because the tests build file names by plain
            // concatenation, as in p.Path + p.Name + ".grxml".
            var p = new Project("session", Path.Combine(Path.GetTempPath(), "project-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar);
            p.Name = name;
            return p;
        }

        // Saves the project and loads the written grammar with PCFGrammar
        static (PCFGrammar, string) SaveAndLoad(Project p, bool dtmf = false, string grammarLib = "")
        {
            // Save returns a relative name built from the session passed to the constructor, so
            // "order" gives "session/order.grxml". Load returns the root token, which ToString
            // turns into its name.
            Assert.Equal("session/" + p.Name + ".grxml", p.Save(dtmf, grammarLib));
            var g = new PCFGrammar(new Lexicon());
            return (g, g.Load(p.Path + p.Name + ".grxml").ToString());
        }

        // A rule's alternatives: words, $ruleref, (alternatives|...), {min-max}
        static string Describe(PCFGrammar g, Rule rule) => string.Join(" ", rule.RHS.Cast<Token>().Select(t =>
            (g.IsAuxListNT(t) ? "(" + string.Join("|", g.GetNonTerminal(t).Rules.Cast<Rule>().Select(r => Describe(g, r))) + ")"
                : t.Kind == Lexicon.Kind.NonTerminal ? "$" + t : t.ToString())
            + (t.RepeatMin != 1 || t.RepeatMax != 1 ? "{" + t.RepeatMin + "-" + t.RepeatMax + "}" : "")));

        /// <summary>
        /// Looks the nonterminal up by its exact name, such as "CAR_1-5", and joins its rules with
        /// " / ".
        /// </summary>
        static string Rules(PCFGrammar g, string name) =>
            string.Join(" / ", g.GetNonTerminal(g.Lexicon.GetItem(name, Lexicon.Kind.NonTerminal)).Rules.Cast<Rule>().Select(r => Describe(g, r)));

        [Fact]
        public void ProjectWithRegexpAndNumberRangeSavesAGrammarThatLoads()
        {
            var p = NewProject("order");
            p.AddConcept("code", Concept.DefinitionType.ALPHANUMERIC_REGEXP, "[AB][0-9]{2}", true);
            p.AddConcept("count", Concept.DefinitionType.NUMBER_RANGE, "95-105", false);
            var (g, root) = SaveAndLoad(p);
            Assert.Equal("code", root);
            // "[AB]" becomes ReNT_0, and "[0-9]{2}" becomes ReNT_1 carrying the fixed repeat
            // {2-2}.
            Assert.Equal("$ReNT_0 $ReNT_1{2-2}", Rules(g, "code"));
            Assert.Equal("A / B", Rules(g, "ReNT_0"));
            Assert.Equal("0 / 1 / 2 / 3 / 4 / 5 / 6 / 7 / 8 / 9", Rules(g, "ReNT_1"));
            // 95 to 99 are "ninety" followed by an inline list of five to nine. 100 to 105 are
            // "one hundred" with an optional $CAR_1-5 ({0-1}), so leaving it out gives 100.
            Assert.Equal("ninety (five|six|seven|eight|nine) / one hundred $CAR_1-5{0-1}", Rules(g, "count"));
            Assert.Equal("one / two / three / four / five", Rules(g, "CAR_1-5"));
        }

        [Fact]
        public void OrdinalsAreSpokenAndDtmfNumbersKeyed()
        {
            var p = NewProject("ordinals");
            var keyed = NewProject("keyed"); // two sessions: each project and each load keep their own lexicon
            p.AddConcept("place", Concept.DefinitionType.ORDINAL_SET, "1, 22, 300", true);
            // 1, 22 and 300 are spoken as first, twenty second and three hundredth.
            Assert.Equal("first / twenty second / three hundredth", Rules(SaveAndLoad(p).Item1, "place"));
            keyed.AddConcept("day", Concept.DefinitionType.NUMBER_RANGE, "8-12", true);
            var g = SaveAndLoad(keyed, true).Item1;
            // With DTMF, 8 and 9 are single keys from ReNT_0, while 10 to 12 are key 1 followed by
            // 0 to 2 from ReNT_1.
            Assert.Equal("$ReNT_0 / 1 $ReNT_1", Rules(g, "day"));
            Assert.Equal("8 / 9", Rules(g, "ReNT_0"));
            Assert.Equal("0 / 1 / 2", Rules(g, "ReNT_1"));
        }

        [Fact]
        public void ProjectRejectsADuplicateNameNoRootAndAnUnknownConcept()
        {
            var p = NewProject("checks");
            p.AddConcept("code", Concept.DefinitionType.NUMBER_SET, "1,2", false);
            // The only concept is not a root, so Save has no root and throws.
            Assert.Throws<NoRootException>(() => p.Save(false, ""));
            Assert.Throws<Exception>(() => p.AddConcept("code", Concept.DefinitionType.NUMBER_SET, "3", true));
            // A repeated name is rejected whether the definition is a string or a table of
            // examples.
            Assert.Throws<Exception>(() => p.AddConcept("code", Concept.DefinitionType.NUMBER_SET, new DataView(new DataTable()), true));
            p.AddConcept("top", Concept.DefinitionType.ALPHANUMERIC_REGEXP, "y", true);
            p.Name = "kept"; // the failed Save above leaves checks.grxml open
            Assert.Equal("one / two", Rules(SaveAndLoad(p).Item1, "code")); // the rejected duplicates keep the first definition
            // Removing a concept that was never added throws.
            Assert.Throws<Exception>(() => p.RemoveConcept("unknown"));
        }

        [Fact]
        public void TwoRootConceptsAreJoinedByAVirtualRoot()
        {
            var p = NewProject("both");
            p.AddConcept("yes", Concept.DefinitionType.ALPHANUMERIC_REGEXP, "y", true);
            p.AddConcept("no", Concept.DefinitionType.ALPHANUMERIC_REGEXP, "n", true);
            var (g, root) = SaveAndLoad(p);
            // Two root concepts give a virtual root named Name + "_VRoot_", with one alternative
            // referring to each root.
            Assert.Equal("both_VRoot_", root);
            Assert.Equal("$yes / $no", Rules(g, root));
        }

        [Fact]
        public void SavingTwiceWritesTheSameGrammar()
        {
            var p = NewProject("twice");
            p.AddConcept("code", Concept.DefinitionType.ALPHANUMERIC_REGEXP, "[AB]", true);
            string file = p.Path + p.Name + ".grxml";
            p.Save(false, "");
            string first = File.ReadAllText(file);
            p.Save(false, "");
            // A second Save of an unchanged project writes exactly the same text.
            Assert.Equal(first, File.ReadAllText(file));
        }

        [Fact]
        public void ExamplesReferringToLibraryRulesCopyThemWithTheirDependencies()
        {
            var p = NewProject("trip");
            string lib = Path.Combine(p.Path, "lib.grxml");
            // In the library, city refers to country, so copying city must bring country along.
            File.WriteAllText(lib, "<grammar><rule id=\"city\">paris <ruleref uri=\"#country\"/></rule><rule id=\"country\">france</rule></grammar>");
            var examples = new DataTable();
            examples.Columns.Add("phrase");
            examples.Columns.Add("si");
            examples.Rows.Add("fly to $city", "trip");
            p.AddConcept("go", Concept.DefinitionType.ALPHANUMERIC_REGEXP, new DataView(examples), true);
            // $city in the example phrase is not defined by any concept, so it is listed as
            // undefined before the save.
            Assert.Equal(new[] { "city" }, p.UndefinedRules);
            var (g, root) = SaveAndLoad(p, false, lib);
            Assert.Equal("fly to $city", Rules(g, "go"));
            Assert.Equal("paris $country", Rules(g, "city"));
            Assert.Equal("france", Rules(g, "country"));
            // The example's "si" value "trip" leads to a trip.grxml file whose tag sets out to
            // "trip".
            Assert.Contains("<tag>out = \"trip\"</tag>", File.ReadAllText(p.Path + "trip.grxml"));
            // Copying the rule from the library at save time leaves it on the undefined list; only
            // removing the concept that refers to it clears the list.
            Assert.Equal(new[] { "city" }, p.UndefinedRules);
            p.RemoveConcept("go");
            Assert.Empty(p.UndefinedRules);
        }
    }
}
