/*
 * Holds a report setting that is either a literal value of type T or a script expression evaluated
 * lazily against its owner's script context. _isExpression picks the mode, _hasValue says whether
 * _value is current, and _compilationFailed stops repeated parsing after a failed parse. Reading
 * Value runs Calculate when the result is stale. Calculate parses the expression, evaluates it and
 * converts the result through the subclass's ObjectToValue. Setting Expression or Value switches
 * mode and notifies the owner. Deinit and ResetValue mark results stale between renders. The
 * string form prefixes expressions with "=", and serialization writes either the expression or the
 * literal.
 */
using System;
using SmartAssembly.Attributes;
using System.ComponentModel.Design;
using C1.Win.Document;
using C1.Win.Document.DocGen;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;


#region IDLForReporting

#endregion

namespace C1.Win.FlexReport
{  
    /// <summary>
    /// Defines <see cref="ScriptStringValue"/>, <see cref="ScriptObjectValue"/> or <see cref="ScriptEnumValue{T}"/> to operate with expressions in the report.
    /// </summary>
    /// <typeparam name="T">The value type supporting by the script value.</typeparam>
    public abstract partial class ScriptValue<T> : IC1Serializable, IScriptValue, IReadonlyScriptValue
    {
        #region Properties

        /// <summary>
        /// Supplies the script context for Calculate and receives change notifications; with no
        /// owner an expression evaluates to default(T).
        /// </summary>
        private IScriptContextProvider _owner;
        private bool _isExpression;
        /// <summary>
        /// False only in expression mode while the cached result is stale; the Value getter then
        /// calls Calculate.
        /// </summary>
        private bool _hasValue;
        private string _expression;
        private ExpressionInfo _compiledExpression;
        /// <summary>
        /// Set when Parse returns null, so later reads yield default(T) without parsing again;
        /// cleared by a new expression, Deinit, Clear or deserialization.
        /// </summary>
        private bool _compilationFailed;
        internal T _value;

        // Property names for serialization
        internal const string c_propExpression = "Expression";
        internal const string c_propValue = "Value";

        #endregion
        #region Internal Methods
        internal abstract string ValueToString(T value);
        internal abstract bool ShouldSerializeValue(T defValue);
        internal abstract void SerializeValue(C1WriterBase writer);
        internal abstract T DeserializeValue(C1ReaderBase reader);

        /// <summary>
        /// A new instance is a literal default(T) that counts as already computed.
        /// </summary>
        internal ScriptValue()
        {
            _isExpression = false;
            _hasValue = true;
            _value = default(T);
        }

        private void OnChanged()
        {
            if (_owner != null)
                _owner.OnChanged(this);
        }
        internal virtual T ObjectToValue(Object value)
        {
            return (T)value;
        }

        /// <summary>
        /// Literals never reference parameters; for expressions the expression text is searched for
        /// the parameter's name as an identifier.
        /// </summary>
        internal bool IsParameterReferenced(ReportParameter rp)
        {
            return _isExpression
                && StringParser.ContainsIdent(_expression, rp.Name);
        }

        /// <summary>
        /// Unlike ResetValue alone, this also discards the compiled form and the failure flag, so
        /// the next read parses again from scratch.
        /// </summary>
        internal void Deinit()
        {
            ResetValue();

            _compiledExpression = null;
            _compilationFailed = false;
        }

        /// <summary>
        /// Literals are untouched. For expressions the result is marked stale, and a compiled form
        /// that depends on two-pass identifiers is dropped too.
        /// </summary>
        internal void ResetValue()
        {
            if (_isExpression)
            {
                _hasValue = false;
                _value = default(T);
                if (DependOnTwoPassIdentifiers)
                {
                    _compiledExpression = null;
                }
            }
        }

        /// <summary>
        /// Returns to the constructor's state: a computed literal default(T) with no expression.
        /// </summary>
        internal void Clear()
        {
            _expression = null;
            _compiledExpression = null;
            _compilationFailed = false;
            _isExpression = false;
            _hasValue = true;
            _value = default(T);
        }

        /// <summary>
        /// Null throws ArgumentException; an equal value returns false without copying, so callers
        /// raise change events only on a real change.
        /// </summary>
        internal bool SetProp(ScriptValue<T> value)
        {
            if (value == null)
            {
                throw new ArgumentException();
            }
            else if (Equals(value))
            {
                return false;
            }
            
            AssignFrom(value);
            return true;
        }

        /// <summary>
        /// In expression mode the default is ignored and any non-empty expression text is written.
        /// </summary>
        internal bool ShouldSerialize(T defValue)
        {
            if (!_isExpression)
            {
                return ShouldSerializeValue(defValue);
            }
            else
            {
                return !string.IsNullOrEmpty(_expression);
            }
        }

