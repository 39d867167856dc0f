using System;
using System.Collections;
using System.Linq;
using GrammarControls;

// Short example of the GrammarControls library. Each option is one job, done in the order given:
//   -grammar <file.grxml>      load an SRGS grammar, print its public rules with alternatives and weights
//   -save <file.grxml>         save the grammar loaded last, load the saved file again and print it
//   -lexicon <words.txt>       load a lexicon (one word a line)
//   -translate "<sentence>"    translate a sentence through the lexicon (unknown words become <unk>)
//   -regex "<expression>"      parse an XML Schema regular expression, print its normalized character groups
//   -project <file.grxml>      build a grammar from two concepts (a regular expression, a number range), save it, load it
static class Program
{
    static PCFGrammar grammar;
    static Lexicon lexicon;

    static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "-grammar": LoadGrammar(value); break;
                case "-save":
                    grammar.Save(value);
                    Console.WriteLine("saved to " + value + ", loaded again:");
                    LoadGrammar(value);
                    break;
                case "-lexicon":
                    lexicon = new Lexicon();
                    Console.WriteLine(value + ": " + lexicon.Load(value, Lexicon.Kind.Terminal) + " words");
                    break;
                case "-translate":
                    Console.WriteLine(string.Join(" ", lexicon.Translate(value, false).Cast<LexicalItem>()));
                    break;
                case "-regex":
                    var parser = new RegExpressionParser();
                    parser.ParseExpression(value);
                    Console.WriteLine(value + " => " + Show(parser.GetParsedExpression()));
                    break;
                case "-project":
                    var project = new Project("example", System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(value)) + System.IO.Path.DirectorySeparatorChar);
                    project.Name = System.IO.Path.GetFileNameWithoutExtension(value);
                    project.AddConcept("flight", Concept.DefinitionType.ALPHANUMERIC_REGEXP, "[A-Z]{2}[0-9]{3,4}", true);
                    project.AddConcept("seats", Concept.DefinitionType.NUMBER_RANGE, "1-250", true);
                    Console.WriteLine("project saved as " + project.Save(false, "") + ", loaded:");
                    LoadGrammar(project.Path + project.Name + ".grxml");
                    break;
                default:
                    Console.Error.WriteLine("unknown option " + args[i]);
                    return 1;
            }
        }
        return 0;
    }

    static void LoadGrammar(string file)
    {
        grammar = new PCFGrammar(new Lexicon());
        Console.WriteLine(file + ": root " + grammar.Load(file));
        foreach (LexicalItem name in grammar.PublicRules)
            Console.WriteLine("  " + name + " = " + Show(grammar.GetNonTerminal(name).Rules, true));
    }

    // alternatives of a non-terminal: "a b [0.7] | c [0.3]"
    static string Show(ArrayList rules, bool weights) => string.Join(" | ", rules.Cast<Rule>().Select(r =>
        string.Join(" ", r.RHS.Cast<Token>().Select(Show)) + (weights && rules.Count > 1 ? " [" + r.Prob + "]" : "")));

    static string Show(Token t)
    {
        string s = grammar.IsAuxListNT(t) ? "( " + Show(grammar.GetNonTerminal(t).Rules, true) + " )"
            : grammar.IsAuxItemNT(t) ? "( " + Show(grammar.GetNonTerminal(t).Rules, false) + " )"
            : t.Kind == Lexicon.Kind.NonTerminal ? "$" + t : t.ToString();
        return t.RepeatMin == 1 && t.RepeatMax == 1 ? s : s + "<" + t.RepeatMin + "-" + t.RepeatMax + ">";
    }

    // branches of a regular expression: "[a-c x] {2,4} | ( ... )"
    static string Show(RegularExpression expression) => string.Join(" | ", Enumerable.Range(0, expression.GetBranchesCount())
        .Select(b => expression.GetBranch(b)).Select(branch => string.Join(" ", Enumerable.Range(0, branch.GetPiecesCount())
        .Select(p => Show(branch.GetPiece(p).GetAtom()) + Show(branch.GetPiece(p).GetQuantifier())))));

    static string Show(ExpressionAtom atom)
    {
        if (atom is RegularExpression expression) return "( " + Show(expression) + " )";
        if (atom is ExpressionChar c) return Show(c.GetChar());
        var group = (ExpressionCharGroup)atom;
        group.Normalize();
        var elements = group.GetElementsVector().Select(e => e is ExpressionCharRange r
            ? new[] { r.GetCharFrom(), r.GetCharTo() } : new[] { ((ExpressionChar)e).GetChar() }).OrderBy(e => e[0]).ToList();
        return "[" + string.Join(" ", elements.Take(8).Select(e => e.Length == 1 ? Show(e[0]) : Show(e[0]) + "-" + Show(e[1])))
            + (elements.Count > 8 ? " ... (" + elements.Count + " in all)" : "") + "]";
    }

    static string Show(char c) => c > ' ' && c < 0x7F ? c.ToString() : "&#x" + ((int)c).ToString("X4") + ";";

    static string Show(ExpressionQuantifier q) => q is ExpressionQuantRange r ? "{" + r.GetMin() + "," + (r.GetMax() < 0 ? "" : r.GetMax().ToString()) + "}"
        : q is ExpressionQuantValue v ? "{" + v.GetValue() + "}" : "";
}
