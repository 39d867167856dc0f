/*
 * Holds a grammar project: named concepts (rules), their lexicon, and records of which rule names
 * are defined, referenced and marked as root, and writes the whole set out as one SRGS XML
 * grammar. AddConcept and RemoveConcept keep the defined list, root list and reference counts in
 * step. Save clears per-save state, adds a virtual root when several roots exist, writes each
 * concept, then writes the rules held in _intermediateRules and any library rules named in
 * _libraryRules, copied from a library grammar file.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace GrammarControls
{
    public class Project
    {
        string _sessionID;
        string _name;
        string _path;
        /// <summary>
        /// Holds both user-defined concepts and intermediate ones created through the internal
        /// AddConcept; only the former appear in _defined.
        /// </summary>
        Dictionary<string, Concept> _ruleName2Concept;
        Lexicon _lexicon;
        List<string> _roots;
        List<string> _defined;
        /// <summary>
        /// Reference count per nonterminal name, summed over the ReferencedNTs of the concepts that
        /// record them.
        /// </summary>
        Dictionary<string, int> _referenced;
        /// <summary>
        /// Left-hand side mapped to a list of paths, each path a list of tokens, written out by
        /// SaveIntermediateRules.
        /// </summary>
        Dictionary<LexicalItem, ArrayList> _intermediateRules;
        int _intermediateNTCount;
        List<string> _libraryRules;
        Dictionary<string, string> _ruleHash;
        NonTerminalFactory _ntFactory;

        public Project(string sessionID, string path)
        {
            _sessionID = sessionID;
            _ruleName2Concept = new Dictionary<string, Concept>();
            _roots = new List<string>();
            _intermediateRules = new Dictionary<LexicalItem, ArrayList>();
            _libraryRules = new List<string>();
            _ruleHash = new Dictionary<string, string>();
            _intermediateNTCount = 0;
            _path = path;
            // Creates the output directory if it is not already there. The Lexicon constructed
            // next also replaces the static lexicon that every LexicalItem uses for its spelling.
            Directory.CreateDirectory(path);
            _lexicon = new Lexicon();
            _ntFactory = new NonTerminalFactory(_lexicon);
            _defined = new List<string>();
            _referenced = new Dictionary<string, int>();
        }

        public string Path
        {
            get { return _path; }
        }

        public List<string> DefinedRules
        {
            get { return _defined; }
        }

        /// <summary>
        /// Names referenced by some concept but never defined; a fresh list is built on each read.
        /// </summary>
        public List<string> UndefinedRules
        {
            get
            {
                List<string> undefined = new List<string>();
                foreach (string key in _referenced.Keys)
                {
                    if (!_defined.Contains(key))
                        undefined.Add(key);
                }
                return undefined;
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Dictionary<LexicalItem, ArrayList> IntermediateRules
        {
            get { return _intermediateRules; }
        }

        public List<string> LibraryRules
        {
            get { return _libraryRules; }
        }

        public Dictionary<string, string> RuleHash
        {
            get { return _ruleHash; }
        }

        public string NewGroupName()
        {
            // Names run ReNT_0, ReNT_1 and so on; Save resets the counter, so numbering restarts
            // with every save.
            string groupName = "ReNT_" + _intermediateNTCount.ToString();
            ++_intermediateNTCount;
            return groupName;
        }

        public Lexicon Lexicon
        {
            get { return _lexicon; }
        }

        /// <summary>
        /// Duplicate names throw. Unlike the DataView overload, this one does not add to the
        /// reference counts.
        /// </summary>
        public void AddConcept(string ruleName, Concept.DefinitionType ruleType, string ruleDefinition, bool root)
        {
            if (_defined.Contains(ruleName))
                throw new Exception("The rule with the name " + ruleName + " has already been defined");
            Concept c = new Concept(this, ruleName, ruleType, ruleDefinition, root, false);
            _ruleName2Concept[ruleName] = c;
            _defined.Add(ruleName);

            if (root)
                _roots.Add(ruleName);
        }

        public void AddConcept(string ruleName, Concept.DefinitionType ruleType, DataView examples, bool root)
        {
            if (_defined.Contains(ruleName))
                throw new Exception("The rule with the name " + ruleName + " has already been defined");
            Concept c = new Concept(this, ruleName, ruleType, string.Empty, examples, root, false);
            _ruleName2Concept[ruleName] = c;
            if (root)
                _roots.Add(ruleName);
            _defined.Add(ruleName);
            foreach (string nt in c.ReferencedNTs)
            {
                if (_referenced.ContainsKey(nt))
                    _referenced[nt] += 1;
                else
                    _referenced[nt] = 1;
            }
        }

        /// <summary>
        /// An intermediate rule is created during the parsing, and should be saved with the normal rule at the end
        /// </summary>
        internal string AddConcept(Concept.DefinitionType ruleType, string ruleDefinition)
        {
            // Example: NUMBER_RANGE with definition 1-10 gives CAR_1-10. The same type and
            // definition always map to the same name, so the concept is built once and later calls
            // just return the name; it is neither root nor listed in _defined.
            string ruleName = GetConceptPrefix(ruleType) + ruleDefinition;
            if (!_ruleName2Concept.ContainsKey(ruleName))
            {
                Concept c = new Concept(this, ruleName, ruleType, ruleDefinition, false, true);
                _ruleName2Concept[ruleName] = c;
            }
            return ruleName;
        }

        private string GetConceptPrefix(Concept.DefinitionType ruleType)
        {
            // Types not named in the switch get no prefix, so the name is the bare definition.
            string prefix = string.Empty;
            switch (ruleType)
            {
                case Concept.DefinitionType.ALPHANUMERIC_REGEXP:
                    prefix = "ANC_"; break;
                case Concept.DefinitionType.NUMBER_RANGE:
                case Concept.DefinitionType.NUMBER_SET:
                    prefix = "CAR_"; break;
                case Concept.DefinitionType.ORDINAL_RANGE:
                case Concept.DefinitionType.ORDINAL_SET:
                    prefix = "ORD_"; break;
            }
            return prefix;
        }

        public void Save(XmlWriter xmlWriter, bool dtmf, string grammarLib)
        {
            // Checked first so nothing is written to the XML writer for a grammar with no root.
            if (_roots.Count == 0)
                throw new NoRootException("A root rule has to be specified for the grammar. You can specify a root rule by checking the \"root\" box under the rule name");

            // Clearing must come before AddVirtualRoot, which puts its rule into
            // _intermediateRules; clearing afterwards would drop the virtual root.
            _intermediateRules.Clear();
            _ruleHash.Clear();
            string root;
            if (_roots.Count > 1)
                root = AddVirtualRoot();
            else
                root = _roots[0];

            _libraryRules.Clear();
            _intermediateNTCount = 0;

            // Writes the SRGS header with the chosen root, then each concept, then intermediate
            // and library rules, then the closing part; the writer is closed at the end, so the
            // caller cannot write to it afterwards.
            PCFGrammar.SaveSRGSHead(xmlWriter, root, "en-US", dtmf);
            foreach (Concept concept in _ruleName2Concept.Values)
            {
                concept.Save(xmlWriter, dtmf);
            }
            SaveIntermediateRules(xmlWriter, grammarLib);
            PCFGrammar.SaveSRGSTail(xmlWriter);

            xmlWriter.Close();
        }

        public string Save(bool dtmf, string grammarLib)
        {            
            // Path is concatenated directly, so it must end with a directory separator; the
            // returned URL is relative to the session folder.
            string url = Path + _name + ".grxml";
            string relativeURL = _sessionID + "/" + _name + ".grxml";
            XmlTextWriter xmlWriter = new XmlTextWriter(url, null);
            Save(xmlWriter, dtmf, grammarLib);
            return relativeURL;
        }

        private string AddVirtualRoot()
        {
            // With roots A and B the virtual root gets two alternatives, the single-token paths
            // [A] and [B], with both names added to the lexicon as nonterminals.
            string vRootName = _name + "_VRoot_";
            ArrayList rhs = new ArrayList();
            LexicalItem vRoot = _lexicon.Add(vRootName, Lexicon.Kind.NonTerminal);
            foreach (string r in _roots)
            {                
                Token right = new Token(_lexicon.Add(r, Lexicon.Kind.NonTerminal));
                ArrayList tempList = new ArrayList();
                tempList.Add(right);
                rhs.Add(tempList);
            }

            _intermediateRules.Add(vRoot, rhs);
            
            return vRootName;
        }

        public void SaveIntermediateRules(XmlWriter xmlWriter, string grammarLib)
        {
            foreach (KeyValuePair<LexicalItem, ArrayList> kvp in _intermediateRules)
            {
                // A fresh tree per left-hand side; every path of that rule is added before the
                // tree is written under the rule's name.
                PrefixTree prefixTree = new PrefixTree();

                ArrayList pathList = kvp.Value;
                LexicalItem lhs = kvp.Key;
                foreach (ArrayList path in pathList)
                {
                    prefixTree.AddPath(path, 0, "");
                }
                prefixTree.SaveSRGS(lhs.ToString(), xmlWriter, true);
                prefixTree.Children.Clear();
            }

            // The library file is read only when at least one library rule is needed, so it need
            // not exist otherwise.
            if (_libraryRules.Count > 0)
            {
                SaveLibraryRules(xmlWriter, grammarLib);
            }
        }

        private void SaveLibraryRules(XmlWriter xmlWriter, string grammarLib)
        {
            string url;
            if (grammarLib.Length > 0)
            {
                url = grammarLib;
            }
            else
            {
                // Without an explicit library, the file is looked for in the parent of the project
                // folder: a Path of C:\g\p1\ becomes C:\g, then C:\g\library.grxml.
                url = System.Text.RegularExpressions.Regex.Replace(Path, @"\\[^\\]+\\$", "");
                url += @"\library.grxml";
            }
            Dictionary<string, string> ruleDef = ReadLibraryGrammar(url);
            List<string> libraryRules = GetReferencedLibraryRules(ruleDef);
            foreach (string rName in libraryRules)
            {
                // Each rule's stored outer XML is copied verbatim into the output, including rules
                // reached only through other library rules.
                StringReader strReader = new StringReader(ruleDef[rName]);
                XmlTextReader xmlReader = new XmlTextReader(strReader);
                xmlWriter.WriteNode(xmlReader, true);
            }

        }

        /// <summary>
        /// Breadth-first closure over ruleref elements: it starts from the rules this grammar
        /// references directly, scans each round's new rules for references not seen yet, and stops
        /// when a round adds nothing. Every name reached must exist in ruleDef, otherwise the
        /// lookup throws KeyNotFoundException.
        /// </summary>
        private List<string> GetReferencedLibraryRules(Dictionary<string, string> ruleDef)
        {
            List<string> referenced = new List<string>();
            referenced.AddRange(_libraryRules);
            List<string> candidates = _libraryRules;

            while (true)
            {
                List<string> addedRules = candidates;
                candidates = new List<string>();

                foreach (string ruleName in addedRules)
                {
                    string rule = ruleDef[ruleName];
                    StringReader strRead = new StringReader(rule);
                    XmlTextReader xmlRead = new XmlTextReader(strRead);
                    while (!xmlRead.EOF)
                    {
                        if (xmlRead.IsStartElement() == false)
                        {
                            xmlRead.Read();
                            continue;
                        }

                        if (xmlRead.Name == "ruleref")
                        {
                            string uri = xmlRead.GetAttribute("uri");
                            // Drops the first character of the uri, the '#' of a local SRGS rule
                            // reference, to get the rule id.
                            uri = uri == null ? null : uri.Substring(1);
                            if (uri != null && !addedRules.Contains(uri) && !referenced.Contains(uri))
                            {
                                candidates.Add(uri);
                                referenced.Add(uri);
                            }
                        }
                        xmlRead.Read();
                    }
                }

                if (candidates.Count == 0)
                    break;
            }

            return referenced;
        }

        private Dictionary<string, string> ReadLibraryGrammar(string url)
        {
            Dictionary<string, string> ruleDef = new Dictionary<string, string>();
            XmlTextReader xmlRead = new XmlTextReader(url);
            // External resources such as DTDs are not resolved while reading the library.
            xmlRead.XmlResolver = null;

            xmlRead.Read();
            while (xmlRead.EOF == false)
            {
                if (xmlRead.IsStartElement() == false)
                {
                    xmlRead.Read();
                    continue;
                }
                if (xmlRead.LocalName == "rule")
                {
                    // ReadOuterXml already moves the reader past the rule, hence the continue
                    // without Read.
                    string outer = xmlRead.ReadOuterXml();
                    StringReader strRead = new StringReader(outer);
                    XmlTextReader xmlRead2 = new XmlTextReader(strRead);
                    while (!xmlRead2.EOF)
                    {
                        if (xmlRead2.IsStartElement() && xmlRead2.LocalName == "rule")
                        {
                            // Maps the rule's id to its full XML text; a second rule with the same
                            // id makes Add throw.
                            string id = xmlRead2.GetAttribute("id");
                            ruleDef.Add(id, outer);
                            break;
                        }
                        xmlRead2.Read();
                    }
                    continue;
                }
                xmlRead.Read();

            }
            return ruleDef;
        }

        internal Concept GetConcept(string conceptName)
        {
            if (_ruleName2Concept.ContainsKey(conceptName))
                return _ruleName2Concept[conceptName];
            return null;
        }

        public void RemoveConcept(string conceptName)
        {
            Concept concept = GetConcept(conceptName);
            if (concept == null)
                throw new Exception("The rule " + conceptName + " does not exist");
            foreach (string nt in concept.ReferencedNTs)
            {
                // A count of one is removed outright rather than left at zero, so UndefinedRules
                // stops listing the name.
                if (_referenced[nt] == 1)
                    _referenced.Remove(nt);
                else
                    _referenced[nt]--;
            }
            // Removes the concept from all three records: the concept map, the root list and the
            // defined list.
            _ruleName2Concept.Remove(conceptName);
            if (_roots.Contains(conceptName))
                _roots.Remove(conceptName);
            _defined.Remove(conceptName);
        }
    }
}
