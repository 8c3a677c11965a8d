/*
 * Holds the four 3D view settings of a 2D chart (depth, elevation, rotation and shading) as a
 * ChartObject. A setter raises OnPropertyChanged only when it receives a value that differs from
 * the stored one. IsDefault adds these fields to the base check, and AssignFrom copies them from
 * another instance of the same type. One shared props table writes and reads the fields under the
 * same name strings the change notifications use. Loading and assigning both set the fields
 * directly, so neither raises change notifications.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    public class Chart2DView3D : ChartObject
    {
        #region Constants
        /// <summary>
        /// Each name is both the key passed to OnPropertyChanged and the property name used when
        /// serializing, so renaming one changes both the notification and the stored name.
        /// </summary>
        private const string c_Depth = "Depth";
        private const string c_Elevation = "Elevation";
        private const string c_Rotation = "Rotation";
        private const string c_Shading = "Shading";

        /// <summary>
        /// These defaults appear in the DefaultValue attributes, in the IsDefault comparison and as
        /// the default argument to each writer call, so a change here moves all three together.
        /// </summary>
        private const int c_DefDepth = 0;
        private const int c_DefElevation = 0;
        private const int c_DefRotation = 0;
        private const ChartShading c_DefShading = ChartShading.None;
        #endregion

        #region Fields
        private int _depth = c_DefDepth;
        private int _elevation = c_DefElevation;
        private int _rotation = c_DefRotation;
        private ChartShading _shading = c_DefShading;
        #endregion

        #region Properties
        [C1Description("Chart2DView3D.Depth", "The apparent chart depth as a percentage of chart width.")]
        [DefaultValue(c_DefDepth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int Depth
        {
            get
            {
                return _depth;
            }
            set
            {
                // Assigning the current value returns early, so a set that changes nothing raises
                // no notification; the other three setters follow the same pattern.
                if (_depth == value)
                {
                    return;
                }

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
            get
            {
                return _elevation;
            }
            set
            {
                if (_elevation == value)
                {
                    return;
                }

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
            get
            {
                return _rotation;
            }
            set
            {
                if (_rotation == value)
                {
                    return;
                }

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
            get
            {
                return _shading;
            }
            set
            {
                if (_shading == value)
                {
                    return;
                }

                _shading = value;
                OnPropertyChanged(c_Shading);
            }
        }
        #endregion

        #region Support for XXXValue
        /// <summary>
        /// True only when the base part is default and all four fields equal their defaults; for
        /// example, Depth set to 10 with everything else at default makes this false.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return
                    base.IsDefault &&
                    _depth == c_DefDepth &&
                    _elevation == c_DefElevation &&
                    _rotation == c_DefRotation &&
                    _shading == c_DefShading;
            }
        }
        #endregion

        #region Support for crossassign
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // When the source is a ChartObject of another type, only the base state is copied and
            // the four 3D fields keep their current values.
            Chart2DView3D s = source as Chart2DView3D;
            if (s == null)
            {
                return;
            }

            // Fields are assigned directly rather than through the setters, so no
            // OnPropertyChanged calls occur for the copied values.
            _depth = s._depth;
            _elevation = s._elevation;
            _rotation = s._rotation;
            _shading = s._shading;
        }
        #endregion

        #region Serialization
        private class PropsTable : C1PropsTable<Chart2DView3D>
        {
            public PropsTable()
            {
                // Each writer delegate passes the current field value together with its default,
                // and each reader delegate stores the read value straight into the field without
                // raising a notification.
                RegisterProp(c_Depth,
                    delegate(C1WriterBase w, Chart2DView3D o)
                    {
                        w.WriteInt(c_Depth, o._depth, c_DefDepth);
                    },
                    delegate(C1ReaderBase r, Chart2DView3D o)
                    {
                        o._depth = r.ReadInt();
                    });
                RegisterProp(c_Rotation,
                    delegate(C1WriterBase w, Chart2DView3D o)
                    {
                        w.WriteInt(c_Rotation, o._rotation, c_DefRotation);
                    },
                    delegate(C1ReaderBase r, Chart2DView3D o)
                    {
                        o._rotation = r.ReadInt();
                    });
                RegisterProp(c_Elevation,
                    delegate(C1WriterBase w, Chart2DView3D o)
                    {
                        w.WriteInt(c_Elevation, o._elevation, c_DefElevation);
                    },
                    delegate(C1ReaderBase r, Chart2DView3D o)
                    {
                        o._elevation = r.ReadInt();
                    });
                RegisterProp(c_Shading,
                    delegate(C1WriterBase w, Chart2DView3D o)
                    {
                        // Shading is an enum, so it uses the generic enum write and read calls
                        // with the ChartShading type argument instead of the integer ones.
                        w.WriteEnum<ChartShading>(c_Shading, o._shading, c_DefShading);
                    },
                    delegate(C1ReaderBase r, Chart2DView3D o)
                    {
                        o._shading = r.ReadEnum<ChartShading>();
                    });
            }
        }

        /// <summary>
        /// Every instance returns the same static table, so the table holds no per-object state and
        /// each delegate works only on the object it is handed.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Created once, when the type is initialized, and shared by all Chart2DView3D instances.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        #endregion
    }
}
