/*
 * Turns an expression string into a tree of Expression nodes and evaluates it.
 * ParseExpression(string) stores the text and resets the scan position, and GetToken reads one
 * token at a time into _token. A chain of recursive-descent methods then builds nodes from lowest
 * to highest precedence: logical, comparison, additive, multiplicative, unary, atom. All parsing
 * methods share the scan state in _expr, _len, _ptr and _token, so an engine parses one string at
 * a time. Subclasses supply user identifiers by overriding GetObjectByName and GetObjectValue. The
 * node classes call the static Like, Compare and CastNumber helpers during evaluation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Silverlight.Data
{
    // expression parser/evaluator
    internal class ExpressionEngine
    {
        /// <summary>
        /// Token builds both tables once, and every engine shares them. Since Token is a struct,
        /// _token receives copies of their entries.
        /// </summary>
        static Dictionary<string, Token> _symbolTbl = Token.GetSymbolTable();
        static Dictionary<string, Token> _keywordTbl = Token.GetKeywordTable();
        string _expr;
        int _len, _ptr;
        Token _token;

        /// <summary>
        /// Returns the object for a user identifier. The base version returns null, which makes
        /// GetToken reject every identifier that is not a keyword.
        /// </summary>
        internal virtual object GetObjectByName(string name)
        {
            return null;
        }
        internal virtual object GetObjectValue(UserExpression expr)
        {
            return expr.GetObjectValue();
        }

        // parse an expression, return an expression object
        public Expression ParseExpression(string strExpression)
        {
            // save the expression
            _expr = strExpression;
            _len = _expr.Length;
            _ptr = 0;

            // parse and return the root node
            Expression expr = ParseExpression();
            // After the root node the tokenizer must stand at END. Leftover text such as '1 2' or
            // '1)' fails here with a syntax error.
            if (_token._id != TKID.END)
            {
                Throw();
            }
            return expr;
        }

        // evaluate an expression and return its value
        public virtual object Evaluate(string strExpression)
        {
            // Parses the text afresh on every call and evaluates the new tree once.
            return ParseExpression(strExpression).Evaluate();
        }

        // **********************************************************************
        // ** private stuff

        // (from low to high)
        private Expression ParseExpression()    { GetToken(); return ParseLogical(); }
        /// <summary>
        /// Each level parses the next-higher level, then loops while the current token has its own
        /// type, building left-associative nodes: 1 - 2 - 3 becomes (1 - 2) - 3 = -4. Not is also
        /// typed LOGICAL, but ParseUnary handles it, so this loop joins operands with And and Or.
        /// </summary>
        private Expression ParseLogical()       { Expression e = ParseCompare();
                                                    // Like is typed COMPARE, so "b And a Like 'x*'" is
                                                    // b And (a Like 'x*').
                                                    while (_token._type == TKTYPE.LOGICAL)
                                                    {
                                                        Token tk = _token;
                                                        // In ends the logical chain at its level:
                                                        // GetParameters reads its list and the loop stops.
                                                        // So 'a In (1,2) And b' leaves And unread and fails
                                                        // with a parse error unless the In part is
                                                        // parenthesised.
                                                        if (tk._id == TKID.IN)
                                                        {
                                                            var parmsIn = GetParameters();
                                                            e = new InExpression(this, tk, parmsIn, e);
                                                            // GetParameters leaves _token on the closing
                                                            // parenthesis, so this read steps past the list.
                                                            GetToken();
                                                            break;
                                                        }
                                                        GetToken();
                                                        Expression r = ParseCompare();
                                                        e = new BinaryExpression(tk, e, r);
                                                    }
                                                    return e;
                                                }
        private Expression ParseCompare()       { Expression e = ParseAddSub();
                                                    while (_token._type == TKTYPE.COMPARE)
                                                    {
                                                        // Comparisons are left-associative too, so 1 < 2 =
                                                        // True compares the bool result of 1 < 2 with True
                                                        // and yields true.
                                                        Token tk = _token; GetToken();
                                                        Expression r = ParseAddSub();
                                                        e = new BinaryExpression(tk, e, r);
                                                    }
                                                    return e;
                                                }
        private Expression ParseAddSub()        { Expression e = ParseMulDiv();
                                                    while (_token._type == TKTYPE.ADDSUB)
                                                    {
                                                        // Each side is parsed by ParseMulDiv, so 1 + 2 * 3
                                                        // becomes 1 + (2 * 3) = 7.
                                                        Token tk = _token; GetToken();
                                                        Expression r = ParseMulDiv();
                                                        e = new BinaryExpression(tk, e, r);
                                                    }
                                                    return e;
                                                }
        private Expression ParseMulDiv()        { Expression e = ParseUnary();
                                                    while (_token._type == TKTYPE.MULDIV)
                                                    {
                                                        Token tk = _token; GetToken();
                                                        Expression r = ParseUnary();
                                                        e = new BinaryExpression(tk, e, r);
                                                    }
                                                    return e;
                                                }
        /// <summary>
        /// A unary operator applies to one atom, not to a whole product or comparison: -2 * 3 is
        /// (-2) * 3, and Not a = b is (Not a) = b. Because the operand comes from ParseAtom, '--2'
        /// is rejected.
        /// </summary>
        private Expression ParseUnary()         { if (_token._id == TKID.ADD ||
                                                        _token._id == TKID.SUB ||
                                                        _token._id == TKID.NOT)
                                                    {
                                                        Token tk = _token;
                                                        GetToken();
                                                        return new UnaryExpression(tk, ParseAtom());
                                                    }
                                                    return ParseAtom();
                                                }
        private Expression ParseAtom()          { Expression e;
                                                    switch (_token._type)
                                                    {
                                                        // literals
                                                        case TKTYPE.LIT:
                                                            e = new Expression(_token);
                                                            break;
                                                        case TKTYPE.BUILTIN:
                                                            {
                                                                // check parameter count
                                                                Token tk = _token;
                                                                IList<object> parms = GetParameters();
                                                                int cnt = parms == null ? 0 : parms.Count;
                                                                // A limit of -1 means unbounded. Len without
                                                                // parentheses gets a null list and counts 0, so it
                                                                // fails with the missing-parameters message; the
                                                                // keyword's literal supplies the function name.
                                                                if (tk._parmMin != -1 && cnt < tk._parmMin)
                                                                {
                                                                    Throw("Missing parameters in call to '{0}'.", tk._literal);
                                                                }
                                                                if (tk._parmMax != -1 && cnt > tk._parmMax)
                                                                {
                                                                    Throw("Too many parameters in call to '{0}'.", tk._literal);
                                                                }
                                                                e = new ParmExpression(tk, parms);
                                                            }
                                                            break;
                                                        case TKTYPE.USER:
                                                            {
                                                                // get user object
                                                                Token tk = _token;
                                                                // A user identifier may be followed by member
                                                                // accesses, or by one parenthesised argument list,
                                                                // which is stored as the single element of members.
                                                                // With neither, members stays null.
                                                                IList<object> members = GetMembers();
                                                                if (members == null)
                                                                {
                                                                    IList<object> parms = GetParameters();
                                                                    if (parms != null)
                                                                    {
                                                                        members = new List<object>();
                                                                        members.Add(parms);
                                                                    }
                                                                }
                                                                e = new UserExpression(this, tk, members);
                                                            }
                                                            break;

                                                        // parenthesis
                                                        case TKTYPE.GROUP:
                                                            // A closing parenthesis or comma where an operand
                                                            // belongs is reported here. END is also typed GROUP,
                                                            // so '1 +' fails with 'Expression expected.'. An
                                                            // opening parenthesis starts a nested full
                                                            // expression from the logical level.
                                                            if (_token._id == TKID.CLOSE) Throw("Unbalanced parenthesis.");
                                                            if (_token._id != TKID.OPEN) Throw("Expression expected.");

                                                            GetToken();
                                                            e = ParseLogical();

                                                            if (_token._id != TKID.CLOSE) Throw("Unbalanced parenthesis.");
                                                            break;
                                                        default:
                                                            // Tokens of other types, such as the second operator
                                                            // in '1 * * 2', are syntax errors; Throw never
                                                            // returns.
                                                            Throw();
                                                            return null;
                                                    }
                                                    // Every case leaves _token on the atom's last token
                                                    // (the literal, the identifier or a closing
                                                    // parenthesis), so this read moves on to the
                                                    // following operator or END.
                                                    GetToken();
                                                    return e;
                                                }
        private void Throw()                    { Throw("Syntax Error.", null); }
        /// <summary>
        /// Every overload throws ArgumentException. The one-argument form first passes its text
        /// through String.Format with a null argument.
        /// </summary>
        private void Throw(string msg)          { Throw(msg, null); throw new ArgumentException(msg); }
        private void Throw(string fmt, object argument) 
                                                { throw new ArgumentException(String.Format(fmt, argument)); }
        /// <summary>
        /// Characters at or below the space, including tabs and line breaks, are skipped as white
        /// space. Each call then sets _token and advances _ptr past exactly one token.
        /// </summary>
        private void GetToken()
        {
            // eat white space
            while (_ptr < _len && _expr[_ptr] <= ' ')
            {
                _ptr++;
            }

            // check for eof
            if (_ptr >= _len)
            {
                // At end of input _token becomes END, typed GROUP.
                _token._type = TKTYPE.GROUP;
                _token._id = TKID.END;
                _token._literal = null;
                return;
            }

            // look up single-character tokens in table
            Char c = _expr[_ptr];
            // A '.' directly followed by a digit skips the symbol check, so '.5' is read as a
            // number. Letters and digits never reach the symbol table.
            if (!Char.IsLetterOrDigit(c) && (c != '.' || _ptr + 1 >= _len || !Char.IsDigit(_expr[_ptr + 1])) &&
                _symbolTbl.ContainsKey(c.ToString()))
            {
                _token = _symbolTbl[c.ToString()];
                _ptr++;

                // Only '<' and '>' can start two-character operators. In 'a<=b' the '<' is matched
                // first, then the pair '<=' replaces it with LE and consumes the '='; '=<' stays
                // two separate tokens.
                if (_ptr < _len && (c == '>' || c == '<'))
                {
                    string sVal = _expr.Substring(_ptr - 1, 2);
                    if (_symbolTbl.ContainsKey(sVal))
                    {
                        _token = _symbolTbl[sVal];
                        _ptr++;
                    }
                }

                return;
            }

            // convert unescaped numbers
            if (Char.IsDigit(c) || c == '+' || c == '-' || c == '.')
            {
                // The scan accepts digits, one decimal point and one exponent, and the exponent
                // also sets frac. So '12.5e-3' is consumed whole and parses to 0.0125, while
                // '1.2.3' stops before the second point.
                bool frac = false;
                bool exp = false;
                int i;
                for (i = 0; i + _ptr < _len; i++)
                {
                    c = _expr[_ptr + i];
                    if (Char.IsDigit(c))
                    {
                        continue;
                    }
                    // handle '.' 
                    if (c == '.' && !frac)
                    {
                        frac = true;
                        continue;
                    }

                    // handle 1E-2
                    if ((c == 'E' || c == 'e') && !exp)
                    {
                        exp = frac = true;
                        c = _expr[_ptr + i + 1];
                        if (c == '+' || c == '-')
                        {
                            i++;
                        }
                        continue;
                    }

                    // unknown character, done
                    break;
                }

                // save literal
                string s = _expr.Substring(_ptr, i);
                _ptr += i;

                // return number
                _token._type = TKTYPE.LIT;
                _token._id = TKID.NUMBER;
                // The invariant culture makes '.' the decimal separator whatever the current
                // culture is.
                _token._literal = Double.Parse(s, NumberStyles.Any, CultureInfo.InvariantCulture);
                return;
            }

            // strings are enclosed in single quotes
            if (c == '\'')
            {
                int i;
                for (i = 1; i + _ptr < _len; i++)
                {
                    c = _expr[_ptr + i];
                    if (c == '\'')
                    {
                        char nextChar;
                        // A quote followed by another quote is an escaped quote, and the extra i++
                        // skips the pair. At the very end of the text nextChar is taken as a
                        // space, so a final quote closes the string.
                        if (i + _ptr < _len - 1)
                        {
                            nextChar = _expr[_ptr + i + 1];
                        }
                        else
                        {
                            nextChar = ' ';
                        }
                        if (nextChar != '\'')
                        {
                            break;
                        }
                        i++;
                    }
                }
                // When the loop runs off the end, c holds the last character scanned; if that is
                // not a quote, the string is unterminated.
                if (c != '\'')
                {
                    Throw("Can't find matching quote.");
                }

                // save literal
                string s = _expr.Substring(_ptr + 1, i - 1);
                _ptr += i + 1;

                // return string
                _token._type = TKTYPE.LIT;
                _token._id = TKID.STRING;
                // Doubled quotes stay in the text until this Replace, so 'it''s' yields it's.
                _token._literal = s.Replace("''", "'");
                return;
            }

            // dates are enclosed in number signs ('#')
            if (c == '#')
            {
                int i;
                for (i = 1; i + _ptr < _len; i++)
                {
                    c = _expr[_ptr + i];
                    if (c == '#') break;
                }
                if (c != '#')
                {
                    Throw("Can't find matching date delimiter ('#').");
                }

                // save literal
                string s = _expr.Substring(_ptr + 1, i - 1);
                _ptr += i + 1;

                // return date
                _token._type = TKTYPE.LIT;
                _token._id = TKID.DATE;
                // The text between the '#' delimiters is parsed with the invariant culture, and a
                // format DateTime.Parse rejects throws FormatException.
                _token._literal = DateTime.Parse(s, CultureInfo.InvariantCulture);
                return;
            }

            // must be a reserved word or an identifier
            string id = GetIdentifier();
            if (id == null)
            {
                Throw();
            }

            // is it a reserved word?
            Token tkInfo;
            // Keyword lookup ignores case, so 'and' and 'AND' give the same token. Keywords win
            // over user names, even a bracketed [And], because GetIdentifier strips the brackets.
            if (_keywordTbl.TryGetValue(id, out tkInfo))
            {
                _token = tkInfo;
                return;
            }

            // must be a user identifier
            _token._type = TKTYPE.USER;
            _token._id = TKID.USER;
            // User names are resolved while tokenizing, so an unknown name fails during parsing,
            // before any evaluation.
            _token._literal = GetObjectByName(id);
            if (_token._literal == null)
            {
                Throw();
            }
        }
        private string GetIdentifier()
        {
            // Bracketed names may hold spaces and symbols up to the first ']'. They yield null on
            // a control character or a missing ']'. Plain names start with a letter or '_' and
            // continue through letters, digits and '_'. In both forms _ptr ends just past the
            // name.
            if (_expr[_ptr] == '[')
            {
                for (int i = 1; i + _ptr < _len; i++)
                {
                    char c = _expr[_ptr + i];
                    if (c < ' ') return null;
                    if (c == ']')
                    {
                        string s = _expr.Substring(_ptr + 1, i - 1);
                        _ptr += i + 1;
                        return s;
                    }
                }
                return null;
            }
            else if (Char.IsLetter(_expr[_ptr]) || _expr[_ptr] == '_')
            {
                int i;
                for (i = 1; i + _ptr < _len; i++)
                {
                    char c = _expr[_ptr + i];
                    if (!Char.IsLetterOrDigit(c) && c != '_') break;
                }
                string s = _expr.Substring(_ptr, i);
                _ptr += i;
                return s;
            }
            return null;
        }
        /// <summary>
        /// Works as a lookahead: it saves _ptr and _token, reads one token, and restores both when
        /// that token is not '(', returning null so the caller sees no list.
        /// </summary>
        private IList<object> GetParameters()
        {
            // check for open parenthesis
            int nptr = _ptr;
            Token tk = _token;
            GetToken();
            if (_token._id != TKID.OPEN)
            {
                _ptr = nptr;
                _token = tk;
                return null;
            }

            // check for closing parenthesis
            nptr = _ptr;
            GetToken();
            // An empty list '()' also returns null, leaving _token on the ')' just read, so 'f()'
            // counts as zero parameters.
            if (_token._id == TKID.CLOSE)
            {
                return null;
            }
            // Rewinding lets ParseExpression's own GetToken reread the first token after '('.
            _ptr = nptr;

            // build parameter list
            IList<object> parms = new List<object>();
            Expression exp = ParseExpression();
            parms.Add(exp);
            // Each ParseExpression call begins with GetToken, which consumes the comma, and parses
            // a full logical expression. So arguments may hold And, Or or nested calls.
            while (_token._id == TKID.COMMA)
            {
                exp = ParseExpression();
                parms.Add(exp);
            }

            // check for close parenthesis
            if (_token._id != TKID.CLOSE)
            {
                Throw();
            }

            // done
            return parms;
        }
        /// <summary>
        /// Member access is tried before parameters. After each MEMBER token the name is read
        /// straight from the text by GetIdentifier, and members receives that name followed by its
        /// argument list when one is present.
        /// </summary>
        private IList<object> GetMembers()
        {
            // check for member access
            int nptr = _ptr;
            Token tk = _token;
            GetToken();
            if (_token._id != TKID.MEMBER)
            {
                _ptr = nptr;
                _token = tk;
                return null;
            }

            // build member list
            IList<object> members = new List<object>();

            // as long there are member accesses
            while (_token._id == TKID.MEMBER)
            {
                string id = GetIdentifier();
                if (id == null)
                {
                    Throw();
                }
                members.Add(id);
                IList<object> parms = GetParameters();
                if (parms != null)
                {
                    members.Add(parms);
                }
                // The position is saved before the next token is read. After the loop, _ptr is
                // rewound to it so ParseAtom's closing GetToken rereads the token that ended the
                // chain.
                nptr = _ptr;
                GetToken();
            }
            _ptr = nptr;

            // done
            return members;
        }

        // helper methods for comparing expression objects
        internal static bool Like(object o1, object o2, bool ignoreCase)
        {
            string s1 = o1 == null ? string.Empty : o1.ToString();
            string s2 = o2 == null ? string.Empty : o2.ToString();

            // Only a leading and a trailing '*' or '%' act as wildcards. '*ell*' tests
            // containment, 'he*' a prefix and '*lo' a suffix, and with ignoreCase all three match
            // 'Hello'. A lone '*' strips to empty text and matches every value.
            bool fLeft = s2.StartsWith("*") || s2.StartsWith("%");
            bool fRight = s2.EndsWith("*") || s2.EndsWith("%");
            if (fLeft)
            {
                s2 = s2.Substring(1);
            }
            if (fRight && s2.Length > 0)
            {
                s2 = s2.Substring(0, s2.Length - 1);
            }

            int rc = s1.IndexOf(s2, ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
            if (fLeft && fRight)
            {
                return rc > -1;
            }
            if (fLeft)
            {
                // A suffix match checks the end of the value, wherever else the text occurs.
                return s1.EndsWith(s2, ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
            }
            if (fRight)
            {
                return rc == 0;
            }
            // With no wildcard, the match must start at 0 and the lengths must be equal, which is
            // a whole-value match.
            return rc == 0 && s1.Length == s2.Length;
        }
        internal static bool Compare(TKID id, object o1, object o2, bool ignoreCase)
        {
            // Maps the three-way result onto the operator. In uses equality, and any other id
            // returns false.
            int rc = Compare(o1, o2, ignoreCase);
            switch (id)
            {
                case TKID.GT: return rc > 0;
                case TKID.LT: return rc < 0;
                case TKID.GE: return rc >= 0;
                case TKID.LE: return rc <= 0;
                case TKID.EQ: return rc == 0;
                case TKID.IN: return rc == 0;
                case TKID.NE: return rc != 0;
            }
            return false;
        }
        /// <summary>
        /// Null is folded into DBNull, which sorts before every other value and equals only itself.
        /// </summary>
        internal static int Compare(object o1, object o2, bool ignoreCase)
        {
            // handle nulls
            if (o1 == null) o1 = DBNull.Value;
            if (o2 == null) o2 = DBNull.Value;
            if (o1 == DBNull.Value)
            {
                if (o2 != DBNull.Value) return -1;
                return 0;
            }
            if (o2 == DBNull.Value)
            {
                if (o1 != DBNull.Value) return +1;
                return 0;
            }

            // make sure types match
            Type t1 = o1.GetType();
            Type t2 = o2.GetType();
            // When the types differ, one side is converted. Against a DateTime, the other value is
            // parsed as a date, and if that throws both sides are compared as strings. Against a
            // string, the other value becomes text, so 5 and '10' compare as '5' > '10'. An enum
            // becomes a double. Other pairs reach CompareTo as they are.
            if (t1 != t2)
            {
                // dates: parse the other value, or compare as strings
                if (t1 == typeof(DateTime))
                {
                    try
                    {
                        o2 = DateTime.Parse(o2.ToString(), CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        o1 = o1.ToString();
                        o2 = o2.ToString();
                    }
                }
                else if (t2 == typeof(DateTime))
                {
                    try
                    {
                        o1 = DateTime.Parse(o1.ToString(), CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        o1 = o1.ToString();
                        o2 = o2.ToString();
                    }
                }
                // strings: compare as strings
                else if (t1 == typeof(string))
                {
                    o2 = o2.ToString();
                }
                else if (t2 == typeof(string))
                {
                    o1 = o1.ToString();
                }
                // handle enums by converting to double
                else if (t1.IsEnum)
                {
                    o1 = Convert.ToDouble(o1);
                }
                else if (t2.IsEnum)
                {
                    o2 = Convert.ToDouble(o2);
                }
            }

            // perform culture-invariant comparison for strings
            if (o1 is string && o2 is string)
            {
                return string.Compare((string)o1, (string)o2, ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
            }

            // perform regular comparisons for everything else
            return ((IComparable)o1).CompareTo(o2);
        }
        internal static object CastNumber(object o)
        {
            // Null and DBNull give null. The listed numeric types give a double, with bool as -1
            // or 0. Anything else is tried as text below.
            if (o == DBNull.Value || o == null)
            {
                return null;
            }
            if (o is int) { return (double)(int)o; }
            if (o is short) { return (double)(short)o; }
            if (o is decimal) { return (double)(decimal)o; }
            if (o is double) { return (double)o; }
            if (o is float) { return (double)(float)o; }
            if (o is byte) { return (double)(byte)o; }
            if (o is char) { return (double)(char)o; }
            if (o is bool) { return ((bool)o) ? (double)-1 : (double)0; }
            string s = o.ToString().Trim();
            bool ok = true;
            // After trimming, only an optional leading sign followed by digits passes. ' -42 '
            // becomes -42.0, while '1.5' or '1e3' is returned unchanged. An empty string passes
            // the loop but fails the parse, so it too comes back as given.
            for (int i = 0; i < s.Length && ok; i++)
            {
                char ch = s[i];
                if (!Char.IsDigit(ch))
                {
                    if (!((ch == '+' || ch == '-') && i == 0))
                    {
                        ok = false;
                    }
                }
            }
            if (ok)
            {
                try
                {
                    return Double.Parse(s, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }
            return o;
        }
    }

    // wrapper around an expression value
    internal class ExpressionValueWrapper
    {
        /// <summary>
        /// Holds one value behind a Value property, which UserExpression.GetObjectValue reads when
        /// it resolves user objects.
        /// </summary>
        private object _value;
        internal ExpressionValueWrapper(object value)
        {
            _value = value;
        }
        public object Value
        {
            get { return _value; }
        }
    }
}
