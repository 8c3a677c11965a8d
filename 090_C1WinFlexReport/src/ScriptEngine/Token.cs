/*
 * Defines the script engine's token value and fills two static, case-insensitive lookup tables
 * once, when the type is first used. One table holds operator and punctuation symbols. The other
 * holds word keywords: logical operators, literal constants, built-in functions and statement
 * words. Each entry pairs its text with a TKID and a TKTYPE category, and built-in functions also
 * carry minimum and maximum argument counts. Because keys compare with OrdinalIgnoreCase, "mod",
 * "MOD" and "Mod" all find the same entry.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal struct Token
    {
        /// <summary>
        /// Maps operator and punctuation text to its token. Multi-character symbols such as
        /// "&lt;&gt;", "&gt;=" and "&lt;=" sit in the same table as single characters, so how
        /// longer and shorter matches are chosen is left to whoever reads the table.
        /// </summary>
        public static readonly Dictionary<string, Token> SymbolTbl = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps word text to its token, ignoring case. Keys may contain a space, as "End Sub" and
        /// "End Function" do.
        /// </summary>
        public static readonly Dictionary<string, Token> KeywordTbl = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Static field initializers run before this body, so both dictionaries already exist when
        /// the Add calls below run. Dictionary.Add throws on a duplicate key, including keys that
        /// differ only in case. Such a throw inside a static constructor fails type initialization,
        /// so every literal must be unique within its table.
        /// </summary>
        static Token()
        {
            // constructor fills in symbol/keyword tables

            // operations
            AddToken(new Token("+", TKID.ADD, TKTYPE.ADDSUB));
            // "&" (concatenation) shares the ADDSUB category with "+" and "-", so it is grouped
            // with them wherever the category is what gets checked.
            AddToken(new Token("-", TKID.SUBTRACT, TKTYPE.ADDSUB));
            AddToken(new Token("&", TKID.CONCAT, TKTYPE.ADDSUB));
            AddToken(new Token("(", TKID.OPEN, TKTYPE.GROUP));
            AddToken(new Token(")", TKID.CLOSE, TKTYPE.GROUP));
            AddToken(new Token("*", TKID.MUL, TKTYPE.MULDIV));
            // The comma is filed under GROUP together with the parentheses, not under a category
            // of its own.
            AddToken(new Token(",", TKID.COMMA, TKTYPE.GROUP));
            AddToken(new Token("/", TKID.DIV, TKTYPE.MULDIV));
            // The backslash key is one character, written as an escaped C# literal. Its TKID
            // DIVINT is kept distinct from "/" (DIV), though both are MULDIV.
            AddToken(new Token("\\", TKID.DIVINT, TKTYPE.MULDIV));
            AddToken(new Token("=", TKID.EQ, TKTYPE.COMPARE));
            AddToken(new Token(">", TKID.GT, TKTYPE.COMPARE));
            AddToken(new Token("<", TKID.LT, TKTYPE.COMPARE));
            AddToken(new Token("^", TKID.POW, TKTYPE.POWER));
            AddToken(new Token(".", TKID.MEMBER, TKTYPE.MEMBER));
            // "_" and ":" are statement-level tokens (STATEMENT), not operators.
            AddToken(new Token("_", TKID.LINECONT, TKTYPE.STATEMENT));
            AddToken(new Token(":", TKID.STMTSEP, TKTYPE.STATEMENT));
            AddToken(new Token("<>", TKID.NE, TKTYPE.COMPARE));
            AddToken(new Token(">=", TKID.GE, TKTYPE.COMPARE));
            AddToken(new Token("<=", TKID.LE, TKTYPE.COMPARE));

            // logical operators (and, or, not, mod)
            AddKeyword(new Token("And", TKID.AND, TKTYPE.LOGICAL));
            AddKeyword(new Token("Or", TKID.OR, TKTYPE.LOGICAL));
            AddKeyword(new Token("Not", TKID.NOT, TKTYPE.LOGICAL));
            // Mod is looked up as a word but is categorised MULDIV, alongside "*", "/" and "\".
            AddKeyword(new Token("Mod", TKID.MOD, TKTYPE.MULDIV));

            // keywords
            AddKeyword("True", new Token(-1, TKID.BOOL));
            AddKeyword("False", new Token(0, TKID.BOOL));
            // Nothing and Null are two spellings of the same value: a LIT token with a null
            // literal and TKID NULL.
            AddKeyword("Nothing", new Token(null, TKID.NULL));
            AddKeyword("Null", new Token(null, TKID.NULL));

            // built in functions
            AddKeyword(new Token("Abs", TKID.ABS, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Acos", TKID.ACOS, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Asc", TKID.ASC, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Asin", TKID.ASIN, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Atn", TKID.ATN, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CBool", TKID.CBOOL, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CByte", TKID.CBYTE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CCur", TKID.CCUR, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CDate", TKID.CDATE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CDbl", TKID.CDBL, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Chr", TKID.CHR, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CInt", TKID.CINT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CLng", TKID.CLNG, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Cos", TKID.COS, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CSng", TKID.CSNG, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CStr", TKID.CSTR, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Date", TKID.DATE, TKTYPE.BUILTIN, 0));
            AddKeyword(new Token("DateAdd", TKID.DATEADD, TKTYPE.BUILTIN, 3));
            // Entries with two counts accept a range of argument counts. DateDiff, for example,
            // accepts 3 to 5.
            AddKeyword(new Token("DateDiff", TKID.DATEDIFF, TKTYPE.BUILTIN, 3, 5));
            AddKeyword(new Token("DatePart", TKID.DATEPART, TKTYPE.BUILTIN, 2, 4));
            AddKeyword(new Token("DateSerial", TKID.DATESERIAL, TKTYPE.BUILTIN, 3));
            AddKeyword(new Token("DateValue", TKID.DATEVALUE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Day", TKID.DAY, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Exp", TKID.EXP, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Fix", TKID.FIX, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Format", TKID.FORMAT, TKTYPE.BUILTIN, 1, 4));
            AddKeyword(new Token("FormatCurrency", TKID.FORMATCURRENCY, TKTYPE.BUILTIN, 1, 5));
            AddKeyword(new Token("FormatDateTime", TKID.FORMATDATETIME, TKTYPE.BUILTIN, 1, 2));
            AddKeyword(new Token("FormatNumber", TKID.FORMATNUMBER, TKTYPE.BUILTIN, 1, 5));
            AddKeyword(new Token("FormatPercent", TKID.FORMATPERCENT, TKTYPE.BUILTIN, 1, 5));
            AddKeyword(new Token("Hex", TKID.HEX, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Hour", TKID.HOUR, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Iif", TKID.IIF, TKTYPE.BUILTIN, 3));
            AddKeyword(new Token("InputBox", TKID.INPUTBOX, TKTYPE.BUILTIN, 1, 5));
            AddKeyword(new Token("InStr", TKID.INSTR, TKTYPE.BUILTIN, 2, 4));
            AddKeyword(new Token("InStrRev", TKID.INSTRREV, TKTYPE.BUILTIN, 2, 4));
            AddKeyword(new Token("Int", TKID.INT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("IsDate", TKID.ISDATE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("IsEmpty", TKID.ISEMPTY, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("IsNull", TKID.ISNULL, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("IsNumeric", TKID.ISNUMERIC, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("IsObject", TKID.ISOBJECT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("LCase", TKID.LCASE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Left", TKID.LEFT, TKTYPE.BUILTIN, 2));
            AddKeyword(new Token("Len", TKID.LEN, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Log", TKID.LOG, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("LTrim", TKID.LTRIM, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Mid", TKID.MID, TKTYPE.BUILTIN, 2, 3));
            AddKeyword(new Token("Minute", TKID.MINUTE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Month", TKID.MONTH, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("MonthName", TKID.MONTHNAME, TKTYPE.BUILTIN, 1, 2));
            AddKeyword(new Token("MsgBox", TKID.MSGBOX, TKTYPE.BUILTIN, 1, 3));
            AddKeyword(new Token("Now", TKID.NOW, TKTYPE.BUILTIN, 0));
            AddKeyword(new Token("Oct", TKID.OCT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Pi", TKID.PI, TKTYPE.BUILTIN, 0));
            AddKeyword(new Token("Replace", TKID.REPLACE, TKTYPE.BUILTIN, 3, 6));
            AddKeyword(new Token("RGB", TKID.RGB, TKTYPE.BUILTIN, 3));
            AddKeyword(new Token("ARGB", TKID.ARGB, TKTYPE.BUILTIN, 1, 4));
            AddKeyword(new Token("Right", TKID.RIGHT, TKTYPE.BUILTIN, 2));
            // Rnd is the only entry here whose minimum is 0 and maximum is 1, so it can be called
            // with no argument or with one.
            AddKeyword(new Token("Rnd", TKID.RND, TKTYPE.BUILTIN, 0, 1));
            AddKeyword(new Token("Round", TKID.ROUND, TKTYPE.BUILTIN, 1, 2));
            AddKeyword(new Token("RTrim", TKID.RTRIM, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Second", TKID.SECOND, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Sgn", TKID.SGN, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Sin", TKID.SIN, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Sign", TKID.SIGN, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Space", TKID.SPACE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Sqr", TKID.SQR, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("StrComp", TKID.STRCOMP, TKTYPE.BUILTIN, 2, 3));
            AddKeyword(new Token("String", TKID.STRING, TKTYPE.BUILTIN, 2));
            AddKeyword(new Token("Tan", TKID.TAN, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Time", TKID.TIME, TKTYPE.BUILTIN, 0));
            AddKeyword(new Token("Timer", TKID.TIMER, TKTYPE.BUILTIN, 0));
            AddKeyword(new Token("TimeSerial", TKID.TIMESERIAL, TKTYPE.BUILTIN, 3));
            AddKeyword(new Token("TimeValue", TKID.TIMEVALUE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Trim", TKID.TRIM, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("TypeName", TKID.TYPENAME, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("UCase", TKID.UCASE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("VarType", TKID.VARTYPE, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("WeekDay", TKID.WEEKDAY, TKTYPE.BUILTIN, 1, 2));
            AddKeyword(new Token("WeekDayName", TKID.WEEKDAYNAME, TKTYPE.BUILTIN, 1, 3));
            AddKeyword(new Token("Year", TKID.YEAR, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CBoolInvariant", TKID.CBOOLINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CByteInvariant", TKID.CBYTEINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CCurInvariant", TKID.CCURINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CDateInvariant", TKID.CDATEINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CDblInvariant", TKID.CDBLINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CIntInvariant", TKID.CINTINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CLngInvariant", TKID.CLNGINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CSngInvariant", TKID.CSNGINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("CStrInvariant", TKID.CSTRINVARIANT, TKTYPE.BUILTIN, 1));
            AddKeyword(new Token("Like", TKID.LIKE, TKTYPE.BUILTIN, 2));
            // In is the only entry in this file with a negative maximum (-1). How that value is
            // treated depends on the code that checks argument counts.
            AddKeyword(new Token("In", TKID.IN, TKTYPE.BUILTIN, 2, -1));
            AddKeyword(new Token("DateFromTicks", TKID.DATEFROMTICKS, TKTYPE.BUILTIN, 1));

            // statements
            AddKeyword(new Token("If", TKID.IF, TKTYPE.STATEMENT));
            AddKeyword(new Token("Then", TKID.THEN, TKTYPE.STATEMENT));
            AddKeyword(new Token("Else", TKID.ELSE, TKTYPE.STATEMENT));
            AddKeyword(new Token("ElseIf", TKID.ELSEIF, TKTYPE.STATEMENT));
            AddKeyword(new Token("Endif", TKID.ENDIF, TKTYPE.STATEMENT));
            AddKeyword(new Token("For", TKID.FOR, TKTYPE.STATEMENT));
            AddKeyword(new Token("To", TKID.TO, TKTYPE.STATEMENT));
            AddKeyword(new Token("Next", TKID.NEXT, TKTYPE.STATEMENT));
            AddKeyword(new Token("Step", TKID.STEP, TKTYPE.STATEMENT));
            AddKeyword(new Token("While", TKID.WHILE, TKTYPE.STATEMENT));
            AddKeyword(new Token("Wend", TKID.WEND, TKTYPE.STATEMENT));
            AddKeyword(new Token("Const", TKID.CONST, TKTYPE.STATEMENT));
            AddKeyword(new Token("Dim", TKID.DIM, TKTYPE.STATEMENT));
            AddKeyword(new Token("Redim", TKID.REDIM, TKTYPE.STATEMENT));
            AddKeyword(new Token("Sub", TKID.SUB, TKTYPE.STATEMENT));
            AddKeyword(new Token("End Sub", TKID.ENDSUB, TKTYPE.STATEMENT));
            AddKeyword(new Token("Function", TKID.FUNCTION, TKTYPE.STATEMENT));
            AddKeyword(new Token("End Function", TKID.ENDFUNCTION, TKTYPE.STATEMENT));
            AddKeyword(new Token("As", TKID.AS, TKTYPE.STATEMENT));
            AddKeyword(new Token("Call", TKID.CALL, TKTYPE.STATEMENT));
            AddKeyword(new Token("ByRef", TKID.BYREF, TKTYPE.STATEMENT));
            AddKeyword(new Token("ByVal", TKID.BYVAL, TKTYPE.STATEMENT));
        }

        /// <summary>
        /// Specific identity of the token, such as ADD or ABS.
        /// </summary>
        internal TKID _id;
        /// <summary>
        /// Broad category used to group tokens, such as ADDSUB, BUILTIN or LIT.
        /// </summary>
        internal TKTYPE _type;
        /// <summary>
        /// For table entries this holds the token's source text. For LIT tokens it holds the value
        /// itself: a boxed int for True and False, or null.
        /// </summary>
        internal object _literal;
        /// <summary>
        /// Argument-count bounds, meaningful for BUILTIN entries. Every other constructor leaves
        /// both at 0.
        /// </summary>
        internal int _parmMin;
        internal int _parmMax;

        /// <summary>
        /// Stores the char boxed as the literal. A token made this way cannot go through AddToken
        /// or AddKeyword(Token), since casting a boxed char to string throws.
        /// </summary>
        internal Token(char lit, TKID id, TKTYPE type)
        {
            _id = id;
            _type = type;
            _literal = lit;
            _parmMin = _parmMax = 0;
        }
        internal Token(string lit, TKID id, TKTYPE type)
        {
            _id = id;
            _type = type;
            _literal = lit;
            _parmMin = _parmMax = 0;
        }
        internal Token(string lit, TKID id, TKTYPE type, int paramCnt)
        {
            _id = id;
            _type = type;
            _literal = lit;
            _parmMin = _parmMax = paramCnt;
        }
        internal Token(string lit, TKID id, TKTYPE type, int paramMin, int paramMax)
        {
            _id = id;
            _type = type;
            _literal = lit;
            _parmMin = paramMin;
            _parmMax = paramMax;
        }
        /// <summary>
        /// Builds a literal token: the category is always LIT and the value is stored as given,
        /// which may be null.
        /// </summary>
        internal Token(object lit, TKID id)
        {
            _id = id;
            _type = TKTYPE.LIT;
            _literal = lit;
            _parmMin = _parmMax = 0;
        }

        /// <summary>
        /// Uses the token's own text as its key in SymbolTbl, so _literal must be a non-null
        /// string.
        /// </summary>
        static void AddToken(Token token)
        {
            SymbolTbl.Add((string)token._literal, token);
        }
        /// <summary>
        /// Uses the token's own text as its keyword key. It has the same string requirement as
        /// AddToken.
        /// </summary>
        static void AddKeyword(Token tk)
        {
            AddKeyword((string)tk._literal, tk);
        }
        /// <summary>
        /// Lets the key differ from the stored literal. The static constructor needs this for the
        /// True, False, Nothing and Null entries.
        /// </summary>
        static void AddKeyword(string key, Token tk)
        {
            KeywordTbl.Add(key, tk);
        }

        /// <summary>
        /// Produces "TYPE.ID" and appends the literal in parentheses only for LIT and USER tokens.
        /// For example, the True entry prints "LIT.BOOL (-1)", while "+" prints "ADDSUB.ADD".
        /// </summary>
        public override string ToString()
        {
            string s = _type.ToString() + "." + _id.ToString();
            if (_type == TKTYPE.LIT || _type == TKTYPE.USER)
                s += " (" + _literal.ToString() + ")";
            return s;
        }
    }
}
