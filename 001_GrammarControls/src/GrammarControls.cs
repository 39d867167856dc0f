using System.Collections;
using System;
using System.Xml;
using System.Diagnostics;


#region Distribution
namespace GrammarControls
{
	public class Distribution
	{
		public System.Collections.ArrayList prob_items;

        #region Methods

		public Distribution()
		{
			prob_items = new System.Collections.ArrayList();
		}

		public void AddItem( Probability prob )
		{
			prob_items.Add( prob );
		}

        /// <summary>
        /// Normalize probabilities in the distribution so that their sum is 1
        /// </summary>
		public void Normalize()
		{
            double sum = 0;
			foreach( object obj in prob_items )
			{
				Probability prob = (Probability)obj;
				sum += prob.Prob;
			}
			
            foreach( object obj in prob_items )
			{
				Probability prob = (Probability)obj;
				prob.Prob =  prob.Prob/sum;
			}
		}

        #endregion
		
        #region Accessors

        /// <summary>
        /// Access probability of the ith item in the distribution
        /// </summary>
		public Probability this[ int index ]
		{
			get 
			{ 
				if( index >= prob_items.Count )
				{
					string str = "Index " + Convert.ToString(index) + " is too big for this distribution with " + Convert.ToString(prob_items.Count) + " items";
					DorsarixGrammarException ex = new DorsarixGrammarException( str );
					throw ex;
				}

				return (Probability)prob_items[index]; 
			}
			set 
			{ 
				if( index >= prob_items.Count )
				{
					string str = "Index " + Convert.ToString(index) + " is too big for this distribution with " + Convert.ToString(prob_items.Count) + " items";
					DorsarixGrammarException ex = new DorsarixGrammarException( str );
					throw ex;
				}

				prob_items[index] = value; 
			}
        }

        /// <summary>
        /// Return number of items in this distribution
        /// </summary>
		public int Count
		{
			get 
			{ 
				return prob_items.Count; 
			}
		}

        #endregion
	}
}
#endregion

namespace GrammarControls
{
    #region Probability
	public class Probability
	{
        private double logprob;
        private double prob;
        public Probability()
        {
            prob = 1;
            logprob = 0;
        }
        public double Prob
        {
            get { return prob; }
            set { prob = value; logprob = Math.Log10(prob); }
        }

        public double LogProb
        {
            get { return logprob; }
        }
    }

    #endregion

    #region Token
	//An item in rule right-hand-side (RHS) (could be slot or regular token
    //This class is extension of LexicalItem by incorporating information about
    //slot, probability and repeatition.

	public sealed class Token : LexicalItem, IGNode
	{
        /// <summary>
        /// Construction for a regular token, which is a terminal compiled from IP
        /// </summary>
		/// <param name="item">regular token</param>
		public Token( LexicalItem item ) : base( item )
		{
            slotName = Lexicon.DummySlot;
            _logprob = 0;
            RepeatMin = 1;
            RepeatMax = 1;
            RepeatProb = 0.5;
            LogRepeatProb = Math.Log10(0.5);
        }
        /// <summary>
        /// Construction for a slot token. This token is a non-terminal corresponding to a slot name
        /// </summary>
		/// <param name="item">slot name</param>
        /// <param name="slot">slot used as a slot filler for this slot name. The slot could be a token which cannot be further instantiated</param>
        public Token(LexicalItem item, LexicalItem slot)
            : base(item)
        {
            slotName = slot;
            _logprob = 0;
            RepeatMin = 1;
            RepeatMax = 1;
            RepeatProb = 0.5;
            LogRepeatProb = Math.Log10(0.5);
        }

        #region Accessors

        /// <summary>
        /// If this token is optional
        /// </summary>
        public bool Optional
		{
			get 
			{   
                return RepeatMin == 0;  
			}
			set 
			{ 
                if( value )
                    RepeatMin = 0;
                else
                    RepeatMin = 1;
			}
		}

        /// <summary>
        /// Access the filler of the token. We allow only one level cascade only. That is, a slot is filled
        /// with a token (or IP), and then the slot is further filled by the IP. This is not relaxed since a slot is
        /// just an ordered phrase list in a grammar.
        /// </summary>
        public LexicalItem SlotName
		{
			get 
			{ 
                return slotName; 
			}
			set 
			{ 
                slotName = value; 
			}
		}

        /// <summary>
        /// Access the log probability of this token being transited into
        /// </summary>
		public double LogProb
		{
			get 
			{ 
				return _logprob; 
			}
			set 
			{ 
				_logprob = value; 
			}
		}

