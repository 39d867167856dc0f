/*
 * Parses regular expressions with RegExpressionParser and inspects the first branch's pieces, each
 * an atom with a quantifier. Chars renders a character group as sorted single characters and
 * from-to ranges, so the checks don't depend on the order the parser stores elements. Tests cover
 * class subtraction, a Unicode category, quantifiers, parenthesized alternatives, \d and \D, and
 * unterminated classes or groups throwing RegexpParsingException.
 */
using System.Linq;
using GrammarControls;
using Xunit;

namespace GrammarControls.Tests
{
    public class RegExpressionParserTests
    {
        static ExpressionBranch Parse(string expression)
        {
            var parser = new RegExpressionParser();
            parser.ParseExpression(expression);
            // Only branch 0 is returned, so top-level alternatives after the first are never
            // inspected here.
            return parser.GetParsedExpression().GetBranch(0);
        }

        // The characters of a normalized group, in order: "a-c,x"
        static string Chars(ExpressionAtom atom) => string.Join(",", ((ExpressionCharGroup)atom).GetElementsVector()
            .Select(e => e is ExpressionCharRange r ? new[] { r.GetCharFrom(), r.GetCharTo() } : new[] { ((ExpressionChar)e).GetChar() })
            .OrderBy(c => c[0]).Select(c => c.Length == 1 ? c[0].ToString() : c[0] + "-" + c[1]));

        [Fact]
        public void ParsesClassWithRangeSubtractionCategoryAndQuantifier()
        {
            ExpressionBranch branch = Parse(@"[a-z-[aeiou]]{2,4}\p{Lu}");
            Assert.Equal(2, branch.GetPiecesCount());
            // Subtracting the vowels splits a-z into the five gaps around them.
            Assert.Equal("b-d,f-h,j-n,p-t,v-z", Chars(branch.GetPiece(0).GetAtom()));
            var quantifier = (ExpressionQuantRange)branch.GetPiece(0).GetQuantifier();
            Assert.Equal(new[] { 2, 4 }, new[] { quantifier.GetMin(), quantifier.GetMax() });
            // \p{Lu} expands to the uppercase-letter category, so only its leading ranges are
            // checked.
            Assert.StartsWith("A-Z,\u00C0-\u00D6,\u00D8-\u00DE,\u0100,", Chars(branch.GetPiece(1).GetAtom()));
        }

        [Fact]
        public void QuantifierKeepsTheNextAtom()
        {
            ExpressionBranch branch = Parse("a*b");
            Assert.Equal(2, branch.GetPiecesCount());
            // The quantifier * attaches to a, and b still becomes a piece of its own.
            Assert.Equal('b', ((ExpressionChar)branch.GetPiece(1).GetAtom()).GetChar());
        }

        [Fact]
        public void ParenthesesMakeAGroupOfBranches()
        {
            ExpressionBranch branch = Parse("(ab|c)d");
            Assert.Equal(2, branch.GetPiecesCount());
            Assert.Equal(2, ((RegularExpression)branch.GetPiece(0).GetAtom()).GetBranchesCount());
            Assert.Equal('d', ((ExpressionChar)branch.GetPiece(1).GetAtom()).GetChar());
        }

        [Fact]
        public void RepeatedEscapeGetsItsOwnGroup()
        {
            ExpressionBranch branch = Parse(@"[\dx]\d\D");
            // \d inside a class and \d on its own each yield a group starting with 0-9, while \D
            // yields a group that is not positive.
            Assert.StartsWith("0-9,x,", Chars(branch.GetPiece(0).GetAtom()));
            Assert.StartsWith("0-9,", Chars(branch.GetPiece(1).GetAtom()));
            Assert.True(((ExpressionCharGroup)branch.GetPiece(1).GetAtom()).IsPositive());
            Assert.False(((ExpressionCharGroup)branch.GetPiece(2).GetAtom()).IsPositive());
        }

        [Fact]
        public void SubtractionSplitsEveryRange()
        {
            // b-y removes the tail of a-c and the head of x-z, leaving a and z.
            Assert.Equal("a,z", Chars(Parse("[a-cx-z-[b-y]]").GetPiece(0).GetAtom()));
        }

        [Fact]
        public void UnterminatedClassThrows()
        {
            Assert.Throws<RegexpParsingException>(() => Parse("[a-z"));
            Assert.Throws<RegexpParsingException>(() => Parse("(ab"));
        }
    }
}
