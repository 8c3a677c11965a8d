/*
 * Holds one filter condition for Gantt tasks: a field selector, a test operator, a raw filter
 * value and a combination operator. Whenever the field, operator, value or custom field type
 * changes, the raw value is converted again into a cached comparison value shaped for that field.
 * TestCondition reads the selected field from a task and hands both values to the operator. Range
 * operators (within / not within) get a Pair parsed from comma-separated text instead of a single
 * value. Save and Load round-trip the settings as XML attributes, and Load sets field, type and
 * operator before the value so the last conversion sees all of them.
 */
using System;
using System.ComponentModel;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Specifies the single field filter information.
    /// </summary>
    public class ConditionTaskFilter : ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Only stored here; its setter raises no PropertyChanged and does not touch the converted
        /// value.
        /// </summary>
        private CombinationOperator _combinationOperator;
        private FilterField _filterField;
        private string _filterFieldName;
        private BaseTestOperator _testOperator;
        private object _filterValue;
        /// <summary>
        /// Converted form of _filterValue. The setters of FilterField, TestOperator, FilterValue
        /// and FilterFieldType keep it in sync, and TestCondition compares against it.
        /// </summary>
        private object _valueToFilter;
        /// <summary>
        /// Read only when the field is Custom, where it decides what type the filter value is
        /// parsed into.
        /// </summary>
        private Type _filterFieldType;

        /// <summary>
        /// Gets or sets the combination operator between current filter and previous one.
        /// </summary>
        [DefaultValue(CombinationOperator.And)]
        public CombinationOperator CombinationOperator
        {
            get => _combinationOperator;
            set
            {
                if (_combinationOperator != value)
                {
                    _combinationOperator = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter field.
        /// </summary>
        [DefaultValue(FilterField.None)]
        public FilterField FilterField
        {
            get => _filterField;
            set
            {
                if (_filterField != value)
                {
                    _filterField = value;
                    // The conversion depends on the field, so a date field and a string field turn
                    // the same raw value into different objects.
                    _valueToFilter = AdjustFilterValue(_filterValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the filter field.
        /// </summary>
        public string FilterFieldName 
        {
            get => _filterFieldName;
            set => _filterFieldName = value; 
        }
        /// <summary>
        /// Follows the ComponentModel ShouldSerialize naming pattern, so the name is persisted only
        /// when the field is Custom.
        /// </summary>
        private bool ShouldSerializeFilterFieldName()
        {
            return _filterField == FilterField.Custom;
        }

        /// <summary>
        /// Gets the unique identity information of a filter field.
        /// </summary>
        public Triple UniqueIdentity
        {
            get
            {
                // Builds a new Triple on each read, so changing the returned object does not
                // change this filter.
                return new Triple()
                {
                    Field       = this.FilterField,
                    Name        = FilterFieldName,
                    Type        = FilterFieldType
                };
            }

            // Field and type are assigned before the name, and each of those setters converts the
            // value again. This is the only setter here that raises PropertyChanged.
            set
            {
                this.FilterField  = value.Field;
                FilterFieldType   = value.Type;
                FilterFieldName   = value.Name;
                RaisePropertyChanged("UniqueIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the operator specified for filter.
        /// </summary>
        public BaseTestOperator TestOperator
        {
            get => _testOperator;
            set
            {
                if (_testOperator != value)
                {
                    _testOperator = value;
                    // Switching between a range operator and a single-value operator changes the
                    // converted value from a Pair to a single object, or back.
                    _valueToFilter = AdjustFilterValue(_filterValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value used for filter.
        /// </summary>
        public object FilterValue
        {
            get => _filterValue; 
            set
            {
                // The comparison is by reference because the property is typed object, so a new
                // box holding an equal value still counts as a change and triggers conversion.
                if (_filterValue != value)
                {
                    _filterValue = value;
                    _valueToFilter = AdjustFilterValue(_filterValue);
                }
            }
        }

        /// <summary>
        /// Exposes the cached converted value to code in the same assembly.
        /// </summary>
        internal object ValueToFilter => _valueToFilter;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Create a copy of the filter.
        /// </summary>
        /// <returns>New object is copy of this instance.</returns>
        public object Clone()
        {
             // Copies the backing fields directly, bypassing the setters, so no conversion runs.
             // The copy keeps the same operator instance and value references, and PropertyChanged
             // subscribers are not carried over.
             var taskFilterCopy = new ConditionTaskFilter()
             {
                 _combinationOperator = _combinationOperator,
                 _filterField = _filterField,
                 _filterValue = _filterValue,
                 _testOperator = _testOperator,
                 _valueToFilter = _valueToFilter,
                 _filterFieldType = _filterFieldType,
                 _filterFieldName = _filterFieldName
             };

            return taskFilterCopy;
        }

        internal Type FilterFieldType
        {
            get => _filterFieldType;
            set
            {
                // Has no equality check, so every assignment converts the value again.
                _filterFieldType = value;
                _valueToFilter = AdjustFilterValue(_filterValue);
            }
        }

        /// <summary>
        /// Returns false when no field is selected. Otherwise it requires TestOperator to be set,
        /// because the operator is called on every other path.
        /// </summary>
        internal bool TestCondition(BaseTask task, Type type = null)
        {
            // A wrapped task is unwrapped first, so fields are read from the underlying task.
            if (task is TaskWrapper)
            {
                task = (task as TaskWrapper).WrappedTask;
            }

            object data = null;
            switch (_filterField)
            {
                case FilterField.ConstraintDate:
                    data = task.ConstraintDate;
                    break;
                case FilterField.ConstraintType:
                    data = task.ConstraintType;
                    break;
                case FilterField.Deadline:
                    data = task.Deadline;
                    break;
                case FilterField.Duration:
                    // Durations are compared in days, whatever the task's own duration units are.
                    data = task.GetDurationInDays();
                    break;
                case FilterField.DurationOnly:
                    BarType barType = task.IdentifyBarType();
                    // True for any of the three duration-only bar kinds, including the inactive
                    // and milestone variants.
                    data = barType == BarType.InactiveDurationOnly || barType == BarType.DurationOnly ||
                        barType == BarType.DurationOnlyMilestone;
                    break;
                case FilterField.DurationUnits:
                    data = task.DurationUnits;
                    break;
                case FilterField.Finish:
                    data = task.Finish;
                    break;
                case FilterField.Milestone:
                    BarType barType1 = task.IdentifyBarType();
                    data = barType1 == BarType.Milestone || barType1 == BarType.DurationOnlyMilestone;
                    break;
                case FilterField.Mode:
                    data = task.Mode;
                    break;
                case FilterField.Name:
                    // A null name becomes an empty string so the string operators get a string.
                    // Each operator returns false on null, including DoesNotContain.
                    data = task.Name ?? string.Empty;
                    break;
                case FilterField.Notes:
                    data = task.Notes ?? string.Empty;
                    break;
                case FilterField.OutlineLevel:
                    data = task.OutlineLevel;
                    break;
                case FilterField.PercentComplete:
                    // The task stores a fraction, while the filter uses whole percent. For
                    // example, 0.125 becomes 12.5 and rounds away from zero to 13.
                    data = Math.Round(task.PercentComplete * 100, MidpointRounding.AwayFromZero);
                    break;
                case FilterField.ResourceNames:
                    data = task.ResourceNames ?? string.Empty;
                    break;
                case FilterField.Start:
                    data = task.Start;
                    break;
                case FilterField.Summary:
                    data = task.Summary;
                    break;
                case FilterField.Custom:
                    // Custom fields are looked up on the task by FilterFieldName.
                    data = task.GetFieldValue(FilterFieldName);
                    break;
                default:
                    return false;
            }

            return TestOperator.PerformOperation(data, _valueToFilter);
        }

        private object AdjustFilterValue(object value)
        {
            // The value as text, or empty; range operators parse their bounds from this.
            var filterText = Util.ParseValue(value, typeof(string)) as string ?? string.Empty;

            switch (_filterField)
            {
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                    Type typeOfDateTime = typeof(DateTime);
                    // A range value such as "start,end" becomes a Pair of two DateTimes. MakePair
                    // returns null unless there are exactly two non-empty parts that both parse.
                    if (IsWithinOrNotWithinOperator(_testOperator))
                    {
                        return Pair.MakePair(filterText, typeOfDateTime);
                    }
                    return Util.ParseValue(value, typeOfDateTime);
                case FilterField.ConstraintType:
                    // Enum fields convert the value to the matching enum type so it can be
                    // compared with the task's enum property.
                    return Util.ParseEnumValue<ConstraintType>(value);
                case FilterField.Mode:
                    return Util.ParseEnumValue<TaskMode>(value);
                case FilterField.DurationUnits:
                    return Util.ParseEnumValue<DurationUnits>(value);
                case FilterField.Duration:
                case FilterField.PercentComplete:
                    Type typeOfDouble = typeof(double);
                    if (IsWithinOrNotWithinOperator(_testOperator))
                    {
                        return Pair.MakePair(filterText, typeOfDouble);
                    }
                    // Duration and percent are compared as doubles, matching the double values
                    // TestCondition produces for them.
                    return Util.ParseValue(value, typeOfDouble);
                case FilterField.OutlineLevel:
                    Type typeOfInt32 = typeof(Int32);
                    if (IsWithinOrNotWithinOperator(_testOperator))
                    {
                        return Pair.MakePair(filterText, typeOfInt32);
                    }
                    // Outline level is compared as an Int32. For example, the range text "2,4"
                    // becomes a Pair of 2 and 4.
                    return Util.ParseValue(value, typeOfInt32);
                case FilterField.DurationOnly:
                case FilterField.Milestone:
                case FilterField.Summary:
                    // Boolean fields have no range form, so a range operator still gets a single
                    // bool here.
                    return Util.ParseValue(value, typeof(bool));
                case FilterField.Name:
                case FilterField.Notes:
                case FilterField.ResourceNames:
                    Type typeOfString = typeof(string);
                    if (IsWithinOrNotWithinOperator(_testOperator))
                    {
                        return Pair.MakePair(filterText, typeOfString);
                    }
                    // String fields compare against the text form itself, so a null value becomes
                    // an empty string.
                    return filterText;
                case FilterField.Custom:
                    return GetValueToFilterCustomField(value);
                default:
                    // With no field selected, the value passes through unchanged; TestCondition
                    // returns false before using it.
                    return value;
            }
        }

        private object GetValueToFilterCustomField(object value)
        {
            // Without a value or a known type, the raw value is returned unconverted.
            if (value != null && _filterFieldType != null)
            {
                if (IsWithinOrNotWithinOperator(_testOperator))
                {
                    // Uses value.ToString() for the range text, not the filterText computed by the
                    // caller.
                    return Pair.MakePair(value.ToString(), _filterFieldType);
                }
                return Util.ParseValue(value, _filterFieldType);
            }

            return value;
        }

        private bool IsWithinOrNotWithinOperator(BaseTestOperator opr)
        {
            // Only these two operator kinds expect a Pair as their target.
            return opr is IsWithinOperator || opr is IsNotWithinOperator;
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            // Writes one element, and all settings become attributes on it.
            writer.WriteStartElement(elementName);
            SaveAttributes(writer);
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            LoadAttributes(node);
        }

        private void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.WriteEnum(writer, "combinationOperator", this.CombinationOperator, CombinationOperator.And);
            XmlUtil.WriteEnum(writer, "filterField", this.FilterField, FilterField.None);

            // The name and type are written only for Custom fields. The type goes out as its
            // namespace-qualified name, which Load turns back into a Type with Type.GetType.
            if (this.FilterField == FilterField.Custom)
            {
                writer.WriteAttributeString("filterFieldName", FilterFieldName);
                writer.WriteAttributeString("filterFieldType", FilterFieldType.ToString());
            }

            // NodeName gives the same keys that GetTestOperator maps back to operator instances.
            XmlUtil.Write(writer, "testOperator", TestOperator.NodeName, "");

            // DateTime values go through the date writer. Any other value is written with
            // ToString, and a null value writes no attribute.
            switch (FilterValue)
            {
                case DateTime dateTime:
                    XmlUtil.WriteDateTime(writer, "filterValue", dateTime);
                    break;
                default:
                    if (FilterValue != null)
                    {
                        writer.WriteAttributeString("filterValue", FilterValue.ToString());
                    }

                    break;
            }
        }

        private void LoadAttributes(XmlNode node)
        {
            // Order matters: each setter converts the value again using the field and operator
            // already set, and LoadFilterValue chooses how to read the value from them.
            this.CombinationOperator = XmlUtil.ReadEnum(node, "combinationOperator", CombinationOperator.And);
            this.FilterField = XmlUtil.ReadEnum(node, "filterField", FilterField.None);

            if (this.FilterField == FilterField.Custom)
            {
                string name = XmlUtil.Read(node, "filterFieldName", String.Empty);
                // When the attribute is missing, the custom type defaults to System.Decimal.
                Type type = Type.GetType(XmlUtil.Read(node, "filterFieldType", "System.Decimal"));

                FilterFieldName = name;
                FilterFieldType = type;
            }

            string testOperatorName = XmlUtil.Read(node, "testOperator", String.Empty);
            // If the attribute is missing or empty, the current operator is kept.
            if (testOperatorName.Length > 0)
            {
                this.TestOperator = GetTestOperator(testOperatorName);
            }

            LoadFilterValue(node);
        }

        /// <summary>
        /// Maps stored node names back to the shared instances from TestOperators. An unrecognised
        /// name yields null.
        /// </summary>
        private BaseTestOperator GetTestOperator(string name)
        {
            switch (name)
            {
                case "doesNotEqual":
                    return TestOperators.DoesNotEqual;
                case "equal":
                    return TestOperators.Equal;
                case "isGreaterThan":
                    return TestOperators.IsGreaterThan;
                case "isGreaterThanOrEqualTo":
                    return TestOperators.IsGreaterThanOrEqualTo;
                case "isLessThan":
                    return TestOperators.IsLessThan;
                case "isLessThanOrEqualTo":
                    return TestOperators.IsLessThanOrEqualTo;
                case "isNotWithin":
                    return TestOperators.IsNotWithin;
                case "isWithin":
                    return TestOperators.IsWithin;
                case "contain":
                    return TestOperators.Contain;
                case "doesNotContain":
                    return TestOperators.DoesNotContain;
                case "containExactly":
                    return TestOperators.ContainExactly;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the value in the shape that Save wrote for each field, then the FilterValue setter
        /// converts it.
        /// </summary>
        private void LoadFilterValue(XmlNode node)
        {
            switch (this.FilterField)
            {
                case FilterField.Duration:
                case FilterField.OutlineLevel:
                case FilterField.PercentComplete:
                    if (TestOperator is IsWithinOperator || TestOperator is IsNotWithinOperator)
                    {
                        // Range text such as "2,5" is kept as a string; the conversion step turns
                        // it into a Pair.
                        FilterValue = XmlUtil.Read(node, "filterValue", String.Empty);
                    }
                    else
                    {
                        // Read as a double, defaulting to 0.0. For OutlineLevel the conversion
                        // then parses it into an Int32.
                        FilterValue = XmlUtil.Read(node, "filterValue", 0.0);
                    }

                    break;
                case FilterField.DurationUnits:
                    string value = XmlUtil.Read(node, "filterValue", String.Empty);
                    // An empty attribute leaves FilterValue unchanged. Enum.Parse throws on a name
                    // that is not defined in the enum.
                    if (value.Length > 0)
                    {
                        FilterValue = (DurationUnits)Enum.Parse(typeof(DurationUnits), value);
                    }

                    break;
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                    if (TestOperator is IsWithinOperator || TestOperator is IsNotWithinOperator)
                    {
                        FilterValue = XmlUtil.Read(node, "filterValue", String.Empty);
                    }
                    else
                    {
                        // Single dates are read with the date reader that matches WriteDateTime in
                        // SaveAttributes.
                        FilterValue = XmlUtil.ReadDateTime(node, "filterValue");
                    }

                    break;
                case FilterField.ConstraintType:
                    string value1 = XmlUtil.Read(node, "filterValue", String.Empty);
                    if (value1.Length > 0)
                    {
                        FilterValue = (ConstraintType)Enum.Parse(typeof(ConstraintType), value1);
                    }

                    break;
                case FilterField.Mode:
                    string value2 = XmlUtil.Read(node, "filterValue", String.Empty);
                    if (value2.Length > 0)
                    {
                        FilterValue = (TaskMode)Enum.Parse(typeof(TaskMode), value2);
                    }

                    break;
                case FilterField.DurationOnly:
                case FilterField.Milestone:
                case FilterField.Summary:
                    string value3 = XmlUtil.Read(node, "filterValue", String.Empty);
                    if (value3.Length > 0)
                    {
                        // bool.Parse accepts "True" or "False" in any letter case and throws on
                        // other text.
                        FilterValue = bool.Parse(value3);
                    }

                    break;
                default:
                    // Name, Notes, ResourceNames, Custom and None read the value as plain text.
                    // For Custom, the conversion then parses it with FilterFieldType.
                    FilterValue = XmlUtil.Read(node, "filterValue", String.Empty);
                    break;
            }
        }
    }
}
