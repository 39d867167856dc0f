using System;
using System.Collections;
using System.Diagnostics;

namespace GrammarControls
{
	/// <summary>
	/// A non-terminal follower list for the shortest-word grammar usage
	/// </summary>
	public class NTFollowerScore
	{
		/// <summary>
        /// The score of the follower
        /// </summary>
		public Probability Prob;

		/// <summary>
		/// The following non-terminal
		/// </summary>
		public LexicalItem NT;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nt"></param>
		/// <param name="score"></param>
		public NTFollowerScore(LexicalItem nt,Probability score)
		{
			NT=nt;
			Prob=score;
		}
	}

	/// <summary>
	/// This class represents the soft grammar (NPNLSoft) properties for a non-terminal
	/// </summary>
	public class SGProperty
	{
		
		/// <summary>
		/// The C\Type of the non-terminal
		/// </summary>
		public LexicalItem ContainingClass;

		/// <summary>
		/// A non-terminal can be one of following:
		/// None, Class, Type, Slot, PreCommand, PostCommand, Preamble, PostAmble, Special
		/// </summary>
		public NonTerminalType NTType;

		/// <summary>
		/// A list of all non-terminal followers for the shortest-word grammar
		/// </summary>
		private System.Collections.ArrayList followers;
		
		// A non-terminal can have a library non-terminal property. 
		private LexicalItem libraryNT;

		public LexicalItem SemClass;

		/// <summary>
		/// Slot name if it is a slot
		/// </summary>
		public LexicalItem SlotName;

		/// <summary>
		/// SlotID if it is a slot
		/// </summary>
		public int SlotIDinClass;

		public LexicalItem NGramRuleName;

		/// <summary>
		/// <param name="containingClass">C\Type of the non-terminal</param>
		/// <param name="nttype">non-terminal type: class, type, slot, precommand, postcommand, preamble, postamble, library</param>
		/// <param name="slotName">the slot name if there is one</param>
		/// </summary>
		public SGProperty(SGProperty.NonTerminalType nttype, LexicalItem ngramRule,LexicalItem semClass, LexicalItem slotName, int slotID, LexicalItem containingClass)
		{
			NTType=nttype;
			SemClass=semClass;
			SlotName=slotName;
			NGramRuleName=ngramRule;
			ContainingClass=containingClass;
			SlotIDinClass=slotID;

			// Followers start empty, and LibraryNT stays null until assigned.
			followers = new ArrayList();
			
			libraryNT = null;
		}

		/// <summary>
		/// This method adds a non-terminal and a score to 
		/// the list of followers of this non-terminal
		/// </summary>
		/// <param name="item"></param>
		/// <param name="score"></param>
        public void AddNextNonTerminal(LexicalItem item, Probability score)
		{
			NTFollowerScore nts=new NTFollowerScore(item,score);
			// Followers are kept in call order with no duplicate check.
			followers.Add(nts);
		}
        
		/// <summary>
		/// Return the follower list of the non-terminal
		/// </summary>
		public ArrayList Followers
		{
			// The live list is returned, so changes made through it affect this property.
			get{return followers;}
		}

		/// <summary>
		/// Library Non Terminal
		/// </summary>
		public LexicalItem LibraryNT
		{
			get{return libraryNT;}
			set{libraryNT=value;}
		}

		/// <summary>
		/// True if this non-terminal is neither a library non-terminal
		/// nor a precommand, postcommand, preamble or postamble.
		/// </summary>
		public bool IntermediateNT
		{
			get
			{
				// CLASS, TYPE, SLOT, SPECIAL and NONE all count when no library non-terminal is
				// set.
				if(LibraryNT==null && NTType!= NonTerminalType.PRECOMMAND
					&& NTType!= NonTerminalType.POSTCOMMAND
					&& NTType!=NonTerminalType.PREAMBLE
					&& NTType!=NonTerminalType.POSTAMBLE)
					return true;
				
				return false;
			} 
		}				

        /// <summary>
        /// This enum type represents various type of a non-terminal.
        /// </summary>
		public enum NonTerminalType { NONE=0, CLASS, TYPE, SLOT, PRECOMMAND, POSTCOMMAND, PREAMBLE, POSTAMBLE, SPECIAL } ;		
	}
	
	/// <summary>
	/// This is the non-terminal class for PCFGrammar. 
	/// </summary>
	public class NonTerminal
	{		
		/// <summary>
		/// The name of the non-terminal. This name has to be an ID.
		/// </summary>
		private LexicalItem name;
		
		/// <summary>
		/// The scope of the non-terminal.
		/// </summary>
		public RuleScope Scope;

		public int GrammarID;

		/// <summary>
		/// A list of rules in the non-terminal
		/// </summary>
		private ArrayList rules;

		/// <summary>
		/// A list of activated rules in the non-terminal                
		/// </summary>
		private ArrayList activatedRules;

		private ArrayList next;

		/// <summary>
		/// If the non-terminal is read from a grammar file
		/// this property shows the grammar file name.
		/// </summary>
		private string source;

		/// <summary>
		/// The distribution of rules in this non-terminal
		/// </summary>
		private Distribution distribution;

		/// <summary>
		/// The soft grammar property of the non-terminal
		/// </summary>
		private SGProperty sgproperty;

		/// <summary>
		/// non-terminal constructor
		/// </summary>
		/// <param name="id">LexicalItem representing the non-terminal</param>
		/// <returns></returns>
		public NonTerminal(LexicalItem id)
		{
			rules = new ArrayList();
			next=new ArrayList();
			activatedRules=new ArrayList();
			// A new non-terminal is private until Scope is changed. Source and SGProperty stay
			// null until set, and CRFName needs SGProperty.
			Scope= RuleScope.PRIVATE;
			name=id;
			distribution = new Distribution();
			
			source=null; 
			sgproperty=null;
		}

