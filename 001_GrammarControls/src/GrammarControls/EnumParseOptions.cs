/*
 * Flag values are distinct powers of two, so options combine bitwise.
 */
using System;

namespace GrammarControls
{
    [Flags]
    public enum EnumParseOptions
    {
        enIgnoreWhitespace = 1,
        enAllowFreeSpaces = 2,
        enCacheParsedExpressions = 4
    }
}
