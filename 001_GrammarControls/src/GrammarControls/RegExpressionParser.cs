/*
 * Turns a regular-expression string into a tree of RegularExpression, ExpressionBranch,
 * ExpressionPiece, quantifier and character-group objects by recursive descent over one StringHead
 * cursor passed by ref. ParseExpression resets the cursor and hands it to ProcessRegExpression,
 * which splits alternatives into branches. ProcessBranch reads atoms and attaches quantifiers,
 * recursing into ProcessRegExpression for parentheses, ProcessCharacterGroup for brackets and
 * ProcessCharacterOrEsc for single characters and escapes. Escapes that stand for a set are
 * expanded by taking text from the static CharGroupDefinition tables and parsing it back through
 * CreateGroupElementFromExpression, whose per-instance cache hands out copies. Callers know where
 * each callee leaves the cursor; several stop on the last character they used, so the caller
 * advances once more.
 */
namespace GrammarControls
{
using System;
using System.Diagnostics;
using System.Collections;

/// <summary>
/// Holds the parse options, the result of the last ParseExpression call and two per-instance
/// caches; the caches are not cleared between parses, so they last as long as the instance.
/// </summary>
public class RegExpressionParser
{
    /// <summary>
    /// Keeps the field's default option, enCacheParsedExpressions, so expanded groups are cached.
    /// </summary>
    public RegExpressionParser()
    {
        // Each parser gets its own caches; they are not shared between instances.
        g_cacheEnumEscCharType = new Hashtable();
        g_cacheExpressionGroupElement = new Hashtable();
        // The static definition object is created only while the static field is still null, so
        // the first constructor call makes it and later instances keep it.
        if (_char_def == null)
            _char_def = new CharGroupDefinition();
    }

    /// <summary>
    /// The given flags replace the default entirely: expanded groups are cached only when
    /// enCacheParsedExpressions is among them, and whitespace is skipped only with
    /// enAllowFreeSpaces.
    /// </summary>
    public RegExpressionParser(EnumParseOptions enOptions)
    {
        m_enOptions = enOptions;
        g_cacheEnumEscCharType = new Hashtable();
        g_cacheExpressionGroupElement = new Hashtable();
        if (_char_def == null)
            _char_def = new CharGroupDefinition();
    }

    /// <summary>
    /// Parses a whole expression and stores the tree for GetParsedExpression. ProcessRegExpression
    /// stops only at the end of input or at a ')', so any input left over means an unmatched ')':
    /// for "a)b" the branch stops before ')', the expression ends there, and the error is thrown.
    /// </summary>
    public void ParseExpression(String stringExpression)
    {
        try
        {
            StringHead head = Reset(stringExpression);
            m_pRegExpression = ProcessRegExpression(ref head);
            Debug.Assert(null != m_pRegExpression);
            if (!head.EndofInput())
                throw new RegexpParsingException("Regular Expression error: Unexpected character ')'");
        }
        catch (RegexpParsingException)
        {
            // Rethrows the parsing exception unchanged; nothing is wrapped at this level.
            throw;
        }
    }

    /// <summary>
    /// Creates a fresh cursor over the text with this parser's options and drops the previous
    /// result; a caller driving the Process methods directly starts from the head returned here.
    /// </summary>
    public StringHead Reset(String stringExpression)
    {
        Debug.Assert(null != (Object)stringExpression);
        StringHead head = new StringHead(stringExpression, m_enOptions);
        m_pRegExpression = null;
        return head;
    }

    /// <summary>
    /// Returns null before any parse and after Reset.
    /// </summary>
    public RegularExpression GetParsedExpression()
    {
        return m_pRegExpression;
    }


    /// <summary>
    /// Collects alternatives. Each ProcessBranch call either consumes a trailing '|' or stops with
    /// the head on ')' or at the end, so the loop ends on a group's closing parenthesis without
    /// consuming it, and the '(' case of ProcessBranch steps over it. "a|" yields one branch, since
    /// the end is reached after '|', while "|a" yields an empty branch followed by one holding a.
    /// </summary>
    public RegularExpression ProcessRegExpression(ref StringHead inputExpression)
    {
        try
        {
            Debug.Assert(inputExpression.ValidHead());
            RegularExpression regExpr = new RegularExpression();
            while (!inputExpression.EndofInput() && ')' != inputExpression.GetCurrentHead())
            {
                ExpressionBranch branch = null;
                branch = ProcessBranch(ref inputExpression);
                Debug.Assert(null != branch);
                regExpr.AddBranch(branch);
            }
            return regExpr;
        }
        catch (RegexpParsingException)
        {
            throw;
        }
    }

