/*
 * Holds the settings of a 3D bar chart that belongs to a Chart3DGroup: the column and row bar
 * formats and widths, the Z origin and a collection of bar colors. Each property setter stores a
 * new value and then raises OnPropertyChanged with the property's name, and an edit to the color
 * collection raises the same notification under "Colors". IsDefault compares every field with its
 * default constant, and AssignFrom copies the fields from another Chart3DBar. One static props
 * table, shared by all instances, maps each property name to a writer and a reader lambda used for
 * serialization.
 */
using System.Reflection;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Class represent like 3DBar tag.
    /// </summary>
    public class Chart3DBar : ChartObject
    {
        /// <summary>
        /// Each of these names is passed to OnPropertyChanged and is also the key registered in the
        /// props table and written by the serializer, so renaming one also changes the stored name.
        /// </summary>
        private const string c_Colors = "Colors";
        private const string c_ColumnFormat = "ColumnFormat";
        private const string c_ColumnWidth = "ColumnWidth";
        private const string c_Origin = "Origin";
        private const string c_RowFormat = "RowFormat";
        private const string c_RowWidth = "RowWidth";

        /// <summary>
        /// These defaults feed the field initializers, the DefaultValue attributes, IsDefault and
        /// the serialization writers, so changing one here moves all of them together.
        /// </summary>
        private const Chart3DBarFormat c_DefColumnFormat = Chart3DBarFormat.Fixed;
        private const float c_DefColumnWidth = 80f;
        private const double c_DefOrigin = 0;
        private const Chart3DBarFormat c_DefRowFormat = Chart3DBarFormat.Fixed;
        private const float c_DefRowWidth = 80f;

        private Chart3DBarFormat _columnFormat = c_DefColumnFormat;
        /// <summary>
        /// This field has no initializer and starts at 0.0, which matches c_DefOrigin only while
        /// that constant stays 0.
        /// </summary>
        private double _origin;
        private Chart3DBarFormat _rowFormat = c_DefRowFormat;
        private Chart3DBarColorsCollection _colors;

        private Chart3DGroup _group;
        private float _columnWidth = c_DefColumnWidth;
        private float _rowWidth = c_DefRowWidth;
        /// <summary>
        /// Init runs inside the constructor, so Colors is never null once an instance exists.
        /// </summary>
        internal Chart3DBar(Chart3DGroup group)
        {
            _group = group;
            Init();
        }

        /// <summary>
        /// Initializes variables.
        /// </summary>
        private void Init()
        {
            _colors = new Chart3DBarColorsCollection();
            // Any change raised by the collection's CollectionChanged event is reported to
            // listeners of this object as a change of the "Colors" property.
            _colors.CollectionChanged += (s, e) => OnPropertyChanged(c_Colors);
        }

        internal Chart3DGroup Group { get { return _group; } }

        /// <summary>
        /// Gets the collection of <see cref="Chart3DBarColor"/> objects.
        /// </summary>
        [
        C1Description("Chart3DBar.Colors", "The collection of Chart3DBarColor objects."),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public Chart3DBarColorsCollection Colors { get { return _colors; } }
        /// <summary>
        /// Returns true only when at least one color is present. IsDefault and the Colors writer
        /// both use it, so an empty collection is neither written nor treated as a change from the
        /// default.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeColors() { return _colors.Count > 0; }
        /// <summary>
        /// Gets or sets column bars format.
        /// </summary>
        [
        C1Description("Chart3DBar.ColumnFormat", "The column format."),
        System.ComponentModel.DefaultValue(c_DefColumnFormat),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public Chart3DBarFormat ColumnFormat
        {
            get
            {
                return _columnFormat;
            }
            set
            {
                // Assigning the current value returns early without a notification. For example,
                // setting ColumnFormat to Fixed on a new object raises nothing.
                if (_columnFormat == value)
                {
                    return;
                }

                _columnFormat = value;
                OnPropertyChanged(c_ColumnFormat);
            }
        }
        /// <summary>
        /// Gets or sets column width.
        /// </summary>
        [
        C1Description("Chart3DBar.ColumnWidth", "The column width, measured as a percentage of the total amount of space available."),
        System.ComponentModel.DefaultValue(c_DefColumnWidth),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public float ColumnWidth
        {
            get
            {
                return _columnWidth;
            }
            set
            {
                // The float comparison is exact, so 80f raises nothing on a new object, but
                // 80.0001f counts as a change and raises a notification.
                if (_columnWidth == value)
                {
                    return;
                }

                _columnWidth = value;
                OnPropertyChanged(c_ColumnWidth);
            }
        }
        /// <summary>
        /// Gets or sets origin of Z-axes for the bars.
        /// </summary>
        [
        C1Description("Chart3DBar.Origin", "The origin of Z-axis for the bar chart. Defines the Z-value from which bars are filled."),
        System.ComponentModel.DefaultValue(c_DefOrigin),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public double Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                // Under the == operator, NaN never equals NaN, so assigning NaN raises the
                // notification every time, even when the field already holds NaN.
                if (_origin == value)
                {
                    return;
                }

                _origin = value;
                OnPropertyChanged(c_Origin);
            }
        }
        /// <summary>
        /// Gets or sets row bars format.
        /// </summary>
        [
        C1Description("Chart3DBar.RowFormat", "The row format."),
        System.ComponentModel.DefaultValue(c_DefRowFormat),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public Chart3DBarFormat RowFormat
        {
            get
            {
                return _rowFormat;
            }
            set
            {
                if (_rowFormat == value)
                {
                    return;
                }

                _rowFormat = value;
                OnPropertyChanged(c_RowFormat);
            }
        }
        /// <summary>
        /// Gets or sets the row width.
        /// </summary>
        [
        C1Description("Chart3DBar.RowWidth", "The row width, measured as a percentage of the total amount of space available."),
        System.ComponentModel.DefaultValue(c_DefRowWidth),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public float RowWidth
        {
            get
            {
                return _rowWidth;
            }
            set
            {
                if (_rowWidth == value)
                {
                    return;
                }

                _rowWidth = value;
                OnPropertyChanged(c_RowWidth);
            }
        }

        internal override bool IsDefault
        {
            get
            {
                // Every condition must hold for this to be true. For example, an object with no
                // colors, RowWidth 80 and ColumnWidth 79.5 is not default because of the column
                // width alone.
                return base.IsDefault && !ShouldSerializeColors() && _columnFormat == c_DefColumnFormat &&
                    _columnWidth == c_DefColumnWidth && _origin == c_DefOrigin && _rowFormat == c_DefRowFormat &&
                    _rowWidth == c_DefRowWidth;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied for any ChartObject source. When the source is not a
            // Chart3DBar, the method returns after that, and this object's bar settings stay
            // unchanged.
            base.AssignFrom(source);
            Chart3DBar data = source as Chart3DBar;
            if (data == null)
            {
                return;
            }

            _colors.AssignFrom(data._colors);
            // These fields are written directly instead of through the setters, so copying them
            // raises no OnPropertyChanged for format, width or origin.
            _columnFormat = data._columnFormat;
            _columnWidth = data._columnWidth;
            _origin = data._origin;
            _rowFormat = data._rowFormat;
            _rowWidth = data._rowWidth;
        }

        #region IC1Serializable
        /// <summary>
        /// The table is built once and shared by every Chart3DBar, and GetPropsTable hands this
        /// same table to the serializer for each instance.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private sealed class PropsTable : C1PropsTable<Chart3DBar>
        {
            /// <summary>
            /// Each registration pairs a property name with a writer lambda (w, o) and a reader
            /// lambda (r, o). Both work on the private fields, so reading a stored chart raises no
            /// change notifications. The Colors writer writes only when the collection is
            /// non-empty, and its reader fills the existing collection instead of replacing it.
            /// </summary>
            public PropsTable()
            {
                // register properties
                base.RegisterProp(c_Colors, (w, o) => { if (o.ShouldSerializeColors())w.WriteCollection(c_Colors, o._colors, false, false, false, true); }
                    , (r, o) => r.ReadCollection(o._colors)
                    );
                // The writer receives the default constant along with the current value, the same
                // pairing used for the widths and the origin below.
                base.RegisterProp(c_ColumnFormat, (w, o) => w.WriteEnum(c_ColumnFormat, o._columnFormat, c_DefColumnFormat)
                    , (r, o) => o._columnFormat = r.ReadEnum<Chart3DBarFormat>()
                    );
                base.RegisterProp(c_RowFormat, (w, o) => w.WriteEnum(c_RowFormat, o._rowFormat, c_DefRowFormat)
                    , (r, o) => o._rowFormat = r.ReadEnum<Chart3DBarFormat>()
                    );
                base.RegisterProp(c_ColumnWidth, (w, o) => w.WriteFloat(c_ColumnWidth, o._columnWidth, c_DefColumnWidth)
                    , (r, o) => o._columnWidth = r.ReadFloat()
                    );
                base.RegisterProp(c_RowWidth, (w, o) => w.WriteFloat(c_RowWidth, o._rowWidth, c_DefRowWidth)
                    , (r, o) => o._rowWidth = r.ReadFloat()
                    );
                base.RegisterProp(c_Origin, (w, o) => w.WriteDouble(c_Origin, o._origin, c_DefOrigin)
                    , (r, o) => o._origin = r.ReadDouble()
                    );
             }
        }
        #endregion
    }
}
