using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.Win.FlexReport.ScriptEngine
{
    /// <summary>
    /// The report's VBScript-like interpreter: reads a script into the expression nodes (ScriptEngine.cs,
    /// UserExpression) and statements (Statements.cs), keeps the variables and procedures that scripts declare,
    /// and converts and compares values in the culture of its context.
    /// Names are bound when a script is read: a procedure's parameters and locals, then the script's global
    /// variables, constants and procedures, then the context's objects (data fields, aggregates, the report,
    /// Page/Pages); a name found nowhere becomes a new variable, which must be assigned before it is read.
    /// </summary>
    internal partial class ScriptEngine
    {
        private readonly Dictionary<string, object> _globals = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The context names are resolved in and values are converted with; the report swaps its own in around
        /// each call.
        /// </summary>
        public ScriptEngineContext Context { get; set; }

        /// <summary>
        /// While set, two-pass identifiers (Pages...) evaluate to their tags rather than their values.
        /// </summary>
        public bool EvaluateTags { get; set; }

        public CultureInfo Culture
        {
            get { return Context != null ? Context.Culture : CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// Forgets the variables, constants and procedures that scripts have declared.
        /// </summary>
        public void Reset()
        {
            _globals.Clear();
        }

        #region conversions
        public static int CompareIdent(string name1, string name2)
        {
            return string.Compare(name1, name2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A value as error messages show it: strings quoted, null as the document engine's Null text.
        /// </summary>
        public static string FormatValue(object value)
        {
            if (C1.Win.Document.Utils.IsNull(value))
                return C1.Win.Document.Strings.Null;
            if (value is string)
                return "\"" + (string)value + "\"";
            return ScriptEngineContext.ValueToString(value, CultureInfo.InvariantCulture);
        }

        public static bool TryToDbl(object value, CultureInfo culture, bool nullAsZero, out double result)
        {
            return ScriptEngineContext.TryToDbl(value, culture, nullAsZero, out result);
        }

        public bool TryToDbl(object value, bool nullAsZero, out double result)
        {
            return ScriptEngineContext.TryToDbl(value, Culture, nullAsZero, out result);
        }

        public double ToDbl(object value)
        {
            double result;
            if (TryToDbl(value, true, out result))
                return result;
            throw new ScriptException(string.Format(Strings.ScriptEngineInvalidValueNotNumber, FormatValue(value)));
        }

        public bool TryToInt(object value, bool nullAsZero, out int result)
        {
            double d;
            bool ok = TryToDbl(value, nullAsZero, out d);
            result = ok ? (int)d : 0;
            return ok;
        }

        public int ToInt(object value)
        {
            return (int)ToDbl(value);
        }

        public bool TryToDateTime(object value, out DateTime result)
        {
            return ScriptEngineContext.TryToDateTime(value, Culture, out result);
        }

        public DateTime ToDateTime(object value)
        {
            DateTime result;
            if (TryToDateTime(value, out result))
                return result;
            throw new ScriptException(string.Format(Strings.ScriptEngineInvalidValueNotDateTime, FormatValue(value)));
        }

        public string ValueToString(object value)
        {
            return ScriptEngineContext.ValueToString(value, Culture);
        }

        /// <summary>
        /// Orders two values: null first, then as numbers when both read as numbers, as dates when either is
        /// a date and both read as dates, else as text in the culture.
        /// </summary>
        public int Compare(object value1, object value2)
        {
            bool null1 = C1.Win.Document.Utils.IsNull(value1), null2 = C1.Win.Document.Utils.IsNull(value2);
            if (null1 || null2)
                return null1 == null2 ? 0 : (null1 ? -1 : 1);
            double d1, d2;
            if (TryToDbl(value1, false, out d1) && TryToDbl(value2, false, out d2))
                return d1.CompareTo(d2);
            DateTime t1, t2;
            if ((value1 is DateTime || value2 is DateTime) && TryToDateTime(value1, out t1) && TryToDateTime(value2, out t2))
                return t1.CompareTo(t2);
            return string.Compare(ValueToString(value1), ValueToString(value2), Culture, CompareOptions.None);
        }
        #endregion

        #region running scripts
        /// <summary>
        /// The value of a name and what follows it (members, indexes, arguments), read now.
        /// </summary>
        public object GetObjectValue(UserExpression expression)
        {
            return expression.GetObjectValue();
        }

        public object Evaluate(string expression)
        {
            return ParseExpression(new Script(expression)).Evaluate();
        }

        public void Execute(string script)
        {
            Execute(new Script(script));
        }

        public void Execute(Script script)
        {
            ParseStatement(script, false).Execute(this);
        }

        /// <summary>
        /// Reads one expression; the whole text must be the expression.
        /// </summary>
        public Expression ParseExpression(Script script)
        {
            Parser parser = new Parser(this, script.Expression);
            Expression expression = parser.ParseWholeExpression();
            expression.Text = script.Expression;
            return expression;
        }

        /// <summary>
        /// Reads statements (and Sub/Function declarations, which are declared as they are read) into a chain
        /// that runs in order. <paramref name="insideProcedure"/> reads them as a procedure's body, with its
        /// Dim declarations local to it.
        /// </summary>
        public Statement ParseStatement(Script script, bool insideProcedure)
        {
            Parser parser = new Parser(this, script.Expression);
            if (insideProcedure)
                parser.PushScope();
            return parser.ParseProgram();
        }
        #endregion

        #region tokens
        private struct Lexeme
        {
            public Token Token;
            public string Text;
            public int Line;
            public int Column;
        }

        private static readonly Token s_End = new Token(string.Empty, TKID.END, TKTYPE.GROUP);
        private static readonly Token s_NewLine = new Token("\n", TKID.STMTSEP, TKTYPE.STATEMENT);

        private static ScriptException Error(string message, Lexeme at)
        {
            string position = at.Token._id == TKID.END
                ? new ScriptException(message, string.Empty, at.Line, at.Column).Message
                : new ScriptException(message, at.Text ?? string.Empty, at.Line, at.Column).Message;
            return new ScriptException((message ?? string.Empty) + " " + position);
        }

        private static List<Lexeme> Tokenize(string text)
        {
            List<Lexeme> result = new List<Lexeme>();
            int i = 0, line = 1, lineStart = 0;
            while (i < text.Length)
            {
                char c = text[i];
                int column = i - lineStart + 1;
                if (c == ' ' || c == '\t')
                {
                    i++;
                    continue;
                }
                if (c == '\r' || c == '\n')
                {
                    i += (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ? 2 : 1;
                    result.Add(new Lexeme { Token = s_NewLine, Text = "\n", Line = line, Column = column });
                    line++;
                    lineStart = i;
                    continue;
                }
                if (c == '\'')
                {
                    // a comment runs to the end of the line
                    while (i < text.Length && text[i] != '\r' && text[i] != '\n')
                        i++;
                    continue;
                }
                if (c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw Error(Strings.ScriptEngineUnexpectedEndOfExpression, new Lexeme { Token = s_End, Line = line, Column = column });
                        if (text[i] == '"')
                        {
                            // "" inside a string stands for one quote
                            if (i + 1 < text.Length && text[i + 1] == '"')
                            {
                                sb.Append('"');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        sb.Append(text[i++]);
                    }
                    result.Add(new Lexeme { Token = new Token(sb.ToString(), TKID.STRING), Text = sb.ToString(), Line = line, Column = column });
                    continue;
                }
                if (c == '#')
                {
                    int end = text.IndexOf('#', i + 1);
                    DateTime date;
                    if (end < 0 || !DateTime.TryParse(text.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        throw Error(Strings.ScriptEngineSyntaxError, new Lexeme { Token = s_End, Text = "#", Line = line, Column = column });
                    result.Add(new Lexeme { Token = new Token(date, TKID.DATE), Text = text.Substring(i, end - i + 1), Line = line, Column = column });
                    i = end + 1;
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    int start = i;
                    while (i < text.Length && char.IsDigit(text[i]))
                        i++;
                    if (i < text.Length && text[i] == '.')
                    {
                        i++;
                        while (i < text.Length && char.IsDigit(text[i]))
                            i++;
                    }
                    if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
                    {
                        int mark = i++;
                        if (i < text.Length && (text[i] == '+' || text[i] == '-'))
                            i++;
                        if (i < text.Length && char.IsDigit(text[i]))
                            while (i < text.Length && char.IsDigit(text[i]))
                                i++;
                        else
                            i = mark;
                    }
                    string number = text.Substring(start, i - start);
                    result.Add(new Lexeme { Token = new Token(double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture), TKID.NUMBER), Text = number, Line = line, Column = column });
                    continue;
                }
                if (c == '&' && i + 1 < text.Length && (text[i + 1] == 'H' || text[i + 1] == 'h'))
                {
                    int start = i + 2, end = start;
                    while (end < text.Length && Uri.IsHexDigit(text[end]))
                        end++;
                    if (end == start || (end < text.Length && StringParser.IsIdentChar(text[end])))
                        throw Error(Strings.ScriptEngineExceptionInvalidHEXNumber, new Lexeme { Token = s_End, Text = text.Substring(i, Math.Max(end, start) - i), Line = line, Column = column });
                    string hex = text.Substring(start, end - start);
                    result.Add(new Lexeme { Token = new Token((double)Convert.ToInt64(hex, 16), TKID.NUMBER), Text = "&H" + hex, Line = line, Column = column });
                    i = end;
                    continue;
                }
                if (c == '[')
                {
                    int end = text.IndexOf(']', i + 1);
                    if (end < 0)
                        throw Error(Strings.ScriptEngineSyntaxError, new Lexeme { Token = s_End, Text = "[", Line = line, Column = column });
                    string name = text.Substring(i + 1, end - i - 1);
                    result.Add(new Lexeme { Token = new Token(name, TKID.USER, TKTYPE.USER), Text = name, Line = line, Column = column });
                    i = end + 1;
                    continue;
                }
                if (StringParser.IsIdentStartChar(c))
                {
                    int start = i;
                    while (i < text.Length && StringParser.IsIdentChar(text[i]))
                        i++;
                    string word = text.Substring(start, i - start);
                    if (word == "_")
                    {
                        // a lone underscore continues the statement on the next line
                        while (i < text.Length && (text[i] == ' ' || text[i] == '\t'))
                            i++;
                        if (i < text.Length && text[i] == '\r')
                            i++;
                        if (i < text.Length && text[i] == '\n')
                            i++;
                        line++;
                        lineStart = i;
                        continue;
                    }
                    if (string.Compare(word, "Rem", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        while (i < text.Length && text[i] != '\r' && text[i] != '\n')
                            i++;
                        continue;
                    }
                    if (string.Compare(word, "End", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // "End If", "End Sub", "End Function" are one token each
                        int j = i;
                        while (j < text.Length && (text[j] == ' ' || text[j] == '\t'))
                            j++;
                        int k = j;
                        while (k < text.Length && StringParser.IsIdentChar(text[k]))
                            k++;
                        string next = text.Substring(j, k - j);
                        Token endToken;
                        if (string.Compare(next, "If", StringComparison.OrdinalIgnoreCase) == 0)
                            endToken = Token.KeywordTbl["Endif"];
                        else if (!Token.KeywordTbl.TryGetValue("End " + next, out endToken))
                            throw Error(Strings.ScriptEngineSyntaxError, new Lexeme { Token = s_End, Text = word, Line = line, Column = column });
                        result.Add(new Lexeme { Token = endToken, Text = text.Substring(start, k - start), Line = line, Column = column });
                        i = k;
                        continue;
                    }
                    Token keyword;
                    if (Token.KeywordTbl.TryGetValue(word, out keyword))
                        result.Add(new Lexeme { Token = keyword, Text = word, Line = line, Column = column });
                    else
                        result.Add(new Lexeme { Token = new Token(word, TKID.USER, TKTYPE.USER), Text = word, Line = line, Column = column });
                    continue;
                }
                Token symbol;
                if (i + 1 < text.Length && Token.SymbolTbl.TryGetValue(text.Substring(i, 2), out symbol))
                {
                    result.Add(new Lexeme { Token = symbol, Text = text.Substring(i, 2), Line = line, Column = column });
                    i += 2;
                    continue;
                }
                if (Token.SymbolTbl.TryGetValue(c.ToString(), out symbol))
                {
                    result.Add(new Lexeme { Token = symbol, Text = c.ToString(), Line = line, Column = column });
                    i++;
                    continue;
                }
                throw Error(Strings.ScriptEngineSyntaxError, new Lexeme { Token = s_End, Text = c.ToString(), Line = line, Column = column });
            }
            result.Add(new Lexeme { Token = s_End, Text = string.Empty, Line = line, Column = text.Length - lineStart + 1 });
            return result;
        }
        #endregion

        #region parser
        private class Parser
        {
            private readonly ScriptEngine _engine;
            private readonly List<Lexeme> _lexemes;
            private int _pos;
            // The scopes of the procedures being read, innermost last (parameters and Dim'd locals).
            private readonly List<Dictionary<string, object>> _scopes = new List<Dictionary<string, object>>();
            private bool _readingStatements;

            public Parser(ScriptEngine engine, string text)
            {
                _engine = engine;
                _lexemes = Tokenize(text ?? string.Empty);
            }

            public void PushScope()
            {
                _scopes.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
            }

            private Lexeme Current
            {
                get { return _lexemes[_pos]; }
            }

            private TKID Id
            {
                get { return _lexemes[_pos].Token._id; }
            }

            private Lexeme Next()
            {
                Lexeme lexeme = _lexemes[_pos];
                if (_pos < _lexemes.Count - 1)
                    _pos++;
                return lexeme;
            }

            /// <summary>
            /// Reads the token <paramref name="id"/>; the message is looked up only when the token is not there.
            /// </summary>
            private void Expect(TKID id, Func<string> message)
            {
                if (Id != id)
                    throw Error(message(), Current);
                Next();
            }

            private bool AtEndOfStatement
            {
                get { return Id == TKID.STMTSEP || Id == TKID.END; }
            }

            #region names
            private Dictionary<string, object> DeclarationScope
            {
                get { return _scopes.Count > 0 ? _scopes[_scopes.Count - 1] : _engine._globals; }
            }

            private object Resolve(string name)
            {
                object value;
                for (int i = _scopes.Count - 1; i >= 0; i--)
                    if (_scopes[i].TryGetValue(name, out value))
                        return value;
                if (_engine._globals.TryGetValue(name, out value))
                    return value;
                if (_engine.Context != null)
                {
                    value = _engine.Context.GetObjectByName(name);
                    if (value != null)
                        return value;
                }
                // An unknown name is a new variable. Statements declare it in the scope being read, so later
                // statements and expressions find it; a lone expression keeps it to itself, so a name that is
                // not a field of the data being read now stays free for the data read later.
                value = new ScriptVariableWrapper(name);
                if (_readingStatements)
                    DeclarationScope[name] = value;
                return value;
            }

            private UserExpression NameExpression(object userObject, ArrayList parms)
            {
                Token token = new Token(userObject, TKID.USER);
                token._type = TKTYPE.USER;
                return new UserExpression(_engine, token, parms);
            }

            private UserExpression DeclareVariable(string name)
            {
                ScriptVariableWrapper variable = new ScriptVariableWrapper(name);
                DeclarationScope[name] = variable;
                return NameExpression(variable, new ArrayList());
            }

            private static bool IsName(Lexeme lexeme)
            {
                // member names may also be words the script knows (.Date, .Value, .Text...)
                return lexeme.Token._type == TKTYPE.USER || lexeme.Token._type == TKTYPE.BUILTIN || lexeme.Token._type == TKTYPE.LOGICAL
                    || lexeme.Token._type == TKTYPE.STATEMENT && char.IsLetter(lexeme.Text.Length > 0 ? lexeme.Text[0] : ' ');
            }
            #endregion

            #region expressions
            public Expression ParseWholeExpression()
            {
                while (Id == TKID.STMTSEP)
                    Next();
                Expression expression = ParseExpression();
                while (Id == TKID.STMTSEP)
                    Next();
                if (Id != TKID.END)
                    throw Error(Strings.ScriptEngineSyntaxError, Current);
                return expression;
            }

            private Expression ParseExpression()
            {
                Expression left = ParseAnd();
                while (Id == TKID.OR)
                {
                    Token op = Next().Token;
                    left = new BinaryExpression(_engine, op, left, ParseAnd());
                }
                return left;
            }

            private Expression ParseAnd()
            {
                Expression left = ParseNot();
                while (Id == TKID.AND)
                {
                    Token op = Next().Token;
                    left = new BinaryExpression(_engine, op, left, ParseNot());
                }
                return left;
            }

            private Expression ParseNot()
            {
                if (Id == TKID.NOT)
                {
                    Token op = Next().Token;
                    return new UnaryExpression(_engine, op, ParseNot());
                }
                return ParseCompare();
            }

            private Expression ParseCompare()
            {
                Expression left = ParseAddSub();
                while (Current.Token._type == TKTYPE.COMPARE)
                {
                    Token op = Next().Token;
                    left = new BinaryExpression(_engine, op, left, ParseAddSub());
                }
                return left;
            }

            private Expression ParseAddSub()
            {
                Expression left = ParseMulDiv();
                while (Current.Token._type == TKTYPE.ADDSUB)
                {
                    Token op = Next().Token;
                    left = new BinaryExpression(_engine, op, left, ParseMulDiv());
                }
                return left;
            }

            private Expression ParseMulDiv()
            {
                Expression left = ParseUnary();
                while (Current.Token._type == TKTYPE.MULDIV)
                {
                    Token op = Next().Token;
                    left = new BinaryExpression(_engine, op, left, ParseUnary());
                }
                return left;
            }

            private Expression ParseUnary()
            {
                // -2^2 is -(2^2), as in VB
                if (Id == TKID.ADD || Id == TKID.SUBTRACT)
                {
                    Token op = Next().Token;
                    return new UnaryExpression(_engine, op, ParseUnary());
                }
                return ParsePower();
            }

            private Expression ParsePower()
            {
                Expression left = ParsePrimary();
                while (Id == TKID.POW)
                {
                    Token op = Next().Token;
                    left = new BinaryExpression(_engine, op, left, ParsePowerOperand());
                }
                return left;
            }

            private Expression ParsePowerOperand()
            {
                if (Id == TKID.ADD || Id == TKID.SUBTRACT)
                {
                    Token op = Next().Token;
                    return new UnaryExpression(_engine, op, ParsePowerOperand());
                }
                return ParsePrimary();
            }

            private Expression ParsePrimary()
            {
                Lexeme lexeme = Current;
                Token token = lexeme.Token;
                switch (token._type)
                {
                    case TKTYPE.LIT:
                        Next();
                        return new Expression(_engine, token);
                    case TKTYPE.GROUP:
                        if (token._id == TKID.OPEN)
                        {
                            Next();
                            Expression inner = ParseExpression();
                            Expect(TKID.CLOSE, () => Strings.ScriptEngineUnbalancedParenthesis);
                            return inner;
                        }
                        break;
                    case TKTYPE.BUILTIN:
                        return ParseBuiltin();
                    case TKTYPE.USER:
                        return ParseName(false);
                }
                if (token._id == TKID.END || token._id == TKID.STMTSEP)
                    throw Error(Strings.ScriptEngineUnexpectedEndOfExpression, lexeme);
                throw Error(Strings.ScriptEngineExpressionExpected, lexeme);
            }

            /// <summary>
            /// Comma-separated arguments up to the closing parenthesis (the opening one is read); a lone * is the
            /// all-rows argument of Count(*).
            /// </summary>
            private string TextOf(int start, int end)
            {
                var sb = new StringBuilder();
                for (int i = start; i < end; i++)
                {
                    if (i > start)
                        sb.Append(' ');
                    sb.Append(_lexemes[i].Token._id == TKID.STRING ? "\"" + _lexemes[i].Text.Replace("\"", "\"\"") + "\"" : _lexemes[i].Text);
                }
                return sb.ToString();
            }

            private ArrayList ParseArguments()
            {
                ArrayList args = new ArrayList();
                if (Id == TKID.CLOSE)
                {
                    Next();
                    return args;
                }
                while (true)
                {
                    if (Id == TKID.MUL && (_lexemes[_pos + 1].Token._id == TKID.CLOSE || _lexemes[_pos + 1].Token._id == TKID.COMMA))
                    {
                        Next();
                        args.Add(new CountAllExpression(_engine));
                    }
                    else
                    {
                        // An argument's text (the aggregates key their cached results by it): its lexemes as read.
                        int start = _pos;
                        Expression arg = ParseExpression();
                        if (arg.Text == null)
                            arg.Text = TextOf(start, _pos);
                        args.Add(arg);
                    }
                    if (Id == TKID.COMMA)
                    {
                        Next();
                        continue;
                    }
                    Expect(TKID.CLOSE, () => Strings.ScriptEngineUnbalancedParenthesis);
                    return args;
                }
            }

            private Expression ParseBuiltin()
            {
                Lexeme lexeme = Next();
                Token token = lexeme.Token;
                ArrayList args = new ArrayList();
                if (Id == TKID.OPEN)
                {
                    Next();
                    args = ParseArguments();
                }
                if (args.Count < token._parmMin)
                    throw Error(string.Format(Strings.ScriptEngineExceptionMissingParameters, lexeme.Text), lexeme);
                if (token._parmMax >= 0 && args.Count > token._parmMax)
                    throw Error(string.Format(Strings.ScriptEngineExceptionTooManyParameters, lexeme.Text), lexeme);
                return new ParmExpression(_engine, token, args);
            }

            /// <summary>
            /// A name with what follows it: .Member, (arguments) or both, as many as there are. With
            /// <paramref name="asStatement"/>, arguments written without parentheses (MySub 1, 2) are read too.
            /// </summary>
            private UserExpression ParseName(bool asStatement)
            {
                Lexeme lexeme = Next();
                object userObject = Resolve((string)lexeme.Token._literal);
                ArrayList parms = new ArrayList();
                while (true)
                {
                    if (Id == TKID.MEMBER)
                    {
                        Next();
                        if (!IsName(Current))
                            throw Error(Strings.ScriptEngineSyntaxError, Current);
                        parms.Add(Next().Text);
                    }
                    else if (Id == TKID.OPEN)
                    {
                        Next();
                        parms.Add(ParseArguments());
                    }
                    else
                        break;
                }
                if (asStatement && !AtEndOfStatement && Id != TKID.EQ && Id != TKID.ELSE)
                {
                    ArrayList args = new ArrayList();
                    args.Add(ParseExpression());
                    while (Id == TKID.COMMA)
                    {
                        Next();
                        args.Add(ParseExpression());
                    }
                    parms.Add(args);
                }
                return NameExpression(userObject, parms);
            }
            #endregion

            #region statements
            /// <summary>
            /// The statements of the whole text.
            /// </summary>
            public Statement ParseProgram()
            {
                _readingStatements = true;
                Statement first = ParseBlock();
                if (Id != TKID.END)
                    throw Error(Strings.ScriptEngineSyntaxError, Current);
                return first;
            }

            /// <summary>
            /// Statements up to a word that ends a block (Else, ElseIf, End If, Next, Wend, End Sub,
            /// End Function) or the end of the text, chained in order; an empty block runs nothing.
            /// </summary>
            private Statement ParseBlock()
            {
                Statement first = null, last = null;
                while (true)
                {
                    while (Id == TKID.STMTSEP)
                        Next();
                    switch (Id)
                    {
                        case TKID.END:
                        case TKID.ELSE:
                        case TKID.ELSEIF:
                        case TKID.ENDIF:
                        case TKID.NEXT:
                        case TKID.WEND:
                        case TKID.ENDSUB:
                        case TKID.ENDFUNCTION:
                            return first ?? new Statement();
                    }
                    Statement statement = ParseOne();
                    if (statement == null)
                        continue;
                    if (first == null)
                        first = statement;
                    else
                        last._next = statement;
                    last = statement;
                    while (last._next != null)
                        last = last._next;
                }
            }

            private Statement ParseOne()
            {
                Lexeme lexeme = Current;
                switch (lexeme.Token._id)
                {
                    case TKID.IF:
                        return ParseIf();
                    case TKID.FOR:
                        return ParseFor();
                    case TKID.WHILE:
                        return ParseWhile();
                    case TKID.DIM:
                    case TKID.REDIM:
                        return ParseDim();
                    case TKID.CONST:
                        ParseConst();
                        return null;
                    case TKID.SUB:
                    case TKID.FUNCTION:
                        ParseProcedure();
                        return null;
                    case TKID.CALL:
                        Next();
                        if (Current.Token._type != TKTYPE.USER)
                            throw Error(Strings.ScriptEngineSyntaxError, Current);
                        return new AssignStatement { _expr = ParseName(true) };
                }
                if (lexeme.Token._type == TKTYPE.USER)
                {
                    UserExpression name = ParseName(true);
                    if (Id == TKID.EQ)
                    {
                        Next();
                        return new AssignStatement { _lValue = name, _expr = ParseExpression() };
                    }
                    return new AssignStatement { _expr = name };
                }
                throw Error(Strings.ScriptEngineSyntaxError, lexeme);
            }

            private Statement ParseIf()
            {
                Next();
                IfStatement statement = new IfStatement();
                statement._tests.Add(ParseExpression());
                Expect(TKID.THEN, () => Strings.ScriptEngineThenExpected);
                if (!AtEndOfStatement)
                {
                    // one line: If c Then a [: b] [Else d]
                    statement._blocks.Add(ParseLine());
                    if (Id == TKID.ELSE)
                    {
                        Next();
                        statement._tests.Add(True());
                        statement._blocks.Add(ParseLine());
                    }
                    return statement;
                }
                statement._blocks.Add(ParseBlock());
                while (true)
                {
                    if (Id == TKID.ELSEIF)
                    {
                        Next();
                        statement._tests.Add(ParseExpression());
                        Expect(TKID.THEN, () => Strings.ScriptEngineThenExpected);
                        statement._blocks.Add(ParseBlock());
                        continue;
                    }
                    if (Id == TKID.ELSE)
                    {
                        Next();
                        statement._tests.Add(True());
                        statement._blocks.Add(ParseBlock());
                    }
                    Expect(TKID.ENDIF, () => Strings.ScriptEngineEndIfExpected);
                    return statement;
                }
            }

            /// <summary>
            /// The statements of one line, separated by colons, up to its end or an Else.
            /// </summary>
            private Statement ParseLine()
            {
                Statement first = null, last = null;
                while (!(Id == TKID.STMTSEP && Current.Text == "\n") && Id != TKID.END && Id != TKID.ELSE)
                {
                    if (Id == TKID.STMTSEP)
                    {
                        // a colon
                        Next();
                        continue;
                    }
                    Statement statement = ParseOne();
                    if (statement == null)
                        continue;
                    if (first == null)
                        first = statement;
                    else
                        last._next = statement;
                    last = statement;
                    while (last._next != null)
                        last = last._next;
                }
                return first ?? new Statement();
            }

            private Expression True()
            {
                return new Expression(_engine, new Token(-1, TKID.BOOL));
            }

            private Statement ParseFor()
            {
                Next();
                if (Current.Token._type != TKTYPE.USER)
                    throw Error(Strings.ScriptEngineAssignmentAfterForExpected, Current);
                ForStatement statement = new ForStatement();
                UserExpression counter = ParseName(false);
                Expect(TKID.EQ, () => Strings.ScriptEngineAssignmentAfterForExpected);
                statement._for = new AssignStatement { _lValue = counter, _expr = ParseExpression() };
                Expect(TKID.TO, () => Strings.ScriptEngineToExpected);
                statement._to = ParseExpression();
                if (Id == TKID.STEP)
                {
                    Next();
                    statement._step = ParseExpression();
                }
                statement._body = ParseBlock();
                Expect(TKID.NEXT, () => Strings.ScriptEngineNextExpected);
                // Next may repeat the counter's name
                if (Current.Token._type == TKTYPE.USER)
                    Next();
                return statement;
            }

            private Statement ParseWhile()
            {
                Next();
                WhileStatement statement = new WhileStatement();
                statement._expr = ParseExpression();
                statement._body = ParseBlock();
                Expect(TKID.WEND, () => Strings.ScriptEngineWendExpected);
                return statement;
            }

            /// <summary>
            /// Dim a, b: declares the variables in the scope being read; running the statement sets them to Null.
            /// </summary>
            private Statement ParseDim()
            {
                Next();
                Statement first = null, last = null;
                while (true)
                {
                    if (Current.Token._type != TKTYPE.USER)
                        throw Error(Strings.ScriptEnginelvalueExpected, Current);
                    UserExpression variable = DeclareVariable((string)Next().Token._literal);
                    if (Id == TKID.OPEN)
                    {
                        // array bounds are read and not kept: variables hold one value
                        Next();
                        ParseArguments();
                    }
                    if (Id == TKID.AS)
                    {
                        Next();
                        Next();
                    }
                    Statement init = new AssignStatement { _lValue = variable, _expr = new Expression(_engine, new Token(null, TKID.NULL)) };
                    if (first == null)
                        first = init;
                    else
                        last._next = init;
                    last = init;
                    if (Id != TKID.COMMA)
                        return first;
                    Next();
                }
            }

            /// <summary>
            /// Const name = value: the value is read and computed now, and can't be assigned afterwards.
            /// </summary>
            private void ParseConst()
            {
                Next();
                while (true)
                {
                    if (Current.Token._type != TKTYPE.USER)
                        throw Error(Strings.ScriptEngineInvalidConstantDeclaration, Current);
                    string name = (string)Next().Token._literal;
                    if (Id != TKID.EQ)
                        throw Error(Strings.ScriptEngineInvalidConstantDeclaration, Current);
                    Next();
                    DeclarationScope[name] = new ScriptConstantWrapper(name, ParseExpression().Evaluate());
                    if (Id != TKID.COMMA)
                        return;
                    Next();
                }
            }

            /// <summary>
            /// Sub name(params) ... End Sub, Function name(params) ... End Function: declared as it is read, so
            /// the body and later scripts can call it; a function returns what is assigned to its name.
            /// </summary>
            private void ParseProcedure()
            {
                bool isFunction = Next().Token._id == TKID.FUNCTION;
                if (Current.Token._type != TKTYPE.USER)
                    throw Error(isFunction ? Strings.ScriptEngineNameOfFunctionExpected : Strings.ScriptEngineNameOfSubExpected, Current);
                ProcedureStatement procedure = new ProcedureStatement();
                procedure.Name = (string)Next().Token._literal;
                procedure.Params = new ArrayList();
                _engine._globals[procedure.Name] = new ProcedureWrapper(procedure, isFunction);
                PushScope();
                try
                {
                    if (Id == TKID.OPEN)
                    {
                        Next();
                        while (Id != TKID.CLOSE)
                        {
                            int passType = 0;
                            if (Id == TKID.BYREF || Id == TKID.BYVAL)
                                passType = Next().Token._id == TKID.BYREF ? 1 : 2;
                            if (Current.Token._type != TKTYPE.USER)
                                throw Error(Strings.ScriptEnginelvalueExpected, Current);
                            UserExpression parameter = DeclareVariable((string)Next().Token._literal);
                            parameter._argPassType = passType;
                            procedure.Params.Add(parameter);
                            if (Id == TKID.AS)
                            {
                                Next();
                                Next();
                            }
                            if (Id == TKID.COMMA)
                                Next();
                            else if (Id != TKID.CLOSE)
                                throw Error(Strings.ScriptEngineUnbalancedParenthesis, Current);
                        }
                        Next();
                    }
                    if (Id == TKID.AS)
                    {
                        Next();
                        Next();
                    }
                    procedure.Body = ParseBlock();
                    Expect(isFunction ? TKID.ENDFUNCTION : TKID.ENDSUB, () => isFunction ? Strings.ScriptEngineEndFunctionExpected : Strings.ScriptEngineEndSubExpected);
                }
                finally
                {
                    _scopes.RemoveAt(_scopes.Count - 1);
                }
            }
            #endregion
        }
        #endregion
    }
}
