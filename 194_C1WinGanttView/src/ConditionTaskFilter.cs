using System;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
	#region ** Condition Task Filter

	/// <summary>
	/// The ConditionTaskFilter class represents the condition filter applied to the ScheduleList instance.
	/// </summary>
	/// <remarks>
	/// The filter criteria consist of one or more conditions joined using the AND, OR, XOR or NOT operator.
	/// </remarks>
	public class ConditionTaskFilter : ICloneable, INotifyPropertyChanged
	{
		#region ** fields

		/// <summary>
		/// Only this field is left out of the cached _valueToFilter. It affects how this condition
		/// is joined with the next one, not the test itself.
		/// </summary>
		private CombinationOperator _combinationOperator;
		private FilterField _filterField;
		/// <summary>
		/// Set or read only when _filterField is Custom. TestCondition passes it to GetFieldValue,
		/// and the setter does not rebuild _valueToFilter, because the name plays no part in
		/// parsing the value.
		/// </summary>
		private string _filterFieldName;			/* when _filterField == FilterField.Custom only */
		private BaseTestOperator _testOperator;
		private object _filterValue;
		/// <summary>
		/// Cached, parsed form of _filterValue, used as the right-hand side in TestCondition. Its
		/// shape depends on the field, the operator and, for Custom, the field type: a Pair for the
		/// within operators and a parsed scalar otherwise. Every setter of those inputs must call
		/// AdjustFilterValue again.
		/// </summary>
		private object _valueToFilter;
		private Type _filterFieldType;				/* when _filterField == FilterField.Custom only */

		#endregion

		#region ** Default Values

		/// <summary>
		/// Gets or sets how filters should be combined: using the AND, OR, XOR or NOT operator.
		/// </summary>
		/// <remarks>
		/// This property determines how this filter should be combined(using the AND, OR, XOR or NOT operator) 
		/// with the next filter (if any) for the ScheduleList object.
		/// </remarks>
		[DefaultValue(typeof(CombinationOperator), "And")]
		public CombinationOperator CombinationOperator
		{
			get
			{
				return _combinationOperator;
			}
			set
			{
				if (_combinationOperator != value)
				{
					_combinationOperator = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the task field to filter on.
		/// </summary>
		/// <remarks>
		/// This property determines the field with which the filter's Value property will be compared. 
		/// The actual test (equals, not equals, is greater than, etc.) depends on the value of the TestOperator property.
		/// </remarks>
		[DefaultValue(typeof(FilterField), "None")]
		public FilterField FilterField
		{
			get
			{
				return _filterField;
			}
			set
			{
				if (_filterField != value)
				{
					_filterField = value;
					// The target type depends on the field, so the cached value is rebuilt with
					// the new field.
					_valueToFilter = AdjustFilterValue(_filterValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the task custom field to filter on.
		/// </summary>
		/// <remarks>
		/// This property determines the custom field with which the filter's Value property will be compared. 
		/// The actual test (equals, not equals, is greater than, etc.) depends on the value of the TestOperator property.
		/// Is reasonable only if FilterField is Custom.
		/// </remarks>
		public string FilterFieldName
		{
			get
			{
				return _filterFieldName;
			}
			set
			{
				_filterFieldName = value;
			}
		}


		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeFilterFieldName()
		{
			return (_filterField == FilterField.Custom);
		}

		/// <summary>
		/// Gets or sets the task identification information.
		/// </summary>
		public Triple UniqueIdentity
		{
			get
			{
				return new Triple { Field = this.FilterField, Name = this.FilterFieldName, Type = this.FilterFieldType };
			}
			set
			{
				// FilterField is set first so that the FilterFieldType setter rebuilds the cache
				// against the new field. Setting the type before a switch to Custom would parse
				// with the old field's rules.
				this.FilterField = value.Field;
				this.FilterFieldType = value.Type;
				this.FilterFieldName = value.Name;
				// This is the only property of this class that raises PropertyChanged. The other
				// setters change state silently.
				this.RaisePropertyChanged("UniqueIdentity");
			}
		}

		/// <summary>
		/// Gets or sets the operator for the condition test.
		/// </summary>
		///	<remarks>
		/// The FilterField property specifies the field whose value is to be tested. 
		/// The TestOperator property specifies the actual test to be done. 
		/// The Value property specifies the right side of the comparison. 
		/// </remarks>
		public BaseTestOperator TestOperator
		{
			get
			{
				return _testOperator;
			}
			set
			{
				// TestOperators hands out singletons, so reference comparison is enough to detect
				// a real change of operator.
				if (_testOperator != value)
				{
					_testOperator = value;
					// Switching between a within operator and any other turns the cached value
					// from a Pair into a scalar or back.
					_valueToFilter = AdjustFilterValue(_filterValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter criteria.
		/// </summary>
		/// <remarks>This property determines the right hand side of the comparison performed by the filter test.</remarks>
		public object FilterValue
		{
			get
			{
				return _filterValue;
			}
			set
			{
				// On object this compares references. A freshly boxed value equal to the current
				// one still counts as a change and rebuilds the cache.
				if (_filterValue != value)
				{
					_filterValue = value;
					_valueToFilter = AdjustFilterValue(_filterValue);
				}
			}
		}

		/// <summary>
		/// Gets the value stored and processed for _filterValue.
		/// </summary>
		internal object ValueToFilter
		{
			get { return _valueToFilter; }
		}
		#endregion

		#region ** IPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;

		private void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// The clone has no PropertyChanged subscribers. It shares the operator singleton and
			// the _filterValue reference, and it takes the cached value as is instead of parsing
			// again.
			ConditionTaskFilter filter = new ConditionTaskFilter();

			filter._combinationOperator = _combinationOperator;
			filter._filterField = _filterField;
			filter._filterValue = _filterValue;
			filter._testOperator = _testOperator;
			filter._valueToFilter = _valueToFilter;
			filter._filterFieldType = _filterFieldType;
			filter._filterFieldName = _filterFieldName;
			return filter;
		}

		#endregion

		#region Internal staff

        /// <summary>
        /// Gets or sets a type of the custom task field, when FilterField is Custom.
        /// </summary>
        internal Type FilterFieldType
        {
			get
            {
                return _filterFieldType;
            }
			set
            {
                _filterFieldType = value;
                // Unlike the other setters, this one rebuilds the cache even when the type is
                // unchanged.
                _valueToFilter = AdjustFilterValue(_filterValue);
            }
        }

        internal bool TestCondition(BaseTask task, Type type = null)
		{
			// Fields are read from the wrapped task, not from the wrapper.
			if(task is TaskWrapper)
				task = (task as TaskWrapper).WrappedTask;

			object taskValue = null;
			switch (_filterField)
			{
				case FilterField.ConstraintDate:
					taskValue = task.ConstraintDate;
					break;
				case FilterField.ConstraintType:
					taskValue = task.ConstraintType;
					break;
				case FilterField.Deadline:
					taskValue = task.Deadline;
					break;
				case FilterField.Duration:
					// Durations are compared in days whatever DurationUnits says, so the filter
					// value must be given in days.
					taskValue = task.GetDurationInDays();
					break;
				case FilterField.DurationOnly:
					BarType bt1 = task.IdentifyBarType();
					taskValue = (bt1 == BarType.DurationOnly || bt1 == BarType.DurationOnlyMilestone || bt1 == BarType.InactiveDurationOnly);
					break;
				case FilterField.DurationUnits:
					taskValue = task.DurationUnits;
					break;
				case FilterField.Finish:
					taskValue = task.Finish;
					break;
				case FilterField.Milestone:
					BarType bt = task.IdentifyBarType();
					taskValue = (bt == BarType.Milestone || bt == BarType.DurationOnlyMilestone);
					break;
				case FilterField.Mode:
					taskValue = task.Mode;
					break;
				case FilterField.Name:
					// A null name becomes empty so that the string operators still get a string.
					// With an empty filter value, Contain then matches every task and
					// DoesNotContain matches none.
					taskValue = task.Name ?? String.Empty;
					break;
				case FilterField.Notes:
					taskValue = task.Notes ?? String.Empty;
					break;
				case FilterField.OutlineLevel:
					taskValue = task.OutlineLevel;
					break;
				case FilterField.PercentComplete:
					// The fraction is scaled to a whole percentage to match filter values typed as
					// percents. For example, 0.125 becomes 12.5, which rounds away from zero to
					// 13; the default banker's rounding would give 12.
					taskValue = Math.Round(task.PercentComplete * 100.0, MidpointRounding.AwayFromZero);
					break;
				case FilterField.ResourceNames:
					taskValue = task.ResourceNames ?? String.Empty;
					break;
				case FilterField.Start:
					taskValue = task.Start;
					break;
				case FilterField.Summary:
					taskValue = task.Summary;
					break;
                case FilterField.Custom:
                    taskValue = task.GetFieldValue(this.FilterFieldName, null);
                    break;
				default:
					// FilterField.None and any unlisted field match no task.
					return false;
			}
			// The comparison operators call CompareTo across the two values, so the types chosen
			// in AdjustFilterValue must match the runtime types read above. A null on either side
			// makes every operator return false.
			return TestOperator.PerformOperation(taskValue, _valueToFilter);
		}

		/// <summary>
		/// Turns the raw FilterValue into the value each operator expects. A within operator gets a
		/// Pair built from "low,high" text; other operators get the value parsed to the field's
		/// type.
		/// </summary>
		private object AdjustFilterValue(object value)
		{
			// The string form is computed up front because the within branches split it. A null
			// value becomes an empty string, and MakePair then returns null.
			object filterValue = Util.ParseValue(value, typeof(String)) as String ?? String.Empty;
			switch (_filterField)
			{
				case FilterField.ConstraintDate:
				case FilterField.Deadline:
				case FilterField.Finish:
				case FilterField.Start:
					Type dtType = typeof(DateTime);
					// For example, with an IsWithin operator, "5,10" on OutlineLevel becomes
					// Pair(5, 10). Text that does not split into exactly two parsable parts yields
					// null, so no task matches.
					return (IsWithinOrNotWithinOperator(_testOperator))
					           ? Pair.MakePair((String) filterValue, dtType)
					           : Util.ParseValue(value, dtType);
				case FilterField.ConstraintType:
					return Util.ParseEnumValue<ConstraintType>(value);
				case FilterField.Mode:
					return Util.ParseEnumValue<TaskMode>(value);
				case FilterField.DurationUnits:
					return Util.ParseEnumValue<DurationUnits>(value);
				case FilterField.Duration:
				case FilterField.PercentComplete:
					Type dblType = typeof(Double);
					return (IsWithinOrNotWithinOperator(_testOperator))
					           ? Pair.MakePair((String) filterValue, dblType)
					           : Util.ParseValue(value, dblType);
				case FilterField.OutlineLevel:
					Type intType = typeof(Int32);
					return (IsWithinOrNotWithinOperator(_testOperator))
					           ? Pair.MakePair((String) filterValue, intType)
					           : Util.ParseValue(value, intType);
				case FilterField.DurationOnly:
				case FilterField.Milestone:
				case FilterField.Summary:
					return Util.ParseValue(value, typeof(Boolean));
				case FilterField.Name:
				case FilterField.Notes:
				case FilterField.ResourceNames:
					Type strType = typeof(String);
					// Within on text compares with string.CompareTo, which is culture-sensitive.
					// Any other operator gets the raw string, unparsed.
					return (IsWithinOrNotWithinOperator(_testOperator))
								? Pair.MakePair((String)filterValue, strType)
								: filterValue;
                case FilterField.Custom:
                    return GetValueToFilterCustomField(value);
                default:
					return value;
			}
		}

        /// <summary>
        /// A null value, or a type that is not yet known, passes through unparsed. This happens
        /// when FilterFieldType is set after FilterValue, or when the stored type name cannot be
        /// resolved on load.
        /// </summary>
        private object GetValueToFilterCustomField(object value)
        {
            if (value != null && _filterFieldType != null)
            {
                if (IsWithinOrNotWithinOperator(_testOperator))
                {
                    return Pair.MakePair(value.ToString(), _filterFieldType);
                }
                else return Util.ParseValue(value, _filterFieldType);
            }
            return value;
        }

		private bool IsWithinOrNotWithinOperator(BaseTestOperator opr)
		{
			return opr is IsWithinOperator || opr is IsNotWithinOperator;
		}
		#endregion

		#region ** XML stuff

		/// <summary>
		/// The whole condition is stored as attributes of a single element, which Load reads back
		/// from the same node.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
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
			XmlUtil.WriteEnum<CombinationOperator>(writer, "combinationOperator", CombinationOperator, CombinationOperator.And);
			XmlUtil.WriteEnum<FilterField>(writer, "filterField", FilterField, FilterField.None);
            if (FilterField == FilterField.Custom)
            {
                writer.WriteAttributeString("filterFieldName", this.FilterFieldName);
                // Type.ToString gives the full name without the assembly. On load, Type.GetType
                // resolves such a name only for types in the core library or the calling assembly.
                writer.WriteAttributeString("filterFieldType", this.FilterFieldType.ToString());
            }
            // The stored token is NodeName, and GetTestOperator must recognise every value written
            // here.
            XmlUtil.Write(writer, "testOperator", TestOperator.NodeName, String.Empty);
			// DateTime gets its own writer so that ReadDateTime in LoadFilterValue can read it
			// back. A null value writes no attribute.
			if (FilterValue is DateTime)
				XmlUtil.WriteDateTime(writer, "filterValue", (DateTime) FilterValue);
			else
				if (FilterValue != null)
					writer.WriteAttributeString("filterValue", FilterValue.ToString());
		}

		/// <summary>
		/// Order matters. The field and the custom type decide how the value is parsed, and the
		/// operator decides between Pair and scalar, so FilterValue is loaded last. Each setter
		/// also rebuilds the cache as it goes.
		/// </summary>
		private void LoadAttributes(XmlNode node)
		{
			CombinationOperator = XmlUtil.ReadEnum<CombinationOperator>(node, "combinationOperator", CombinationOperator.And);
			FilterField = XmlUtil.ReadEnum<FilterField>(node, "filterField", FilterField.None);
            if (this.FilterField == FilterField.Custom)
            {
                this.FilterFieldName = XmlUtil.Read(node, "filterFieldName", String.Empty);
                // When the attribute is missing, the type falls back to Decimal. If the name
                // cannot be resolved, GetType returns null and the value is left unparsed.
                this.FilterFieldType = Type.GetType(XmlUtil.Read(node, "filterFieldType", "System.Decimal"));
            }
            String testOp = XmlUtil.Read(node, "testOperator", String.Empty);
			// A missing or empty attribute keeps the current operator.
			if (testOp.Length > 0)
				TestOperator = GetTestOperator(testOp);
			LoadFilterValue(node);
		}

		/// <summary>
		/// Maps stored NodeName tokens back to the shared singletons. These strings must stay
		/// identical to each operator's NodeName, or saved filters will not load their operator.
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
		
		private void LoadFilterValue(XmlNode node)
		{
			switch (FilterField)
			{
				case FilterField.ConstraintDate:
				case FilterField.Deadline:
				case FilterField.Finish:
				case FilterField.Start:
					if (TestOperator is IsWithinOperator || TestOperator is IsNotWithinOperator)
					{
						// A within operator needs the raw "low,high" text, which AdjustFilterValue
						// splits into a Pair.
						FilterValue = XmlUtil.Read(node, "filterValue", String.Empty);
					}
					else//DateTime
					{
						FilterValue = XmlUtil.ReadDateTime(node, "filterValue");
					}
					break;
				case FilterField.ConstraintType:
					String constraintType = XmlUtil.Read(node, "filterValue", String.Empty);
					// An empty attribute leaves FilterValue as it was. Enum.Parse is
					// case-sensitive here and throws on a name that is not in the enum.
					if (constraintType.Length > 0) FilterValue = (ConstraintType)Enum.Parse(typeof(ConstraintType), constraintType);
					break;
				case FilterField.Mode:
					String mode = XmlUtil.Read(node, "filterValue", String.Empty);
					if (mode.Length > 0) FilterValue = (TaskMode)Enum.Parse(typeof(TaskMode), mode);
					break;
				case FilterField.DurationOnly:
				case FilterField.Milestone:
					String res = XmlUtil.Read(node, "filterValue", String.Empty);
					// Boolean.Parse accepts only "True" or "False", in any letter case, and throws
					// on anything else.
					if (res.Length > 0) FilterValue = Boolean.Parse(res);
					break;
				default:
					// Other fields, including Summary, DurationUnits and Custom, are read as text;
					// the FilterValue setter then parses them through AdjustFilterValue.
					FilterValue = XmlUtil.Read(node, "filterValue", String.Empty);
					break;
			}
		}
		#endregion
	}

	#endregion

	#region ** Test Operators

	/// <summary>
	/// Shared, stateless operator instances. The filter compares operators by reference and by
	/// type, so new instances of the same operator classes work only through those type checks.
	/// </summary>
	public static class TestOperators
	{
		#region ** fields

		static DoesNotEqualOperator _doesNotEqual = new DoesNotEqualOperator();
		static EqualOperator _equal = new EqualOperator();
		static IsGreaterThanOperator _isGreaterThan = new IsGreaterThanOperator();
		static IsGreaterThanOrEqualToOperator _isGreaterThanOrEqualTo = new IsGreaterThanOrEqualToOperator();
		static IsLessThanOperator _isLessThan = new IsLessThanOperator();
		static IsLessThanOrEqualToOperator _isLessThanOrEqualTo = new IsLessThanOrEqualToOperator();
		static IsNotWithinOperator _isNotWithin = new IsNotWithinOperator();
		static IsWithinOperator _isWithin = new IsWithinOperator();
		static ContainOperator _contain = new ContainOperator();
		static DoesNotContainOperator _doesNotContain = new DoesNotContainOperator();
		static ContainExactlyOperator _containExactly = new ContainExactlyOperator();

		#endregion

		#region ** Properties

		/// <summary>
		/// Gets a singleton instance of the DoesNotEqualOperator.
		/// </summary>
		public static DoesNotEqualOperator DoesNotEqual
		{
			get
			{
				return _doesNotEqual;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the EqualOperator.
		/// </summary>
		public static EqualOperator Equal
		{
			get
			{
				return _equal;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the IsGreaterThanOperator.
		/// </summary>
		public static IsGreaterThanOperator IsGreaterThan
		{
			get
			{
				return _isGreaterThan;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the IsGreaterThanOrEqualToOperator.
		/// </summary>
		public static IsGreaterThanOrEqualToOperator IsGreaterThanOrEqualTo
		{
			get
			{
				return _isGreaterThanOrEqualTo;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the IsLessThanOperator.
		/// </summary>
		public static IsLessThanOperator IsLessThan
		{
			get
			{
				return _isLessThan;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the IsLessThanOrEqualToOperator.
		/// </summary>
		public static IsLessThanOrEqualToOperator IsLessThanOrEqualTo
		{
			get
			{
				return _isLessThanOrEqualTo;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the IsNotWithinOperator.
		/// </summary>
		public static IsNotWithinOperator IsNotWithin
		{
			get
			{
				return _isNotWithin;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the IsWithinOperator.
		/// </summary>
		public static IsWithinOperator IsWithin
		{
			get
			{
				return _isWithin;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the ContainOperator.
		/// </summary>
		public static ContainOperator Contain
		{
			get
			{
				return _contain;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the DoesNotContainOperator.
		/// </summary>
		public static DoesNotContainOperator DoesNotContain
		{
			get
			{
				return _doesNotContain;
			}
		}

		/// <summary>
		/// Gets a singleton instance of the ContainExactlyOperator.
		/// </summary>
		public static ContainExactlyOperator ContainExactly
		{
			get
			{
				return _containExactly;
			}
		}
		#endregion
	}

	#region ** BaseTestOperator

	/// <summary>
	/// The base class representing a test operator.
	/// </summary>
	public abstract class BaseTestOperator
	{
		/// <summary>
		/// Performs a test between the specified values.
		/// </summary>
		/// <param name="obj">left hand side to be compared.</param>
		/// <param name="target">target right hand side to be compared.</param>
		/// <returns>True if the operation is performed successfully.</returns>
		public abstract bool PerformOperation(Object obj, Object target);
		/// <summary>
		/// A name of the operator.
		/// </summary>
		public abstract string Name
		{
			get;
		}


		/// <summary>
		/// The token persisted in XML. Renaming it stops earlier saved filters from loading this
		/// operator.
		/// </summary>
		internal abstract string NodeName
		{
			get;
		} 
	} 
	#endregion

	#region ** DoesNotEqualOperator

	/// <remarks>
	/// Tests if a task value does not equal the value in the filter value.
	/// </remarks>
	/// <seealso cref="EqualOperator"/>
	public class DoesNotEqualOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			// Values that are null or not IComparable never match, so "does not equal" is false
			// for them as well.
			if ((obj != null) && (target != null))
			{
				System.IComparable comparable = obj as System.IComparable;
				System.IComparable comparable2 = target as System.IComparable;
				if ((comparable != null) && (comparable2 != null))
				{
					return (comparable.CompareTo(comparable2) != 0);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.DoesNotEqual;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "doesNotEqual";
			}
		} 
		#endregion
	}

	#endregion

	#region ** EqualOperator

	/// <remarks>
	/// Tests if a task value equals the value in the filter value.
	/// </remarks>
	/// <seealso cref="DoesNotEqualOperator"/>
	public class EqualOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				System.IComparable comparable = obj as System.IComparable;
				System.IComparable comparable2 = target as System.IComparable;
				if ((comparable != null) && (comparable2 != null))
				{
					return (comparable.CompareTo(comparable2) == 0);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.Equal;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "equal";
			}
		} 
		#endregion
	}

	#endregion

	#region ** IsGreaterThanOperator

	/// <remarks>
	/// Tests if a task value is greater than the value in the filter value.
	/// </remarks>
	/// <seealso cref="IsGreaterThanOrEqualToOperator"/>
	/// <seealso cref="IsLessThanOperator"/>
	/// <seealso cref="IsLessThanOrEqualToOperator"/>
	public class IsGreaterThanOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				System.IComparable comparable = obj as System.IComparable;
				System.IComparable comparable2 = target as System.IComparable;
				if ((comparable != null) && (comparable2 != null))
				{
					// CompareTo signals "greater" by any positive value.
					return (comparable.CompareTo(comparable2) > 0);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.IsGreaterThan;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "isGreaterThan";
			}
		} 
		#endregion
	}

	#endregion

	#region ** IsGreaterThanOrEqualToOperator

	/// <remarks>
	/// Tests if a task value is greater than or equal to the value in the filter value.
	/// </remarks>
	/// <seealso cref="IsGreaterThanOperator"/>
	/// <seealso cref="IsLessThanOperator"/>
	/// <seealso cref="IsLessThanOrEqualToOperator"/>
	public class IsGreaterThanOrEqualToOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				System.IComparable comparable = obj as System.IComparable;
				System.IComparable comparable2 = target as System.IComparable;
				if ((comparable != null) && (comparable2 != null))
				{
					return (comparable.CompareTo(comparable2) >= 0);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.IsGreaterThanOrEqualTo;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "isGreaterThanOrEqualTo";
			}
		} 
		#endregion
	}

	#endregion

	#region ** IsLessThanOperator

	/// <remarks>
	/// Tests if a task value is less than the value in the filter value.
	/// </remarks>
	/// <seealso cref="IsLessThanOrEqualToOperator"/>
	/// <seealso cref="IsGreaterThanOperator"/>
	/// <seealso cref="IsGreaterThanOrEqualToOperator"/>
	public class IsLessThanOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				System.IComparable comparable = obj as System.IComparable;
				System.IComparable comparable2 = target as System.IComparable;
				if ((comparable != null) && (comparable2 != null))
				{
					// CompareTo signals "less" by any negative value.
					return (comparable.CompareTo(comparable2) < 0);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.IsLessThan;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "isLessThan";
			}
		} 
		#endregion
	}

	#endregion

	#region ** IsLessThanOrEqualToOperator

	/// <remarks>
	/// Tests if a task value is less than or equal to the value in the filter value.
	/// </remarks>
	/// <seealso cref="IsLessThanOperator"/>
	/// <seealso cref="IsGreaterThanOperator"/>
	/// <seealso cref="IsGreaterThanOrEqualToOperator"/>
	public class IsLessThanOrEqualToOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				System.IComparable comparable = obj as System.IComparable;
				System.IComparable comparable2 = target as System.IComparable;
				if ((comparable != null) && (comparable2 != null))
				{
					return (comparable.CompareTo(comparable2) <= 0);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.IsLessThanOrEqualTo;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "isLessThanOrEqualTo";
			}
		} 
		#endregion
	}

	#endregion

	#region ** ContainOperator

	/// <remarks>
	/// Tests if a task value contain the value in the filter value.
	/// </remarks>
	public class ContainOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				string string1 = obj as string;
				string string2 = target as string;
				if ((string1 != null) && (string2 != null))
				{
					// Both sides are lowercased with the current culture, which makes the match
					// case-insensitive.
					string1 = string1.ToLower();
					string2 = string2.ToLower();
					return string1.Contains(string2);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.Contains;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "contain";
			}
		} 
		#endregion
	}

	#endregion

	#region ** DoesNotContainOperator

	/// <remarks>
	/// Tests if a task value doesn't contain the value in the filter value.
	/// </remarks>
	public class DoesNotContainOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				string string1 = obj as string;
				string string2 = target as string;
				if ((string1 != null) && (string2 != null))
				{
					string1 = string1.ToLower();
					string2 = string2.ToLower();
					return !string1.Contains(string2);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.DoesNotContain;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "doesNotContain";
			}
		} 
		#endregion
	}

	#endregion

	#region ** ContainExactlyOperator

	/// <remarks>
	/// Tests if a task value equals the value in the filter value.
	/// </remarks>
	public class ContainExactlyOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				string string1 = obj as string;
				string string2 = target as string;
				if ((string1 != null) && (string2 != null))
				{
					// This compares the whole string, case-sensitively and ordinally; substrings
					// do not match.
					return string1.Equals(string2);
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.ContainsExactly;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "containExactly";
			}
		} 
		#endregion
	}

	#endregion

	#region ** IsWithinOperator

	/// <remarks>
	/// Tests if a task value is within or equal to the Value.First and the Value.Second
	/// in the filter value.
	/// </remarks>
	/// <seealso cref="IsNotWithinOperator"/>
	public class IsWithinOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				Pair pair = target as Pair;
				if (pair != null)
				{
					System.IComparable comparable = obj as System.IComparable;
					System.IComparable comparable2 = pair.First as System.IComparable;
					System.IComparable comparable3 = pair.Second as System.IComparable;
					if (comparable != null && comparable2 != null && comparable3 != null)
					{
						// Both bounds are inclusive. With Pair(5, 10), the values 5 and 10 match
						// and 11 does not. Bounds given in reverse, such as (10, 5), match
						// nothing.
						return (comparable.CompareTo(comparable2) >= 0)
						       && (comparable.CompareTo(comparable3) <= 0);
					}
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.IsWithin;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "isWithin";
			}
		} 
		#endregion
	}

	#endregion

	#region ** IsNotWithinOperator

	/// <remarks>
	/// Returns the task if its value is either less than Value.First
	/// or greater than Value.Second in the filter value.
	/// </remarks>
	/// <seealso cref="IsWithinOperator"/>
	public class IsNotWithinOperator : BaseTestOperator
	{
		#region ** overrides
		public override bool PerformOperation(object obj, object target)
		{
			if ((obj != null) && (target != null))
			{
				Pair pair = target as Pair;
				if (pair != null)
				{
					System.IComparable comparable = obj as System.IComparable;
					System.IComparable comparable2 = pair.First as System.IComparable;
					System.IComparable comparable3 = pair.Second as System.IComparable;
					if (comparable != null && comparable2 != null && comparable3 != null)
					{
						// Both bounds are excluded. With Pair(5, 10), the values 4 and 11 match
						// and 5 does not. Reversed bounds, such as (10, 5), match every value.
						return (comparable.CompareTo(comparable2) < 0)
						       || (comparable.CompareTo(comparable3) > 0);
					}
				}
			}
			return false;
		}

		public override string Name
		{
			get
			{
				return Localization.Strings.Filter.IsNotWithin;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "isNotWithin";
			}
		} 
		#endregion
	}

	#endregion

	#region ** Pair

	/// <summary>
	/// Represents the pair of two values that are used as value for the
	/// IsWithinOperator and IsNotWithinOperator.
	/// </summary>
	internal class Pair
	{
		Object _first;
		Object _second;

		/// <summary>
		/// Initializes a new instance of the Pair class 
		/// with the specified values.
		/// </summary>
		/// <param name="first">The start of the pair.</param>
		/// <param name="second">The end of the pair.</param>
		public Pair(Object first, Object second)
		{
			_first = first;
			_second = second;
		}

		/// <summary>
		/// Gets the first value.
		/// </summary>
		public Object First
		{
			get
			{
				return _first;
			}
		}

		/// <summary>
		/// Gets the second value.
		/// </summary>
		public Object Second
		{
			get
			{
				return _second;
			}
		}

        /// <summary>
        /// Returns null unless the text splits into exactly two parts that both parse to the given
        /// type. The bounds are kept in the order written, never sorted.
        /// </summary>
        public static Pair MakePair(String str, Type type)
		{
			String[] strArr = GetStrings(str);
			if (strArr != null && strArr.Length == 2)
			{
				Object value1 = Util.ParseValue(strArr[0], type);
				Object value2 = Util.ParseValue(strArr[1], type);
				if (value1 != null && value2 != null)
					return new Pair(value1, value2);
			}
			return null;
		}

		static String[] GetStrings(String str)
		{
			// Empty entries are dropped, so "5,,10" still gives two parts, while "5," gives one
			// and so makes no pair.
			return str.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
	#endregion

	#endregion
}
