// The calculation engine the rules are evaluated with (C1.CalcEngine); no part holds it. Written
// from its callers (Model/Engine/RulesEngine.cs, SourceExpression.cs, ExpressionsEngine.cs,
// SourceObject.cs, RulesModel.cs): a VBA-style expression language over the fields of a data source.
// An expression may start with '='; fields are names or [bracketed names]; literals are numbers,
// "strings" and #dates#; operators ^ * / \ Mod + - & = <> < > <= >= Not And Or Xor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace C1.CalcEngine
{
    internal enum ErrorType { SYNTAX, NAME, NAK, VALUE, DIV0 }

    internal enum ItemType { None, Function, Operator, Method, Number, Column, DateTime, String, Constant, KeyWord }

    internal class ExpressionItem
    {
        public ExpressionItem(string name, string syntax, string description, ItemType type)
        {
            Name = name; Syntax = syntax; Description = description; ItemType = type;
        }
        public string Name { get; }
        public string Syntax { get; }
        public string Description { get; }
        public ItemType ItemType { get; }
    }

    internal class ErrorInfo
    {
        public ErrorInfo(int position, int length, ErrorType type)
        {
            Position = position; Length = length; Type = type;
        }
        public int Position { get; }
        public int Length { get; }
        public ErrorType Type { get; }
    }

    /// <summary>An engine evaluating an expression against the item at CurrentIndex of its data source.</summary>
    internal interface IEngine
    {
        object DataSource { get; set; }
        int CurrentIndex { get; set; }
        string Expression { get; set; }
        bool TryEvaluate(out object result);
    }

    /// <summary>Front end over an <see cref="IEngine"/>.</summary>
    internal class C1CalcEngine
    {
        private readonly IEngine _engine;

        public C1CalcEngine(IEngine engine)
        {
            _engine = engine;
        }

        public object DataSource { get => _engine.DataSource; set => _engine.DataSource = value; }
        public int CurrentIndex { get => _engine.CurrentIndex; set => _engine.CurrentIndex = value; }
        public string Expression { get => _engine.Expression; set => _engine.Expression = value; }

        public bool TryEvaluate(ref object value)
        {
            return _engine.TryEvaluate(out value);
        }
    }
}

namespace C1.CalcEngine.ExpressionEngine
{
    internal enum TKID { Value, Power, Mul, Div, IntDiv, Mod, Add, Sub, Concat, Eq, Ne, Lt, Gt, Le, Ge, Not, And, Or, Xor, Neg, Open, Close, Comma, End }

    internal enum TKTYPE { Name, Literal, Operator, Group }

    internal class Token
    {
        public Token(object value, TKID id, TKTYPE type)
        {
            Value = value; ID = id; Type = type;
        }
        public object Value { get; }
        public TKID ID { get; }
        public TKTYPE Type { get; }
        internal int Position { get; set; }
    }

    internal interface IExpression
    {
        Token Token { get; }
        List<IExpression> Expressions { get; }
        object Evaluate();
        IExpression Optimize();
    }

    /// <summary>Operators, constants and functions known to an engine, and the fields of its source.</summary>
    internal class Syntax
    {
        private readonly ExpressionEngine _engine;
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, object> Constants = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, FunctionDef> Functions = new Dictionary<string, FunctionDef>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<ExpressionItem> Items = new List<ExpressionItem>();

        internal class FunctionDef
        {
            public int Min, Max;
            public Func<List<object>, object> Fn;
        }

        internal Syntax(ExpressionEngine engine)
        {
            _engine = engine;
        }

        public void AddFunction(ExpressionItem item, Func<List<object>, object> fn, int min, int max)
        {
            Functions[item.Name] = new FunctionDef { Min = min, Max = max, Fn = fn };
            Items.Add(item);
        }

        public void AddConstant(string name, object value, string description)
        {
            Constants[name] = value;
            Items.Add(new ExpressionItem(name, name, description, ItemType.Constant));
        }

        /// <summary>Reads the field names of the engine's data source again.</summary>
        public void RegisterFields()
        {
            _fields.Clear();
            var names = _engine.GetFieldNames();
            if (names != null)
                foreach (var name in names)
                    if (name != null)
                        _fields[name] = name;
        }

        /// <summary>Returns the field an identifier names ([Name] or Name), or null.</summary>
        public string GetFieldName(string id)
        {
            if (id == null)
                return null;
            if (id.Length > 1 && id[0] == '[' && id[id.Length - 1] == ']')
                id = id.Substring(1, id.Length - 2);
            return _fields.TryGetValue(id, out var name) ? name : null;
        }
    }