        /// <summary>
        /// Access the sub-grammar to which this token refers. This field is used for HRG grammars.
        /// see LibraryURI
        /// </summary>
		public string GrammarRule
		{
            //We check if URI has form x.grammar#rule. If yes, only return rule. Otherwise, return URI
			get 
			{ 
				string[] strs = LibraryURI.Split( '#' );
				if( strs.Length == 1 )
					return strs[0];
				else
					return strs[1];
			}
		}

        #endregion

        #region Methods

        /// <summary>
        /// Modify the repeats of this token
        /// </summary>
        /// <param name="repeat_min">The lower bound of repeats this token is allowed; with value of zero, it is to say this token is optional</param>
        /// <param name="repeat_max">The upper bound of repeats this token is allowed; -1 for any value</param>
        /// <param name="repeat_prob">Probability of repeating this token (i.e., self transition in HMM model)</param>
        public void SetRepeat(int repeat_min, int repeat_max, double repeat_prob)
        {
            RepeatMin = repeat_min;
            RepeatMax = repeat_max;
            RepeatProb = repeat_prob;
            LogRepeatProb = Math.Log10(repeat_prob);
        }

        void IGNode.SaveSRGS(System.Xml.XmlWriter xmlWriter)
        {
            //We have to insert a new rule element if we are given some specific requirement on repeatablity
            if (RepeatMin != 1 || RepeatMax != 1)
            {
                //Generate repeat sequence
                string rule_repeat;
                if (RepeatMax == RepeatMin)
                    rule_repeat = RepeatMax.ToString();
                else
                {
                    rule_repeat = RepeatMin.ToString() + "-";
                    if (RepeatMax > 0)
                    {
                        rule_repeat += RepeatMax.ToString();
                    }
                }

                //Write item and rule element
                xmlWriter.WriteStartElement("item");
                xmlWriter.WriteAttributeString("repeat", rule_repeat);
            }
            if (Kind == Lexicon.Kind.NonTerminal)    //IP reference
            {
                xmlWriter.WriteStartElement("ruleref");
                if( StrName.IndexOf( "#" ) == -1 )
                    xmlWriter.WriteAttributeString("uri", "#" + StrName);
                else
                    xmlWriter.WriteAttributeString("uri", StrName);
                xmlWriter.WriteEndElement();

                if (SITag != null && SITag.Length > 0)
                {
                    xmlWriter.WriteStartElement("tag");
                    xmlWriter.WriteString(SITag);
                    xmlWriter.WriteEndElement();
                }
            }
            else                    //terminal token
            {
                //terms in SRGS model like poolng slot term doesn't need special treatments
                System.Diagnostics.Debug.Assert(Kind == Lexicon.Kind.Terminal);
                xmlWriter.WriteString(this.StrName + " ");

                if (SITag != null && SITag.Length > 0)
                {
                    xmlWriter.WriteStartElement("tag");
                    xmlWriter.WriteString(SITag);
                    xmlWriter.WriteEndElement();
                }
            }
            if (RepeatMin != 1 || RepeatMax != 1)
            {
                //close rule element we opened at the beginning
                xmlWriter.WriteEndElement();
            }
        }

        bool IGNode.Equals(IGNode node2)
        {
            Token token2 = (Token)node2;
            return (SITag == token2.SITag && ID == token2.ID && RepeatMax == token2.RepeatMax && RepeatMin == token2.RepeatMin);
        }

        #endregion

		#region Data

		private LexicalItem slotName;
        /// <summary>
        /// log probability of this token being transited into
        /// </summary>
		private double _logprob;

        /// <summary>
        /// Lower bound of repetition of this token; zero for optional
        /// </summary>
        public int RepeatMin;
        /// <summary>
        /// Upper bound of repetition of this token; -1 for unlimited repetition
        /// </summary>
        public int RepeatMax;
        /// <summary>
        /// Probability of repeating this token (self transition)
        /// </summary>
        public double RepeatProb;
        public double LogRepeatProb;
        /// <summary>
        /// Semantic interpretation tag
        /// </summary>
        public string SITag;
        /// <summary>
        /// A pointer to a sub-grammar this token pointed to. non-empty value only in the case of LHRG.
        /// Value could be in the format of URI:rule for LHRG grammar
        /// </summary>
        public string LibraryURI;

		#endregion
	}
    #endregion

    #region Rule
    //Production rule (right-hand-side to left-hand-side)
    //With list of tokens to match regular tokens and non-terminals.
    //The production rule is alway attached with Weight regardless how
    //the weights were initially set

