/*
 * Exercises Lexicon: Load returns the number of words it kept from a word file, Translate maps
 * words it doesn't know to <unk>, and only Terminal items count as n-gram features.
 */
using System;
using System.IO;
using System.Linq;
using GrammarControls;
using Xunit;

namespace GrammarControls.Tests
{
    public class LexiconTests
    {
        [Fact]
        public void LoadSkipsCommentsAndBlanksAndTranslateMarksUnknownWords()
        {
            var lex = new Lexicon();
            Assert.Equal(3, lex.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "words.txt"), Lexicon.Kind.Terminal));
            // Translate splits the phrase on spaces; juice is expected to be missing from
            // words.txt, so it comes back as <unk>.
            var words = lex.Translate("tea juice water", false).Cast<LexicalItem>().Select(i => i.ToString());
            Assert.Equal(new[] { "tea", "<unk>", "water" }, words);
        }

        [Fact]
        public void OnlyTerminalsAreNGramFeatures()
        {
            var lex = new Lexicon();
            Assert.True(lex.Add("coffee", Lexicon.Kind.Terminal).IsNGramFeature);
            Assert.False(lex.Add("drink", Lexicon.Kind.NonTerminal).IsNGramFeature);
        }
    }
}