    /// <summary>Parses and evaluates an expression; the data source is read through the abstract members.</summary>
    internal abstract class ExpressionEngine : C1.CalcEngine.IEngine
    {
        private string _expression;
        private IExpression _root;
        private readonly List<ErrorInfo> _errors = new List<ErrorInfo>();
        private List<Token> _tokens;
        private int _pos;

        protected ExpressionEngine()
        {
            Syntax = new Syntax(this);
            Syntax.AddConstant("True", true, "Boolean true.");
            Syntax.AddConstant("False", false, "Boolean false.");
            Syntax.AddConstant("Null", null, "No value.");
        }

        public Syntax Syntax { get; }
        public abstract object DataSource { get; set; }
        public abstract int CurrentIndex { get; set; }
        public abstract IEnumerable<string> GetFieldNames();
        public abstract int GetItemsCount(IExpression expression);
        public abstract object GetValue(IEnumerable<object> bindingPath);

        public CultureInfo CultureInfo { get; set; } = CultureInfo.InvariantCulture;
        public bool IsValid => _errors.Count == 0;

        public string Expression
        {
            get => _expression;
            set
            {
                if (_expression != value)
                {
                    _expression = value;
                    Parse();
                }
            }
        }

        public List<ErrorInfo> GetErrors() => new List<ErrorInfo>(_errors);

        public List<ExpressionItem> GetExpressionItems() => new List<ExpressionItem>(Syntax.Items);

        /// <summary>Adds a function named by the first item.</summary>
        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            if (items != null && items.Count > 0)
                Syntax.AddFunction(items[0], function, minArgsCount, maxArgsCount);
        }

        /// <summary>Field aliases are answered by the data source.</summary>
        public void AddAlias(string field, string alias)
        {
        }

        public void AddError(int position, int length, ErrorType type)
        {
            _errors.Add(new ErrorInfo(position, length, type));
        }

        public void Parse()
        {
            _errors.Clear();
            _root = null;
            if (string.IsNullOrWhiteSpace(_expression))
                return;
            try
            {
                _tokens = Tokenize(_expression);
                _pos = 0;
                var root = ParseBinary(0);
                if (Peek.ID != TKID.End)
                    throw new FormatException();
                _root = root;
            }
            catch (FormatException)
            {
                var t = _tokens != null && _pos < _tokens.Count ? _tokens[_pos] : null;
                AddError(t?.Position ?? 0, 1, ErrorType.SYNTAX);
            }
        }

        public object Evaluate()
        {
            return _root?.Evaluate();
        }

        public bool TryEvaluate(out object result)
        {
            result = null;
            if (_root == null || _errors.Count > 0)
                return false;
            try
            {
                result = _root.Evaluate();
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException || ex is DivideByZeroException)
            {
                AddError(0, _expression.Length, ErrorType.VALUE);
            }
            // Errors raised while evaluating (a field that can't be compared, ...) fail the evaluation.
            bool ok = _errors.Count == 0;
            _errors.Clear();
            return ok;
        }

        /// <summary>Returns the constant a name stands for, or null when it names none.</summary>
        protected virtual IExpression ParseIdentifier(string id)
        {
            return Syntax.Constants.TryGetValue(id, out var value) ? new Node(new Token(value, TKID.Value, TKTYPE.Literal), this) : null;
        }

        #region parser

        private Token Peek => _tokens[_pos];

        private static readonly Dictionary<TKID, int> s_priority = new Dictionary<TKID, int>
        {
            { TKID.Xor, 1 }, { TKID.Or, 1 }, { TKID.And, 2 },
            { TKID.Eq, 4 }, { TKID.Ne, 4 }, { TKID.Lt, 4 }, { TKID.Gt, 4 }, { TKID.Le, 4 }, { TKID.Ge, 4 },
            { TKID.Concat, 5 }, { TKID.Add, 6 }, { TKID.Sub, 6 }, { TKID.Mod, 7 }, { TKID.IntDiv, 8 },
            { TKID.Mul, 9 }, { TKID.Div, 9 }, { TKID.Power, 11 },
        };

        private IExpression ParseBinary(int minPriority)
        {
            var left = ParseUnary();
            while (s_priority.TryGetValue(Peek.ID, out int p) && p > minPriority)
            {
                var op = _tokens[_pos++];
                left = new Node(op, this, left, ParseBinary(p));
            }
            return left;
        }

