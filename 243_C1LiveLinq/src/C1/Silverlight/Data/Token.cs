/*
 * Defines the token record the tokenizer works with. On first request it builds the two static
 * lookup tables that GetToken copies from: operator symbols keyed by their text, and keywords for
 * logical operators, literals and built-in functions. Each table is created and filled once, and
 * the same dictionary is returned on later calls. Because Token is a struct, every assignment from
 * a table hands the caller a copy, so later edits to that copy leave the table unchanged.
 */
using System;
using System.Collections.Generic;

namespace C1.Silverlight.Data
{
    // a token held by the expression parser
    internal struct Token
    {
        internal TKID _id;
        internal TKTYPE _type;
        internal object _literal;
        /// <summary>
        /// These fields bound a built-in's argument count; -1 would mean unbounded to ParseAtom,
        /// though every entry here sets fixed counts.
        /// </summary>
        internal int _parmMin, _parmMax;

        // symbol and keyword dictionaries
        static private Dictionary<string, Token> _symbolTbl;
        static private Dictionary<string, Token> _keywordTbl;

        // constructors
        private Token(object lit, TKID id, TKTYPE type, int parmMin, int parmMax)
        {
            _id = id;
            _type = type;
            _literal = lit;
            _parmMin = parmMin;
            _parmMax = parmMax;
        }
        /// <summary>
        /// Literal tokens carry their value in _literal and have zero parameter limits.
        /// </summary>
        private Token(object lit, TKID id)
            : this(lit, id, TKTYPE.LIT, 0, 0)
        {
        }
        private Token(object lit, TKID id, TKTYPE type)
            : this(lit, id, type, 0, 0)
        {
        }
        /// <summary>
        /// A single count sets both limits, so Len must get exactly one argument.
        /// </summary>
        private Token(object lit, TKID id, TKTYPE type, int parmCnt)
            : this(lit, id, type, parmCnt, parmCnt)
        {
        }

        // build a symbols table
        static public Dictionary<string, Token> GetSymbolTable()
        {
            if (_symbolTbl == null)
            {
                // Symbol keys are the operator text. '<>', '>=' and '<=' are reached only through
                // the two-character lookahead in GetToken.
                _symbolTbl = new Dictionary<string,Token>(StringComparer.InvariantCultureIgnoreCase);
                AddSymbol("+", TKID.ADD, TKTYPE.ADDSUB);
                AddSymbol("-", TKID.SUB, TKTYPE.ADDSUB);

                AddSymbol("(", TKID.OPEN, TKTYPE.GROUP);
                AddSymbol(")", TKID.CLOSE, TKTYPE.GROUP);
                AddSymbol(",", TKID.COMMA, TKTYPE.GROUP);

                AddSymbol("*", TKID.MUL, TKTYPE.MULDIV);
                AddSymbol("/", TKID.DIV, TKTYPE.MULDIV);
                AddSymbol("%", TKID.MOD, TKTYPE.MULDIV);

                AddSymbol("=", TKID.EQ, TKTYPE.COMPARE);
                AddSymbol(">", TKID.GT, TKTYPE.COMPARE);
                AddSymbol("<", TKID.LT, TKTYPE.COMPARE);
                AddSymbol("<>", TKID.NE, TKTYPE.COMPARE);
                AddSymbol(">=", TKID.GE, TKTYPE.COMPARE);
                AddSymbol("<=", TKID.LE, TKTYPE.COMPARE);
            }
            return _symbolTbl;
        }
        static private void AddSymbol(string lit, TKID id, TKTYPE type)
        {
            _symbolTbl.Add(lit, new Token(lit, id, type));
        }
        static public Dictionary<string, Token> GetKeywordTable()
        {
            if (_keywordTbl == null)
            {
                // Keywords match case-insensitively. For operators and functions the literal is
                // the keyword's own spelling, which ParseAtom uses in its parameter-count
                // messages.
                _keywordTbl = new Dictionary<string,Token>(StringComparer.OrdinalIgnoreCase);

                // logical/compare
                AddKeyword("And", TKID.AND, TKTYPE.LOGICAL);
                AddKeyword("Or", TKID.OR, TKTYPE.LOGICAL);
                AddKeyword("Not", TKID.NOT, TKTYPE.LOGICAL);
                AddKeyword("In", TKID.IN, TKTYPE.LOGICAL);
                AddKeyword("Like", TKID.LIKE, TKTYPE.COMPARE);

                // literals
                AddKeyword("True", new Token(true, TKID.BOOL));
                // True, False and Null are literal tokens, so their values become the result of a
                // plain Expression.
                AddKeyword("False", new Token(false, TKID.BOOL));
                AddKeyword("Null", new Token(null, TKID.NULL));

                // built-in functions
                AddKeyword("Convert", TKID.CONVERT, TKTYPE.BUILTIN, 2);
                AddKeyword("Len", TKID.LEN, TKTYPE.BUILTIN, 1);
                AddKeyword("IsNull", TKID.ISNULL, TKTYPE.BUILTIN, 1, 2);
                AddKeyword("Iif", TKID.IIF, TKTYPE.BUILTIN, 3);
                AddKeyword("Trim", TKID.TRIM, TKTYPE.BUILTIN, 1);
                AddKeyword("Substring", TKID.SUBSTRING, TKTYPE.BUILTIN, 3);
            }
            return _keywordTbl;
        }
        static private void AddKeyword(string key, Token token)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each keyword can be
            // registered only once.
            _keywordTbl.Add(key, token);
        }
        static private void AddKeyword(string lit, TKID id, TKTYPE type)
        {
            _keywordTbl.Add(lit, new Token(lit, id, type));
        }
        static private void AddKeyword(string lit, TKID id, TKTYPE type, int parmCnt)
        {
            _keywordTbl.Add(lit, new Token(lit, id, type, parmCnt));
        }
        static private void AddKeyword(string lit, TKID id, TKTYPE type, int parmMin, int parmMax)
        {
            _keywordTbl.Add(lit, new Token(lit, id, type, parmMin, parmMax));
        }
    }
}