    /// <summary>
    /// Reads atoms until '|' (consumed), ')' (left for the caller) or the end of input, and returns
    /// them as pieces in order. An atom is a parenthesised expression, a bracket group, or a
    /// character or escape; a quantifier attaches to the piece just before it.
    /// </summary>
    public ExpressionBranch ProcessBranch(ref StringHead inputExpression)
    {

        // Last piece that can still take a quantifier; it is null at the start and right after a
        // quantifier, so both "*a" and "a**" throw the missing-atom error.
        ExpressionPiece TempPiece = null;
        ExpressionBranch Branch = new ExpressionBranch();
        try
        {
            Debug.Assert(inputExpression.ValidHead());
            string String;

            char ch;
            RegularExpression RegExpr = null;
            ExpressionQuantifier Quantifier = null;
            ExpressionCharGroup CharGroup = null;
            ExpressionGroupElement GroupElement = null;

            RegularExpression LocalRegExpr = new RegularExpression();
            while (!inputExpression.EndofInput())
            {

                // The character is consumed here; cases that hand it to a helper step back first
                // so the helper finds it at the head.
                ch = inputExpression.GetHeadAndAdvance();
                switch (ch)
                {
                    case '(':
                        // The nested call returns with the head on the matching ')' or at the end,
                        // and the end means the group was never closed. For "(a|b)c" the inner
                        // call returns two branches with the head on ')', AdvanceHead moves to
                        // 'c', and the whole group becomes one piece.
                        RegExpr = ProcessRegExpression(ref inputExpression);
                        Debug.Assert(null != RegExpr);
                        if (inputExpression.EndofInput())
                        {
                            String = "RegExpressionParser::ProcessBranch: Closing parenthesis ')' was expected in regular expression";
                            throw new RegexpParsingException(String);
                        }
                        inputExpression.AdvanceHead();
                        TempPiece = new ExpressionPiece();
                        TempPiece.SetAtom(RegExpr);
                        Branch.AddPiece(TempPiece);
                        break;

                    case ')':
                        // Stepping back leaves ')' for ProcessRegExpression, whose loop test stops
                        // on it.
                        inputExpression.Backward();
                        return Branch;

                    case '[':
                        // ProcessCharacterGroup consumes through the closing ']', so no
                        // AdvanceHead follows here.
                        CharGroup = ProcessCharacterGroup(ref inputExpression);
                        Debug.Assert(null != CharGroup);
                        CharGroup.Normalize();
                        TempPiece = new ExpressionPiece();
                        TempPiece.SetAtom(CharGroup);
                        Branch.AddPiece(TempPiece);
                        break;

                    // A ']' is consumed only inside ProcessCharacterGroup, so one met here has no
                    // opening bracket.
                    case ']':
                        String = "Regular Expression error: Unexpected character ']'";
                        throw new RegexpParsingException(String);

                    // The '|' is consumed, so the next ProcessBranch call starts on the first
                    // character of the following alternative.
                    case '|':
                        return Branch;

                    case '*':
                    case '+':
                    case '?':
                    case '{':
                        if (null == TempPiece)
                        {
                            String = "RegExpressionParser::ProcessBranch: Atom is missing in front of quantifier in regular expression";
                            throw new RegexpParsingException(String);
                        }
                        else
                        {
                            // ProcessQuantifier must see the quantifier's first character; it
                            // returns with the head still on the quantifier's last character ('*',
                            // '+', '?' or '}'), and AdvanceHead steps past it.
                            inputExpression.Backward();
                            Quantifier = ProcessQuantifier(ref inputExpression);
                            Debug.Assert(null != Quantifier);
                            inputExpression.AdvanceHead();
                            TempPiece.SetQuantifier(Quantifier);
                            // Clearing the piece makes a second quantifier in a row an error.
                            TempPiece = null;
                        }
                        break;

                    // A '}' is consumed only inside ProcessQuantifier, so one met here has no
                    // opening '{'.
                    case '}':
                        String = "RegExpressionParser::ProcessBranch: Quantifier {...} starting character '{' is missing in regular expression";
                        throw new RegexpParsingException(String);

                    // A backslash falls through to the default case, where ProcessCharacterOrEsc
                    // reads the whole escape.
                    case '\\':

                    default:
                        inputExpression.Backward();

                        // With enAllowFreeSpaces set, whitespace outside escapes is skipped and
                        // TempPiece is left as it was, so in "a *" the star still applies to a.
                        if (StringHead.IsWhiteSpace(inputExpression.GetCurrentHead()) && ((int)m_enOptions & (int)EnumParseOptions.enAllowFreeSpaces) > 0 )
                        {
                            inputExpression.AdvanceHead();
                            break;
                        }

                        // ProcessCharacterOrEsc returns with the head on the last character it
                        // used (the character itself, the escaped letter, a closing '}' or a ';'),
                        // hence the AdvanceHead below.
                        GroupElement = ProcessCharacterOrEsc(ref inputExpression);
                        Debug.Assert(null != GroupElement);
                        TempPiece = new ExpressionPiece();
                        TempPiece.SetAtom(GroupElement);
                        Branch.AddPiece(TempPiece);
                        GroupElement = null;

                        inputExpression.AdvanceHead();
                        break;
                }
            } // end while
        }
        catch (RegexpParsingException)
        {
            throw;
        }
        // Reached when the input runs out inside the branch.
        return Branch;
    }