        private IExpression ParseUnary()
        {
            var t = _tokens[_pos];
            if (t.ID == TKID.Not)
            {
                _pos++;
                return new Node(t, this, ParseBinary(3));
            }
            if (t.ID == TKID.Sub)
            {
                _pos++;
                return new Node(new Token(null, TKID.Neg, TKTYPE.Operator), this, ParseBinary(10));
            }
            if (t.ID == TKID.Add)
            {
                _pos++;
                return ParseBinary(10);
            }
            return ParseAtom();
        }

        private IExpression ParseAtom()
        {
            var t = _tokens[_pos++];
            if (t.ID == TKID.Open)
            {
                var e = ParseBinary(0);
                Expect(TKID.Close);
                return e;
            }
            if (t.ID != TKID.Value)
                throw new FormatException();
            if (t.Type == TKTYPE.Literal)
                return new Node(t, this);
            var name = (string)t.Value;
            if (Peek.ID == TKID.Open && Syntax.Functions.TryGetValue(name, out var fn))
            {
                _pos++;
                var args = new List<IExpression>();
                if (Peek.ID != TKID.Close)
                {
                    args.Add(ParseBinary(0));
                    while (Peek.ID == TKID.Comma)
                    {
                        _pos++;
                        args.Add(ParseBinary(0));
                    }
                }
                Expect(TKID.Close);
                if (args.Count < fn.Min || (fn.Max >= 0 && args.Count > fn.Max))
                    throw new FormatException();
                return new Node(t, this, args.ToArray()) { Function = fn.Fn };
            }
            var expr = ParseIdentifier(name);
            if (expr == null)
                AddError(t.Position, name.Length, ErrorType.NAME);
            return expr ?? new Node(new Token(null, TKID.Value, TKTYPE.Literal), this);
        }

        private void Expect(TKID id)
        {
            if (Peek.ID != id)
                throw new FormatException();
            _pos++;
        }

        private static readonly Dictionary<string, TKID> s_words = new Dictionary<string, TKID>(StringComparer.OrdinalIgnoreCase)
        {
            { "Mod", TKID.Mod }, { "Not", TKID.Not }, { "And", TKID.And }, { "Or", TKID.Or }, { "Xor", TKID.Xor },
        };

        private static readonly string[] s_symbols = { "<>", "<=", ">=", "^", "*", "/", "\\", "+", "-", "&", "=", "<", ">", "(", ")", "," };
        private static readonly TKID[] s_symbolIds = { TKID.Ne, TKID.Le, TKID.Ge, TKID.Power, TKID.Mul, TKID.Div, TKID.IntDiv, TKID.Add, TKID.Sub, TKID.Concat, TKID.Eq, TKID.Lt, TKID.Gt, TKID.Open, TKID.Close, TKID.Comma };

