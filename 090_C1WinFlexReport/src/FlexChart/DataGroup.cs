/*
 * Holds the grouping rules of one chart field: group, filter, sort and label expressions, a
 * filter-out group name and a sort order. Public setters store a changed value and raise
 * OnPropertyChanged, and return early when the value is unchanged. A shared props table writes and
 * reads the six fields by name. The ShouldSerialize checks decide whether anything differs from
 * the defaults. AssignFrom copies the fields from another group, and Field reaches the owning
 * field through the containing DataGroupCollection.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Defines the grouping rules applied to a <see cref="FlexChartField"/>.
    /// </summary>
    public class DataGroup : ChartNamedObject
    {
        /// <summary>
        /// Default sort order. The field initializer, the DefaultValue attribute, the enum writer
        /// and ShouldSerialize all use this one constant, so changing it changes what counts as
        /// default everywhere at once.
        /// </summary>
        private const SortEnum c_DefSort = SortEnum.Ascending;

        private SortEnum _sort = c_DefSort;
        /// <summary>
        /// The expression and name strings start as null, and null and empty both count as unset
        /// when deciding what to serialize.
        /// </summary>
        private string _groupExpression;
        private string _sortExpression;
        private string _filterExpression;
        private string _filterOutName;
        private string _labelExpression;

        /// <summary>
        /// The component model finds these private checks by the name ShouldSerialize plus the
        /// property name, so the name must match the property exactly. The check returns true only
        /// for a non-empty string.
        /// </summary>
        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        private bool ShouldSerializeGroupExpression()
        {
            return string.IsNullOrEmpty(_groupExpression) == false;
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        private bool ShouldSerializeSortExpression()
        {
            return string.IsNullOrEmpty(_sortExpression) == false;
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        private bool ShouldSerializeFilterExpression()
        {
            return string.IsNullOrEmpty(_filterExpression) == false;
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        private bool ShouldSerializeFilterOutName()
        {
            return string.IsNullOrEmpty(_filterOutName) == false;
        }
        /// <summary>
        /// Reports whether the label expression holds text. That field is loaded, saved and copied
        /// the same way as the other expressions.
        /// </summary>
        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        private bool ShouldSerializeLabelExpression()
        {
            return string.IsNullOrEmpty(_labelExpression) == false;
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal bool ShouldSerialize()
        {
            // True when any of the six fields differs from its default. For example, with all
            // strings null and Sort at the default it returns false, while setting only
            // FilterOutName to "Other" makes it true.
            return ShouldSerializeGroupExpression() || ShouldSerializeSortExpression() || ShouldSerializeFilterExpression() 
                || ShouldSerializeFilterOutName() || _sort != c_DefSort || ShouldSerializeLabelExpression();
        }

        /// <summary>
        /// Returns one static table shared by every DataGroup. The table holds only per-name write
        /// and read delegates, never instance data.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Each registration pairs a writer and a reader under a property name. The reader assigns
        /// the field directly, so loading bypasses the setters and raises no change notifications.
        /// </summary>
        private sealed class PropsTable : PropsTable<DataGroup>
        {
            /// <summary>
            /// These strings are the names stored in saved output, so renaming one would stop
            /// earlier saved values from being matched when they are read.
            /// </summary>
            private const string c_GroupExpression = "GroupExpression";
            private const string c_FilterExpression = "FilterExpression";
            private const string c_SortExpression = "SortExpression";
            private const string c_FilterOutName = "FilterOutName";
            private const string c_Sort = "Sort";
            private const string c_LabelExpression = "LabelExpression";
                    
            public PropsTable()
            {
                // The string writers skip null or empty values, matching the private
                // ShouldSerialize checks, so an unset expression leaves no entry and reads back as
                // null.
                RegisterProp(c_SortExpression,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression); },
                    (r, o) => { o._sortExpression = r.ReadString(); });

                RegisterProp(c_FilterExpression,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression); },
                    (r, o) => { o._filterExpression = r.ReadString(); });

                RegisterProp(c_FilterOutName,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_FilterOutName, o._filterOutName); },
                    (r, o) => { o._filterOutName = r.ReadString(); });

                RegisterProp(c_GroupExpression,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_GroupExpression, o._groupExpression); },
                    (r, o) => { o._groupExpression = r.ReadString(); });

                RegisterProp(c_LabelExpression,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_LabelExpression, o._labelExpression); },
                    (r, o) => { o._labelExpression = r.ReadString(); });

                // The default sort is passed to the writer along with the value; it is the same
                // constant that ShouldSerialize compares against.
                RegisterProp(c_Sort,
                    (w, o) => { w.WriteEnum<SortEnum>(c_Sort, o._sort, c_DefSort); },
                    (r, o) => { o._sort = r.ReadEnum<SortEnum>(); });
            }
        }

        /// <summary>
        /// Specifies the sorting order.
        /// </summary>
        [DefaultValue(c_DefSort)]
        [C1Description("FlexChartDataGroup.Sort", "The sort type of the data group.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public SortEnum Sort
        {
            get
            {
                return _sort;
            }
            set
            {
                // An equal value returns before OnPropertyChanged, so assigning the current value
                // again raises no notification.
                if (_sort == value)
                {
                    return;
                }

                _sort = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Specifies the expression of group.
        /// </summary>
        [C1Description("FlexChartDataGroup.GroupExpression", "The expression for grouping.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string GroupExpression
        {
            get
            {
                return _groupExpression;
            }
            set
            {
                // String equality here is by content, so null and an empty string count as
                // different, and switching between them raises a change.
                if (_groupExpression == value)
                {
                    return;
                }
                _groupExpression = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Specifies the expression of filter.
        /// </summary>
        [C1Description("FlexChartDataGroup.FilterExpression", "The expression for filtering. After grouping by GroupExpression, data is filtered by FilterExpression.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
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
        /// Specifies the expression of sort.
        /// </summary>
        [C1Description("FlexChartDataGroup.SortExpression", "The sorting expression. Applied after filtering.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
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
        /// Specifies the name of the group which combines all filtered out data.
        /// </summary>
        [C1Description("FlexChartDataGroup.FilterOutName", "The name of a new group which combines all filtered out data. If empty, filtered out data is discarded.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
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

        #region Overrides
        /// <summary>
        /// Clones this object, returning a separate, but equal copy of this object.
        /// </summary>
        /// <returns>A separate, but equal copy of this object.</returns>
        public override object CreateSame()
        {
            // Returns a new group with default values only; the expressions and sort order are
            // copied afterwards by AssignFrom.
            return new DataGroup();
        }

        /// <summary>
        /// Assigns from specified source object.
        /// </summary>
        /// <param name="source">Source object to assign from.</param>
        public override void AssignFrom(object source)
        {
            // A source that is null or not a DataGroup is ignored and leaves this group unchanged.
            // Otherwise all six fields are written directly, with no change notification.
            var src = source as DataGroup;
            if (src == null)
            {
                return;
            }

            _groupExpression = src._groupExpression;
            _sortExpression = src._sortExpression;
            _filterExpression = src._filterExpression;
            _filterOutName = src._filterOutName;
            _sort = src._sort;
            _labelExpression = src._labelExpression;
        }

        /// <summary>
        /// Gets the <see cref="FlexChartFieldBase"/> containing the grouping rules.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            // Owner is the containing collection, and that collection's Owner is the field. The
            // result is null when this group is in no collection or when that owner is not a
            // FlexChartFieldBase.
            get { return Owner != null ? Owner.Owner as FlexChartFieldBase : null; }
        }

        /// <summary>
        /// Gets the <see cref="Owner"/> that owns this object.
        /// </summary>
        [Browsable(false)]
        public new DataGroupCollection Owner
        {
            // The direct cast throws InvalidCastException if the base owner is anything other than
            // a DataGroupCollection; a null owner returns null.
            get { return (DataGroupCollection)base.Owner; }
        }
        #endregion
    }
}