    /// <summary>
    /// Reads a quantifier starting at its first character and builds a range or a single count. '*'
    /// gives range (0, -1), '+' range (1, -1), '?' range (0, 1); "{n}" gives value n, "{n,m}" range
    /// (n, m) and "{n,}" range (n, -1), with -1 marking a bound that was not given. The head is
    /// left on the final character for the caller to step over.
    /// </summary>
    public ExpressionQuantifier ProcessQuantifier(ref StringHead inputExpression)
    {
        int Undefined = -1;
        string String;
        ExpressionQuantifier Quantifier;
        try
        {
            Debug.Assert(inputExpression.ValidHead());
            Quantifier = null;
            int Min = Undefined;
            int Max = Undefined;
            string NumberString = null;
            // NumberDetected is true while digits of the current number are being read,
            // NumberString collects them, and IsRange records that the comma has been passed, so
            // the pending number goes to Max instead of Min.
            bool NumberDetected = false;
            bool IsRange = false;
            char ch = '\0';
            while (!inputExpression.EndofInput())
            {
                ch = inputExpression.GetCurrentHead();
                switch (ch)
                {
                    case '*':
                    case '+':
                    case '?':
                        // '*', '+' or '?' right after digits, as in "{2*}", is an error.
                        if (NumberDetected)
                        {
                            String = "RegExpressionParser::ProcessQuantifier: Invalid character encountered while processing number in quantifier {...} in regular expression";
                            throw new RegexpParsingException(String);
                        }
                        if ('*' == ch)
                        {
                            Min = 0;
                        }
                        else if ('+' == ch)
                        {
                            Min = 1;
                        }
                        else if ('?' == ch)
                        {
                            Min = 0;
                            Max = 1;
                        }
                        else
                        {
                            Debug.Assert(false);
                        }
                        Quantifier = new ExpressionQuantRange(Min, Max);
                        return Quantifier;
                    case '}':
                        // The pending number is stored before the checks: in "{2,5}" the 2 went to
                        // Min at the comma and the 5 goes to Max here.
                        if (null != NumberString && NumberString.Length > 0)
                        {
                            if (!IsRange)
                                Min = System.Convert.ToInt32(NumberString);
                            else
                                Max = System.Convert.ToInt32(NumberString);
                        }
                        if (IsRange)
                        {
                            // Two given bounds in the wrong order, as in "{5,2}", are rejected.
                            if (Undefined != Max && Undefined != Min && Min > Max)
                            {
                                String = "RegExpressionParser::ProcessQuantifier: Invalid range value(s) in quantifier {...} in regular expression";
                                throw new RegexpParsingException(String);
                            }
                            // A range needs a lower bound: "{,5}" is rejected, while "{3,}" passes
                            // with Max still -1.
                            if (Undefined == Min || Undefined == Min && Undefined == Max)
                            {
                                String = "RegExpressionParser::ProcessQuantifier: Missing range value(s) in quantifier {...} in regular expression";
                                throw new RegexpParsingException(String);
                            }
                            Quantifier = new ExpressionQuantRange(Min, Max);
                        }
                        else
                        {
                            // Without a comma, "{}" has no number and is rejected; "{4}" becomes
                            // an exact count of 4.
                            if (Undefined == Min)
                            {
                                String = "RegExpressionParser::ProcessQuantifier: Missing value in quantifier {...} in regular expression";
                                throw new RegexpParsingException(String);
                            }
                            Quantifier = new ExpressionQuantValue(Min);
                        }
                        return Quantifier;
                    case ',':
                        // A number read before the comma becomes Min; the NumberString reset below
                        // lets the digits after it build Max from scratch.
                        if (null != NumberString && NumberString.Length > 0)
                        {
                            if (!IsRange)
                                Min = System.Convert.ToInt32(NumberString);
                            else
                                Max = System.Convert.ToInt32(NumberString);
                        }
                        // A second comma, as in "{1,2,3}", is rejected.
                        if (IsRange)
                        {
                            String = "RegExpressionParser::ProcessQuantifier: Extra comma in quantifier {...} in regular expression";
                            throw new RegexpParsingException(String);
                        }
                        IsRange = true;
                        NumberString = "";
                        NumberDetected = false;
                        inputExpression.AdvanceHead();
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        // Digits are collected as text and converted only at ',' or '}'; a number
                        // beyond the int range makes Convert.ToInt32 throw OverflowException,
                        // which leaves this method as it is.
                        NumberDetected = true;
                        NumberString += ch;
                        inputExpression.AdvanceHead();
                        break;
                    default:
                        // Once digits have started, only whitespace may come before ',' or '}': it
                        // is skipped, and the head is left on the next character for the loop to
                        // handle. Before any digit, the opening '{' and any other character
                        // reaching this case are stepped over.
                        if (NumberDetected)
                        {
                            inputExpression.SkipWhitespace();
                            ch = inputExpression.GetCurrentHead();
                            if (0 == ch || '}' != ch && ',' != ch)
                            {
                                String = "RegExpressionParser::ProcessQuantifier: Invalid character '" + ch +
                                            "' occurred while processing number in quantifier {...} in regular expression";
                                throw new RegexpParsingException(String);
                            }
                            break;
                        }
                        inputExpression.AdvanceHead();
                        break;
                } // end switch
            } // end while
            // The input ran out before '}'.
            String = "RegExpressionParser::ProcessQuantifier: Quantifier {...} closing bracket '}' was expected in regular expression";
            throw new RegexpParsingException(String);
        }
        catch (Exception)
        {
            // Both this block and the finally block only clear the local; a value already being
            // returned is unaffected, and the exception is rethrown as it was.
            Quantifier = null;
            throw;
        }
        finally
        {
            Quantifier = null;
        }
    }

