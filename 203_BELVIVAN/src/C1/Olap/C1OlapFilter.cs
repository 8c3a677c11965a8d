using System;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.Linq;
using System.Collections;

namespace C1.Olap
{
    /// <summary>
    /// Provides the user an ability to apply filters on values.
    /// </summary>
    public class C1OlapFilter : INotifyPropertyChanged
    {
        //------------------------------------------------------------------------
        #region ** fields

        private C1OlapField _field;
        /// <summary>
        /// Both conditions always exist; an unused one has Operator None or a null Parameter rather
        /// than being null.
        /// </summary>
        private FilterCondition _cond1, _cond2;
        private ValueSet<object> _showValues;
        private IEnumerable _values;
        private int _updating;
        private bool _dirty;
        private bool _andConditions = true;
        /// <summary>
        /// Culture is captured once, when the type is first used, so later changes to the thread
        /// culture do not affect how values are formatted for the list box.
        /// </summary>
        private static CultureInfo _ci = CultureInfo.CurrentCulture;

        #endregion

        //------------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFilter"/> class.
        /// </summary>
        /// <param name="field">The field to which to apply the filter.</param>
        public C1OlapFilter(C1OlapField field)
        {
            _field = field;
            _cond1 = new FilterCondition(this);
            _cond2 = new FilterCondition(this);
            // Condition changes are re-raised as "Condition1" or "Condition2" on the filter, so
            // listeners only need to watch the filter.
            _cond1.PropertyChanged += new PropertyChangedEventHandler(_cond_PropertyChanged);
            _cond2.PropertyChanged += new PropertyChangedEventHandler(_cond_PropertyChanged);
        }

        private void _cond_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(sender == Condition1 ? "Condition1" : "Condition2");
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets a reference to the field to which this <see cref="C1OlapFilter"/> applies.
        /// </summary>
        public C1OlapField Field
        {
            get { return _field; }
        }

        /// <summary>
        /// Gets a value indicating whether the filter evaluates to true for a given value.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Whether the filter evaluates to true for the given value.</returns>
        public bool Apply(object value)
        {
            // A value outside ShowValues is rejected before any condition runs; null values bypass
            // this check and fall through to the conditions.
            if (_showValues != null && value != null && !_showValues.Contains(value))
            {
                return false;
            }
            // When only one condition is set, it decides alone and AndConditions is ignored.
            if (_cond1.Operator == ConditionOperator.None)
            {
                // With no conditions at all, null is rejected while any other value that passed
                // ShowValues is accepted.
                if (value == null && _cond2.Operator == ConditionOperator.None)
                {
                    return false;
                }
                return _cond2.Apply(value);
            }
            if (_cond2.Operator == ConditionOperator.None)
            {
                return _cond1.Apply(value);
            }
            bool v1 = _cond1.Apply(value);
            bool v2 = _cond2.Apply(value);
            if (!_andConditions)
            {
                // Non-short-circuit operators; both conditions were already evaluated above.
                return v1 | v2;
            }
            return v1 & v2;
        }

        /// <summary>
        /// Clears all filter conditions.
        /// </summary>
        public void Clear()
        {
            Condition1.Clear();
            Condition2.Clear();
            // AndConditions goes back to true because that is its initial value and WriteXml only
            // saves the flag when it is false.
            AndConditions = true;
            ShowValues = null;
        }