        private List<Token> Tokenize(string s)
        {
            var list = new List<Token>();
            int i = 0;
            // A leading '=' marks a formula, as in a cell.
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            if (i < s.Length && s[i] == '=') i++;
            while (true)
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                int start = i;
                Token t;
                if (i >= s.Length)
                    t = new Token(null, TKID.End, TKTYPE.Group);
                else if (char.IsDigit(s[i]) || (s[i] == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < s.Length && (s[i] == 'e' || s[i] == 'E'))
                    {
                        i++;
                        if (i < s.Length && (s[i] == '+' || s[i] == '-')) i++;
                        while (i < s.Length && char.IsDigit(s[i])) i++;
                    }
                    t = new Token(double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture), TKID.Value, TKTYPE.Literal);
                }
                else if (s[i] == '"')
                {
                    var sb = new StringBuilder();
                    for (i++; ; i++)
                    {
                        if (i >= s.Length) { _pos = list.Count; list.Add(new Token(null, TKID.End, TKTYPE.Group) { Position = start }); _tokens = list; throw new FormatException(); }
                        if (s[i] == '"')
                        {
                            if (i + 1 < s.Length && s[i + 1] == '"') { sb.Append('"'); i++; }
                            else { i++; break; }
                        }
                        else sb.Append(s[i]);
                    }
                    t = new Token(sb.ToString(), TKID.Value, TKTYPE.Literal);
                }
                else if (s[i] == '#' && s.IndexOf('#', i + 1) > i)
                {
                    int end = s.IndexOf('#', i + 1);
                    t = new Token(DateTime.Parse(s.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture), TKID.Value, TKTYPE.Literal);
                    i = end + 1;
                }
                else if (s[i] == '[')
                {
                    int end = s.IndexOf(']', i);
                    if (end < 0) { _pos = list.Count; list.Add(new Token(null, TKID.End, TKTYPE.Group) { Position = start }); _tokens = list; throw new FormatException(); }
                    i = end + 1;
                    t = new Token(s.Substring(start, i - start), TKID.Value, TKTYPE.Name);
                }
                else if (char.IsLetter(s[i]) || s[i] == '_')
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    var word = s.Substring(start, i - start);
                    t = s_words.TryGetValue(word, out var id) ? new Token(word, id, TKTYPE.Operator) : new Token(word, TKID.Value, TKTYPE.Name);
                }
                else
                {
                    int k = Array.FindIndex(s_symbols, x => string.CompareOrdinal(s, i, x, 0, x.Length) == 0);
                    if (k < 0) { _pos = list.Count; list.Add(new Token(null, TKID.End, TKTYPE.Group) { Position = start }); _tokens = list; throw new FormatException(); }
                    i += s_symbols[k].Length;
                    t = new Token(s_symbols[k], s_symbolIds[k], TKTYPE.Operator);
                }
                t.Position = start;
                list.Add(t);
                if (t.ID == TKID.End)
                    return list;
            }
        }

        #endregion

        #region evaluation

        /// <summary>A literal, an operator applied to its operands, or a function call.</summary>
        private class Node : IExpression
        {
            private readonly ExpressionEngine _engine;

            public Node(Token token, ExpressionEngine engine, params IExpression[] operands)
            {
                Token = token;
                _engine = engine;
                Expressions = new List<IExpression>(operands);
            }

            public Token Token { get; }
            public List<IExpression> Expressions { get; }
            public Func<List<object>, object> Function { get; set; }

            public IExpression Optimize() => this;

            public object Evaluate()
            {
                if (Function != null)
                    return Function(Expressions.Select(x => x.Evaluate()).ToList());
                if (Expressions.Count == 0)
                    return Token.Value;
                var a = Expressions[0];
                switch (Token.ID)
                {
                    case TKID.Not: return !ToBool(a.Evaluate());
                    case TKID.Neg: return -ToDouble(a.Evaluate());
                }
                var b = Expressions[1];
                switch (Token.ID)
                {
                    case TKID.And: return ToBool(a.Evaluate()) && ToBool(b.Evaluate());
                    case TKID.Or: return ToBool(a.Evaluate()) || ToBool(b.Evaluate());
                    case TKID.Xor: return ToBool(a.Evaluate()) ^ ToBool(b.Evaluate());
                    case TKID.Concat: return Convert.ToString(a.Evaluate(), _engine.CultureInfo) + Convert.ToString(b.Evaluate(), _engine.CultureInfo);
                    case TKID.Eq: return Compare(a, b) == 0;
                    case TKID.Ne: return Compare(a, b) != 0;
                    case TKID.Lt: return Compare(a, b) < 0;
                    case TKID.Gt: return Compare(a, b) > 0;
                    case TKID.Le: return Compare(a, b) <= 0;
                    case TKID.Ge: return Compare(a, b) >= 0;
                }
                object va = a.Evaluate(), vb = b.Evaluate();
                if (Token.ID == TKID.Add && (va is string || vb is string) && !(IsNumber(va) && IsNumber(vb)))
                    return Convert.ToString(va, _engine.CultureInfo) + Convert.ToString(vb, _engine.CultureInfo);
                double x = ToDouble(va), y = ToDouble(vb);
                switch (Token.ID)
                {
                    case TKID.Add: return x + y;
                    case TKID.Sub: return x - y;
                    case TKID.Mul: return x * y;
                    case TKID.Div: if (y == 0) throw new DivideByZeroException(); return x / y;
                    case TKID.IntDiv: if (Math.Round(y) == 0) throw new DivideByZeroException(); return Math.Truncate(Math.Round(x) / Math.Round(y));
                    case TKID.Mod: if (Math.Round(y) == 0) throw new DivideByZeroException(); return Math.Round(x) % Math.Round(y);
                    case TKID.Power: return Math.Pow(x, y);
                }
                throw new InvalidOperationException(Token.ID.ToString());
            }

            /// <summary>Expressions that compare themselves (a field) do so; otherwise numbers compare as numbers, other values as text.</summary>
            private int Compare(IExpression a, IExpression b)
            {
                if (a is IComparable<IExpression> ca)
                    return ca.CompareTo(b);
                if (b is IComparable<IExpression> cb)
                    return -cb.CompareTo(a);
                object va = a.Evaluate(), vb = b.Evaluate();
                if (va == null || vb == null)
                    return va == null ? (vb == null ? 0 : 1) : -1;
                if (IsNumber(va) && IsNumber(vb))
                    return ToDouble(va).CompareTo(ToDouble(vb));
                if (va is DateTime || vb is DateTime)
                    return Convert.ToDateTime(va, _engine.CultureInfo).CompareTo(Convert.ToDateTime(vb, _engine.CultureInfo));
                if (va is bool || vb is bool)
                    return ToBool(va).CompareTo(ToBool(vb));
                return string.CompareOrdinal(Convert.ToString(va, _engine.CultureInfo), Convert.ToString(vb, _engine.CultureInfo));
            }

            private bool IsNumber(object v)
            {
                if (v is string s)
                    return double.TryParse(s, NumberStyles.Float, _engine.CultureInfo, out _);
                return v is IConvertible && !(v is bool) && !(v is DateTime) && !(v is char) && v != null;
            }

            private double ToDouble(object v) => v == null ? 0 : Convert.ToDouble(v, _engine.CultureInfo);

            private bool ToBool(object v) => v != null && (v is string s ? bool.Parse(s) : Convert.ToBoolean(v, _engine.CultureInfo));
        }

        #endregion
    }
}