    /// <summary>
    /// Classifies the item at the head: '.' counts as a multi-character escape, and any other
    /// character except a backslash is not an escape. After a backslash the next character decides:
    /// one listed in g_stringSimpleEsc is simple, a key of CharGroupDefinition.g_aMulticharEsc is
    /// multi-character, and anything else is complex-other.
    /// </summary>
    public EnumEscCharType GetCharType(StringHead inputExpression)
    {
        // The head is taken by value, unlike in the Process methods; ProcessCharacterOrEsc reads
        // the head again after this call and tests it for the backslash, so it relies on the
        // advance below not moving its own head.
        EnumEscCharType EscChapType = EnumEscCharType.enEscTypeNotEscape;
        char ch;
        string String;
        try
        {
            Debug.Assert(inputExpression.ValidHead());

            ch = inputExpression.GetCurrentHead();
            if ('.' == ch)
            {
                return EnumEscCharType.enEscTypeComplexMultichar;
            }

            if ('\\' != ch)
                return EscChapType;

            // advance after symbol '\'
            inputExpression.AdvanceHead();
            if (inputExpression.EndofInput())
            {
                String = "RegExpressionParser::GetCharType: Incomplete escape character found in regular expression";
                RegexpParsingException ExceptionObj = (new RegexpParsingException(String));
                throw ExceptionObj;
            }

            // cache performance improving
            ch = inputExpression.GetCurrentHead();
            // Results are cached per escaped character as a one-character string, so each letter
            // after a backslash is looked up in the tables once per parser; '.' and plain
            // characters return before the cache is used.
            if (g_cacheEnumEscCharType.ContainsKey(ch.ToString()))
            {
                EscChapType = (EnumEscCharType)g_cacheEnumEscCharType[ch.ToString()];
                return EscChapType;
            }
            
            if (g_stringSimpleEsc.Contains((ch.ToString())))
            {
                g_cacheEnumEscCharType.Add(ch.ToString(), EnumEscCharType.enEscTypeSimple);
                EscChapType = EnumEscCharType.enEscTypeSimple;
                return EscChapType;
            }

            if (CharGroupDefinition.g_aMulticharEsc.ContainsKey(ch.ToString()))
            {
                g_cacheEnumEscCharType.Add(ch.ToString(), EnumEscCharType.enEscTypeComplexMultichar);
                EscChapType = EnumEscCharType.enEscTypeComplexMultichar;
                return EscChapType;
            }

            // Whatever is in neither set is complex-other; ProcessCharacterOrEsc then handles p
            // and P and rejects any other letter.
            g_cacheEnumEscCharType.Add(ch.ToString(), EnumEscCharType.enEscTypeComplexOther);
            EscChapType = EnumEscCharType.enEscTypeComplexOther;
            return EscChapType;
        }
        catch (Exception ExceptionObj)
        {
            // Every exception, including the incomplete-escape one thrown above, is replaced by a
            // new RegexpParsingException with this prefix added, so that message carries the
            // prefix twice and the type of any other exception is not kept.
            String = "RegExpressionParser::GetCharType: " + ExceptionObj.Message;
            RegexpParsingException ExceptionObj1 = new RegexpParsingException(String);
            throw ExceptionObj1;
        }
    }
    /// <summary>
    /// Per-instance map from the character after a backslash, as a one-character string, to its
    /// EnumEscCharType; filled by GetCharType.
    /// </summary>
    Hashtable g_cacheEnumEscCharType = new Hashtable();
    /// <summary>
    /// Per-instance map from an expression string to the group it parsed to;
    /// CreateGroupElementFromExpression stores copies here and hands out copies.
    /// </summary>
    Hashtable g_cacheExpressionGroupElement = new Hashtable();

    /// <summary>
    /// Puts a backslash before every character found in stringMetaCharacters so the text parses as
    /// literal characters; an opening '[' at the start and a closing ']' at the end, when both are
    /// present, stay as group delimiters. "[a.^b]" becomes "[a\.\^b]" and "a.b" becomes "a\.b"; '-'
    /// is not in the set, so a range such as "a-z" keeps its meaning.
    /// </summary>
    String EscapeMetaCharacters(String inputExpression)
    {
        String returnValue = "";
        Debug.Assert(!(inputExpression == null));
        String String;

        // Empty text is rejected instead of being returned empty.
        if (inputExpression.Length == 0)
        {
            String = "regular expression string length is 0";
            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
            throw ExceptionObj;
        }

        char ch_First = inputExpression[0];
        char ch_Last = inputExpression[inputExpression.Length-1];

        // A one-character "[" does not count as a group, since its last character is not ']', so
        // it becomes "\[".
        bool IsBracketGroup = ('[' == ch_First &&
                               ']' == ch_Last
                              );

        for (int i = 0; i < inputExpression.Length; i++)
        {
            if (0 == i && IsBracketGroup && '[' == inputExpression[i]) 
            {
                returnValue += inputExpression[i];
                continue;
            }
            if (inputExpression.Length-1 == i && IsBracketGroup && ']' == inputExpression[i]) 
            {
                returnValue += inputExpression[i];
                continue;
            }

            if (stringMetaCharacters.Contains((inputExpression[i].ToString())))
            {
                returnValue += '\\';
            }
            returnValue += inputExpression[i];
        }
        return returnValue;
    }

