/*
 * Holds the Gantt settings of a chart group: where x-axis labels come from, whether symbols are
 * shown, and the bar width percentage. Each public setter stores a new value and raises
 * OnPropertyChanged with the property's name only when the value differs, so assigning the current
 * value again stays silent. IsDefault, AssignFrom and the shared PropsTable all work over the same
 * three fields. The name constants serve both as change-notification names and as the keys
 * registered for serialization, so renaming one affects both.
 */
using System.ComponentModel;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a set of gantt object settings for chart.
	/// </summary>
	public class ChartGantt : ChartObject
	{
		#region ** fields

		/// <summary>
		/// Used both as the property names passed to OnPropertyChanged and as the names registered
		/// in PropsTable.
		/// </summary>
		private const string
            c_AxisLabelsSource = "AxisLabelsSource",
            c_ShowSymbols = "ShowSymbols",
            c_Width = "Width";

		/// <summary>
		/// The field initializers and the writer calls read these defaults. ShowSymbols and Width
		/// also use them in their DefaultValue attributes and in IsDefault. AxisLabelsSource
		/// instead repeats XValues literally in its attribute and in IsDefault, so changing this
		/// constant means changing those two places as well.
		/// </summary>
		private const ChartAxisLabelsSource
			c_DefAxisLabelsSource = ChartAxisLabelsSource.XValues;
        private const bool 
            c_DefShowSymbols = false;
        private const int 
            c_DefWidth = 50;

        private ChartAxisLabelsSource 
            _axisLabelsSource = c_DefAxisLabelsSource;
        private bool 
            _showSymbols = c_DefShowSymbols;
        private int 
            _width = c_DefWidth;
        /// <summary>
        /// Owning group, assigned once by the constructor and exposed read-only through Group;
        /// neither AssignFrom nor PropsTable touches it.
        /// </summary>
        private Chart2DGroup _group;
		#endregion // ** fields

        #region ** ctor

        /// <summary>
		/// Initializes a new instance of <see cref="ChartGantt"/>
		/// </summary>
		internal ChartGantt(Chart2DGroup group)
		{
            this._group = group;
        }

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

        #endregion // ** ctor

        #region ** object model

        /// <summary>
        /// Gets or sets the source of x-axis labels for a Gantt chart.
        /// </summary>
        [C1Description("ChartGantt.AxisLabelsSource", "The source of x-axis labels for a Gantt chart.")]
        [DefaultValue(ChartAxisLabelsSource.XValues)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAxisLabelsSource AxisLabelsSource
        {
            get
            {
                return _axisLabelsSource;
            }
            set
            {
                // Only a real change raises PropertyChanged; setting XValues when it is already
                // XValues does nothing.
                if (_axisLabelsSource != value)
                {
                    _axisLabelsSource = value;
                    OnPropertyChanged(c_AxisLabelsSource);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether symbols are shown in a Gantt chart.
        /// </summary>
        [C1Description("ChartGantt.ShowSymbols", "Specifies whether symbols are shown in a Gantt chart.")]
        [DefaultValue(c_DefShowSymbols)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ShowSymbols
        {
            get
            {
                return _showSymbols;
            }
            set
            {
                if (_showSymbols != value)
                {
                    _showSymbols = value;
                    OnPropertyChanged(c_ShowSymbols);
                }
            }
        }

        /// <summary>
        /// Gets or sets the percentage that each bar occupies.
        /// </summary>
        [C1Description("ChartGantt.Width", "The percentage that each bar occupies.")]
        [DefaultValue(c_DefWidth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged(c_Width);
                }
            }
        }
		#endregion // **object model

		#region ** overridable

        /// <summary>
        /// Gets a value indicating whether the current state of ChartGantt instance is the default state.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // True only if the base state is default and every field equals its default; for
                // example, Width 60 with everything else untouched yields false.
                return base.IsDefault
                    && _axisLabelsSource == ChartAxisLabelsSource.XValues
                    && !_showSymbols
                    && this._width == c_DefWidth;
            }
        }

        /// <summary>
        /// Assigns the ChartGantt instance from the specified source instance.
        /// </summary>
        /// <param name="source">Another instance to assign from.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied first. If the source is some other ChartObject type, only
            // that part is taken and the Gantt fields keep their values. The fields are written
            // directly rather than through the setters, so no PropertyChanged is raised for them.
            base.AssignFrom(source);
            ChartGantt chart = source as ChartGantt;
            if (chart == null) return;
            _axisLabelsSource = chart._axisLabelsSource;
            _showSymbols = chart._showSymbols;
            _width = chart._width;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        /// <summary>
        /// One table per class, shared by every instance, since the registrations depend only on
        /// the type.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : C1PropsTable<ChartGantt>
        {
            public PropsTable()
            {
                // Each entry pairs a name with a writer, which gets the current value together
                // with its default, and a reader that assigns the field directly; loading
                // therefore bypasses the setters and raises no notifications.
                RegisterProp(c_AxisLabelsSource,
                    (C1WriterBase w, ChartGantt o) => 
                    { w.WriteEnum(c_AxisLabelsSource, o._axisLabelsSource, c_DefAxisLabelsSource); },
                    (C1ReaderBase r, ChartGantt o) => 
                    { o._axisLabelsSource = r.ReadEnum<ChartAxisLabelsSource>(); });
                RegisterProp(c_ShowSymbols,
                    (C1WriterBase w, ChartGantt o) =>
                    { w.WriteBool(c_ShowSymbols, o._showSymbols, c_DefShowSymbols); },
                    (C1ReaderBase r, ChartGantt o) => { o._showSymbols = r.ReadBool(); });
                RegisterProp(c_Width,
                    (C1WriterBase w, ChartGantt o) =>
                    { w.WriteInt(c_Width, o._width, c_DefWidth); },
                    (C1ReaderBase r, ChartGantt o) => { o._width = r.ReadInt(); });
            }
        }
		#endregion // **overridable
	}
}
