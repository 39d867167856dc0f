/*
 * Wraps a packed integer id for one entry of a Lexicon. The low three bits hold the Lexicon.Kind,
 * and the remaining bits hold the entry's index in that kind's Webster table. Ordering, equality
 * and hashing use only this id. The spelling is looked up through the attached lexicon, so
 * ToString needs a lexicon set first.
 */
using System;

namespace GrammarControls
{
    /// <summary>
    /// Description for LexicalItem
    /// </summary>
    public class LexicalItem : IComparable
    {
        private Lexicon lexicon;
        private int _id;
        private bool isNgramFeature;

        /// <summary>
        /// Copy constructor
        /// </summary>
        public LexicalItem(LexicalItem item)
        {
            _id = item._id;
            isNgramFeature = item.isNgramFeature;
            lexicon = item.lexicon;
        }

        /// <summary>
        /// A LexicalItem is a combination of the type and index as follows:
        /// -----------------------------
        /// | 29 bits   |   3 bits (type)|
        /// -----------------------------
        /// </summary>
        public LexicalItem(int in_id, Lexicon in_lexicon)
        {
            _id = in_id;
            lexicon = in_lexicon;
            // Only Terminal and DynamicNT items with a nonzero index start as n-gram features,
            // because index 0 is the placeholder entry each Webster creates in slot 0. For
            // example, id 22 gives Kind 6 (Terminal) and Index 2, so the flag is set to true.
            if (Kind != Lexicon.Kind.Terminal && Kind != Lexicon.Kind.DynamicNT)
                isNgramFeature = false;
            else if (Index == 0)
                isNgramFeature = false;
            else
                isNgramFeature = true;
        }

        public int CompareTo(Object obj)
        {
            if (!(obj is LexicalItem))
            {
                throw new ArgumentException("A LexicalItem object is required for comparison.");
            }
            else
            {
                LexicalItem item2 = (LexicalItem)obj;
                // The lexicon and the n-gram flag play no part here, so two items with the same id
                // from different lexicons compare as equal.
                return this._id.CompareTo(item2._id);
            }
        }

        public override bool Equals(Object obj)
        {
            // This check makes Equals return false for other types instead of the
            // ArgumentException that CompareTo would throw.
            if (!(obj is LexicalItem))
                return false;
            else
                return CompareTo(obj) == 0;
        }

        public override int GetHashCode()
        {
            return this._id;
        }

        public Lexicon Lexicon
        {
            get { return lexicon; }
            set { lexicon = value; }
        }

        /// <summary>
        /// Return the string form of the lexical item
        /// </summary>
        public override string ToString()
        {
            if (lexicon == null)
            {
                DorsarixLexiconException e = new DorsarixLexiconException("The member \"lexicon\" of LexicalItem is not initialized");
                throw e;
            }
            return lexicon[this];
        }

        public int Index
        {
            // Shifting drops the three kind bits, so id 22 yields 2.
            get { return _id >> 3; }
        }

        public Lexicon.Kind Kind
        {
            get
            {
                int type = _id & 7;
                return (Lexicon.Kind)type;
            }
        }

        public string StrName
        {
            get { return this.ToString(); }
        }

        public int ID
        {
            get { return _id; }
        }

        public bool IsNGramFeature
        {
            get { return isNgramFeature; }
            set { isNgramFeature = value; }
        }
    }
}
