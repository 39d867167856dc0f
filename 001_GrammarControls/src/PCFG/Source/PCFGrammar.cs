/*
 * Builds a probabilistic context-free grammar from SRGS-style XML grammar files and writes it back
 * out as SRGS XML. Load walks a file and hands each rule element to ReadRule, which calls
 * ReadSequence and ReadAlternatives recursively. Nested one-of lists and repeated multi-token
 * items become generated helper non-terminals, and a ruleref to another file loads that file
 * recursively. Non-terminals live in two index-addressed lists keyed by their lexicon index.
 * MapRules rebuilds the trigger tables (dotted rules keyed by the terminal or non-terminal that
 * activates them) that GetTriggedRules serves; Load calls it only when the outermost load
 * finishes, so it has to be called again after grammar edits. The parameterless constructor leaves
 * every field null, so Init must run before any other member is used.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using System.IO;

	/*
	* PCF grammar
	* essentially it holds list of non-terminals, and a rule map (it is a rule
	* organized by first token)
	*/

namespace GrammarControls
{
    public class PCFGrammar
    {
        /// <summary>
        /// Shared with callers; every LexicalItem handled here gets its Kind and Index from this
        /// lexicon.
        /// </summary>
        private Lexicon lexicon;
        /// <summary>
        /// Non-terminals of kind NonTerminal, stored at the position equal to their lexicon index;
        /// unused or removed positions hold null.
        /// </summary>
        private ArrayList fixed_nonterminals;
        /// <summary>
        /// Non-terminals of kind DynamicNT, indexed the same way as fixed_nonterminals; exposed
        /// live through DynamicNonTerminals.
        /// </summary>
        protected ArrayList dynamic_nonterminals;

        /// <summary>
        /// Maps the full path of each loaded grammar file to its load-order number, which is also
        /// its position in grammarRoots.
        /// </summary>
        private Hashtable loadedGrammar;
        /// <summary>
        /// Root rule name of each loaded file, in load order; holds Lexicon.DummyNonterminal while
        /// a file is still being parsed or when it has no root attribute.
        /// </summary>
        private ArrayList grammarRoots;
        /// <summary>
        /// Working directories saved by Load; it is non-empty exactly while a Load is in progress,
        /// so nested loads can tell they are not outermost.
        /// </summary>
        private Stack directoryStack;
        /// <summary>
        /// One ArrayList of dotted rules per terminal, positioned by terminal index and sized to
        /// the lexicon's terminal count when MapRules last ran.
        /// </summary>
        private ArrayList terminalActivatedRules;

        /// <summary>
        /// Suffix counters for generated names: ImmedList0, ImmedList1, ... and ImmedItem0, ...;
        /// they only grow, so names from this instance never repeat.
        /// </summary>
        private int listSymbolCnt;		// count symbols generated dynamically
        private int itemSymbolCnt;

        public PCFGrammar()
        {
        }

        /// <summary>
        /// Rejects a null lexicon up front, then defers all set-up to Init.
        /// </summary>
        public PCFGrammar(Lexicon lexi)
        {
            if ( lexi == null )
                throw new System.ArgumentException("Invalid null lexicon to construct a PCFGrammar");
            Init(lexi);
        }