		/// <summary>
		/// Adds a rule map entry to the grammar for every token that can
		/// start one of the rules of this non-terminal.
		/// </summary>
		public void MapRules (PCFGrammar G)
        {
            if (G == null) 
                throw new ArgumentException ("Null grammar to map rules for");

            Token t;
            DottedRule dRule;
            foreach (Rule rule in rules) 
            {
                for (int i = 0; i < rule.Count; i++) 
                {
                    dRule = new DottedRule (rule, i);
                    t = rule [i];
                    G.AddRuleMap (t, dRule);
                    // Only tokens up to and including the first required one can start the rule,
                    // so mapping stops there. Example: optional A, optional B, C, D maps A at 0, B
                    // at 1 and C at 2.
                    if (!t.Optional) { break; }
                }
            }
        }

        /// <summary>
        /// Add an activated rule (DottedRule) to this non-terminal
        /// </summary>
        public void AddActivatedRule (DottedRule dRule)
        {
            // Rules are appended with no duplicate check.
            activatedRules.Add (dRule);
        }

		/// <summary>
		/// only the string will be kept in this structure
		/// their probabilities and following non-terminals
		/// will not be saved in this non-terminal
		/// The distribution should always be normalized 
		/// whenever any rules are added to the distriubtion
		/// </summary>
		public int AddRules(ArrayList newRules)
		{
			if(newRules==null)
				throw new System.ArgumentException("null rule list to be added to the grammar");
			
			foreach(Rule rule in newRules)
			{
				// Each incoming rule is reassigned to this non-terminal, whatever LHS it had.
				rule.LHS=name;
				rules.Add(rule);
				// Weights are not normalized here; call Normalize once the rules are added.
				distribution.AddItem(rule.Weight);
			}
			
			// This is the total rule count, not the number just added.
			return(rules.Count);
		}

		/// <summary>
		/// This rule only takes a list of tokens and a probability
		/// of the rule to be selected.
		/// </summary>
		/// <param name="tokens"></param>
		/// <param name="weight"></param>
		public void AddRule(ArrayList tokens, double weight)
		{
			Rule r= new Rule(name);
			r.RHS=tokens;
			r.Weight=new Probability();
			r.Weight.Prob=weight;
			// The weight is stored as given; call Normalize after adding.
			distribution.AddItem(r.Weight);
			rules.Add(r);
		}

		/// <summary>
        /// Return the rules of this non-terminal
		/// </summary>
        /// <returns>a list containing the rules of then non-terminal</returns>
		public ArrayList Rules
		{
			get{return rules;}
		}
	
		/// <summary>
		/// Return the name of the non-terminal
		/// </summary>
		public LexicalItem Name
		{
			get {return name;}
		}
		
		/// <summary>
		/// Access the list of activated rules in this non-terminal
		/// </summary>
		public ArrayList ActivatedRules
		{
			get {return activatedRules;}
		}

		#region properties

		/// <summary>
		/// For a NPNL this could be the grammar file name from the ngram
		/// model toolkit
		/// </summary>
		public string Source
		{
			get{return source;}
			set{source=value;}
		}		

		/// <summary>
		/// Return or set soft grammar property of the non-terminal
		/// </summary>
		public SGProperty SGProperty
		{
			get{return sgproperty;}
			set{sgproperty=value;}
		}	
	
		#endregion
	
		/// <summary>
		/// Normalize the distribution in this non-terminal
		/// Note that the distribution should always be normalized whenever a 
		/// a rule has been added to the non-terminal
		/// </summary>
		public void Normalize()
		{
			distribution.Normalize();
		}

		/// <summary>
		/// Returns the CRF file name.
		/// </summary>
		public string CRFName
		{
			get
			{
				// The name stays empty when no case applies, e.g. a CLASS or TYPE non-terminal
				// without a library non-terminal. SGProperty must be set, and each name part the
				// matching case reads must be non-null.
				string crfName="";
				SGProperty nt = this.SGProperty;
				if(nt.NTType==SGProperty.NonTerminalType.PRECOMMAND)
				{
					// Example: a PRECOMMAND with SemClass "Order" gives "Order.pre".
					crfName= nt.SemClass.StrName+".pre";
				}
				else if(nt.NTType==SGProperty.NonTerminalType.POSTCOMMAND)
				{
					crfName= nt.SemClass.StrName+".post";
				}
				else if(nt.NTType==SGProperty.NonTerminalType.PREAMBLE)
				{
					// Example: containing class "Pizza" and slot "Size" give "Pizza.Size.pre".
					crfName= nt.ContainingClass.StrName+"."+
						nt.SlotName.StrName+".pre";
				} 
				else if(nt.NTType==SGProperty.NonTerminalType.POSTAMBLE)
				{
					crfName= nt.ContainingClass.StrName+"."+
						nt.SlotName.StrName+".post";
				}
				else if(nt.LibraryNT!= null)
				{		
					crfName= nt.ContainingClass.StrName+"."+
						nt.SlotName.StrName+".fill";
				}
				return crfName;
			}
		} //end CRFName
	} //end NonTerminal
			
	#region ExpressionClasses

	/// <summary>
	/// Base class of the regular expression elements.
	/// </summary>
	public class ExpressionAtom
	{
		public ExpressionAtom()
		{

		}
	}

	/// <summary>
	/// Represents an regular experssion element (can also be an regular expression group or contain only a regular expression element)
	/// </summary>
	public class ExpressionGroupElement : ExpressionAtom
	{
		/// <summary>
		/// The base never reports equality; each element type has to override this to be matched.
		/// </summary>
		public virtual bool Equals (ExpressionGroupElement rts)
		{
			return false;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public ExpressionGroupElement():base()
		{
		}

		public override String ToString ()
		{
			return "ExpressionGroupElement\r\n";
		}
	}

