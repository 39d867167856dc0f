using System;
using System.IO;
using System.Collections;

namespace GrammarControls
{
    public class Lexicon
    {
        public enum Kind
        {
            Class = 0,
            Type = 1,
            Slot = 2,
            NonTerminal = 3,
            DynamicNT = 4,
            NGramNT = 5,
            Terminal = 6
        }
        private Webster[] websters;
        public static LexicalItem DummyClass;
        public static LexicalItem DummyType;
        public static LexicalItem DummySlot;
        public static LexicalItem DummyNonterminal;
        public static LexicalItem DummyDynamicNT;
        public static LexicalItem TopClass;
        public static LexicalItem VoidType;
        public static LexicalItem UnknownWord;
        public static LexicalItem SBWord;
        public static LexicalItem SEWord;
        public static LexicalItem SBDynamicNT;
        public static LexicalItem SEDynamicNT;
        public static LexicalItem DictationDynamicNT;
        public static LexicalItem WildcardDynamicNT;
        public static LexicalItem PoolNGramDynamicNT;

        public Lexicon()
        {
            websters = new Webster[8];
            for (int i = 0; i < 8; i++)
            {
                Kind kind = (Kind)(i);
                websters[i] = new Webster(kind, this);
            }
            DummyClass = websters[(int)Kind.Class].GetItem("");
            TopClass = websters[(int)Kind.Class].Add("Parser_Root");
            DummyType = websters[(int)Kind.Type].GetItem("");
            VoidType = websters[(int)Kind.Type].Add("VOID");
            DummyNonterminal = websters[(int)Kind.NonTerminal].GetItem("");
            DummyDynamicNT = websters[(int)Kind.DynamicNT].GetItem("");
            DummySlot = websters[(int)Kind.Slot].GetItem("");
            UnknownWord = websters[(int)Kind.Terminal].GetItem("<unk>");
            SBWord = websters[(int)Kind.Terminal].Add("<s>");
            SEWord = websters[(int)Kind.Terminal].Add("</s>");
            SBDynamicNT = websters[(int)Kind.DynamicNT].Add("<s>");
            SEDynamicNT = websters[(int)Kind.DynamicNT].Add("</s>");
            DictationDynamicNT = websters[(int)Kind.DynamicNT].Add("*D*");
            WildcardDynamicNT = websters[(int)Kind.DynamicNT].Add("*W*");
            PoolNGramDynamicNT = websters[(int)Kind.DynamicNT].Add("P_NG");

            SBDynamicNT.IsNGramFeature = false;
            SEDynamicNT.IsNGramFeature = false;
            DictationDynamicNT.IsNGramFeature = false;
            WildcardDynamicNT.IsNGramFeature = false;
            PoolNGramDynamicNT.IsNGramFeature = false;
            UnknownWord.IsNGramFeature = false;
        }

        /// <summary>
        /// Get a lexical item from the lexicon
        /// </summary>
        /// <param name="symbol">The string form of the item to be gotten from the lexicon</param>
        /// <param name="_kind">The part of the lexicon that this item belongs</param>
        /// <returns>the lexical_item</returns>
        public LexicalItem GetItem(string symbol, Kind _kind)
        {
            if (symbol == null)
                throw new ArgumentException("Trying to retrieve null string from the lexicon");

            int i = (int)_kind;
            return websters[i].GetItem(symbol);
        }

        /// <summary>
        /// Get a LexicalItem object by its index in the webster.
        /// </summary>
        /// <param name="index">The index of the item in the webster</param>
        /// <param name="_kind">The type of the item</param>
        /// <returns>The lexical item</returns>
        public LexicalItem GetItem(int index, Kind _kind)
        {
            return (LexicalItem)(websters[(int)_kind].lexical_items[index]);
        }

        /// <summary>
        /// Add a lexical item into the lexicon
        /// </summary>
        /// <param name="symbol">The word in string format</param>
        /// <param name="_kind">The type of the item</param>
        /// <returns>The lexical item</returns>
        public LexicalItem Add(string symbol, Kind _kind)
        {
            if (symbol == null)
                throw new ArgumentException("Null string to be added to the lexicon");
            int i = (int)_kind;
            string temp = (string)symbol.Clone();
            return websters[i].Add(symbol);
        }

        /// <summary>
        /// recycle a string in the lexicon
        /// </summary>
        /// <param name="item">The LexicalItem to be recycled</param>
        public void Recycle(LexicalItem item)
        {
            if (item == null)
                throw new ArgumentException("Recycling a null item in a lexicon");
            int i = (int)item.Kind;
            websters[i].Recycle(item.Index);
        }

        /// <summary>
        /// This function translate a sentence to the format of tokens
        /// </summary>
        /// <param name="sentence">The sentence to be translated</param>
        /// <param name="bNewWord2Lexicon">Whether to add the new word to the lexicon</param>
        /// <returns>An arraylist instance</returns>
        public ArrayList Translate(string sentence, bool bNewWord2Lexicon)
        {
            if (sentence == null)
                throw new ArgumentException("Trying to translate a null sentence to the ID list format in a lexicon");
            ArrayList wordList = new ArrayList();
            string[] tokens = sentence.Split(null);
            LexicalItem item;
            foreach (String temp in tokens)
            {
                if (bNewWord2Lexicon)
                    item = this.Add(temp, Kind.Terminal);
                else
                    item = this.GetItem(temp, Kind.Terminal);
                wordList.Add(item);
            }
            return wordList;
        }

        /// <summary>
        /// Return the spelling form of a lexical item
        /// </summary>
        public string this[LexicalItem item]
        {
            get
            {
                if (item == null)
                    throw new ArgumentException("Trying to get the spelling form for a null lexical item");
                return websters[(int)item.Kind][item.Index];
            }
        }

        ///<summary>
        /// Return the number of entry in the lexicon
        /// </summary>
        public int Size(Kind kind)
        {
            return websters[(int)kind].Count;
        }

        /// <summary>
        /// Returns the content of the lexicon in string format
        /// </summary>
        /// <returns>The string format of the lexicon</returns>
        public override string ToString()
        {
            string strOutput = "";

            for (int i = 0; i < 5; i++)
            {
                strOutput += websters[i].ToString() + "\r\n\r\n";
            }
            return strOutput;
        }

        /// <summary>
        /// Load the contents of a vocabulary file into the lexicon. 
        /// Each line of the vocabulary is a separate spelling word
        /// </summary>
        /// <param name="vocFile">The location of the vocabulary file</param>
        /// <param name="kind">This is the part of the lexicon (NT, T) that these words belong</param>
        /// <returns>The number of words loaded</returns>
        public int Load(string vocFile, Kind kind)
        {
            int count = 0;
            StreamReader sr = new StreamReader(vocFile);
            string strLine, word;
            while ((strLine = sr.ReadLine()) != null)
            {
                strLine = strLine.Trim();
                if (strLine.Length == 0 || strLine[0] == '#')
                {
                    //Comment
                    continue;
                }
                word = strLine;
                this.Add(word, kind);
                ++count;
            }
            sr.Close();
            return count;
        }
    }
}