	public class Rule
	{
        /// <summary>
        /// Construnctor to make a rule
        /// </summary>
        /// <param name="l">Non-terminal (i.e., left-hand-side) that this rule belongs to</param>
        public Rule(LexicalItem l)
        {   
            lhs = l; 
            _rhs = new ArrayList(); 
            Weight = new Probability(); 
        }

        //log probability of this rule
        public double LogProb
        {
            get { return Weight.LogProb; }
        }
        public double Prob
        {
            get { return Weight.Prob; }
            set { Weight.Prob = value; }
        }
        public LexicalItem LHS
        {
            get { return lhs; }
            set { lhs = value; }
        }
        public Token this[int index]
        {
            get 
            {
                if (index < _rhs.Count)
                {
                    return (Token)_rhs[index];
                }
                else 
                {
                    DorsarixGrammarException ex = new DorsarixGrammarException( "Get rule token: Index too big for the rule" );
                    throw ex;
                }
            }
            set 
            {
                if (index < _rhs.Count)
                { 
                    _rhs[index] = value; 
                }
                else 
                {
                    DorsarixGrammarException ex = new DorsarixGrammarException("Set rule token: Index too big for the rule");
                    throw ex;
                }
            }
        }

        public int Count
        {
            get { return _rhs.Count; }
        }

        public void AddToken(Token token)
        {
            RHS.Add(token);
        }

        /// <summary>
        /// List of tokens connected after this rule
        /// </summary>
        public ArrayList RHS
        {
            get { return _rhs; }
            set { _rhs = value; }
        }

        /// <summary>
        /// This is the rule's LHS (non-terminal)
        /// </summary>
        private LexicalItem lhs;

        /// <summary>
        /// List of tokens in a rule's RHS
        /// </summary>
        private ArrayList _rhs;

        /// <summary>
        /// How probably this rule should gets evaluated
        /// </summary>
        public Probability Weight;
    }
    #endregion

    #region Non Terminal Factory
	public class NonTerminalFactory
	{
        private Lexicon lexicon;

        #region Methods

		/// <summary>
		/// Construct factory with a predefined lexicon
		/// </summary>
		/// <param name="lex">The predefined lexicon</param>
		public NonTerminalFactory( Lexicon lex )
		{
			lexicon = lex;
		}

        /// <summary>
        /// Make a class non-terminal name from a given class name
        /// </summary>
        /// <param name="classname">The class name given</param>
        /// <returns>The class non-terminal name made</returns>
        public LexicalItem ClassNT(LexicalItem classname)
        {
            if( classname == null )
                throw new ArgumentException( "Invalid null class name to generate a non-terminal name from" );

            LexicalItem item = lexicon.Add(classname.ToString(), Lexicon.Kind.DynamicNT);
            item.IsNGramFeature = false;
            return item;
        }

        /// <summary>
        /// Make a non-terminal name for a slot filler type
        /// </summary>
        /// <param name="typename">The type name given</param>
        /// <returns>A type non-terminal name</returns>
        public LexicalItem TypeNT(LexicalItem typename)
        {
            if (typename == null)
                throw new ArgumentException("Invalid null type name to generate a non-terminal name from");
            LexicalItem item = lexicon.Add(typename.ToString(), Lexicon.Kind.DynamicNT);
            item.IsNGramFeature = false;
            return item;
        }

        /// <summary>
        /// Make a preamble name given a class name and a slot name
        /// </summary>
        /// <param name="prefix">prefix string (not used)</param>
        /// <param name="classname">class name the slot name belongs to</param>
        /// <param name="slotname">slot name</param>
        /// <returns>preamble name</returns>
        public LexicalItem Preamble(string prefix, LexicalItem classname, LexicalItem slotname)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a preamble name from");
            if( prefix == null )
                throw new ArgumentException( "Invalid null prefix to generate a non-terminal name from" );
            if( slotname == null )
                throw new ArgumentException( "Invalid null slot name to generate a preamble name from" );

            string str = "";
            if( prefix != null && prefix.Length > 0 )
                str = prefix + "_";
            str = str + classname.ToString() + "_" + "Pre" + slotname.ToString();
            return lexicon.Add( str, Lexicon.Kind.DynamicNT );
        }

        /// <summary>
        /// Make a post-amble name given a class name and a slot name
        /// </summary>
        /// <param name="prefix">prefix string (not used)</param>
        /// <param name="classname">class name the slot name belongs to</param>
        /// <param name="slotname">slot name</param>
        /// <returns>post-amble name</returns>
        public LexicalItem Postamble(string prefix, LexicalItem classname, LexicalItem slotname)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a post-amble name from");
            if( prefix == null )
                throw new ArgumentException( "Invalid null prefix to generate a non-terminal name from" );
            if( slotname == null )
                throw new ArgumentException( "Invalid null slot name to generate a post-amble name from" );

