/*
 * Holds the settings of one 2D chart group: its chart type, display flags, outline color and one
 * fixed sub-object per chart-type family plus the series data. Each child's PropertyChanged is
 * relayed as this group's OnPropertyChanged with the child's key, so listeners learn only which
 * child changed. Setting ChartType on the parent collection's Group0 readjusts the Cartesian axes.
 * Serialization runs through one shared static props table, whose writers skip objects that are
 * still at their defaults and whose readers set fields directly or fill the existing child objects
 * in place. IsDefault and AssignFrom cover the same fields and must be kept in step with that
 * table.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using SmartAssembly.Attributes;
using System.Drawing;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Each group is owned by a Chart2DGroups collection and is created only through the internal
    /// constructor, so its name and parent are fixed for its whole lifetime.
    /// </summary>
    public class Chart2DGroup : ChartObject
    {
        #region fields

        /// <summary>
        /// These keys are both the names written by the props table and, except WizardProps, the
        /// names passed to OnPropertyChanged, so renaming one changes the stored format and what
        /// listeners receive.
        /// </summary>
        private const string c_ChartType = "ChartType";
        private const string c_WizardProps = "WizardProps";
        private const string c_AxisXType = "AxisXType";
        private const string c_Is100Percent = "Is100Percent";
        private const string c_LegendReversed = "LegendReversed";
        private const string c_OutlineColor = "OutlineColor";
        private const string c_ShowOutline = "ShowOutline";
        private const string c_Stacked = "Stacked";
        private const string c_Use3D = "Use3D";
        private const string c_Visible = "Visible";

        /// <summary>
        /// Keys for the child objects: Init's relay handlers raise these, and the props table
        /// writes each child under the same name.
        /// </summary>
        private const string c_ChartData = "ChartData";
        private const string c_Pie = "Pie";
        private const string c_Bar = "Bar";
        private const string c_Polar = "Polar";
        private const string c_Radar = "Radar";
        private const string c_Bubble = "Bubble";
        private const string c_Hilo = "Hilo";
        private const string c_Gantt = "Gantt";
        private const string c_Histogram = "Histogram";

        /// <summary>
        /// Defaults used in three places that must agree: the DefaultValue attributes, the
        /// IsDefault check and the default argument given to each writer.
        /// </summary>
        private const Chart2DType c_DefChartType = Chart2DType.XYPlot;
        private const ChartAxisType c_DefAxisXType = ChartAxisType.Auto;
        private const bool c_DefIs100Percent = false;
        private const bool c_DefLegendReversed = false;
        private const bool c_DefStacked = false;
        private const bool c_DefUse3D = false;
        private const bool c_DefVisible = true;
        private const bool c_DefShowOutline = true;
        /// <summary>
        /// This default is a static readonly Color rather than a const, so it cannot appear in a
        /// DefaultValue attribute; ShouldSerializeOutlineColor and ResetOutlineColor take that role
        /// instead.
        /// </summary>
        private static readonly Color c_DefOutlineColor = C1Colors.Transparent;
        /// <summary>
        /// One table is built when the class is first used and is shared by every instance through
        /// GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Each backing field starts at its default constant, so a new group reports IsDefault for
        /// these members until a setter or reader changes them.
        /// </summary>
        private Chart2DType _chartType = c_DefChartType;
        private ChartAxisType _axisXType = c_DefAxisXType;
        private bool _is100Percent = c_DefIs100Percent;
        private bool _legendReversed = c_DefLegendReversed;
        private bool _stacked = c_DefStacked;
        private bool _use3D = c_DefUse3D;
        private bool _visible = c_DefVisible;
        private bool _showOutline = c_DefShowOutline;
        private Color _outlineColor = c_DefOutlineColor;
        /// <summary>
        /// Init does not create this object, so it stays null until assigned through WizardProps;
        /// ShouldSerializeWizardProps and AssignFrom both test for null before using it.
        /// </summary>
        private ChartWizardProps _wizardProps;
        /// <summary>
        /// The child objects below are created once in Init and have no setters, so their
        /// references and the relay handlers attached to them last as long as the group; AssignFrom
        /// and the readers copy into them rather than replacing them.
        /// </summary>
        private Chart2DData _chartData;
        private ChartPie _pie;
        private ChartBar _bar;
        private ChartPolar _polar;
        private ChartRadar _radar;
        private ChartBubble _bubble;
        private ChartHilo _hilo;
        private ChartGantt _gantt;
        private ChartHistogram _histogram;

        private string _name;
        /// <summary>
        /// Init reads _groups.Chart, so the constructor needs a non-null collection.
        /// </summary>
        private Chart2DGroups _groups; // parent collection

        #endregion end of fields.

        #region object model.

        /// <summary>
        /// Init must run after _groups is set, because building the Chart2DData reads the chart
        /// from the parent collection.
        /// </summary>
        internal Chart2DGroup(Chart2DGroups groups, string name)
        {
            _groups = groups;
            _name = name;
            Init();
        }

        /// <summary>
        /// Each child gets this group as its owner, and Chart2DData also gets the chart. The relay
        /// handlers raise only the child's key and drop the name of the property that changed
        /// inside the child: a change inside Pie reaches this group's listeners as "Pie".
        /// </summary>
        private void Init()
        {
            // type-related stuff
            _chartData = new Chart2DData(_groups.Chart, this);
            _pie = new ChartPie(this);
            _bar = new ChartBar(this);
            _polar = new ChartPolar(this);
            _radar = new ChartRadar(this);
            _bubble = new ChartBubble(this);
            _hilo = new ChartHilo(this);
            _gantt = new ChartGantt(this);
            _histogram = new ChartHistogram(this);

            // hook child events
            _chartData.PropertyChanged += (s, e) => { OnPropertyChanged(c_ChartData); };
            _pie.PropertyChanged += (s, e) => { OnPropertyChanged(c_Pie); };
            _bar.PropertyChanged += (s, e) => { OnPropertyChanged(c_Bar); };
            _polar.PropertyChanged += (s, e) => { OnPropertyChanged(c_Polar); };
            _radar.PropertyChanged += (s, e) => { OnPropertyChanged(c_Radar); };
            _bubble.PropertyChanged += (s, e) => { OnPropertyChanged(c_Bubble); };
            _hilo.PropertyChanged += (s, e) => { OnPropertyChanged(c_Hilo); };
            _gantt.PropertyChanged += (s, e) => { OnPropertyChanged(c_Gantt); };
            _histogram.PropertyChanged += (s, e) => { OnPropertyChanged(c_Histogram); };
        }

        internal Chart2DGroups Groups
        {
            get { return _groups; }
        }

        internal string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// RefreshProperties.All makes a property grid re-read every property after a change, since
        /// the chart type affects which settings matter.
        /// </summary>
        [C1Description("Chart2DGroup.ChartType", "The type of chart to display.")]
        [DefaultValue(c_DefChartType)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DType ChartType
        {
            get { return _chartType; }
            set
            {
                // check whether value changed
                if (_chartType == value) return;

                _chartType = value;

                // for Cartesian chart types, adjust AxisX, AxisY and AxisY2
                if (_groups != null && this == _groups.Group0)
                {
                    if (_chartType != Chart2DType.Polar && _chartType != Chart2DType.Radar)
                    {
                        Chart2DArea area = _groups.Chart.ChartArea2D;
                        area.AxisX.AdjustCartesianCompass();
                        area.AxisY.AdjustCartesianCompass();
                        area.AxisY2.AdjustCartesianCompass();
                    }
                }

                // The notification is raised after the axes are adjusted, so listeners already see
                // the updated axes.
                OnPropertyChanged(c_ChartType);
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ChartWizardProps WizardProps
        {
            get { return _wizardProps; }
            set { _wizardProps = value; }
        }

        /// <summary>
        /// Found by name through the System.ComponentModel ShouldSerialize convention, so the name
        /// must keep matching the property; IsDefault and the props table writer also call it, so
        /// null or default wizard props are never written.
        /// </summary>
        [DoNotObfuscate]
        private bool ShouldSerializeWizardProps()
        {
            return _wizardProps != null && !_wizardProps.IsDefault;
        }

        [C1Description("Chart2DGroup.AxisXType", "The data type for AxisX.")]
        [DefaultValue(c_DefAxisXType)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAxisType AxisXType
        {
            get { return _axisXType; }
            set
            {
                // Setting the current value returns early, so redundant assignments raise no
                // PropertyChanged; the other setters do the same.
                if (_axisXType == value) return;

                _axisXType = value;
                OnPropertyChanged(c_AxisXType);
            }
        }

        /// <summary>
        /// The flag is only stored, notified and serialized here; nothing in this class checks it
        /// against Stacked or ChartType.
        /// </summary>
        [C1Description("Chart2DGroup.Is100Percent", "Specifies whether the stacked chart is 100% chart. Applies only to line, bar and area charts.")]
        [DefaultValue(c_DefIs100Percent)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Is100Percent
        {
            get { return _is100Percent; }
            set
            {
                if (_is100Percent == value) return;

                _is100Percent = value;
                OnPropertyChanged(c_Is100Percent);
            }
        }

        [C1Description("Chart2DGroup.LegendReversed", "Specifies whether the order in which the series entries of each Chart2DGroup appear in the legend is reversed.")]
        [DefaultValue(c_DefLegendReversed)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool LegendReversed
        {
            get { return _legendReversed; }
            set
            {
                if (_legendReversed == value) return;

                _legendReversed = value;
                OnPropertyChanged(c_LegendReversed);
            }
        }

        [C1Description("Chart2DGroup.Stacked", "Specifies whether the chart should stack the data (for appropriate chart types).")]
        [DefaultValue(c_DefStacked)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Stacked
        {
            get { return _stacked; }
            set
            {
                if (_stacked == value) return;

                _stacked = value;
                OnPropertyChanged(c_Stacked);
            }
        }

        [C1Description("Chart2DGroup.Use3D", "Specifies whether 3D effects are used for charting the data in the Chart2DGroup.")]
        [DefaultValue(c_DefUse3D)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Use3D
        {
            get { return _use3D; }
            set
            {
                if (_use3D == value) return;

                _use3D = value;
                OnPropertyChanged(c_Use3D);
            }
        }

        [C1Description("Chart2DGroup.Visible", "Specifies whether Chart2DGroup is visible.")]
        [DefaultValue(c_DefVisible)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value) return;

                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        /// <summary>
        /// Only the flag is kept here; the color actually used for outlines comes from
        /// OutlineColor, with transparent standing for the plot area's ForeColor according to the
        /// description below.
        /// </summary>
        [C1Description("Chart2DGroup.ShowOutline", "Specifies whether figures drawn should be outlined in the Chart2DPlotArea ForeColor. Such figures include Bars, Pies, Areas, etc.")]
        [DefaultValue(c_DefShowOutline)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ShowOutline
        {
            get { return _showOutline; }
            set
            {
                if (_showOutline == value) return;

                _showOutline = value;
                OnPropertyChanged(c_ShowOutline);
            }
        }

        /// <summary>
        /// There is no DefaultValue attribute because the default is not a constant; the designer
        /// uses the ShouldSerialize and Reset methods below instead.
        /// </summary>
        [C1Description("Chart2DGroup.OutlineColor", "Color used to draw figure outlines. Set this to transparent to use the default Chart2DPlotArea ForeColor.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color OutlineColor
        {
            get { return _outlineColor; }
            set
            {
                // Compared through C1Colors.AreColorsEqual rather than Color's == operator, which
                // in System.Drawing also compares whether and how a color was named.
                if (C1Colors.AreColorsEqual(_outlineColor, value)) return;

                _outlineColor = value;
                OnPropertyChanged(c_OutlineColor);
            }
        }

        [DoNotObfuscate]
        private bool ShouldSerializeOutlineColor()
        {
            // True whenever the color differs from the transparent default; IsDefault and the
            // designer use this to decide whether OutlineColor counts as changed.
            return !C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor);
        }

        /// <summary>
        /// Reset goes through the OutlineColor setter, so it raises PropertyChanged only when the
        /// color actually changes.
        /// </summary>
        [DoNotObfuscate]
        private void ResetOutlineColor()
        {
            OutlineColor = c_DefOutlineColor;
        }

        /// <summary>
        /// Read-only: callers change the series data through the returned object, whose changes
        /// reach this group's listeners as "ChartData".
        /// </summary>
        [C1Description("Chart2DGroup.ChartData", "The Chart2DData object containing the numerical series to be charted and display information for each series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DData ChartData
        {
            get { return _chartData; }
        }

        /// <summary>
        /// The designer calls this by naming convention, and the props table writer also checks it
        /// so that default data is not written.
        /// </summary>
        [DoNotObfuscate]
        private bool ShouldSerializeChartData()
        {
            return !_chartData.IsDefault;
        }

        /// <summary>
        /// The chart-type sub-objects below all follow the same pattern: a get-only property, a
        /// ShouldSerialize check on the child's IsDefault, and a props table entry that writes only
        /// when that check passes.
        /// </summary>
        [C1Description("Chart2DGroup.Pie", "Properties specific to Pie charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartPie Pie
        {
            get { return _pie; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializePie()
        {
            return !_pie.IsDefault;
        }

        [C1Description("Chart2DGroup.Bar", "Properties specific to Bar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBar Bar
        {
            get { return _bar; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializeBar()
        {
            return !_bar.IsDefault;
        }

        [C1Description("Chart2DGroup.Polar", "Properties specific to Polar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartPolar Polar
        {
            get { return _polar; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializePolar()
        {
            return !_polar.IsDefault;
        }

        [C1Description("Chart2DGroup.Radar", "Properties specific to Radar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartRadar Radar
        {
            get { return _radar; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializeRadar()
        {
            return !_radar.IsDefault;
        }

        [C1Description("Chart2DGroup.Bubble", "Properties properties specific to Bubble charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBubble Bubble
        {
            get { return _bubble; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializeBubble()
        {
            return !_bubble.IsDefault;
        }

        [C1Description("Chart2DGroup.Hilo", "Properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHilo Hilo
        {
            get { return _hilo; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializeHilo()
        {
            return !_hilo.IsDefault;
        }

        [C1Description("Chart2DGroup.Gantt", "Properties specific to Gantt charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartGantt Gantt
        {
            get { return _gantt; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializeGantt()
        {
            return !_gantt.IsDefault;
        }

        [C1Description("Chart2DGroup.Histogram", "Properties specific to Histogram charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHistogram Histogram
        {
            get { return _histogram; }
        }

        [DoNotObfuscate]
        private bool ShouldSerializeHistogram()
        {
            return !_histogram.IsDefault;
        }

        /// <summary>
        /// True only when the base part, every scalar field, the outline color, the wizard props
        /// (null or default) and all nine child objects are at their defaults. A field added to the
        /// class needs a term here as well as in AssignFrom and the props table, or a changed value
        /// can be reported as default.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault &&
                    _chartType == c_DefChartType &&
                    _axisXType == c_DefAxisXType &&
                    _is100Percent == c_DefIs100Percent &&
                    _legendReversed == c_DefLegendReversed &&
                    _showOutline == c_DefShowOutline &&
                    _stacked == c_DefStacked &&
                    _use3D == c_DefUse3D &&
                    _visible == c_DefVisible &&
                    !ShouldSerializeOutlineColor() &&
                    !ShouldSerializeWizardProps() &&
                    _chartData.IsDefault &&
                    _pie.IsDefault &&
                    _bar.IsDefault &&
                    _polar.IsDefault &&
                    _radar.IsDefault &&
                    _bubble.IsDefault &&
                    _hilo.IsDefault &&
                    _gantt.IsDefault &&
                    _histogram.IsDefault;
            }
        }

        /// <summary>
        /// The base part is copied first, even when the source is not a Chart2DGroup; for any other
        /// type the method then returns. _name and _groups are not copied, so the group keeps its
        /// identity and parent.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            if (!(source is Chart2DGroup src)) return;

            // Fields are set directly instead of through the setters, so no PropertyChanged is
            // raised for them and a new ChartType does not trigger the Group0 axis adjustment.
            _chartType = src._chartType;
            _axisXType = src._axisXType;
            _is100Percent = src._is100Percent;
            _legendReversed = src._legendReversed;
            _showOutline = src._showOutline;
            _stacked = src._stacked;
            _use3D = src._use3D;
            _visible = src._visible;
            _outlineColor = src._outlineColor;

            // Children are copied into the existing instances by their own AssignFrom, which keeps
            // the relay handlers from Init attached.
            _chartData.AssignFrom(src._chartData);
            _pie.AssignFrom(src._pie);
            _bar.AssignFrom(src._bar);
            _polar.AssignFrom(src._polar);
            _radar.AssignFrom(src._radar);
            _bubble.AssignFrom(src._bubble);
            _hilo.AssignFrom(src._hilo);
            _gantt.AssignFrom(src._gantt);
            _histogram.AssignFrom(src._histogram);

            // Wizard props are copied only when both groups already have one; if only the source
            // has one, this group's stays null, and if only this group has one, it is left
            // unchanged.
            if (_wizardProps != null && src._wizardProps != null) _wizardProps.AssignFrom(src._wizardProps);
        }
        #endregion end of object model.

        #region Serialization

        /// <summary>
        /// Returns the shared static table, so every Chart2DGroup serializes the same set of keys.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Each RegisterProp pairs a key with a writer and a reader delegate. Scalar writers pass
        /// the value together with its default constant, while child writers skip objects whose
        /// ShouldSerialize check fails. Readers set fields directly, so loading raises no
        /// PropertyChanged and does not adjust axes.
        /// </summary>
        private class PropsTable : C1PropsTable<Chart2DGroup>
        {
            public PropsTable()
            {
                // ReadEnum takes its type from the generic argument, so the reader must name the
                // same enum the writer passed.
                RegisterProp(
                    c_ChartType,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteEnum(c_ChartType, o._chartType, c_DefChartType); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._chartType = r.ReadEnum<Chart2DType>(); }
                    );

                RegisterProp(
                    c_WizardProps,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        // The ShouldSerialize check keeps null and default wizard props out of the
                        // output.
                        if (o.ShouldSerializeWizardProps()) w.WriteObject(c_WizardProps, o._wizardProps);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._wizardProps); }
                    );

                RegisterProp(
                    c_AxisXType,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteEnum(c_AxisXType, o._axisXType, c_DefAxisXType); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._axisXType = r.ReadEnum<ChartAxisType>(); }
                    );

                RegisterProp(
                    c_Is100Percent,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteBool(c_Is100Percent, o._is100Percent, c_DefIs100Percent); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._is100Percent = r.ReadBool(); }
                    );

                RegisterProp(
                    c_LegendReversed,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteBool(c_LegendReversed, o._legendReversed, c_DefLegendReversed); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._legendReversed = r.ReadBool(); }
                    );

                RegisterProp(
                    c_ShowOutline,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteBool(c_ShowOutline, o._showOutline, c_DefShowOutline); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._showOutline = r.ReadBool(); }
                    );

                RegisterProp(
                    c_Stacked,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteBool(c_Stacked, o._stacked, c_DefStacked); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._stacked = r.ReadBool(); }
                    );

                RegisterProp(
                    c_Use3D,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteBool(c_Use3D, o._use3D, c_DefUse3D); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._use3D = r.ReadBool(); }
                    );

                RegisterProp(
                    c_Visible,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteBool(c_Visible, o._visible, c_DefVisible); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._visible = r.ReadBool(); }
                    );

                // The writer passes the transparent default alongside the value, matching the
                // default used by ShouldSerializeOutlineColor and IsDefault.
                RegisterProp(
                    c_OutlineColor,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    { w.WriteColor(c_OutlineColor, o._outlineColor, c_DefOutlineColor); },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { o._outlineColor = r.ReadColor(); }
                    );

                // The data is written only when it is not at its default. On load it is read into
                // the Chart2DData created in Init, so its event hook and its links to the chart
                // and this group stay in place.
                RegisterProp(
                    c_ChartData,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializeChartData()) w.WriteObject(c_ChartData, o._chartData);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._chartData); }
                    );

                // The sub-object entries that follow repeat this shape, and each reads into the
                // instance made in Init.
                RegisterProp(
                    c_Pie,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializePie()) w.WriteObject(c_Pie, o._pie);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._pie); }
                    );

                RegisterProp(
                    c_Bar,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializeBar()) w.WriteObject(c_Bar, o._bar);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._bar); }
                    );

                RegisterProp(
                    c_Polar,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializePolar()) w.WriteObject(c_Polar, o._polar);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._polar); }
                    );

                RegisterProp(
                    c_Radar,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializeRadar()) w.WriteObject(c_Radar, o._radar);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._radar); }
                    );

                RegisterProp(
                    c_Bubble,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializeBubble()) w.WriteObject(c_Bubble, o._bubble);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._bubble); }
                    );

                RegisterProp(
                    c_Hilo,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializeHilo()) w.WriteObject(c_Hilo, o._hilo);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._hilo); }
                    );

                RegisterProp(
                    c_Gantt,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializeGantt()) w.WriteObject(c_Gantt, o._gantt);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._gantt); }
                    );

                // Like every child entry, Histogram is written only when not at its default and
                // read back into the existing object.
                RegisterProp(
                    c_Histogram,
                    delegate (C1WriterBase w, Chart2DGroup o)
                    {
                        if (o.ShouldSerializeHistogram()) w.WriteObject(c_Histogram, o._histogram);
                    },
                    delegate (C1ReaderBase r, Chart2DGroup o)
                    { r.ReadObject(o._histogram); }
                    );
            }
        }
        #endregion
    }
}
