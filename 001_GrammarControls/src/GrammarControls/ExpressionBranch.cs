using System.Collections.Generic;

namespace GrammarControls
{
    /// <summary>
    /// A branch of a regular expression: a sequence of pieces.
    /// </summary>
    public class ExpressionBranch
    {
        List<ExpressionPiece> m_vPieces = new List<ExpressionPiece>();

        public ExpressionBranch()
        {
        }

        public void AddPiece(ExpressionPiece piece)
        {
            m_vPieces.Add(piece);
        }

        public int GetPiecesCount()
        {
            return m_vPieces.Count;
        }

        public ExpressionPiece GetPiece(int position)
        {
            return m_vPieces[position];
        }
    }
}
