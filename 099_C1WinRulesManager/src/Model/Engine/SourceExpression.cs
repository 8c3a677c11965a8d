/*
 * Represents a data field inside a parsed expression. Evaluate reads the field's value through the
 * engine's GetValue, which uses the engine's current row. CompareTo orders two expressions by
 * their evaluated values and converts the other value's type when the types differ. The expression
 * has no child expressions and optimizes to itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CE = C1.CalcEngine.ExpressionEngine;

namespace C1.Win.RulesManager.Model.Engine
{
    internal class SourceExpression : CE.IExpression, IComparable<CE.IExpression>
    {
        /// <summary>
        /// Stored as a one-element object list because the engine's GetValue takes a binding path;
        /// the field name is its only element.
        /// </summary>
        private readonly List<object> _fieldNames;
        private readonly CE.ExpressionEngine _engine;

        internal SourceExpression(CE.ExpressionEngine engine, string fieldName)
        {
            this.Token = new CE.Token(null, CE.TKID.Value, CE.TKTYPE.Name);
            _fieldNames = new List<object>() { fieldName };
            _engine = engine;
        }

        public CE.Token Token { get; }


        public List<CE.IExpression> Expressions
        {
            get { return new List<CE.IExpression>(); }
        }

        public int CompareTo(CE.IExpression other)
        {
            var val1 = Evaluate() as IComparable;
            var val2 = other.Evaluate() as IComparable;

            // Nulls, and values that are not IComparable, sort after real values. A null here
            // gives 1, a null on the other side gives -1, and two nulls give 0.
            if (val1 == null && val2 == null)
            {
                return 0;
            }
            if (val2 == null)
            {
                return -1;
            }
            if (val1 == null)
            {
                return 1;
            }
            if (val1.GetType() != val2.GetType())
            {
                try
                {
                    // Converts the other value to this value's type. For example, 5 against the
                    // string "7" converts "7" to 7, and 5.CompareTo(7) yields -1. If the
                    // conversion fails, the method records an NAK error at position 0 and returns
                    // -1.
                    val2 = Convert.ChangeType(val2, val1.GetType()) as IComparable;
                }
                catch
                {
                    _engine.AddError(0, 0, C1.CalcEngine.ErrorType.NAK);
                    return -1;
                }
            }

            return val1.CompareTo(val2);
        }

        public object Evaluate()
        {
            // Without a data source the field yields null and records no error.
            if (_engine.DataSource == null)
            {
                return null;
            }
            if (_fieldNames.FirstOrDefault() != null)
            {
                return _engine.GetValue(_fieldNames);
            }

            AddError();
            return null;
        }

        private void AddError()
        {
            var fieldName = _fieldNames.FirstOrDefault()?.ToString();
            int idx = 0;
            string exp = _engine.Expression;
            // Checks each occurrence of the name in the expression text and adds a NAME error
            // spanning that occurrence when the characters around it count as splitters.
            while ((idx = exp.IndexOf(fieldName, idx)) != -1)
            {
                bool isStart = true;
                bool isEnd = true;
                if (idx > 0)
                {
                    isStart = exp.IsSplitter(idx - 1);
                }
                int fin = idx + fieldName.Length;
                if (fin + 1 < exp.Length)
                {
                    isEnd = exp.IsSplitter(fin);
                }
                if (isStart & isEnd)
                {
                    _engine.AddError(idx, fieldName.Length, C1.CalcEngine.ErrorType.NAME);
                }
                idx++;
            }
        }

        public CE.IExpression Optimize()
        {
            return this;
        }
    }
}
