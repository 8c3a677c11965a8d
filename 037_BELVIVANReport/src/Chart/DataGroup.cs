/*
 * Holds one chart data group's settings: group, filter, sort and label expressions, a filter-out
 * name and a sort direction. Each public setter stores its value and raises a change notification
 * only when the value differs. The nested props table writes and reads the same private fields by
 * name, so a group round-trips through the document serializer. ShouldSerialize reports whether
 * anything differs from the defaults, AssignFrom copies all six settings from another group, and
 * Field walks from the owning collection up to the chart field.
 */
using System.ComponentModel;
using System.Reflection;
using BELVIVAN.Document.Serialization;
using SmartAssembly.Attributes;

#region NS
namespace BELVIVAN.Report.Chart
{
    public class DataGroup : ChartNamedObject
	{
		/// <summary>
		/// Default sort direction; the props table passes it to WriteEnum as the default value for
		/// Sort.
		/// </summary>
		private const SortEnum c_DefSort = SortEnum.Ascending;

		/// <summary>
		/// Each expression field stays null until set; both the ShouldSerialize checks and
		/// WriteIfNotNullOrEmpty treat null and empty as unset.
		/// </summary>
		private string _groupExpression;
		private string _sortExpression;
		private string _filterExpression;
		private string _filterOutName;
		private string _labelExpression;

