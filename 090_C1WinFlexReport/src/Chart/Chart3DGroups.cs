/*
 * Holds the group-level settings of a 3D chart: one chart group, a set of contour styles, and two
 * label collections for rows and columns. All four are created once at construction and exposed
 * through get-only properties. A change inside any of them is forwarded as this object's own
 * change notification, so edits propagate up to whatever listens here. Each child has a
 * ShouldSerialize check that is reused by the designer naming convention, by IsDefault, and by the
 * writers in the nested property table, which skip children that still hold defaults. Copying and
 * reading both fill the existing child instances rather than replacing them.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Groups of the <see cref="Chart3DSeries"/>.
    /// </summary>
    public class Chart3DGroups : ChartObject
    {
        private const string c_ColumnLabels = "ColumnLabels";
        private const string c_RowLabels = "RowLabels";
        private const string c_Group0 = "Group0";
        private const string c_ContourStyles = "ContourStyles";
        private Chart3DDataLabelsCollection _columnLabels;
        private Chart3DDataLabelsCollection _rowLabels;
        private Chart3DGroup _group0;
        private Chart3DContourStyles _contourStyles;

        /// <summary>
        /// The owning chart field is assigned only in the constructor and is handed out unchanged
        /// through the internal Chart property.
        /// </summary>
        private ChartField _chart;

        internal Chart3DGroups(ChartField chart)
        {
            _chart = chart;
            // Init must run here, because every getter, IsDefault and AssignFrom dereferences the
            // four children without null checks.
            Init();
        }

        private void Init()
        {
            _contourStyles = new Chart3DContourStyles(this);
            _group0 = new Chart3DGroup(this, c_Group0);
            _rowLabels = new Chart3DDataLabelsCollection();
            _columnLabels = new Chart3DDataLabelsCollection();
            // Every handler raises this object's notification under the c_ContourStyles name,
            // whichever child fired, and each handler discards the sender and arguments.
            _contourStyles.PropertyChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
            _group0.PropertyChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
            _rowLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
            _columnLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
        }

        internal ChartField Chart
        {
            get
            {
                return _chart;
            }
        }

        /// <summary>
        /// Gets the <see cref="Chart3DDataLabelsCollection"/> that define the Y-labels in the chart.
        /// </summary>
        [C1Description("Chart3DGroups.RowLabels", "The collection of labels for rows (Y-axis) in the chart, used when the Y-axis has its AnnoMethod property set to DataLabels.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DDataLabelsCollection RowLabels
        {
            get { return _rowLabels; }
        }

        #region CodeDom - Do Not obfuscate!
        /// <summary>
        /// The ShouldSerializeRowLabels name follows the reflection-based designer convention. It
        /// returns true only when at least one row label exists, so an empty collection counts as
        /// default and is left out of the output.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeRowLabels()
        {
            return _rowLabels.Count > 0;
        }

        #endregion
        /// <summary>
        /// Gets the <see cref="Chart3DDataLabelsCollection"/> that define the X-labels in the chart.
        /// </summary>
        [C1Description("Chart3DGroups.ColumnLabels", "The collection of labels for columns (X-axis) in the chart, used when the X-axis has its AnnoMethod property set to DataLabels.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DDataLabelsCollection ColumnLabels
        {
            get { return _columnLabels; }
        }

        #region CodeDom - Do Not obfuscate!
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeColumnLabels()
        {
            // Uses the same rule for column labels: only a non-empty collection is written.
            return _columnLabels.Count > 0;
        }
        #endregion

        /// <summary>
        /// Gets the first <see cref="Chart3DGroup"/>.
        /// </summary>
        [C1Description("Chart3DGroups.Group0", "The first chart group.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DGroup Group0
        {
            get { return _group0; }
        }

        #region CodeDom - Do Not obfuscate!
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeGroup0()
        {
            // Group0 is written only when the group itself reports non-default state.
            return !_group0.IsDefault;
        }
        #endregion

        /// <summary>
        /// Gets the <see cref="Chart3DContourStyles"/>.
        /// </summary>
        [C1Description("Chart3DGroups.ContourStyles", "The contour styles collection.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DContourStyles ContourStyles
        {
            get { return _contourStyles; }
        }

        #region CodeDom - Do Not obfuscate!
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeContourStyles()
        {
            return !_contourStyles.IsDefault;
        }
        #endregion

        /// <summary>
        /// True only when the base state is default, both label collections are empty, and the
        /// group and contour styles report default. A single row label, for example, makes the
        /// whole object non-default.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault && !ShouldSerializeColumnLabels() && !ShouldSerializeRowLabels() && _group0.IsDefault && _contourStyles.IsDefault;
            }
        }

        /// <summary>
        /// Copies members of <see cref="Chart3DGroups"/> from the specified source object.
        /// </summary>
        /// <param name="source">The object to copy properties from.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied first. A source that is not a Chart3DGroups gets only that
            // part copied, and the children are left as they are.
            base.AssignFrom(source);
            Chart3DGroups groups = source as Chart3DGroups;
            if (groups == null)
            {
                return;
            }
            // Children are copied into the existing instances, so the event subscriptions made in
            // Init stay attached.
            _group0.AssignFrom(groups._group0);
            _rowLabels.AssignFrom(groups._rowLabels);
            _columnLabels.AssignFrom(groups._columnLabels);
            _contourStyles.AssignFrom(groups._contourStyles);
        }

        /// <summary>
        /// One table is shared by every instance and built once when the type is initialized.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<Chart3DGroups>
        {
            public PropsTable()
            {
                // The writer emits nothing for a default group. The reader fills the existing
                // _group0 in place instead of assigning a new one.
                RegisterProp(c_Group0, (w, o) =>
                {
                    if (o.ShouldSerializeGroup0())
                        w.WriteObject(c_Group0, o._group0);
                },
                (r, o) => r.ReadObject(o._group0)
                );

                RegisterProp(c_ContourStyles, (w, o) =>
                {
                    if (o.ShouldSerializeContourStyles())
                        w.WriteObject(c_ContourStyles, o._contourStyles);
                },
                (r, o) => r.ReadObject(o._contourStyles)
                );

                // Label collections go through WriteCollection and ReadCollection instead of the
                // object calls. Reading fills the collection created in Init.
                RegisterProp(c_RowLabels, (w, o) =>
                {
                    if (o.ShouldSerializeRowLabels())
                        w.WriteCollection(c_RowLabels, o._rowLabels);
                },
                (r, o) => r.ReadCollection(o._rowLabels)
                );

                RegisterProp(c_ColumnLabels, (w, o) =>
                {
                    if (o.ShouldSerializeColumnLabels())
                        w.WriteCollection(c_ColumnLabels, o._columnLabels);
                },
                (r, o) => r.ReadCollection(o._columnLabels)
                );
            }
        }
    }
}