	/// <summary>
	/// Represents a regular expression group (with or without a subtracted group)
	/// </summary>

	public class ExpressionCharGroup : ExpressionGroupElement
	{
		bool m_bPositive;
		ExpressionCharGroup m_pSubtractedGroup; 
		System.Collections.Generic.List<ExpressionGroupElement> m_vElements;

		/// <summary>
		/// Constuructor
		/// </summary>
		/// <param name="bPositive">indicates if the group is positive or negative</param>
		public ExpressionCharGroup(bool bPositive)
		{
			m_bPositive = bPositive;
			m_pSubtractedGroup = null;
			m_vElements = new System.Collections.Generic.List<ExpressionGroupElement>();			
		}
		/// <summary>
		/// Number of elements in group
		/// </summary>
		/// <returns>number of elements</returns>
		public int GetElementsCount()
		{
			return m_vElements.Count;
		}
		/// <summary>
		/// Element at the given position.
		/// </summary>
		/// <returns>element</returns>
		public ExpressionGroupElement GetElement(int cPosition)
		{
			// Past the end this returns null; a negative position throws from the list.
			if (cPosition >= m_vElements.Count)
				return null;

			return (ExpressionGroupElement)(m_vElements[cPosition]);
		}
		private ExpressionGroupElement At(int cPosition)
		{
			return GetElement(cPosition);
		}
		public virtual bool Equals (ExpressionCharGroup rts)
		{
			if (rts == null)
				return false;
			// Elements are compared by position, so the same elements in another order are
			// unequal.
			if (m_bPositive != rts.IsPositive() ||
				m_vElements.Count != rts.GetElementsCount())
				return false;
			if (((null == m_pSubtractedGroup) && (null != rts.GetSubtractedGroup()))
				||
				((null != m_pSubtractedGroup) && (null == rts.GetSubtractedGroup())))
				return false;
			if (m_pSubtractedGroup != null &&
				rts.GetSubtractedGroup() !=  null &&
				!m_pSubtractedGroup.Equals(rts.GetSubtractedGroup()))
			{
				return false;
			}
			for (int i=0; i<m_vElements.Count; i++)
			{
				if (!m_vElements[i].Equals((ExpressionGroupElement)(rts.At(i))))
					return false;
			}

			return true;
		}
		public override bool Equals (ExpressionGroupElement rts)
		{
			if (rts == null)
				return false;
			// Types must match exactly before the cast, so a derived group is never equal to a
			// plain one.
			if (GetType() != rts.GetType())
				return false;
			return Equals((ExpressionCharGroup)rts);
		}
		
		public override String ToString ()
		{
			string str = "CharGroup\r\n";
			foreach(ExpressionGroupElement i in m_vElements)
			{
				str += "Element\r\n";
				str += i.ToString();
			}
			return str;
		}

		/// <summary>
		/// Add element in the exression group
		/// </summary>
		public void AddElement(ExpressionGroupElement pElement)
		{
			m_vElements.Add(pElement);
		}
		/// <summary>
		/// Adds a subtracted group in the group
		/// </summary>
		public void SetSubtractedGroup(ExpressionCharGroup pSubtractedGroup)
		{
			Debug.Assert(null != pSubtractedGroup);
			m_pSubtractedGroup = pSubtractedGroup;
		}

		/// <summary>
		/// returns subtracted group
		/// </summary>
		public ExpressionCharGroup GetSubtractedGroup()
		{
			return m_pSubtractedGroup;
		}

		/// <summary>
		/// returns if the group is positive
		/// </summary>
		public bool IsPositive()
		{
			return m_bPositive;
		}

		/// <summary>
		/// set positive expression value
		/// </summary>
		public void SetPositive(bool bPositive)
		{
			m_bPositive = bPositive;
		}

		/// <summary>
		/// returns the expression elements vector
		/// </summary>
		public System.Collections.Generic.List<ExpressionGroupElement> GetElementsVector()
		{
			return m_vElements;
		}

		/// <summary>
		/// Begins the optimization process
		/// </summary>
		public void Normalize()
		{
			// Nested groups are flattened first, so the passes below see chars and ranges.
			// Negative children are moved into the subtracted group.
			BringUpGroups();
			bool bRepeat;

			// The passes feed each other; a split range can expose duplicates or new neighbours.
			// Repeat until one full round changes nothing.
			do 
			{
				bRepeat = false;

				if (RemoveDuplicateElements()) 
					bRepeat = true;

				if (RemoveSmallRanges())
					bRepeat = true;

				if (RemoveRangedSingleChars()) 
					bRepeat = true;

				if (CombineAdjacentCharsAndRanges()) 
					bRepeat = true;

				// The subtraction takes effect in the first round only, since the subtracted group
				// is dropped just after.
				if (SubtractSubtractedGroup()) 
					bRepeat = true;

				m_pSubtractedGroup = null;	// group needs to be removed, even if it is not empty

			} while (bRepeat);

			Debug.Assert(null == m_pSubtractedGroup);
			MakeGroupPositive();
			Debug.Assert(IsPositive());
		}
		
