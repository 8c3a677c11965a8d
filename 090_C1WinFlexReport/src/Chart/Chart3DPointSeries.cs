/*
 * Describes one series of 3D points together with its label, visibility, connected-lines flag,
 * line style, symbol style and point collection. Init creates the style objects and the point
 * collection once and subscribes to their change events, so an edit inside any of them is reported
 * as a change of the owning property. The nested props table pairs a writer and a reader for each
 * property, and several writers skip values still at their defaults. IsDefault uses the same
 * tests, so it reports true only when nothing would be written beyond what the base class adds.
 */
using C1.Win.Document.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a series of coordinates.
    /// </summary>
    public class Chart3DPointSeries : ChartObject
    {
        /// <summary>
        /// These names serve both as property-changed names and as serialization keys.
        /// </summary>
        private const string c_Connected = nameof(Connected);
        private const string c_Label = nameof(Label);
        private const string c_LineStyle = nameof(LineStyle);
        private const string c_SymbolStyle = nameof(SymbolStyle);
        private const string c_Visible = nameof(Visible), c_Points = nameof(Points);


        /// <summary>
        /// These values must agree with the _visible initializer and the DefaultValue attributes on
        /// Visible and Connected.
        /// </summary>
        private const bool c_DefConnected = false, c_DefVisible = true;
        

        /// <summary>
        /// Readers assign fields directly, so loading raises no change notifications. The Label,
        /// style and point writers run only when the matching ShouldSerialize method returns true,
        /// while the bool writers always receive their default for comparison.
        /// </summary>
        internal class PropsTable : C1PropsTable<Chart3DPointSeries>
        {
            public PropsTable()
            {
                RegisterProp(c_Label, (w, o) =>
                {
                    if (o.ShouldSerializeLabel())
                    {
                        w.WriteString(c_Label, o._label);
                    }
                }, (r, o) =>
                {
                    o._label = r.ReadString();
                });
                RegisterProp(c_Connected, (w, o) =>
                {
                    w.WriteBool(c_Connected, o._connected, c_DefConnected);
                }, (r, o) =>
                {
                    o._connected = r.ReadBool();
                });
                RegisterProp(c_Visible, (w, o) =>
                {
                    w.WriteBool(c_Visible, o._visible, c_DefVisible);
                }, (r, o) =>
                {
                    o._visible = r.ReadBool();
                });
                RegisterProp(c_SymbolStyle, (w, o) =>
                {
                    if (o.ShouldSerializeSymbolStyle())
                    {
                        w.WriteObject(c_SymbolStyle, o._symbolStyle);
                    }
                }, (r, o) =>
                {
                    // Reading into the existing style instance keeps the event handler attached in
                    // Init; replacing the object would cut it off.
                    r.ReadObject(o._symbolStyle);
                });
                RegisterProp(c_LineStyle, (w, o) =>
                {
                    if (o.ShouldSerializeLineStyle())
                    {
                        w.WriteObject(c_LineStyle, o._lineStyle);
                    }
                }, (r, o) =>
                {
                    r.ReadObject(o._lineStyle);
                });
                RegisterProp(c_Points, (w, o) =>
                {
                    if (o.ShouldSerializePoints())
                    {
                        w.WriteCollection(c_Points, o._points, false, false);
                    }
                }, (r, o) =>
                {
                    // Points are read into the existing collection for the same reason.
                    r.ReadCollection(o._points as System.Collections.IList, null);
                });
            }
        }

        /// <summary>
        /// One table is shared by all series; GetPropsTable returns it.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        private bool _connected, _visible = true;
        private string _label;
        private ChartLineStyle _lineStyle;
        private ChartSymbolStyle _symbolStyle;
        private Chart3DPointsCollection _points;


        /// <summary>
        /// Initializes a new instance of the <see cref="Chart3DPointSeries"/> class.
        /// </summary>
        public Chart3DPointSeries()
        {
            Init();
        }
        
        /// <summary>
        /// These three objects are never replaced afterwards. AssignFrom and the props table fill
        /// them in place, so the subscriptions made here stay valid.
        /// </summary>
        private void Init()
        {
            _lineStyle = new ChartLineStyle();
            _symbolStyle = new ChartSymbolStyle();
            // The collection gets this series as its owner.
            _points = new Chart3DPointsCollection(this);
            _lineStyle.PropertyChanged += (sender, e) =>
            {
                OnPropertyChanged(c_LineStyle);
            };
            _symbolStyle.PropertyChanged += (sender, e) =>
            {
                OnPropertyChanged(c_SymbolStyle);
            };
            _points.CollectionChanged += (sender, e) =>
            {
                OnPropertyChanged(c_Points);
            };
        }

        /// <summary>
        /// Chart3DPointSeriesCollection sets this when the series is inserted and clears it on
        /// removal or clear. An insert throws if it is already set, so a series can belong to only
        /// one collection.
        /// </summary>
        internal Chart3DPointSeriesCollection Parent { get; set; }

        /// <summary>
        /// Gets or sets whether the series is rendered.
        /// </summary>
        [DefaultValue(c_DefVisible)]
        [C1Description("Chart3DPointSeries.Visible", "The visibility of the point series.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // The equality guard keeps a repeated assignment from raising a notification; the
                // same pattern is used in Label and Connected.
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        /// <summary>
        /// Gets or sets the label of the series.
        /// </summary>
        [C1Description("Chart3DPointSeries.Label", "The label of the point series.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (_label == value)
                    return;
                _label = value;
                OnPropertyChanged(c_Label);
            }
        }

        /// <summary>
        /// A null label is not written. When a series is added outside serialization,
        /// Chart3DPointSeriesCollection replaces a null label with the first unused name of the
        /// form "Series0", "Series1" and so on.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeLabel()
        {
            return _label != null;
        }

        /// <summary>
        /// Designer Reset convention; going through the property raises the Label notification.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetLabel()
        {
            Label = null;
        }

        /// <summary>
        /// Gets or set whether the 3D series points are connected with lines.
        /// </summary>
        [DefaultValue(c_DefConnected)]
        [C1Description("Chart3DPointSeries.Connected", "Indicates whether the 3D series points are connected with lines.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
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
        /// Gets the line style of the series.
        /// </summary>
        [C1Description("Chart3DPointSeries.LineStyle", "The line style of the series, including color, thickness and pattern.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartLineStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }
        }

        /// <summary>
        /// Style objects are written only when they differ from their defaults.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeLineStyle()
        {
            return !_lineStyle.IsDefault;
        }

        /// <summary>
        /// Gets the symbol style of the series.
        /// </summary>
        [C1Description("Chart3DPointSeries.SymbolStyle", "The symbol style of the series, including color, size and shape.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartSymbolStyle SymbolStyle
        {
            get
            {
                return _symbolStyle;
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSymbolStyle()
        {
            return !_symbolStyle.IsDefault;
        }

        /// <summary>
        /// Gets the collection of coordinates for the point series.
        /// </summary>
        [C1Description("Chart3DPointSeries.Points", "The collection of points for the point series.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Chart3DPointsCollection Points
        {
            get
            {
                return _points;
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePoints()
        {
            return _points != null && _points.Count > 0;
        }

        internal override bool IsDefault
        {
            get
            {
                // Mirrors the serialization rules: a label, Connected true, Visible false, a
                // non-default style or any point makes the series non-default.
                return base.IsDefault
                    && !ShouldSerializeLabel()
                    && !_connected
                    && _visible
                    && _symbolStyle.IsDefault
                    && _lineStyle.IsDefault
                    && !ShouldSerializePoints();
            }
        }
        public override string ToString()
        {
            // An empty label falls back to the base text, just as a null one does.
            if (!string.IsNullOrEmpty(_label))
            {
                return _label;
            }
            return base.ToString();
        }
        public override void AssignFrom(ChartObject source)
        {
            // If the source is not a point series, only the base state is copied.
            base.AssignFrom(source);
            Chart3DPointSeries cs = source as Chart3DPointSeries;
            if (cs == null)
                return;
            // Fields are copied directly, so these copies raise no notifications.
            _label = cs._label;
            _connected = cs._connected;
            _visible = cs._visible;
            // Nested objects copy their state into this series' own instances, so no reference is
            // shared with the source.
            _symbolStyle.AssignFrom(cs._symbolStyle);
            _lineStyle.AssignFrom(cs._lineStyle);
            _points.AssignFrom(cs._points);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
    }
}
