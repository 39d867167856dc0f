using System;
using System.Collections;
using System.Xml;


namespace GrammarControls
{	
	/// <summary>
	/// This Tree class is a prefix tree to represent a grammar by branching on the first
	/// symbol of each rule. 
	/// </summary>
	public class PrefixTree
	{

		/// <summary>
		/// Child nodes, each a PrefixTree whose token is the symbol on the edge from this node; the
		/// root's own token is never read when saving.
		/// </summary>
		public ArrayList Children;


		public IGNode token;

		public string RuleSI;

		public string TokenSI;

		private bool bLeaf;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public PrefixTree()
		{
			Children=new ArrayList();
			bLeaf=false;
		}

		/// <summary>
		/// If this node is the last node on a path from a root ending to a leaf node
		/// </summary>
		public bool IsLeaf
		{
			get{return bLeaf;}
			set{bLeaf=value;}			
		}		

		/// <summary>
		/// Add an ArrayList path to the tree
		/// </summary>
		/// <param name="rule_def_path"></param>
		/// <param name="i"></param>
		public void AddPath(ArrayList rule_def_path,int i,string si)
		{
			if(rule_def_path==null)
				throw new System.ArgumentException("Null path to ass to the prefix tree");
			
			// Reaching the end of the path marks this node as a rule ending. A later non-empty si
			// replaces RuleSI, and a null or empty one keeps the earlier value. An empty path
			// makes the root itself a leaf.
			if(rule_def_path.Count==i)
			{				
				IsLeaf=true;
				if(si!=null && si.Length>0)
					RuleSI=si;
				return;
			} 
			
			IGNode token_=rule_def_path[i] as IGNode;
			if(token_==null)
			{
				string error= "Only objects that implement IGNode interface can be"+
					" added to a prefix tree";
				throw new DorsarixGrammarException(error);
			}
			
			// Rules sharing a prefix reuse the child whose token is Equal, so children keep the
			// order in which each first symbol was first added.
			foreach(PrefixTree node in Children)
			{
				IGNode t=node.token;
				if(t.Equals(token_))
				{					
					node.AddPath(rule_def_path,i+1,si);
					return;
				}
			}
			
			PrefixTree ftree= new PrefixTree();
			ftree.token=token_;
		
			// The new branch is attached only after the rest of the path succeeds, so a non-IGNode
			// element leaves the tree unchanged.
			ftree.AddPath(rule_def_path,i+1,si);
			Children.Add(ftree);
		}

		/// <summary>
		/// Saves the tree as a public SRGS rule. No tag item is required.
		/// </summary>
		/// <param name="rulename"></param>
		/// <param name="xmlWriter"></param>
		public void SaveSRGS( string rulename, XmlWriter xmlWriter)
		{
			if(rulename==null)
				throw new System.ArgumentException("Null name to save the rules in a prefix tree");
			if(xmlWriter==null)
				throw new System.ArgumentException("Null XmlWriter to save the rules in a prefix tree");
			// Public scope, with no tags before or after the rule body.
			SaveSRGS(rulename,"","",xmlWriter,false);
		}

		/// <summary>
		/// Saves the tree as an SRGS rule. No tag item is required.
		/// </summary>
		/// <param name="rulename"></param>
		/// <param name="xmlWriter"></param>
		/// <param name="privateScope"></param>
		public void SaveSRGS( string rulename, XmlWriter xmlWriter,bool privateScope)
		{
			if(rulename==null)
				throw new System.ArgumentException("Null name to save the rules in a prefix tree");
			if(xmlWriter==null)
				throw new System.ArgumentException("Null XmlWriter to save the rules in a prefix tree");
			SaveSRGS(rulename,"","",xmlWriter,privateScope);
		}

		/// <summary>
		/// Saves an SGRS rule in a prefix tree representation, head is on the ID.
		/// </summary>
		/// <param name="rulename"></param>
		/// <param name="xmlWriter"></param>
		public void SaveSRGS( string rulename,string preRuleSI,string postRuleSI,XmlWriter xmlWriter,bool privateScope)
		{
			if(rulename==null)
				throw new System.ArgumentException("Null name to save the rules in a prefix tree");
			if(xmlWriter==null)
				throw new System.ArgumentException("Null XmlWriter to save the rules in a prefix tree");
			if(preRuleSI==null)
				preRuleSI="";
			if(postRuleSI==null)
				postRuleSI="";

			xmlWriter.WriteStartElement("rule");
			xmlWriter.WriteAttributeString("id",rulename);
			xmlWriter.WriteAttributeString("scope",privateScope?"private":"public");
			
			// Optional tags wrap the body: preRuleSI comes before the alternatives and postRuleSI
			// after them.
			if(preRuleSI.Length>0)
			{
				xmlWriter.WriteStartElement("tag");
				xmlWriter.WriteString(preRuleSI);
				xmlWriter.WriteEndElement();
			}

			SaveSRGSRule(xmlWriter);							
			
			if(postRuleSI.Length>0)
			{
				xmlWriter.WriteStartElement("tag");
				xmlWriter.WriteString(postRuleSI);
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();	
		}

		/// <summary>
		/// Save a prefix tree rooted in this node as an SRGS rule
		/// </summary>
		/// <param name="xmlWriter"></param>
		public void SaveSRGSRule(XmlWriter xmlWriter)
		{
			if(xmlWriter==null)
				throw new System.ArgumentException("Null XmlWriter to save a rule in a prefix tree");
			
			// A one-of is needed only for a real choice: two or more children, or one child plus a
			// rule ending here. For rules "a b" and "a", node a gets an empty item for stopping
			// and an item for b.
			if(Children.Count>1 || (Children.Count>0 && bLeaf))
			{						
				xmlWriter.WriteStartElement("one-of");
				
				if(bLeaf)
				{					
					xmlWriter.WriteStartElement("item");
					if(RuleSI!=null && RuleSI.Length>0)
					{					
						xmlWriter.WriteStartElement("tag");
						xmlWriter.WriteString("out = \""+RuleSI+"\"");
						xmlWriter.WriteEndElement();
					}
					xmlWriter.WriteEndElement();
				}

				foreach(object record_in_tree in Children)
				{					
					PrefixTree branch=(PrefixTree)record_in_tree;
					xmlWriter.WriteStartElement("item");
					branch.token.SaveSRGS(xmlWriter);
					branch.SaveSRGSRule(xmlWriter);
					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
			} 
			else if (Children.Count>0)
			{				
				PrefixTree child=(PrefixTree)Children[0];

				child.token.SaveSRGS(xmlWriter);
				child.SaveSRGSRule(xmlWriter);

			}
			else if(Children.Count==0 && RuleSI!=null && RuleSI.Length>0)
			{					
				xmlWriter.WriteStartElement("tag");
				xmlWriter.WriteString("out = \""+RuleSI+"\"");
				xmlWriter.WriteEndElement();
			}
			
		}
	}
}
