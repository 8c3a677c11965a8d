/*
 * Holds the bar- and column-specific settings of a 2D chart group: appearance, bar-line color,
 * visibility and thickness, cluster overlap and width, mixed stacking and multi-row. Each public
 * setter stores a value only when it differs, then reports the change by name through
 * OnPropertyChanged. The same name strings serve as the serialization keys in the nested property
 * table. IsDefault and the ShouldSerialize/Reset pair let designers and serializers tell whether
 * anything differs from the defaults. AssignFrom copies all bar settings from another ChartBar,
 * and one static PropsTable shared by every instance supplies the read and write delegates that
 * persist the fields.
 */
namespace C1.Win.FlexReport.Chart
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Reflection;
    using C1.Win.C1Chart;
    using C1.Win.C1Document.Serialization;
    using C1.Win.FlexReport.Design;
    using SmartAssembly.Attributes;

    /// <summary>
    /// Represents a ChartBar object.
    /// </summary>
    public class ChartBar : ChartObject
    {
        /// <summary>
        /// Color has no compile-time constant form, so this default is a static readonly field
        /// rather than a const. For the same reason BarLineColor carries no DefaultValue attribute
        /// and relies on ShouldSerializeBarLineColor and ResetBarLineColor instead.
        /// </summary>
        private static readonly Color c_DefBarLineColor = Interop.C1Colors.Transparent;
        /// <summary>
        /// One table is shared by all ChartBar instances and returned by GetPropsTable, so the
        /// per-property read and write logic is built once, when the type is initialized.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartBar"/> class.
        /// </summary>
        /// <param name="group"></param>
        internal ChartBar(Chart2DGroup group)
        {
            // The owning group is fixed at construction and exposed only read-only through Group;
            // AssignFrom never replaces it.
            _group = group;
        }

        /// <summary>
        /// These names are passed to OnPropertyChanged and also used as the keys under which
        /// PropsTable writes and reads each field, so renaming one changes both the notification
        /// name and the stored name.
        /// </summary>
        private const string c_Appearance = "Appearance";
        private const string c_BarLineColor = "BarLineColor";
        private const string c_BarLines = "BarLines";
        private const string c_BarLineThickness = "BarLineThickness";
        private const string c_ClusterOverlap = "ClusterOverlap";
        private const string c_ClusterWidth = "ClusterWidth";
        private const string c_MixedStacking = "MixedStacking";
        private const string c_MultiRow = "MultiRow";

        /// <summary>
        /// These defaults feed IsDefault, the DefaultValue attributes and the PropsTable writers.
        /// The field initializers below repeat the same values literally, so changing a default
        /// means changing both places, or a new instance's fields will no longer match what
        /// IsDefault compares against.
        /// </summary>
        private const ChartBarAppearance c_DefAppearance = ChartBarAppearance.Default;
        private const bool c_DefBarLines = false;
        private const double c_DefBarLineThickness = 15.0;
        private const int c_DefClusterOverlap = 0;
        private const int c_DefClusterWidth = 50;
        private const bool c_DefMixedStacking = false;
        private const bool c_DefMultiRow = false;
        private ChartBarAppearance _appearance = ChartBarAppearance.Default;
        private Color _barLineColor = c_DefBarLineColor;
        private bool _barLines;
        private double _barLineThickness = 15.0;
        private int _clusterOverlap;
        private int _clusterWidth = 50;
        private bool _mixedStacking;
        private bool _multiRow;
        private Chart2DGroup _group;

        #region ** internal Group properties

        internal Chart2DGroup Group
        {
            get { return _group; }
        }
        #endregion

        #region ** public properties

        #region Appearance
        /// <summary>
        /// Gets or sets a value indicating what the appearance of a bar chart.
        /// </summary>
        /// <remarks>
        /// For more information <see cref="ChartBarAppearance"/>.
        /// </remarks>
        [C1Description("ChartBar.Appearance", "The appearance of a bar chart.")]
        [DefaultValue(ChartBarAppearance.Default)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBarAppearance Appearance
        {
            get { return _appearance; }
            set
            {
                // Returning early on an unchanged value keeps OnPropertyChanged from firing when
                // nothing changed; every other setter in this class follows the same pattern.
                if (_appearance == value)
                    return;
                _appearance = value;
                OnPropertyChanged(c_Appearance);
            }
        }
        #endregion Appearance

        #region BarLineColor
        /// <summary>
        /// Gets or sets a value indicating the color used to rendering <see cref="BarLines"/> (only applies to stacked bar and column charts).
        /// </summary>
        [C1Description("ChartBar.BarLineColor", "Color used to rendering BarLines indicated by the BarLines property (only applies to stacked bar and column charts).")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BarLineColor
        {
            get { return _barLineColor; }
            set
            {
                // Colors are compared with AreColorsEqual rather than ==, and a color judged equal
                // skips both the store and the notification.
                if (Interop.C1Colors.AreColorsEqual(_barLineColor, value))
                    return;
                _barLineColor = value;
                OnPropertyChanged(c_BarLineColor);
            }
        }

        /// <summary>
        /// Compares the BarLineColor to default Color (Transparent) to see if serialization is neccessary.
        /// </summary>
        /// <returns>True if BarLineColor is not Transparent, Transparent is default Color.</returns>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeBarLineColor()
        {
            // The component model finds this method by its name pattern to decide whether to
            // persist the color. It returns true whenever the current color differs from the
            // transparent default by the AreColorsEqual test. IsDefault reuses it so both use the
            // same comparison.
            return !Interop.C1Colors.AreColorsEqual(_barLineColor, c_DefBarLineColor);
        }

        /// <summary>
        /// Resets the BarLineColor's value to standard Color.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetBarLineColor()
        {
            // Going through the public setter means resetting a non-default color raises
            // OnPropertyChanged, while resetting a color that is already the default raises
            // nothing.
            BarLineColor = c_DefBarLineColor;
        }
        #endregion BarLineColor

        #region BarLines
        /// <summary>
        /// Gets or sets a value indicating whether the 2D stacked bar and column charts render lines from common series rectangles from one point to the next.
        /// </summary>
        [C1Description("ChartBar.BarLines", "Specifies whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next.")]
        [DefaultValue(c_DefBarLines)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool BarLines
        {
            get { return _barLines; }
            set
            {
                if (_barLines == value)
                    return;
                _barLines = value;
                OnPropertyChanged(c_BarLines);
            }
        }
        #endregion BarLines

        #region BarLineThickness
        /// <summary>
        /// Gets or sets a value indicating the thickness of bar lines indicated by the <see cref="BarLines"/> property, in twips.
        /// </summary>
        [C1Description("ChartBar.BarLineThickness", "Thickness of bar lines indicated by the BarLines property, in twips.")]
        [DefaultValue(c_DefBarLineThickness)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double BarLineThickness
        {
            get { return _barLineThickness; }
            set
            {
                // This is an exact double comparison, so any different value, however small the
                // difference, counts as a change and is notified. The value is stored as given,
                // with no range check.
                if (_barLineThickness == value)
                    return;
                _barLineThickness = value;
                OnPropertyChanged(c_BarLineThickness);
            }
        }
        #endregion BarLineThickness

        #region ClusterOverlap
        /// <summary>
        /// Gets or sets a value indicating the percentage by which bar elements in the same cluster overlap.
        /// </summary>
        [C1Description("ChartBar.ClusterOverlap", "The percentage by which bar elements in the same cluster overlap.")]
        [DefaultValue(c_DefClusterOverlap)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int ClusterOverlap
        {
            get { return _clusterOverlap; }
            set
            {
                // No clamping is applied to the percentage; any int is stored as given, and only
                // the equality check guards the notification.
                if (_clusterOverlap == value)
                    return;
                _clusterOverlap = value;
                OnPropertyChanged(c_ClusterOverlap);
            }
        }
        #endregion ClusterOverlap

        #region ClusterWidth
        /// <summary>
        /// Gets or sets a value indicating the percentage that each bar cluster occupies.
        /// </summary>
        [C1Description("ChartBar.ClusterWidth", "The percentage that each bar cluster occupies.")]
        [DefaultValue(c_DefClusterWidth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int ClusterWidth
        {
            get { return _clusterWidth; }
            set
            {
                // As with ClusterOverlap, the value is stored without range checking; for example,
                // 50 to 50 raises nothing, while 50 to 60 stores 60 and notifies.
                if (_clusterWidth == value)
                    return;
                _clusterWidth = value;
                OnPropertyChanged(c_ClusterWidth);
            }
        }
        #endregion ClusterWidth

        #region MixedStacking
        /// <summary>
        /// Gets or sets a value indicating whether bar charts with mixed positive and negative values should display both stacks at each point.
        /// This property always is True for 3D bars.
        /// </summary>
        [C1Description("ChartBar.MixedStacking", "Specifies whether bar charts with mixed positive and negative values display both stacks at each point. Always True for 3D bars.")]
        [DefaultValue(c_DefMixedStacking)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool MixedStacking
        {
            get { return _mixedStacking; }
            set
            {
                if (_mixedStacking == value)
                    return;
                _mixedStacking = value;
                OnPropertyChanged(c_MixedStacking);
            }
        }
        #endregion MixedStacking

        #region MultiRow
        /// <summary>
        /// Gets or sets a value indicating whether to plot the 3D bar chart using multiple rows.
        /// </summary>
        [C1Description("ChartBar.MultiRow", "Specifies whether the 3D bar chart is plotted using multiple rows.")]
        [DefaultValue(c_DefMultiRow)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool MultiRow
        {
            get { return _multiRow; }
            set
            {
                if (_multiRow == value)
                    return;
                _multiRow = value;
                OnPropertyChanged(c_MultiRow);
            }
        }
        #endregion MultiRow

        #endregion

        #region ** private implementation

        internal override bool IsDefault
        {
            get
            {
                // This is true only if the base settings are default and each of the eight bar
                // settings equals its default. For example, changing ClusterWidth from 50 to 60
                // makes it false, and setting it back to 50 makes it true again, provided nothing
                // else changed.
                return
                    base.IsDefault &&
                    _appearance == c_DefAppearance &&
                    !ShouldSerializeBarLineColor() &&
                    _barLines == c_DefBarLines &&
                    _barLineThickness == c_DefBarLineThickness &&
                    _clusterOverlap == c_DefClusterOverlap &&
                    _clusterWidth == c_DefClusterWidth &&
                    _mixedStacking == c_DefMixedStacking &&
                    _multiRow == c_DefMultiRow;
            }
        }
        public override void AssignFrom(ChartObject source)
        {
            // Base settings are copied first, even when source is not a ChartBar; in that case the
            // bar-specific fields below stay as they were.
            base.AssignFrom(source);

            var cb = source as ChartBar;
            if (cb == null)
                return;
            // Fields are written directly instead of through the setters, so no OnPropertyChanged
            // is raised for the copied values, and the owning group is not copied.
            _appearance = cb._appearance;
            _barLineColor = cb._barLineColor;
            _barLines = cb._barLines;
            _barLineThickness = cb._barLineThickness;
            _clusterOverlap = cb._clusterOverlap;
            _clusterWidth = cb._clusterWidth;
            _mixedStacking = cb._mixedStacking;
            _multiRow = cb._multiRow;
        }
        #endregion

        internal override IC1PropsTable GetPropsTable()
        {
            // This returns the shared static table, not a new one per instance.
            return s_PropsTable;
        }

        /// <summary>
        /// Each entry maps a property name to a writer, which receives the field value together
        /// with its default constant, and a reader. The reader assigns the read value straight to
        /// the field, bypassing the setters, so loading raises no change notifications.
        /// </summary>
        private class PropsTable : C1PropsTable<ChartBar>
        {
            public PropsTable()
            {
                RegisterProp(
                    c_Appearance,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteEnum(c_Appearance, o._appearance, c_DefAppearance); },
                    delegate(C1ReaderBase r, ChartBar o) { o._appearance = r.ReadEnum<ChartBarAppearance>(); });
                // The color entry uses WriteColor and ReadColor and passes the static readonly
                // default, since a Color cannot be a const.
                RegisterProp(
                    c_BarLineColor,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteColor(c_BarLineColor, o._barLineColor, c_DefBarLineColor); },
                    delegate(C1ReaderBase r, ChartBar o) { o._barLineColor = r.ReadColor(); });
                RegisterProp(
                    c_BarLines,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteBool(c_BarLines, o._barLines, c_DefBarLines); },
                    delegate(C1ReaderBase r, ChartBar o) { o._barLines = r.ReadBool(); });
                RegisterProp(
                    c_MixedStacking,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteBool(c_MixedStacking, o._mixedStacking, c_DefMixedStacking); },
                    delegate(C1ReaderBase r, ChartBar o) { o._mixedStacking = r.ReadBool(); });
                RegisterProp(
                    c_MultiRow,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteBool(c_MultiRow, o._multiRow, c_DefMultiRow); },
                    delegate(C1ReaderBase r, ChartBar o) { o._multiRow = r.ReadBool(); });
                // Thickness is persisted as a double and the two cluster percentages as ints,
                // matching the field types they are read back into.
                RegisterProp(
                    c_BarLineThickness,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteDouble(c_BarLineThickness, o._barLineThickness, c_DefBarLineThickness); },
                    delegate(C1ReaderBase r, ChartBar o) { o._barLineThickness = r.ReadDouble(); });
                RegisterProp(
                    c_ClusterOverlap,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteInt(c_ClusterOverlap, o._clusterOverlap, c_DefClusterOverlap); },
                    delegate(C1ReaderBase r, ChartBar o) { o._clusterOverlap = r.ReadInt(); });
                RegisterProp(
                    c_ClusterWidth,
                    delegate(C1WriterBase w, ChartBar o) { w.WriteInt(c_ClusterWidth, o._clusterWidth, c_DefClusterWidth); },
                    delegate(C1ReaderBase r, ChartBar o) { o._clusterWidth = r.ReadInt(); });
            }
        }
    }
}
