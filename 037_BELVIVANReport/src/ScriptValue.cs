/*
 * A value that is either a constant of type T or a script expression text evaluated lazily through
 * the owner's script context. A string starting with "=" becomes an expression when set through
 * IScriptValue or the string conversions, and ToString writes it back with the same prefix.
 * _hasValue tells whether _value is current: a Value read calculates on demand and caches both the
 * result and the compiled form, but the form is parsed again when it depends on two-pass
 * identifiers. ResetValue forces a recalculation, Deinit also drops the compiled form, and Clear
 * returns to an empty constant. The subclasses for string, object and enum types supply conversion
 * and serialization.
 */
using System;
using BELVIVAN.Report.ScriptEngine;
using System.Globalization;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Base for script value
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract partial class ScriptValue<T> : IC1Serializable, IScriptValue, IReadonlyScriptValue
    {
        /// <summary>
        /// Marks expression text; for example, "=1+2" stores the expression "1+2".
        /// </summary>
        internal static string s_ExpressionPrefix = "=";
        /// <summary>
        /// A quote placed before "=" escapes a literal. For example, "'=x" gives the string
        /// constant "=x", and ScriptStringValue.ValueToString adds the quote back.
        /// </summary>
        internal static string s_SpecialPrefix = "'";

        private IScriptContextProvider _owner;
        private bool _isExpression;
        /// <summary>
        /// False means _value is stale, and the next Value read runs Calculate.
        /// </summary>
        private bool _hasValue;
        private string _expression;
        private ExpressionInfo _compiledExpression;
        /// <summary>
        /// Set after Parse returned null, so later reads skip parsing until Expression is set or
        /// Deinit or Clear runs.
        /// </summary>
        private bool _compilationFailed;

        /// <summary>
        /// Internal so that subclass serialization reads the stored value directly, without
        /// triggering Calculate.
        /// </summary>
        internal T _value;

        internal const string c_propExpression = "Expression";
        internal const string c_propValue = "Value";

        /// <summary>
        /// Starts as a constant default(T) that needs no calculation.
        /// </summary>
        internal ScriptValue() : base()
        {
            _isExpression = false;
            _hasValue = true;
            _value = default(T);
        }

        /// <summary>
        /// Without an owner, a change goes unreported.
        /// </summary>
        private void OnChanged()
        {
            if (_owner != null)
            {
                _owner.OnChanged(this);
            }
        }

        /// <summary>
        /// The default conversion is a plain cast; subclasses override it with their own rules.
        /// </summary>
        internal virtual T ObjectToValue(object value)
        {
            return (T)value;
        }

        internal bool IsParameterReferenced(ReportParameter rp)
        {
            // Only an expression can reference a parameter; StringParser.ContainsIdent searches
            // its text for rp's name.
            return _isExpression && StringParser.ContainsIdent(_expression, rp.Name);
        }

        internal void Deinit()
        {
            // ResetValue marks an expression stale, then the compiled form and failure flag are
            // dropped so the next read parses again.
            ResetValue();
            _compiledExpression = null;
            _compilationFailed = false;
        }

        internal void ResetValue()
        {
            // A constant is left alone, since its stored value is already the result.
            if (_isExpression)
            {
                _hasValue = false;
                _value = default(T);
                // need to recompile expression to resolve what parameters it depends on
                if (DependOnTwoPassIdentifiers)
                    _compiledExpression = null;
            }
        }

        /// <summary>
        /// Returns to the constructor's state: constant default(T), no expression text and no
        /// cached compile.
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
        /// A null argument throws. Otherwise the method returns false without copying when the
        /// argument Equals this instance, and copies and returns true in every other case.
        /// </summary>
        internal bool SetProp(ScriptValue<T> value)
        {
            if (value == null)
                throw new ArgumentException();
            if (Equals(value))
                return false;
            AssignFrom(value);
            return true;
        }

        /// <summary>
        /// For a constant the subclass compares against defValue, while for an expression any
        /// non-empty text is saved.
        /// </summary>
        internal bool ShouldSerialize(T defValue)
        {
            if (!_isExpression)
                return ShouldSerializeValue(defValue);
            return !string.IsNullOrEmpty(_expression);
        }

        /// <summary>
        /// Ends with _hasValue true on every path, so a missing or failing expression yields
        /// default(T) instead of retrying on each read. The compiled form is reused across calls
        /// unless it depends on two-pass identifiers, in which case it is parsed again.
        /// </summary>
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
                if (_compiledExpression == null || _compiledExpression.DependOnTwoPassIdentifiers)
                {
                    _compiledExpression = _owner.ScriptContext.Parse(_expression);
                    if (_compiledExpression == null)
                    {
                        _compilationFailed = true;
                        _value = default(T);
                        _hasValue = true;
                        return;
                    }
                }
                object obj;
                // The raw result passes through ObjectToValue, so the enum subclass can throw here
                // for a value it cannot convert.
                _owner.ScriptContext.Evaluate(_compiledExpression.Expression, default(T), out obj);
                _value = ObjectToValue(obj);
            }
            _hasValue = true;
        }

        internal abstract string ValueToString(T value);
        internal abstract bool ShouldSerializeValue(T defValue);
        internal abstract void SerializeValue(C1WriterBase writer);
        internal abstract T DeserializeValue(C1ReaderBase reader);

        /// <summary>
        /// The owner supplies the script context and receives change callbacks; setting it raises
        /// no change.
        /// </summary>
        internal IScriptContextProvider Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        internal bool DependOnTwoPassIdentifiers
        {
            get
            {
                return _compiledExpression != null && _compiledExpression.DependOnTwoPassIdentifiers;
            }
        }

        /// <summary>
        /// Requires a compiled expression to be present.
        /// </summary>
        internal Expression CompiledExpression
        {
            get
            {
                return _compiledExpression.Expression;
            }
        }

        /// <summary>
        /// Assigns properties of another instance to this one.
        /// </summary>
        /// <param name="source">Source instance</param>
        public void  AssignFrom(ScriptValue<T> source)
        {
            // Copies the mode, text, cached value and failure flag, but not the owner. The
            // compiled form is rebuilt on the next calculation, and no change callback is raised.
            _isExpression = source._isExpression;
            _hasValue = source._hasValue;
            _expression = source._expression;
            _compilationFailed = source._compilationFailed;
            _value = source._value;
            _compiledExpression = null; // to recompile
        }

        /// <summary>
        /// See base.
        /// </summary>
        public override string ToString()
        {
            // Expressions come back with their "=" prefix, so the Expression "1+2" gives "=1+2".
            return _isExpression ? s_ExpressionPrefix + _expression : ValueToString(_value);
        }

        #region Object model (Properties)
        /// <summary>
        /// Gets/sets IsExpression property.
        /// </summary>
        public bool IsExpression
        {
            get { return _isExpression; }
            set
            {
                // Switching to expression mode clears the value and marks it stale. Switching back
                // to constant leaves _value and _hasValue as they are.
                if (_isExpression == value)
                    return;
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
        /// Gets/sets Expression property.
        /// </summary>
        public string Expression
        {
            get { return _expression; }
            set
            {
                // Setting the same text while already in expression mode does nothing. Any other
                // assignment, even the same text on a constant, switches to expression mode and
                // drops the cached compile and failure flag.
                if (_isExpression && _expression == value)
                    return;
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
        /// Gets/sets Value property.
        /// </summary>
        public T Value
        {
            get
            {
                // The first read after a change or reset runs Calculate, and later reads return
                // the cached _value.
                if (!_hasValue)
                {
                    Calculate();
                }
                return _value;
            }
            set
            {
                // An equal constant is ignored. Assigning to an expression always turns it into a
                // constant, even with an equal value, and the old text stays in _expression.
                if (!_isExpression && Utils.AreObjectsEqual(_value, value))
                    return;

                _hasValue = true;
                _isExpression = false;
                _value = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Gets value as string.
        /// </summary>
        public string ValueAsString
        {
            get
            {
                // Reads Value, so this can trigger a calculation.
                return ValueToString(Value);
            }
        }
        #endregion // Object model (properties)

        #region Object model (operators)
        /// <summary>
        /// Implicit conversion operator to string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static implicit operator string(ScriptValue<T> value)
        {
            // Gives the ToString form, so expressions keep their "=" prefix.
            return value.ToString();
        }
        #endregion // Object model (operators)

        #region IC1Serializable
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            // Exactly one property is written: either the expression text or the subclass's
            // constant form.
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
            // With no property nothing changes. Only the first property is read, matching the
            // single property Serialize writes, and any name other than Expression is taken as the
            // value.
            if (!reader.ReadProp())
            {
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
            // In both cases the compile cache is dropped, so a loaded expression is parsed on its
            // first read.
            _compiledExpression = null;
            _compilationFailed = false;
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion

        /// <summary>
        /// A string starting with "=" becomes an expression without the prefix. Everything else,
        /// including "'=x", goes through ObjectToValue as a constant, so the quote escape does not
        /// apply on this path.
        /// </summary>
        void IScriptValue.SetValue(object value, ScriptEngine.ScriptEngine scriptEngine)
        {
            var str = value as string;
            if (!string.IsNullOrEmpty(str) && str.StartsWith(s_ExpressionPrefix))
            {
                Expression = str.Substring(1);
            }
            else
            {
                Value = ObjectToValue(value);
            }
        }

        object IReadonlyScriptValue.GetValue()
        {
            return Value;
        }
    }

    /// <summary>
    /// Represents string value which may be defined as an expression.
    /// </summary>
    public class ScriptStringValue : ScriptValue<string>
    {
        /// <summary>
        /// Adds a quote to a constant that starts with "=". For example, "=5" becomes "'=5", so the
        /// implicit string conversion reads it back as a constant and not as an expression.
        /// </summary>
        internal override string ValueToString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value.StartsWith(s_ExpressionPrefix))
            {
                return s_SpecialPrefix + value;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Null stays null, and any other object is stored as its ToString text.
        /// </summary>
        internal override string ObjectToValue(object value)
        {
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// With an empty default, null and "" count as equal, so neither is saved. With any other
        /// default, every difference is saved.
        /// </summary>
        internal override bool ShouldSerializeValue(string defValue)
        {
            if (string.IsNullOrEmpty(defValue))
                return !string.IsNullOrEmpty(_value);
            return _value != defValue;
        }

        internal override void SerializeValue(C1WriterBase writer)
        {
            writer.WriteString(c_propValue, _value);
        }

        internal override string DeserializeValue(C1ReaderBase reader)
        {
            return reader.ReadString();
        }

        #region Object model
        /// <summary>
        /// Conversion from string.
        /// </summary>
        /// <param name="value">String value.</param>
        /// <returns></returns>
        public static implicit operator ScriptStringValue(string value)
        {
            // Empty input gives an empty constant. "=a" becomes the expression "a", "'=a" becomes
            // the constant "=a" once the quote is dropped, and any other text becomes a constant
            // unchanged.
            if (string.IsNullOrEmpty(value))
                return new ScriptStringValue();
            if (value.StartsWith(s_ExpressionPrefix))
            {
                return new ScriptStringValue() { Expression = value.Substring(1) };
            }
            else if (value.StartsWith(s_SpecialPrefix + s_ExpressionPrefix))
            {
                return new ScriptStringValue() { Value = value.Substring(1) };
            }
            else
            {
                return new ScriptStringValue() { Value = value };
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents object value which may be defined as an expression.
    /// </summary>
    public class ScriptObjectValue : ScriptValue<object>
    {
        internal override string ValueToString(object value)
        {
            // Formats through the script engine with the invariant culture, so the output does not
            // vary with the current culture; null stays null.
            return value == null ? null : ScriptEngineContext.ValueToString(value, CultureInfo.InvariantCulture);
        }

        internal override object ObjectToValue(object value)
        {
            // Any object is accepted unchanged.
            return value;
        }

        internal override bool ShouldSerializeValue(object defValue)
        {
            return !Utils.AreObjectsEqual(_value, defValue);
        }

        internal override void SerializeValue(C1WriterBase writer)
        {
            writer.WriteObject(c_propValue, _value, false, true, false);
        }

        internal override object DeserializeValue(C1ReaderBase reader)
        {
            return reader.ReadObject(null);
        }

        #region Object model
        /// <summary>
        /// Conversion from string.
        /// </summary>
        /// <param name="value">String value.</param>
        /// <returns></returns>
        public static implicit operator ScriptObjectValue(string value)
        {
            // Follows the same rules as the string conversion, and constants stay strings, so "5"
            // is stored as the string "5" and not as a number.
            if (string.IsNullOrEmpty(value))
                return new ScriptObjectValue();
            if (value.StartsWith(s_ExpressionPrefix))
            {
                return new ScriptObjectValue() { Expression = value.Substring(1) };
            }
            else if (value.StartsWith(s_SpecialPrefix + s_ExpressionPrefix))
            {
                return new ScriptObjectValue() { Value = value.Substring(1) };
            }
            else
            {
                return new ScriptObjectValue() { Value = value };
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents enum value which may be defined as an expression.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ScriptEnumValue<T> : ScriptValue<T> where T: struct
    {
        internal override string ValueToString(T value)
        {
            return value.ToString();
        }

        internal override T ObjectToValue(object value)
        {
            // Accepts an instance of T, a member name matched case-insensitively, or a number
            // whose integer part is a defined member; for example, 2.7 truncates to 2. An unknown
            // name throws InvalidString, and any other input throws InvalidValue.
            if (value is T)
            {
                return (T)value;
            }
            else
            {
                var str = value as string;
                if (str != null)
                {
                    T res;
                    if (Enum.TryParse<T>(str, true, out res))
                        return res;
                    throw new Exception(string.Format(BELVIVAN.Document.Strings.InvalidString, str, typeof(T)));
                }
                double v;
                if (Utils.TryAsNumber(value, out v))
                {
                    var i = (int)v;
                    if (Enum.IsDefined(typeof(T), i))
                    {
                        return (T)Enum.ToObject(typeof(T), i);
                    }
                }
            }
            throw new Exception(string.Format(Strings.InvalidValue, Utils.ValueToString(value), typeof(T)));
        }

        internal override bool ShouldSerializeValue(T defValue)
        {
            // Saved whenever the value differs from the given default.
            return !_value.Equals(defValue);
        }

        internal override void SerializeValue(C1WriterBase writer)
        {
            writer.WriteObject(c_propValue, _value, false, true, false);
        }

        internal override T DeserializeValue(C1ReaderBase reader)
        {
            // The object read is cast straight to T.
            return (T)reader.ReadObject(null);
        }

        #region Object model
        /// <summary>
        /// Conversion from string.
        /// </summary>
        /// <param name="value">String value.</param>
        /// <returns></returns>
        public static implicit operator ScriptEnumValue<T>(string value)
        {
            // Unlike the string and object types, empty input throws here. Parsing on this path is
            // case-sensitive, unlike ObjectToValue, and has no quote escape.
            if (string.IsNullOrEmpty(value))
                throw new Exception(string.Format(BELVIVAN.Document.Strings.InvalidString, value, typeof(T)));
            if (value.StartsWith(s_ExpressionPrefix))
            {
                return new ScriptEnumValue<T>() { Expression = value.Substring(1) };
            }
            else
            {
                T res;
                if (Enum.TryParse<T>(value, out res))
                    return new ScriptEnumValue<T>() { Value = res };
                throw new Exception(string.Format(BELVIVAN.Document.Strings.InvalidString, value, typeof(T)));
            }
        }

        /// <summary>
        /// Conversion from enum.
        /// </summary>
        /// <param name="value">Enum value.</param>
        /// <returns></returns>
        public static implicit operator ScriptEnumValue<T>(T value)
        {
            // Wraps a plain enum value as a constant.
            return new ScriptEnumValue<T>() { Value = value };
        }
        #endregion
    }
}
