/*
 * Turns one rule definition into token paths and writes them as a single SRGS rule. Regular
 * expressions are parsed on construction and flattened at save time by Alternatives and AddPiece.
 * Number and ordinal ranges become spoken word paths on construction through AddSpokenRange and
 * AddScaled, or keyed digit paths at save time when dtmf is set. Example tables become word paths,
 * each with its own text. Varying parts move into other rules: numeric helpers are registered with
 * the project as further concepts, and character or digit alternatives are stored as project
 * intermediate rules that GroupToken shares by content. Every word goes through the project
 * lexicon, and all paths meet in a PrefixTree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace GrammarControls
{
    /// <summary>
    /// A user defined rule of a Project: a regular expression, a number range or set, an ordinal
    /// range or set, or a list of example phrases. It is parsed when it is made and saved as one
    /// SRGS rule named after it.
    /// </summary>
    public class Concept
    {
        public enum DefinitionType
        {
            ALPHANUMERIC_REGEXP,
            NUMBER_RANGE,
            NUMBER_SET,
            ORDINAL_RANGE,
            ORDINAL_SET
        }

        static readonly string[] _ones = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine",
            "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
        /// <summary>
        /// Indexed by the tens digit; the first two entries are empty because numbers below 20 are
        /// taken whole from _ones.
        /// </summary>
        static readonly string[] _tens = { "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };
        static readonly string[] _ordinalOnes = { "zeroth", "first", "second", "third", "fourth", "fifth", "sixth", "seventh",
            "eighth", "ninth", "tenth", "eleventh", "twelfth", "thirteenth", "fourteenth", "fifteenth", "sixteenth",
            "seventeenth", "eighteenth", "nineteenth" };
        static readonly string[] _ordinalTens = { "", "", "twentieth", "thirtieth", "fortieth", "fiftieth", "sixtieth",
            "seventieth", "eightieth", "ninetieth" };
        // first number, scale and its words of each band of numbers
        static readonly int[] _bandStart = { 0, 100, 1000, 1000000, 1000000000 };
        /// <summary>
        /// A band's scale splits each of its numbers into a head, spoken before the scale word, and
        /// a remainder, spoken after it. For example, 4567 lies in band 2 and splits into 4
        /// thousand and 567.
        /// </summary>
        static readonly int[] _scale = { 1, 100, 1000, 1000000, 1000000000 };
        static readonly string[] _scaleWord = { "", "hundred", "thousand", "million", "billion" };
        static readonly string[] _ordinalScaleWord = { "", "hundredth", "thousandth", "millionth", "billionth" };

        Project _project;
        string _ruleName;
        bool _intermediate;
        RegularExpression _regExpression;
        /// <summary>
        /// Pairs of low and high bounds; a set element n is stored as [n, n].
        /// </summary>
        List<int[]> _ranges;
        /// <summary>
        /// Each entry is an ArrayList of Tokens forming one alternative of the rule; both spoken
        /// numbers and example phrases are stored here.
        /// </summary>
        ArrayList _paths;
        /// <summary>
        /// Holds text for the example paths at the same indexes; number paths have no entry here.
        /// </summary>
        List<string> _pathSI;
        List<string> _referencedNTs;

        /// <summary>
        /// A regular expression is parsed immediately and kept as the only content. Range and set
        /// definitions fill _ranges and, through AddSpokenRange, _paths, and this may register
        /// helper concepts with the project during construction.
        /// </summary>
        public Concept(Project project, string ruleName, DefinitionType type, string definition, bool root, bool intermediate)
        {
            Init(project, ruleName, intermediate);
            if (type == DefinitionType.ALPHANUMERIC_REGEXP)
            {
                RegExpressionParser parser = new RegExpressionParser();
                parser.ParseExpression(definition);
                _regExpression = parser.GetParsedExpression();
                return;
            }

            bool ordinal = type == DefinitionType.ORDINAL_RANGE || type == DefinitionType.ORDINAL_SET;
            if (type == DefinitionType.NUMBER_RANGE || type == DefinitionType.ORDINAL_RANGE)
            {
                // Splitting on '-' leaves no room for a minus sign: "-5-3" yields three parts and
                // is rejected here, while "5-3" passes this check but fails the one below.
                // int.Parse throws on non-numeric parts.
                string[] bounds = definition.Split('-');
                if (bounds.Length != 2)
                    throw new GrammarControlException("The range " + definition + " of the rule " + ruleName + " is not of the form min-max");
                _ranges.Add(new int[] { int.Parse(bounds[0].Trim()), int.Parse(bounds[1].Trim()) });
            }
            else
            {
                // A set such as "1, 5, 9" gives the ranges [1,1], [5,5] and [9,9]; a repeated
                // number is kept as a separate range.
                foreach (string number in definition.Split(','))
                {
                    int n = int.Parse(number.Trim());
                    _ranges.Add(new int[] { n, n });
                }
            }
            foreach (int[] range in _ranges)
            {
                // Negative numbers must be refused here because the word tables are indexed
                // directly by non-negative values.
                if (range[0] < 0 || range[0] > range[1])
                    throw new GrammarControlException("The range " + definition + " of the rule " + ruleName + " is empty or negative");
                AddSpokenRange(range[0], range[1], ordinal);
            }
        }

        /// <summary>
        /// Each row of the view is one phrase. Column 0 is split on whitespace into words, and
        /// column 1, when the table has a second column, supplies the path's text. Rows are read in
        /// the view's order.
        /// </summary>
        public Concept(Project project, string ruleName, DefinitionType type, string definition, DataView examples, bool root, bool intermediate)
        {
            Init(project, ruleName, intermediate);
            bool siColumn = examples.Table.Columns.Count > 1;
            foreach (DataRowView row in examples)
            {
                ArrayList path = new ArrayList();
                foreach (string word in Convert.ToString(row[0]).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                {
                    // "$name" becomes a reference to the rule name, while a lone "$" is kept as an
                    // ordinary word. Each referenced name is recorded only once.
                    if (word.Length > 1 && word[0] == '$')
                    {
                        string nt = word.Substring(1);
                        path.Add(NonTerminalToken(nt));
                        if (!_referencedNTs.Contains(nt))
                            _referencedNTs.Add(nt);
                    }
                    else
                        path.Add(new Token(_project.Lexicon.Add(word, Lexicon.Kind.Terminal)));
                }
                _paths.Add(path);
                // Keeps _pathSI the same length and order as _paths, so Save can pair them by
                // index.
                _pathSI.Add(siColumn ? Convert.ToString(row[1]) : "");
            }
        }

        /// <summary>
        /// Used by both constructors; the lists must exist before AddSpokenRange or the row loop
        /// adds to them.
        /// </summary>
        private void Init(Project project, string ruleName, bool intermediate)
        {
            _project = project;
            _ruleName = ruleName;
            _intermediate = intermediate;
            _ranges = new List<int[]>();
            _paths = new ArrayList();
            _pathSI = new List<string>();
            _referencedNTs = new List<string>();
        }

        /// <summary>
        /// The rules that the example phrases of the concept refer to ($name)
        /// </summary>
        public IEnumerable<string> ReferencedNTs
        {
            get { return _referencedNTs; }
        }

        /// <summary>
        /// Writes the concept as one SRGS rule. Alternatives it shares go to the project's intermediate
        /// rules, the library rules it refers to to the project's library rules.
        /// </summary>
        public void Save(XmlWriter xmlWriter, bool dtmf)
        {
            // Each save uses exactly one source: the parsed expression; otherwise digit paths when
            // dtmf is set and ranges exist; otherwise _paths. A regular expression concept saves
            // the same paths whether or not dtmf is set.
            PrefixTree prefixTree = new PrefixTree();
            if (_regExpression != null)
            {
                foreach (ArrayList path in Alternatives(_regExpression))
                    prefixTree.AddPath(path, 0, "");
            }
            else if (dtmf && _ranges.Count > 0)
            {
                foreach (int[] range in _ranges)
                {
                    // The range is split by digit count so each AddDigitPaths call gets bounds of
                    // equal length; for example, 5-120 gives 5-9, 10-99 and 100-120.
                    for (int length = range[0].ToString().Length; length <= range[1].ToString().Length; length++)
                    {
                        // For one-digit numbers the lower limit is 0 rather than 10^0, so a range
                        // can include 0.
                        int low = Math.Max(range[0], length == 1 ? 0 : (int)Math.Pow(10, length - 1));
                        int high = (int)Math.Min(range[1], Math.Pow(10, length) - 1);
                        AddDigitPaths(prefixTree, low.ToString(), high.ToString());
                    }
                }
            }
            else
            {
                // Spoken number paths have no _pathSI entries, so the index check gives them "".
                for (int i = 0; i < _paths.Count; i++)
                    prefixTree.AddPath((ArrayList)_paths[i], 0, _pathSI.Count > i ? _pathSI[i] : "");
                // Referenced names that are neither concepts of the project nor already listed are
                // added to LibraryRules, each only once.
                foreach (string nt in _referencedNTs)
                {
                    if (_project.GetConcept(nt) == null && !_project.LibraryRules.Contains(nt))
                        _project.LibraryRules.Add(nt);
                }
            }
            prefixTree.SaveSRGS(_ruleName, xmlWriter, _intermediate);
        }

        #region Numbers

        /// <summary>
        /// Adds the spoken forms of the numbers from low to high; the part of a number above its
        /// highest scale (hundred, thousand ...) and the part below it are helper rules when they vary.
        /// </summary>
        private void AddSpokenRange(int low, int high, bool ordinal)
        {
            // Each band is clipped to [low, high]. Band 0 lists every number as its own path, and
            // higher bands are split by their scale. For example, 150-420 in band 1 (scale 100)
            // gives qa=1, ra=50, qb=4 and rb=20. This produces one hundred + 50..99, four hundred
            // + 0..20, and a helper for 2..3 + hundred + 0..99.
            for (int band = 0; band < _bandStart.Length; band++)
            {
                // The last band ends at int.MaxValue, so every non-negative int falls in exactly
                // one band.
                int bandEnd = band + 1 < _bandStart.Length ? _bandStart[band + 1] - 1 : int.MaxValue;
                int a = Math.Max(low, _bandStart[band]);
                int b = Math.Min(high, bandEnd);
                if (a > b)
                    continue;
                if (band == 0)
                {
                    for (int n = a; n <= b; n++)
                        _paths.Add(AddWords(new ArrayList(), ordinal ? OrdinalWords(n) : Words(n)));
                    continue;
                }
                int s = _scale[band];
                int qa = a / s, qb = b / s, ra = a % s, rb = b % s;
                if (qa == qb)
                {
                    AddScaled(qa, qa, ra, rb, band, ordinal);
                    continue;
                }
                // ra > 0 means the first head is only partly covered, and rb < s - 1 means the
                // same of the last head; only the heads between them take the full remainder
                // range.
                if (ra > 0)
                    AddScaled(qa, qa, ra, s - 1, band, ordinal);
                if (rb < s - 1)
                    AddScaled(qb, qb, 0, rb, band, ordinal);
                int q1 = ra > 0 ? qa + 1 : qa;
                int q2 = rb < s - 1 ? qb - 1 : qb;
                if (q1 <= q2)
                    AddScaled(q1, q2, 0, s - 1, band, ordinal);
            }
        }

        /// <summary>
        /// Adds the numbers q * scale + r for q in [q1,q2] and r in [r1,r2]
        /// </summary>
        private void AddScaled(int q1, int q2, int r1, int r2, int band, bool ordinal)
        {
            // The head is always spoken as a cardinal, even in ordinals ("two hundredth"); several
            // heads are placed in a helper rule.
            ArrayList head = new ArrayList();
            if (q1 == q2)
                AddWords(head, Words(q1));
            else
                head.Add(NonTerminalToken(Helper(q1, q2, false)));

            // A remainder of 0 gets its own path in ordinals, the "...hundredth" form. In
            // cardinals the bare "...hundred" path is added only when 0 is the sole remainder,
            // because otherwise the optional remainder below covers it.
            if (ordinal && r1 == 0)
                _paths.Add(AddWords((ArrayList)head.Clone(), _ordinalScaleWord[band]));
            else if (r1 == 0 && r2 == 0)
                _paths.Add(AddWords((ArrayList)head.Clone(), _scaleWord[band]));
            if (r2 == 0)
                return;

            ArrayList path = AddWords((ArrayList)head.Clone(), _scaleWord[band]);
            // A remainder of 0 was handled above, so the spoken remainder starts at 1.
            int low = Math.Max(r1, 1);
            // In a cardinal range starting at remainder 0, even a single remainder goes through a
            // helper so that it can be made optional; 100-101 becomes "one hundred" followed by an
            // optional rule for 1.
            if (low == r2 && (r1 > 0 || ordinal))
                AddWords(path, ordinal ? OrdinalWords(low) : Words(low));
            else
            {
                Token rest = NonTerminalToken(Helper(low, r2, ordinal));
                // The optional remainder lets this same path also say "four hundred" for a
                // remainder of 0.
                if (r1 == 0 && !ordinal)
                    rest.SetRepeat(0, 1, rest.RepeatProb);
                path.Add(rest);
            }
            _paths.Add(path);
        }

        /// <summary>
        /// Helpers are ordinary concepts added through the project, so building them runs
        /// AddSpokenRange again. Their ranges are either quotients or remainders below the scale
        /// that produced them. A single value uses a set definition, and a span uses "low-high".
        /// </summary>
        private string Helper(int low, int high, bool ordinal)
        {
            if (low == high)
                return _project.AddConcept(ordinal ? DefinitionType.ORDINAL_SET : DefinitionType.NUMBER_SET, low.ToString());
            return _project.AddConcept(ordinal ? DefinitionType.ORDINAL_RANGE : DefinitionType.NUMBER_RANGE, low + "-" + high);
        }

        /// <summary>
        /// Splits on single spaces, and each word is looked up in or added to the lexicon as a
        /// terminal. Returns the same list so calls can be chained.
        /// </summary>
        private ArrayList AddWords(ArrayList path, string words)
        {
            foreach (string word in words.Split(' '))
                path.Add(new Token(_project.Lexicon.Add(word, Lexicon.Kind.Terminal)));
            return path;
        }

        /// <summary>
        /// Requires n &gt;= 0. For example, 1234 falls in band 2 and gives "one thousand", followed
        /// by Words(234), which is "two hundred thirty four".
        /// </summary>
        private static string Words(int n)
        {
            if (n < 100)
                return n < 20 ? _ones[n] : _tens[n / 10] + (n % 10 > 0 ? " " + _ones[n % 10] : "");
            int band = _bandStart.Length - 1;
            while (n < _bandStart[band])
                band--;
            int r = n % _scale[band];
            return Words(n / _scale[band]) + " " + _scaleWord[band] + (r > 0 ? " " + Words(r) : "");
        }

        /// <summary>
        /// Only the last word becomes ordinal: 21 gives "twenty first", 30 "thirtieth", 200 "two
        /// hundredth" and 1203 "one thousand two hundred third".
        /// </summary>
        private static string OrdinalWords(int n)
        {
            if (n < 100)
            {
                if (n < 20)
                    return _ordinalOnes[n];
                return n % 10 == 0 ? _ordinalTens[n / 10] : _tens[n / 10] + " " + _ordinalOnes[n % 10];
            }
            int band = _bandStart.Length - 1;
            while (n < _bandStart[band])
                band--;
            int r = n % _scale[band];
            if (r == 0)
                return Words(n / _scale[band]) + " " + _ordinalScaleWord[band];
            return Words(n / _scale[band]) + " " + _scaleWord[band] + " " + OrdinalWords(r);
        }

        /// <summary>
        /// Adds the keyed digits of the numbers from low to high, both with the same number of digits
        /// </summary>
        private void AddDigitPaths(PrefixTree prefixTree, string low, string high)
        {
            // Counts the length of the common prefix of low and high.
            int i = 0;
            while (i < low.Length && low[i] == high[i])
                i++;
            // The zero tail after the first differing digit; low.Length - i - 1 is -1 when the
            // strings are equal, hence Max.
            string rest = new string('0', Math.Max(low.Length - i - 1, 0));
            // One path is enough when the bounds are equal, or when they differ in one digit with
            // only zeros after it in low and only nines after it in high. For example, 200-399
            // becomes [2-3] followed by any digit twice.
            if (i == low.Length || (low.Substring(i + 1) == rest && high.Substring(i + 1) == rest.Replace('0', '9')))
            {
                ArrayList path = new ArrayList();
                foreach (char c in low.Substring(0, i))
                    path.Add(new Token(_project.Lexicon.Add(c.ToString(), Lexicon.Kind.Terminal)));
                if (i < low.Length)
                {
                    path.Add(DigitGroup(low[i], high[i]));
                    if (rest.Length > 0)
                    {
                        Token anyDigit = DigitGroup('0', '9');
                        anyDigit.SetRepeat(rest.Length, rest.Length, anyDigit.RepeatProb);
                        path.Add(anyDigit);
                    }
                }
                prefixTree.AddPath(path, 0, "");
                return;
            }
            // Otherwise the range is split at the differing digit into up to three pieces, each
            // handled again. For example, 123-456 gives 123-199, 200-399 and 400-456. The middle
            // piece is skipped when the two digits are adjacent, and the first and last pieces
            // share a longer prefix.
            string prefix = low.Substring(0, i);
            AddDigitPaths(prefixTree, low, prefix + low[i] + rest.Replace('0', '9'));
            if (high[i] - low[i] > 1)
                AddDigitPaths(prefixTree, prefix + (char)(low[i] + 1) + rest, prefix + (char)(high[i] - 1) + rest.Replace('0', '9'));
            AddDigitPaths(prefixTree, prefix + high[i] + rest, high);
        }

        /// <summary>
        /// A single digit gives the terminal itself; otherwise the result is a shared intermediate
        /// rule with one alternative per digit.
        /// </summary>
        private Token DigitGroup(char from, char to)
        {
            if (from == to)
                return new Token(_project.Lexicon.Add(from.ToString(), Lexicon.Kind.Terminal));
            ArrayList alternatives = new ArrayList();
            for (char c = from; c <= to; c++)
                alternatives.Add(new ArrayList(new Token[] { new Token(_project.Lexicon.Add(c.ToString(), Lexicon.Kind.Terminal)) }));
            return GroupToken(alternatives);
        }

        #endregion

        #region Regular expressions

        /// <summary>
        /// The token paths of the branches of a regular expression
        /// </summary>
        private ArrayList Alternatives(RegularExpression regExpression)
        {
            // Builds one path per '|' branch, with the pieces in order.
            ArrayList paths = new ArrayList();
            for (int i = 0; i < regExpression.GetBranchesCount(); i++)
            {
                ExpressionBranch branch = regExpression.GetBranch(i);
                ArrayList path = new ArrayList();
                for (int j = 0; j < branch.GetPiecesCount(); j++)
                    AddPiece(path, branch.GetPiece(j));
                paths.Add(path);
            }
            return paths;
        }

        private void AddPiece(ArrayList path, ExpressionPiece piece)
        {
            ExpressionAtom atom = piece.GetAtom();
            ExpressionQuantifier quantifier = piece.GetQuantifier();
            Token token;
            if (atom is RegularExpression)
            {
                ArrayList alternatives = Alternatives((RegularExpression)atom);
                // A group with one branch and no quantifier adds nothing, so its tokens are
                // inlined. With a quantifier it becomes a rule, so the repeat applies to the whole
                // group.
                if (alternatives.Count == 1 && quantifier == null)
                {
                    path.AddRange((ArrayList)alternatives[0]);
                    return;
                }
                token = GroupToken(alternatives);
            }
            else if (atom is ExpressionChar)
            {
                token = new Token(_project.Lexicon.Add(((ExpressionChar)atom).GetChar().ToString(), Lexicon.Kind.Terminal));
            }
            else if (atom is ExpressionCharGroup)
            {
                ExpressionCharGroup group = (ExpressionCharGroup)atom;
                // Each element is expanded into one alternative per character, so [a-z] yields 26
                // alternatives.
                group.Normalize();
                ArrayList alternatives = new ArrayList();
                foreach (ExpressionGroupElement element in group.GetElementsVector())
                {
                    char from, to;
                    if (element is ExpressionCharRange)
                    {
                        from = ((ExpressionCharRange)element).GetCharFrom();
                        to = ((ExpressionCharRange)element).GetCharTo();
                    }
                    else
                        from = to = ((ExpressionChar)element).GetChar();
                    // Uses an int counter so that a range ending at U+FFFF terminates; a char
                    // counter would wrap to 0.
                    for (int c = from; c <= to; c++)
                        alternatives.Add(new ArrayList(new Token[] { new Token(_project.Lexicon.Add(((char)c).ToString(), Lexicon.Kind.Terminal)) }));
                }
                // A one-character group becomes the terminal itself rather than a rule.
                token = alternatives.Count == 1 ? (Token)((ArrayList)alternatives[0])[0] : GroupToken(alternatives);
            }
            else
                throw new GrammarControlException("The rule " + _ruleName + " has a regular expression element that cannot be saved");

            // A max of -1 means unbounded. A piece without a quantifier keeps the token's own
            // repeat.
            if (quantifier is ExpressionQuantRange)
                token.SetRepeat(((ExpressionQuantRange)quantifier).GetMin(), ((ExpressionQuantRange)quantifier).GetMax(), token.RepeatProb);
            else if (quantifier is ExpressionQuantValue)
                token.SetRepeat(((ExpressionQuantValue)quantifier).GetValue(), ((ExpressionQuantValue)quantifier).GetValue(), token.RepeatProb);
            path.Add(token);
        }

        #endregion

        /// <summary>
        /// A reference to the intermediate rule of the given alternatives, shared by equal alternatives
        /// </summary>
        private Token GroupToken(ArrayList alternatives)
        {
            // The key lists each token's ID and repeat bounds path by path in order, so identical
            // alternatives anywhere in the project map to one rule. [ab] and [ba] give different
            // keys.
            List<string> pathKeys = new List<string>();
            foreach (ArrayList path in alternatives)
            {
                List<string> tokenKeys = new List<string>();
                foreach (Token t in path)
                    tokenKeys.Add(t.ID + ":" + t.RepeatMin + ":" + t.RepeatMax);
                pathKeys.Add(string.Join(" ", tokenKeys.ToArray()));
            }
            string key = string.Join("|", pathKeys.ToArray());
            string groupName;
            if (!_project.RuleHash.TryGetValue(key, out groupName))
            {
                // A new group is recorded both in RuleHash, for reuse, and in IntermediateRules,
                // under its lexicon entry.
                groupName = _project.NewGroupName();
                _project.RuleHash[key] = groupName;
                _project.IntermediateRules[_project.Lexicon.Add(groupName, Lexicon.Kind.NonTerminal)] = alternatives;
            }
            return NonTerminalToken(groupName);
        }

        private Token NonTerminalToken(string ruleName)
        {
            return new Token(_project.Lexicon.Add(ruleName, Lexicon.Kind.NonTerminal));
        }
    }
}
