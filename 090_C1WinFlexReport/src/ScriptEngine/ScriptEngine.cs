/*
 * Builds and evaluates a tree of expression nodes for a VB-style script language, plus the
 * exception type used to report script errors. Each node keeps the ScriptEngine it runs against
 * and the token that chose it. Evaluate works recursively: a node evaluates its children first and
 * then applies the operator or function selected by the token id. Type conversion, string
 * conversion and comparison are delegated to the engine. PrepareForSecondPass walks the whole tree
 * and rebinds every node to another engine, children before parents. Logical results mostly follow
 * the VB convention of -1 for true and 0 for false.
 */
using System;
using System.Collections;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class ScriptException : Exception
    {
        public ScriptException(string msg) : base(msg)
        {
        }
        public ScriptException(string fmt, params object[] args) : this(string.Format(fmt, args))
        {
        }
        /// <summary>
        /// A non-empty token produces a message that names the token along with the line and
        /// column, and an empty token produces a position-only message; token must not be null
        /// because its Length is read first.
        /// </summary>
        public ScriptException(string msg, string token, int line, int column) : this(token.Length > 0 ? string.Format(Strings.ScriptEngineNearErrorPos, token, line, column) : string.Format(Strings.ScriptEngineErrorPos, line, column))
        {
        }
    }
    /// <summary>
    /// Base node: evaluating it returns the token's literal, and any token that is not a literal is
    /// rejected. Subclasses replace Evaluate with operator and function logic but share the engine
    /// reference and token stored here.
    /// </summary>
    internal class Expression
    {
        internal int _argPassType;
        protected ScriptEngine m_Script;
        protected Token m_Token;
        string _text;
        internal Expression(ScriptEngine script)
        {
            m_Script = script;
        }
        internal Expression(ScriptEngine script, Token tk)
        {
            m_Script = script;
            m_Token = tk;
        }
        /// <summary>
        /// At this level the node only switches to the new engine, and firstPassData is not read;
        /// overrides forward the call to their children before calling this, so the whole tree ends
        /// up bound to secondPassEngine.
        /// </summary>
        public virtual void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
        {
            m_Script = secondPassEngine;
        }
        /// <summary>
        /// Only literal tokens are valid here; an operator or function token reaching the base
        /// class means the node was built with the wrong type, so it throws instead of returning
        /// something misleading.
        /// </summary>
        public virtual object Evaluate()
        {
            if (m_Token._type != TKTYPE.LIT)
                throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);

            return m_Token._literal;
        }
        /// <summary>
        /// Assumes a token with a literal is present; nodes built with the script-only constructor
        /// have no token.
        /// </summary>
        public override string ToString()
        {
            return m_Token._literal.ToString();
        }
        /// <summary>
        /// Read from whichever engine is bound at the moment, so after PrepareForSecondPass it
        /// reports the second engine's culture.
        /// </summary>
        public System.Globalization.CultureInfo Culture
        {
            get { return m_Script.Culture; }
        }
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
    internal class UnaryExpression : Expression
    {
        internal Expression _expr;

        internal UnaryExpression(ScriptEngine script, Token tk, Expression expr) : base(script, tk)
        {
            _expr = expr;
        }

        public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
        {
            _expr.PrepareForSecondPass(firstPassData, secondPassEngine);
            base.PrepareForSecondPass(firstPassData, secondPassEngine);
        }
        /// <summary>
        /// The operand is always evaluated first. Unary plus only converts to double, and minus
        /// negates that double. For a non-bool value Not truncates it to int and complements its
        /// bits, which turns the VB truth values into each other: -1 becomes 0, 0 becomes -1, and 5
        /// becomes -6.
        /// </summary>
        public override object Evaluate()
        {
            object val = _expr.Evaluate();
    		switch (m_Token._id)
    		{
				case TKID.ADD:
					return m_Script.ToDbl(val);

                case TKID.SUBTRACT:
                    return -m_Script.ToDbl(val);

                case TKID.NOT:
                    if (val is bool)
                        return (!(bool)val);

                    return (~(int)m_Script.ToDbl(val));
            }

            // Any other token id cannot form a unary expression.
            throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
        }
    }
    /// <summary>
    /// Leaf node with no token that always evaluates to -1 and inherits the base rebinding in
    /// PrepareForSecondPass.
    /// </summary>
    internal class CountAllExpression : Expression
    {
        internal CountAllExpression(ScriptEngine script) : base(script) { }
        public override object Evaluate() { return -1; }
    }
    /// <summary>
    /// Infix operator node; both children are evaluated before the operator is applied, so And and
    /// Or do not short-circuit.
    /// </summary>
    internal class BinaryExpression : Expression
    {
        internal Expression _left;
        internal Expression _right;

        internal BinaryExpression(ScriptEngine script, Token tk, Expression exprLeft, Expression exprRight) : base(script, tk)
        {
            _left = exprLeft;
            _right = exprRight;
        }

        /// <summary>
        /// Text form used by concatenation: null and DBNull contribute nothing, a DateTime is
        /// formatted with the "Short Date" pattern in this node's culture, and every other value
        /// goes through the engine's ValueToString.
        /// </summary>
        string ConcatString(object o)
        {
            if (o == null || o == DBNull.Value)
                return string.Empty;

            if (o is DateTime)
                return C1.Win.Document.Utils.FormatValueC1Report("Short Date", Culture, o);

            return m_Script.ValueToString(o);
        }
        /// <summary>
        /// Turns a three-way comparison result into a VB truth value for the given operator. For
        /// example GE with cmp 0 gives -1 and LT with cmp 1 gives 0. Non-comparison ids throw.
        /// </summary>
        int Compare(TKID id, int cmp)
        {
            switch (id)
    		{
				case TKID.GT:
                    return cmp > 0 ? -1 : 0;
				case TKID.LT:
                    return cmp < 0 ? -1 : 0;
				case TKID.GE:
                    return cmp >= 0 ? -1 : 0;
				case TKID.LE:
					return cmp <= 0 ? -1 : 0;
				case TKID.EQ:
					return cmp == 0 ? -1 : 0;
				case TKID.NE:
					return cmp != 0 ? -1 : 0;
			}

            throw new Exception(Strings.ScriptEngineExceptionBadToken);
        }
        public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
        {
            _left.PrepareForSecondPass(firstPassData, secondPassEngine);
            _right.PrepareForSecondPass(firstPassData, secondPassEngine);
            base.PrepareForSecondPass(firstPassData, secondPassEngine);
        }
        /// <summary>
        /// The result type depends on the operator: And and Or give int, comparisons give -1 or 0,
        /// arithmetic gives double, and concatenation gives string.
        /// </summary>
        public override object Evaluate()
        {
            object left = _left.Evaluate();
            object right = _right.Evaluate();
            TKID id = m_Token._id;
			switch (id)
			{
				// Bitwise on ints, which also works as logical And/Or for VB truth values: -1 & 0
				// is 0 and -1 | 0 is -1.
				case TKID.AND:
					return (m_Script.ToInt(left) & m_Script.ToInt(right));

				case TKID.OR:
					return (m_Script.ToInt(left) | m_Script.ToInt(right));

				case TKID.GT:
				case TKID.LT:
				case TKID.GE:
				case TKID.LE:
				case TKID.EQ:
				case TKID.NE:
					{
						double dLeft, dRight;
						// When both sides convert to double they are compared numerically through
						// the sign of their difference, so 2 compared with 10 orders as a number
						// and not as text. Otherwise the engine's general Compare decides.
						if (m_Script.TryToDbl(left, false, out dLeft) && m_Script.TryToDbl(right, false, out dRight))
							return Compare(m_Token._id, Math.Sign(dLeft - dRight));
						return Compare(m_Token._id, m_Script.Compare(left, right));
					}

				case TKID.ADD:
					{
                        // Addition has two modes. With the report option AddOperatorAsInC1Report
                        // set, any string operand forces concatenation and everything else is
                        // summed with ToDbl. Otherwise numbers are summed when both sides convert,
                        // and anything else is concatenated. For example, 2 and 3 give 5.0 in
                        // either mode.
                        var context = m_Script.Context as ReportScriptContextBase;
                        if (context != null && context.Report.BehaviorOptions.AddOperatorAsInC1Report)
                        {
                            if (left is string || right is string)
                            {
                                if (left == null) left = string.Empty;
                                if (right == null) right = string.Empty;
                                return ConcatString(left) + ConcatString(right);
                            }
                            return m_Script.ToDbl(left) + m_Script.ToDbl(right);
                        }
                        double dLeft, dRight;
						return (m_Script.TryToDbl(left, false, out dLeft) &&  m_Script.TryToDbl(right, false, out dRight)) ? (dLeft + dRight) : ConcatString(left) + ConcatString(right);
					}

				case TKID.SUBTRACT:
					return m_Script.ToDbl(left) - m_Script.ToDbl(right);

				case TKID.CONCAT:
					return ConcatString(left) + ConcatString(right);

				case TKID.MUL:
					return m_Script.ToDbl(left) * m_Script.ToDbl(right);

				case TKID.DIV:
					return m_Script.ToDbl(left) / m_Script.ToDbl(right);

				// The double quotient is truncated toward zero through an int cast and returned as
				// double: 7 \ 2 gives 3.5, then 3.0, and -7 \ 2 gives -3.0.
				case TKID.DIVINT:
					return (double) (int) (m_Script.ToDbl(left) / m_Script.ToDbl(right));

				// The remainder is taken on doubles and then truncated, with its sign following
				// the left operand: 7.5 Mod 2 gives 1.5, then 1.0, and -7 Mod 3 gives -1.0.
				case TKID.MOD:
					return (double) (int) (m_Script.ToDbl(left) % m_Script.ToDbl(right));

				case TKID.POW:
					return Math.Pow(m_Script.ToDbl(left), m_Script.ToDbl(right));
			}
		    throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
	    }
		/// <summary>
		/// Rebuilds a fully parenthesized infix form from the children and the operator token's
		/// literal, such as "(a+b)", with no spaces added.
		/// </summary>
		public override string ToString()
		{
			return "(" + _left.ToString() + m_Token._literal.ToString() + _right.ToString() + ")";
		}
	}
    /// <summary>
    /// Function-call node. _parms may hold child Expressions or plain values, and Evaluate
    /// dispatches on the token id to the built-in function.
    /// </summary>
    internal class ParmExpression : Expression
    {
        internal ArrayList _parms;

        internal ParmExpression(ScriptEngine script, Token tk, ArrayList parms) : base(script, tk)
        {
            _parms = parms;
        }
        internal ParmExpression(ScriptEngine script) : base(script)
        {
        }
        /// <summary>
        /// An absent parameter list counts as zero arguments, so functions without arguments such
        /// as Now work with _parms null.
        /// </summary>
        public int ParmCnt
        {
            get { return _parms != null ? _parms.Count : 0; }
        }
        /// <summary>
        /// Evaluates the argument each time it is requested. Reading the same index twice runs its
        /// expression twice, and arguments that are never requested are never evaluated. Plain
        /// values are returned unchanged.
        /// </summary>
        public object Parm(int i)
        {
            var val = _parms[i];
            var expr = val as Expression;
            if (expr != null)
                return expr.Evaluate();

            return val;
        }

        public string ParmStr(int i)
        {
            return m_Script.ValueToString(Parm(i));
        }
        public System.DateTime ParmDate(int i)
        {
            return m_Script.ToDateTime(Parm(i));
        }
        public double ParmDbl(int i)
        {
            return m_Script.ToDbl(Parm(i));
        }

        /// <summary>
        /// Returns a double when the argument converts and the original value otherwise, so the
        /// Format* functions below receive either a number or the raw value.
        /// </summary>
        public object ParmTryDbl(int i)
        {
            object val = Parm(i);
            double dbl;
            if (m_Script.TryToDbl(val, true, out dbl))
                return dbl;
            return val;
        }

        public int ParmInt(int i)
        {
            return m_Script.ToInt(Parm(i));
        }

        /// <summary>
        /// Only Expression entries are rebound, because plain values carry no engine reference.
        /// </summary>
        public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
        {
            if (_parms != null)
            {
                for (int i = 0; i < _parms.Count; i++)
                {
                    var expr = _parms[i] as Expression;
                    if (expr != null)
                        expr.PrepareForSecondPass(firstPassData, secondPassEngine);
                }
            }
            base.PrepareForSecondPass(firstPassData, secondPassEngine);
        }

        /// <summary>
        /// Functions with optional arguments switch on ParmCnt. An unsupported argument count
        /// breaks out of the switch and reaches the BadExpression throw at the end, as an unknown
        /// id does.
        /// </summary>
        public override object Evaluate()
        {
            TKID id = m_Token._id;
            switch (id)
			{
				//math
				case TKID.ABS:
					return Math.Abs(ParmDbl(0));
				case TKID.ACOS:
					return Math.Acos(ParmDbl(0));
				case TKID.ASC:
                    // Only the first character of the string is used; an empty or null string is
                    // rejected before it is indexed.
                    string s1 = ParmStr(0);
                    if (string.IsNullOrEmpty(s1))
                        throw new ArgumentException(Strings.ScriptEngineExceptionNonEmptyStringExpected);
					return VBStrings.Asc(s1[0]);
				case TKID.ASIN:
					return Math.Asin(ParmDbl(0));
				case TKID.ATN:
					return Math.Atan(ParmDbl(0));
				case TKID.CBOOL:
					// Any nonzero number becomes -1 and zero becomes 0, matching the truth values
					// the operators produce.
					return (ParmDbl(0) != 0) ? (-1) : 0;
				case TKID.CBYTE:
					return (byte) ParmDbl(0);
				case TKID.CCUR:
					return ParmDbl(0);
				case TKID.CDATE:
					return ParmDate(0);
				case TKID.CDBL:
					return ParmDbl(0);
				case TKID.CINT:
					return ParmInt(0);
				case TKID.CLNG:
					return (long) ParmDbl(0);
				case TKID.CSNG:
					return ParmDbl(0);
				case TKID.CSTR:
					return ParmStr(0);
				case TKID.COS:
					return Math.Cos(ParmDbl(0));
				case TKID.CHR:
					return VBStrings.Chr(ParmInt(0));

				//date/time
				case TKID.DATE:
					// Today's local date with the time set to midnight.
					return System.DateTime.Now.Date;
				case TKID.DATEADD:
					return VBDateAndTime.DateAdd(ParmStr(0), ParmDbl(1), Parm(2), Culture);
				// Omitted trailing arguments default to Sunday as the first day of the week and
				// Jan1 as the first week of the year. Supplied ones are cast from int straight to
				// those enums.
				case TKID.DATEDIFF:
					switch (ParmCnt)
					{
						case 3:
							return VBDateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), Culture, VBDateAndTime.FirstDayOfWeek.Sunday, VBDateAndTime.FirstWeekOfYear.Jan1);
						case 4:
							return VBDateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(3), VBDateAndTime.FirstWeekOfYear.Jan1);
						case 5:
							return VBDateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(3), (VBDateAndTime.FirstWeekOfYear)ParmInt(4));
		            }
                    break;
				case TKID.DATEPART:
					switch (ParmCnt)
					{
						case 2:
							return VBDateAndTime.DatePart(ParmStr(0), Parm(1), Culture, VBDateAndTime.FirstDayOfWeek.Sunday, VBDateAndTime.FirstWeekOfYear.Jan1);
						case 3:
							return VBDateAndTime.DatePart(ParmStr(0), Parm(1), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(2), VBDateAndTime.FirstWeekOfYear.Jan1);
						case 4:
							return VBDateAndTime.DatePart(ParmStr(0), Parm(1), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(2), (VBDateAndTime.FirstWeekOfYear)ParmInt(3));
					}
                    break;
				case TKID.DATESERIAL:
					// The arguments are taken in year, month, day order; values out of range make
					// the DateTime constructor throw.
					return new System.DateTime(ParmInt(0), ParmInt(1), ParmInt(2));
				case TKID.DATEFROMTICKS:
					// The argument is a tick count truncated to long.
					return new System.DateTime((long) ParmDbl(0));
				case TKID.DATEVALUE:
					return ParmDate(0);
				case TKID.DAY:
					return ParmDate(0).Day;
				case TKID.EXP:
					return Math.Exp(ParmDbl(0));
				case TKID.FIX:
                    return Microsoft.VisualBasic.Conversion.Fix(ParmDbl(0));

				//format
				case TKID.FORMAT:
					// With one argument an empty format string is used. In every other accepted
					// count the format comes from the second argument and the value from the
					// first.
					switch (ParmCnt)
					{
						case 1:
							return C1.Win.Document.Utils.FormatValueC1Report(string.Empty, m_Script.Culture, Parm(0));
						case 2:
							return C1.Win.Document.Utils.FormatValueC1Report(ParmStr(1), m_Script.Culture, Parm(0));
						case 3:
							return C1.Win.Document.Utils.FormatValueC1Report(ParmStr(1), m_Script.Culture, Parm(0));
						case 4:
							return C1.Win.Document.Utils.FormatValueC1Report(ParmStr(1), m_Script.Culture, Parm(0));
					}
                    break;
				case TKID.FORMATCURRENCY:
					switch (ParmCnt)
					{
						case 1:
							// Omitted arguments default to 0 digits after the decimal point and
							// UseDefault for each TriState flag. The FormatNumber and
							// FormatPercent cases below use the same defaults.
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, 0, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 2:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1), VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 3:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 4:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), VBStrings.TriState.UseDefault);
						case 5:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), (VBStrings.TriState)ParmInt(4));
                    }
                    break;
				case TKID.FORMATDATETIME:
					switch (ParmCnt)
					{
						case 1:
							return VBStrings.FormatDateTime(ParmDate(0), Culture, VBStrings.DateFormat.GeneralDate);
						case 2:
							return VBStrings.FormatDateTime(ParmDate(0), Culture, (VBStrings.DateFormat)ParmInt(1));
					}
                    break;
				case TKID.FORMATNUMBER:
					switch (ParmCnt)
					{
						case 1:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, 0, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 2:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1), VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 3:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 4:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), VBStrings.TriState.UseDefault);
						case 5:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), (VBStrings.TriState)ParmInt(4));
                    }
                    break;
				case TKID.FORMATPERCENT:
					switch (ParmCnt)
					{
						case 1:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, 0, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 2:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1), VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 3:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), VBStrings.TriState.UseDefault, VBStrings.TriState.UseDefault);
						case 4:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), VBStrings.TriState.UseDefault);
						case 5:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), (VBStrings.TriState)ParmInt(4));
                    }
                    break;
				case TKID.HEX:
				    // The number is truncated to ulong and written as uppercase hexadecimal, so
				    // 255.9 gives "FF".
				    return ((ulong)ParmDbl(0)).ToString("X");
				case TKID.HOUR:
					return ParmDate(0).Hour;
				case TKID.IIF:
					// Any nonzero condition selects the second argument and zero selects the
					// third. Because Parm evaluates on demand, only the selected branch is
					// evaluated.
					return ParmInt(0) == 0 ? Parm(2) : Parm(1);
				case TKID.INPUTBOX:
		        {
		            // Without explicit coordinates the box is placed at one third of the primary
		            // screen size, so a 1920x1080 screen gives 640, 360. The call shows a modal
		            // prompt while the expression is evaluated.
		            var bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
				    switch (ParmCnt)
					{
						case 1:
							return Microsoft.VisualBasic.Interaction.InputBox(ParmStr(0), string.Empty, string.Empty, bounds.Width / 3, bounds.Height / 3);
						case 2:
							return Microsoft.VisualBasic.Interaction.InputBox(ParmStr(0), ParmStr(1), string.Empty, bounds.Width / 3, bounds.Height / 3);
						case 3:
							return Microsoft.VisualBasic.Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), bounds.Width / 3, bounds.Height / 3);
						case 4:
							return Microsoft.VisualBasic.Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), bounds.Height / 3);
						case 5:
							return Microsoft.VisualBasic.Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), ParmInt(4));
					}
                    break;
		        }
		        case TKID.INSTR:
					switch (ParmCnt)
					{
						case 2:
							// With two arguments the search starts at the default position. With
							// three or four, the first argument is the start position and the
							// strings shift one place right. Binary comparison is used unless a
							// fourth argument gives a method.
							return VBStrings.InStr(ParmStr(0), ParmStr(1), Culture, VBStrings.CompareMethod.Binary);
						case 3:
							return VBStrings.InStr(ParmInt(0), ParmStr(1), ParmStr(2), Culture, VBStrings.CompareMethod.Binary);
						case 4:
							return VBStrings.InStr(ParmInt(0), ParmStr(1), ParmStr(2), Culture, (VBStrings.CompareMethod)ParmInt(3));
					}
                    break;
				case TKID.INSTRREV:
					switch (ParmCnt)
					{
						case 2:
							// Without a third argument the start is passed as -1.
							return VBStrings.InStrRev(ParmStr(0), ParmStr(1), Culture, -1, VBStrings.CompareMethod.Binary);
						case 3:
							return VBStrings.InStrRev(ParmStr(0), ParmStr(1), Culture, ParmInt(2), VBStrings.CompareMethod.Binary);
						case 4:
							return VBStrings.InStrRev(ParmStr(0), ParmStr(1), Culture, ParmInt(2), (VBStrings.CompareMethod)ParmInt(3));
					}
                    break;
				case TKID.INT:
					// Floors toward negative infinity, so -2.5 gives -3, whereas Fix truncates
					// toward zero and gives -2.
					return Math.Floor(ParmDbl(0));
				case TKID.ISDATE:
					// The Is* tests return VB truth values. IsEmpty and IsNull run the same null
					// test.
					return m_Script.TryToDateTime(Parm(0), out _) ? (-1) : 0;
				case TKID.ISEMPTY:
					return C1.Win.Document.Utils.IsNull(Parm(0)) ? (-1) : 0;
				case TKID.ISNULL:
					return C1.Win.Document.Utils.IsNull(Parm(0)) ? (-1) : 0;
				case TKID.ISNUMERIC:
					return m_Script.TryToDbl(Parm(0), false, out _) ? (-1) : 0;
				case TKID.ISOBJECT:
                    // Only value types give 0. Strings, other reference objects and null give -1,
                    // because null is not a ValueType.
                    return (Parm(0) is ValueType) ? 0 : -1;

				//string
				case TKID.LCASE:
					return ParmStr(0).ToLower(m_Script.Culture);
				case TKID.LEFT:
					return VBStrings.Left(ParmStr(0), ParmInt(1));
				case TKID.LEN:
					return ParmStr(0).Length;

				case TKID.LOG:
					return Math.Log(ParmDbl(0));

				case TKID.LTRIM:
					return ParmStr(0).TrimStart();

				case TKID.MID:
					switch (ParmCnt)
					{
						case 2:
							return VBStrings.Mid(ParmStr(0), ParmInt(1));
						case 3:
							return VBStrings.Mid(ParmStr(0), ParmInt(1), ParmInt(2));
					}
                    break;
				case TKID.MINUTE:
					return ParmDate(0).Minute;
				case TKID.MONTH:
					return ParmDate(0).Month;
				case TKID.MONTHNAME:
					switch (ParmCnt)
					{
						case 1:
							return Culture.DateTimeFormat.GetMonthName(ParmInt(0));
						case 2:
							// A nonzero second argument selects the abbreviated month name.
							return ParmDbl(1) != 0 ? Culture.DateTimeFormat.GetAbbreviatedMonthName(ParmInt(0)) : Culture.DateTimeFormat.GetMonthName(ParmInt(0));
					}
                    break;
				case TKID.MSGBOX:
					switch (ParmCnt)
					{
						case 1:
							return (int) System.Windows.Forms.MessageBox.Show(ParmStr(0));
						case 2:
		                    var parm2 = Parm(1);
							int flags;
							// With two arguments the second is read as the buttons value if it
							// converts to int and shown with an empty caption; otherwise its text
							// becomes the caption. With three arguments the second is the buttons
							// value and the third is the caption. The clicked DialogResult is
							// returned as an int.
							if (m_Script.TryToInt(parm2, true, out flags))
								return (int)System.Windows.Forms.MessageBox.Show(ParmStr(0), string.Empty, (System.Windows.Forms.MessageBoxButtons)flags);
							else
                                return (int)System.Windows.Forms.MessageBox.Show(ParmStr(0), m_Script.ValueToString(parm2));
						case 3:
							return (int) System.Windows.Forms.MessageBox.Show(ParmStr(0), ParmStr(2), (System.Windows.Forms.MessageBoxButtons)ParmInt(1));
					}
                    break;
				case TKID.NOW:
					return System.DateTime.Now;
				case TKID.OCT:
					return Microsoft.VisualBasic.Conversion.Oct((ulong) ParmDbl(0));
				case TKID.PI:
					return Math.PI;
				case TKID.REPLACE:
					switch (ParmCnt)
					{
						case 3:
							// The defaults are start 1 and count -1, with Binary comparison unless
							// a sixth argument gives a method.
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture, 1, -1, VBStrings.CompareMethod.Binary);
						case 4:
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture, ParmInt(3), -1, VBStrings.CompareMethod.Binary);
						case 5:
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture, ParmInt(3), ParmInt(4), VBStrings.CompareMethod.Binary);
						case 6:
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture, ParmInt(3), ParmInt(4), (VBStrings.CompareMethod)ParmInt(5));
					}
                    break;
				case TKID.RGB:
					// Each component goes through an int and is narrowed to byte before being
					// packed into an OLE color value.
					return C1.Win.Interop.C1Colors.ToOle((byte) ParmInt(0), (byte) ParmInt(1), (byte) ParmInt(2));
				case TKID.ARGB:
					// A single argument is taken as an already packed color value. Three arguments
					// behave like RGB, and four are passed on as alpha, red, green and blue.
					switch (ParmCnt)
					{
						case 1:
							return ParmInt(0);
						case 3:
							return C1.Win.Interop.C1Colors.ToOle((byte) ParmInt(0), (byte) ParmInt(1), (byte) ParmInt(2));
						case 4:
							return C1.Win.Interop.C1Colors.FromArgb((byte) ParmInt(0), (byte) ParmInt(1), (byte) ParmInt(2), (byte) ParmInt(3));
					}
                    break;
				case TKID.RIGHT:
					return VBStrings.Right(ParmStr(0), ParmInt(1));
				case TKID.RND:
					switch (ParmCnt)
					{
						case 0:
							return Microsoft.VisualBasic.VBMath.Rnd();
						case 1:
							return Microsoft.VisualBasic.VBMath.Rnd((float) ParmDbl(0));
					}
                    break;
				case TKID.ROUND:
					switch (ParmCnt)
					{
						case 1:
							// Math.Round uses banker's rounding by default, so 2.5 gives 2 and 3.5
							// gives 4 rather than always rounding up.
							return Math.Round(ParmDbl(0), 0);
						case 2:
							return Math.Round(ParmDbl(0), ParmInt(1));
					}
                    break;
				case TKID.RTRIM:
					return ParmStr(0).TrimEnd();
				case TKID.SECOND:
					return ParmDate(0).Second;
				case TKID.SGN:
				case TKID.SIGN:
					return Math.Sign(ParmDbl(0));
				case TKID.SIN:
					return Math.Sin(ParmDbl(0));
				case TKID.SPACE:
					return new string(' ', ParmInt(0));
				case TKID.SQR:
					return Math.Sqrt(ParmDbl(0));
				case TKID.STRCOMP:
					switch (ParmCnt)
					{
						case 2:
							return string.Compare(ParmStr(0), ParmStr(1), StringComparison.Ordinal);
						case 3:
							// A third argument of 0 keeps the ordinal comparison, and any other
							// value switches to the culture's comparison.
							return ParmInt(2) == 0 ? string.Compare(ParmStr(0), ParmStr(1), StringComparison.Ordinal) : Culture.CompareInfo.Compare(ParmStr(0), ParmStr(1));
					}
                    break;
				case TKID.STRING:
					// The count comes first and the character second, taken from the first
					// character of the second argument's text, so String(3, "ab") gives "aaa".
					return new string(ParmStr(1)[0], ParmInt(0));
				case TKID.TAN:
					return Math.Tan(ParmDbl(0));
				case TKID.TIME:
					return System.DateTime.Now.TimeOfDay;
				case TKID.TIMER:
					// A day holds 864000000000 ticks of 100 ns each. The remainder gives the ticks
					// elapsed today, and dividing by 10^7 turns them into seconds, so noon gives
					// 43200.0.
					return System.DateTime.Now.Ticks % 864000000000L / 10000000.0;
				case TKID.TIMESERIAL:
					return VBDateAndTime.TimeSerial(ParmInt(0), ParmInt(1), ParmInt(2));
				case TKID.TIMEVALUE:
					return VBDateAndTime.TimeValue(ParmStr(0), Culture);
				case TKID.TRIM:
					return ParmStr(0).Trim();
				case TKID.TYPENAME:
					// Returns the full .NET type name, such as "System.String"; the argument must
					// not be null.
					return Parm(0).GetType().ToString();
				case TKID.UCASE:
					return ParmStr(0).ToUpper(m_Script.Culture);
				case TKID.VARTYPE:
		        {
		            var value = Parm(0);
					if (value != null)
		            {
		                // Maps .NET type codes to VB variant codes. 16- and 32-bit integers map to
		                // Short and 64-bit integers to Integer. Null, DBNull, Empty and any
		                // unlisted code give Null.
		                switch (Type.GetTypeCode(value.GetType()))
		                {
		                    case TypeCode.Int16:
		                    case TypeCode.UInt16:
		                    case TypeCode.Int32:
		                    case TypeCode.UInt32:
			                    return (int)Microsoft.VisualBasic.VariantType.Short;
		                    case TypeCode.Int64:
		                    case TypeCode.UInt64:
			                    return (int)Microsoft.VisualBasic.VariantType.Integer;
		                    case TypeCode.Boolean:
			                    return (int)Microsoft.VisualBasic.VariantType.Boolean;
		                    case TypeCode.SByte:
		                    case TypeCode.Byte:
			                    return (int)Microsoft.VisualBasic.VariantType.Byte;
		                    case TypeCode.Char:
		                    case TypeCode.String:
			                    return (int)Microsoft.VisualBasic.VariantType.String;
		                    case TypeCode.DateTime:
			                    return (int)Microsoft.VisualBasic.VariantType.Date;
		                    case TypeCode.DBNull:
			                    return (int)Microsoft.VisualBasic.VariantType.Null;
		                    case TypeCode.Decimal:
			                    return (int)Microsoft.VisualBasic.VariantType.Currency;
		                    case TypeCode.Double:
			                    return (int)Microsoft.VisualBasic.VariantType.Double;
		                    case TypeCode.Single:
			                    return (int)Microsoft.VisualBasic.VariantType.Single;
		                    case TypeCode.Empty:
			                    return (int)Microsoft.VisualBasic.VariantType.Null;
		                    case TypeCode.Object:
			                    return (int)Microsoft.VisualBasic.VariantType.Object;
		                }
		            }
		            return (int)Microsoft.VisualBasic.VariantType.Null;
		        }

		        case TKID.WEEKDAY:
					switch (ParmCnt)
					{
						case 1:
							return VBDateAndTime.Weekday(ParmDate(0), Culture, VBDateAndTime.FirstDayOfWeek.Sunday);
						case 2:
							return VBDateAndTime.Weekday(ParmDate(0), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(1));
					}
                    break;
				case TKID.WEEKDAYNAME:
					switch (ParmCnt)
					{
						case 1:
							return VBDateAndTime.WeekdayName(ParmInt(0), Culture, false, VBDateAndTime.FirstDayOfWeek.Sunday);
						case 2:
							// A nonzero second argument asks for the abbreviated weekday name.
							return VBDateAndTime.WeekdayName(ParmInt(0), Culture, ParmDbl(1) != 0 ? true : false, VBDateAndTime.FirstDayOfWeek.Sunday);
						case 3:
							return VBDateAndTime.WeekdayName(ParmInt(0), Culture, ParmDbl(1) != 0 ? true : false, (VBDateAndTime.FirstDayOfWeek)ParmInt(2));
					}
                    break;
				case TKID.YEAR:
					return ParmDate(0).Year;

				case TKID.CBOOLINVARIANT:
				    {
				        object val = Parm(0);
				        double dbl;
				        // The invariant variants parse with InvariantCulture regardless of the
				        // script culture, and they throw a message containing the offending value
				        // instead of falling back.
				        if (!ScriptEngine.TryToDbl(val, System.Globalization.CultureInfo.InvariantCulture, true, out dbl))
				            throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotBool, ScriptEngine.FormatValue(val)));
				        return (dbl != 0) ? (-1) : 0;
				    }
				case TKID.CBYTEINVARIANT:
				case TKID.CCURINVARIANT:
                case TKID.CDBLINVARIANT:
				case TKID.CINTINVARIANT:
				case TKID.CLNGINVARIANT:
                case TKID.CSNGINVARIANT:
			    {
			        object val = Parm(0);
			        double dbl;
			        if (!ScriptEngine.TryToDbl(val, System.Globalization.CultureInfo.InvariantCulture, true, out dbl))
			            throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(val)));

			        // Byte, Int and Lng narrow the parsed double by casting, while Cur, Dbl and
			        // Sng return the double unchanged.
			        switch (m_Token._id)
			        {
			            case TKID.CBYTEINVARIANT:
			                return (byte)dbl;
			            case TKID.CINTINVARIANT:
			                return (int)dbl;
			            case TKID.CLNGINVARIANT:
			                return (long)dbl;
			            default:
			                return dbl;
			        }
			    }
                case TKID.CDATEINVARIANT:
			    {
			        object val = Parm(0);
			        DateTime dt;
			        if (!ScriptEngineContext.TryToDateTime(val, System.Globalization.CultureInfo.InvariantCulture, out dt))
			            throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotDateTime, ScriptEngine.FormatValue(val)));
			        return dt;
			    }
                case TKID.CSTRINVARIANT:
					return ScriptEngineContext.ValueToString(Parm(0), System.Globalization.CultureInfo.InvariantCulture);
				case TKID.LIKE:
			        {
				        // Only a leading and/or trailing % is treated as a wildcard, and any other
				        // % is matched literally. The result is bool, not -1/0. For example, "abc"
				        // with "%b%" tests Contains("b") and gives true, and a pattern of "%"
				        // alone leaves an empty suffix, which EndsWith matches.
				        var left = ParmStr(0);
				        var right = ParmStr(1);
				        bool wildBegin = right.StartsWith("%");
				        if (wildBegin)
					        right = right.Remove(0, 1);
				        bool wildEnd = right.EndsWith("%");
				        if (wildEnd)
					        right = right.Remove(right.Length - 1, 1);
				        if (wildBegin && wildEnd)
					        return left.Contains(right);
				        if (wildBegin)
					        return left.EndsWith(right);
				        if (wildEnd)
					        return left.StartsWith(right);
				        return right == left;
				    }
                case TKID.IN:
				    {
				        // The first argument is compared with each later one in turn. An Array
				        // argument is searched along its first dimension, and the search returns
				        // true on the first element that compares equal.
				        var val = Parm(0);
				        for (int i = 1; i < ParmCnt; i++)
				        {

				            var iterable = Parm(i);
				            var array = iterable as Array;
				            if (array != null)
				            {
				                int cnt = array.GetLength(0);
				                for (int j = 0; j < cnt; j++)
				                {
				                    if (m_Script.Compare(val, array.GetValue(j)) == 0)
				                        return true;
				                }
				            }
				            else
				            {
				                if (m_Script.Compare(val, iterable) == 0)
				                    return true;
				            }
				        }
				        return false;
                    }
			}

            throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
		}
		/// <summary>
		/// Prints the token literal followed by the arguments in brackets. A literal "Left" with
		/// arguments a and 2 gives "Left[a, 2]", and a call with no arguments prints the literal
		/// alone.
		/// </summary>
		public override string ToString()
		{
			string str = m_Token._literal.ToString();
			for (int i = 0; i < ParmCnt; i++)
			{
				str += (i == 0) ? "[" : ", ";
				str += _parms[i].ToString();
			}
			if (ParmCnt > 0)
				str += "]";
			return str;
		}
	}
}
