namespace GrammarControls
{
    /// <summary>
    /// A quantifier allowing from min to max repetitions; max -1 means unbounded
    /// ('*' is (0,-1), '+' is (1,-1), '?' is (0,1), {n,m} is (n,m), {n,} is (n,-1)).
    /// </summary>
    public class ExpressionQuantRange : ExpressionQuantifier
    {
        int m_nMin;
        int m_nMax;

        public ExpressionQuantRange(int min, int max)
        {
            m_nMin = min;
            m_nMax = max;
        }

        public int GetMin()
        {
            return m_nMin;
        }

        public int GetMax()
        {
            return m_nMax;
        }
    }

    /// <summary>
    /// A quantifier allowing exactly n repetitions ({n}).
    /// </summary>
    public class ExpressionQuantValue : ExpressionQuantifier
    {
        int m_nValue;

        public ExpressionQuantValue(int n)
        {
            m_nValue = n;
        }

        public int GetValue()
        {
            return m_nValue;
        }
    }
}