		private void BringUpGroups()
		{
			// try to make one big group
			BringUpSingleGroupElements();

			System.Collections.Generic.List<ExpressionGroupElement> vNewElements = new System.Collections.Generic.List<ExpressionGroupElement>();

			for (int i=0; i<m_vElements.Count; i++) 
			{
				ExpressionGroupElement pElement = m_vElements[i];
				// Only exact ExpressionCharGroup elements are flattened; chars and ranges stay in
				// place.
				if (pElement.GetType() != typeof(ExpressionCharGroup))
					continue;

				// process ExpressionCharGroup
				ExpressionCharGroup pGroup = (ExpressionCharGroup)pElement;
			
				// Elements of a positive child join this group after the loop, so they are not
				// revisited here.
				if (pGroup.IsPositive() == true)
				{
					// condition of positive group
					for (int i2=0; i2<pGroup.GetElementsCount(); i2++)
					{
						vNewElements.Add(pGroup.GetElement(i2));
					}
				}
				else 
				{
					// Elements of a negative child name chars to exclude, so they go into the
					// subtracted group instead.
					if (null == m_pSubtractedGroup) 
						m_pSubtractedGroup = new  ExpressionCharGroup(true);
					// A negative subtracted group is rewrapped as a positive group holding a
					// negative child with the old elements. The new elements can then be added
					// without changing what the old ones mean.
					if (false == m_pSubtractedGroup.IsPositive()) 
					{
						// new group needed
						ExpressionCharGroup pGroup2 = new ExpressionCharGroup(false);
						for (int i2=0; i2<m_pSubtractedGroup.GetElementsCount(); i2++)
						{
							pGroup2.AddElement(m_pSubtractedGroup.GetElement(i2));
						}
						m_pSubtractedGroup.SetPositive(true);
						m_pSubtractedGroup.AddElement(pGroup2);
					}
						
					for (int i2=0; i2<pGroup.GetElementsCount(); i2++)
					{
						m_pSubtractedGroup.AddElement(pGroup.GetElement(i2));
					}
				}

				// remove processed element
				pGroup.GetElementsVector().Clear();
				
				// Step back so the element shifted into slot i is not skipped.
				m_vElements.RemoveAt(i);
				i--;

				// The subtracted group is flattened the same way.
				if (null != m_pSubtractedGroup)
					m_pSubtractedGroup.BringUpGroups();
			}

			// copy new elements
			foreach (ExpressionGroupElement pElement in vNewElements)
			{
				m_vElements.Add(pElement);
			}
		}

		/// <summary>
		/// Makes a negative group positive, by subtracting it from
		/// the universal set.
		/// In consequence the group may contain a lot of elements.
		/// </summary>
		public void MakeGroupPositive()
		{
			if (m_bPositive)
				return;

			ExpressionCharGroup pUniversalSet = null, pToBeSubtractedGroup = null;
			ExpressionCharRange pCharRange = null;

			// universal set
			pUniversalSet = new ExpressionCharGroup(true);
			// The universal set starts at code 1, so code 0 is never part of a group made positive
			// here.
			pCharRange = new ExpressionCharRange((char)1, (char)0xFFFF);
			pUniversalSet.AddElement(pCharRange);

			// subtract
			m_bPositive = true;

			if ( SubtractGroup (pUniversalSet, this) )
			{
				// bring individual elements to positive set
				Debug.Assert(0 == m_vElements.Count);
				m_vElements = pUniversalSet.GetElementsVector();
			}
		}

		// sets range to single char, if it has a overlap of one char
		// e.g.: '0' - '1' => '0'
		/// <summary>
		/// If a range has length one, it is changed into a character
		/// </summary>
		/// <returns></returns>
		public bool  RemoveSmallRanges()
		{
		
			bool bRemovedSomething = false;
			for (int i=0; i<m_vElements.Count; i++)
			{
				if (m_vElements[i].GetType() == typeof(ExpressionCharRange))
				{
					Debug.Assert(((ExpressionCharRange)m_vElements[i]).GetCharFrom() <= 
						((ExpressionCharRange)m_vElements[i]).GetCharTo());

					// A range of one or two codes becomes single chars: 'a'-'a' gives 'a', and
					// 'a'-'b' gives 'a' and 'b'.
					if (((ExpressionCharRange)m_vElements[i]).GetCharFrom() ==
						((ExpressionCharRange)m_vElements[i]).GetCharTo() 
							||
							((ExpressionCharRange)m_vElements[i]).GetCharFrom() ==
							((ExpressionCharRange)m_vElements[i]).GetCharTo() -  (char)1)
					{
						ExpressionChar pExpSingleChar = 
							new ExpressionChar(((ExpressionCharRange)m_vElements[i]).GetCharFrom(), false);
						ExpressionChar pExpSingleChar2 = null;
						if (((ExpressionCharRange)m_vElements[i]).GetCharFrom() ==
							((ExpressionCharRange)m_vElements[i]).GetCharTo() - (char)1)
						{
							pExpSingleChar2 = new ExpressionChar(((ExpressionCharRange)m_vElements[i]).GetCharTo(), false);
						}
						
						// The chars are appended at the end and the scan restarts, since the
						// removal shifts the indices.
						m_vElements.RemoveAt(i);
						m_vElements.Add(pExpSingleChar);
						if (null != pExpSingleChar2)
									m_vElements.Add(pExpSingleChar2);
						i = 0;
						bRemovedSomething = true;
					}
				}
			}
			return bRemovedSomething;
		}

