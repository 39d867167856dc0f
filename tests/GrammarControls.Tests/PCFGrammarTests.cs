/*
 * Loads grammar files into PCFGrammar and checks the rules built from them by rendering each rule
 * as a compact string. One-of lists and parenthesized items become auxiliary non-terminals, which
 * Describe expands inline so the expected strings read like the source. Other tests cover rule
 * references to another file, forward references to local rules, a Save then Load round trip, and
 * GetTriggedRules, which returns dotted rules for the rules a given non-terminal starts.
 */
using System;
using System.IO;
using System.Linq;
using GrammarControls;
using Xunit;

namespace GrammarControls.Tests
{
    public class PCFGrammarTests
    {
        static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        // A rule's right-hand side: words, (alternatives:weight|...), (item), $ruleref, {min-max}p<repeat prob>
        static string Describe(PCFGrammar g, Rule rule) => string.Join(" ", rule.RHS.Cast<Token>().Select(t =>
        {
            // Auxiliary list non-terminals print each alternative with its probability after a
            // colon; an auxiliary item non-terminal's single rule is taken at index 0; any other
            // non-terminal gets a $ prefix.
            string s = g.IsAuxListNT(t) ? "(" + string.Join("|", g.GetNonTerminal(t).Rules.Cast<Rule>().Select(r => Describe(g, r) + ":" + r.Prob)) + ")"
                : g.IsAuxItemNT(t) ? "(" + Describe(g, (Rule)g.GetNonTerminal(t).Rules[0]) + ")"
                : t.Kind == Lexicon.Kind.NonTerminal ? "$" + t : t.ToString();
            // The repeat suffix is printed only when the range is not exactly once: tea repeated 1
            // to 2 times with probability 0.5 prints tea{1-2}p0.5.
            return t.RepeatMin != 1 || t.RepeatMax != 1 ? s + "{" + t.RepeatMin + "-" + t.RepeatMax + "}p" + t.RepeatProb : s;
        }));

        /// <summary>
        /// Each rule of the named non-terminal is rendered, and the alternatives are joined with '
        /// / '.
        /// </summary>
        static string DescribeRule(PCFGrammar g, string name) =>
            string.Join(" / ", g.GetNonTerminal(g.Lexicon.GetItem(name, Lexicon.Kind.NonTerminal)).Rules.Cast<Rule>().Select(r => Describe(g, r)));

        [Fact]
        public void LoadReadsWeightsOneOfAndRulerefToAnotherFile()
        {
            var g = new PCFGrammar(new Lexicon());
            LexicalItem root = g.Load(Data("order.grxml"));
            Assert.Equal("order", root.ToString());
            Assert.Equal("i want (coffee:0.7|tea{1-2}p0.5:0.3) (very much){0-1}p0.4 $please", DescribeRule(g, "order"));
            Assert.Equal("please{0-1}p0.5", DescribeRule(g, "please"));
            // PublicRules lists the root first and then the rule loaded from the referenced file.
            Assert.Equal(new[] { "order", "please" }, g.PublicRules.Cast<LexicalItem>().Select(i => i.ToString()));

            // a rule refers to a local rule defined further down, before a rule that loads another file
            var lex = new Lexicon();
            var g2 = new PCFGrammar(lex);
            Assert.Equal("top", g2.Load(Data("forward.grxml")).ToString());
            Assert.Equal("$x then $y", DescribeRule(g2, "top"));
            Assert.Equal("a / b c", DescribeRule(g2, "x"));
            // Assert.Single also proves that x starts exactly one rule, the one whose left-hand
            // side is top.
            DottedRule triggered = Assert.Single(g2.GetTriggedRules(lex.GetItem("x", Lexicon.Kind.NonTerminal)).Cast<DottedRule>());
            Assert.Equal("top", triggered.Rule.LHS.ToString());
        }

        [Fact]
        public void SavedGrammarLoadsAgainWithSameRulesAndWeights()
        {
            var g = new PCFGrammar(new Lexicon());
            g.Load(Data("order.grxml"));
            string saved = Path.Combine(Path.GetTempPath(), "order-saved.grxml");
            g.Save(saved);

            var g2 = new PCFGrammar(new Lexicon());
            Assert.Equal("order", g2.Load(saved).ToString());
            Assert.Equal("i want (coffee:0.7|tea{1-2}p0.5:0.3) (very much){0-1}p0.4 $please", DescribeRule(g2, "order"));
            Assert.Equal("please{0-1}p0.5", DescribeRule(g2, "please"));
        }

        [Fact]
        public void FileReferencedAgainAfterNestedLoadGivesItsRoot()
        {
            var g = new PCFGrammar(new Lexicon());
            g.Load(Data("meal.grxml"));
            Assert.Equal("$drink and cake $please", DescribeRule(g, "meal"));
        }

        [Fact]
        public void GetTriggedRulesFindsRulesStartedByANonTerminal()
        {
            var lex = new Lexicon();
            var g = new PCFGrammar(lex);
            g.Load(Data("chain.grxml"));
            LexicalItem f = lex.GetItem("f", Lexicon.Kind.NonTerminal);
            // The check expects non-terminal indices to come after every terminal's index.
            Assert.True(f.Index >= lex.Size(Lexicon.Kind.Terminal));
            DottedRule triggered = Assert.Single(g.GetTriggedRules(f).Cast<DottedRule>());
            Assert.Equal("e", triggered.Rule.LHS.ToString());
        }
    }
}
