/*
 * Four tags classifying an escape: none, simple, multi-character, other complex.
 */
namespace GrammarControls
{
    public enum EnumEscCharType
    {
        enEscTypeNotEscape,
        enEscTypeSimple,
        enEscTypeComplexMultichar,
        enEscTypeComplexOther
    }
}