        /// <summary>
        /// Conditions are rebuilt so that they point at the new filter. Because the new conditions
        /// get no PropertyChanged subscription, later changes to them do not raise events on the
        /// clone.
        /// </summary>
        internal C1OlapFilter Clone()
        {
            var result = new C1OlapFilter(Field);
            result._cond1 = new FilterCondition(result, Condition1);
            result._cond2 = new FilterCondition(result, Condition2);
            result.AndConditions = AndConditions;
            result.ShowValues = ShowValues;
            result.Values = Values;
            return result;
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** INotifyPropertyChanged

        /// <summary>
        /// Occurs when a filter is updated.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs" />  that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // While inside BeginUpdate/EndUpdate, notifications are only recorded. EndUpdate then
            // raises one notification with an empty property name.
            if (_updating > 0)
            {
                _dirty = true;
            }
            else
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, e);
                }
                _dirty = false;
            }
        }
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion 

        //------------------------------------------------------------------------
        #region ** internal stuff

        internal void Copy(C1OlapFilter source)
        {
            // Batches the six property sets so listeners see a single change instead of one per
            // property.
            BeginUpdate();
            AndConditions = source.AndConditions;
            Condition1.Operator = source.Condition1.Operator;
            Condition1.Parameter = source.Condition1.Parameter;
            Condition2.Operator = source.Condition2.Operator;
            Condition2.Parameter = source.Condition2.Parameter;
            ShowValues = source.ShowValues;
            EndUpdate();
        }

        #endregion

        //-------------
        #region ** OlapLinkTarget

        /// <summary>
        /// Gets a reference to the <see cref="FilterCondition"/> that defines the first condition in this filter.
        /// </summary>
        public FilterCondition Condition1
        {
            get { return _cond1; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="FilterCondition"/> that defines the second condition in this filter.
        /// </summary>
        public FilterCondition Condition2
        {
            get { return _cond2; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a filter should use ‘and’ or ‘or’ conditions to combine conditions.
        /// </summary>
        public bool AndConditions
        {
            get { return _andConditions; }
            set
            {
                if (value != _andConditions)
                {
                    _andConditions = value;
                    OnPropertyChanged("AndConditions");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the custom filter (<see cref="Condition1"/> and/or <see cref="Condition2"/> properties) is in effect.
        /// </summary>
        public bool IsCustomFilterActive
        {
            get { return Condition1.IsActive || Condition2.IsActive; }
        }

        /// <summary>
        /// Gets a value indicating whether any custom filter or <see cref="ShowValues"/> is in effect.
        /// </summary>
        public bool IsActive
        {
            get { return IsCustomFilterActive || ShowValues != null; }
        }

        /// <summary>
        /// Gets or sets an array of values to include in the view.
        /// </summary>
        public object[] ShowValues
        {
            // Returns a fresh array each time, so callers cannot change the internal set; the
            // order is the set's enumeration order.
            get
            {
                if (_showValues != null)
                {
                    var result = new List<object>();
                    foreach (var item in _showValues)
                    {
                        result.Add(item);
                    }
                    return result.ToArray();
                }
                return null;
            }
            set
            {
                // Order-insensitive comparison, so assigning the same values in another order
                // raises no change.
                if (!SameValues(_showValues, value))
                {
                    _showValues = null;
                    if (value != null)
                    {
                        _showValues = new ValueSet<object>();
                        foreach (var v in value)
                        {
                            _showValues.Add(v);
                        }
                    }
                    OnPropertyChanged("ShowValues");
                }
            }
        }

        /// <summary>
        /// Gets or sets the set of values for this field. This collection is used to generate the "Show Values" 
        /// dialog.
        /// </summary>
        public IEnumerable Values
        {
            get { return _values; }
            set { _values = value; }
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** persistence (to allow customization by subclasses)

        /// <summary>
        /// Writes this filter to an XML stream.
        /// </summary>
        /// <param name="xw">The <see cref="XmlWriter"/> to write to.</param>
        public void WriteXml(XmlWriter xw)
        {
            // An inactive filter writes nothing at all. ReadXml starts with Clear(), so on reload
            // the filter is empty.
            if (IsActive)
            {
                xw.WriteStartElement("Filter");
                if (IsCustomFilterActive)
                {
                    WriteXml(xw, "Condition1", Condition1, false);
                    // The "and" flag is stored on Condition2, and only when Condition1 is also
                    // active, since it matters only when both are active.
                    WriteXml(xw, "Condition2", Condition2, Condition1.IsActive);
                }
                var showValues = ShowValues;
                if (showValues != null)
                {
                    xw.WriteStartElement("ShowValues");
                    // An empty ShowValues is still written as an element, because an empty list
                    // hides every non-null value, which is not the same as no list.
                    if (showValues.Length > 0)
                    {
                        foreach (var v in ShowValues)
                        {
                            xw.WriteStartElement("ShowValue");
                            xw.WriteAttributeString("value", EncodeValue(v));
                            xw.WriteEndElement();
                        }
                    }
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
        }
        private void WriteXml(XmlWriter xw, string name, FilterCondition condition, bool saveAndCondition)
        {
            if (condition.IsActive)
            {
                xw.WriteStartElement(name);
                xw.WriteAttributeString("op", EncodeValue(condition.Operator));
                // Invariant culture keeps saved numbers and dates readable on machines with other
                // regional settings.
                xw.WriteAttributeString("parm", EncodeValue(condition.Parameter));
                if (saveAndCondition && !AndConditions)
                {
                    xw.WriteAttributeString("and", EncodeValue(AndConditions));
                }
                xw.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads this filter from an XML stream.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader"/> to read from.</param>
        public void ReadXml(XmlReader xr)
        {
            // Reading starts from a cleared filter, so anything missing from the XML ends up at
            // its default value.
            Clear();
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        case "Condition1":
                            ReadXmlCondition(xr, Condition1);
                            break;
                        case "Condition2":
                            ReadXmlCondition(xr, Condition2);
                            break;
                        case "ShowValues":
                            // The subtree reader keeps ShowValues parsing from reading past its
                            // own end element.
                            ReadXmlShowValues(xr.ReadSubtree());
                            break;
                    }
                }
                else if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Filter")
                {
                    break;
                }
            }
        }
        private void ReadXmlCondition(XmlReader xr, FilterCondition condition)
        {
            if (xr.MoveToAttribute("op"))
            {
                // The enum name is parsed case-insensitively through DecodeValue.
                condition.Operator = (ConditionOperator)DecodeValue(xr.Value, typeof(ConditionOperator));
            }
            if (xr.MoveToAttribute("parm"))
            {
                // The parameter is converted to the field's type so that comparisons in Apply are
                // made on typed values, not strings.
                condition.Parameter = DecodeValue(xr.Value, Field.Type);
            }
            if (xr.MoveToAttribute("and"))
            {
                AndConditions = (bool)DecodeValue(xr.Value, typeof(bool));
            }
        }
        private void ReadXmlShowValues(XmlReader xr)
        {
            var values = new List<object>();
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "ShowValue" && xr.MoveToAttribute("value"))
                {
                    values.Add(DecodeValue(xr.Value, Field.Type));
                }
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "ShowValues")
                {
                    break;
                }
            }
            ShowValues = values.ToArray();
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** implementation

        internal Dictionary<string, bool> GetListBoxValues()
        {
            // Checked values are matched by their formatted text, because the list box shows
            // formatted strings rather than raw values.
            var format = Field != null ? Field.Format : null;
            ValueSet<object> selectedValues = null;
            if (ShowValues != null)
            {
                selectedValues = new ValueSet<object>();

                foreach (var item in ShowValues)
                {
                    // when item appararance changes , set the value for check correctly
                    var val = !string.IsNullOrEmpty(format) && item is IFormattable
                            ? ((IFormattable)item).ToString(format, _ci)
                            : item.ToString();
                    selectedValues.Add(val);
                }
            }

            var result = new Dictionary<string, bool>();
            foreach (string item in GetUniqueValues())
            {
                // With no ShowValues, every entry is checked.
                result[item] = selectedValues == null || selectedValues.Contains(item);
            }
            return result;
        }
        /// <summary>
        /// Returns display strings, not raw values: bools and enums give the full list of choices,
        /// other types use the loaded values. Sorting happens before formatting, so the order
        /// follows the raw values; for example, 9 comes before 10.
        /// </summary>
        private ValueSet<object> GetUniqueValues()
        {
            var result = new ValueSet<object>();
            if (Field != null)
            {
                var fld = Field;
                var type = fld.Type;
                var format = fld.Format;
                if (type == typeof(bool))
                {
                    result.Add(true);
                    result.Add(false);
                }
                else if (type.IsEnum)
                {
                    foreach (var fi in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                    {
                        var value = fi.GetValue(null);
                        result.Add(value);
                    }
                }
                else
                {
                    // Values set on this filter take priority over the field's own values.
                    var values = this.Values ?? fld.Values;
                    if (values != null)
                    {
                        foreach (object item in values)
                        {
                            result.Add(item);
                        }
                    }
                    if (Types.IsComparable(type))
                    {
                        result.Sort();
                    }
                }
                // Entries are rebuilt as formatted strings. Two raw values with the same formatted
                // text end up as one entry.
                var tmp = result.ToList(); ;
                result.Clear();
                foreach (var item in tmp)                    
                {
                    var val = !string.IsNullOrEmpty(format) && item is IFormattable
                            ? ((IFormattable)item).ToString(format, _ci)
                            : item.ToString();
                    result.Add(val);
                }
            }
            return result;
        }

        /// <summary>
        /// Null is written as an empty string. For nullable types DecodeValue reads that back as
        /// null.
        /// </summary>
        private static string EncodeValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
        private static object DecodeValue(string text, Type type)
        {
            // These types are returned as the raw text, without conversion.
            if (type == null || type == typeof(object) || type == typeof(string) || type.Namespace == "LightSwitchApplication")
            {
                return text;
            }
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (string.IsNullOrEmpty(text))
                {
                    return null;
                }
                type = Nullable.GetUnderlyingType(type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            // Text that does not parse as the target type throws here; ReadXml does not catch it.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static bool SameValues(ValueSet<object> arr1, object[] arr2)
        {
            if (arr1 == null && arr2 == null)
            {
                return true;
            }
            // Count check plus containment: because sets have no duplicates, this equals set
            // equality as long as arr2 has no duplicates either.
            if (arr1 != null && arr2 != null && arr1.Count == arr2.Length)
            {
                for (int i = 0; i < arr2.Length; i++)
                {
                    if (!arr1.Contains(arr2[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        private void BeginUpdate()
        {
            _updating++;
        }
        private void EndUpdate()
        {
            // Only the outermost EndUpdate raises the deferred notification, and only if something
            // changed.
            if (--_updating <= 0 && _dirty)
            {
                OnPropertyChanged(string.Empty);
            }
        }
        #endregion
    }
    /// <summary>
    /// Defines a simple condition such as <b>greater than 5000</b>.
    /// </summary>
    /// <remarks>
    /// <para>Objects are described by their <see cref="Operator"/> property, which can be one of the 
    /// following values: None, Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, 
    /// GreaterThanOrEqualTo, Contains, DoesNotContain, BeginsWith, and EndsWith.</para>
    /// <para>The <see cref="Parameter"/> property contains the value that is compared against items using the specified operator.</para>
    /// </remarks>
    public class FilterCondition : INotifyPropertyChanged
    {
        //------------------------------------------------------------------------
        #region ** fields

        private C1OlapFilter _filter;
        private ConditionOperator _op;
        private object _parm;
        private const StringComparison STR_CMP = System.StringComparison.InvariantCultureIgnoreCase;

        #endregion

        //------------------------------------------------------------------------
        #region ** ctor

        internal FilterCondition(C1OlapFilter filter, FilterCondition cond)
        {
            _filter = filter;
            if (cond != null)
            {
                _parm = cond.Parameter;
                _op = cond.Operator;
            }
        }
        internal FilterCondition(C1OlapFilter filter)
            : this(filter, null)
        {
        }

        #endregion
        
        //------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets a value indicating whether the filter defined by this <see cref="FilterCondition"/> object is being used.
        /// </summary>
        public bool IsActive
        {
            // A condition needs both an operator and a non-null parameter to count as active.
            get { return _parm != null && _op != ConditionOperator.None; }
        }

        /// <summary>
        /// Gets or sets a <see cref="ConditionOperator"/> value that describes how items are compared to this condition's <see cref="Parameter"/>.
        /// </summary>
        public ConditionOperator Operator
        {
            get { return _op; }
            set
            {
                if (value != _op)
                {
                    _op = value;
                    OnPropertyChanged("Operator");
                }
            }
        }

        /// <summary>
        /// Gets or sets the parameter value used to compare values in this condition.
        /// </summary>
        public object Parameter
        {
            get { return _parm; }
            set
            {
                // Reference comparison: a boxed value equal to the current one still counts as a
                // change.
                if (value != _parm)
                {
                    _parm = value;
                    OnPropertyChanged("Parameter");
                }
            }
        }

        /// <summary>
        /// Clears this condition by setting the <see cref="Parameter"/> to null and the <see cref="Operator"/> to None.
        /// </summary>
        public void Clear()
        {
            Operator = ConditionOperator.None;
            Parameter = null;
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** evaluation

        /// <summary>
        /// Applies the current filter condition to a given value.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Whether the value passes the filter condition.</returns>
        public bool Apply(Object value)
        {
            // An incomplete condition passes every value.
            if (_parm == null || _op == ConditionOperator.None)
            {
                return true;
            }
            switch (_op)
            {
                case ConditionOperator.None:
                    return true;

                case ConditionOperator.Equals:
                    // Equality ignores case using ordinal rules, while ordering uses invariant
                    // culture ignoring case.
                    return CompareTo(value, _parm, StringComparison.OrdinalIgnoreCase) == 0;
                case ConditionOperator.NotEquals:
                    return CompareTo(value, _parm, StringComparison.OrdinalIgnoreCase) != 0;

                case ConditionOperator.GreaterThan:
                    return CompareTo(value, _parm, STR_CMP) > 0;
                case ConditionOperator.LessThan:
                    return CompareTo(value, _parm, STR_CMP) < 0;
                case ConditionOperator.GreaterThanOrEqualTo:
                    return CompareTo(value, _parm, STR_CMP) >= 0;
                case ConditionOperator.LessThanOrEqualTo:
                    return CompareTo(value, _parm, STR_CMP) <= 0;

                case ConditionOperator.Contains:
                    // Null values are matched as an empty string, so DoesNotContain is true for
                    // null.
                    return (value != null ? value.ToString() : string.Empty).IndexOf(_parm.ToString(), STR_CMP) > -1;
                case ConditionOperator.DoesNotContain:
                    return (value != null ? value.ToString() : string.Empty).IndexOf(_parm.ToString(), STR_CMP) < 0;

                case ConditionOperator.BeginsWith:
                    return (value != null ? value.ToString() : string.Empty).StartsWith(_parm.ToString(), STR_CMP);
                case ConditionOperator.EndsWith:
                    return (value != null ? value.ToString() : string.Empty).EndsWith(_parm.ToString(), STR_CMP);
            }
            return true;
        }
        private static int CompareTo(Object v1, Object v2, StringComparison strCmp)
        {
            var s1 = v1 as string;
            if(s1 != null)
            {
                // When the item is a string, the parameter is compared as text whatever its type.
                return string.Compare(s1, v2.ToString(), strCmp);
            }
            // Numeric values of different types cannot be compared directly, so both sides are
            // converted to double.
            if (v1 != null && v2 != null && v1.GetType() != v2.GetType() && !(v1 is Enum) && !(v2 is Enum) &&
                Types.IsNumeric(v1.GetType()) && Types.IsNumeric(v2.GetType()))
            {
                v1 = Convert.ToDouble(v1, CultureInfo.InvariantCulture);
                v2 = Convert.ToDouble(v2, CultureInfo.InvariantCulture);
            }
            try
            {
                var v = v1 == null && v2 is string ? string.Empty : v1;
                // Type mismatches make IComparable throw; that is treated as equal, so Equals
                // passes and NotEquals fails.
                return (v is IComparable ? (v as IComparable) : v.ToString() as IComparable).CompareTo(v2);
            }
            catch (Exception)
            {
                // A null value with a non-string parameter also ends up here and compares as
                // equal.
                return 0;
            }
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** INotifyPropertyChanged

        /// <summary>
        /// Occurs when a filter condition is updated.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs" />  that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }

}
