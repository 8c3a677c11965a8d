/*
 * Builds the tree that ExpressionEngine evaluates. A plain Expression returns its literal token.
 * UnaryExpression and BinaryExpression evaluate their children first, then apply their token's
 * operator. ParmExpression runs built-in functions over a parameter list whose entries are
 * evaluated only when read. UserExpression asks the engine for a named object's value, and
 * InExpression tests its left value against each listed item. Wherever truth values become
 * numbers, true is -1 and false is 0. Number types and sign-and-digit strings are widened to
 * double before every binary operator except CONCAT and LIKE.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using SmartAssembly.Attributes;


namespace C1.Silverlight.Data
{
    // base class for expressions
    internal class Expression
    {
        /// <summary>
        /// _token carries the operator or function id and, for literal and user tokens, the value
        /// in _literal.
        /// </summary>
        internal Token _token;

        // constructors
        internal Expression()
        {
        }
        internal Expression(Token tk)
        {
            _token = tk;
        }

        // convert object to double
        internal static double CDbl(object o)
        {
            // The strings 'true' and 'false', in any case, map to -1 and 0. Any other string falls
            // through to the invariant-culture parse at the end, so 'abc' throws FormatException.
            if (o is string)
            {
                string s = (string)o;
                if (string.Compare(s, "true", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return -1;
                }
                if (string.Compare(s, "false", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return 0;
                }
            }
            if (o is Double) { return (Double)o; }
            if (o is Int32) { return (Int32)o; }
            if (o is bool) { return ((bool)o) ? -1 : 0; }
            // Null and DBNull both read as 0 instead of reaching the parse below.
            if (o == null || o == DBNull.Value) { return 0; }
            return Double.Parse(o.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        // evaluate the expression (overridden in derived classes)
        public virtual object Evaluate()
        {
            // return the literal (i.e. handle simple literal expressions)
            if (_token._type == TKTYPE.LIT)
            {
                // Literal tokens arrive already converted by the tokenizer: numbers as double,
                // plus strings, dates and the True, False and Null keyword values.
                return _token._literal;
            }
            throw new ArgumentException("Bad expression.");
        }
    }

    // a unary expression(+,-)
    internal class UnaryExpression : Expression
    {
        internal Expression _expr;
        internal UnaryExpression(Token tk, Expression expr)
        {
            _token = tk;
            _expr = expr;
        }
        public override object Evaluate()
        {
            object v = _expr.Evaluate();
            switch (_token._id)
            {
                case TKID.ADD:
                    // the + does not actually do anything
                    return Convert.ToDouble(v);
                case TKID.SUB:
                    // the - negates number
                    return -Convert.ToDouble(v);
                case TKID.NOT:
                    // the Not changes truth value of logical expression, or does 1's complement if number
                    if (v is bool)
                    {
                        return !(bool)v;
                    }
                    else
                    {
                        // A number is rounded to int by Convert.ToInt32 before complementing, so
                        // Not 5 yields -6 and Not -1 (true as a number) yields 0.
                        return ~Convert.ToInt32(v);
                    }
            }
            throw new ArgumentException("Bad expression.");
        }
    }

    // a binary expression (e.g. 1 + 2)
    internal class BinaryExpression : Expression
    {
        internal Expression _left;
        internal Expression _right;
        internal BinaryExpression(Token tk, Expression exprLeft, Expression exprRight)
        {
            _token = tk;
            _left = exprLeft;
            _right = exprRight;
        }
        public override object Evaluate()
        {
            // get values
            bool ignoreCase = true;
            object v1 = _left.Evaluate();
            object v2 = _right.Evaluate();

            // cast numeric values as double
            if (_token._id != TKID.CONCAT &&
                _token._id != TKID.LIKE)
            {
                // Both sides are replaced only when both convert to double. So 2 = '2' compares as
                // numbers, while 2 = 'a' keeps the original values for Compare.
                object n1 = ExpressionEngine.CastNumber(v1);
                object n2 = ExpressionEngine.CastNumber(v2);
                if (n1 is double && n2 is double)
                {
                    v1 = n1;
                    v2 = n2;
                }
            }

            // operate
            switch (_token._id)
            {
                // logical operators (AND/OR)
                case TKID.AND:
                    // Each operand is read as a truth number, and only negative values count as
                    // true. True And 1 is false (-1 and 1), while True Or 0 is true. Both operands
                    // must already be doubles here, because the unboxing cast accepts nothing
                    // else.
                    return (((int)(double)v1) < 0 && ((int)(double)v2) < 0);
                case TKID.OR:
                    return (((int)(double)v1) < 0 || ((int)(double)v2) < 0);

                // comparison operators
                case TKID.LIKE:
                    return ExpressionEngine.Like(v1, v2, ignoreCase);
                case TKID.GT:
                case TKID.LT:
                case TKID.GE:
                case TKID.LE:
                case TKID.EQ:
                case TKID.NE:
                    return ExpressionEngine.Compare(_token._id, v1, v2, ignoreCase);

                // arithmetic operators
                case TKID.ADD:
                    // Because the numeric cast above has already run, '5' + 3 gives 8. 'a' + 3
                    // keeps the string and concatenates to 'a3', with null read as empty text.
                    if ((v1 is string || v2 is string))
                    {
                        if (v1 == null) v1 = string.Empty;
                        if (v2 == null) v2 = string.Empty;
                        return ConcatString(v1) + ConcatString(v2);
                    }
                    return (CDbl(v1) + CDbl(v2));
                case TKID.SUB:
                    return (CDbl(v1) - CDbl(v2));
                case TKID.CONCAT:
                    if (v1 == null) v1 = string.Empty;
                    if (v2 == null) v2 = string.Empty;
                    return ConcatString(v1) + ConcatString(v2);
                case TKID.MUL:
                    return (CDbl(v1) * CDbl(v2));
                case TKID.DIV:
                    return (CDbl(v1) / CDbl(v2));
                case TKID.MOD:
                    // The double remainder is truncated toward zero by the int cast, so 7.5 % 2
                    // gives 1.
                    return (double)(int)(CDbl(v1) % CDbl(v2));
            }

            // should never happen
            throw new ArgumentException("Bad expression.");
        }
        private string ConcatString(object o)
        {
            // Dates are joined as short date strings, which follow the current culture; every
            // other value uses ToString.
            return (o is DateTime) ? ((DateTime)o).ToShortDateString() : o.ToString();
        }
    }

    // a parameter expression (e.g. Len(Trim(' Hello ')))
    internal class ParmExpression : Expression
    {
        /// <summary>
        /// Entries are usually Expression nodes, evaluated only when a Parm accessor reads them.
        /// UserExpression stores member names and nested argument lists here instead.
        /// </summary>
        internal IList<object> _parms;
        internal ParmExpression(Token tk, IList<object> parms)
        {
            _token = tk;
            _parms = parms;
        }
        internal ParmExpression()
        {
        }
        public int ParmCnt
        {
            get { return _parms != null ? _parms.Count : 0; }
        }
        public object Parm(int i)
        {
            return Parm(i, true);
        }
        /// <summary>
        /// The entry is evaluated on every call, so a parameter read twice is evaluated twice.
        /// castNumber then widens numeric results and turns null or DBNull into null through
        /// CastNumber.
        /// </summary>
        public object Parm(int i, bool castNumber)
        {
            object v = _parms[i];
            if (v is Expression)
            {
                v = ((Expression)v).Evaluate();
                if (castNumber)
                {
                    v = ExpressionEngine.CastNumber(v);
                }
            }
            return v;
        }
        public string ParmStr(int i)
        {
            object v = _parms[i];
            if (v is Expression)
            {
                v = ((Expression)v).Evaluate();
            }
            // Null and DBNull become the empty string, so Len(Null) is 0.
            if (v == null || v == DBNull.Value) return string.Empty;
            return v is string ? (string)v : v.ToString();
        }
        public DateTime ParmDate(int i)
        {
            object v = Parm(i);
            return v is DateTime ? (DateTime)v : DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
        }
        public double ParmDbl(int i)
        {
            object v = Parm(i);
            if (v is double) { return (double)v; }
            if (v is int) { return (int)v; }
            if (v is bool) { return ((bool)v) ? -1 : 0; }
            // The invariant culture is tried first; the current culture is used only if that parse
            // throws.
            try
            {
                return Double.Parse(v.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return Double.Parse(v.ToString(), NumberStyles.Any);
        }
        public int ParmInt(int i)
        {
            object v = Parm(i);
            if (v is double) { return (int)(double)v; }
            if (v is int) { return (int)v; }
            if (v is bool) { return ((bool)v) ? -1 : 0; }
            return int.Parse(v.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
        }
        public override object Evaluate()
        {
            switch (_token._id)
            {
                // string functions
                case TKID.TRIM: return ParmStr(0).Trim();
                case TKID.LEN: return ParmStr(0).Length;
                // Parm's CastNumber maps DBNull to null, so IsNull treats DBNull and null alike.
                // When the first parameter is returned, it is evaluated a second time.
                case TKID.ISNULL: return Parm(0) == null ? Parm(1) : Parm(0);
                // conversion functions
                case TKID.CONVERT: return Convert.ChangeType(Parm(0), 
                                        Type.GetType(ParmStr(1)), CultureInfo.InvariantCulture);
                // conditional functions
                case TKID.IIF: return (ParmInt(0) == 0) ? Parm(2, false) : Parm(1, false);
                // substring 
                case TKID.SUBSTRING:
                    string s = ParmStr(0);                          // string
                    // Start is 1-based. Substring('Hello', 2, 3) gives start 1 and len Min(3, 4) =
                    // 3, returning 'ell'. A start past the end returns null, and a length that
                    // runs past the end is clipped.
                    int start = ParmInt(1) - 1;                     // start
                    if (start >= s.Length) return null;
                    int len = Math.Min(ParmInt(2), s.Length - start);
                    return s.Substring(start, len);
            }

            // should never happen
            throw new ArgumentException("Bad expression.");
        }
    }

    // a user-defined expression (e.g. "=[value1] + [value2]")
    internal class UserExpression : ParmExpression
    {
        private ExpressionEngine _engine;

        public UserExpression(ExpressionEngine s, Token tk, IList<object> parms)
        {
            _engine = s;
            _token = tk;
            _parms = parms;
        }

        // gets the value in the user object
        public override object Evaluate()
        {
            // Routing through the engine lets an ExpressionEngine subclass change how user objects
            // resolve; the base engine calls GetObjectValue below.
            return _engine.GetObjectValue(this);
        }

        // gets the object in the expression
        public object UserObject
        {
            get { return _token._literal; }
        }

        // gets the underlying value for this expression
        internal object GetObjectValue()
        {
            // UserObject is never null here, because GetToken rejects any identifier whose
            // GetObjectByName result is null. Strings and value types are returned unchanged.
            object o = UserObject;

            // string: return it as is
            if (o is string || o.GetType().IsValueType)
            {
                return o;
            }

            // object: return a specific property
            if (ParmCnt == 0)
            {
                // With no member or argument list, an object exposing a Value property yields that
                // property's value. The property is matched case-insensitively and may be static
                // or instance, so ExpressionValueWrapper instances are unwrapped.
                var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static |
                                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase;

                // special case: use the "Value" property when there is one
                System.Reflection.PropertyInfo pi = o.GetType().GetProperty("Value", flags);
                if (pi != null)
                {
                    return pi.GetValue(o, null);
                }
            }

            // default: return object as is
            return o;
        }
    }

    // an in expression e.g ("x in (1,2,3)")
    internal class InExpression : ParmExpression
    {
        private ExpressionEngine _engine;
        private Expression _left;
        public InExpression(ExpressionEngine s, Token tk, IList<object> parms, Expression exprLeft)
        {
            _engine = s;
            _token = tk;
            _parms = parms;
            _left = exprLeft;
        }

        // evaluate
        public override object Evaluate()
        {
            // The left value is cast once, and each item is compared numerically only when both
            // sides convert to double. So with x equal to 2, x In (1, '2') matches on the second
            // item. The method returns true at the first match, and false when the list is empty
            // or nothing matches.
            object v1 = _left.Evaluate();
            object n1 = ExpressionEngine.CastNumber(v1);
            if (_token._id == TKID.IN)
            {
                for (int i = 0; i < ParmCnt; i++)
                {
                    object v2 = Parm(i, false);
                    object n2 = ExpressionEngine.CastNumber(v2);
                    if (n1 is double && n2 is double)
                    {
                        v1 = n1;
                        v2 = n2;
                    }
                    if (ExpressionEngine.Compare(TKID.EQ, v1, v2, true))
                    {
                        return true;
                    }
                }
                return false;
            }

            // should never happen
            throw new ArgumentException("Bad expression.");
        }
    }
}
