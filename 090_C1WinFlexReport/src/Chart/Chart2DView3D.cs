/*
 * Stores the four 3D view settings of a chart (depth, elevation, rotation and shading) and
 * supports editing, copying and serializing them. Each property setter stores a new value and
 * raises a change notification named after the property, but only when the value actually differs.
 * A single static property table shared by all instances maps each property name to a writer and a
 * reader lambda. IsDefault and AssignFrom extend the base class checks and copy to cover these
 * four fields.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;

using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Indicates the apparent angle of the 3D chart from the viewer's line of sight.
    /// The depth value is specified as a percentage of the chart width.
    /// A different setting of these properties can alter the appearance of the chart
    /// greatly. 
    /// </summary>
    public class Chart2DView3D : ChartObject
    {
        /// <summary>
        /// Each name constant serves both as the serialized property name in the table and as the
        /// name passed to OnPropertyChanged, so renaming one changes both.
        /// </summary>
        private const string c_Depth = "Depth";
        private const string c_Elevation = "Elevation";
        private const string c_Rotation = "Rotation";
        private const string c_Shading = "Shading";

        /// <summary>
        /// These defaults are repeated in the DefaultValue attributes, the IsDefault check and the
        /// writer calls, so all of these must change together.
        /// </summary>
        private const int c_DefDepth = 0;
        private const int c_DefElevation = 0;
        private const int c_DefRotation = 0;
        private const ChartShading c_DefShading = ChartShading.None;

        private int _depth;
        private int _elevation;
        private int _rotation;
        private ChartShading _shading;

        #region фиелд: PropsTable

        /// <summary>
        /// Every instance shares this one table, which GetPropsTable returns; each registered
        /// lambda receives the instance as o.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<Chart2DView3D>
        {
            public PropsTable()
            {
                // Each registration pairs a writer, which is given the field and its default, with
                // a reader that assigns the field directly, so loading raises no change
                // notifications.
                RegisterProp(c_Depth,
                    (w, o) => w.WriteInt(c_Depth, o._depth, c_DefDepth),
                    (r, o) => o._depth = r.ReadInt());
                RegisterProp(c_Rotation,
                    (w, o) => w.WriteInt(c_Rotation, o._rotation, c_DefRotation),
                    (r, o) => o._rotation = r.ReadInt());
                RegisterProp(c_Elevation,
                    (w, o) => w.WriteInt(c_Elevation, o._elevation, c_DefElevation),
                    (r, o) => o._elevation = r.ReadInt());
                RegisterProp(c_Shading,
                    (w, o) => w.WriteEnum<ChartShading>(c_Shading, o._shading, c_DefShading),
                    (r, o) => o._shading = r.ReadEnum<ChartShading>());
            }
        }

        #endregion

        #region Constructors

        public Chart2DView3D()
        {
        }

        #endregion

        #region Public properties

        [C1Description("Chart2DView3D.Depth", "The apparent chart depth as a percentage of chart width.")]
        [DefaultValue(c_DefDepth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int Depth
        {
            get { return _depth; }
            set
            {
                // Assigning the current value does nothing. For example, setting 0 when the depth
                // is already 0 raises nothing, while setting 20 raises "Depth".
                if (_depth == value)
                    return;
                _depth = value;
                OnPropertyChanged(c_Depth);
            }
        }

        [C1Description("Chart2DView3D.Elevation", "The apparent degree of inclination of the eye-point above the X-axis.")]
        [DefaultValue(c_DefElevation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int Elevation
        {
            get { return _elevation; }
            set
            {
                if (_elevation == value)
                    return;
                _elevation = value;
                OnPropertyChanged(c_Elevation);
            }
        }

        [C1Description("Chart2DView3D.Rotation", "The apparent degree of rotation of the eye-point to the right of the Y-axis.")]
        [DefaultValue(c_DefRotation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int Rotation
        {
            get { return _rotation; }
            set
            {
                if (_rotation == value)
                    return;
                _rotation = value;
                OnPropertyChanged(c_Rotation);
            }
        }

        [C1Description("Chart2DView3D.Shading", "The type of shading applied to 3D areas of the chart.")]
        [DefaultValue(c_DefShading)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartShading Shading
        {
            get { return _shading; }
            set
            {
                if (_shading == value)
                    return;
                _shading = value;
                OnPropertyChanged(c_Shading);
            }
        }

        #endregion

        #region IsDefault

        internal override bool IsDefault
        {
            get
            {
                // The result is true only when the base state is default and all four fields still
                // hold their default constants. For example, a Rotation of 15 makes it false.
                return base.IsDefault &&
                        _depth     == c_DefDepth &&
                        _elevation == c_DefElevation &&
                        _rotation  == c_DefRotation &&
                        _shading   == c_DefShading;
            }
        }
        #endregion

        #region Public methods

        public override void AssignFrom(ChartObject source)
        {
            // The base copy runs even when source is a different ChartObject type; in that case
            // the cast yields null and the four fields keep their values.
            base.AssignFrom(source);
            Chart2DView3D src = source as Chart2DView3D;
            if (src == null)
                return;
            // The fields are copied directly rather than through the setters, so no change
            // notifications are raised for the copied values.
            _depth = src._depth;
            _elevation = src._elevation;
            _rotation = src._rotation;
            _shading = src._shading;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The serializer obtains the shared registration table through this override.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion
    }
}
