namespace GrammarControls
{
    /// <summary>
    /// A piece of a regular expression branch: an atom (a character, a character group
    /// or a parenthesized regular expression) with an optional quantifier.
    /// </summary>
    public class ExpressionPiece
    {
        ExpressionAtom m_pAtom;
        ExpressionQuantifier m_pQuantifier;

        public ExpressionPiece()
        {
        }

        public void SetAtom(ExpressionAtom atom)
        {
            m_pAtom = atom;
        }

        public ExpressionAtom GetAtom()
        {
            return m_pAtom;
        }

        public void SetQuantifier(ExpressionQuantifier quantifier)
        {
            m_pQuantifier = quantifier;
        }

        public ExpressionQuantifier GetQuantifier()
        {
            return m_pQuantifier;
        }

        /// <summary>
        /// Returns the atom and leaves the piece without one.
        /// </summary>
        public ExpressionAtom DetachAtom()
        {
            ExpressionAtom atom = m_pAtom;
            m_pAtom = null;
            return atom;
        }
    }
}
