using C1.Win.FlexReport.Design;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Specifies the data labels in a <see cref="Chart"/>.
    /// </summary>
    /// <seealso cref="ChartObject"/>
    public partial class ChartDataLabel : ChartObject
    {
        #region Constants

        private const string c_Compass = "Compass";
        private const string c_Connected = "Connected";
        private const string c_Filter = "Filter";
        private const string c_Offset = "Offset";
        private const string c_Style = "Style";
        private const string c_Text = "Text";
        private const string c_Visible = "Visible";

        private const ChartLabelCompass c_DefCompass = ChartLabelCompass.East;
        /// <summary>
        /// The triple n in this name is used as is throughout the class.
        /// </summary>
        private const bool c_DefConnnected = false;
        /// <summary>
        /// A filter of 1 labels every data point; 2 labels every other one.
        /// </summary>
        private const int c_DefFilter = 1;
        private const double c_DefOffset = 0.0;
        private const string c_DefText = "";
        private const bool c_DefVisible = false;

        #endregion Constants

        #region Fields

        private bool _connected = c_DefConnnected;
        private double _offset = c_DefOffset;
        private bool _visible = c_DefVisible;

        /// <summary>
        /// The style object is created once in Init and never replaced, since Style has no setter;
        /// callers change it in place.
        /// </summary>
        private ChartStyle _style;
        private ChartLabelCompass _compass = c_DefCompass;
        private int _filter = c_DefFilter;
        private string _text = c_DefText;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataLabel"/> class.
        /// </summary>
        public ChartDataLabel()
        {
            // The style must exist before any property or IsDefault call, because those
            // dereference it without a null check.
            Init();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Init()
        {
            _style = new ChartStyle();
            // Any change inside the style is reported as a change of Style on this label, so the
            // designer sees nested edits.
            _style.PropertyChanged += (sender, e) => OnPropertyChanged(c_Style);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets a position of the label relative to its specified location.
        /// </summary>
        [C1Description("ChartDataLabel.Compass", "The position of the label relative to its specified location.")]
        [DefaultValue(c_DefCompass)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLabelCompass Compass
        {
            get { return _compass; }
            set
            {
                if (_compass == value) return;
                _compass = value;
                OnPropertyChanged(c_Compass);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a connecting line is drawn to the associated 
        /// data point.
        /// This property is not supported for Bar and Column, Histogram and Candlestik charts.
        /// </summary>
        [C1Description("ChartDataLabel.Connected", "Indicates whether a connecting line is drawn to the associated data point.")]
        [DefaultValue(c_DefConnnected)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Connected
        {
            get { return _connected; }
            set
            {
                if (_connected == value) return;
                _connected = value;
                OnPropertyChanged(c_Connected);
            }
        }

        /// <summary>
        /// Gets or sets a filter value that filters the data labels to avoid clutter in the chart.
        /// 1 to label each data point, 2 to label every other data point.
        /// This property is not supported for Bar and Column, Gantt, Histogram, ScatterLines 
        /// and ScatterLinesAndMarkers charts.
        /// </summary>
        /// <seealso cref="ChartDataLabel.Visible"/>
        [C1Description("ChartDataLabel.Filter", "The filter value of the data label: 1 to label each data point, 2 to label every other data point.")]
        [DefaultValue(c_DefFilter)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int Filter
        {
            get { return _filter; }
            set
            {
                if (_filter == value) return;
                _filter = value;
                OnPropertyChanged(c_Filter);
            }
        }

        /// <summary>
        /// Gets or sets the offset distance (pixels) from the associated data point
        /// This property is not supported for Bar and Column, Candlestick, Gantt, Histogram, 
        /// ScatterLines and ScatterLinesAndMarkers charts.
        /// </summary>
        [C1Description("ChartDataLabel.Offset", "The offset distance (pixels) from the associated data point.")]
        [DefaultValue(c_DefOffset)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Offset
        {
            get { return _offset; }
            set
            {
                if (_offset == value) return;
                _offset = value;
                OnPropertyChanged(c_Offset);
            }
        }

        /// <summary>
        /// Gets or sets a text of the label.
        /// This property is not supported for Bar and Column, Candlestick, Gantt, Histogram, 
        /// ScatterLines and ScatterLinesAndMarkers charts.
        /// </summary>
        [C1Description("ChartDataLabel.Text", "The text of the label.")]
        [DefaultValue(c_DefText)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Text
        {
            get { return _text; }
            set
            {
                // A null text and an empty text compare unequal here, so switching between them
                // raises a change even though both serialize the same way.
                if (_text == value) return;
                _text = value;
                OnPropertyChanged(c_Text);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the label visibility.
        /// This property is not supported for Bar and Column and Candlestick charts.
        /// </summary>
        [C1Description("ChartDataLabel.Visible", "The label visibility.")]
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
        /// Gets the <see cref="ChartStyle"/> that represents the style of the label.
        /// This property is not supported for Bar and Column, Candlestick, Gantt, Histogram, 
        /// ScatterLines and ScatterLinesAndMarkers charts.
        /// </summary>
        [C1Description("ChartDataLabel.Style", "The style of the label.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartStyle Style { get { return _style; } }

        /// <summary>
        /// Indicates wether to serialize the <see cref="Style"/> property.
        /// </summary>
        /// <returns>Returns <c>True</c> if the <see cref="Style"/> property is 
        /// not <c>Null</c> and its <see cref="ChartStyle.IsDefault"/> property is <c>False</c>, 
        /// otherwise <c>False</c>.</returns>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeStyle()
        {
            // Style is never null after construction, so no null check is needed despite the
            // summary.
            return !_style.IsDefault;
        }

        /// <summary>
        /// Resets the properties of <see cref="Style"/> property.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private void ResetStyle()
        {
            // Resetting edits the existing style rather than replacing it, which keeps the change
            // subscription made in Init.
            _style.ResetProperties();
        }

        /// <summary>
        /// Gets a value indicating whether the current state equals the default state.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && !_connected
                    && !_visible
                    && _compass == c_DefCompass
                    && _filter == c_DefFilter
                    && _offset == c_DefOffset
                    && _text == c_DefText
                    && _style.IsDefault;
            }
        }

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Immediately copies all base properties of the specified object to this instance
        /// of the <see cref="ChartDataLabel"/> object.
        /// </summary>
        /// <param name="source">A <see cref="ChartDataLabel" /> object that represents the source of the copy.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var dataLabel = source as ChartDataLabel;
            if (dataLabel == null) return;
            // The style is copied into this label's own object rather than shared, so later edits
            // on either label stay separate.
            _compass = dataLabel._compass;
            _connected = dataLabel._connected;
            _filter = dataLabel._filter;
            _offset = dataLabel._offset;
            _text = dataLabel._text;
            _visible = dataLabel._visible;
            _style.AssignFrom(dataLabel._style);
        }

        #endregion Overrides
    }

    partial class ChartDataLabel : C1.Win.Document.Serialization.IC1Serializable
    {
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1.Win.Document.Serialization.C1PropsTable<ChartDataLabel>
        {
            public PropsTable()
            {
                RegisterProp(c_Compass,
                    (w, o) => w.WriteEnum(c_Compass, o._compass, c_DefCompass),
                    (r, o) => o._compass = r.ReadEnum<ChartLabelCompass>());
                RegisterProp(c_Connected,
                    (w, o) => w.WriteBool(c_Connected, o._connected, c_DefConnnected),
                    (r, o) => o._connected = r.ReadBool());
                RegisterProp(c_Filter,
                    (w, o) => w.WriteInt(c_Filter, o._filter, c_DefFilter),
                    (r, o) => o._filter = r.ReadInt());
                RegisterProp(c_Offset,
                    (w, o) => w.WriteDouble(c_Offset, o._offset, c_DefOffset),
                    (r, o) => o._offset = r.ReadDouble());
                // Null and empty are both skipped on write and load back as the field default, so
                // a null text becomes empty after a round trip.
                RegisterProp(c_Text,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Text, o._text),
                    (r, o) => o._text = r.ReadString());
                RegisterProp(c_Visible,
                    (w, o) => w.WriteBool(c_Visible, o._visible, c_DefVisible),
                    (r, o) => o._visible = r.ReadBool());
                RegisterProp(c_Style,
                    (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
                    (r, o) => r.ReadObject(o._style));
            }
        }
    }
}
