using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;
using Enum = System.Enum;
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Defines the points that are represented by point series of <see cref="Chart3DDataSetPoint"/>.
    /// </summary>
    public class Chart3DPointSeries : ChartObject
    {
        #region Fields

        private const string c_Connected = "Connected";
        private const string c_Label = "Label";
        private const string c_LineStyle = "LineStyle";
        private const string c_SymbolStyle = "SymbolStyle";
        private const string c_Visible = "Visible";
        private const string c_Points = "Points";

        private const bool c_DefConnected = false;
        private const bool c_DefVisible = true;

        private bool _connected;
        private string _label;
        private ChartLineStyle _lineStyle;
        private ChartSymbolStyle _symbolStyle;
        private Chart3DPointsCollection _points;
        /// <summary>
        /// Starts true to match c_DefVisible, which is what serialization and IsDefault compare
        /// against.
        /// </summary>
        private bool _visible = true;
        #endregion

        #region Construction
        /// <summary>
        /// Initialize a new instance of the <see cref="Chart3DPointSeries"/> class.
        /// </summary>
        public Chart3DPointSeries()
        {
            Init();
        }

        private void Init()
        {
            _lineStyle = new ChartLineStyle();
            _symbolStyle = new ChartSymbolStyle();
            _points = new Chart3DPointsCollection(this);
            // Changes inside the line style, symbol style or points are raised as a change of this
            // series under the matching property name.
            _lineStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_LineStyle);
            _symbolStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_SymbolStyle);
            _points.CollectionChanged += (sender, e) => OnPropertyChanged(c_Points);
        }
        #endregion

        /// <summary>
        /// Gets or sets the parent collection.
        /// </summary>
        internal Chart3DPointSeriesCollection Parent { get; set; }

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether the point series should be shown.
        /// </summary>
        [DefaultValue(c_DefVisible)]
        [C1Description("Chart3DPointSeries.Visible", "The visibility of the point series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        /// <summary>
        /// Gets or sets the label of the point series.
        /// </summary>
        [C1Description("Chart3DPointSeries.Label", "The label of the point series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                // Ordinal string comparison; null and empty are different values.
                if (_label == value)
                    return;
                _label = value;
                OnPropertyChanged(c_Label);
            }
        }

        /// <summary>
        /// A value indicating whether the <see cref="Label"/> property should be serialized.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeLabel()
        {
            // An empty label is still written; only null is left out.
            return _label != null;
        }

        /// <summary>
        /// Resets the <see cref="Label"/> property of the <see cref="Chart3DPointSeries"/> object to
        /// its initial value.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetLabel()
        {
            // After a reset the label stays null until the series is next added to a collection,
            // which assigns a generated name.
            Label = null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 3D series points are connected with a path,
        /// using the line style.
        /// </summary>
        [DefaultValue(c_DefConnected)]
        [C1Description("Chart3DPointSeries.Connected", "Indicates whether the 3D series points are connected with lines.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Connected
        {
            get
            {
                return _connected;
            }
            set
            {
                if (_connected == value) 
                    return;
                _connected = value;
                OnPropertyChanged(c_Connected);
            }
        }

        /// <summary>
        /// Gets a <see cref="ChartLineStyle"/> object that represent point series line style,
        /// including color, thickness and pattern.
        /// </summary>
        [C1Description("Chart3DPointSeries.LineStyle", "The line style of the series, including color, thickness and pattern.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLineStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }
        }

        /// <summary>
        /// A value indicating whether the <see cref="LineStyle"/> should be serialized.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeLineStyle()
        {
            return !_lineStyle.IsDefault;
        }

        /// <summary>
        /// Gets a <see cref="ChartSymbolStyle"/> object that represent point series symbol style,
        /// including color, size and shape.
        /// </summary>
        [C1Description("Chart3DPointSeries.SymbolStyle", "The symbol style of the series, including color, size and shape.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartSymbolStyle SymbolStyle
        {
            get
            {
                return _symbolStyle;
            }
        }

        /// <summary>
        /// A value indicating whether the <see cref="SymbolStyle"/> should be serialized.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSymbolStyle()
        {
            return !_symbolStyle.IsDefault;
        }

        /// <summary>
        /// Gets a <see cref="Chart3DPointsCollection"/> that represent the collection of points
        /// for the 3D point series.
        /// </summary>
        [C1Description("Chart3DPointSeries.Points", "The collection of points for the point series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DPointsCollection Points
        {
            get
            {
                return _points;
            }
        }

        /// <summary>
        /// A value indicating whether the <see cref="Points"/> property should be serialized.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializePoints()
        {
            return _points != null && _points.Count > 0;
        }

        #endregion

        #region Serialization Support

        internal override bool IsDefault
        {
            get
            { 
                // Must cover every property the PropsTable writes, or a non-default series could
                // be left out.
                return base.IsDefault && !ShouldSerializeLabel() && _connected == c_DefConnected
                    && _visible == c_DefVisible && _symbolStyle.IsDefault && _lineStyle.IsDefault && !ShouldSerializePoints();
            }
        }
        #endregion

        /// <summary>
        /// Overloaded to return string representation without including internal class names.
        /// </summary>
        /// <returns>String representation of this instance.</returns>
        public override string ToString()
        {
            // Falls back to the base text for both null and empty labels.
            if (!string.IsNullOrEmpty(_label))
                return _label;
            return base.ToString();
        }

        /// <summary>Assigns one instance of the <see cref="Chart3DPointSeries" /> class to another.</summary>
        /// <param name="source">The object to be copied.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="source" /> is <see langword="null" />.</exception>
        /// <exception cref="T:System.InvalidCastException">
        ///   <paramref name="source" /> and the target object are two objects that cannot be assigned to each other.</exception>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var series = source as Chart3DPointSeries;
            if (series == null)
                return;

            // Fields are set directly, so no change notifications are raised for these three
            // values.
            _label = series._label;
            _connected = series._connected;
            _visible = series._visible;
            // Styles and points are copied into the existing objects so their change subscriptions
            // from Init stay in place.
            _symbolStyle.AssignFrom(series._symbolStyle);
            _lineStyle.AssignFrom(series._lineStyle);
            _points.AssignFrom(series._points);
        }

        #region Serialization support

        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal class PropsTable : C1PropsTable<Chart3DPointSeries>
        {
            public PropsTable()
            {
                RegisterProp(c_Label,
                    (w, o) => { if (o.ShouldSerializeLabel()) w.WriteString(c_Label, o._label); },
                    (r, o) => o._label = r.ReadString()
                );
                RegisterProp(c_Connected,
                    (w, o) => w.WriteBool(c_Connected, o._connected, c_DefConnected),
                    (r, o) => o._connected = r.ReadBool()
                );
                RegisterProp(c_Visible,
                    (w, o) => w.WriteBool(c_Visible, o._visible, c_DefVisible),
                    (r, o) => o._visible = r.ReadBool()
                );
                RegisterProp(c_SymbolStyle,
                    (w, o) => { if (o.ShouldSerializeSymbolStyle()) w.WriteObject(c_SymbolStyle, o._symbolStyle, false, false); },
                    (r, o) => r.ReadObject(o._symbolStyle, null)
                );
                RegisterProp(c_LineStyle,
                    (w, o) => { if (o.ShouldSerializeLineStyle()) w.WriteObject(c_LineStyle, o._lineStyle, false, false); },
                    (r, o) => r.ReadObject(o._lineStyle, null)
                );
                RegisterProp(c_Points,
                    (w, o) => { if (o.ShouldSerializePoints()) w.WriteCollection(c_Points, o._points, false, false, false, true); },
                    (r, o) => r.ReadCollection(o._points, null)
                );
            }
        }

        #endregion
    }
}