    /// <summary>
    /// Reads a bracket group whose '[' the caller has consumed, up to and including the matching
    /// ']'. The group is created on the first item: a leading '^' makes it negative, anything else
    /// positive, and ']' or '[' before any item is an error, so "[]" is rejected while "[^]" yields
    /// an empty negative group. Plain characters and simple escapes wait in Elements until it is
    /// clear whether they form a range.
    /// </summary>
    public ExpressionCharGroup ProcessCharacterGroup(ref StringHead inputExpression)
    {
        ExpressionCharGroup CharGroup = new ExpressionCharGroup(true);

        ExpressionCharRange CharRange = null;
        ExpressionChar Char = null;
        ExpressionChar RangeBeginChar = null;
        ExpressionChar RangeSeparator = null;
        ExpressionChar RangeEndChar = null;
        ExpressionGroupElement GroupElement = null;
        System.Collections.Generic.List<ExpressionChar> Elements = new System.Collections.Generic.List<ExpressionChar>();
        ExpressionCharGroup SubtractedGroup = null;

        EnumEscCharType EscCharType = EnumEscCharType.enEscTypeNotEscape;
        char ch;
        string String;
        try
        {
            Debug.Assert(inputExpression.ValidHead());

            // The group made at the declaration is dropped; null here means no item has been read
            // yet, which the '^', ']' and '[' cases test.
            CharGroup = null;

            while (inputExpression.ValidHead())
            {
                ch = inputExpression.GetHeadAndAdvance();
                switch (ch)
                {
                    case ']':
                        if (null == CharGroup)
                        {
                            String = "RegExpressionParser::ProcessCharacterGroup: Bad group [...] contents is found in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        // Pending characters that never formed a range go in as single characters;
                        // for "[a-]" both a and '-' are added.
                        while (Elements.Count > 0)
                        {
                            Char = Elements[0];
                            Elements.RemoveAt(0);
                            CharGroup.AddElement(Char);
                            Char = null;
                        }
                        return CharGroup;

                    case '^':
                        // '^' is accepted only as the first item; anywhere else, or a second time,
                        // it is an error.
                        if (null != CharGroup)
                        {
                            String = "RegExpressionParser::ProcessCharacterGroup: Wrong position or multiple occurences of '^' character is found in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        CharGroup = new ExpressionCharGroup(false); // create a negative group
                        break;

                    case '-':
                        if (null == CharGroup) // create a positive group
                        {
                            CharGroup = new ExpressionCharGroup(true);
                        }
                        // Nothing but the closing ']' may follow a subtraction group.
                        if (null != CharGroup.GetSubtractedGroup())
                        {
                            String = "RegExpressionParser::ProcessCharacterGroup: Character '-' is found after subtraction group in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        // Whitespace is skipped here whatever the options. If '[' comes next, the
                        // '-' introduces a subtraction group and is not stored; otherwise it is
                        // stored with the escaped flag false, unlike "\-", which
                        // ProcessCharacterOrEsc builds with the flag true, and it may become the
                        // middle of a range.
                        inputExpression.SkipWhitespace();
                        char ch1 = inputExpression.GetCurrentHead();
                        if ('[' != ch1) 
                        {
                            Char = new ExpressionChar('-', false);
                            Elements.Add(Char);
                        }
                        break;

                    case '[':
                        // A '[' inside a group starts the subtraction group, as in
                        // "[a-z-[aeiou]]"; it needs at least one earlier item and only one
                        // subtraction is allowed.
                        if (null == CharGroup)
                        {
                            String = "RegExpressionParser::ProcessCharacterGroup: Bad group [...] contents is found in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        if (null != CharGroup.GetSubtractedGroup())
                        {
                            String = "RegExpressionParser::ProcessCharacterGroup: Subtraction group is already defined in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        // The recursive call consumes the inner ']', so the loop goes on to the
                        // outer group's closing bracket.
                        SubtractedGroup = ProcessCharacterGroup(ref inputExpression);
                        Debug.Assert(null != SubtractedGroup);
                        SubtractedGroup.Normalize();
                        CharGroup.SetSubtractedGroup(SubtractedGroup);
                        SubtractedGroup = null;
                        break;

                    default:
                        // The loop consumed the character; stepping back lets GetCharType and
                        // ProcessCharacterOrEsc read it from the start, including a whole
                        // backslash escape.
                        inputExpression.Backward();
                        char ch2 = inputExpression.GetCurrentHead();
                        if (StringHead.IsWhiteSpace(ch2) && ((int)m_enOptions & (int)EnumParseOptions.enAllowFreeSpaces) > 0)
                        {
                            inputExpression.AdvanceHead();
                            break;                            
                        }
                        if (null == CharGroup) // create a positive group
                        {
                            CharGroup = new ExpressionCharGroup(true);
                        }
                        if (null != CharGroup.GetSubtractedGroup())
                        {
                            String = "RegExpressionParser::ProcessCharacterGroup: Subtraction group is already defined in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        EscCharType = EnumEscCharType.enEscTypeNotEscape;
                        EscCharType = GetCharType(inputExpression);
                        // An item that expands to a set ('.' or a complex escape) cannot end a
                        // range, so a pending separator directly before it is an error; otherwise
                        // the pending characters are added as single characters first, keeping
                        // them out of any later range.
                        if (EnumEscCharType.enEscTypeComplexOther == EscCharType ||
                            EnumEscCharType.enEscTypeComplexMultichar == EscCharType)
                        {
                            if (Elements.Count > 0)
                            {
                                if (Elements[Elements.Count - 1].IsRangeSeparator())
                                {
                                    String = "RegExpressionParser::ProcessCharacterGroup: Attempt to use complex escape character as second value of range is detected in regular expression";
                                    RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                                    throw ExceptionObj;
                                }
                                while (Elements.Count > 0)
                                {
                                    Char = Elements[0];
                                    Elements.RemoveAt(0);
                                    CharGroup.AddElement(Char);
                                    Char = null;
                                }
                            }
                        }
                        // For a set item this returns a character group, which is added whole
                        // below; for a plain character or simple escape it returns a single
                        // ExpressionChar.
                        GroupElement = ProcessCharacterOrEsc(ref inputExpression);
                        Debug.Assert(null != GroupElement);
                        if (EnumEscCharType.enEscTypeNotEscape == EscCharType || EnumEscCharType.enEscTypeSimple == EscCharType)
                        {
                            Debug.Assert(GroupElement.GetType() == System.Type.GetType("GrammarControls.ExpressionChar"));
                            Elements.Add((ExpressionChar)GroupElement);
                            GroupElement = null;
                            // When the second-to-last pending item is a separator, the last three
                            // form a range and anything before them is added as single characters:
                            // for "[xa-c]" the pending x, a, '-', c give x plus the range a..c. A
                            // start above the end, as in "[z-a]", is rejected.
                            if (Elements.Count > 2 && Elements[Elements.Count - 2].IsRangeSeparator())
                            {
                                for (int i = 0; i < Elements.Count - 3; i++)
                                {
                                    CharGroup.AddElement(Elements[i]);
                                }
                                RangeBeginChar = Elements[Elements.Count - 3];
                                RangeSeparator = Elements[Elements.Count - 2];
                                RangeEndChar = Elements[Elements.Count - 1];
                                Elements.Clear();
                                Debug.Assert(RangeSeparator.IsRangeSeparator());
                                if (RangeBeginChar.GetChar() > RangeEndChar.GetChar())
                                {
                                    String = "RegExpressionParser::ProcessCharacterGroup: Invalid character range is found in group in regular expression";
                                    RegexpParsingException ExceptionObj1 = new RegexpParsingException(String);
                                    throw ExceptionObj1;
                                }
                                CharRange = new ExpressionCharRange(RangeBeginChar.GetChar(), RangeEndChar.GetChar());
                                CharGroup.AddElement(CharRange);
                                CharRange = null;
                            }
                        }
                        else
                        {
                            CharGroup.AddElement(GroupElement);
                        }
                        GroupElement = null;

                        // ProcessCharacterOrEsc leaves the head on the item's last character; this
                        // steps past it.
                        inputExpression.AdvanceHead();
                        break;
                } // end switch
            }
            // The input ran out before ']'.
            String = "RegExpressionParser::ProcessCharacterGroup: Group [...] closing bracket ']' was expected in regular expression";
            RegexpParsingException ExceptionObj2 = new RegexpParsingException(String);
            throw ExceptionObj2;
        }
        catch (RegexpParsingException ExceptionObj)
        {
            // Errors raised in this method or below it are rethrown as a new exception with this
            // prefix added; messages thrown here already start with it, so they carry it twice,
            // and each enclosing group level adds it once more.
            String = "RegExpressionParser::ProcessCharacterGroup: " + ExceptionObj.Message;
            RegexpParsingException ExceptionObj1 = new RegexpParsingException(String);
            throw ExceptionObj1;
        }
    }

    /// <summary>
    /// Parses text that must yield exactly one atom and detaches that atom; ProcessCharacterOrEsc
    /// uses it to turn table strings and the text for '.' into character groups. A cached entry
    /// comes back as a copy, and a new result is cached only when enCacheParsedExpressions is set.
    /// </summary>
    public ExpressionGroupElement CreateGroupElementFromExpression(String stringExpression)
    {
        ExpressionGroupElement CharGroup = null;
        try
        {
            Debug.Assert(null != (Object)stringExpression);
        
            if (g_cacheExpressionGroupElement.Contains(stringExpression))
                return CopyGroup((ExpressionCharGroup)g_cacheExpressionGroupElement[stringExpression]);

            StringHead inputExpression = new StringHead(stringExpression, m_enOptions);
            // The text is parsed with the same options as the main expression, so with
            // enAllowFreeSpaces whitespace in it is skipped as well; the debug check expects a
            // single piece, such as one bracket group.
            ExpressionBranch TempRegExpr = this.ProcessBranch(ref inputExpression);
            Debug.Assert(null != TempRegExpr);
            Debug.Assert(1 == TempRegExpr.GetPiecesCount());
            CharGroup = (ExpressionGroupElement)TempRegExpr.GetPiece(0).DetachAtom();
            Debug.Assert(null != CharGroup);
            TempRegExpr = null;

            // The key is the exact text, so with caching on the '.' expansion and each table
            // string are parsed once per parser.
            if ((((int)m_enOptions) & (int)EnumParseOptions.enCacheParsedExpressions) > 0)
                g_cacheExpressionGroupElement.Add(stringExpression, CopyGroup((ExpressionCharGroup)CharGroup));
        }
        catch (RegexpParsingException ExceptionObj)
        {
            // Parsing errors come back with this method's prefix in front of the inner message.
            String String;
            String = "RegExpressionParser::CreateGroupElementFromExpression: " + ExceptionObj.Message;
            RegexpParsingException ExceptionObj1 = new RegexpParsingException(String);
            throw (ExceptionObj1);
        }
        return CharGroup;
    }

    // the cache keeps its own groups: callers change the groups they get (SetPositive, Normalize)
    static ExpressionCharGroup CopyGroup(ExpressionCharGroup group)
    {
        ExpressionCharGroup copy = new ExpressionCharGroup(group.IsPositive());
        copy.GetElementsVector().AddRange(group.GetElementsVector());
        return copy;
    }

    /// <summary>
    /// Characters that may follow a backslash as a simple escape: the letters n, r and t, which
    /// ProcessCharacterOrEsc turns into newline, carriage return and tab, and punctuation, which
    /// stands for itself.
    /// </summary>
    static readonly string g_stringSimpleEsc = @"nrt\|.-^?*+{}()[]";
    /// <summary>
    /// Characters EscapeMetaCharacters prefixes with a backslash: actual newline, carriage return
    /// and tab characters, then the punctuation of the expression syntax; '-' is absent, unlike in
    /// g_stringSimpleEsc, so ranges in table strings survive escaping.
    /// </summary>
    static readonly string stringMetaCharacters = "\n\r\t" + @"\|.^?*+{}()[]";

    /// <summary>
    /// Looks up the text for a \p{...} or \P{...} category, with the head on the first character
    /// after '{'. That character picks an inner table of CharGroupDefinition.g_aCategoryData; if
    /// '}' follows, whitespace allowed, the entry under the empty key is used and the head stays on
    /// '}'. Otherwise the next character must equal an inner key and is consumed; keys are compared
    /// with a one-character string, so only single-character keys can match. Anything else returns
    /// null, which the caller turns into an unknown-category error.
    /// </summary>
    public string GetCategoryEscGroupStr(ref StringHead stringExpression)
    {
        string Expression = null;
        Debug.Assert(stringExpression.ValidHead());
        char ch = stringExpression.GetCurrentHead();
        if (CharGroupDefinition.g_aCategoryData.ContainsKey(ch.ToString()))
        {
            Hashtable A = (Hashtable)(CharGroupDefinition.g_aCategoryData[ch.ToString()]);
            stringExpression.AdvanceHead();
            stringExpression.SkipWhitespace();
            ch = stringExpression.GetCurrentHead();
            if ('}' == ch)
            {
                Expression = ((string)A[""]);
                return Expression;
            }
            foreach (String key in A.Keys)
            {
                if (key == ch.ToString())
                {
                    stringExpression.AdvanceHead();
                    Expression = ((string)A[key]);
                    return Expression;
                }
            }
        }
        // no key character is found
        Debug.Assert(false);
        return Expression;
    }

    /// <summary>
    /// Looks up the text for a \p{Is...} block, with the head just after "Is" and any whitespace. A
    /// key of CharGroupDefinition.g_aBlockData that the remaining input starts with is consumed and
    /// its value returned; the length test keeps Substring within the string. With no match the
    /// head does not move and null is returned.
    /// </summary>
    public string GetBlockEscGroupStr(ref StringHead stringExpression)
    {
        Debug.Assert(stringExpression.ValidHead());
        foreach (String key in CharGroupDefinition.g_aBlockData.Keys)
        {
            if (   (stringExpression.Length - stringExpression.GetHeadPosition()) >= key.Length
                && (key == stringExpression.Substring(stringExpression.GetHeadPosition(), key.Length)) 
               )
            {
                stringExpression.AdvanceHead(key.Length);
                return (string)(CharGroupDefinition.g_aBlockData[key]);
            }
        }
        Debug.Assert(false);
        return null;

    }

    /// <summary>
    /// Reads one item at the head: an ExpressionChar for a plain character, a simple escape or an
    /// XML character reference, or an ExpressionCharGroup for '.', a multi-character escape, or \p
    /// and \P. The head is left on the last character used ('}' for \p{...}, ';' for a reference,
    /// otherwise the character or escaped letter), so both callers advance once afterwards.
    /// </summary>
    public ExpressionGroupElement ProcessCharacterOrEsc(ref StringHead stringExpression)
    {
        try
        {
            Debug.Assert(stringExpression.ValidHead());

            ExpressionGroupElement Esc = null;

            // Classified first, with the head still on the item's first character.
            EnumEscCharType EscType = GetCharType(stringExpression);

            char ch = stringExpression.GetCurrentHead();
            string String;
            if ('\\' == ch)
            {
                stringExpression.AdvanceHead();
                // Whitespace between the backslash and the escaped character is skipped regardless
                // of the options.
                stringExpression.SkipWhitespace();
                if (stringExpression.EndofInput())
                {
                    String = "RegExpressionParser::ProcessCharacterOrSimpleEsc: Incomplete escape character found in regular expression";
                    RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                    throw ExceptionObj;
                }
                ch = stringExpression.GetCurrentHead();
                if (EnumEscCharType.enEscTypeSimple == EscType)
                {
                    Debug.Assert(g_stringSimpleEsc.Contains(ch.ToString()));
                    switch (ch)
                    {
                        // Only n, r and t are translated; every other simple escape, such as "\.",
                        // is the character itself with the escaped flag set.
                        case 'n':
                            Esc = new ExpressionChar('\n', true);
                            break;
                        case 'r':
                            Esc = new ExpressionChar('\r', true);
                            break;
                        case 't':
                            Esc = new ExpressionChar('\t', true);
                            break;
                        default:
                            Esc = new ExpressionChar(ch, true);
                            break;
                    }
                }
                else if ('p' == ch || 'P' == ch)
                {
                    // Lowercase p keeps the set as parsed and uppercase P turns it negative; the
                    // flag is applied through SetPositive after parsing and replaces whatever the
                    // parsed text produced.
                    bool PositiveGroup = ('p' == ch);
                        // esc type IsCategory and IsBlock
                    stringExpression.AdvanceHead();
                    stringExpression.SkipWhitespace();
                    ch = stringExpression.GetCurrentHead();
                    if ('{' != ch)
                    {
                        String = "RegExpressionParser::ProcessCharacterOrEsc: Incomplete escape character found in regular expression";
                        RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                        throw ExceptionObj;
                    }
                    stringExpression.AdvanceHead();
                    stringExpression.SkipWhitespace();
                    ch = stringExpression.GetCurrentHead();
                        // esc type IsBlock
                    if ('I' == ch && 's' == stringExpression.At(stringExpression.GetHeadPosition() + 1))
                    {
                        // Steps over "Is"; the block name follows, possibly after whitespace.
                        stringExpression.AdvanceHead(2);
                        stringExpression.SkipWhitespace();
                        string StringExpr = GetBlockEscGroupStr(ref stringExpression);
                        if (null == (Object)StringExpr)
                        {
                            String = "RegExpressionParser::ProcessCharacterOrEsc: Unknown block escape character is found in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        stringExpression.SkipWhitespace();
                        ch = stringExpression.GetCurrentHead();
                        if ('}' != ch)
                        {
                            String = "RegExpressionParser::ProcessCharacterOrEsc: Incomplete escape character found in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        // The block text is parsed as it stands, without the escaping applied to
                        // category text.
                        Esc = CreateGroupElementFromExpression(StringExpr);
                        Debug.Assert(null != Esc && Esc.GetType() == System.Type.GetType("GrammarControls.ExpressionCharGroup"));
                        ((ExpressionCharGroup)Esc).SetPositive(PositiveGroup);
                    }
                    // esc type IsCategory
                    else
                    {
                        string StringExpr = GetCategoryEscGroupStr(ref stringExpression);
                        if (null == (Object)StringExpr)
                        {
                            String = "RegExpressionParser::ProcessCharacterOrEsc: Unknown category escape character is found in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        String stringExpressionEscaped = EscapeMetaCharacters(StringExpr);  // internal form of CharGroup may not suit the internal form of RegularExpression
                        stringExpression.SkipWhitespace();
                        ch = stringExpression.GetCurrentHead();
                        if ('}' != ch)
                        {
                            String = "RegExpressionParser::ProcessCharacterOrEsc: Incomplete escape character found in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        // The escaped category text is parsed into a group, which then gets its
                        // flag from the letter case.
                        Esc = CreateGroupElementFromExpression(stringExpressionEscaped);
                        Debug.Assert(null != Esc && Esc.GetType() == System.Type.GetType("GrammarControls.ExpressionCharGroup"));
                        ((ExpressionCharGroup)Esc).SetPositive(PositiveGroup);
                    }
                }
                else 
                {
                    // Esc is a char and EscType is not simple, enEscTypeComplex or enEscTypeNot
                    ch = stringExpression.GetCurrentHead();
                    // A multi-character escape expands to the table text for its letter; a letter
                    // found in none of the tables ends here with an error.
                    if (CharGroupDefinition.g_aMulticharEsc.ContainsKey(ch.ToString()))
                    {
                        String StringExpr = (string)CharGroupDefinition.g_aMulticharEsc[ch.ToString()];
                        Esc = CreateGroupElementFromExpression(StringExpr);
                        Debug.Assert(null != Esc);
                        return Esc;
                    }
                    String = "RegExpressionParser::ProcessCharacterOrEsc: Unknown multiple character escape character is found in regular expression";
                    RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                    throw ExceptionObj;
                }
            }
            else
            {
                if ('.' == ch)
                {
                    // '.' expands to the group text [^\n\r], whose \n and \r are read as simple
                    // escapes, giving a negative group of newline and carriage return.
                    string StringExpr = "[^\\n\\r]";
                    Esc = CreateGroupElementFromExpression(StringExpr);
                    Debug.Assert(null != Esc);
                    return Esc;
                }
                else if ('&' == ch)
                {
                    // '&' must begin a character reference such as "&#65;" or "&#x41;", both
                    // giving 'A'; a lone '&' is an error.
                    stringExpression.AdvanceHead();
                    ch = stringExpression.GetCurrentHead();
                    if ('#' != ch)
                    {
                        String = "RegExpressionParser::ProcessCharacterOrEsc: Incomplete XML character found in regular expression";
                        RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                        throw ExceptionObj;
                    }
                    stringExpression.AdvanceHead();
                    ch = stringExpression.GetCurrentHead();
                    if (stringExpression.EndofInput())
                    {
                        String = "RegExpressionParser::ProcessCharacterOrEsc: Incomplete XML character found in regular expression";
                        RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                        throw ExceptionObj;
                    }
                    bool decimal_xml_char = true;
                    // Only a lowercase 'x' selects hexadecimal.
                    if ('x' == ch) 
                    {
                        decimal_xml_char = false;
                        stringExpression.AdvanceHead();
                    }
					String convertString = "";
                    while (!stringExpression.EndofInput())
                    {
                // parsing xml character field
                        ch = stringExpression.GetCurrentHead();
                        // Digits, and in hex mode a-f or A-F, are collected; any other character
                        // before ';' is an error.
                        if ('0' <= ch && ch <= '9')
                        {
							convertString = convertString + ch;
                        }
                        else if (('a' <= ch && ch <= 'f') || ('A' <= ch && ch <= 'F'))
                        {
                            if (decimal_xml_char) 
                            {
                                String = "RegExpressionParser::ProcessCharacterOrEsc: Hex character is found in decimal XML character in regular expression";
                                RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                                throw ExceptionObj;
                            }
							convertString = convertString + ch;
                        }
                        else if (';' == ch)
                        {
                            // The reference ends at ';', where the head is left for the caller to
                            // step over; for "&#x41;" the digits "41" are read in base 16, giving
                            // 65.
                            int fromBase = (decimal_xml_char) ? 10 : 16;   // conversion base
                            long value = System.Convert.ToInt32(convertString, fromBase);
                            Esc = new ExpressionChar((char)value, false);
                            break;
                        }
                        else 
                        {
                            String = "RegExpressionParser::ProcessCharacterOrEsc: Unknown character is found in XML character in regular expression";
                            RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                            throw ExceptionObj;
                        }
                        stringExpression.AdvanceHead();
                    }
                    // The input ran out before ';'.
                    if (stringExpression.EndofInput())
                    {
                        String = "RegExpressionParser::ProcessCharacterOrEsc: Incomplete XML character found in regular expression";
                        RegexpParsingException ExceptionObj = new RegexpParsingException(String);
                        throw ExceptionObj;
                    }
                }
                else
                {
                    // Any other character stands for itself, with the escaped flag false.
                    Esc = new ExpressionChar(ch, false);
                }
            }
            Debug.Assert(null != Esc);

            return Esc;
        }
        catch (RegexpParsingException)
        {
            throw;
        }
    }

    /// <summary>
    /// Result of the last ParseExpression call; null after Reset.
    /// </summary>
    RegularExpression m_pRegExpression;
    /// <summary>
    /// Flags tested with a bitwise and: enAllowFreeSpaces makes whitespace outside escapes skipped,
    /// and enCacheParsedExpressions turns on the group cache; the default value is
    /// enCacheParsedExpressions.
    /// </summary>
    EnumParseOptions  m_enOptions = EnumParseOptions.enCacheParsedExpressions;

    /// <summary>
    /// Shared by all instances and created by the first constructor that finds it null.
    /// </summary>
    static CharGroupDefinition _char_def = null;
}
}