        internal void Calculate()
        {
            if (_owner == null || string.IsNullOrEmpty(_expression))
            {
                _value = default(T);
            }
            else if (_compilationFailed)
            {
                _value = default(T);
            }
            else
            {
                // A compiled form is reused across reads unless it depends on two-pass
                // identifiers, in which case it is parsed again on every evaluation.
                if (_compiledExpression == null || _compiledExpression.DependOnTwoPassIdentifiers)
                {
                    _compiledExpression = _owner.ScriptContext.Parse(_expression);
                    if (_compiledExpression == null)
                    {
                        _compilationFailed = true;
                        _value = default(T);
                        // Marking the result as present stops the getter from retrying a parse
                        // that already failed.
                        _hasValue = true;
                        return;
                    }
                }

                _owner.ScriptContext.Evaluate(_compiledExpression.Expression, default(T), out object value);
                _value = ObjectToValue(value);
            }

            _hasValue = true;
        }
        #endregion
        #region Object Model
        internal IScriptContextProvider Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        internal bool DependOnTwoPassIdentifiers
        {
            get { return _compiledExpression != null && _compiledExpression.DependOnTwoPassIdentifiers; }
        }

        /// <summary>
        /// Usable only after Calculate has compiled the expression; until then _compiledExpression
        /// is null.
        /// </summary>
        internal ScriptEngine.Expression CompiledExpression
        {
            get { return _compiledExpression.Expression; }
        }

        /// <summary>
        /// The subclasses' string conversions accept this character in front of "=" to keep a
        /// literal that starts with "=", dropping the first character.
        /// </summary>
        internal static string s_SpecialPrefix = "'";

        /// <summary>
        /// Assigns properties from another object to this object.
        /// </summary>
        public void AssignFrom(ScriptValue<T> source)
        {
            // The owner is not copied and no change event is raised; the compiled form is dropped
            // so the copy parses again in its own owner's context.
            _isExpression = source._isExpression;
            _hasValue = source._hasValue;
            _expression = source._expression;
            _compilationFailed = source._compilationFailed;
            _value = source._value;

            _compiledExpression = null;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // For example, an expression "Total" yields "=Total", while a literal is formatted by
            // the subclass.
            if (!_isExpression)
            {
                return ValueToString(_value);
            }

            return s_ExpressionPrefix + _expression;
        }

        /// <summary>        
        /// IsExpression
        /// </summary>
        public bool IsExpression
        {
            get { return _isExpression; }
            set
            {
                if (_isExpression == value)
                {
                    return;
                }

                _isExpression = value;
                if (_isExpression)
                {
                    _value = default(T);
                    _hasValue = false;
                }

                OnChanged();
            }
        }

        /// <summary>        
        /// Expression or value in string representation.
        /// </summary>
        public string Expression
        {
            get { return _expression; }
            // Repeating the same text in expression mode is a no-op; any other assignment,
            // including a literal switching to expression mode, empties the cached result.
            set
            {
                if (_isExpression && _expression == value)
                {
                    return;
                }

                _expression = value;
                _compiledExpression = null;
                _compilationFailed = false;
                _hasValue = false;
                _isExpression = true;
                _value = default(T);

                OnChanged();
            }
        }

        /// <summary>        
        /// Expression result or value which is used during rendering
        /// </summary>
        public T Value
        {
            get
            {
                if (!_hasValue)
                    Calculate();

                return _value;
            }
            set
            {
                // In expression mode an equal value still switches to literal mode; the old
                // expression text stays stored but is no longer used.
                if (!_isExpression && Utils.AreObjectsEqual(_value, value))
                {
                    return;
                }

                _hasValue = true;
                _isExpression = false;
                _value = value;

                OnChanged();
            }
        }

        /// <summary>        
        /// String representation of value.
        /// </summary>
        public string ValueAsString
        {
            get
            {
                // May trigger evaluation of the expression.
                return ValueToString(Value);
            }
        }

        #endregion

        #region Conversions
        /// <summary>
        /// implicit cast provides the string representation of the script value.
        /// </summary>
        /// <param name="value">The script value to convert.</param>
        /// <returns>The value, or the expression prefixed with "=".</returns>
        public static implicit operator string(ScriptValue<T> value)
        {
            return value.ToString();
        }

        #endregion
        #region IC1Serializable Members

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            // Exactly one property is written: the expression text or the subclass's literal.
            if (_isExpression)
            {
                writer.WriteString(c_propExpression, _expression);
            }
            else
            {
                SerializeValue(writer);
            }
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // Only the first property is read; an empty object leaves the current state as it was.
            if (!reader.ReadProp())
            {
                // empty props
                return;
            }

            if (reader.PropName == c_propExpression)
            {
                _expression = reader.ReadString();
                _isExpression = true;

                _hasValue = false;
                _value = default(T);
            }
            else
            {
                _value = DeserializeValue(reader);
                _isExpression = false;

                _hasValue = true;
                _expression = null;
            }
            _compiledExpression = null;
            _compilationFailed = false;
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        #endregion
        void IScriptValue.SetValue(object value, ScriptEngine.ScriptEngine scriptEngine)
        {
            string strValue = value as string;
            // For example, "=Total" sets Expression to "Total"; any other input, strings included,
            // is converted by ObjectToValue and stored as a literal.
            if (!string.IsNullOrEmpty(strValue) && strValue.StartsWith(s_ExpressionPrefix))
            {
                Expression = strValue.Substring(1);
            }
            else
            {
                Value = ObjectToValue(value);
            }
        }

        object IReadonlyScriptValue.GetValue()
        {
            // Reading through Value evaluates a stale expression first.
            return Value;
        }

        internal static string s_ExpressionPrefix = "=";
    }
}
