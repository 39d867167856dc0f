/*
 * Pairs a grammar rule with a dot position marking how much of its right-hand side has been
 * matched, plus a log probability that starts at zero; TokenAfterDot reports what comes next and
 * ToString renders the rule with the dot.
 */
using System;

namespace GrammarControls
{
	public class DottedRule
	{
		private	Rule rule;
		public	int dot_pos;
		private	double _logprob;

		public	DottedRule(Rule r, int dotpos)
		{
			rule = r;
			dot_pos = dotpos;
			_logprob = 0;
		}

		public Rule Rule
		{
			get { return rule; }
			set { rule = value; }
		}

		public int DotPosition
		{
			get { return dot_pos; } 
			set { dot_pos = value; }
		}

		public double LogProb
		{
			get { return _logprob; }
			set { _logprob = value; }
		}

		/// <summary>
		/// A dot beyond the end of RHS throws, while a dot exactly at the end means the rule is
		/// complete and yields null.
		/// </summary>
		public Token TokenAfterDot
		{
			get
			{
				if (rule.RHS.Count < dot_pos)
				{
					string msg = " rule size is " + Convert.ToString(rule.RHS.Count) + ", the dot position " + Convert.ToString(dot_pos) + " is out of bound";
					DorsarixGrammarException e = new DorsarixGrammarException(msg);
					throw e;
				}

				if (rule.RHS.Count == dot_pos)
				{
					// 'Point' is at the end of the rule
					return null;
				}
				return (Token)rule.RHS[dot_pos];
			}
		}

		/// <summary>
		/// With rule A -&gt; B C and dot position 1 the output is "A -&gt; B * C".
		/// </summary>
		public override string ToString()
		{
			String output = this.Rule.LHS.ToString() + " ->";

			for(int i = 0; i < dot_pos; i++)
			{
				LexicalItem item = (LexicalItem)this.Rule.RHS[i];
				output += " " + item.ToString();
			}
			output += " *";
			for(int i = dot_pos; i < this.Rule.Count; i++)
			{
				LexicalItem item = (LexicalItem)this.Rule.RHS[i];
				output += " " + item.ToString();
			}

			return output;
		}
	}
}
