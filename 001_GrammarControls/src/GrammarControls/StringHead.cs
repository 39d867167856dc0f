/*
 * A read cursor over an expression string for character-by-character parsing: callers peek,
 * advance, step back or skip whitespace, and every read past the end yields '\0' instead of
 * throwing. Being a struct, it is copied on assignment and when passed by value, so advancing a
 * copy leaves the original's position unchanged. The parse options it carries decide whether
 * whitespace is skipped.
 */
using System.Diagnostics;

namespace GrammarControls
{
    public struct StringHead
    {
        private string stringExpression;
        private int headPosition;
        EnumParseOptions enOptions;

        public StringHead(string instr, EnumParseOptions options)
        {
            stringExpression = instr;
            headPosition = 0;
            enOptions = options;
        }

        public bool ValidHead()
        {
            return headPosition < stringExpression.Length;
        }

        public bool EndofInput()
        {
            return headPosition >= stringExpression.Length;
        }

        public char GetCurrentHead()
        {
            if (headPosition < stringExpression.Length)
                return stringExpression[headPosition];
            else
                return '\0';
        }

        public int GetHeadPosition()
        {
            return headPosition;
        }

        public char At(int pos)
        {
            if (pos >= 0 && pos < stringExpression.Length)
                return stringExpression[pos];
            else
                return '\0';
        }

        public int Length
        {
            get
            {
                return stringExpression.Length;
            }
        }

        public char GetHeadAndAdvance()
        {
            if (headPosition < stringExpression.Length)
                return stringExpression[headPosition++];
            else
                return '\0';
        }

        public void AdvanceHead()
        {
            if (headPosition < stringExpression.Length)
                headPosition += 1;
        }

        /// <summary>
        /// Stops early at the end of the string, so asking for more steps than remain just leaves
        /// the head at the end.
        /// </summary>
        public void AdvanceHead(int n)
        {
            for (int i = 0; i < n; i++)
            {
                if (headPosition < stringExpression.Length)
                    headPosition++;
                else
                    return;
            }
        }

        /// <summary>
        /// Never moves below position 0.
        /// </summary>
        public void Backward()
        {
            if (headPosition > 0)
                headPosition--;
        }

        /// <summary>
        /// Skips whitespace only when enIgnoreWhitespace is set in the options; otherwise the head
        /// stays put. Returns whether a character remains, so false means the input is exhausted.
        /// </summary>
        public bool SkipWhitespace()
        {
            Debug.Assert(null != stringExpression);
            while (headPosition < stringExpression.Length)
            {
                if (IsWhiteSpace(stringExpression[headPosition]) && (this.enOptions & EnumParseOptions.enIgnoreWhitespace) != 0)
                {
                    headPosition++;
                }
                else
                {
                    break;
                }
            }
            return ValidHead();
        }

        /// <summary>
        /// The new head starts at 0 over the suffix from idx and keeps the same options; positions
        /// in it are relative to idx.
        /// </summary>
        public StringHead Subexp(int idx)
        {
            string substr = stringExpression.Substring(idx);
            return new StringHead(substr, this.enOptions);
        }

        public string Substring(int idx, int length)
        {
            return stringExpression.Substring(idx, length);
        }

        public static bool IsWhiteSpace(char character)
        {
            return ((' ' == character) || ('\t' == character)
                || ('\r' == character) || ('\n' == character));
        }
    }
}
