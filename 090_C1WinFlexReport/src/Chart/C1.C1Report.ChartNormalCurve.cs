/*
 * Describes a normal curve drawn with a histogram. It has three boolean flags, for foreground
 * drawing, visibility and anti-aliasing, plus nested fill and line styles created once in the
 * constructor. Each flag setter calls OnPropertyChanged with its name only on an actual change,
 * and any change raised by a nested style is relayed under FillStyle or LineStyle. IsDefault
 * requires the base state, all three flags false and both styles at their defaults. The same
 * per-style test decides whether the serializer writes that style. AssignFrom and the serializer
 * copy into the existing style objects, so the relay subscriptions survive.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;
using C1.Util;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Enables you to set the appearance of a Normal curve rendered by the FlexChart.
    /// </summary>
    /// <remarks>
    /// A normal curve is a bell-shaped curve that is charted on top of a histogram.
    /// The <see cref="ChartNormalCurve"/> class is used to customize the appearance of the appropriate chart element
    /// when a corresponding chart element is rendered on the chart produced by the FlexChart.
    /// </remarks>
    public class ChartNormalCurve : ChartObject 
    {        
        #region ** fields

        private const string c_FillStyle = "FillStyle";
        private const string c_ForegroundDisplay = "ForegroundDisplay";
        private const string c_LineStyle = "LineStyle";
        private const string c_Visible = "Visible";
        private const string c_UseAntiAlias = "UseAntiAlias";
        /// <summary>
        /// All three boolean defaults are false, matching the implicit field values, the
        /// DefaultValue attributes and the checks in IsDefault.
        /// </summary>
        private const bool c_DefForegroundDisplay = false;
        private const bool c_DefVisible = false;
        private const bool c_DefUseAntiAlias = false;

        private bool _foregroundDisplay;
        private bool _visible;
        private bool _useAntiAlias;
        private ChartFillStyle _fillStyle;
        private ChartLineStyle _lineStyle;
        /// <summary>
        /// The group is stored here and exposed only through the internal Group property.
        /// </summary>
        private Chart2DGroup _group;

        #endregion
        
        #region ** ctor

        internal ChartNormalCurve(Chart2DGroup group)
        {
            _group = group;
            // Init creates both styles before any property can be read, so FillStyle, LineStyle,
            // IsDefault, AssignFrom and the serializer can dereference them without null checks.
            Init();
        }

        private void Init()
        {
            // The fill style is given a reference to this curve, while the line style is created
            // without one.
            _fillStyle = new ChartFillStyle(this);
            _lineStyle = new ChartLineStyle();

            // Nested events are relayed under the style's own property name rather than the inner
            // property that changed, so listeners learn only which style changed.
            _fillStyle.PropertyChanged += (s, e) =>
            {
                OnPropertyChanged(c_FillStyle);
            };

            _lineStyle.PropertyChanged += (s, e) =>
            {
                OnPropertyChanged(c_LineStyle);
            };
        }

        #endregion

        #region ** object model

        internal Chart2DGroup Group
        {
            get { return _group; }
        }

        /// <summary>
        /// Specifies whether the Normal (Gaussian) curve is displayed on top of the chart data display.
        /// </summary>
        [C1Description("ChartNormalCurve.ForegroundDisplay", "Specifies whether the Normal (Gaussian) curve is displayed on top of the chart data display.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool ForegroundDisplay
        {
            get { return _foregroundDisplay; }
            set
            {
                // Equal values return early, so assigning the current flag again triggers no
                // notification.
                if (_foregroundDisplay == value)
                    return;
                _foregroundDisplay = value;
                OnPropertyChanged(c_ForegroundDisplay);
            }
        }

        /// <summary>
        /// Specifies whether the Normal curve is drawn.
        /// </summary>
        [C1Description("ChartNormalCurve.Visible", "Specifies whether the Normal curve is drawn.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        /// <summary>
        /// Specifies whether the Normal curve is drawn using anti-aliasing.
        /// </summary>
        [C1Description("ChartNormalCurve.UseAntiAlias", "Specifies whether the Normal curve is drawn using anti-aliasing.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool UseAntiAlias
        {
            get { return _useAntiAlias; }
            set
            {
                if (_useAntiAlias == value)
                    return;
                _useAntiAlias = value;
                OnPropertyChanged(c_UseAntiAlias);
            }
        }

        /// <summary>
        /// Specifies the appearance of the area under the Normal curve.
        /// </summary>
        [C1Description("ChartNormalCurve.FillStyle", "Specifies the appearance of the area under the Normal curve.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartFillStyle FillStyle
        {
            get { return _fillStyle; }
        }
        /// <summary>
        /// The designer matches this method to FillStyle by name, and the PropsTable reuses it to
        /// omit a fill style that is still at its defaults.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFillStyle()
        {
            return (!_fillStyle.IsDefault);
        }

        /// <summary>
        /// Specifies the appearance of the line representing the Normal curve.
        /// </summary>
        [C1Description("ChartNormalCurve.LineStyle", "Specifies the appearance of the line representing the Normal curve.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartLineStyle LineStyle
        {
            get { return _lineStyle; }
        }

        /// <summary>
        /// This plays the same role for LineStyle as ShouldSerializeFillStyle does for FillStyle.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeLineStyle()
        {
            return (!_lineStyle.IsDefault);
        }

        #endregion

        #region ** overrides

        internal override bool IsDefault
        {
            get
            {
                // The test short-circuits from left to right, so the nested styles are checked
                // only when the base state and all three flags are at their defaults.
                return base.IsDefault
                    && (!_foregroundDisplay)
                    && (!_visible)
                    && (!_useAntiAlias)
                    && (_fillStyle.IsDefault)
                    && (_lineStyle.IsDefault);
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // If the source is not a ChartNormalCurve, only the base state is copied, and the
            // flags and styles here keep their values.
            ChartNormalCurve src = source as ChartNormalCurve;

            if (src == null)
                return;

            // The flags are set directly, bypassing the setters, so no notification is raised for
            // them. The styles are copied into the existing instances, so the relays set up in
            // Init stay attached.
            _foregroundDisplay = src._foregroundDisplay;
            _visible = src._visible;
            _useAntiAlias = src._useAntiAlias;
            _fillStyle.AssignFrom(src._fillStyle);
            _lineStyle.AssignFrom(src._lineStyle);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region ** IC1Serializable Impl

        /// <summary>
        /// The table is static and shared by all instances; its delegates receive the target object
        /// as an argument.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<ChartNormalCurve>
        {
            public PropsTable()
            {
                // Each flag is written with its default beside it and read straight into the
                // field, so loading makes no OnPropertyChanged calls.
                RegisterProp(c_ForegroundDisplay,
                        (w, o) => { w.WriteBool(c_ForegroundDisplay, o._foregroundDisplay, c_DefForegroundDisplay); },
                        (r, o) => { o._foregroundDisplay = r.ReadBool(); });

                RegisterProp(c_Visible,
                        (w, o) => { w.WriteBool(c_Visible, o._visible, c_DefVisible); },
                        (r, o) => { o._visible = r.ReadBool(); });

                RegisterProp(c_UseAntiAlias,
                        (w, o) => { w.WriteBool(c_UseAntiAlias, o._useAntiAlias, c_DefUseAntiAlias); },
                        (r, o) => { o._useAntiAlias = r.ReadBool(); });

                // A nested style is written only when its ShouldSerialize method reports a
                // non-default state. On read, the existing style instance is passed to ReadObject
                // and the field is never reassigned.
                RegisterProp(c_FillStyle,
                        (w, o) => { if (o.ShouldSerializeFillStyle()) w.WriteObject(c_FillStyle, o._fillStyle, false); },
                        (r, o) => { r.ReadObject(o._fillStyle); });

                RegisterProp(c_LineStyle,
                        (w, o) => { if (o.ShouldSerializeLineStyle()) w.WriteObject(c_LineStyle, o._lineStyle, false); },
                        (r, o) => { r.ReadObject(o._lineStyle); });
            }
        }

        #endregion
    }
}