		// remove chars in range, e.g.: 'a' and 'a' - 'z'
		// Groups can be removed, since they should be removed before this method is called
		/// <summary>
		/// Removes single characters that are contained in a character range of the group
		/// </summary>
		/// <returns></returns>
		public bool RemoveRangedSingleChars()
		{
			bool bRemovedSomething = false;

			for (int i=0; i<m_vElements.Count; i++)
			{	
				// A char is removed when any range in this group contains it; ranges and nested
				// groups are left as they are.
				if (m_vElements[i].GetType() == typeof(ExpressionChar))
				{
					ExpressionChar pExpSingleChar = (ExpressionChar)(m_vElements[i]);

					int k=0;
					while (k<m_vElements.Count) 
					{
						if (m_vElements[k].GetType() == typeof(ExpressionCharRange))
						{
							ExpressionCharRange pExpCharRange = (ExpressionCharRange)(m_vElements[k]);

							if (pExpCharRange.GetCharFrom() <= pExpSingleChar.GetChar() &&
								pExpSingleChar.GetChar() <=	pExpCharRange.GetCharTo())
							{
								break;
							}
						}
						k++;
					}

					if (k != m_vElements.Count)
					{
						m_vElements.RemoveAt(i);
						bRemovedSomething = true;
						// Step back so the element shifted into slot i is not skipped.
						i--;
					}
				}
			}
			
			return bRemovedSomething;
		}

		/// <summary>
		/// Chars and ranges are ordered by starting code: a char by its value, a range by its lower
		/// bound.
		/// </summary>
		private int CmpSwapGroupElements (ExpressionGroupElement pFirstElement, ExpressionGroupElement pNextElement)
		{
			// Compare method (only necessary with groups that only contain ExpressionChar and/or ExpressionChar-ranges
			Type tFirst = pFirstElement.GetType();
			Type tNext = pNextElement.GetType();

			if ((tNext == typeof(ExpressionChar) || tNext == typeof(ExpressionCharRange)) &&
				(tFirst == typeof(ExpressionChar) || tFirst == typeof(ExpressionCharRange)))
			{
				// both elements are either an ExpressionChar or an ExpressionChar-range
				char charNext;
				if (tNext == typeof(ExpressionChar))
					charNext = ((ExpressionChar)pNextElement).GetChar();
				else
					charNext = ((ExpressionCharRange)pNextElement).GetCharFrom();

				char charFirst;
				if (tFirst == typeof(ExpressionChar))
					charFirst = ((ExpressionChar)pFirstElement).GetChar();
				else
					charFirst = ((ExpressionCharRange)pFirstElement).GetCharFrom();

				if (charNext < charFirst) 
				{
					return 1;
				}
				else if (charNext == charFirst)
				{
					return 0;
				}
				else
				{//charNext > charFirst
					return -1;
				}
			}
			else if (tNext == typeof(ExpressionChar) || tNext == typeof(ExpressionCharRange))
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}