            string str = "";
            if( prefix != null && prefix.Length > 0 )
                str = prefix + "_";
            str = str + classname.ToString() + "_" + "Post" + slotname.ToString();
            return lexicon.Add( str, Lexicon.Kind.DynamicNT );
        }

        /// <summary>
        /// Make a pre-command name given a class name  (since pre-command agnostic to slots)
        /// </summary>
        /// <param name="classname">class name the pre-command name is generated from</param>
        /// <returns>pre-command name</returns>
        public LexicalItem Command(LexicalItem classname)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a pre-command name from");

            string str = classname.ToString() + "Cmd";
            return lexicon.Add(str, Lexicon.Kind.DynamicNT);
        }

        /// <summary>
        /// Make a post-command name given a class name
        /// </summary>
        /// <param name="classname">class name the post-command name is generated from</param>
        /// <returns>post-command name</returns>
        public LexicalItem PostCommand(LexicalItem classname)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a post-command name from");

            string str = "Post" + classname.ToString() + "Cmd";
            return lexicon.Add(str, Lexicon.Kind.DynamicNT);
        }

        /// <summary>
        /// Make a post-gram given an N-gram chain: rulename_prefix_LM_term_1_term_2_ ... term_N.
        /// It takes in account of special token like begin-word (<s>) and end-word (</s>)
        /// </summary>
        /// <param name="rulename"> a rule name to specify what to do if no n-gram can be formed.
        /// Reasonable solution is to return the rule name </param>
        /// <param name="prefix">prefix of the post-gram name</param>
        /// <param name="ngram">A list of LexicalItem from left to right in history order for forming post n-gram</param>
        /// <returns>the post-gram made</returns>
        public LexicalItem PostNgram(string rulename, string prefix, ArrayList ngram)
        {
            if (rulename == null)
                throw new ArgumentException("Invalid null rule name to generate a post-n-gram name from");
            if( prefix == null)
                throw new ArgumentException("Invalid null prefix to generate a post-n-gram name from");
            if( ngram == null )
                throw new ArgumentException("Invalid null n-gram array list to generate a post-n-gram name from");

            string str = "";
            //Empty n-gram backs off
            if (ngram.Count == 0)
			{
                str = "BKOFF";
			}
            else
            {
                LexicalItem first = (LexicalItem)ngram[0];
                //Ignore begin of sentence token
                if (first.Equals(Lexicon.SBWord))
                    str = "";
                else
                {
                    foreach (LexicalItem item in ngram)	//each term is prepended
                    {
                        string term = item.ToString();
                        if (item.Equals(Lexicon.SBWord))
                            term = "INIT";
                        else if (item.Equals(Lexicon.SEWord))
                            term = "FNL";
                        str = "_" + RemoveSlotTag(term) + str;	//INIT should come from <s>
                    }

                    //Remove apostrophes
                    int pos;
                    while ((pos = str.IndexOf('\'')) >= 0)
                    {
                        str = str.Substring(0, pos) + "_" + str.Substring(pos + 1);
                    }
                    str = "FOL" + str;	//FOL stands for Following
                }
            }

            //If n-gram starts with the sentence begin, we use the original rulename so it will be right-hand-side still
            if (str.Length == 0)
            {
                return lexicon.Add(rulename, Lexicon.Kind.DynamicNT);
            }
            else
            {
                //Add in prefix if specified
                if( prefix != null && prefix.Length > 0 )
                    str = prefix + "_" + str;

                return lexicon.Add(str, Lexicon.Kind.NGramNT);
            }
        }

        private string RemoveSlotTag(string term)
        {
            string[] strs = term.Split(':');
            return strs[0];
        }

        /// <summary>
        /// Make a non-terminal name for class' semantic tag
        /// </summary>
        /// <param name="classname">class name the slot name belongs to</param>
        /// <returns>non-terminal name for semantic structure of the class</returns>
        public LexicalItem Properties(LexicalItem classname)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a properties non-terminal name from");

            string str = classname.ToString() + "Properties";
            LexicalItem item = lexicon.Add(str, Lexicon.Kind.DynamicNT);
            item.IsNGramFeature = false;

            return item;
        }

        /// <summary>
        /// Make a  property name given a class name and a slot name (not used)
        /// </summary>
        /// <param name="classname">class name the slot name belongs to</param>
        /// <param name="slotname">slot name</param>
        /// <returns>property name</returns>
        public LexicalItem Properties(LexicalItem classname, LexicalItem slotname)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a properties non-terminal name from");
            if (slotname == null)
                throw new ArgumentException("Invalid null slot name to generate a properties non-terminal name from");

            string str = classname.ToString() + "_" + slotname.ToString() + "Property";
            LexicalItem item = lexicon.Add(str, Lexicon.Kind.DynamicNT);
            item.IsNGramFeature = false;

            return item;
        }

        /// <summary>
        /// Create a slot name given names
        /// </summary>
        /// <param name="prefix">prefix (not used)</param>
        /// <param name="classname">class name the slot name belongs to</param>
        /// <param name="slotname">base slot name</param>
        /// <param name="fillerClassName">class name of the filler attached to the slot name</param>
        /// <returns>a fully expanded slot name</returns>
        public LexicalItem SlotNT(string prefix, LexicalItem classname,
            LexicalItem slotname, LexicalItem fillerClassName)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a slot non-terminal name from");
            if (slotname == null)
                throw new ArgumentException("Invalid null slot name to generate a slot non-terminal name from");
            if (prefix == null)
                throw new ArgumentException("Invalid null prefix to generate a slot non-terminal name from");
            if (fillerClassName == null)
                throw new ArgumentException("Invalid null filler class name to generate a slot non-terminal name from");

            string str = "";

            if (prefix != null && prefix.Length > 0)
                str = prefix + "_";
            if (classname != null)
                str = str + classname.ToString() + "_" + slotname.ToString();
            else
                str = str + slotname.ToString();
            if (fillerClassName != null)
                str = str + "_" + fillerClassName.ToString();

            LexicalItem item = lexicon.Add(str, Lexicon.Kind.DynamicNT);
            item.IsNGramFeature = false;

            return item;
        }

        /// <summary>
        /// Create a slot ending name given names
        /// </summary>
        /// <param name="prefix">prefix (not used)</param>
        /// <param name="classname">class name the slot name belongs to</param>
        /// <param name="slotname">base slot name</param>
        /// <param name="fillerClassName">class name of the filler attached to the slot name</param>
        /// <returns>a fully expanded slot ending name</returns>
        public LexicalItem SlotEndNT(string prefix, LexicalItem classname,
            LexicalItem slotname, LexicalItem fillerClassName)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a slot end non-terminal name from");
            if (slotname == null)
                throw new ArgumentException("Invalid null slot name to generate a slot end non-terminal name from");
            if (prefix == null)
                throw new ArgumentException("Invalid null prefix to generate a slot end non-terminal name from");
            if (fillerClassName == null)
                throw new ArgumentException("Invalid null filler class name to generate a slot end non-terminal name from");

            string str = "";
            if( prefix != null && prefix.Length > 0 )
                str = prefix + "_";
            str = str + classname.ToString() + "_" + slotname.ToString();
            if (fillerClassName != null)
                str = str + "_" + fillerClassName.ToString();
            str += "_END";
            LexicalItem item = lexicon.Add(str, Lexicon.Kind.DynamicNT);
            item.IsNGramFeature = false;

            return item;
        }

        /// <summary>
        /// Create slot filler name given a class name and a slot
        /// </summary>
        /// <param name="classname">class name the slot filler name generated from</param>
        /// <param name="slot">slot slot the filler is generated from</param>
        /// <returns>slot filler name</returns>
        public LexicalItem SlotFillerNT(LexicalItem classname, Token slot)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a slot filler non-terminal name from");
            if (slot == null)
                throw new ArgumentException("Invalid null slot to generate a slot filler non-terminal name from");
            string name;
            Lexicon.Kind kind = Lexicon.Kind.NonTerminal;
            if (slot.LibraryURI != null && slot.LibraryURI.Length > 0)
                name = slot.GrammarRule;
            else
            {
                kind = Lexicon.Kind.DynamicNT;
                name = classname.ToString() + "_" + slot.SlotName.ToString();
            }

            LexicalItem item = lexicon.Add(name, kind);
            item.IsNGramFeature = false;
            return item;
        }

        /// <summary>
        /// Make a name for a slot right end. We replace the naming of "PostSlotName_ClassType" to "Post_CipName_SlotName"
        /// 101 changed to _ because of problematic lexicalizer
        /// </summary>
        /// <param name="classname">the CIP which the slot belongs to</param>
        /// <param name="slotname">the slot name</param>
        /// <returns>right end name of slot</returns>
        public LexicalItem PostSlotNT(LexicalItem classname, LexicalItem slotname)
        {
            if (classname == null)
                throw new ArgumentException("Invalid null class name to generate a post-slot non-terminal name from");
            if (slotname == null)
                throw new ArgumentException("Invalid null slot name to generate a post-lot non-terminal name from");

            string str = "Post_" + classname.ToString() + "_" + slotname.ToString();
            LexicalItem item = lexicon.Add(str, Lexicon.Kind.DynamicNT);
            item.IsNGramFeature = false;

            return item;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Acess the lexicon given to this factory
        /// </summary>
        public Lexicon Lexicon
        {
            get { return lexicon; }
        }

        #endregion
	}
    #endregion
    
    #region Grammar Configuration
    public class GrammarConfiguration
    {
        #region Constants

        /// <summary>
        /// Backbone model used for the grammar
        /// </summary>
        public enum BACKBONEMODEL
        {
            NONE,
            DOMAIN_NGRAM,
            TEMPLATE_HMM
        };

        /// <summary>
        /// Sub-model for such as preamble, postamble, pre-command, and post-command for each CIP
        /// </summary>
        public enum MODEL
        {
            //Constants for how we build preamble and postamble from data set
            NONE,           //no preamble
            RULE,           //rule-based preamble with all combinations created for the preamble grammar
            NGRAM,          //n-gram based preambl. N-Best post-gram lists are created
            POOLNGRAM,      //pooled across preambles from different CIP classes
            BACKBONENGRAM,  //equivalent to POOLNGRAM as of now
            DICTATION,      //map to dictation grammar. Speech will be recognized under a "dictation" rule
            WILDCARD,        //map to wildcard grammar, that is #GARBAGE# in a grammar
            POOLNONAMBIGUOUS    //pool-post-command or post-ambles across CIPs. but only for non-ambiguous cases
        };

        /// <summary>
        /// Backbone intra connection model among slots
        /// </summary>
        public enum SLOTTRANSITIONMODEL
        {
            NONE,
            UNIGRAM,
            BIGRAM      //two direction links between slot names
        };
        #endregion

        #region constructors
        public GrammarConfiguration()
		{
            _backbone = BACKBONEMODEL.TEMPLATE_HMM;
            preamble_model = MODEL.NGRAM;
            postamble_model = MODEL.NONE;
            precommand_model = MODEL.NGRAM;
            postcommand_model = MODEL.NGRAM;
            language = "en-US";
            slot_model = SLOTTRANSITIONMODEL.BIGRAM;
            PoolAcrossTasks = false;
		}
        #endregion

        #region helper functions
        public bool UsePooledNgram()
        {
            return (PreambleModel == MODEL.POOLNGRAM || PostambleModel == MODEL.POOLNGRAM ||
                PreCommandModel == MODEL.POOLNGRAM || PostCommandModel == MODEL.POOLNGRAM ||
                PreambleModel == MODEL.POOLNONAMBIGUOUS || PostambleModel == MODEL.POOLNONAMBIGUOUS);
        }
        public bool NGramUsed
        {
            get { return ((PreambleModel != MODEL.NONE && PreambleModel != MODEL.RULE) ||
                (PostambleModel != MODEL.NONE && PostambleModel != MODEL.RULE) ||
                (PreCommandModel != MODEL.NONE && PreCommandModel != MODEL.RULE) ||
                (PostCommandModel != MODEL.NONE && PostCommandModel != MODEL.RULE)); }
        }
        /// <summary>
        /// Currently, we do not support both backbone and post-command/pre-command ambiguity. We will disable either one
        /// </summary>
        public bool CallRouting
        {
            get
            {
                return (Backbone == BACKBONEMODEL.TEMPLATE_HMM &&
                    PreambleModel == MODEL.NONE &&
                    PostambleModel == MODEL.POOLNGRAM &&
                    PreCommandModel == MODEL.POOLNGRAM &&
                    PostCommandModel == MODEL.NONE &&
                    PoolAcrossTasks == false);
            }
        }
        public bool MixedVocModeling
        {
            get
            {
                return Backbone == BACKBONEMODEL.DOMAIN_NGRAM || CallRouting;
            }
        }
        #endregion

        #region accessors

        /// <summary>
        /// Configuration on the backbone model
        /// </summary>
        public BACKBONEMODEL Backbone
        {
            get { return _backbone; }
			set 
			{ 
				_backbone = value; 
				//setup the preamble and postamble
				//If we are using ngram trained from statement, we start auto n-gram building for preamble and
				//postamble until we detected "$..." - which is indicating one slot value. 
				// e.g., what about the last $DeptName. 
				//Obviously, for trainable slot, we should keep track of what ever sequency has been observed so far, 
				//and later on use the this sequence in a discriminal pool fashion to compute the probability that we are
				//observing what's in during the sequency
				if( _backbone == BACKBONEMODEL.DOMAIN_NGRAM )
				{
					preamble_model = MODEL.RULE;
                    postamble_model = MODEL.BACKBONENGRAM;
                    precommand_model = MODEL.BACKBONENGRAM;
					postcommand_model = MODEL.NONE;
				}
			}
        }
        
        public MODEL PreambleModel
        {
            get { return preamble_model; }
            set { preamble_model = value; }
        }

        public MODEL PreCommandModel
        {
            get { return precommand_model; }
            set 
            {
                if (_backbone == BACKBONEMODEL.DOMAIN_NGRAM && value != MODEL.POOLNGRAM)
                {
                    string str = "When using NGram backbone, the pre-command can only be POOLNGRAM";
                    DorsarixGrammarException e = new DorsarixGrammarException(str);
                    throw e;
                }

                precommand_model = value;
            }
        }

        public MODEL PostambleModel
        {
            get { return postamble_model; }
            set 
            {
                if (_backbone == BACKBONEMODEL.DOMAIN_NGRAM && (value != MODEL.POOLNGRAM && value != MODEL.NONE))
                {
                    string str = "When using NGram backbone, the post-amble can only be POOLNGRAM";
                    DorsarixGrammarException e = new DorsarixGrammarException(str);
                    throw e;
                }

                postamble_model = value;
            }
        }

        public MODEL PostCommandModel
        {
            get { return postcommand_model; }
            set 
            {
                if (_backbone == BACKBONEMODEL.DOMAIN_NGRAM && (value != MODEL.POOLNGRAM && value != MODEL.NONE))
                {
                    string str = "When using NGram backbone, the post-command can only be POOLNGRAM";
                    DorsarixGrammarException e = new DorsarixGrammarException(str);
                    throw e;
                }

                postcommand_model = value;
            }
        }

        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        public SLOTTRANSITIONMODEL SlotModel
        {
            get { return slot_model; }
            set { slot_model = value; }
        }

        public bool PoolAcrossTasks
        {
            get { return poolAcrossTasks; }
            set { poolAcrossTasks = value; }
        }
        #endregion

        #region Read/write configuration file
        public void Load( string filename )
        {
            XmlTextReader xmlReader = new XmlTextReader(filename);
            xmlReader.XmlResolver = null;
            Load((XmlReader)xmlReader);
            if (!xmlReader.EOF)
            {
                string str = "Format error near " + xmlReader.LocalName + " in the configuration file";
                DorsarixGrammarException e = new DorsarixGrammarException(str);
                throw e;
            }
            xmlReader.Close();
        }

        public void Save(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
                throw new ArgumentException("Null XmlWriter when saving grammar configuration file");

            xmlWriter.WriteStartElement("grammarconfiguration");

            xmlWriter.WriteStartElement("Backbone");
            if (Backbone == BACKBONEMODEL.TEMPLATE_HMM)
                xmlWriter.WriteString("TEMPLATE_HMM");
            else
                xmlWriter.WriteString("DOMAIN_NGRAM");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("Preamble");
            xmlWriter.WriteString(ToString(PreambleModel));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("Postamble");
            xmlWriter.WriteString(ToString(PostambleModel));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("PreCommand");
            xmlWriter.WriteString(ToString(PreCommandModel));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("PostCommand");
            xmlWriter.WriteString(ToString(PostCommandModel));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("SlotModel");
            if (SlotModel == SLOTTRANSITIONMODEL.BIGRAM)
                xmlWriter.WriteString("2");
            else
                xmlWriter.WriteString("1");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("PoolAcrossTasks");
            if( PoolAcrossTasks )
                xmlWriter.WriteString("1");
            else
                xmlWriter.WriteString("0");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        public void Load(XmlReader xmlReader)
        {
            Load(xmlReader, false);
        }

        public void Load(XmlReader xmlReader, bool bHeadRead)
        {
            
            if (xmlReader == null)
                throw new ArgumentException("Null XmlReader when loading grammar configuration file");
            if (bHeadRead == false)
            {
                xmlReader.Read();
                while (!xmlReader.EOF && !xmlReader.IsStartElement())
                    xmlReader.Read();
                Debug.Assert(xmlReader.LocalName == "grammarconfiguration");
            }

            xmlReader.Read();
            while (!xmlReader.EOF)
            {
                if (xmlReader.IsStartElement())
                {
                    if (xmlReader.LocalName.ToLower() == "backbone")
                    {
                        string strmodel = xmlReader.ReadElementString();
                        if (strmodel.ToLower() == "domain_ngram")
                            _backbone = BACKBONEMODEL.DOMAIN_NGRAM;
                        else if (strmodel.ToLower() == "template_hmm")
                            _backbone = BACKBONEMODEL.TEMPLATE_HMM;
                        else
                        {
                            string str = "Unknown backbone type " + strmodel;
                            DorsarixGrammarException e = new DorsarixGrammarException(str);
                            throw e;
                        }
                    }
                    else if (xmlReader.LocalName.ToLower() == "preamble")
                    {
                        PreambleModel = String2ModelType(xmlReader.ReadElementString());
                    }
                    else if (xmlReader.LocalName.ToLower() == "postamble")
                    {
                        PostambleModel = String2ModelType(xmlReader.ReadElementString());
                    }
                    else if (xmlReader.LocalName.ToLower() == "precommand")
                    {
                        PreCommandModel = String2ModelType(xmlReader.ReadElementString());
                    }
                    else if (xmlReader.LocalName.ToLower() == "postcommand")
                    {
                        PostCommandModel = String2ModelType(xmlReader.ReadElementString());
                    }
                    else if (xmlReader.LocalName.ToLower() == "slotmodel")
                    {
                        slot_model = (SLOTTRANSITIONMODEL)Convert.ToInt32(xmlReader.ReadElementString());
                    }
                    else if( xmlReader.LocalName.ToLower() == "poolacrosstasks" )
                    {
                        PoolAcrossTasks = Convert.ToBoolean( Convert.ToInt32( xmlReader.ReadElementString() ) );
                    }
                    else
                    {
                        break;
                    }
                }
                else
                    xmlReader.Read();
            }
        }
        #endregion

        public static MODEL String2ModelType(string line)
        {
            if (line == null)
                throw new ArgumentException("Invalid null string for model type");
            string str = line.ToUpper().Trim();
            if (str == "NONE") return MODEL.NONE;
            else if (str == "DICTATION") return MODEL.DICTATION;
            else if (str == "NGRAM") return MODEL.NGRAM;
            else if (str == "RULE") return MODEL.RULE;
            else if (str == "POOLNGRAM") return MODEL.POOLNGRAM;
            else if (str == "POOLNONAMBIGUOUS") return MODEL.POOLNONAMBIGUOUS;
            else if (str == "WILDCARD") return MODEL.WILDCARD;
            else
            {
                string msg = "Unknown model type " + line;
                DorsarixGrammarException e = new DorsarixGrammarException(msg);
                throw e;
            }
        }

        public static string ToString(MODEL model_type)
        {
            switch (model_type)
            {
                case GrammarConfiguration.MODEL.NONE:
                    return "NONE";
                case GrammarConfiguration.MODEL.DICTATION:
                    return "DICTATION";
                case GrammarConfiguration.MODEL.NGRAM:
                    return "NGRAM";
                case GrammarConfiguration.MODEL.RULE:
                    return "RULE";
                case GrammarConfiguration.MODEL.BACKBONENGRAM:
                case GrammarConfiguration.MODEL.POOLNGRAM:
                    return "POOLNGRAM";
                case GrammarConfiguration.MODEL.POOLNONAMBIGUOUS:
                    return "POOLNONAMBIGUOUS";
                case GrammarConfiguration.MODEL.WILDCARD:
                    return "WILDCARD";
                default:
                    string str = "Unknown GrammarConfiguration model type";
                    DorsarixGrammarException e = new DorsarixGrammarException(str);
                    throw e;
            }
        }

    	#region Data
        private bool poolAcrossTasks;
        private BACKBONEMODEL _backbone;
        private MODEL preamble_model;
        private MODEL postamble_model;
        private MODEL precommand_model;
        private MODEL postcommand_model;
        private string language;
        
        //intra models
        private SLOTTRANSITIONMODEL slot_model;
        #endregion
    }
    #endregion

    #region DorsarixGrammarException
	[Serializable]
	public class DorsarixGrammarException : System.Exception
	{
		public DorsarixGrammarException() : base("Failed to parse the regular expression")
		{
		}

		public DorsarixGrammarException( string message ) : base( message )
		{
		}

		public DorsarixGrammarException( string message, System.Exception innerException ) : base ( message, innerException )
		{
		}

		protected DorsarixGrammarException(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
    #endregion
}
