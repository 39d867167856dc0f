/*
 * Keeps one kind's vocabulary as parallel lists of spellings and LexicalItem objects. A hashtable
 * maps each spelling to its list index, and a list holds freed indexes. Slot 0 holds a placeholder
 * whose item has index 0, and lookups of unknown spellings fall back to it. Add reuses freed slots
 * before growing the lists. Recycle frees a slot by nulling both lists and dropping its spelling
 * from the hashtable.
 */
using System;
using System.Collections;

namespace GrammarControls
{
    public class Webster
    {
        private ArrayList items;
        internal ArrayList lexical_items;
        private Hashtable htable;
        private ArrayList recycled;
        private Lexicon.Kind kind;
        private Lexicon lexicon;

        public Webster(Lexicon.Kind _kind, Lexicon _lexicon)
        {
            items = new ArrayList();
            lexical_items = new ArrayList();
            if (_kind == Lexicon.Kind.Terminal)
                items.Add("<unk>");
            else
                items.Add("");
            // The placeholder's id is just the kind, since index 0 shifted left adds nothing. Its
            // spelling is never entered in htable.
            lexical_items.Add(new LexicalItem((int)_kind, _lexicon));

            htable = new Hashtable();
            recycled = new ArrayList();
            kind = _kind;
            lexicon = _lexicon;
        }

        public LexicalItem Add(String lexi)
        {
            int index = 0;
            if (htable.ContainsKey(lexi))
                index = (int)htable[lexi];
            else
            {
                if (recycled.Count > 0)
                {
                    // The oldest freed index is reused first. The new item gets the same id as the
                    // item freed there, so stale references to that old item compare equal to the
                    // new one.
                    index = (int)recycled[0];
                    items[index] = lexi;
                    lexical_items[index] = new LexicalItem((index << 3) + (int)kind, lexicon);
                    recycled.RemoveAt(0);
                }
                else
                {
                    // Appending keeps each item's index equal to its list position. For example, a
                    // Terminal added when Count is 3 gets id (3 << 3) + 6 = 30.
                    index = items.Count;
                    items.Add(lexi);
                    lexical_items.Add(new LexicalItem((index << 3) + (int)kind, lexicon));
                }
                htable.Add(lexi, index);
            }
            return (LexicalItem)lexical_items[index];
        }

        public LexicalItem GetItem(String lexi)
        {
            int index = 0;
            if (htable.ContainsKey(lexi))
                index = (int)htable[lexi];

            // Unknown spellings return the slot 0 placeholder item rather than null or an
            // exception.
            return (LexicalItem)lexical_items[index];
        }

        public void Recycle(int index)
        {
            // A repeated recycle returns before the index 0 check runs, and an index at or beyond
            // Count is ignored without error.
            if (recycled.Contains(index))
                return;

            if (index == 0)
            {
                DorsarixLexiconException e = new DorsarixLexiconException("The first empty word cannot be recycled");
                throw e;
            }

            if (index < items.Count)
            {
                recycled.Add(index);
                if (htable.ContainsKey(items[index]))
                {
                    htable.Remove(items[index]);
                }
                items[index] = null;
                lexical_items[index] = null;
            }
        }

        public String this[int index]
        {
            get
            {
                if (index < items.Count)
                    return (String)items[index];
                else
                {
                    DorsarixLexiconException e = new DorsarixLexiconException("index is too big for the webster");
                    throw e;
                }
            }
        }
        /// <summary>
        /// This count includes the placeholder and any recycled slots, not just live words.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        public override string ToString()
        {
            string strOutput = "";
            strOutput += "Kind = " + kind.ToString() + "\r\n";
            for (int i = 0; i < items.Count; i++)
            {
                if (recycled.IndexOf(i) >= 0)
                    strOutput += Convert.ToString(i) + ": __RECYCLED\r\n";
                else
                    strOutput += Convert.ToString(i) + ": " + ((string)items[i]) + "\r\n";
            }
            return strOutput;
        }
    }
}
