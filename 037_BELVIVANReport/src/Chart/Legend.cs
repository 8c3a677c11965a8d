using System;
using BELVIVAN.Document.Serialization;
using System.ComponentModel;

namespace BELVIVAN.Report.Chart
{
    /// <summary>
    /// LegendOptions
    /// </summary>
    public class Legend : ChartObject, IStyleOwner
    {
        /// <summary>
        /// This default must match the [DefaultValue] on Position, the initial field value and the
        /// writer default, so left is neither saved nor shown as changed.
        /// </summary>
        private const C1.Chart.Position c_DefPosition = C1.Chart.Position.Left;
        private const C1.Chart.Orientation c_DefOrientation = C1.Chart.Orientation.Auto;

        private ChartStyle _style;
        private ChartStyle _titleStyle;
        private string _title;
        private C1.Chart.Position _position = c_DefPosition;
        /// <summary>
        /// No initializer is needed while Auto is the enum's zero value; if c_DefOrientation
        /// changes, this field needs it as an initializer.
        /// </summary>
        private C1.Chart.Orientation _orientation;

        internal Legend(FlexChartFieldBase owner)
        {
            Owner = owner;
            // Both styles begin with the owner's font, so owner must not be null here.
            _style = new ChartStyle(this, owner.Font);
            _titleStyle = new ChartStyle(this, owner.Font);
        }

        #region Serialization

        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTitle() { return !string.IsNullOrEmpty(_title); }
        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTitle() { _title = null; }
        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetStyle() { _style.Reset(); }
        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTitleStyle() { return _titleStyle.ShouldSerialize(); }
        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTitleStyle() { _titleStyle.Reset(); }
        // Position=Left
        // Orientation=Auto
        internal virtual bool ShouldSerialize()
        {
            // The legend is saved only when at least one part differs from its default: a
            // non-empty title, a non-default position or orientation, or a changed style.
            return ShouldSerializeTitle() || _position != c_DefPosition || _orientation != c_DefOrientation
                || _style.ShouldSerialize() || _titleStyle.ShouldSerialize();
        }
        internal virtual void Reset()
        {
            ResetTitle();
            _position = c_DefPosition;
           // Reset brings every field back to the values the ShouldSerialize checks treat as
           // defaults.
           _orientation = c_DefOrientation;
            _style.Reset();
            _titleStyle.Reset();
        }
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Legend>
        {
            // Cache keys to avoid GC.
            const String c_Title = "Title";
            const String c_Position = "Position";
            const String c_Orientation = "Orientation";
            const String c_Style = "Style";
            const String c_TitleStyle = "TitleStyle";
            public PropsTable()
            {
                // An empty title is skipped like a null one, so an empty title loads back as null.
                RegisterProp(c_Title, (w, o) => { if (o.ShouldSerializeTitle()) { w.WriteString(c_Title, o._title); } }, (r, o) => { o._title = r.ReadString(); });
                RegisterProp(c_Position, (w, o) => { w.WriteEnum(c_Position, o._position, c_DefPosition); }, (r, o) => { o._position = r.ReadEnum<C1.Chart.Position>(); });
                RegisterProp(c_Orientation, (w, o) => { w.WriteEnum(c_Orientation, o._orientation, c_DefOrientation); }, (r, o) => { o._orientation = r.ReadEnum<C1.Chart.Orientation>(); });
                // Styles are read into the existing objects, so each legend keeps its own style
                // instances and their owner.
                RegisterProp(c_Style, (w , o) => { if (o.ShouldSerializeStyle()) { w.WriteObject(c_Style, o._style); } }, (r, o) => { r.ReadObject(o._style); });
                RegisterProp(c_TitleStyle, (w, o) => { if (o.ShouldSerializeTitleStyle()) { w.WriteObject(c_TitleStyle, o._titleStyle); } }, (r, o) => { r.ReadObject(o._titleStyle); });
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion

        /// <summary>
        /// Copies values from the specified object to the current instance.
        /// </summary>
        /// <param name="source">Object whose values are copied to this instance.</param>
        public override void AssignFrom(object source)
        {
            // The cast throws when source is not a Legend, unlike the TrendLine copy, which
            // ignores other types.
            var fs = (Legend)source;

            // Fields are set directly, so copying raises no property-change notifications.
            _title = fs._title;
            _position = fs._position;
            _orientation = fs._orientation;
            // Styles are copied value by value into this legend's own objects and are never shared
            // with the source.
            _style.AssignFrom(fs._style);
            _titleStyle.AssignFrom(fs._titleStyle);
        }


        /// <summary>
        /// Creates a new instance of this class with all the same values as this instance.
        /// </summary>
        /// <returns>A new instance of this class with all the same values as this instance.</returns>
        public override object CreateSame()
        {
            // Passes this legend's owner, since the constructor reads owner.Font for the styles.
            return new Legend(Field);
        }

        /// <summary>
        /// Copies values from the current instance to another.
        /// </summary>
        /// <param name="dst">Object to be set with the same values as this instance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(BELVIVAN.Document.FlexChart.Legend dst)
        {
            dst.Orientation = _orientation;
            dst.Position = _position;
            dst.Title = _title;
            // Style values are written into the target's existing style objects; its references
            // stay unchanged.
            _style.CopyTo(dst.Style);
            _titleStyle.CopyTo(dst.TitleStyle);
        }


        /// <summary>
        /// Gets the FlexChart object that owns this legend.
        /// </summary>
		public override FlexChartFieldBase Field
        {
            get
            {
                // Owner is cast on every read, so an owner of any other type makes this getter
                // throw.
                return (FlexChartFieldBase)Owner;
            }
        }

        /// <summary>
        /// Gets or sets the position of a <see cref="Legend"/> on a chart.
        /// </summary>
        [DefaultValue(c_DefPosition)]
        public C1.Chart.Position Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Setting the same value again raises no change notification.
                if (_position == value) return;
                _position = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets value of an option class that provides access to the chart's legend style information
        /// </summary>
        public ChartStyle Style
        {
            get { return _style; }
        }
        /// <summary>
        /// Gets the options that control the title style.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get { return _titleStyle; }
        }

        /// <summary>
        /// Gets or sets the title for the chart's legend
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // The check uses string equality, so setting an equal string raises no
                // notification, but changing null to empty or back does.
                if (_title == value) return;
                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the orientation of labels in a group.
        /// </summary>
        /// <remarks>
        /// This property is meaningful only for pie and donut charts.
        /// </remarks>
        [DefaultValue(c_DefOrientation)]
        public C1.Chart.Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (_orientation == value) return;
                _orientation = value;
                OnPropertyChanged();
            }
        }
    }
}