		// combines adjacent chars, e.g.: 'a', 'b', 'c' to  'a' - 'c'
		// or: 'a' - 'c', 'd' to 'a' - 'd'
		public bool CombineAdjacentCharsAndRanges()
		{
			// note: ranges are sorted alphabetically as they appear
			// in the group, e.g.: [A-ZA-Za-z] is create from [a-zA-ZA-Z]

			bool bCombined = false;

			foreach (ExpressionGroupElement pElement in m_vElements )
			{
				if (pElement == null)
				{
					Debug.Assert(false);
				}
			}

			// sort out adjacent chars
			m_vElements.Sort(new Comparison<ExpressionGroupElement>(CmpSwapGroupElements));

			// group adjacent elements in own subgroups
			System.Collections.Generic.List<System.Collections.Generic.List<ExpressionGroupElement>> vFoundGroups =
				new System.Collections.Generic.List<System.Collections.Generic.List<ExpressionGroupElement>>();
			System.Collections.Generic.List<ExpressionGroupElement> pvFoundGroup = new System.Collections.Generic.List<ExpressionGroupElement>();
			char cLastChar = '\0';

			// A pair joins a run only when the first element ends exactly one code before the
			// second begins. Example: 'a','b','c' form one run and become 'a'-'c'.
			for (int i=0; i<(int)m_vElements.Count-1; i++)
			{
				ExpressionGroupElement pElement1 = m_vElements[i];
				ExpressionGroupElement pElement2 = m_vElements[i+1];

				// try to find chars/char-ranges that can be combined
				if (pElement1.GetType() != typeof(ExpressionChar) &&
					pElement1.GetType() != typeof(ExpressionCharRange))
        		{
					continue;
				}
				
				if (pElement2.GetType() != typeof(ExpressionChar)&&
					pElement2.GetType() != typeof(ExpressionCharRange))
				{
					continue;  
				}

				// adjacent chars
				if (pElement1.GetType() == typeof(ExpressionChar) &&
					pElement2.GetType() == typeof(ExpressionChar))
				{
					ExpressionChar p1 = (ExpressionChar)pElement1;
					ExpressionChar p2 = (ExpressionChar)pElement2;
					if (p1.GetChar() + (char)1 != p2.GetChar())
					{
						continue;
					}

					// should be adjacent
					if (cLastChar + 1 < p1.GetChar()) 
					{
						// start new group
						if (pvFoundGroup != null)
							vFoundGroups.Add(pvFoundGroup);
						pvFoundGroup = new System.Collections.Generic.List<ExpressionGroupElement>();
					
					}
					cLastChar = p2.GetChar();
				}
				else if (pElement1.GetType() == typeof(ExpressionChar) &&
						 pElement2.GetType() == typeof(ExpressionCharRange))
				{
					ExpressionChar p1 = (ExpressionChar)pElement1;
					ExpressionCharRange p2 = (ExpressionCharRange)pElement2;

					if (p1.GetChar() + (char)1 != p2.GetCharTo())
					{
						continue;
					}

					// should be adjacent
					if (cLastChar + 1 < p1.GetChar()) 
					{
						// start new group
						if (pvFoundGroup != null)
							vFoundGroups.Add(pvFoundGroup);
						pvFoundGroup = new System.Collections.Generic.List<ExpressionGroupElement>();
						
					}
					cLastChar = p2.GetCharTo();		
				}
				else if (pElement1.GetType() == typeof(ExpressionCharRange) &&
						 pElement2.GetType() == typeof(ExpressionChar))
				{
					ExpressionChar p2 = (ExpressionChar)pElement2;
					ExpressionCharRange p1 = (ExpressionCharRange)pElement1;
					if (p1.GetCharTo() + (char)1 != p2.GetChar())
					{
						continue;
					}

					// should be adjacent
					if (cLastChar + 1 < p1.GetCharFrom()) 
					{
						// start new group
						if (pvFoundGroup != null)
							vFoundGroups.Add(pvFoundGroup);
						pvFoundGroup = new System.Collections.Generic.List<ExpressionGroupElement>();
						
					} 
					cLastChar = p2.GetChar();		
				}
				else if (pElement1.GetType() == typeof(ExpressionCharRange) &&
						 pElement2.GetType() == typeof(ExpressionCharRange))
				{
					ExpressionCharRange p2 = (ExpressionCharRange)pElement2;
					ExpressionCharRange p1 = (ExpressionCharRange)pElement1;
					if (p1.GetCharTo() + (char)1 != p2.GetCharFrom())
					{
						continue;
					}

					// should be adjacent
					if (cLastChar + 1 < p1.GetCharFrom()) 
					{
						// start new group
						if (pvFoundGroup != null)
							vFoundGroups.Add(pvFoundGroup);
						pvFoundGroup = new System.Collections.Generic.List<ExpressionGroupElement>();
						
					}
					cLastChar =  p2.GetCharTo();		
				}

				// add elements
				if (!(pvFoundGroup.Contains(pElement1)))
					pvFoundGroup.Add(pElement1);	
				if (!(pvFoundGroup.Contains(pElement2)))
					pvFoundGroup.Add(pElement2);	

			}

			if (pvFoundGroup.Count > 0)
				vFoundGroups.Add(pvFoundGroup);
			// combine ranges
			System.Collections.Generic.List<ExpressionCharRange> vCreatedRanges = 
				new System.Collections.Generic.List<ExpressionCharRange>();

			for (int i=0; i<(int)vFoundGroups.Count; i++) 
			{
				pvFoundGroup = vFoundGroups[i];

				// A found run of exactly two elements starting with a char is left uncombined.
				// Otherwise the pair RemoveSmallRanges split apart would be joined again, and
				// Normalize would never settle.
				if (pvFoundGroup.Count == 2 &&
					pvFoundGroup[0].GetType() == typeof(ExpressionChar) &&
					pvFoundGroup[0].GetType() == typeof(ExpressionChar))
				{
					// single char, clear group
					pvFoundGroup.Clear();
				}
				if (pvFoundGroup.Count == 0)
					continue;
 
				// FIRST GROUP
				ExpressionGroupElement pElement1 = pvFoundGroup[0];

				// LAST GROUP
				ExpressionGroupElement pElement2 = pvFoundGroup[pvFoundGroup.Count - 1];
				
				char cFrom, cTo;
				cFrom = cTo = '\0';
				if (pElement1.GetType() == typeof(ExpressionChar))
					cFrom = ((ExpressionChar)pElement1).GetChar();
				else
					cFrom = ((ExpressionCharRange)pElement1).GetCharFrom();

				if (pElement2.GetType() == typeof(ExpressionChar))
					cTo = ((ExpressionChar)pElement2).GetChar();
				else
					cTo = ((ExpressionCharRange)pElement2).GetCharTo();
				
				// NEW COMBINED EXPRESSION GROUP
				ExpressionCharRange pExp = new ExpressionCharRange(cFrom, cTo);
				
				// store range, so it does not interfere with remaining adjacent elements
				vCreatedRanges.Add(pExp);

				// remove combined elements
				for (int k=0; k<pvFoundGroup.Count; k++)
				{
					ExpressionGroupElement pElement = pvFoundGroup[k];
				
					m_vElements.Remove(pElement);
					bCombined = true;
				}
			}

			// add created ranges to vector
			int y;
			for (y=0; y<(int)vCreatedRanges.Count; y++)
				m_vElements.Add(vCreatedRanges[y]);
			
			return bCombined;
		}
		
		/// <summary>
		/// Removes duplicate groups entries
		/// 
		/// </summary>
		/// <returns></returns>
		public bool RemoveDuplicateElements()
		{
			bool bRemovedSomething = false;
			for (int i=0; i<m_vElements.Count-1; i++)
			{
				ExpressionGroupElement pElement = m_vElements[i];

				for (int k=i+1; k<m_vElements.Count; k++)
				{
					ExpressionGroupElement pElement2 = m_vElements[k];

					// The first occurrence is kept. Equality is the virtual Equals taking an
					// ExpressionGroupElement, so for a type keeping the base version nothing
					// counts as a duplicate.
					if (pElement.Equals(pElement2))
					{
						m_vElements.RemoveAt(k);
						k--;

						bRemovedSomething = true;
					}
				}	
			}
			return bRemovedSomething;
		}

		/// <summary>
		/// Everything from the subtracted list is taken out
		/// </summary>
		/// <returns></returns>
		public bool SubtractSubtractedGroup()
		{
			if (null == m_pSubtractedGroup)
				return false;

			// This empties the subtracted group, since SubtractGroup consumes its second argument.
			return SubtractGroup(this, m_pSubtractedGroup);
		}

