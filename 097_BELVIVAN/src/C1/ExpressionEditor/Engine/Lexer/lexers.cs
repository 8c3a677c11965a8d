/*
 * Builds the filter language's vocabulary and the expression tree that evaluates it. FilterLexer
 * creates, in one pass, both the items the editor lists and the matching constant, token and
 * function registrations on the FilterEngine. Expression and its subclasses are tree nodes:
 * literals, unary and binary operators, function calls, variables, bindings to data fields and IN
 * lists. Each Evaluate pulls values from its children, mostly through the implicit conversions to
 * double, bool, string and DateTime. Optimize folds any subtree whose children are all literals
 * into one literal node. Aggregates and bindings share the engine's DataSource and ItemContext:
 * aggregates point ItemContext at each row in turn, and bindings read fields from the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using BELVIVAN.ExpressionEditor;

namespace C1.ExpressionEditor.Engine.Lexer
{
    /// <summary>
    /// Keeps the editor's item list and the FilterEngine's registrations in step: each item added
    /// to the list has a matching call that registers its constant, token or function with the
    /// engine.
    /// </summary>
    internal class FilterLexer : IExpressionLexer
    {
        /// <summary>
        /// Constants, operators and functions built by Rebuild, plus any items later appended by
        /// AddFunction; field and alias items are not stored here but rebuilt on each
        /// GetExpressionItems call.
        /// </summary>
        List<ExpressionItem> _items;
        FilterEngine _se;
        public FilterLexer(FilterEngine se)
        {
            _se = se;
            _items = new List<ExpressionItem>();
            // _se is assigned before Rebuild runs because every step of Rebuild registers with the
            // engine, so the engine knows all tokens and functions once construction finishes.
            Rebuild();
        }

        /// <summary>
        /// Gets the list of expression items.
        /// </summary>
        /// <returns></returns>
        public List<ExpressionItem> GetExpressionItems()
        {
            // The result is ordered as fields, then alias names, then the stored items. Fields and
            // aliases are read from the engine on every call, so the list follows the engine's
            // current fields. Each field uses the same string for both of its texts.
            List<string> columns = _se.GetFields();
            List<ExpressionItem> exprItems = new List<ExpressionItem>();
            exprItems.AddRange(columns.Select(field => new ExpressionItem(field, field, ItemType.Field)));

            Dictionary<string, List<string>> aliases = _se.GetAliases();
            // Every alias listed under a key becomes its own Field item. The key itself appears
            // only if GetFields also returns it.
            foreach (var item in aliases)
            {
                exprItems.AddRange(item.Value.Select(alias => new ExpressionItem(alias, alias, ItemType.Field)));
            }
            // A new list is built on each call, but the ExpressionItem objects from _items are
            // shared with every caller.
            exprItems.AddRange(_items);

            return exprItems;
        }

        /// <summary>
        /// Adds the custom function for expression editor.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="function">The function.</param>
        /// <param name="minArgsCount">The minimum arguments count.</param>
        /// <param name="maxArgsCount">The maximum arguments count.</param>
        /// <exception cref="System.Exception"></exception>
        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            // An empty list throws. Only the first item defines the engine function: its name,
            // upper-cased, becomes the registered name (for example "MyFunc" becomes "MYFUNC"),
            // and its ItemType becomes the function category. The other items are only added to
            // the editor list. The items are added to _items before the registration call.
            if (items.Count == 0) throw new Exception();
            foreach (ExpressionItem item in items)
            {
                _items.Add(item);
            }
            _se.RegisterCustomFunction(items.First().Name.ToUpper(), minArgsCount, maxArgsCount, function, items.First().ItemType);
        }

        /// <summary>
        /// Rebuilds this instance.
        /// </summary>
        void Rebuild()
        {
            // Clearing first stops a repeated call from adding the same items twice.
            _items.Clear();
            // The editor items use mixed-case text, while the engine receives upper-case keys such
            // as "TRUE" or "AND".
            _items.Add(new ExpressionItem("True", "True", ItemType.Constant));
            _se.RegisterConstant("TRUE", true);
            _items.Add(new ExpressionItem("False", "False", ItemType.Constant));
            _se.RegisterConstant("FALSE", false);
            _items.Add(new ExpressionItem("Null", "Null", ItemType.Constant));
            // NULL is registered with a null value. The expression nodes treat null and DBNull
            // alike: 0 for numbers, false for bools, an empty string for text.
            _se.RegisterConstant("NULL", null);
            _items.Add(new ExpressionItem("Plus", "+", ItemType.Operator));
            // Single-character operators use the char overload of RegisterToken. The two-character
            // comparisons and "%" use the string overload.
            _se.RegisterToken('+', TKID.ADD, TKTYPE.ADDSUB);
            _items.Add(new ExpressionItem("Minus", "-", ItemType.Operator));
            _se.RegisterToken('-', TKID.SUB, TKTYPE.ADDSUB);
            _items.Add(new ExpressionItem("Multiply", "*", ItemType.Operator));
            _se.RegisterToken('*', TKID.MUL, TKTYPE.MULDIV);
            _items.Add(new ExpressionItem("Divide", "/", ItemType.Operator));
            _se.RegisterToken('/', TKID.DIV, TKTYPE.MULDIV);
            _items.Add(new ExpressionItem("Modulus", "%", ItemType.Operator));
            _se.RegisterToken("%", TKID.MOD, TKTYPE.MULDIV);
            _items.Add(new ExpressionItem("Equal", "=", ItemType.Operator));
            _se.RegisterToken('=', TKID.EQ, TKTYPE.COMPARE);
            _items.Add(new ExpressionItem("GreaterThan", ">", ItemType.Operator));
            _se.RegisterToken('>', TKID.GT, TKTYPE.COMPARE);
            _items.Add(new ExpressionItem("LessThan", "<", ItemType.Operator));
            _se.RegisterToken('<', TKID.LT, TKTYPE.COMPARE);
            _items.Add(new ExpressionItem("NotEqual", "<>", ItemType.Operator));
            _se.RegisterToken("<>", TKID.NE, TKTYPE.COMPARE);
            _items.Add(new ExpressionItem("GreaterOrEqual", ">=", ItemType.Operator));
            _se.RegisterToken(">=", TKID.GE, TKTYPE.COMPARE);
            _items.Add(new ExpressionItem("LessOrEqual", "<=", ItemType.Operator));
            _se.RegisterToken("<=", TKID.LE, TKTYPE.COMPARE);
            // The word operators And, Or, Not, Like and In are all registered as LOGIC tokens.
            // Their behaviour comes from BinaryExpression, UnaryExpression and InExpression below.
            _items.Add(new ExpressionItem("And", "And", ItemType.Operator));
            _se.RegisterToken("AND", TKID.AND, TKTYPE.LOGIC);
            _items.Add(new ExpressionItem("Or", "Or", ItemType.Operator));
            _se.RegisterToken("OR", TKID.OR, TKTYPE.LOGIC);
            _items.Add(new ExpressionItem("Not", "Not", ItemType.Operator));
            _se.RegisterToken("NOT", TKID.NOT, TKTYPE.LOGIC);
            _items.Add(new ExpressionItem("Like", "Like", ItemType.Operator));
            _se.RegisterToken("LIKE", TKID.LIKE, TKTYPE.LOGIC);
            _items.Add(new ExpressionItem("In", "In", ItemType.Operator));
            _se.RegisterToken("IN", TKID.IN, TKTYPE.LOGIC);

            // The parentheses are registered as grouping tokens but get no editor item, so they
            // never appear in the item list.
            _se.RegisterToken('(', TKID.OPEN, TKTYPE.GROUP);
            _se.RegisterToken(')', TKID.CLOSE, TKTYPE.GROUP);

            // These are the allowed argument types for the numeric aggregates. Count below takes
            // object instead, so it accepts any value.
            Type[] types = new Type[] { typeof(decimal), typeof(double), typeof(float), typeof(int), typeof(short), typeof(sbyte), typeof(long) };

            // Each function item's display text includes empty parentheses, and its Arguments list
            // describes the parameters to the editor only. The engine gets its argument count
            // separately from the RegisterFunction call that follows.
            _items.Add(new ExpressionItem("Convert", "Convert()", ItemType.ConvertFuncs) { Arguments = new List<Argument>
                {
                   new Argument("Specified.value", typeof(object)),
                   new Argument("Specified.type", typeof(string)),
                }
            });
            // This overload takes a single argument count, while the aggregates below pass a
            // minimum of 1 and a maximum of int.MaxValue.
            _se.RegisterFunction("CONVERT", 2, ConvertFunctions.Convert, ItemType.ConvertFuncs);

            _items.Add(new ExpressionItem("Len", "Len()", ItemType.TextFuncs) { Arguments = new List<Argument>
                {
                    new Argument("Specified.string", typeof(string)){IsShowDescription = false}
                }
            });
            _se.RegisterFunction("LEN", 1, TextFunctions.Len, ItemType.TextFuncs);

            _items.Add(new ExpressionItem("Substring", "Substring()", ItemType.TextFuncs) { Arguments = new List<Argument>
                {
                    new Argument("Specified.string", typeof(string)),
                    new Argument("Remove.start", typeof(int)),
                    new Argument("RSet.length", typeof(int)),
                }
            });
            _se.RegisterFunction("SUBSTRING", 3, TextFunctions.Substring, ItemType.TextFuncs);

            _items.Add(new ExpressionItem("IsNull", "IsNull()", ItemType.LogicalFuncs) { Arguments = new List<Argument>
                {
                    new Argument("Specified.value", typeof(object)){IsShowDescription = false}
                }
            });
            _se.RegisterFunction("ISNULL", 1, LogicalFunctions.IsNull, ItemType.LogicalFuncs);

            // The display text already holds two commas, one for each separator between the three
            // arguments.
            _items.Add(new ExpressionItem("Iif", "Iif(,,)", ItemType.LogicalFuncs) { Arguments = new List<Argument>
                {
                    new Argument("Iif.condition", typeof(bool)),
                    new Argument("Iif.resultTrue", typeof(object)),
                    new Argument("Iif.resultFalse", typeof(object)),
                }
            });
            _se.RegisterFunction("IIF", 3, LogicalFunctions.Iif, ItemType.LogicalFuncs);

            _items.Add(new ExpressionItem("Trim", "Trim()", ItemType.TextFuncs) { Arguments = new List<Argument>
                {
                    new Argument("Specified.string", typeof(string)){IsShowDescription = false}
                }
            });
            _se.RegisterFunction("TRIM", 1, TextFunctions.Trim, ItemType.TextFuncs);

            // The aggregates are marked multi-argument and accept from 1 up to int.MaxValue
            // arguments. With exactly one argument, BaseFunctionExpression.GetFunctionArgs
            // evaluates it once per data-source row instead of once in total.
            _items.Add(new ExpressionItem("Sum", "Sum()", ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>
                {
                    new Argument("Specified.value", types){IsShowDescription = false},
                }
            });
            _se.RegisterFunction("SUM", 1, int.MaxValue, AggregateFunctions.Sum, ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem("Avg", "Avg()", ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>
                {
                    new Argument("Specified.value", types){IsShowDescription = false},
                }
            });
            _se.RegisterFunction("AVG", 1, int.MaxValue, AggregateFunctions.Average, ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem("Min", "Min()", ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>
                {
                    new Argument("Specified.value", types){IsShowDescription = false},
                }
            });
            _se.RegisterFunction("MIN", 1, int.MaxValue, AggregateFunctions.Min, ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem("Max", "Max()", ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>
                {
                    new Argument("Specified.value", types){IsShowDescription = false},
                }
            });
            _se.RegisterFunction("MAX", 1, int.MaxValue, AggregateFunctions.Max, ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem("Count", "Count()", ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>
                {
                    new Argument("Specified.value", typeof(object)){IsShowDescription = false},
                }
            });
            // Count is the only aggregate whose argument is typed object, so it takes values of
            // any type.
            _se.RegisterFunction("COUNT", 1, int.MaxValue, AggregateFunctions.Count, ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem("StDev", "StDev()", ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>
                {
                    new Argument("Specified.value", types){IsShowDescription = false},
                }
            });
            _se.RegisterFunction("STDEV", 1, int.MaxValue, AggregateFunctions.StDev, ItemType.AggregateFuncs);

            _items.Add(new ExpressionItem("Var", "Var()", ItemType.AggregateFuncs) { IsMultiArguments = true, Arguments = new List<Argument>
                {
                    new Argument("Specified.value", types){IsShowDescription = false},
                }
            });
            _se.RegisterFunction("VAR", 1, int.MaxValue, AggregateFunctions.Var, ItemType.AggregateFuncs);
        }

    }

    /// <summary>
    /// Base class for all expressions.
    /// </summary>
    internal class Expression : IComparable<Expression>
    {
        /// <summary>
        /// The token holds both the node's operator kind and, for literals, its value. A LITERAL
        /// type is what lets Optimize fold a parent node into a constant.
        /// </summary>
        internal Token _token;
        /// <summary>
        /// All conversions in this class except CompareTo use the invariant culture, so a string
        /// such as "1.5" parses the same on every machine.
        /// </summary>
        static CultureInfo _ci = CultureInfo.InvariantCulture;

        /// <summary>
        /// Nodes without a value get an IDENTIFIER token. The base Evaluate reports an error for
        /// these, so each subclass built this way must override Evaluate.
        /// </summary>
        internal Expression(ScriptEngine scriptEngine)
        {
            this.ScriptEngine = scriptEngine;
            _token = new Token(null, TKID.ATOM, TKTYPE.IDENTIFIER);
        }
        /// <summary>
        /// Literal nodes are built here, both by Optimize when it folds a subtree and by aggregates
        /// for each per-row value.
        /// </summary>
        internal Expression(ScriptEngine scriptEngine, object value)
        {
            this.ScriptEngine = scriptEngine;
            _token = new Token(value, TKID.ATOM, TKTYPE.LITERAL);
        }
        internal Expression(ScriptEngine scriptEngine, Token tk)
        {
            this.ScriptEngine = scriptEngine;
            _token = tk;
        }

        protected ScriptEngine ScriptEngine { get; private set; }

        /// <summary>
        /// Gets the result of this expression.
        /// </summary>
        /// <returns></returns>
        public virtual object Evaluate()
        {
            // Only literal nodes have a value of their own. Any other token type records an
            // UnexpectedError at position 0 with length 0 and yields null.
            if (_token.Type != TKTYPE.LITERAL)
            {
                this.ScriptEngine.AddError(0, 0, ErrorType.UnexpectedError);
                return null;
            }
            return _token.Value;
        }

        /// <summary>
        /// Returns this expression optimized, if possible.
        /// </summary>
        /// <returns></returns>
        public virtual Expression Optimize()
        {
            return this;
        }

        /// <summary>
        /// Implements an implicit conversion from expression to string.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static implicit operator string(Expression x)
        {
            // Both null and DBNull become an empty string, not null.
            object v = x.Evaluate();
            if (v != null && !(v is DBNull))
            {
                return v.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Implements an implicit conversion from expression to double (floating point number).
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static implicit operator double(Expression x)
        {
            // The checks run in order: double as is, bool as 1 or 0, DateTime as its OLE
            // Automation date number, null or DBNull as 0. Anything else goes through
            // Convert.ChangeType, so int 3 becomes 3.0 and the string "2.5" becomes 2.5, while a
            // non-numeric string throws.
            object v = x.Evaluate();
            if (v is double) return (double)v;
            if (v is bool) return ((bool)v) ? 1 : 0;
            if (v is DateTime) return ((DateTime)v).ToOADate();
            if (v == null || v is DBNull) return 0;
            return (double)Convert.ChangeType(v, typeof(double), _ci);
        }

        /// <summary>
        /// Implements an implicit conversion from expression to bool.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static implicit operator bool(Expression x)
        {
            // Null and DBNull are false, and a double is true when nonzero. Any other value goes
            // through the double conversion, so the string "0" is false and int 5 is true.
            object v = x.Evaluate();
            if (v is bool) return (bool)v;
            if (v == null || v is DBNull) return false;
            if (v is double) return ((double)v) != 0 ? true : false;
            return ((double)(double)x) != 0 ? true : false;
        }

        /// <summary>
        /// Implements an implicit conversion from expression to DateTime.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static implicit operator DateTime(Expression x)
        {
            // A double is read as an OLE Automation date. Other values, including strings, go
            // through Convert.ChangeType with the invariant culture.
            object v = x.Evaluate();
            if (v is DateTime) return (DateTime)v;
            if (v is double) return DateTime.FromOADate((double)v);
            return (DateTime)Convert.ChangeType(v, typeof(DateTime), _ci);
        }

        /// <summary>
        /// Implements an implicit conversion from expression to TimeSpan.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static implicit operator TimeSpan(Expression x)
        {
            object v = x.Evaluate();
            if (v is TimeSpan) return (TimeSpan)v;
            return (TimeSpan)Convert.ChangeType(v, typeof(TimeSpan), _ci);
        }

        /// <summary>
        /// Compares two expressions (needed if comparing string to number)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Expression other)
        {
            // Values that aren't IComparable, such as DBNull, count as null. Two nulls are equal,
            // and a null sorts after any value. When the types differ, the right operand is
            // converted to the left operand's type, so 5.0 compared with "5" converts "5" to 5.0
            // and returns 0. The reverse order converts 5.0 to the string "5".
            IComparable icThis = Evaluate() as IComparable;
            IComparable icOther = other.Evaluate() as IComparable;
            if (icThis == null && icOther == null) return 0;
            if (icOther == null) return -1;
            if (icThis == null) return +1;
            if (icThis.GetType() != icOther.GetType())
            {
                try
                {
                    icOther = Convert.ChangeType(icOther, icThis.GetType()) as IComparable;
                }
                catch
                {
                    // When the conversion fails, a ComparisonError is recorded and the pair is
                    // treated as "less than", so equality tests give false.
                    this.ScriptEngine.AddError(0, 0, ErrorType.ComparisonError);
                    return -1;
                }
            }
            return icThis.CompareTo(icOther);
        }
    }

    /// <summary>
    /// Unary expression node (e.g. -x).
    /// </summary>
    internal class UnaryExpression : Expression
    {
        /// <summary>
        /// The operand, replaced by its own optimized form in Optimize.
        /// </summary>
        Expression _expr;

        public UnaryExpression(ScriptEngine scriptEngine, Token tk, Expression expr)
            : base(scriptEngine, tk)
        {
            _expr = expr;
        }

        public override object Evaluate()
        {
            // Plus and minus go through the double conversion and Not goes through the bool
            // conversion, so -"3" gives -3.0 and Not 0 gives true.
            switch (_token.ID)
            {
                case TKID.ADD:
                    return +(double)_expr;
                case TKID.SUB:
                    return -(double)_expr;
                case TKID.NOT:
                    return !(bool)_expr;
            }
            this.ScriptEngine.AddError(0, 0, ErrorType.UnexpectedError);
            return null;
        }
        public override Expression Optimize()
        {
            // The child is optimized first, so a chain like -(-(2)) folds from the inside outward
            // into the single literal 2.0.
            _expr = _expr.Optimize();
            if (_expr._token.Type != TKTYPE.LITERAL)
            {
                return this;
            }
            // Folding evaluates the node now, once. The literal that replaces it holds this result
            // from then on.
            return new Expression(this.ScriptEngine, Evaluate());
        }
    }

    /// <summary>
    /// Binary expression node (e.g. x + y, x - z, etc)
    /// </summary>
    internal class BinaryExpression : Expression
    {
        /// <summary>
        /// Both operands are evaluated in full for every operator, including And and Or.
        /// </summary>
        Expression _lft;
        Expression _rgt;

        public BinaryExpression(ScriptEngine scriptEngine, Token tk, Expression exprLeft, Expression exprRight)
            : base(scriptEngine, tk)
        {
            _lft = exprLeft;
            _rgt = exprRight;
        }

        public override object Evaluate()
        {
            // All six comparisons use Expression.CompareTo, so its null ordering and left-type
            // conversion apply. For example, "10" > 9 converts 9 to "9" and compares the two
            // strings.
            if (_token.Type == TKTYPE.COMPARE)
            {
                int result = _lft.CompareTo(_rgt);
                switch (_token.ID)
                {
                    case TKID.GT:
                        return result > 0;
                    case TKID.LT:
                        return result < 0;
                    case TKID.GE:
                        return result >= 0;
                    case TKID.LE:
                        return result <= 0;
                    case TKID.EQ:
                        return result == 0;
                    case TKID.NE:
                        return result != 0;
                }
            }
            switch (_token.ID)
            {
                // This handles IN with a single right operand as plain equality. IN with a list of
                // values is handled by InExpression.
                case TKID.IN:
                    return (_lft.CompareTo(_rgt) == 0);
                // Only a '*' at either end acts as a wildcard, and matching is case-sensitive.
                // "abc" Like "*b*" tests Contains("b"), "*c" tests EndsWith, "a*" tests
                // StartsWith. A lone "*" or "**" matches any non-null value, and "a*c" matches
                // only the exact text "a*c". A null operand or an empty pattern gives false.
                case TKID.LIKE:
                    {
                        object o1 = _lft.Evaluate();
                        object o2 = _rgt.Evaluate();
                        if (o1 != null && o2 != null)
                        {
                            string s1 = o1.ToString();
                            string s2 = o2.ToString();
                            if (s2.Length > 0)
                            {
                                bool frontStar = s2[0] == '*';
                                bool backStar = s2[s2.Length - 1] == '*';
                                if (frontStar && backStar)
                                {
                                    if (s2.Length > 2)
                                    {
                                        string value = s2.Substring(1, s2.Length - 2);
                                        return s1.Contains(value);
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                                else if (frontStar)
                                {
                                    string value = s2.Substring(1, s2.Length - 1);
                                    return s1.EndsWith(value);
                                }
                                else if (backStar)
                                {
                                    string value = s2.Substring(0, s2.Length - 1);
                                    return s1.StartsWith(value);
                                }
                                else
                                {
                                    return s1 == s2;
                                }
                            }
                        }
                    }
                    return false;
                case TKID.ADD:
                    {
                        object o1 = _lft.Evaluate();
                        object o2 = _rgt.Evaluate();
                        // Concatenation happens only when both values are exactly strings, so "a"
                        // + "b" gives "ab" while "1" + 2 gives 3.0. The numeric path evaluates
                        // each operand again through the double conversion.
                        if (o1 != null && o1.GetType() == typeof(string) &&
                            o2 != null && o2.GetType() == typeof(string))
                        {
                            return o1.ToString() + o2.ToString();
                        }
                        else
                        {
                            return (double)_lft + (double)_rgt;
                        }
                    }
                case TKID.CONCAT:
                    {
                        object o1 = _lft.Evaluate();
                        object o2 = _rgt.Evaluate();
                        // Unlike +, this always concatenates the text of both values, but returns
                        // null if either is null.
                        if (o1 != null && o2 != null)
                        {
                            return o1.ToString() + o2.ToString();
                        }
                    }
                    return null;
                case TKID.SUB:
                    return (double)_lft - (double)_rgt;
                case TKID.MUL:
                    return (double)_lft * (double)_rgt;
                case TKID.DIV:
                    return (double)_lft / (double)_rgt;
                // The int cast truncates toward zero, so 7 \ 2 gives 3.0 and -7 \ 2 gives -3.0.
                case TKID.DIVINT:
                    return (double)(int)((double)_lft / (double)_rgt);
                case TKID.MOD:
                    // The remainder is taken on doubles and then truncated, so 7.5 % 2 gives 1.5,
                    // which becomes 1.0.
                    return (double)(int)((double)_lft % (double)_rgt);
                case TKID.AND:
                    // Both sides are converted before combining, so the right side is evaluated
                    // even when the left side already decides the result.
                    bool andLeft = (bool)_lft;
                    bool andRight = (bool)_rgt;
                    return andLeft && andRight;
                case TKID.OR:
                    bool orLeft = (bool)_lft;
                    bool orRight = (bool)_rgt;
                    return orLeft || orRight;
            }

            // This is reached by any other ID, including a COMPARE token whose ID matched no
            // comparison case.
            this.ScriptEngine.AddError(0, 0, ErrorType.UnexpectedError);
            return null;
        }
        public override Expression Optimize()
        {
            _lft = _lft.Optimize();
            _rgt = _rgt.Optimize();
            // The node folds only when both optimized children are literals. For example, 2 * 3
            // becomes the literal 6.0, and 1 < 2 becomes the literal true.
            if (_lft._token.Type != TKTYPE.LITERAL || _rgt._token.Type != TKTYPE.LITERAL)
            {
                return this;
            }
            return new Expression(this.ScriptEngine, Evaluate());
        }
    }

    /// <summary>
    /// Base class for Function and CustomFunction.
    /// </summary>
    internal abstract class BaseFunctionExpression : Expression
    {
        /// <summary>
        /// The argument nodes. This may be null; Optimize and GetFunctionArgs both check for null
        /// first.
        /// </summary>
        List<Expression> _args;

        public BaseFunctionExpression(ScriptEngine scriptEngine, List<Expression> args)
            : base(scriptEngine)
        {
            _args = args;
        }

        public List<Expression> GetFunctionArgs(ItemType functionType)
        {
            // An aggregate with exactly one argument is evaluated once per data-source row, with
            // ItemContext set to that row, and each result is wrapped as a literal. For example,
            // Sum(Price) over three rows receives three literal prices. Calls with two or more
            // arguments pass their arguments through unchanged.
            if (_args != null && _args.Count == 1 && functionType == ItemType.AggregateFuncs)
            {
                object itemContextSave = this.ScriptEngine.ItemContext;
                List<Expression> result = new List<Expression>();
                object source = this.ScriptEngine.DataSource;
                // A source that implements IListSource, such as a DataTable, is replaced by its
                // list before the rows are enumerated.
                if (source is IListSource)
                {
                    source = (source as IListSource).GetList();
                }
                if (source is IList)
                {
                    foreach (object item in (source as IList))
                    {
                        //fill context
                        this.ScriptEngine.ItemContext = item;
                        object val = _args[0].Evaluate();
                        result.Add(new Expression(this.ScriptEngine, val));
                    }
                }
                // The saved context is restored so that bindings evaluated after the aggregate
                // read the same item as before it.
                this.ScriptEngine.ItemContext = itemContextSave;
                // With no rows, or a source that isn't a list, the original single argument is
                // returned, so it is evaluated once in the current context.
                if (result.Count > 0)
                    return result;
            }
            return _args;
        }
        public override Expression Optimize()
        {
            // Stays true when there are no arguments, so functions without arguments are folded
            // into literals at optimization time.
            bool optimized = true;
            if (_args != null)
            {
                for (int i = 0; i < _args.Count; i++)
                {
                    Expression expr = _args[i].Optimize();
                    _args[i] = expr;
                    if (expr._token.Type != TKTYPE.LITERAL)
                    {
                        optimized = false;
                    }
                }
            }
            if (!optimized) return this;
            // Folding an aggregate whose one argument is a literal still runs the per-row
            // expansion, so a literal argument is repeated once per row of the current data
            // source.
            return new Expression(this.ScriptEngine, Evaluate());
        }
    }

    /// <summary>
    /// Function class.
    /// </summary>
    internal class FunctionExpression : BaseFunctionExpression
    {
        FunctionDefinition _fn;

        public FunctionExpression(ScriptEngine scriptEngine, FunctionDefinition function, List<Expression> args)
            : base(scriptEngine, args)
        {
            _fn = function;
        }

        public override object Evaluate()
        {
            // The built-in function receives the argument nodes themselves and evaluates them as
            // it needs, possibly through the implicit conversions.
            return _fn.Function(this.GetFunctionArgs(_fn.FunctionType));
        }

    }

    /// <summary>
    /// Custom function class.
    ///</summary>
    internal class CustomFunctionExpression : BaseFunctionExpression
    {
        CustomFunctionDefinition _fn;

        public CustomFunctionExpression(ScriptEngine scriptEngine, CustomFunctionDefinition function, List<Expression> args)
            : base(scriptEngine, args)
        {
            _fn = function;
        }

        public override object Evaluate()
        {
            List<Expression> args = this.GetFunctionArgs(_fn.FunctionType);
            // A custom function receives plain values: every argument, or every per-row value for
            // an aggregate, is evaluated first, in order.
            return _fn.Function(args.Select(x => x.Evaluate()).ToList());
        }
    }


    /// <summary>
    /// Variable class.
    /// </summary>
    internal class VariableExpression : Expression
    {
        IDictionary<string, object> _dct;
        string _name;

        public VariableExpression(ScriptEngine scriptEngine, IDictionary<string, object> dct, string name)
            : base(scriptEngine)
        {
            _dct = dct;
            _name = name;
        }

        public override object Evaluate()
        {
            // The dictionary is read on every evaluation, so changes made after parsing are seen.
            return _dct[_name];
        }
    }

    /// <summary>
    /// Walks a dotted member path from either the engine's DataSource or its current ItemContext,
    /// resolving DataRow columns, properties and indexers in turn.
    /// </summary>
    internal class BindingExpression : Expression
    {
        /// <summary>
        /// Used only to convert indexer arguments to the parameter types the indexer expects.
        /// </summary>
        CultureInfo _ci;
        List<BindingInfo> _bindingPath;
        /// <summary>
        /// When true, the path starts at DataSource; when false, it starts at the current
        /// ItemContext, which aggregates set to each row in turn.
        /// </summary>
        bool _source;

        internal BindingExpression(ScriptEngine scriptEngine, List<BindingInfo> bindingPath, CultureInfo ci, bool source = false)
            : base(scriptEngine)
        {
            _bindingPath = bindingPath;
            _ci = ci;
            _source = source;
        }

        public override object Evaluate()
        {
            if (_source)
            {
                return GetValue(this.ScriptEngine.DataSource);
            }
            else
            {
                return GetValue(this.ScriptEngine.ItemContext);
            }
        }

        private object GetValue(object obj)
        {
            if (obj != null)
            {
                foreach (BindingInfo spec in _bindingPath)
                {
                    // Alias names are first mapped to their real column name.
                    string name = GetFieldName(spec.Name);

                    if (obj is DataRowView)
                    {
                        obj = ((DataRowView)obj).Row;
                    }
                    // A column found on a DataRow ends the walk at once and returns that cell,
                    // even if further path segments follow.
                    if (obj is DataRow)
                    {
                        DataRow dr = (DataRow)obj;
                        if (dr.Table.Columns.Contains(name))
                            return dr[name];
                    }
                    // The property lookup is public and case-insensitive, covers both instance and
                    // static members, and is cached on the BindingInfo, so later evaluations skip
                    // reflection.
                    if (spec.PropertyInfo == null)
                        spec.PropertyInfo = obj.GetType().GetProperty(name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);

                    try
                    {
                        // A missing property leaves PropertyInfo null, and this call then throws.
                        // The catch handles that case and any exception from the getter.
                        obj = spec.PropertyInfo.GetValue(obj, null);
                    }
                    catch
                    {
                        int pos = 0;
                        string expr = this.ScriptEngine.Expression;
                        // Every occurrence of the segment name in the expression text that is
                        // bounded by splitter characters gets its own FieldOrVariableDidNotFound
                        // error at that position. Advancing by one position also finds overlapping
                        // occurrences.
                        while ((pos = expr.IndexOf(spec.Name, pos)) != -1)
                        {
                            bool valid1 = true;
                            bool valid2 = true;
                            if (pos > 0)
                            {
                                valid1 = TextHelper.IsSplitter(expr[pos - 1]);
                            }
                            if (pos + spec.Name.Length + 1 < expr.Length)
                            {
                                valid2 = TextHelper.IsSplitter(expr[pos + spec.Name.Length]);
                            }
                            if (valid1 && valid2)
                            {
                                this.ScriptEngine.AddError(pos, spec.Name.Length, ErrorType.FieldOrVariableDidNotFound);
                            }
                            pos++;
                        }
                        return null;
                    }
                    // For an indexed segment, the "Item" indexer is found and cached. Each
                    // parameter is evaluated and converted to the indexer's parameter type, so
                    // Rows(0) turns the evaluated 0.0 into int 0. There must be at least as many
                    // Parms as indexer parameters.
                    if (spec.Parms != null && spec.Parms.Count > 0)
                    {
                        if (spec.PropertyInfoItem == null)
                            spec.PropertyInfoItem = obj.GetType().GetProperty("Item", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                        ParameterInfo[] prmInfo = spec.PropertyInfoItem.GetIndexParameters();
                        List<object> args = new List<object>();
                        for (int n = 0; n < prmInfo.Length; n++)
                        {
                            object val = spec.Parms[n].Evaluate();
                            // convert parameter[s] to whatever parameter wants and go
                            val = Convert.ChangeType(val, prmInfo[n].ParameterType, _ci);
                            args.Add(val);
                        }
                        obj = spec.PropertyInfoItem.GetValue(obj, args.ToArray());
                    }
                }
            }
            // A null starting object yields null without any errors being recorded.
            return obj;
        }

        private string GetFieldName(string name)
        {
            // An exact, case-sensitive match against the engine's field names wins first.
            // Otherwise the first alias key, in dictionary order, whose list contains the name is
            // returned. Any other name is returned unchanged for the reflection lookup.
            List<string> columnList = this.ScriptEngine.GetFields();
            Dictionary<string, List<string>> aliases = this.ScriptEngine.GetAliases();

            if (columnList.Contains(name))
            {
                return name;
            }
            foreach (var item in aliases.Keys)
            {
                if (aliases[item].Contains(name))
                {
                    return item;
                }
            }
            return name;
        }
    }

    /// <summary>
    /// One segment of a binding path: the member name, any indexer arguments, and the PropertyInfo
    /// values that BindingExpression fills on first use and then reuses.
    /// </summary>
    internal class BindingInfo
    {
        public BindingInfo(string member, List<Expression> parms)
        {
            Name = member;
            Parms = parms;
        }

        public string Name { get; set; }
        public PropertyInfo PropertyInfo { get; set; }
        public PropertyInfo PropertyInfoItem { get; set; }
        public List<Expression> Parms { get; set; }
    }

    /// <summary>
    /// XObject class
    /// </summary>
    internal class XObjectExpression : Expression, IEnumerable
    {
        /// <summary>
        /// When this value implements IValueObject, its current value is fetched on every Evaluate
        /// instead of being stored once.
        /// </summary>
        object _value;

        internal XObjectExpression(ScriptEngine scriptEngine, object value) : base(scriptEngine)
        {
            _value = value;
        }

        public override object Evaluate()
        {
            IValueObject vo = _value as IValueObject;
            if (vo != null) return vo.GetValue();
            return _value;
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerable e = _value as IEnumerable;
            // Returns null, not an empty enumerator, when the wrapped value is not enumerable.
            return e == null ? null : e.GetEnumerator();
        }
    }

    /// <summary>
    /// In Expression
    /// </summary>
    internal class InExpression : Expression
    {
        /// <summary>
        /// The left operand, compared with each list entry through Expression.CompareTo, so entries
        /// are converted to the left value's type.
        /// </summary>
        Expression _left;
        List<Expression> _rightParms;

        public InExpression(ScriptEngine scriptEngine, List<Expression> parms, Expression exprLeft)
            : base(scriptEngine)
        {
            _rightParms = parms;
            _left = exprLeft;
        }

        public override object Evaluate()
        {
            // The scan stops at the first equal entry, and an empty list gives false. For example,
            // 2 In (1, "2") converts "2" to 2.0 and returns true. An entry that fails conversion
            // records a ComparisonError and counts as not equal.
            foreach (Expression item in _rightParms)
            {
                if (_left.CompareTo(item) == 0) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Function definition class.
    /// </summary>
    internal class FunctionDefinition
    {
        /// <summary>
        /// The function stored here receives unevaluated argument nodes, as FunctionExpression
        /// passes them. The min and max counts are only stored here.
        /// </summary>
        public FunctionDefinition(int minArgsCount, int maxArgsCount, ScriptEngineFunction function, ItemType functionType)
        {
            MinArgsCount = minArgsCount;
            MaxArgsCount = maxArgsCount;
            Function = function;
            FunctionType = functionType;
        }


        public int MinArgsCount { get; set; }
        public int MaxArgsCount { get; set; }
        public ScriptEngineFunction Function { get; set; }
        public ItemType FunctionType { get; set; }
    }

    /// <summary>
    /// Custom function definition class.
    /// </summary>
    internal class CustomFunctionDefinition
    {
        /// <summary>
        /// Unlike FunctionDefinition, the function stored here receives already-evaluated argument
        /// values, as CustomFunctionExpression passes them.
        /// </summary>
        public CustomFunctionDefinition(int minArgsCount, int maxArgsCount, Func<List<object>, object> function, ItemType functionType)
        {
            MinArgsCount = minArgsCount;
            MaxArgsCount = maxArgsCount;
            Function = function;
            FunctionType = functionType;
        }
        public int MinArgsCount { get; set; }
        public int MaxArgsCount { get; set; }
        public Func<List<object>, object> Function { get; set; }
        public ItemType FunctionType { get; set; }
    }
}
