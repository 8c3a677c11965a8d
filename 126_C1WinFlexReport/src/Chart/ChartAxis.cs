/*
 * Stores the settings of one chart axis: its fixed identity (axis id and the name derived from
 * it), the annotation format, the automatic-scaling flags, the explicit limits, the tick units,
 * the visibility and the title. Every public setter compares the new value with the current one
 * and returns early if they are equal; otherwise it stores the value and calls OnPropertyChanged
 * with the matching key constant. The c_Def constants feed the field initializers, the
 * DefaultValue attributes, the IsDefault check and the serializer's write calls. One static props
 * table, shared by all instances, reads and writes the fields, and AssignFrom copies them from
 * another axis.
 */
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Holds scaling and legend information for a chart axis.
    /// </summary>
    public class ChartAxis : ChartObject
    {
        #region fields, consts

        /// <summary>
        /// These key strings are both the property names given to OnPropertyChanged and the keys
        /// given to the writer in PropsTable, so changing a value changes both at once.
        /// </summary>
        private const string c_Name = "Name";
        private const string c_AnnoFormat = "AnnoFormat";
        private const string c_AnnoFormatString = "AnnoFormatString";
        private const string c_AutoMajor = "AutoMajor";
        private const string c_AutoMinor = "AutoMinor";
        private const string c_AutoMax = "AutoMax";
        private const string c_AutoMin = "AutoMin";
        private const string c_Max = "Max";
        private const string c_Min = "Min";
        private const string c_UnitMajor = "UnitMajor";
        private const string c_UnitMinor = "UnitMinor";
        private const string c_DivisionsMajor = "DivisionsMajor";
        private const string c_Visible = "Visible";
        private const string c_Title = "Title";

        /// <summary>
        /// Each default has to match in four places: the field initializer (or zero
        /// initialization), the DefaultValue attribute, the comparison in IsDefault and the default
        /// argument of the write call.
        /// </summary>
        private const ChartFormat c_DefAnnoFormat = ChartFormat.NumericGeneral;
        private const string c_DefAnnoFormatString = "";
        private const bool c_DefAutoMajor = true;
        private const bool c_DefAutoMinor = true;
        private const bool c_DefAutoMax = true;
        private const bool c_DefAutoMin = true;
        private const double c_DefMax = 0;
        private const double c_DefMin = 0;
        private const double c_DefUnitMajor = 0;
        private const double c_DefUnitMinor = 0;
        private const int c_DefDivisionsMajor = 0;
        private const bool c_DefVisible = true;
        private const string c_DefTitle = "";

        /// <summary>
        /// These fields have no initializer, so they start at the language's zero value, which
        /// equals c_DefMax, c_DefMin, c_DefUnitMajor, c_DefUnitMinor and c_DefDivisionsMajor, all
        /// 0.
        /// </summary>
        private double _max;
        private double _min;
        private double _unitMajor;
        private double _unitMinor;
        private int _divisionsMajor;

        /// <summary>
        /// Set only by the constructor and never changed afterwards: no setter assigns it,
        /// AssignFrom skips it, and PropsTable neither writes nor reads it.
        /// </summary>
        ChartAxisId _axisId;
        ChartFormat _annoFormat = c_DefAnnoFormat;
        /// <summary>
        /// Starts empty, and Init replaces it for the four known axis ids.
        /// </summary>
        string _name = "";
        string _annoFormatString = c_DefAnnoFormatString;
        bool _autoMajor = c_DefAutoMajor;
        bool _autoMinor = c_DefAutoMinor;
        bool _autoMax = c_DefAutoMax;
        bool _autoMin = c_DefAutoMin;
        bool _visible = c_DefVisible;
        string _title = c_DefTitle;
        /// <summary>
        /// The owning chart field, passed in at construction and exposed through the internal Chart
        /// property.
        /// </summary>
        ChartField _chart;
        #endregion

        #region constructor
        /// <summary>
        /// Only code inside the assembly can create an axis. _axisId has to be assigned before Init
        /// runs, because Init switches on it.
        /// </summary>
        internal ChartAxis(ChartField chart, ChartAxisId axisId)
        {
            _chart = chart;
            _axisId = axisId;
            Init();
        }

        /// <summary>
        /// Maps the axis id to its display name. The switch has no default branch, so any other
        /// ChartAxisId value leaves _name as the empty string.
        /// </summary>
        void Init()
		{
			switch (_axisId)
			{
                case ChartAxisId.X: _name = "X"; break;
				case ChartAxisId.Y: _name = "Y"; break;
				case ChartAxisId.Y2: _name = "Y2"; break;
				case ChartAxisId.Z: _name = "Z"; break;
			}
		}
        #endregion

        /// <summary>
        /// Back-reference to the owning chart, kept for internal callers; no property setter uses
        /// it.
        /// </summary>
        internal ChartField Chart { get { return _chart; } }
        #region properties
        [
        C1Description("ChartAxis.AxisID", "The kind (X, Y, Y2 or Z) of the axis.")
        ]
        public ChartAxisId AxisID
        {
            get { return _axisId; }
        }

        [
        C1Description("ChartAxis.Name", "The name (X, Y, Y2 or Z) of the axis.")
        ]
        public string Name
        {
            get { return _name; }
        }

        [
        C1Description("ChartAxis.AnnoFormat", "The annotation format for the axis."),
        System.ComponentModel.DefaultValue(c_DefAnnoFormat),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public ChartFormat AnnoFormat
        {
            get { return _annoFormat; }
            set
            {
                // The equality guard suppresses redundant notifications. For example, setting
                // AnnoFormat to NumericGeneral while it already holds that value does nothing.
                if (_annoFormat == value)
                    return;
                _annoFormat = value;
                OnPropertyChanged(c_AnnoFormat);
            }
        }

        [
        C1Description("ChartAxis.AnnoFormatString", "The annnotation format string used with manual formats."),
        System.ComponentModel.DefaultValue(c_DefAnnoFormatString),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public string AnnoFormatString
        {
            get { return _annoFormatString; }
            set
            {
                // String equality here compares values. Assigning null while the field holds ""
                // counts as a change: the field becomes null, a notification fires and IsDefault
                // becomes false.
                if (_annoFormatString == value)
                    return;
                _annoFormatString = value;
                OnPropertyChanged(c_AnnoFormatString);
            }
        }

        [
        C1Description("ChartAxis.AutoMajor", "Specifies whether major tick mark values are calcualted automatically."),
        System.ComponentModel.DefaultValue(c_DefAutoMajor),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public bool AutoMajor
        {
            get { return _autoMajor; }
            set
            {
                // Same guard pattern as the other setters: a change notification fires only when
                // the flag actually flips.
                if (_autoMajor == value)
                    return;
                _autoMajor = value;
                OnPropertyChanged(c_AutoMajor);
            }
        }

        [
        C1Description("ChartAxis.AutoMinor", "Specifies whether minor tick mark values are calculated automatically."),
        System.ComponentModel.DefaultValue(c_DefAutoMinor),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public bool AutoMinor
        {
            get { return _autoMinor; }
            set
            {
                if (_autoMinor == value)
                    return;
                _autoMinor = value;
                OnPropertyChanged(c_AutoMinor);
            }
        }

        [
        C1Description("ChartAxis.AutoMax", "Specifies whether the axis maximum value is calculated automatically."),
        System.ComponentModel.DefaultValue(c_DefAutoMax),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public bool AutoMax
        {
            get { return _autoMax; }
            set
            {
                // AutoMax and Max are stored separately; setting Max leaves AutoMax unchanged, and
                // the reverse holds too.
                if (_autoMax == value)
                    return;
                _autoMax = value;
                OnPropertyChanged(c_AutoMax);
            }
        }

        [
        C1Description("ChartAxis.AutoMin", "Specifies whether the axis minimum value is calculated automatically."),
        System.ComponentModel.DefaultValue(c_DefAutoMin),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public bool AutoMin
        {
            get { return _autoMin; }
            set
            {
                if (_autoMin == value)
                    return;
                _autoMin = value;
                OnPropertyChanged(c_AutoMin);
            }
        }

        [
        C1Description("ChartAxis.Max", "Specifies the maximum value of the axis."),
        System.ComponentModel.DefaultValue(c_DefMax),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public double Max
        {
            get { return _max; }
            set
            {
                // Double equality applies. Assigning NaN always counts as a change, because NaN ==
                // NaN is false, so each such assignment raises a notification.
                if (_max == value)
                    return;
                _max = value;
                OnPropertyChanged(c_Max);
            }
        }

        [
        C1Description("ChartAxis.Min", "The minimum value of the axis."),
        System.ComponentModel.DefaultValue(c_DefMin),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public double Min
        {
            get { return _min; }
            set
            {
                // Min is not checked against Max. Setting Min to 10 while Max is 5 stores both
                // values as given.
                if (_min == value)
                    return;
                _min = value;
                OnPropertyChanged(c_Min);
            }
        }

        [
        C1Description("ChartAxis.UnitMajor", "The units between major tick marks."),
        System.ComponentModel.DefaultValue(c_DefUnitMajor),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public double UnitMajor
        {
            get { return _unitMajor; }
            set
            {
                // No range check is applied, so zero or negative units are stored unchanged.
                if (_unitMajor == value)
                    return;
                _unitMajor = value;
                OnPropertyChanged(c_UnitMajor);
            }
        }

        [
        C1Description("ChartAxis.UnitMinor", "The units between minor tick marks."),
        System.ComponentModel.DefaultValue(c_DefUnitMinor),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public double UnitMinor
        {
            get { return _unitMinor; }
            set
            {
                // Same guard as UnitMajor: the value is stored without validation, and a
                // notification fires only when it differs.
                if (_unitMinor == value)
                    return;
                _unitMinor = value;
                OnPropertyChanged(c_UnitMinor);
            }
        }

        [
        C1Description("ChartAxis.DivisionsMajor", "The division numbers of major tick marks (ignored and UnitMajor is used if this value is zero or negative)."),
        System.ComponentModel.DefaultValue(c_DefDivisionsMajor),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        internal int DivisionsMajor
        {
            // Internal, so code outside the assembly cannot see it, yet it is still written, read,
            // copied in AssignFrom and checked in IsDefault like the public properties.
            get { return _divisionsMajor; }
            set
            {
                if (_divisionsMajor == value)
                    return;
                _divisionsMajor = value;
                OnPropertyChanged(c_DivisionsMajor);
            }
        }

        [
        C1Description("ChartAxis.Visible", "The axis visibility."),
        System.ComponentModel.DefaultValue(c_DefVisible),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Same guard as the other setters: the notification fires only when visibility
                // actually changes.
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        [
        C1Description("ChartAxis.Title", "Textual caption of the axis."),
        System.ComponentModel.DefaultValue(c_DefTitle),
        System.ComponentModel.NotifyParentProperty(true),
        System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)
        ]
        public string Title
        {
            get { return _title; }
            set
            {
                // Same value comparison as AnnoFormatString: replacing "" with null counts as a
                // change.
                if (_title == value)
                    return;
                _title = value;
                OnPropertyChanged(c_Title);
            }
        }
        #endregion

        internal override bool IsDefault
        {
            get
            {
                // True only if the base object is default and every stored setting equals its
                // constant. The axis id and name are not checked. For example, setting Max to 100
                // makes this false; setting it back to 0 makes it true again.
                return base.IsDefault
                    && _annoFormat == c_DefAnnoFormat
                    && _annoFormatString == c_DefAnnoFormatString
                    && _autoMajor == c_DefAutoMajor
                    && _autoMinor == c_DefAutoMinor
                    && _autoMin == c_DefAutoMin
                    && _autoMax == c_DefAutoMax
                    && _max == c_DefMax
                    && _min == c_DefMin
                    && _unitMajor == c_DefUnitMajor
                    && _unitMinor == c_DefUnitMinor
                    && _divisionsMajor == c_DefDivisionsMajor
                    && _visible == c_DefVisible
                    && _title == c_DefTitle
                ;
            }
        }

        #region IC1Serializable Members

        public override void AssignFrom(ChartObject source)
        {
            // The base state is copied first. If the source is not a ChartAxis, only that base
            // part is copied and the method returns.
            base.AssignFrom(source);

            ChartAxis src = source as ChartAxis;
            if (src == null)
                return;
            // Fields are assigned directly rather than through the setters, so the copy raises no
            // OnPropertyChanged. _axisId, _name and _chart are not copied, so an X axis assigned
            // from a Y axis keeps the id X and the name "X".
            _annoFormat = src._annoFormat;
            _annoFormatString = src._annoFormatString;
            _autoMajor = src._autoMajor;
            _autoMinor = src._autoMinor;
            _autoMax = src._autoMax;
            _autoMin = src._autoMin;
            _max = src._max;
            _min = src._min;
            _unitMajor = src._unitMajor;
            _unitMinor = src._unitMinor;
            _divisionsMajor = src._divisionsMajor;
            _visible = src._visible;
            _title = src._title;
        }

        /// <summary>
        /// Static, so all ChartAxis instances share one table, built once when the type is
        /// initialized.
        /// </summary>
        private static readonly PropsTable<ChartAxis> s_PropsTable = new PropsTable<ChartAxis>();

        /// <summary>
        /// Returns the shared table that the serializer uses to write and read this axis's
        /// registered properties.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// The constraint T : ChartAxis lets the lambdas reach the private fields of o, since a
        /// nested class can access its container's private members.
        /// </summary>
        internal class PropsTable<T> : C1.Win.C1Document.Serialization.C1PropsTable<T> where T : ChartAxis
        {
            public PropsTable()
            {
                // Each registration pairs a key with a writer lambda (w, o) and a reader lambda
                // (r, o). The writer passes the key, the current value and the default. The reader
                // assigns the field directly, bypassing the setters, so loading raises no
                // notifications.
                RegisterProp(c_AnnoFormat,
                    (w, o) =>
                    {
                        w.WriteEnum(c_AnnoFormat, o._annoFormat, c_DefAnnoFormat);
                    },
                    (r, o) =>
                    {
                        // The generic argument must be ChartFormat to match the field's type.
                        o._annoFormat = r.ReadEnum<ChartFormat>();
                    }
                );

                RegisterProp(c_AnnoFormatString,
                    (w, o) =>
                    {
                        w.WriteString(c_AnnoFormatString, o._annoFormatString, c_DefAnnoFormatString);
                    },
                    (r, o) =>
                    {
                        // Writer and reader use the same key constant, so the write and read sides
                        // stay paired.
                        o._annoFormatString = r.ReadString();
                    }
                );

                RegisterProp(c_Title,
                    (w, o) =>
                    {
                        w.WriteString(c_Title, o._title, c_DefTitle);
                    },
                    (r, o) =>
                    {
                        // The title is read straight into the field, without the setter's equality
                        // check or notification.
                        o._title = r.ReadString();
                    }
                );

                RegisterProp(c_AutoMajor,
                    (w, o) =>
                    {
                        w.WriteBool(c_AutoMajor, o._autoMajor, c_DefAutoMajor);
                    },
                    (r, o) =>
                    {
                        // Each automatic-scaling flag has its own registration, key and default;
                        // all four default to true.
                        o._autoMajor = r.ReadBool();
                    }
                );

                RegisterProp(c_AutoMinor,
                    (w, o) =>
                    {
                        w.WriteBool(c_AutoMinor, o._autoMinor, c_DefAutoMinor);
                    },
                    (r, o) =>
                    {
                        o._autoMinor = r.ReadBool();
                    }
                );

                RegisterProp(c_AutoMax,
                    (w, o) =>
                    {
                        w.WriteBool(c_AutoMax, o._autoMax, c_DefAutoMax);
                    },
                    (r, o) =>
                    {
                        o._autoMax = r.ReadBool();
                    }
                );

                RegisterProp(c_AutoMin,
                    (w, o) =>
                    {
                        w.WriteBool(c_AutoMin, o._autoMin, c_DefAutoMin);
                    },
                    (r, o) =>
                    {
                        o._autoMin = r.ReadBool();
                    }
                );

                RegisterProp(c_Visible,
                    (w, o) =>
                    {
                        // Visibility is written with its own default, true.
                        w.WriteBool(c_Visible, o._visible, c_DefVisible);
                    },
                    (r, o) =>
                    {
                        o._visible = r.ReadBool();
                    }
                );
                // The limits and units are written and read as doubles, so fractional values such
                // as 2.5 load as they were stored.
                RegisterProp(c_Max,
                    (w, o) =>
                    {
                        w.WriteDouble(c_Max, o._max, c_DefMax);
                    },
                    (r, o) =>
                    {
                        // The loaded value is assigned without comparing it to _min; the limits
                        // are restored independently.
                        o._max = r.ReadDouble();
                    }
                );
                RegisterProp(c_Min,
                    (w, o) =>
                    {
                        w.WriteDouble(c_Min, o._min, c_DefMin);
                    },
                    (r, o) =>
                    {
                        o._min = r.ReadDouble();
                    }
                );

                RegisterProp(c_UnitMajor,
                    (w, o) =>
                    {
                        w.WriteDouble(c_UnitMajor, o._unitMajor, c_DefUnitMajor);
                    },
                    (r, o) =>
                    {
                        // UnitMajor and UnitMinor load independently; neither is derived from the
                        // other.
                        o._unitMajor = r.ReadDouble();
                    }
                );
                RegisterProp(c_UnitMinor,
                    (w, o) =>
                    {
                        w.WriteDouble(c_UnitMinor, o._unitMinor, c_DefUnitMinor);
                    },
                    (r, o) =>
                    {
                        o._unitMinor = r.ReadDouble();
                    }
                );
                RegisterProp(c_DivisionsMajor,
                    (w, o) =>
                    {
                        // DivisionsMajor is the only integer-valued setting, so it uses the int
                        // write and read calls.
                        w.WriteInt(c_DivisionsMajor, o._divisionsMajor, c_DefDivisionsMajor);
                    },
                    (r, o) =>
                    {
                        o._divisionsMajor = r.ReadInt();
                    }
                );
            }
        }
        #endregion
    }
}
