/*
 * Base for report fields that draw a chart. It holds the data source name, font, header, footer,
 * legend, plot style, tooltip text and palette. Its property table writes most of these only when
 * they differ from their defaults. When a report is rendered, InternalBuildBrick calls
 * BuildChartBrick, which asks the subclass's BuildFlexChart for a chart, wraps it in a render
 * object and fragment, and parents its style to a cached style built lazily by InitStyle; any
 * failure becomes an error-message brick instead. Font edits and setter changes raise
 * OnPropertyChanged, and the font's parent follows the parent report's font.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Document;
using C1.Win.C1Document.FlexChart;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.FlexChart;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;


namespace C1.Win.FlexReport
{
    /// <summary>
    /// Base class for report fields that render a chart.
    /// </summary>
    public abstract class FlexChartFieldBase : FieldBase, IStyleOwner
    {
        /// <summary>
        /// Null or empty means no named source: GetDataSource then returns null and the name is not
        /// serialized.
        /// </summary>
        private string _dataSourceName;
        /// <summary>
        /// The holder instance is kept for the field's lifetime, so the FontChanged subscription
        /// made in the constructor stays attached.
        /// </summary>
        private FontHolder _font;
        private FlexChart.ChartTitle _header;
        private FlexChart.ChartTitle _footer;
        private FlexChart.Legend _legend;
        private FlexChart.ChartStyle _plotStyle;
        /// <summary>
        /// Starts at c_DefToolTipText, so ShouldSerializeToolTipText is false until the text is
        /// changed.
        /// </summary>
        private string _toolTipText = c_DefToolTipText;
        private const C1.Chart.Palette c_DefPalette = C1.Chart.Palette.Standard;
        /// <summary>
        /// Serialized through WriteEnum, which is given c_DefPalette alongside the current value.
        /// </summary>
        private C1.Chart.Palette _palette;

        /// <summary>
        /// Called by BuildChartBrick on every brick build; an exception thrown here is caught in
        /// InternalBuildBrick and shown as an error brick.
        /// </summary>
        protected abstract ChartBase BuildFlexChart();

        #region contructors

        public FlexChartFieldBase()
        {
            // The font must exist before _plotStyle is created, because the ChartStyle constructor
            // receives Font.
            _font = new FontHolder(null);
            _font.PropertyChanged += FontChanged;
            _header = new FlexChart.ChartTitle(this);
            _footer = new FlexChart.ChartTitle(this);
            _legend = new FlexChart.Legend(this);
            _plotStyle = new FlexChart.ChartStyle(this, Font);
        }
        
        #endregion

        #region serialization

        private const string c_DefToolTipText = "{value}";

        /// <summary>
        /// Each property name is registered with a writer and a reader delegate. The writers for
        /// header, footer, legend, plot style and tooltip check the matching ShouldSerialize method
        /// first, so default values are omitted. The readers for sub-objects fill the field's
        /// existing instances in place rather than replacing them.
        /// </summary>
        internal class PropsTable<T> : FieldBase.PropsTable<T> where T : FlexChartFieldBase
        {
            #region Constants
            private const string c_DataSourceName = "DataSourceName";
            private const string c_Font = "Font";
            private const string c_Header = "Header";
            private const string c_Footer = "Footer";
            private const string c_Legend = "Legend";
            private const string c_PlotStyle = "PlotStyle";
            private const string c_ToolTipText = "ToolTipText";
            private const string c_Palette = "Palette";
            #endregion Constants

            //---------------------------------------------------------------
            #region ** constructor

            public PropsTable()
            {
                // register props
                RegisterProp(c_DataSourceName, (w, o) => w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName), (r, o) => o._dataSourceName = r.ReadString());
                RegisterProp(c_Font, (w, o) => w.WriteFont(c_Font, o._font), (r, o) => r.ReadFont(o._font));
                RegisterProp(c_Header, (w, o) => { if (o.ShouldSerializeHeader()) w.WriteObject(c_Header, o._header); }, (r, o) => r.ReadObject(o._header));
                RegisterProp(c_Footer, (w, o) => { if (o.ShouldSerializeFooter()) w.WriteObject(c_Footer, o._footer); }, (r, o) => r.ReadObject(o._footer));
                RegisterProp(c_Legend, (w, o) => { if (o.ShouldSerializeLegend()) w.WriteObject(c_Legend, o._legend); }, (r, o) => r.ReadObject(o._legend));
                RegisterProp(c_PlotStyle, (w, o) => { if (o.ShouldSerializePlotStyle()) w.WriteObject(c_PlotStyle, o._plotStyle); }, (r, o) => r.ReadObject(o._plotStyle));
                RegisterProp(c_ToolTipText, (w, o) => { if (o.ShouldSerializeToolTipText()) w.WriteString(c_ToolTipText, o._toolTipText); }, (r, o) => o._toolTipText = r.ReadString());
                RegisterProp(c_Palette, (w, o) => w.WriteEnum(c_Palette, o._palette, c_DefPalette), (r, o) => o._palette = r.ReadEnum<C1.Chart.Palette>());
            }
            #endregion
        }
        #endregion

        #region ShouldSerialize methods

        /// <summary>
        /// Uses the same null-or-empty test as the DataSourceName writer in PropsTable.
        /// </summary>
        internal bool ShouldSerializeDataSourceName()
        {
            return !string.IsNullOrEmpty(_dataSourceName);
        }

        internal void ResetDataSourceName()
        {
            _dataSourceName = null;
        }

        internal bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        internal void ResetFont()
        {
            _font.Reset();
        }

        internal bool ShouldSerializeHeader()
        {
            return _header.ShouldSerialize();
        }

        internal void ResetHeader()
        {
            _header.Reset();
        }

        internal bool ShouldSerializeFooter()
        {
            return _footer.ShouldSerialize();
        }

        internal void ResetFooter()
        {
            _footer.Reset();
        }

        internal bool ShouldSerializeLegend()
        {
            return _legend.ShouldSerialize();
        }

        internal void ResetLegend()
        {
            _legend.Reset();
        }

        internal bool ShouldSerializePlotStyle()
        {
            return _plotStyle.ShouldSerialize();
        }

        internal void ResetPlotStyle()
        {
            _plotStyle.Reset();
        }

        internal bool ShouldSerializeToolTipText()
        {
            // Plain string comparison, so a null tooltip counts as different from the default and
            // would be written.
            return _toolTipText != c_DefToolTipText;
        }

        internal void ResetToolTipText()
        {
            _toolTipText = c_DefToolTipText;
        }
        #endregion // ShouldSerialize methods

        #region internal events

        /// <summary>
        /// Forwards any change of the font holder as a change of this field; virtual so subclasses
        /// can react further.
        /// </summary>
        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Fills a style key from this field's settings, then lets the cache build the matching
        /// style; callers run it only when m_StyleCache.Style is null.
        /// </summary>
        private void InitStyle()
        {
            StyleKey key = new StyleKey();
            BuildStyleKey(key);
            m_StyleCache.BuildStyle(key);
        }

        private FlexChartBrick BuildChartBrick()
        {
            // The render object must exist before its Chart and fragment are set, because the
            // fragment is built from it.
            FlexChartBrick brick = new FlexChartBrick(this);
            ChartBase chart = BuildFlexChart();
            brick.RenderObject = new RenderFlexChart();
            brick.RenderObject.Chart = chart;
            brick.RenderFragment = new RenderFlexChartFragment(brick.RenderObject);
            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            // Style is built lazily once, then shared as the parent style of every brick built
            // while the cache holds it.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;
            brick.Bounds = m_RenderBounds;

            return brick;
        }

        /// <summary>
        /// Charts keep their designed size: no auto width or height, and the Never split defaults
        /// below keep them from being split across pages.
        /// </summary>
        internal override AutoSizeBehavior GetDefAutoWidth()
        {
            return AutoSizeBehavior.None;
        }

        internal override AutoSizeBehavior GetDefAutoHeight()
        {
            return AutoSizeBehavior.None;
        }

        internal override SplitBehavior GetDefSplitHorzBehavior()
        {
            return SplitBehavior.Never;
        }

        internal override SplitBehavior GetDefSplitVertBehavior()
        {
            return SplitBehavior.Never;
        }

        /// <summary>
        /// Ignores the given width and reports the client size, so auto-sizing never grows the
        /// chart to fit content.
        /// </summary>
        internal override double GetContentAutoHeight(double width)
        {
            return GetClientHeight();
        }

        internal override double GetContentAutoWidth(double height)
        {
            return GetClientWidth();
        }

        internal override void GetContentAutoSize(out double width, out double height)
        {
            width = GetClientWidth();
            height = GetClientHeight();
        }

        /// <summary>
        /// Any exception while building, including the not-found exception from GetDataSource, is
        /// replaced by an error brick. Either way the brick's render object and fragment are added
        /// to the subsection, and its split behavior and bounds are set.
        /// </summary>
        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            FieldBrickBase brick;
            try
            {
                brick = BuildChartBrick();

                if (m_StyleCache.Style == null)
                {
                    InitStyle();
                }
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
            catch (Exception exception)
            {
                // The message is FlexChartCanNotRender formatted with the field's Name, followed
                // by two line breaks, and the exception is passed along with it.
                brick = ParentReport.BuildErrorMessageBrick(this, string.Format(Strings.FlexChartCanNotRender + "\r\n\r\n", Name), exception);
            }

            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;
            brick.Bounds = m_RenderBounds;
            return brick;
        }

        /// <summary>
        /// Only chart bricks get a rebuilt style, and only when the cache was cleared; error bricks
        /// are left untouched.
        /// </summary>
        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            if (brick is FlexChartBrick && m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        /// <summary>
        /// Copies this field's header, footer, legend, plot style and palette onto a built chart;
        /// virtual so derived fields can copy further settings.
        /// </summary>
        internal virtual void BuildChartVisualProps(ChartBase dst)
        {
            Header.CopyTo(dst.Header);
            Footer.CopyTo(dst.Footer);
            Legend.CopyTo(dst.Legend);
            PlotStyle.CopyTo(dst.PlotStyle);
            dst.Palette = _palette;
        }

        /// <summary>
        /// Return data source for chart or null if not exists or not specified.
        /// </summary>
        /// <returns>See name.</returns>
        protected DataSource GetDataSource()
        {
            // Example: a name of "" returns null, while a non-empty name that no report data
            // source has makes this throw.
            if (string.IsNullOrEmpty(_dataSourceName))
                return null;

            DataSource ds = ParentReport.DataSources.FindByName(_dataSourceName);
            if (ds == null)
                throw new Exception(string.Format(Strings.FlexChartDataSourceNotFound, _dataSourceName));

            return ds;
        }
        #endregion

        #region ** FieldBase overridden methods

        /// <summary>
        /// Copies only when the source is also a chart field. Sub-objects are copied with
        /// AssignFrom into this field's own instances, so their owners and the font subscription
        /// are kept.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            FlexChartFieldBase src = source as FlexChartFieldBase;
            if (src != null)
            {
                _dataSourceName = src._dataSourceName;
                _font.AssignFrom(src._font);
                _header.AssignFrom(src._header);
                _footer.AssignFrom(src._footer);
                _legend.AssignFrom(src._legend);
                _plotStyle.AssignFrom(src._plotStyle);
                _toolTipText = src._toolTipText;
                _palette = src._palette;
            }
        }

        /// <summary>
        /// Gets or sets reference to parent report.
        /// </summary>
        public override C1FlexReport ParentReport
        {
            get { return base.ParentReport; }
            internal set
            {
                base.ParentReport = value;
                // Links the font to the report's font, or detaches it when the field leaves a
                // report.
                _font.Parent = value == null ? null : value.Font;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the name of the chart's data source.
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChartFieldBase.DataSourceName", "The chart's data source. The default is to use the report's main data source.")]
        public string DataSourceName
        {
            get { return _dataSourceName; }
            set
            {
                // The equality check stops repeated assignments of the same name from raising
                // change notifications.
                if (_dataSourceName == value)
                    return;
                _dataSourceName = value;
                OnPropertyChanged();
            }
        }


        #region FetchFlexChart properties

        /// <summary>
        /// Gets default font.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartFieldBase.Font", "The default font used in the chart.")]
        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // The value is copied into the existing holder, and a change is raised only when
                // AssignFrom returns true.
                if (!_font.AssignFrom(value))
                    return;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets chart header.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartFieldBase.Header", "Specifies the chart header.")]
        public FlexChart.ChartTitle Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Gets chart footer.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartFieldBase.Footer", "Specifies the chart footer.")]
        public FlexChart.ChartTitle Footer
        {
            get { return _footer; }
        }

        /// <summary>
        /// Gets legend.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartFieldBase.Legend", "Specifies the chart legend.")]
        public FlexChart.Legend Legend
        {
            get { return _legend; }
        }

        /// <summary>
        /// Gets plot style.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartFieldBase.PlotStyle", "Specifies the style of plot area (area inside axes).")]
        public FlexChart.ChartStyle PlotStyle
        {
            get { return _plotStyle; }
        }

        /// <summary>
        /// Gets or sets custom text for chart tooltip.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartFieldBase.ToolTipText", "Specifies the content of chart tooltip.")]
        internal string ToolTipText
        {
            get { return _toolTipText; }
            set
            {
                // Same guard as DataSourceName: assigning the current text raises no notification.
                if (_toolTipText == value)
                    return;
                _toolTipText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets chart palette.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefPalette)]
        [C1Category("Chart")]
        [C1Description("FlexChartFieldBase.Palette", "Specifies the chart palette.")]
        public C1.Chart.Palette Palette
        {
            get { return _palette; }
            set
            {
                // Repeated assignment of the current palette is ignored without a notification.
                if (_palette == value)
                    return;
                _palette = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region IStyleOwner

        /// <summary>
        /// Explicit IStyleOwner implementation that hands this field back to callers using the
        /// interface.
        /// </summary>
        FlexChartFieldBase IStyleOwner.Field
        {
            get { return this; }
        }

        #endregion
    }
}
