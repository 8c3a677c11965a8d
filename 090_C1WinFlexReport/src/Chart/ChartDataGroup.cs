/*
 * Holds one chart data group's settings: a name, grouping, label, filter and sort expressions, a
 * filter-out group name and a sort direction. Each public setter returns early on an equal value;
 * otherwise it stores the value and raises OnPropertyChanged with the key constant for that
 * property. IsDefault and AssignFrom work directly on the backing fields. A single static
 * PropsTable serializes those fields under the same key constants, so one key names both the
 * change notification and the stored entry.
 */
using System;
using System.ComponentModel;
using System.Linq;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a set which contains the specification of the group.
    /// </summary>
    public class ChartDataGroup : ChartObject
    {
        #region consts
        /// <summary>
        /// Each key is used twice, as the OnPropertyChanged name and as the serialized entry name,
        /// so renaming a key changes both the notification and the stored format.
        /// </summary>
        private const string c_Name = "Name";
        private const string c_GroupExpression = "GroupExpression";
        private const string c_FilterExpression = "FilterExpression";
        private const string c_SortExpression = "SortExpression";
        private const string c_FilterOutName = "FilterOutName";
        private const string c_SortType = "SortType";
        private const string c_LabelExpression = "LabelExpression";

        // default values
        private const string c_DefName = "";
        private const string c_DefGroupExpression = "";
        private const string c_DefSortExpression = "";
        private const string c_DefFilterExpression = "";
        private const string c_DefFilterOutName = "";
        /// <summary>
        /// Ascending is also the value passed to WriteEnum when the sort type is written.
        /// </summary>
        private const ChartSortType c_DefSortType = ChartSortType.Ascending;
        private const string c_DefLabelExpression = "";
        #endregion

        #region fields
        private string _name = c_DefName;
        private string _groupExpression = c_DefGroupExpression;
        private string _filterExpression = c_DefFilterExpression;
        private string _sortExpression = c_DefSortExpression;
        private string _filterOutName = c_DefFilterOutName;
        private ChartSortType _sortType = c_DefSortType;
        private string _labelExpression = c_DefLabelExpression;
        #endregion

        #region object model
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataGroup"/> class.
        /// </summary>
        public ChartDataGroup()
        {
        }

        /// <summary>
        /// Back-reference to the containing collection; AssignFrom does not copy it and the props
        /// table does not serialize it.
        /// </summary>
        internal ChartDataGroupsCollection Parent { get; set; }

        /// <summary>
        /// Gets or sets a value which specifies the order in which items are sorted.
        /// </summary>
        [DefaultValue(ChartSortType.Ascending)]
        [C1Description("ChartDataGroup.SortType", "The sort type of the data group.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartSortType SortType
        {
            get { return _sortType; }
            set
            {
                // The equality check stops a notification from being raised for an assignment that
                // changes nothing; strings compare by value, so assigning an equal string is also
                // a no-op.
                if (_sortType == value)
                    return;
                _sortType = value;
                OnPropertyChanged(c_SortType);
            }
        }

        /// <summary>
        /// Gets or sets the name of the current data group.
        /// </summary>
        /// <remarks>
        /// In <see cref="ChartData.DataGroups"/> the name should be unique.
        /// </remarks>
        [DefaultValue(c_DefName)]
        [C1Description("ChartDataGroup.Name", "The name of the data group. The name should be unique within the data groups collection.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string Name
        {
            get { return _name; }
            set
            {
                // The uniqueness described in the remarks is not enforced here: duplicates and
                // null are stored as given. A null name behaves like an empty one for ToString and
                // serialization, but it makes IsDefault false.
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(c_Name);
            }
        }

        /// <summary>
        /// Gets or sets the first expression for grouping.
        /// </summary>
        /// <remarks>
        /// For example, a data source contains information about employees. If the group expression is "Country", the data is grouped by country.
        /// This property also is used to determine category points for mixed charts. For example, A data source is<br />
        /// Month, Sales &amp; Products<br />
        /// Jan, 1000, 50<br />
        /// ... <br />
        /// If you want the chart to use "Month" as categories for both sales data and the amount of product data, set categories of the <see cref="ChartData.DefaultDataGroup"/> to "Month".<br />
        /// If you want the amount of products be grouped by categories, add a new data group for products and set categories of the group to "Month".<br />
        /// The result is
        /// <list>
        ///     <item>Averange Month Sales (bar chart)</item>
        ///     <item>Product Count in Month (line chart)</item>
        /// </list>
        /// where both charts contain 12 categories from Jan to Dec.
        /// </remarks>
        [DefaultValue(c_DefGroupExpression)]
        [C1Description("ChartDataGroup.GroupExpression", "The expression for grouping.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string GroupExpression
        {
            get { return _groupExpression; }
            set
            {
                if (_groupExpression == value)
                    return;
                // Only the stored expression text changes here; nothing in this class parses or
                // checks it.
                _groupExpression = value;
                OnPropertyChanged(c_GroupExpression);
            }
        }

        /// <summary>
        /// Gets or sets the expression for the label of the first grouping data,
        /// if it is different from the content of the <see cref="GroupExpression"/> .
        /// </summary>
        /// <remarks>
        /// For example, a data source contains information about employees. If the group expression
        /// is "empl_id", the label expression may be "second_name + \" \" + first_name".
        /// In this case the data is grouped by employee ID but the labels in the plot area
        /// show the employees names.
        /// </remarks>
        [DefaultValue(c_DefLabelExpression)]
        [C1Description("ChartDataGroup.LabelExpression", "The expression for label. If empty, the label is specfied by GroupExpression.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string LabelExpression
        {
            get { return _labelExpression; }
            set
            {
                // An empty label expression is kept as it is; nothing here falls back to
                // GroupExpression.
                if (_labelExpression == value)
                    return;
                _labelExpression = value;
                OnPropertyChanged(c_LabelExpression);
            }
        }

        /// <summary>
        /// Gets or sets the second expression for filtering result of grouping.
        /// </summary>
        [DefaultValue(c_DefFilterExpression)]
        [C1Description("ChartDataGroup.FilterExpression", "The expression for filtering. After grouping by GroupExpression, data is filtered by FilterExpression.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string FilterExpression
        {
            get { return _filterExpression; }
            set
            {
                if (_filterExpression == value)
                    return;
                // The filter expression is stored separately from SortExpression and
                // FilterOutName; this class does not apply any processing order among them.
                _filterExpression = value;
                OnPropertyChanged(c_FilterExpression);
            }
        }

        /// <summary>
        /// Gets or sets the expression for sorting result of grouping.
        /// </summary>
        /// <remarks>
        /// This property is processed after <see cref="FilterExpression"/>.
        /// </remarks>
        [DefaultValue(c_DefSortExpression)]
        [C1Description("ChartDataGroup.SortExpression", "The sorting expression. Applied after filtering.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string SortExpression
        {
            get { return _sortExpression; }
            set
            {
                if (_sortExpression == value)
                    return;
                _sortExpression = value;
                OnPropertyChanged(c_SortExpression);
            }
        }

        /// <summary>
        /// Gets or sets the name of the group which contains items which do not match the filter.
        /// </summary>
        /// <remarks>
        /// If <see cref="FilterOutName"/> is empty, data items which do not match the filter are discarded.
        /// </remarks>
        [DefaultValue(c_DefFilterOutName)]
        [C1Description("ChartDataGroup.FilterOutName", "The name of a new group which combines all filtered out data. If empty, filtered out data is discarded.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string FilterOutName
        {
            get { return _filterOutName; }
            set
            {
                if (_filterOutName == value)
                    return;
                // Setting this back to empty returns the group to the behaviour in the remarks,
                // where items that do not match the filter are discarded.
                _filterOutName = value;
                OnPropertyChanged(c_FilterOutName);
            }
        }

        // implementation
        internal override bool IsDefault
        {
            get
            {
                // All seven fields must equal their defaults and the base state must also be
                // default. For example, setting only SortType to Descending makes this false, and
                // so does a null Name, because null is not equal to the default.
                return base.IsDefault
                    && _name == c_DefName
                    && _filterExpression == c_DefFilterExpression
                    && _filterOutName == c_DefFilterOutName
                    && _groupExpression == c_DefGroupExpression
                    && _labelExpression == c_DefLabelExpression
                    && _sortExpression == c_DefSortExpression
                    && _sortType == c_DefSortType;
            }
        }

        /// <summary>
        /// Gets a string that represents the data group.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents the data group.
        /// </returns>
        public override string ToString()
        {
            // An unnamed group, with a null or empty Name, displays whatever ChartObject.ToString
            // returns.
            if (!string.IsNullOrEmpty(Name))
                return Name;
            return base.ToString();
        }

        #endregion

        #region support
        /// <summary>
        /// Copies the property values from the specified group to the current group.
        /// </summary>
        /// <param name="source">The data group that you want to copy property values from.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base copy runs first, so shared ChartObject state is copied even when source is
            // some other ChartObject type; in that case the cast yields null and nothing more is
            // copied.
            base.AssignFrom(source);

            ChartDataGroup src = source as ChartDataGroup;
            if (src == null)
                return;
            // The fields are assigned directly, bypassing the setters, so the copy raises no
            // property-change notifications and leaves Parent untouched.
            _name = src._name;
            _groupExpression = src._groupExpression;
            _labelExpression = src._labelExpression;
            _filterExpression = src._filterExpression;
            _sortExpression = src._sortExpression;
            _filterOutName = src._filterOutName;
            _sortType = src._sortType;
        }

        /// <summary>
        /// One table is shared by every instance and is built once by the static initializer.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private sealed class PropsTable : C1PropsTable<ChartDataGroup>
        {
            public PropsTable()
            {
                // Each registration pairs a key with a writer and a reader. Null or empty strings
                // are not written, so a property missing from the stored data keeps its initial
                // default when it is read back.
                RegisterProp(c_Name, (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name), (r, o) => o._name = r.ReadString());
                RegisterProp(c_SortExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression), (r, o) => o._sortExpression = r.ReadString());
                RegisterProp(c_FilterExpression , (w, o) => w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression), (r, o) => o._filterExpression = r.ReadString());
                RegisterProp(c_FilterOutName, (w, o) => w.WriteIfNotNullOrEmpty(c_FilterOutName, o._filterOutName), (r, o) => o._filterOutName = r.ReadString());
                RegisterProp(c_GroupExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_GroupExpression, o._groupExpression), (r, o) => o._groupExpression = r.ReadString());
                RegisterProp(c_LabelExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_LabelExpression, o._labelExpression), (r, o) => o._labelExpression = r.ReadString());
                // The sort type is handled differently from the strings: WriteEnum is given the
                // value together with c_DefSortType, and ReadEnum parses the stored entry back
                // into ChartSortType.
                RegisterProp(c_SortType, (w, o) => w.WriteEnum(c_SortType, o._sortType, c_DefSortType), (r, o) => o._sortType = r.ReadEnum<ChartSortType>());

            }
        }
        #endregion
    }
}