		/// <summary>
		/// Subtracts the intersection of two character groups (each object can be a character group or 
		/// a character range)
		/// </summary>
		/// <param name="pGroupThis">first character group</param>
		/// <param name="pGroupSub">group that is subtracted from the first group</param>
		/// <returns></returns>
		public bool SubtractGroup(ExpressionCharGroup pGroupThis, ExpressionCharGroup pGroupSub )
		{
			Debug.Assert(null != pGroupThis);
			Debug.Assert(null != pGroupSub);
			bool bSubtracted = false;

			// pGroupSub is no longer used after subtraction, so modification is allowed here

			while (pGroupSub.GetElementsCount() > 0)
			{
				for (int i=0; i<pGroupSub.GetElementsCount(); i++)
				{
					ExpressionGroupElement pGroupElementSub = (ExpressionGroupElement)pGroupSub.GetElementsVector()[i];
					if (0 == pGroupThis.GetElementsCount())
					{
						// all elements are deleted, nothing to do
						break;
					}
	
					System.Collections.Generic.List<ExpressionGroupElement> vCreatedElements = new System.Collections.Generic.List<ExpressionGroupElement>();
					bool bDeleteSubTemp = false;
					
					for (int T=0; T<pGroupThis.GetElementsCount(); T++)
					{
						ExpressionGroupElement pGroupElementThis = (ExpressionGroupElement)pGroupThis.GetElementsVector()[T];

						bool bDeleteThis = false;
						bool bDeleteSub = false;

						SubtractElement(pGroupElementThis, pGroupElementSub,
										pGroupThis.IsPositive(),
										pGroupSub.IsPositive(), 
										ref bDeleteThis, ref bDeleteSub, 
										vCreatedElements);

					if (bDeleteSub)
					{
						bDeleteSubTemp = bDeleteSub;
					}						
						if (bDeleteThis)
						{
							// delete group
							pGroupThis.GetElementsVector().Remove(pGroupElementThis);
							bSubtracted = true;
							// Step back so the element shifted into slot T is not skipped.
							T--;
						}
						
						// New pieces are appended only after this loop, so stop here and let the
						// next outer pass compare them.
						if (vCreatedElements.Count > 0)
						{
							// some elements were created, loop for this element, not needed anymore
							// because new groups are treated individually
							break;
						}
					} // subtraction loop of pGroupThis (one element after another)

					// In the positive case, a sub element that split a this-element is kept, so
					// the next outer pass tests it against the new pieces. It is dropped only
					// after a pass over pGroupThis that created nothing. For a negative pGroupThis
					// it is dropped as soon as any element reports it done.
					if (bDeleteSubTemp && (0 == vCreatedElements.Count || !pGroupThis.IsPositive()))
					{
						pGroupSub.GetElementsVector().Remove(pGroupElementSub);
						bSubtracted = true;
						i--;
					}

					// add newly created elements
					for (int k=0; k<vCreatedElements.Count; k++)
					{
						pGroupThis.GetElementsVector().Add(vCreatedElements[k]);
					}
				} // subtraction loop of pGroupSub (one element after another)
	
				// Both exits leave pGroupSub empty, which MakeGroupPositive asserts on.
				if (0 == pGroupThis.GetElementsCount())
				{
					// group is empty, stop subtracting
					pGroupSub.GetElementsVector().Clear();
					break;
				}
			}
			return bSubtracted;
		}

		// only used in following method
		private static void AddRangeElement(System.Collections.Generic.List<ExpressionGroupElement> vector,char wcFrom, char wcTo) 
		{
			ExpressionCharRange pNewElement = new ExpressionCharRange(wcFrom, wcTo);
			Debug.Assert(pNewElement != null);
			
			vector.Add(pNewElement);
		}

