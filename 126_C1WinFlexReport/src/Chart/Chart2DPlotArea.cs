/*
 * Holds the plot-area settings of a 2D chart: two flags of its own, a 3D view object, a collection
 * of alarm zones, and color, gradient, hatch and opacity values kept in a private ChartStyle whose
 * base style is the owning area's style. Each public setter stores its value and raises a property
 * change under the matching name constant, and changes inside the 3D view or the zone collection
 * are forwarded the same way. IsDefault and the ShouldSerialize methods decide what counts as set,
 * a static property table uses them to write only those values, and AssignFrom copies every piece
 * from another plot area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
    public class Chart2DPlotArea : ChartRect
    {
        #region Constants
        /// <summary>
        /// These names serve both as OnPropertyChanged names and as the keys the property table
        /// writes and reads, so renaming one also changes the persisted name.
        /// </summary>
        private const string c_BackColor = "BackColor";
        private const string c_BackColor2 = "BackColor2";
        private const string c_Boxed = "Boxed";
        private const string c_ForeColor = "ForeColor";
        private const string c_GradientStyle = "GradientStyle";
        private const string c_HatchStyle = "HatchStyle";
        private const string c_Opaque = "Opaque";
        private const string c_UseAntiAlias = "UseAntiAlias";
        private const string c_View3D = "View3D";
        private const string c_AlarmZones = "AlarmZones";
        /// <summary>
        /// Reported through DefaultValue; the matching fields start out false, which agrees with
        /// these defaults.
        /// </summary>
        private const bool c_DefBoxed = false;
        private const bool c_DefUseAntiAlias = false;
        #endregion

        #region Fields
        private bool _boxed;
        private bool _useAntiAlias;
        private Chart2DView3D _view3D;
        private ChartAlarmZonesCollection _alarmZones;
        /// <summary>
        /// Stores the color, gradient, hatch and opacity values exposed below; its base style is
        /// the area's style, linked once in Init.
        /// </summary>
        private ChartStyle _style;
        /// <summary>
        /// Owning area; it has to be assigned before Init runs, because Init reads its Style.
        /// </summary>
        private Chart2DArea _area;
        #endregion

        #region Object Model
        internal Chart2DPlotArea(Chart2DArea area)
        {
            _area = area;

            // Runs after _area is set, since creating the style needs the area's style as its
            // base.
            Init();
        }

        private void Init()
        {
            _style = new ChartStyle();
            // Links the plot-area style to the area's style as its base.
            _style.SetBaseStyle(_area.Style);

            _view3D = new Chart2DView3D();
            _alarmZones = new ChartAlarmZonesCollection(this);

            // Nested changes are reported as a change of this object's View3D or AlarmZones
            // property; the readers below fill these same instances instead of replacing them, so
            // the subscriptions survive loading.
            _view3D.PropertyChanged += (s, e) => OnPropertyChanged(c_View3D);
            _alarmZones.CollectionChanged += (s, e) => OnPropertyChanged(c_AlarmZones);
        }

        internal ChartStyle InternalStyle
        {
            get { return _style; }
        }

        [C1Description("Chart2DPlotArea.AlarmZones", "The collection of ChartAlarmZone.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAlarmZonesCollection AlarmZones
        {
            get { return _alarmZones; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeAlarmZones()
        {
            // An empty collection is left out of the output; with one zone Count is 1, so the
            // zones are written and IsDefault turns false.
            return _alarmZones.Count > 0;
        }

        [C1Description("Chart2DPlotArea.Boxed", "The collection of ChartAlarmZone.")]
        [DefaultValue(c_DefBoxed)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Boxed
        {
            get { return _boxed; }
            set
            {
                // Equal values return early, so assigning the current value raises no change
                // notification.
                if (_boxed == value)
                    return;
                _boxed = value;
                OnPropertyChanged(c_Boxed);
            }
        }

        [C1Description("Chart2DPlotArea.UseAntiAlias", "Indicates whether to use anti-aliasing while rendering chart data.")]
        [DefaultValue(c_DefUseAntiAlias)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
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

        [C1Description("Chart2DPlotArea.View3D", "The Chart2DView3D object of the plot area.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DView3D View3D
        {
            get { return _view3D; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeView3D()
        {
            // The view is written only when it differs from its own defaults.
            return !_view3D.IsDefault;
        }

        [C1Description("Chart2DPlotArea.BackColor", "The background color of the plot area.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BackColor
        {
            get { return _style.BackColor; }
            set
            {
                // The early return applies only when the style reports BackColor as set; when it
                // does not, the value is assigned and the change raised even if it equals the
                // color the getter currently returns.
                if (_style.ShouldSerializeBackColor() && C1Colors.AreColorsEqual(_style.BackColor, value))
                    return;
                _style.BackColor = value;
                OnPropertyChanged(c_BackColor);
            }
        }

        public bool ShouldSerializeBackColor()
        {
            return _style.ShouldSerializeBackColor();
        }

        /// <summary>
        /// Clears the style value and raises the change every time, whether or not a value was set.
        /// </summary>
        public void ResetBackColor()
        {
            _style.ResetBackColor();
            OnPropertyChanged(c_BackColor);
        }

        [C1Description("Chart2DPlotArea.BackColor2", "The second background color for gradient or hatch style.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BackColor2
        {
            get { return _style.BackColor2; }
            set
            {
                // Same rule as BackColor: the equality shortcut is taken only when the style
                // reports BackColor2 as set.
                if (_style.ShouldSerializeBackColor2() && C1Colors.AreColorsEqual(_style.BackColor2, value))
                    return;
                _style.BackColor2 = value;
                OnPropertyChanged(c_BackColor2);
            }
        }

        public bool ShouldSerializeBackColor2()
        {
            return _style.ShouldSerializeBackColor2();
        }

        public void ResetBackColor2()
        {
            _style.ResetBackColor2();
            OnPropertyChanged(c_BackColor2);
        }

        [C1Description("Chart2DPlotArea.ForeColor", "The foreground color of the plot area.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color ForeColor
        {
            get { return _style.ForeColor; }
            set
            {
                // Same rule as BackColor: the equality shortcut is taken only when the style
                // reports ForeColor as set.
                if (_style.ShouldSerializeForeColor() && C1Colors.AreColorsEqual(_style.ForeColor, value))
                    return;
                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }

        public bool ShouldSerializeForeColor()
        {
            return _style.ShouldSerializeForeColor();
        }

        public void ResetForeColor()
        {
            _style.ResetForeColor();
            OnPropertyChanged(c_ForeColor);
        }

        [C1Description("Chart2DPlotArea.GradientStyle", "The type of gradient background filling.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartGradientStyle GradientStyle
        {
            get { return _style.GradientStyle; }
            set
            {
                // Enum values are compared with ==, but again only when the style reports the
                // gradient style as set; otherwise the assignment and notification always happen.
                if (_style.ShouldSerializeGradientStyle() && _style.GradientStyle == value)
                    return;
                _style.GradientStyle = value;
                OnPropertyChanged(c_GradientStyle);
            }
        }

        public bool ShouldSerializeGradientStyle()
        {
            return _style.ShouldSerializeGradientStyle();
        }

        public void ResetGradientStyle()
        {
            _style.ResetGradientStyle();
            OnPropertyChanged(c_GradientStyle);
        }

        [C1Description("Chart2DPlotArea.HatchStyle", "The type of hatch background filling.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHatchStyle HatchStyle
        {
            get { return _style.HatchStyle; }
            set
            {
                // As with GradientStyle, the shortcut depends on the style reporting HatchStyle as
                // set.
                if (_style.ShouldSerializeHatchStyle() && _style.HatchStyle == value)
                    return;
                _style.HatchStyle = value;
                OnPropertyChanged(c_HatchStyle);
            }
        }

        public bool ShouldSerializeHatchStyle()
        {
            return _style.ShouldSerializeHatchStyle();
        }

        public void ResetHatchStyle()
        {
            _style.ResetHatchStyle();
            OnPropertyChanged(c_HatchStyle);
        }

        [C1Description("Chart2DPlotArea.Opaque", "Specifies whether the plot area background is opaque.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Opaque
        {
            get { return _style.Opaque; }
            set
            {
                // As with the other style values, an unset Opaque is assigned and raised even when
                // it equals the current value.
                if (_style.ShouldSerializeOpaque() && _style.Opaque == value)
                    return;
                _style.Opaque = value;
                OnPropertyChanged(c_Opaque);
            }
        }

        public bool ShouldSerializeOpaque()
        {
            return _style.ShouldSerializeOpaque();
        }

        public void ResetOpaque()
        {
            _style.ResetOpaque();
            OnPropertyChanged(c_Opaque);
        }

        #endregion

        internal override bool IsDefault
        {
            get
            {
                // True only when every part is at its default: the base rectangle, no alarm zones,
                // both flags false, and default view and style; for example, turning on Boxed
                // alone makes this false.
                return base.IsDefault &&
                    !ShouldSerializeAlarmZones() &&
                    !_boxed &&
                    !_useAntiAlias &&
                    _view3D.IsDefault &&
                    _style.IsDefault;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied first, so a source of another ChartObject type still
            // supplies its base values before the early return.
            base.AssignFrom(source);

            Chart2DPlotArea rhs = source as Chart2DPlotArea;
            if (rhs == null)
                return;

            // Nested objects copy into the existing instances, keeping the event subscriptions
            // made in Init; no OnPropertyChanged is raised here.
            _alarmZones.AssignFrom(rhs._alarmZones);
            _boxed = rhs._boxed;
            _useAntiAlias = rhs._useAntiAlias;
            _view3D.AssignFrom(rhs._view3D);
            _style.AssignFrom(rhs._style);
        }

        #region Persistence

        /// <summary>
        /// One table shared by every plot area; its writer and reader delegates receive the
        /// instance to act on as an argument.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<Chart2DPlotArea>
        {
            public PropsTable()
            {
                // Readers assign fields and style values directly rather than through the public
                // setters, so loading raises no property change notifications.
                RegisterProp(c_Boxed,
                    (w, o) => w.WriteBool(c_Boxed, o._boxed, false),
                    (r, o) => o._boxed = r.ReadBool());

                RegisterProp(c_UseAntiAlias,
                    (w, o) => w.WriteBool(c_UseAntiAlias, o._useAntiAlias, false),
                    (r, o) => o._useAntiAlias = r.ReadBool());

                // The writer skips the view when it is at its defaults; the reader fills the
                // existing _view3D object.
                RegisterProp(c_View3D,
                    (w, o) => { if (o.ShouldSerializeView3D()) w.WriteObject(c_View3D, o._view3D, false); },
                    (r, o) => r.ReadObject(o._view3D));

                // Style-backed values are written only when the style reports them as set, so
                // values that are not set locally are not written here.
                RegisterProp(c_Opaque,
                    (w, o) => { if (o.ShouldSerializeOpaque()) w.WriteBool(c_Opaque, o.Opaque); },
                    (r, o) => o._style.Opaque = r.ReadBool());

                RegisterProp(c_BackColor,
                    (w, o) => { if (o.ShouldSerializeBackColor()) w.WriteColor(c_BackColor, o.BackColor); },
                    (r, o) => o._style.BackColor = r.ReadColor());

                RegisterProp(c_BackColor2,
                    (w, o) => { if (o.ShouldSerializeBackColor2()) w.WriteColor(c_BackColor2, o.BackColor2); },
                    (r, o) => o._style.BackColor2 = r.ReadColor());

                RegisterProp(c_ForeColor,
                    (w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
                    (r, o) => o._style.ForeColor = r.ReadColor());

                // Enum values are read back with the concrete enum type given explicitly.
                RegisterProp(c_GradientStyle,
                    (w, o) => { if (o.ShouldSerializeGradientStyle()) w.WriteEnum(c_GradientStyle, o.GradientStyle); },
                    (r, o) => o._style.GradientStyle = r.ReadEnum<ChartGradientStyle>());

                RegisterProp(c_HatchStyle,
                    (w, o) => { if (o.ShouldSerializeHatchStyle()) w.WriteEnum(c_HatchStyle, o.HatchStyle); },
                    (r, o) => o._style.HatchStyle = r.ReadEnum<ChartHatchStyle>());

                // Zones are written only when the collection is non-empty and are read into the
                // existing collection, which keeps its CollectionChanged subscription.
                RegisterProp(c_AlarmZones,
                    (w, o) => { if (o.ShouldSerializeAlarmZones()) w.WriteCollection(c_AlarmZones, o._alarmZones); },
                    (r, o) => r.ReadCollection(o._alarmZones));
            }
        }

        /// <summary>
        /// Returns the shared static table rather than building a new one for each call.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion
    }
}
