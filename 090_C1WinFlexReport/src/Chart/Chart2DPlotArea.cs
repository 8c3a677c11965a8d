using System;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Reflection;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Buffer;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using SD = System.Drawing;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Chart2DPlotArea class.
    /// </summary>
	public class Chart2DPlotArea : ChartRect
    {
		#region Fields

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

        private const bool c_DefBoxed = false;
        private const bool c_DefUseAntiAlias = false;

        private bool _boxed;
        private bool _useAntiAlias;
        private Chart2DView3D _view3D;
        private ChartAlarmZonesCollection _alarmZones;

        private ChartStyle _style;
        private Chart2DArea _area;
        #endregion

		#region Constructors

        internal Chart2DPlotArea(Chart2DArea area)
        {
            _area = area;
            Init();
        }
        /// <summary>
        /// Builds the owned style, 3D view and alarm zone collection, and forwards their change
        /// events as property changes of this plot area under the View3D and AlarmZones names.
        /// </summary>
        private void Init()
        {
            _style      = new ChartStyle();
            // The style falls back to the owning area's style for any value not set here, which is
            // why the Should* checks below tell local values from inherited ones.
            _style.SetBaseStyle(_area.Style);
            _view3D     = new Chart2DView3D();
            _alarmZones = new ChartAlarmZonesCollection(this);
            // Any change inside the 3D view is reported as a single View3D change, so listeners
            // never see the inner property name.
            _view3D.PropertyChanged         += new System.ComponentModel.PropertyChangedEventHandler((s, e) => { OnPropertyChanged(c_View3D);     });
            // Adding, removing or clearing alarm zones is reported as an AlarmZones property
            // change.
            _alarmZones.CollectionChanged   += new EventHandler((s, e) => { OnPropertyChanged(c_AlarmZones); });
        }
        internal ChartStyle InternalStyle
        {
            get { return _style; }
        }
        #endregion

        #region Collections

        /// <summary>
        /// Gets the collection of <see cref="ChartAlarmZone"/>.
        /// </summary>
        [C1Description("Chart2DPlotArea.AlarmZones", "The collection of ChartAlarmZone.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAlarmZonesCollection AlarmZones
        {
            get { return _alarmZones; }
        }
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeAlarmZones()
        {
            // An empty collection is not serialized, which also keeps IsDefault true when no zones
            // exist.
            return _alarmZones.Count > 0;
	    }
        #endregion

        #region Properties

        #region Not Rendered
        /// <summary>
        /// Gets or sets a value indicating whether to draw a 3D box 
        /// around the chart and plot areas.
        /// </summary>
        [C1Description("Chart2DPlotArea.Boxed", "The collection of ChartAlarmZone.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Boxed
        {
            get { return _boxed; }
            set 
            {
                if (_boxed == value) return;
                _boxed = value;
                OnPropertyChanged(c_Boxed);
            }
        }
        /// <summary>
        /// Specifies whether to use anti-aliasing while rendering the chart data.
        /// </summary>
        [C1Description("Chart2DPlotArea.UseAntiAlias", "Indicates whether to use anti-aliasing while rendering chart data.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool UseAntiAlias
        {
            get { return _useAntiAlias; }
            set 
            {
                if (_useAntiAlias == value) return;
                _useAntiAlias = value;
                OnPropertyChanged(c_UseAntiAlias);
            }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.FlexReport.Chart.Chart2DView3D"/> object.
        /// </summary>
        [C1Description("Chart2DPlotArea.View3D", "The Chart2DView3D object of the plot area.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DView3D View3D
        {
            get { return _view3D; }
        }
        [Obfuscation(Exclude = true)]
		private bool ShouldSerializeView3D()
		{
            // The 3D view is serialized only when at least one of its settings differs from its
            // defaults.
            return !_view3D.IsDefault;
        }
        #endregion

        #region Style properties
        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> 
        /// of the chart area background.
        /// </summary>
        [C1Description("Chart2DPlotArea.BackColor", "The background color of the plot area.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public SD.Color BackColor
        {
            get
            {
                return _style.BackColor;
            }
            set
            {
                // The early return applies only when the style holds an explicit BackColor equal
                // to the new value; if the colour is still inherited from the area style,
                // assigning the same value still stores it locally, so it becomes serialized and
                // the change is raised.
                if (_style.ShouldSerializeBackColor() && C1Colors.AreColorsEqual(_style.BackColor, value)) return;
                _style.BackColor = value;
                OnPropertyChanged(c_BackColor);
            }
        }
        /// <summary>
        /// Determines if the <see cref="BackColor"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if color different than default control color, else returns false.</returns>
        public bool ShouldSerializeBackColor()
        {
            return _style.ShouldSerializeBackColor();
        }
        /// <summary>
        /// Resets the <see cref="BackColor"/> property to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            _style.ResetBackColor();
            OnPropertyChanged(c_BackColor);
        }

        /// <summary>
        /// Gets or sets the second <see cref="System.Drawing.Color"/> 
        /// of the chart area background.
        /// </summary>
        [C1Description("Chart2DPlotArea.BackColor2", "The second background color for gradient or hatch style.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public SD.Color BackColor2
        {
            get
            {
                return _style.BackColor2;
            }
            set
            {
                // As with BackColor, a matching inherited BackColor2 does not short-circuit: the
                // assignment pins the value on this plot area and raises the change notification.
                if (_style.ShouldSerializeBackColor2() && C1Colors.AreColorsEqual(_style.BackColor2, value)) return;
                _style.BackColor2 = value;
                OnPropertyChanged(c_BackColor2);
            }
        }
        /// <summary>
        /// Determines if the <see cref="BackColor2"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if color different than default control color, else returns false.</returns>
        public bool ShouldSerializeBackColor2()
        {
            return _style.ShouldSerializeBackColor2();
        }
        /// <summary>
        /// Resets the <see cref="BackColor2"/> property to its default value.
        /// </summary>
        public void ResetBackColor2()
        {
            _style.ResetBackColor2();
            OnPropertyChanged(c_BackColor2);
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> 
        /// of the chart area foreground.
        /// </summary>
        [C1Description("Chart2DPlotArea.ForeColor", "The foreground color of the plot area.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public SD.Color ForeColor
        {
            get
            {
                return _style.ForeColor;
            }
            set
            {
                // A ForeColor equal to the inherited one is still written when not set locally,
                // which makes ShouldSerializeForeColor return true afterwards.
                if (_style.ShouldSerializeForeColor() && C1Colors.AreColorsEqual(_style.ForeColor, value)) return;
                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }
        /// <summary>
        /// Determines if the <see cref="ForeColor"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if color different than default control color, else returns false.</returns>
        public bool ShouldSerializeForeColor()
        {
            return _style.ShouldSerializeForeColor();
        }
        /// <summary>
        /// Resets the <see cref="ForeColor"/> property to its default value.
        /// </summary>
        public void ResetForeColor()
        {
            _style.ResetForeColor();
            OnPropertyChanged(c_ForeColor);
        }
        /// <summary>
        /// Gets or sets the chart area <see cref="ChartGradientStyle"/>.
        /// </summary>
        [C1Description("Chart2DPlotArea.GradientStyle", "The type of gradient background filling.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartGradientStyle GradientStyle
        {
            get { return _style.GradientStyle; }
            set
            {
                // The equality check only counts once GradientStyle is set locally, so assigning
                // the inherited value still stores it and notifies listeners.
                if (_style.ShouldSerializeGradientStyle() && _style.GradientStyle == value) return;
                _style.GradientStyle = value;
                OnPropertyChanged(c_GradientStyle);
            }
        }
        /// <summary>
        /// Determines if the <see cref="GradientStyle"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the value differs from the default, else returns false.</returns>
        public bool ShouldSerializeGradientStyle()
        {
            return _style.ShouldSerializeGradientStyle();
        }
        /// <summary>
        /// Resets the <see cref="GradientStyle"/> property to its default value.
        /// </summary>
        public void ResetGradientStyle()
        {
            _style.ResetGradientStyle();
            OnPropertyChanged(c_GradientStyle);
        }

        /// <summary>
        /// Gets or sets the chart area <see cref="ChartHatchStyle"/>.
        /// </summary>
        [C1Description("Chart2DPlotArea.HatchStyle", "The type of hatch background filling.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHatchStyle HatchStyle
        {
            get { return _style.HatchStyle; }
            set
            {
                // Same rule as GradientStyle: an inherited HatchStyle equal to the new value is
                // still stored locally and raised as a change.
                if (_style.ShouldSerializeHatchStyle() && _style.HatchStyle == value) return;
                _style.HatchStyle = value;
                OnPropertyChanged(c_HatchStyle);
            }
        }
        /// <summary>
        /// Determines if the <see cref="HatchStyle"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the value differs from the default, else returns false.</returns>
        public bool ShouldSerializeHatchStyle()
        {
            return _style.ShouldSerializeHatchStyle();
        }
        /// <summary>
        /// Resets the <see cref="HatchStyle"/> property to its default value.
        /// </summary>
        public void ResetHatchStyle()
        {
            _style.ResetHatchStyle();
            OnPropertyChanged(c_HatchStyle);
        }
        /// <summary>
        /// Gets or sets a value indicating whether or not the chart area 
        /// is completely drawn.
        /// </summary>
        [C1Description("Chart2DPlotArea.Opaque", "Specifies whether the plot area background is opaque.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Opaque
        {
            get { return _style.Opaque; }
            set
            {
                // An inherited Opaque value equal to the new one does not skip the assignment, so
                // the value becomes local and is saved with the layout.
                if (_style.ShouldSerializeOpaque() && _style.Opaque == value) return;
                _style.Opaque = value;
                OnPropertyChanged(c_Opaque);
            }
        }
        /// <summary>
        /// Determines if the <see cref="Opaque"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the value differs from the default, else returns false.</returns>
        public bool ShouldSerializeOpaque()
        {
            return _style.ShouldSerializeOpaque();
        }
        /// <summary>
        /// Resets the <see cref="Opaque"/> property to its default value.
        /// </summary>
        public void ResetOpaque()
        {
            _style.ResetOpaque();
            OnPropertyChanged(c_Opaque);
        }
        #endregion

        #endregion

        #region IsDefault

        internal override bool IsDefault
        {
            get
            {
                // The plot area is default only when the base rectangle, every local field, the 3D
                // view and the local style values all match their defaults and no alarm zone
                // exists; one non-default part makes the whole object non-default.
                return
                    base.IsDefault &&
                    !ShouldSerializeAlarmZones() &&
                    _boxed == c_DefBoxed &&
                    _useAntiAlias == c_DefUseAntiAlias &&
                    _view3D.IsDefault &&
			        _style.IsDefault;
            }
        }
        #endregion

        #region Convert/Assign

        /// <summary>
        /// Copies properties of the <see cref="Chart2DPlotArea"/> object from another object (without raising the <see cref="Chart2DArea.PropertyChanged"/> event).
        /// </summary>
        /// <param name="source">Source object.</param>
        public override void AssignFrom(ChartObject source)
        {
            // Base settings are copied first even when the source is not a plot area; in that case
            // only those base settings change.
            base.AssignFrom(source);
            Chart2DPlotArea src = source as Chart2DPlotArea;
            if (src == null) return;
            // Nested objects are copied into the existing instances rather than replaced, so the
            // event handlers hooked in Init stay attached.
            _alarmZones.AssignFrom(src._alarmZones);
            // Fields are written directly, bypassing the property setters, so no PropertyChanged
            // is raised during the copy.
            _boxed          = src._boxed;
            _useAntiAlias   = src._useAntiAlias;
            _view3D.AssignFrom(src._view3D);
            // Copying the style brings over only what the source style holds; the base style link
            // set in Init is kept for values not set locally.
            _style.AssignFrom(src._style);
        }
        #endregion

        #region IPropSerializable

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Table of named properties used to save and load this plot area with the report layout;
        /// each entry pairs a name with a writer and a reader.
        /// </summary>
        private class PropsTable : PropsTable<Chart2DPlotArea>
        {
            public PropsTable()
            {
                // Boxed is passed its default to WriteBool, so a false value is left out of the
                // saved layout.
                RegisterProp(c_Boxed, o => o.Boxed,
                    (w, o) => w.WriteBool(c_Boxed, o._boxed, c_DefBoxed),
                    (r, o) => o._boxed = r.ReadBool());

                RegisterProp(c_UseAntiAlias, o => o.UseAntiAlias,
                    (w, o) => w.WriteBool(c_UseAntiAlias, o._useAntiAlias, c_DefUseAntiAlias),
                    (r, o) => o._useAntiAlias = r.ReadBool());

                // The 3D view is written only when it differs from its defaults, and is read into
                // the existing instance so its change handler is kept.
                RegisterProp(c_View3D, o => o.View3D,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeView3D())
                            w.WriteObject(c_View3D, o._view3D);
                    },
                    (r, o) => r.ReadObject(o._view3D));
                // Style values are written only when set locally, so values inherited from the
                // area style are not stored; on load the reader sets the style field directly,
                // skipping the setter's check and notification.
                RegisterProp(c_Opaque, o => o.Opaque,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeOpaque()) w.WriteBool(c_Opaque, o.Opaque);
                    },
                    (r, o) => o._style.Opaque = r.ReadBool());
                // A saved BackColor is restored as a local style value, so after loading it no
                // longer follows the area style.
                RegisterProp(c_BackColor, o => o.BackColor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBackColor()) w.WriteColor(c_BackColor, o.BackColor);
                    },
                    (r, o) => o._style.BackColor = r.ReadColor());
                RegisterProp(c_BackColor2, o => o.BackColor2,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBackColor2()) w.WriteColor(c_BackColor2, o.BackColor2);
                    },
                    (r, o) => o._style.BackColor2 = r.ReadColor());
                RegisterProp(c_ForeColor, o => o.ForeColor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor);
                    },
                    (r, o) => o._style.ForeColor = r.ReadColor());
                RegisterProp(c_GradientStyle, o => o.GradientStyle,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeGradientStyle()) w.WriteEnum<ChartGradientStyle>(c_GradientStyle, o.GradientStyle);
                    },
                    (r, o) => o._style.GradientStyle = r.ReadEnum<ChartGradientStyle>());
                RegisterProp(c_HatchStyle, o => o.HatchStyle,
                    (w, o) =>
						{
                        if (o.ShouldSerializeHatchStyle()) w.WriteEnum<ChartHatchStyle>(c_HatchStyle, o.HatchStyle);
                    },
                    (r, o) => o._style.HatchStyle = r.ReadEnum<ChartHatchStyle>());
                // Alarm zones are written only when at least one exists, and are read into the
                // existing collection instead of replacing it.
                RegisterProp(c_AlarmZones, o => o.AlarmZones,
                    (w, o) => { if (o.ShouldSerializeAlarmZones()) w.WriteCollection(c_AlarmZones, o._alarmZones); },
                    (r, o) => r.ReadCollection(o._alarmZones));
            }
        }
        #endregion
    }
}
