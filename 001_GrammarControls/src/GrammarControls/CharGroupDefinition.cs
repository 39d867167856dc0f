/*
 * Builds the lookup tables for XML Schema character classes in its constructor and publishes them
 * through three static fields, replacing any tables an earlier instance stored. Each
 * multi-character escape letter maps to a class expression, either written literally or generated.
 * Each category and each block maps to a bracketed list of XML character references. MakeClass
 * turns a character predicate into such a list by scanning the Basic Multilingual Plane, and
 * CategoryName maps a character to its two-letter category through the order fixed in
 * CategoryNames.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GrammarControls
{
    /// <summary>
    /// The character classes of XML Schema regular expressions as the parser reads them:
    /// the multi-character escapes (\s, \d ...), the Unicode categories (\p{Lu} ...) and
    /// the block names (\p{IsBasicLatin} ...). Only characters of the Basic Multilingual
    /// Plane fit a char. The category tables are computed from the framework's Unicode data.
    /// </summary>
    public class CharGroupDefinition
    {
        /// <summary>escape letter -> class expression</summary>
        public static Hashtable g_aMulticharEsc;
        /// <summary>first category letter -> (second letter or "" -> bracketed list of characters)</summary>
        public static Hashtable g_aCategoryData;
        /// <summary>block name without "Is" -> class expression; longer names come first</summary>
        public static SortedList g_aBlockData;

        // two-letter names of System.Globalization.UnicodeCategory, in the order of its values
        const string CategoryNames = "LuLlLtLmLoMnMcMeNdNlNoZsZlZpCcCfCsCoPcPdPsPePiPfPoSmScSkSoCn";

        // XML Schema block names of the Basic Multilingual Plane with their first and last characters
        const string Blocks =
            "BasicLatin 0000 007F,Latin-1Supplement 0080 00FF,LatinExtended-A 0100 017F,LatinExtended-B 0180 024F," +
            "IPAExtensions 0250 02AF,SpacingModifierLetters 02B0 02FF,CombiningDiacriticalMarks 0300 036F,Greek 0370 03FF," +
            "Cyrillic 0400 04FF,Armenian 0530 058F,Hebrew 0590 05FF,Arabic 0600 06FF,Syriac 0700 074F,Thaana 0780 07BF," +
            "Devanagari 0900 097F,Bengali 0980 09FF,Gurmukhi 0A00 0A7F,Gujarati 0A80 0AFF,Oriya 0B00 0B7F,Tamil 0B80 0BFF," +
            "Telugu 0C00 0C7F,Kannada 0C80 0CFF,Malayalam 0D00 0D7F,Sinhala 0D80 0DFF,Thai 0E00 0E7F,Lao 0E80 0EFF," +
            "Tibetan 0F00 0FFF,Myanmar 1000 109F,Georgian 10A0 10FF,HangulJamo 1100 11FF,Ethiopic 1200 137F," +
            "Cherokee 13A0 13FF,UnifiedCanadianAboriginalSyllabics 1400 167F,Ogham 1680 169F,Runic 16A0 16FF," +
            "Khmer 1780 17FF,Mongolian 1800 18AF,LatinExtendedAdditional 1E00 1EFF,GreekExtended 1F00 1FFF," +
            "GeneralPunctuation 2000 206F,SuperscriptsandSubscripts 2070 209F,CurrencySymbols 20A0 20CF," +
            "CombiningMarksforSymbols 20D0 20FF,LetterlikeSymbols 2100 214F,NumberForms 2150 218F,Arrows 2190 21FF," +
            "MathematicalOperators 2200 22FF,MiscellaneousTechnical 2300 23FF,ControlPictures 2400 243F," +
            "OpticalCharacterRecognition 2440 245F,EnclosedAlphanumerics 2460 24FF,BoxDrawing 2500 257F," +
            "BlockElements 2580 259F,GeometricShapes 25A0 25FF,MiscellaneousSymbols 2600 26FF,Dingbats 2700 27BF," +
            "BraillePatterns 2800 28FF,CJKRadicalsSupplement 2E80 2EFF,KangxiRadicals 2F00 2FDF," +
            "IdeographicDescriptionCharacters 2FF0 2FFF,CJKSymbolsandPunctuation 3000 303F,Hiragana 3040 309F," +
            "Katakana 30A0 30FF,Bopomofo 3100 312F,HangulCompatibilityJamo 3130 318F,Kanbun 3190 319F," +
            "BopomofoExtended 31A0 31BF,EnclosedCJKLettersandMonths 3200 32FF,CJKCompatibility 3300 33FF," +
            "CJKUnifiedIdeographsExtensionA 3400 4DB5,CJKUnifiedIdeographs 4E00 9FFF,YiSyllables A000 A48F," +
            "YiRadicals A490 A4CF,HangulSyllables AC00 D7A3,HighSurrogates D800 DB7F,HighPrivateUseSurrogates DB80 DBFF," +
            "LowSurrogates DC00 DFFF,PrivateUse E000 F8FF,CJKCompatibilityIdeographs F900 FAFF," +
            "AlphabeticPresentationForms FB00 FB4F,ArabicPresentationForms-A FB50 FDFF,CombiningHalfMarks FE20 FE2F," +
            "CJKCompatibilityForms FE30 FE4F,SmallFormVariants FE50 FE6F,ArabicPresentationForms-B FE70 FEFE," +
            "Specials FEFF FEFF,HalfwidthandFullwidthForms FF00 FFEF,Specials FFF0 FFFD";

        /// <summary>
        /// Each construction scans all 65,536 characters 39 times: once for \i, once for \c, once
        /// for each of the seven first category letters and once for each of the 30 two-letter
        /// categories.
        /// </summary>
        public CharGroupDefinition()
        {
            Hashtable multichar = new Hashtable();
            // Literal entries such as [^\s] and \p{Nd} still contain escapes, while \i and \c are
            // expanded into explicit lists.
            multichar["s"] = @"[ \t\n\r]";
            multichar["S"] = @"[^\s]";
            // Name start characters plus ':', so 'A' and '_' are in the list but '1' is not.
            multichar["i"] = MakeClass(delegate(char c) { return c == ':' || XmlConvert.IsStartNCNameChar(c); });
            multichar["I"] = @"[^\i]";
            multichar["c"] = MakeClass(delegate(char c) { return c == ':' || XmlConvert.IsNCNameChar(c); });
            multichar["C"] = @"[^\c]";
            multichar["d"] = @"\p{Nd}";
            multichar["D"] = @"\P{Nd}";
            multichar["w"] = @"[^\p{P}\p{Z}\p{C}]";
            multichar["W"] = @"[\p{P}\p{Z}\p{C}]";

            Hashtable categories = new Hashtable();
            // Steps through CategoryNames two letters at a time. The first time a first letter
            // appears, its "" entry is built for the whole group, so categories["L"][""] covers
            // Lu, Ll, Lt, Lm and Lo together.
            for (int i = 0; i < CategoryNames.Length; i += 2)
            {
                string first = CategoryNames.Substring(i, 1);
                if (!categories.ContainsKey(first))
                {
                    categories[first] = new Hashtable();
                    ((Hashtable)categories[first])[""] = MakeClass(delegate(char c) { return CategoryName(c)[0] == first[0]; });
                }
                // The inner key is the second letter alone, so \p{Nd} is found as
                // categories["N"]["d"].
                string name = CategoryNames.Substring(i, 2);
                ((Hashtable)categories[first])[name.Substring(1)] = MakeClass(delegate(char c) { return CategoryName(c) == name; });
            }

            // Keys are ordered longest first and then ordinally, so a scan in list order meets
            // CJKUnifiedIdeographsExtensionA before CJKUnifiedIdeographs, which is its prefix.
            SortedList blocks = new SortedList(new LongerFirstComparer());
            foreach (string block in Blocks.Split(','))
            {
                string[] parts = block.Split(' ');
                // For example, "BasicLatin 0000 007F" gives &#x0000;-&#x007F;.
                string range = "&#x" + parts[1] + ";-&#x" + parts[2] + ";";
                // A name listed twice has its ranges merged into one bracket, so Specials becomes
                // [&#xFEFF;-&#xFEFF;&#xFFF0;-&#xFFFD;]. TrimEnd removes only the closing bracket
                // because every range ends in ';'.
                if (blocks.ContainsKey(parts[0]))
                    blocks[parts[0]] = ((string)blocks[parts[0]]).TrimEnd(']') + range + "]";
                else
                    blocks[parts[0]] = "[" + range + "]";
            }

            // The fields are assigned only after all three tables are complete, so an exception
            // while building leaves the earlier tables in place.
            g_aMulticharEsc = multichar;
            g_aCategoryData = categories;
            g_aBlockData = blocks;
        }

        /// <summary>
        /// Depends on CategoryNames listing the pairs in the numeric order of UnicodeCategory:
        /// Control, whose value is 14, maps to offset 28, which holds "Cc".
        /// </summary>
        static string CategoryName(char c)
        {
            return CategoryNames.Substring(2 * (int)char.GetUnicodeCategory(c), 2);
        }

        /// <summary>
        /// The bracketed list of the characters (as ranges of XML character references) that satisfy the predicate.
        /// </summary>
        static string MakeClass(Predicate<char> member)
        {
            StringBuilder sb = new StringBuilder("[");
            // Holds the first character of the open run of members, or -1 when no run is open.
            int from = -1;
            // The loop runs to 0x10000 inclusive; that extra step counts as a non-member and
            // closes a run that reaches U+FFFF.
            for (int c = 0; c <= 0x10000; c++)
            {
                bool isMember = c < 0x10000 && member((char)c);
                if (isMember && from < 0)
                    from = c;
                else if (!isMember && from >= 0)
                {
                    // A run is written as its first character alone or as first-last. Members 0x41
                    // to 0x5A give &#x0041;-&#x005A;, and a lone ':' gives &#x003A;. A predicate
                    // that matches nothing yields "[]".
                    sb.AppendFormat("&#x{0:X4};", from);
                    if (c - 1 > from)
                        sb.AppendFormat("-&#x{0:X4};", c - 1);
                    from = -1;
                }
            }
            return sb.Append("]").ToString();
        }

        /// <summary>
        /// Orders block names by descending length, with ordinal comparison breaking ties between
        /// names of equal length.
        /// </summary>
        class LongerFirstComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                string a = (string)x, b = (string)y;
                if (a.Length != b.Length)
                    return b.Length - a.Length;
                return string.CompareOrdinal(a, b);
            }
        }
    }
}
