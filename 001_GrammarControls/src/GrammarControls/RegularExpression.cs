/*
 * Stores a regular expression as its ordered branches, appended by AddBranch and read by index. As
 * an ExpressionAtom, it can also be the atom of a piece, which is how groups nest.
 */
using System.Collections.Generic;

namespace GrammarControls
{
    /// <summary>
    /// A regular expression: the list of its '|' alternatives (branches).
    /// </summary>
    public class RegularExpression : ExpressionAtom
    {
        List<ExpressionBranch> m_vBranches = new List<ExpressionBranch>();

        public RegularExpression()
        {
        }

        public void AddBranch(ExpressionBranch branch)
        {
            m_vBranches.Add(branch);
        }

        public int GetBranchesCount()
        {
            return m_vBranches.Count;
        }

        public ExpressionBranch GetBranch(int position)
        {
            return m_vBranches[position];
        }
    }
}