		/// <summary>
		/// Subtracts one element from another. The character sets are considered positive or negative.
		/// </summary>
		/// <param name="pElementThis"></param>
		/// <param name="pElementSub"></param>
		/// <param name="bPositiveThis"></param>
		/// <param name="bPositiveSub"></param>
		/// <param name="bDeleteThis"></param>
		/// <param name="bDeleteSub"></param>
		/// <param name="vCreatedElements"></param>
		public void SubtractElement(ExpressionGroupElement pElementThis, ExpressionGroupElement pElementSub,
									bool bPositiveThis, bool bPositiveSub,
									ref bool bDeleteThis, ref bool bDeleteSub, 
									System.Collections.Generic.List<ExpressionGroupElement> vCreatedElements )
		{
			Debug.Assert(null != pElementThis);
			Debug.Assert(null != pElementSub);

			// charSubFrom == charSubFrom ? -> single char
			// single char is copied to Element1 and Element2, effectively a single char
			char cChangeSubFrom = '\0'; 
			char cChangeSubTo = '\0';
			// A single char is treated as a range whose bounds are equal.
			if (pElementSub.GetType() == typeof(ExpressionChar)) 
			{
				cChangeSubFrom = cChangeSubTo = 
					((ExpressionChar)pElementSub).GetChar();
			}
			else if (pElementSub.GetType() == typeof(ExpressionCharRange))
			{
				cChangeSubFrom = ((ExpressionCharRange)pElementSub).GetCharFrom();
				cChangeSubTo = ((ExpressionCharRange)pElementSub).GetCharTo();
			}
			else 
			{
				Debug.Assert(false); 
				return; // wrong class
			}
			
			// charThisFrom == charThisFrom ? -> single char
			// single char is copied to Element1 and Element2, effectively a single char
			char cChangeThisFrom = '\0';
			char cChangeThisTo = '\0';
			if (pElementThis.GetType() == typeof(ExpressionChar))
			{
				cChangeThisFrom = cChangeThisTo = 
					((ExpressionChar)pElementThis).GetChar();
			}
			else if (pElementThis.GetType() == typeof(ExpressionCharRange))
			{
				cChangeThisFrom = ((ExpressionCharRange)pElementThis).GetCharFrom();
				cChangeThisTo = ((ExpressionCharRange)pElementThis).GetCharTo();
			}
			else 
			{
				Debug.Assert(false); 
				return; // wrong class
			}

			bDeleteThis = false;
			bDeleteSub = false;

			// illustrating cases, lines represent expression including borders
			//
			// positive-positive
			// 1
			// ------------
			//     -----
			if (true == bPositiveThis && true == bPositiveSub)
			{
			
				// This element is fully covered and is removed with no remainder.
				if (cChangeSubFrom <= cChangeThisFrom && cChangeThisTo <= cChangeSubTo)
				{
					// cChangeThisFrom and cChangeThisTo are in cChangeSubFrom and cChangeSubTo
					bDeleteThis = true;
					bDeleteSub = true;
				}
				else if (cChangeThisTo < cChangeSubFrom || cChangeSubTo < cChangeThisFrom)
				{
					// no overlap
					//
					// 2
					// -----
					//      ----
					//
					bDeleteSub = true;
				}
				else if (cChangeThisFrom < cChangeSubFrom && cChangeSubTo < cChangeThisTo)
				{
					// cChangeSubFrom and cChangeSubTo is in cChangeThisFrom and cChangeThisTo
					bDeleteThis = true;
					bDeleteSub = true;

					// char range that does not overlap
					// creates up to two new elements
					AddRangeElement(vCreatedElements, cChangeThisFrom, (char)(cChangeSubFrom - (char)'\x0001'));
					AddRangeElement(vCreatedElements, (char)(cChangeSubTo+ (char)'\x0001'), cChangeThisTo);
				}
				else if (cChangeThisFrom < cChangeSubFrom && cChangeThisTo <= cChangeSubTo)
				{
					// 3		
					//  -----
					//  ----

					// cChangeThisTo is in cChangeSubFrom and cChangeSubTo
					bDeleteThis = true;
					bDeleteSub = true;
					// Pieces are always ranges, even of one char. For example, 'a'-'c' minus
					// 'b'-'c' gives 'a'-'a', which RemoveSmallRanges later turns into a char.
					AddRangeElement(vCreatedElements, cChangeThisFrom, (char)(cChangeSubFrom - (char)'\x0001'));
				}
				else if (cChangeSubFrom <= cChangeThisFrom && cChangeSubTo < cChangeThisTo)
				{
					// 4
					// -----
					//   ------

					// cChangeThisFrom is in cChangeSubFrom and cChangeSubTo
					bDeleteThis = true;
					bDeleteSub = true;
					AddRangeElement(vCreatedElements, (char)(cChangeSubTo + (char)'\x0001'), cChangeThisTo);
				}
			}
			// negative-positive
			else if (false == bPositiveThis && true == bPositiveSub)
			{
				// With a negative this-side the pair is merged rather than cut: the result spans
				// the union of both. For example, 'a'-'f' and 'd'-'k' become 'a'-'k'.
				if (cChangeThisFrom <= cChangeSubFrom && cChangeSubTo <= cChangeThisTo)
				{
					bDeleteSub = true;
				}
				else if (cChangeSubFrom <= cChangeThisFrom && cChangeThisTo <= cChangeSubTo)
				{
					bDeleteThis = true;
					bDeleteSub = true;
					AddRangeElement(vCreatedElements, cChangeSubFrom, cChangeSubTo);
				}
				else if (cChangeThisFrom < cChangeSubFrom && cChangeThisTo < cChangeSubTo && cChangeSubFrom <= cChangeThisTo)
				{	
					bDeleteThis = true;
					bDeleteSub = true;
					AddRangeElement(vCreatedElements, cChangeThisFrom, cChangeSubTo);
				}
				else if (cChangeThisFrom < cChangeSubFrom && cChangeThisTo < cChangeSubTo && cChangeThisTo < cChangeSubFrom)
				{
					// Disjoint spans: this element is kept and the sub span is added as its own
					// element.
					bDeleteSub = true;
					AddRangeElement(vCreatedElements, cChangeSubFrom, cChangeSubTo);
				}
				else if (cChangeSubFrom < cChangeThisFrom && cChangeSubTo < cChangeThisTo && cChangeThisFrom <= cChangeSubTo)
				{	
					bDeleteThis = true;
					bDeleteSub = true;
					AddRangeElement(vCreatedElements, cChangeSubFrom, cChangeThisTo);
				}
				else if (cChangeSubFrom < cChangeThisFrom && cChangeSubTo < cChangeThisTo && cChangeSubTo < cChangeThisFrom)
				{
					bDeleteSub = true;
					AddRangeElement(vCreatedElements, cChangeSubFrom, cChangeSubTo);
				}
			}
			else 
			{
				// Only a positive subtracted side is handled; both flags stay false and nothing is
				// created.
				Debug.Assert(false);
			}
		}


		/// <summary>
		/// brings up the elements of a single child group to the group level.
		/// </summary>
		/// <returns></returns>
		private bool BringUpSingleGroupElements()
		{
			bool bBroughtUpSomething = false;
			if (1 == m_vElements.Count &&
				m_vElements[0].GetType() == typeof(ExpressionCharGroup))
			{
				ExpressionCharGroup pPromotedCharGroup = (ExpressionCharGroup)(m_vElements[0]);
			
				// The child's own list object is adopted, so later edits to either group's
				// elements affect both.
				m_vElements = pPromotedCharGroup.GetElementsVector();
				// The result is positive when both groups share a polarity. A negative group
				// holding only a negative group becomes positive, and a negative group around a
				// positive one stays negative.
				m_bPositive = !(m_bPositive ^ pPromotedCharGroup.IsPositive());	
				bBroughtUpSomething = true;
			}

			return bBroughtUpSomething;
		}
	};
	#endregion
}