		/// <summary>
		/// Named after the GroupExpression property, matching the component-model pattern of
		/// ShouldSerialize plus the property name; returns false for null or "".
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeGroupExpression()
		{
			return !string.IsNullOrEmpty(_groupExpression);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeSortExpression()
		{
			return !string.IsNullOrEmpty(_sortExpression);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeFilterExpression()
		{
			return !string.IsNullOrEmpty(_filterExpression);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeFilterOutName()
		{
			return !string.IsNullOrEmpty(_filterOutName);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeLabelExpression()
		{
			return !string.IsNullOrEmpty(_labelExpression);
		}

		/// <summary>
		/// True when at least one setting differs from its default: any non-empty expression or
		/// filter-out name, or a sort other than Ascending. For example, a group with only Sort =
		/// Descending returns true, while a fresh group returns false. The || chain stops at the
		/// first true term.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerialize()
		{
			return 
				ShouldSerializeGroupExpression() ||
				ShouldSerializeSortExpression() ||
				ShouldSerializeFilterExpression() ||
				ShouldSerializeFilterOutName() ||
				_sort != SortEnum.Ascending ||
				ShouldSerializeLabelExpression()
				;
		}

		/// <summary>
		/// Every DataGroup shares the single static table declared at the bottom of the class.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

        /// <inheritdoc/>
        public override object CreateSame()
        {
            return new DataGroup();
        }

		/// <inheritdoc/>
		public override void AssignFrom(object source)
		{
			// A source of any other type, or null, leaves this group unchanged rather than
			// throwing.
			DataGroup dataGroup = source as DataGroup;
			if (dataGroup == null)
			{
				return;
			}
			// Copies the fields directly, so no property-changed notifications are raised for the
			// copied values.
			_groupExpression = dataGroup._groupExpression;
			_sortExpression = dataGroup._sortExpression;
			_filterExpression = dataGroup._filterExpression;
			_filterOutName = dataGroup._filterOutName;
			_sort = dataGroup._sort;
			_labelExpression = dataGroup._labelExpression;
		}

		/// <summary>
		/// Gets the <see cref="FlexChartFieldBase"/> instance that owns this object.
		/// </summary>
        public override FlexChartFieldBase Field
		{
			get
			{
                // Read once into a local so the null check and the dereference use the same owner.
                DataGroupCollection owner = Owner;
				if (owner == null)
				{
					return null;
				}
				// Returns null when the collection's own owner is not a FlexChartFieldBase, as
				// well as when this group is in no collection.
				return owner.Owner as FlexChartFieldBase;
			}
		}

		/// <summary>
		/// Gets the <see cref="DataGroupCollection"/> collection that owns this object.
		/// </summary>
        public new DataGroupCollection Owner
		{
			// Casts the base owner: an owner that is not a DataGroupCollection makes this getter
			// throw InvalidCastException, while a null owner yields null.
			get { return (DataGroupCollection)base.Owner; }
		}

		/// <summary>
		/// Starts at Ascending, matching c_DefSort and the DefaultValue attribute, so a new group
		/// is not serialized for its sort.
		/// </summary>
		private SortEnum _sort = SortEnum.Ascending;
		/// <summary>
		/// Represents a value indicating how to sort the series (ascending by default).
		/// </summary>
		[DefaultValue(SortEnum.Ascending)]
		public SortEnum Sort
		{
			get
			{
				return _sort;
			}
			set
			{
				// Equal values return early, so subscribers see a notification only on a real
				// change; every setter here uses the same guard.
				if (_sort == value)
				{
					return;
				}
				_sort = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A string value representing a LINQ expression that provides custom grouping of the series data.
		/// </summary>
		public string GroupExpression
		{
			get
			{
				return _groupExpression;
			}
			set
			{
				// String == compares by value, so assigning an equal string raises no
				// notification; null and "" count as different here.
				if (_groupExpression == value)
				{
					return;
				}
				_groupExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A string value representing a LINQ expression applied to the result of the GroupExpression.
		/// </summary>
		public string FilterExpression
		{
			get
			{
				return _filterExpression;
			}
			set
			{
				if (_filterExpression == value)
				{
					return;
				}
				_filterExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A string value indicating the expression (field name), applied to the result of the GroupExpression/FilterExpression, to sort the series by.
		/// </summary>
		public string SortExpression
		{
			get
			{
				return _sortExpression;
			}
			set
			{
				if (_sortExpression == value)
				{
					return;
				}
				_sortExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A string value indicating the name under which to present the aggregated values, excluded by a filter.
		/// </summary>
		public string FilterOutName
		{
			get
			{
				return _filterOutName;
			}
			set
			{
				if (_filterOutName == value)
				{
					return;
				}
				_filterOutName = value;
				OnPropertyChanged();
			}
		}




		#region ** PropsTable

		// serialization support

        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Maps each setting's serialized name to a writer lambda and a reader lambda that work on
        /// the private fields directly, bypassing the setters and their change notifications.
        /// </summary>
        private class PropsTable : PropsTable<DataGroup>
        {
            private const string c_GroupExpression = "GroupExpression";
            private const string c_FilterExpression = "FilterExpression";
            private const string c_SortExpression = "SortExpression";
            private const string c_FilterOutName = "FilterOutName";
            private const string c_Sort = "Sort";
            private const string c_LabelExpression = "LabelExpression";

            public PropsTable()
            {
                RegisterProp(c_SortExpression,
                    (w, o) =>
                    {
                        // Omits the entry for a null or empty value, so on reading the field keeps
                        // its null initial value.
                        w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression);
                    },
                    (r, o) =>
                    {
                        o._sortExpression = r.ReadString();
                    });

                RegisterProp(c_FilterExpression,
                    (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression);
                    },
                    (r, o) =>
                    {
                        o._filterExpression = r.ReadString();
                    });

                RegisterProp(c_FilterOutName,
                    (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_FilterOutName, o._filterOutName);
                    },
                    (r, o) =>
                    {
                        o._filterOutName = r.ReadString();
                    });

                RegisterProp(c_GroupExpression,
                    (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_GroupExpression, o._groupExpression);
                    },
                    (r, o) =>
                    {
                        o._groupExpression = r.ReadString();
                    });

                RegisterProp(c_LabelExpression,
                    (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_LabelExpression, o._labelExpression);
                    },
                    (r, o) =>
                    {
                        o._labelExpression = r.ReadString();
                    });

                // Sort is written through WriteEnum with c_DefSort as the default and read back as
                // a SortEnum.
                RegisterProp(c_Sort,
                    (w, o) =>
                    {
                        w.WriteEnum(c_Sort, o._sort, DataGroup.c_DefSort);
                    },
                    (r, o) =>
                    {
                        o._sort = r.ReadEnum<SortEnum>();
                    }
                    );
            }
        }
        #endregion ** PropsTable
    }
	#endregion NS
}