namespace C1.CalcEngine.VBAEngine
{
    using C1.CalcEngine.ExpressionEngine;

    /// <summary>The VBA functions an engine's syntax offers.</summary>
    internal class VBASemanticDictionary
    {
        public void Load(Syntax syntax)
        {
            Add(syntax, "Len", "Len(string)", "Number of characters in a string.", 1, 1, a => (double)Str(a[0]).Length);
            Add(syntax, "Left", "Left(string, length)", "The first characters of a string.", 2, 2, a => { var s = Str(a[0]); return s.Substring(0, Math.Min(s.Length, Int(a[1]))); });
            Add(syntax, "Right", "Right(string, length)", "The last characters of a string.", 2, 2, a => { var s = Str(a[0]); int n = Math.Min(s.Length, Int(a[1])); return s.Substring(s.Length - n); });
            Add(syntax, "Mid", "Mid(string, start[, length])", "Characters from a position of a string.", 2, 3, a =>
            {
                var s = Str(a[0]); int start = Math.Min(s.Length, Int(a[1]) - 1);
                return a.Count > 2 ? s.Substring(start, Math.Min(s.Length - start, Int(a[2]))) : s.Substring(start);
            });
            Add(syntax, "InStr", "InStr(string1, string2)", "Position of string2 in string1 (1-based), 0 when absent.", 2, 2, a => (double)(Str(a[0]).IndexOf(Str(a[1]), StringComparison.Ordinal) + 1));
            Add(syntax, "UCase", "UCase(string)", "A string in upper case.", 1, 1, a => Str(a[0]).ToUpper());
            Add(syntax, "LCase", "LCase(string)", "A string in lower case.", 1, 1, a => Str(a[0]).ToLower());
            Add(syntax, "Trim", "Trim(string)", "A string without leading and trailing spaces.", 1, 1, a => Str(a[0]).Trim());
            Add(syntax, "IsEmpty", "IsEmpty(value)", "True when a value is missing or an empty string.", 1, 1, a => a[0] == null || a[0] is DBNull || Str(a[0]).Length == 0);
            Add(syntax, "Abs", "Abs(number)", "The absolute value of a number.", 1, 1, a => Math.Abs(Convert.ToDouble(a[0], CultureInfo.InvariantCulture)));
            Add(syntax, "IIf", "IIf(condition, truePart, falsePart)", "One of two values, by a condition.", 3, 3, a => Convert.ToBoolean(a[0], CultureInfo.InvariantCulture) ? a[1] : a[2]);
        }

        private static void Add(Syntax syntax, string name, string usage, string description, int min, int max, Func<List<object>, object> fn)
        {
            syntax.AddFunction(new ExpressionItem(name, usage, description, ItemType.Function), fn, min, max);
        }

        private static string Str(object v) => v == null || v is DBNull ? string.Empty : Convert.ToString(v, CultureInfo.InvariantCulture);

        private static int Int(object v) => Convert.ToInt32(v, CultureInfo.InvariantCulture);
    }
}