        /// <summary>
        /// Replaces every list and table with a fresh empty one, so calling it again discards all
        /// rules and loaded-file records while keeping the new lexicon.
        /// </summary>
        public void Init(Lexicon lexi)
        {
            if ( lexi == null )
                throw new System.ArgumentException("Invalid null lexicon to initialize a PCFG grammar");
            lexicon = lexi;
            fixed_nonterminals = new ArrayList();
            dynamic_nonterminals = new System.Collections.ArrayList();
            terminalActivatedRules = new ArrayList();

            loadedGrammar = new Hashtable();
            grammarRoots = new ArrayList();
            directoryStack = new Stack();

            // With no non-terminals yet, this only creates one empty trigger list per terminal
            // already in the lexicon.
            this.MapRules();
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes by callers affect the grammar.
        /// </summary>
        public ArrayList DynamicNonTerminals
        {
            get { return dynamic_nonterminals; }
        }

        /// <summary>
        /// Rebuilds the trigger tables from scratch: clears the terminal table and every
        /// non-terminal's activated rules, sizes the terminal table to the current terminal count,
        /// then lets each non-terminal register its rules, passing this grammar so it can call back
        /// into it. Terminals added to the lexicon after this call have no slot until it runs
        /// again.
        /// </summary>
        public void MapRules()
        {
            // Clearing first keeps rules from being registered twice when MapRules is called
            // repeatedly.
            this.terminalActivatedRules.Clear();
            foreach ( NonTerminal nt in fixed_nonterminals )
                if ( null != nt ) nt.ActivatedRules.Clear();
            int n = lexicon.Size(Lexicon.Kind.Terminal);
            for ( int i = 0; i < n; i++ )
                terminalActivatedRules.Add(new ArrayList());

            foreach ( NonTerminal nt in fixed_nonterminals )
            {
                if ( null == nt ) continue;
                nt.MapRules(this);
            }
        }

        /// <summary>
        /// Adds a dotted rule to the trigger list of item: a terminal uses its slot in
        /// terminalActivatedRules, a fixed non-terminal stores it on the NonTerminal object. Any
        /// other kind is ignored. The slot must already exist, so a terminal index past the table
        /// built by MapRules, or a null non-terminal slot, fails at this point.
        /// </summary>
        public void AddRuleMap(LexicalItem item, DottedRule drule)
        {
            if ( null == item )
                throw new System.ArgumentException("Invalid null LexicalItem for the key of rule map");
            if ( null == drule )
                throw new System.ArgumentException("Invalid null dotted rules for the value of rule map");

            if ( Lexicon.Kind.Terminal == item.Kind )
            {
                ArrayList rules = (ArrayList)terminalActivatedRules[item.Index];
                rules.Add(drule);
            }
            else if ( Lexicon.Kind.NonTerminal == item.Kind )
            {
                NonTerminal nonterm = (NonTerminal)fixed_nonterminals[item.Index];
                nonterm.AddActivatedRule(drule);
            }
        }

        /// <summary>
        /// Places nt at the slot given by its name's index, in the fixed or the dynamic list
        /// according to the name's kind, replacing any non-terminal already there.
        /// </summary>
        public void AddNonTerminal(NonTerminal nt)
        {
            if ( null == nt )
                throw new System.ArgumentException("Invalid null non-terminal to add to the grammar");

            LexicalItem rulename = nt.Name;
            ArrayList  al;
            if ( nt.Name.Kind == Lexicon.Kind.NonTerminal )
                al = fixed_nonterminals;
            else
            {
                System.Diagnostics.Debug.Assert(nt.Name.Kind == Lexicon.Kind.DynamicNT);
                al = dynamic_nonterminals;
            }

            if ( rulename.Index < al.Count )
            {
                al[rulename.Index] = nt;
            }
            else
            {
                // Pads with nulls so the new entry lands exactly at its index; for example index 5
                // in a list of 2 adds nulls at 2, 3 and 4, then nt at 5.
                for ( int i = al.Count; i < rulename.Index; i++ )
                    al.Add(null);

                al.Add(nt);
            }
        }

        /// <summary>
        /// Looks up a defined non-terminal by name; a name whose slot is beyond the list or null
        /// raises a grammar exception instead of returning null.
        /// </summary>
        public NonTerminal GetNonTerminal(LexicalItem rulename)
        {
            if ( null == rulename ) 
                throw new System.ArgumentException("Invalid null rule name in searching for the non-terminal definition");

            ArrayList al;
            if ( rulename.Kind == Lexicon.Kind.NonTerminal )
                al = fixed_nonterminals;
            else
            {
                Debug.Assert(rulename.Kind == Lexicon.Kind.DynamicNT);
                al = dynamic_nonterminals;
            }

            if ( rulename.Index >= al.Count || al[rulename.Index] == null )
            {
                string debugMessage = "The non-terminal " + rulename + " is not defined";
                DorsarixGrammarException excNotExists = new DorsarixGrammarException(debugMessage);
                throw excNotExists;
            }

            return (NonTerminal)al[rulename.Index];
        }

        /// <summary>
        /// Sets the slot to null rather than removing it, so the indices of all later non-terminals
        /// stay valid; the name goes back to the lexicon for reuse even when no slot existed.
        /// </summary>
        public void RemoveNonTerminal(LexicalItem rulename)
        {
            if ( null == rulename ) 
                throw new System.ArgumentException("Invalid null rule name to remove from the grammar");

            ArrayList al;
            if ( rulename.Kind == Lexicon.Kind.NonTerminal )
                al = fixed_nonterminals;
            else
            {
                Debug.Assert(rulename.Kind == Lexicon.Kind.DynamicNT);
                al = dynamic_nonterminals;
            }

            if ( rulename.Index < al.Count )
                al[rulename.Index] = null;

            lexicon.Recycle(rulename);
        }

        /********************* Load a sub-grammar *********************/

        // The algorithm only handles single grammar file or complete URI
        // It does not compute relative paths

        public LexicalItem Load(string strURI)
        {
            // Loads one grammar file and returns its root rule name, or Lexicon.DummyNonterminal
            // when the file was already loaded or declares no root.
            if ( null == strURI )
                throw new System.ArgumentException("Invalid null grammar module name to load in PCFGrammar.Load()");

            LexicalItem rootName = Lexicon.DummyNonterminal;
            // The full path is the key for duplicate detection, so different relative spellings of
            // the same file count as one grammar.
            string fileRule = Path.GetFullPath(strURI);
            if ( Loaded(fileRule) ) 
                return Lexicon.DummyNonterminal;
            // Registering the file and a placeholder root before parsing means a ruleref back to
            // this file during its own parse finds it as loaded and gets the placeholder, rather
            // than loading it again.
            loadedGrammar.Add(fileRule, loadedGrammar.Count);
            grammarRoots.Add(rootName);
            string directoryName = Path.GetDirectoryName(fileRule);
            string grammarName = Path.GetFileName(fileRule);

            // Switching into the grammar's directory makes Path.GetFullPath in nested rulerefs
            // resolve relative file names against the referring file's location; the saved
            // directory is restored in the finally block even if parsing throws.
            string currDirectory = Directory.GetCurrentDirectory();
            directoryStack.Push(currDirectory);
            Directory.SetCurrentDirectory(directoryName);

            XmlTextReader xmlfr = new XmlTextReader(grammarName);
            try
            {
                // With no resolver, the reader does not fetch external resources such as DTDs
                // referenced from the file.
                xmlfr.XmlResolver = null;

                while(!xmlfr.EOF)
                {
                    if ( xmlfr.IsStartElement() )
                    {
                        // Rule elements are consumed by ReadRule up to their end tag; the Read
                        // below then steps past that end tag.
                        if ( xmlfr.LocalName == "rule" ) 
                        {
                            ReadRule(xmlfr);
                        }
                        else if ( xmlfr.LocalName == "grammar" )
                        {
                            // Only the grammar element's root attribute is used; an empty or
                            // missing attribute leaves the placeholder root in place.
                            string nameRoot = xmlfr.GetAttribute("root");
                            if ( null != nameRoot && nameRoot.Length > 0 ) 
                                rootName = lexicon.Add(nameRoot, Lexicon.Kind.NonTerminal);
                        }
                    }

                    xmlfr.Read();
                }
            }
            finally
            {
                xmlfr.Close();
                directoryName = (string)directoryStack.Pop();
                Directory.SetCurrentDirectory(directoryName);
            }
            // Replaces the placeholder with the real root now that the file is fully read.
            grammarRoots[(int)loadedGrammar[fileRule]] = rootName;

            // update rule activation map
            if ( 0 == directoryStack.Count )
                this.MapRules();

            // The trigger tables are rebuilt only by the outermost call, once every nested file
            // has been read, so the terminal table covers all words those files added.
            return rootName;
        }

        /// <summary>
        /// Expects the reader on a rule start element; reads its id and scope, registers a new
        /// non-terminal, then reads the body up to the matching end tag.
        /// </summary>
        public void ReadRule(XmlReader xmlReader)
        {
            if ( null == xmlReader ) 
                throw new System.ArgumentException("Null XmlReader to read PCFGrammar rules");

            string strID = xmlReader.GetAttribute("id");
            LexicalItem name = lexicon.Add(strID, Lexicon.Kind.NonTerminal);
            Rule definedRule = new Rule(name);
            NonTerminal def = new NonTerminal(name);
            AddNonTerminal(def);

            string attrScope = xmlReader.GetAttribute("scope");
            // Only the exact value "public" makes a rule public; a missing or different value
            // gives private scope.
            if ( attrScope == "public" )
                def.Scope = RuleScope.PUBLIC;
            else
                def.Scope = RuleScope.PRIVATE;

            string eleEnd = "rule";
            // Moves off the rule start tag so ReadSequence begins with its first child.
            xmlReader.Read();
            ArrayList alRHS = ReadSequence(xmlReader, eleEnd);

            // When the whole body is a single one-of, ReadSequence returns one token naming a
            // generated list; its alternatives are copied straight into this rule and the
            // generated list is removed. For example <rule
            // id="color"><one-of><item>red</item><item>blue</item></one-of></rule> yields color
            // with the two rules red and blue, and ImmedList0 is dropped.
            if ( alRHS.Count == 1 )
            {
                Token tok0 = (Token)alRHS[0];

                if ( IsAuxListNT(tok0) ) // nothing but reference to aux list NT
                {
                    if (tok0.Index < fixed_nonterminals.Count 
                        && fixed_nonterminals[tok0.Index] == null)
                    {
                        string debugMessage = "The non-terminal definition for " + tok0.ToString() + " does not exist";
                        DorsarixGrammarException excNoNonTerm = new DorsarixGrammarException(debugMessage);
                        throw excNoNonTerm;
                    }

                    NonTerminal auxNT = (NonTerminal)fixed_nonterminals[tok0.Index];
                    ArrayList auxRules = auxNT.Rules;
                    def.AddRules(auxRules);
                    this.RemoveNonTerminal(tok0);
                }
                else
                {
						// Any other body becomes one rule of weight 1 whose right-hand side is the
						// token sequence.
						def.AddRule(alRHS, 1);
                }
            }
            else
                def.AddRule(alRHS, 1);
        }

        //
        // <one-of> is part of a <rule> or an alternate for a larger rule
        // So the basic assumption is one-of is a non-terminal
        //
        public LexicalItem ReadAlternatives(XmlReader xmlReader)
        {
            // Expects the reader just past a one-of start tag; every child becomes one weighted
            // alternative of a newly generated ImmedList non-terminal, whose name is returned when
            // the matching end tag is reached.
            if ( null == xmlReader )
                throw new System.ArgumentException("Null XmlReader to read alternative PCFGrammar rules");

            LexicalItem nameImList = NewListNT();
            NonTerminal def = new NonTerminal(nameImList);
            AddNonTerminal(def);

            while ( ! xmlReader.EOF )
            {
                if ( xmlReader.IsStartElement() )
                {
                    // Missing weight and repeat attributes default to weight 1 and repeat 1-1
                    // through the helpers below.
                    string strWeight = xmlReader.GetAttribute("weight");
                    string strRepeat = xmlReader.GetAttribute("repeat");
                    string repeatProb = xmlReader.GetAttribute("repeat_prob");
                    double weight = String2Weight(strWeight);
                    double rProb = String2Weight(repeatProb);
                    int[] repeatParm = String2Repeat(strRepeat);

                    // A nested one-of becomes an alternative made of one token that refers to the
                    // inner generated list and carries this element's repeat bounds and repeat
                    // probability.
                    if ( xmlReader.LocalName == "one-of" )
                    {
                        xmlReader.Read();
                        LexicalItem tokname = ReadAlternatives(xmlReader);
                        Token tok = new Token(tokname, Lexicon.DummySlot);
                        tok.SetRepeat(repeatParm[0], repeatParm[1], rProb);
                        ArrayList rhs = new ArrayList();
                        rhs.Add(tok);
                        def.AddRule(rhs, weight);
                    }

                    //*******************************************************
                    // A <one-of> item can start with one or multiple tokens
                    //
                    else if ( xmlReader.LocalName == "item" 
                        || xmlReader.LocalName == "token" )
                    {
                        ArrayList itemTokens;
                        // empty item, what for? Program it as epsilon rule
                        if ( xmlReader.IsEmptyElement )
                        {
                            itemTokens = new ArrayList();
                        }
                        else
                        {
                            string tokenName = xmlReader.LocalName;
                            xmlReader.Read();
                            itemTokens = ReadSequence(xmlReader, tokenName);
                        }

                        // No wrapper is needed when there is at most one token or the item is not
                        // repeated; the item's repeat bounds are multiplied into each token's own,
                        // so a token with bounds 1-1 in <item repeat="2"> ends up 2-2. In this
                        // path the item's repeat_prob is not applied.
                        if ( itemTokens.Count == 0 
                            || itemTokens.Count == 1
                            || (repeatParm[0] ==1 && repeatParm[1] == 1) )
                        {
                            foreach ( Token tokItem in itemTokens )
                                tokItem.SetRepeat(repeatParm[0]*tokItem.RepeatMin,
                                    repeatParm[1]*tokItem.RepeatMax, tokItem.RepeatProb);
                            def.AddRule(itemTokens, weight);
                        }
                        else
                        {
                            // A repeated item of several tokens is wrapped in a generated
                            // ImmedItem non-terminal with a single rule, and the alternative is
                            // one token referring to it that carries the repeat bounds and
                            // probability.
                            LexicalItem miname = NewItemNT();
                            Token tok = new Token(miname, Lexicon.DummySlot);
                            tok.SetRepeat(
                                repeatParm[0], repeatParm[1], rProb);
                            ArrayList rhs = new ArrayList();
                            rhs.Add(tok);
                            def.AddRule(rhs, weight);
                            NonTerminal defItem = new NonTerminal(miname);
                            defItem.AddRule(itemTokens, 1);
                            this.AddNonTerminal(defItem);
                        }
                    }

                    else if ( xmlReader.LocalName == "ruleref" )
                    {
                        string ruleName = xmlReader.GetAttribute("uri");
                        // The uri is split at '#': "a.grxml#num" names rule num after loading
                        // a.grxml, "#num" names rule num with nothing loaded, and "a.grxml" refers
                        // to that file's root rule.
                        string[] fileRule = String2URI(ruleName);
                        LexicalItem ruleRef = null;
                        if ( fileRule[0].Length > 0 )
                        {
                            if ( ! this.Loaded(Path.GetFullPath(fileRule[0])) )
                            {
                                ruleRef = this.Load(fileRule[0]);
                            }
                            else
                            {
                                // An already loaded file is not parsed again; its recorded root is
                                // used.
                                ruleRef = (LexicalItem)grammarRoots[(int)loadedGrammar[Path.GetFullPath(fileRule[0])]];
                            }
                        }
                        Token tok;
                        if ( null == fileRule[1] || fileRule[1].Length == 0 )
                        {
                            tok = new Token(ruleRef, Lexicon.DummySlot);
                        }
                        else
                        {
                            // Adding the fragment to the lexicon gives the existing name or a new
                            // one; the rule need not be defined yet.
                            LexicalItem rule = lexicon.Add(fileRule[1], 
                                Lexicon.Kind.NonTerminal);
                            tok = new Token(rule, Lexicon.DummySlot);
                        }
                        ArrayList rhs = new ArrayList();
                        rhs.Add(tok);
                        def.AddRule(rhs, weight);
                    }

                    // tags are not saved at present
                    else if ( xmlReader.LocalName.ToLower() == "tag" )
                    {
                        // Skip moves past the whole tag element including its content, so the loop
                        // continues without the usual Read.
                        xmlReader.Skip();
                        continue;
                    }
                }
                else if ( xmlReader.NodeType == XmlNodeType.Text )
                {
                    // ReadString already advances the reader, hence the continue below. Trim with
                    // empty arrays and Split(null) both work on whitespace.
                    string words = 
                        xmlReader.ReadString().TrimStart(new char[] {}).TrimEnd(new char[] {});
                    string [] tokWords = words.Split(null);

                    // Directly inside a one-of, each word is its own alternative with weight 1, so
                    // text "red green" gives two alternatives rather than one two-word phrase.
                    foreach ( string word in tokWords )
                    {
                        if ( word.Length == 0 ) continue;
                        LexicalItem newItem = lexicon.Add(word,
                            Lexicon.Kind.Terminal);
                        Token tok = new Token(newItem, Lexicon.DummySlot);
                        ArrayList rhs = new ArrayList();
                        rhs.Add(tok);
                        def.AddRule(rhs, 1);
                    }

                    continue;
                }
                else if ( xmlReader.LocalName == "one-of" )
                {
                    // A node that is neither a start element nor text and is named one-of is the
                    // closing tag; the reader is left on it and the caller's Read steps past it.
                    return nameImList;
                }

                xmlReader.Read();
            }

            // xmlfr.EOF
            string debugFormat = "Grammar format error. </one-of> is expected";
            // Reaching end of file before the closing one-of means the XML is incomplete.
            DorsarixGrammarException excFormat = new DorsarixGrammarException(debugFormat);
            throw excFormat;
        }

        // read tokens from <item>
        // could not have alternate ways other than <one-of>

        public ArrayList ReadSequence(XmlReader xmlReader, string endElement)
        {
            // Collects the tokens of a sequence until a non-start node named endElement, leaving
            // the reader on that end tag for the caller to pass. Nested elements return on their
            // own end tags, and the Read at the bottom of this loop steps past them.
            if ( null == xmlReader )
                throw new System.ArgumentException("Null XmlReader to read sequential elements in a PCFGrammar rule");
            if ( null == endElement )
                throw new System.ArgumentException("Null endElement in PCFGrammar.ReadSequence()");

            ArrayList al = new ArrayList();

            while(!xmlReader.EOF)
            {
                if ( xmlReader.IsStartElement() )
                {
                    string strWeight = xmlReader.GetAttribute("weight");
                    string strRepeat = xmlReader.GetAttribute("repeat");
                    string repeatProb = xmlReader.GetAttribute("repeat_prob");

                    double weight = String2Weight(strWeight);
                    double rProb = String2Weight(repeatProb);
                    int[] repeatParm = String2Repeat(strRepeat);

                    if ( xmlReader.LocalName == "one-of" )
                    {
                        // A nested one-of contributes a single token for its generated list,
                        // carrying this element's repeat bounds and probability.
                        xmlReader.Read();
                        LexicalItem name = ReadAlternatives(xmlReader);
                        Token tok = new Token(name, Lexicon.DummySlot);
                        tok.SetRepeat(repeatParm[0], repeatParm[1], rProb);
                        al.Add(tok);
                    }
                    //*******************************************************
                    // A <one-of> item can start with one or multiple tokens
                    //
                   else if ( xmlReader.LocalName == "item" 
                        || xmlReader.LocalName == "token" )
                    {
                        ArrayList itemTokens;
                        // empty <item />
                        if ( xmlReader.IsEmptyElement )
                        {
                            itemTokens = new ArrayList();
                        }
                        else
                        {
                            string tokenName = xmlReader.LocalName;;
                            xmlReader.Read();
                            itemTokens = ReadSequence(xmlReader, tokenName);
                        }

                        // Unlike inside a one-of, an empty item in a sequence adds nothing at all.
                        if ( itemTokens.Count == 0 )
                        {
                            // nothing to append
                        }
                        else if(itemTokens.Count == 1 
                            || (repeatParm[0] == 1 && repeatParm[1] == 1) )
                        {
                            // Tokens of an unrepeated or single-token item are spliced into this
                            // sequence in order, each with its bounds scaled by the item's repeat.
                            foreach ( Token tokItem in itemTokens )
                            {
                                tokItem.SetRepeat(repeatParm[0]*tokItem.RepeatMin,
                                    repeatParm[1]*tokItem.RepeatMax,
                                    tokItem.RepeatProb);
                                al.Add(tokItem);
                            }
                        }
                        else
                        {
                            // A repeated multi-token item becomes a generated ImmedItem
                            // non-terminal so the repetition applies to the whole group.
                            LexicalItem nameMutI = NewItemNT();
                            NonTerminal defMutI = new NonTerminal(nameMutI);
                            defMutI.AddRule(itemTokens, 1);
                            this.AddNonTerminal(defMutI);
                            Token tok = new Token(nameMutI, Lexicon.DummySlot);
                            tok.SetRepeat(repeatParm[0], repeatParm[1], rProb);
                            al.Add(tok);
                        }
                    }

                    else if ( xmlReader.LocalName == "ruleref" )
                    {
                        string strURI = xmlReader.GetAttribute("uri");
                        string[] fileRule = String2URI(strURI);
                        LexicalItem ruleRef = null;
                        // Same uri handling as in ReadAlternatives: the file part is loaded once,
                        // then its recorded root is reused.
                        if ( fileRule[0].Length > 0 )
                        {
                            if ( ! this.Loaded(Path.GetFullPath(fileRule[0])) )
                            {
                                ruleRef = this.Load(fileRule[0]);
                            }
                            else
                            {
                                ruleRef = (LexicalItem)grammarRoots[(int)loadedGrammar[Path.GetFullPath(fileRule[0])]];
                            }
                        }

                        Token tok;
                        // A uri with no fragment needs a file part, otherwise there is no rule to
                        // refer to.
                        if ( null == fileRule[1] || fileRule[1].Length == 0 )
                        {
                            Debug.Assert(null != ruleRef);
                            tok = new Token(ruleRef, Lexicon.DummySlot);
                        }
                        else
                        {
                            LexicalItem rule = lexicon.Add(fileRule[1], 
                                Lexicon.Kind.NonTerminal);
                            tok = new Token(rule, Lexicon.DummySlot);
                        }
                        al.Add(tok);
                    }

                    // tags are not saved for this version
                    else if ( xmlReader.LocalName.ToLower() == "tag" )
                    {
                        xmlReader.Skip();
                        continue;
                    }
                }

                else if ( xmlReader.NodeType == XmlNodeType.Text )
                {
                    // read all words separated by space
                    string words = 
                        xmlReader.ReadString().TrimStart(new char[] {}).TrimEnd(new char[] {});
                    // Each whitespace-separated word is appended as its own terminal token, in
                    // order.
                    string [] tokWords = words.Split(null);

                    foreach ( string word in tokWords )
                    {
                        if ( word.Length == 0 ) continue;
                        LexicalItem nameMuItem = lexicon.Add(word, Lexicon.Kind.Terminal);
                        Token tok = new Token(nameMuItem, Lexicon.DummySlot);
                        al.Add(tok);
                    }

                    continue;
                }
                else if ( xmlReader.LocalName == endElement )
                {
                    return al;
                }

                xmlReader.Read();
            }

            // xmlReader.EOF comes here
            string debugFormat = "Grammar format error. </" + endElement + "> is expected";
            DorsarixGrammarException excFormat = new DorsarixGrammarException(debugFormat);
            throw excFormat;
        }

        /// <summary>
        /// Generates the next ImmedList name and registers it as a fixed non-terminal name in the
        /// lexicon.
        /// </summary>
        private LexicalItem NewListNT()
        {
            string list = "ImmedList";
            string listItemName = list + System.Convert.ToString(listSymbolCnt++);
            LexicalItem nameImList = lexicon.Add(listItemName, Lexicon.Kind.NonTerminal);
            return nameImList;
        }

        /// <summary>
        /// Generates the next ImmedItem name the same way, with its own counter.
        /// </summary>
        private LexicalItem NewItemNT()
        {
            string item = "ImmedItem";
            string itemName = item + System.Convert.ToString(itemSymbolCnt++);
            LexicalItem nameImItem = lexicon.Add(itemName, Lexicon.Kind.NonTerminal);
            return nameImItem;
        }

        private double String2Weight(string strWeight)
        {
            // default one
            if ( null == strWeight || strWeight.Length == 0 ) return 1.0;
            else return System.Convert.ToDouble(strWeight);
        }

        /// <summary>
        /// Returns {min, max}: null or "" gives 1,1; "3" gives 3,3; "2-5" gives 2,5; "2-" gives
        /// 2,1024 to stand for no upper bound; "-5" raises a grammar exception. Anything after a
        /// second '-' is ignored.
        /// </summary>
        private int[] String2Repeat(string strRepeat)
        {
            int [] repeat = new int[2];
            if ( null == strRepeat || strRepeat.Length == 0 )
            {
                repeat[0] = 1;
                repeat[1] = 1;      // default is 1
            }
            else if (  strRepeat.IndexOf('-') == -1 )
            {
                repeat[0] = System.Convert.ToInt32(strRepeat);
                repeat[1] = System.Convert.ToInt32(strRepeat);
            }
            else
            {
                string [] minMaxRepeat = strRepeat.Split(new char[]{'-'});
                if ( minMaxRepeat[0].Length == 0 )
                {
                    string debugMessage = "The lower bound of repetition must be specified";
                    DorsarixGrammarException excGram = new DorsarixGrammarException(debugMessage);
                    throw excGram;
                }

                repeat[0] = System.Convert.ToInt32(minMaxRepeat[0]);

                if ( minMaxRepeat[1].Length == 0 )
                    repeat[1] = 1024;      // very large number. At most 1K repetitions
                else
                    repeat[1] = System.Convert.ToInt32(minMaxRepeat[1]);
            }

            return repeat;
        }

        /// <summary>
        /// Returns {file, rule}; with no '#' the rule part is null, and "#num" yields an empty file
        /// part.
        /// </summary>
        private string[] String2URI(string fileRule)
        {
            if ( null == fileRule )
                throw new System.ArgumentException("Invalid null URI for grammar module name in PCFGrammar::String2URI");
            string [] pair = fileRule.Split(new char[]{'#'});
            if ( pair.Length < 2 )
                return new string[] { pair[0], null };
            return pair;
        }

        /// <summary>
        /// Generated list names are recognised by prefix and by being longer than it, so any name
        /// starting with ImmedList followed by more characters counts, including a user rule named
        /// that way.
        /// </summary>
        public bool IsAuxListNT(LexicalItem item)
        {
            if ( null == item ) 
                throw new System.ArgumentException("Invalid null lexical item for IsAuxListNT");
            string strName = item.ToString();
            return strName.Length > "ImmedList".Length 
                && strName.Substring(0,"ImmedList".Length) == "ImmedList";
        }

        /// <summary>
        /// Same test as IsAuxListNT for the ImmedItem prefix.
        /// </summary>
        public bool IsAuxItemNT(LexicalItem item)
        {
            if ( null == item )
                throw new System.ArgumentException("Invalid null lexical item for IsAuxItemNT");
            string strName = item.ToString();
            return strName.Length > "ImmedItem".Length 
                && strName.Substring(0,"ImmedItem".Length) == "ImmedItem";
        }

        /// <summary>
        /// Expects a full path, because Load records files by full path.
        /// </summary>
        public bool Loaded(string fileRule)
        {
            if ( null == fileRule )
                throw new System.ArgumentException("Invalid null URI for grammar module name in PCFGrammar::Loaded");

            return loadedGrammar.ContainsKey(fileRule);
        }

        //********************************************************
        // Save a complete PCF grammar as XML grammar
        //

        public static void SaveSRGSHead(XmlWriter xmlWriter, 
            string root, string language, bool dtmf) 
        {
            // Writes the XML declaration and opens the grammar element with its attributes,
            // leaving it open so rules can follow; SaveSRGSTail must be called afterwards to close
            // it.
            if ( null == xmlWriter ) 
                throw new System.ArgumentException("Null XmlWriter for saving SRGS grammar head");
            if ( null == root )
                throw new System.ArgumentException("Invalid null root for saving SRGS grammar head");
            if ( null == language )
                throw new System.ArgumentException("Invalid null language for saving SRGS grammar head");

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("grammar");
            xmlWriter.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            xmlWriter.WriteAttributeString("xsi:schemaLocation", "http://www.w3.org/2001/06/grammar http://www.w3.org/TR/speech-grammar/grammar.xsd");

            // DTMF grammars get a mode attribute, while voice grammars get the tag format and
            // language instead.
            if ( dtmf ) 
                xmlWriter.WriteAttributeString("mode", "dtmf");
            else 
            {
                xmlWriter.WriteAttributeString("tag-format", "semantics/1.0");
                xmlWriter.WriteAttributeString("xml:lang", language);
            }

            xmlWriter.WriteAttributeString("version", "1.0");
            xmlWriter.WriteAttributeString("xmlns", "http://www.w3.org/2001/06/grammar");

            xmlWriter.WriteAttributeString("root", root);
        }

        /// <summary>
        /// Closes the grammar element opened by SaveSRGSHead and ends the document.
        /// </summary>
        public static void SaveSRGSTail(XmlWriter xmlWriter)
        {
            if ( null == xmlWriter ) 
                throw new System.ArgumentException("Null XmlWriter for saving SRGS grammar tail");

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
        }

        /// <summary>
        /// Writes every user-visible fixed non-terminal as a rule, using the first loaded file's
        /// root as the grammar root, or "start" when nothing was loaded.
        /// </summary>
        public void Save(string strURI)
        {
            if ( null == strURI )
                throw new System.ArgumentException("Invalid null file name to save the grammar");

            try
            {
                XmlTextWriter xmlWriter = new XmlTextWriter(strURI, null);
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.Indentation = 4;
                SaveSRGSHead(xmlWriter, grammarRoots.Count > 0 ? grammarRoots[0].ToString() : "start", "en-US", false);

                int nrule = 0;
                foreach ( NonTerminal nonterm in fixed_nonterminals )
                {
                    nrule++;
                    if ( null == nonterm ) continue;
                    // Generated list and item non-terminals are not written as rules of their own;
                    // WriteSequence writes them inline where they are referenced.
                    if ( IsAuxListNT(nonterm.Name) || IsAuxItemNT(nonterm.Name) )
                    {
                        continue;
                    }

                    xmlWriter.WriteStartElement("rule");
                    xmlWriter.WriteAttributeString("id", nonterm.Name.ToString());
                    xmlWriter.WriteAttributeString("scope", 
                        nonterm.Scope==RuleScope.PRIVATE?"private":"public");

                    ArrayList reRules = nonterm.Rules;
                    // Several rules become a one-of, and a single rule's tokens are written
                    // directly. A non-terminal saved here needs at least one rule, since the else
                    // branch reads Rules[0].
                    if ( reRules.Count > 1 )
                    {
                        WriteAlternatives(xmlWriter, reRules);
                    }
                    else
                    {
                        Rule r = (Rule)reRules[0];
                        ArrayList tokSeq = r.RHS;
                        WriteSequence(xmlWriter, tokSeq);
                    }
                    xmlWriter.WriteEndElement();
                }
                // last end element
                SaveSRGSTail(xmlWriter);
                xmlWriter.Close();
            }
            catch 
            {
                throw;
            }
        }

        // this function is designed to write aux list
        public void WriteAlternatives(XmlWriter xmlWriter,
            ArrayList Rules)
        {
            if ( null == xmlWriter )
                throw new System.ArgumentException("Null xmlWriter to write alternative PCFGrammar rules");
            if ( null == Rules )
                throw new System.ArgumentException("Invalid null rules to save as alternates");

            xmlWriter.WriteStartElement("one-of");
            foreach ( Rule r in Rules )
            {
                xmlWriter.WriteStartElement("item");
                xmlWriter.WriteAttributeString("weight",
                    System.Convert.ToString(r.Weight.Prob));
                WriteSequence(xmlWriter, r.RHS);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes tokens in order; generated lists are expanded inline as one-of, generated items
        /// as a nested item with its repeat attributes, and every other token writes itself through
        /// IGNode.SaveSRGS.
        /// </summary>
        public void WriteSequence(
            XmlWriter xmlWriter, ArrayList tokens)
        {
            if ( null == xmlWriter )
                throw new System.ArgumentException("Null xmlWriter to write PCFGrammar token sequences");
            if ( null == tokens )
                throw new System.ArgumentException("Invalid null token list to save");

            foreach ( Token t in tokens )
            {
                if ( this.IsAuxListNT(t) )
                {
                    NonTerminal auxList = (NonTerminal)fixed_nonterminals[t.Index];
                    WriteAlternatives(xmlWriter, auxList.Rules);
                }
                else if ( this.IsAuxItemNT(t) )
                {
                    xmlWriter.WriteStartElement("item");
                    // Bounds 1-1 need no attribute; 3-3 is written "3", 2-5 as "2-5", and a
                    // maximum of 1000 or more is left off, so 2-1024 becomes "2-", which
                    // String2Repeat reads back as 2-1024.
                    if ( t.RepeatMin != 1 || t.RepeatMax != 1 )
                    {
                        string strRepeat = "";
                        if ( t.RepeatMin == t.RepeatMax )
                            strRepeat = (System.Convert.ToString(t.RepeatMin));
                        else
                        {
                            strRepeat = System.Convert.ToString(t.RepeatMin)
                                + "-";
                            if ( t.RepeatMax < 1000 )
                                strRepeat += System.Convert.ToString(t.RepeatMax);
                        }

                        xmlWriter.WriteAttributeString("repeat", strRepeat);
                    }

                    if (  t.RepeatProb != 1 )
                    {
                        xmlWriter.WriteAttributeString("repeat_prob", 
                            System.Convert.ToString(t.RepeatProb));
                    }

                    NonTerminal auxItem = (NonTerminal)fixed_nonterminals[t.Index];
                    ArrayList reRules = auxItem.Rules;
                    // ReadAlternatives and ReadSequence give each generated item exactly one rule,
                    // and only that rule is written.
                    Debug.Assert(reRules.Count == 1, "Auxiliary NT can only have one rule");
                    Rule r = (Rule)reRules[0];
                    ArrayList tokSeq = r.RHS;
                    this.WriteSequence(xmlWriter, tokSeq);

                    xmlWriter.WriteEndElement();
                }

                else
                {
                    ((IGNode)t).SaveSRGS(xmlWriter);
                }
            }
        }

        // trigged rules follow the definition order.
        public ArrayList GetTriggedRules(LexicalItem item)
        {
            // Returns the dotted rules that item activates, in definition order. A terminal added
            // after the last MapRules returns null. Any non-terminal is looked up in the fixed
            // list by its index.
            if ( null == item )
                throw new System.ArgumentException("Invalid null lexical item used to search for the dotted rules being trigged");

            if ( Lexicon.Kind.Terminal == item.Kind && item.Index >= this.terminalActivatedRules.Count )
                return null;
            else if ( Lexicon.Kind.Terminal == item.Kind )
            {
				return (ArrayList)this.terminalActivatedRules[item.Index];
            }
            else
            {
                NonTerminal nonterm = 
                    (NonTerminal)this.fixed_nonterminals[item.Index];
                return nonterm.ActivatedRules;
            }
        }

        // rules: all <item>s under the same non-terminal. Thus the rules
        // here are all Rules with the same LHS and different RHSs
        public static void SaveSRGSRule(XmlWriter xmlWriter, ArrayList rules)
        {
            // Writes one rule element for rules sharing one left-hand side, whose id is taken from
            // the first rule; an empty list writes nothing.
            if ( null == xmlWriter )
                throw new System.ArgumentException("Null XmlWriter for saving SRGS grammar rule");
            if ( null == rules )
                throw new System.ArgumentException("Invalid null rules for saving SRGS grammar rule");

            if ( 0 == rules.Count ) return;

            xmlWriter.WriteStartElement("rule");
            
            System.Diagnostics.Debug.Assert(rules.Count > 0);
            Rule r = (Rule)rules[0];			// rule index
            xmlWriter.WriteAttributeString("id", r.LHS.ToString());
            // A one-of is opened only for several rules, but each kept rule is still wrapped in a
            // weighted item.
            if ( rules.Count > 1 )
            {
                xmlWriter.WriteStartElement("one-of");
            }
            foreach ( Rule rule in rules )
            {
                if ( rule.RHS.Count == 0 )
                {
                    double weight = rule.Prob;
                    // Rules with a probability below 1e-05 are dropped from the output entirely.
                    if ( weight < 1e-05 )
                    {
                        continue;
                    }
                    xmlWriter.WriteStartElement("item");
                    xmlWriter.WriteAttributeString("weight", 
                        System.Convert.ToString(weight));
                    xmlWriter.WriteEndElement();
                    continue;
                }

                double weight2 = rule.Prob;
                if ( weight2 < 1e-05 )		// no prob for this rule
                {
                    continue;
                }
                xmlWriter.WriteStartElement("item");
                xmlWriter.WriteAttributeString("weight", 
                    System.Convert.ToString(weight2));

                string terminals = "";
                string tag = "";
                foreach ( Token t in rule.RHS )
                {
                    if ( t.Kind == Lexicon.Kind.Terminal )
                    {
                        if ( t.SITag != null && t.SITag.Length > 0 )
                            tag = t.SITag;
                        terminals += (" " + t.ToString());
                        continue;
                    }
                    else if ( terminals.Length > 0 )
                    {
                        xmlWriter.WriteString(terminals);
                        terminals = "";
                    }

                    System.Diagnostics.Debug.Assert(t.Kind == Lexicon.Kind.DynamicNT 
                        || t.Kind == Lexicon.Kind.NonTerminal || t.Kind == Lexicon.Kind.NGramNT);

                    // A token carrying the dummy non-terminal index stands for an external
                    // reference and uses its LibraryURI; a '#' is added in front when the URI has
                    // none, and the result is wrapped in an item with its tag.
                    if ( t.Index == Lexicon.DummyNonterminal.Index )		// ruleref
                    {
                        System.Diagnostics.Debug.Assert(t.LibraryURI != null
                            && t.LibraryURI.Length > 0);
                        xmlWriter.WriteStartElement("item");
                        xmlWriter.WriteStartElement("ruleref");
                        if ( t.LibraryURI.IndexOf('#') == -1 )
                        {
                            string strURI = "#" + t.LibraryURI;
                            xmlWriter.WriteAttributeString("uri", strURI);
                        }
                        else xmlWriter.WriteAttributeString("uri", t.LibraryURI);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteElementString("tag", t.SITag);
                        xmlWriter.WriteEndElement();

                        continue;
                    }
                    // The wildcard dynamic non-terminal is written as the special GARBAGE ruleref.
                    if ( t.ID == Lexicon.WildcardDynamicNT.ID )
                    {
                        xmlWriter.WriteStartElement("ruleref");
                        xmlWriter.WriteAttributeString("special", "GARBAGE");
                        xmlWriter.WriteEndElement();
                        continue;
                    }

                    // A tagged non-terminal is wrapped in an item so the tag follows its ruleref;
                    // an untagged one is a bare ruleref to #name.
                    if ( t.SITag != null && t.SITag.Length > 0 )
                    {
                        xmlWriter.WriteStartElement("item");
                        xmlWriter.WriteStartElement("ruleref");
                        xmlWriter.WriteAttributeString("uri", 
                            "#" + t.ToString());
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteElementString("tag", t.SITag);
                        xmlWriter.WriteEndElement();
                    }
                    else
                    {
                        xmlWriter.WriteStartElement("ruleref");
                        xmlWriter.WriteAttributeString("uri", 
                            "#" + t.ToString());
                        xmlWriter.WriteEndElement();
                    }
                }

                if ( terminals.Length > 0 )
                {
                    if ( tag.Length > 0 )
                    {
                        xmlWriter.WriteString(terminals);
                        terminals = "";
                        xmlWriter.WriteElementString("tag", tag);
                    }
                    else
                    {
                        xmlWriter.WriteString(terminals);
                        terminals = "";
                    }
                }

                xmlWriter.WriteEndElement();
            }

            if ( rules.Count > 1 )
            {
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Looks up the non-terminal by name, which throws if it is undefined, and writes all of
        /// its rules through the static overload.
        /// </summary>
        public void SaveSRGSRule(XmlWriter xmlWriter, LexicalItem rulename)
        {
            if ( null == xmlWriter )
                throw new System.ArgumentException("Null XmlWriter for saving SRGS grammar rule");
            if ( null == rulename )
                throw new System.ArgumentException("Invalid null rule name for saving SRGS grammar rule");

            NonTerminal nonterm = GetNonTerminal(rulename);
            System.Diagnostics.Debug.Assert(nonterm != null);
            PCFGrammar.SaveSRGSRule(xmlWriter, nonterm.Rules);
        }

        //
        // Property accessors
        //

        public Lexicon Lexicon
        {
            get { return lexicon; }
        }

        //
        // other public methods
        //

        public ArrayList PublicRules
        {
            // Builds a new list on each call with the names of the public fixed non-terminals, in
            // index order.
            get 
            { 
                ArrayList a = new ArrayList();
                foreach ( NonTerminal nonterm in fixed_nonterminals )
                {
                    if ( nonterm == null ) continue;
                    else if ( nonterm.Scope == RuleScope.PUBLIC )
                        a.Add(nonterm.Name);
                }

                return a;
            }
        }
    }
}
