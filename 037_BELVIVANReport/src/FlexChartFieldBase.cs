/*
 * Defines the abstract base for report fields that render a chart, holding the data source name,
 * font, header and footer titles, legend, plot style, tooltip text and palette. Setters skip equal
 * values and otherwise raise OnPropertyChanged, and edits to the font holder are forwarded through
 * FontChanged. The nested PropsTable pairs a writer and a reader with each property name, writing
 * sub-objects only when they hold non-default settings. At render time InternalBuildBrick calls
 * BuildChartBrick, which asks the derived class for a chart through BuildFlexChart, wraps it in a
 * render object and fragment, and parents its style to a field style that InitStyle builds lazily.
 * If building fails, an error-message brick takes the chart brick's place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Chart;
using BELVIVAN.Report.Serialization;
using BELVIVAN.Report.Rendering;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Implementing IStyleOwner lets the title, legend and style objects, which all receive this
    /// field in their constructors, reach back to it through Field.
    /// </summary>
    public abstract class FlexChartFieldBase : FieldBase, Chart.IStyleOwner
    {
        private const C1.Chart.Palette c_DefPalette = C1.Chart.Palette.Standard;
        /// <summary>
        /// ShouldSerializeToolTipText and ResetToolTipText compare against this value, so only
        /// tooltip text other than "{value}" is written.
        /// </summary>
        private const string c_DefToolTipText = "{value}";

        private string _dataSourceName;
        private FontHolder _font;
        private ChartTitle _header;
        private ChartTitle _footer;
        private Legend _legend;
        private ChartStyle _plotStyle;
        private string _toolTipText = c_DefToolTipText;
        private C1.Chart.Palette _palette;

        public FlexChartFieldBase()
        {
            // The holder starts with no parent; the ParentReport setter later links it to the
            // report's font, and the subscription turns any font edit into a property change of
            // this field.
            _font = new FontHolder(null);
            _font.PropertyChanged += FontChanged;

            _header = new ChartTitle(this);
            _footer = new ChartTitle(this);
            _legend = new Legend(this);
            // The plot style is handed the font holder, so this line depends on _font already
            // existing.
            _plotStyle = new ChartStyle(this, Font);

        }

        /// <summary>
        /// Called by BuildChartBrick each time a brick is built; an exception thrown here is caught
        /// in InternalBuildBrick and turns into an error brick.
        /// </summary>
        protected abstract BELVIVAN.Document.FlexChart.ChartBase BuildFlexChart();

        #region Public Properties

        public override FlexReport ParentReport
        {
            get
            {
                return base.ParentReport;
            }
            internal set
            {
                base.ParentReport = value;
                // Links the font holder's parent to the report's font, or clears it when the field
                // is detached from a report.
                _font.Parent = value == null ? null : value.Font;
            }
        }

        public string DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
            set
            {
                if (_dataSourceName == value)
                {
                    return;
                }

                _dataSourceName = value;
                OnPropertyChanged();
            }
        }

        public FontHolder Font
        {
            get
            {
                return _font;
            }
            set
            {
                // The value is copied into the existing holder rather than replacing it, which
                // keeps the FontChanged subscription and the reference passed to PlotStyle; a
                // notification follows only when AssignFrom returns true.
                if (!_font.AssignFrom(value))
                {
                    return;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Header, Footer, Legend and PlotStyle have no setters: their instances are made once in
        /// the constructor and changed in place by AssignFrom and by the readers.
        /// </summary>
        public ChartTitle Header
        {
            get
            {
                return _header;
            }
        }

        public ChartTitle Footer
        {
            get
            {
                return _footer;
            }
        }

        public Legend Legend
        {
            get
            {
                return _legend;
            }
        }

        public ChartStyle PlotStyle
        {
            get
            {
                return _plotStyle;
            }
        }

        internal string ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            set
            {
                if (_toolTipText == value)
                {
                    return;
                }
                _toolTipText = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefPalette)]
        public C1.Chart.Palette Palette
        {
            get
            {
                return _palette;
            }
            set
            {
                if (_palette == value)
                {
                    return;
                }
                _palette = value;
                OnPropertyChanged();
            }
        }

        #endregion Public Properties

        #region Serialization of properties
        /// <summary>
        /// Each entry pairs a writer and a reader that work directly on the fields and bypass the
        /// setters, so loading a report raises no OnPropertyChanged; the type parameter lets
        /// derived field tables extend this one.
        /// </summary>
        internal class PropsTable<T> : FieldBase.PropsTable<T> where T : FlexChartFieldBase
        {
            private const string c_DataSourceName = "DataSourceName";
            private const string c_Font = "Font";
            private const string c_Header = "Header";
            private const string c_Footer = "Footer";
            private const string c_Legend = "Legend";
            private const string c_PlotStyle = "PlotStyle";
            private const string c_ToolTipText = "ToolTipText";
            private const string c_Palette = "Palette";

            public PropsTable()
            {
                RegisterProp(c_DataSourceName,
                    (C1WriterBase w, T o) =>
                    {
                        // A null or empty name is left out of the output entirely.
                        w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName);
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        o._dataSourceName = r.ReadString();
                    });

                RegisterProp(c_Font,
                    (C1WriterBase w, T o) =>
                    {
                        w.WriteFont(c_Font, o._font);
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        // Reading fills the existing holder, keeping its parent link and event
                        // subscription.
                        r.ReadFont(o._font);
                    });

                RegisterProp(c_Header,
                    (C1WriterBase w, T o) =>
                    {
                        // The header is written only when ShouldSerializeHeader reports
                        // non-default settings; on reading, ReadObject fills the existing instance
                        // instead of creating a new one.
                        if (o.ShouldSerializeHeader())
                        {
                            w.WriteObject(c_Header, o._header, false, false);
                        }
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        r.ReadObject(o._header, null);
                    });

                RegisterProp(c_Footer,
                    (C1WriterBase w, T o) =>
                    {
                        if (o.ShouldSerializeFooter())
                        {
                            w.WriteObject(c_Footer, o._footer, false, false);
                        }
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        r.ReadObject(o._footer, null);
                    });

                RegisterProp(c_Legend,
                    (C1WriterBase w, T o) =>
                    {
                        if (o.ShouldSerializeLegend())
                        {
                            w.WriteObject(c_Legend, o._legend, false, false);
                        }
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        r.ReadObject(o._legend, null);
                    });

                RegisterProp(c_PlotStyle,
                    (C1WriterBase w, T o) =>
                    {
                        if (o.ShouldSerializePlotStyle())
                        {
                            w.WriteObject(c_PlotStyle, o._plotStyle, false, false);
                        }
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        r.ReadObject(o._plotStyle, null);
                    });

                RegisterProp(c_ToolTipText,
                    (C1WriterBase w, T o) =>
                    {
                        // Written only when the text differs from "{value}".
                        if (o.ShouldSerializeToolTipText())
                        {
                            w.WriteString(c_ToolTipText, o._toolTipText);
                        }
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        o._toolTipText = r.ReadString();
                    });

                RegisterProp(c_Palette,
                    (C1WriterBase w, T o) =>
                    {
                        // c_DefPalette is passed as the default value for this enum.
                        w.WriteEnum(c_Palette, o._palette, c_DefPalette);
                    },
                    (C1ReaderBase r, T o) =>
                    {
                        o._palette = r.ReadEnum<C1.Chart.Palette>();
                    });

            }
        }

        #endregion Serialization of properties

        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeDataSourceName()
        {
            // Null and empty both count as unset.
            return !string.IsNullOrEmpty(_dataSourceName);
        }

        [Obfuscation(Exclude = true)]
        internal void ResetDataSourceName()
        {
            _dataSourceName = null;
        }

        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        internal void ResetFont()
        {
            _font.Reset();
        }

        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeHeader()
        {
            return _header.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        internal void ResetHeader()
        {
            _header.Reset();
        }

        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeFooter()
        {
            return _footer.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        internal void ResetFooter()
        {
            _footer.Reset();
        }

        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeLegend()
        {
            return _legend.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        internal void ResetLegend()
        {
            _legend.Reset();
        }

        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializePlotStyle()
        {
            return _plotStyle.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        internal void ResetPlotStyle()
        {
            _plotStyle.Reset();
        }

        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeToolTipText()
        {
            // String equality here is by value, so any text equal to "{value}" counts as default.
            return _toolTipText != c_DefToolTipText;
        }

        [Obfuscation(Exclude = true)]
        internal void ResetToolTipText()
        {
            _toolTipText = c_DefToolTipText;
        }

        /// <summary>
        /// Virtual so derived fields can react further; the base simply reports the font edit as
        /// this field's own property change.
        /// </summary>
        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// Builds the style key through BuildStyleKey and has m_StyleCache build the style from it;
        /// callers check m_StyleCache.Style for null first, so the style is created only when
        /// missing.
        /// </summary>
        private void InitStyle()
        {
            FieldBase.StyleKey key = new FieldBase.StyleKey();
            BuildStyleKey(key);
            m_StyleCache.BuildStyle(key);
        }
        #region Building FlexChart bricks

        /// <summary>
        /// Wraps the derived chart in a render object and fragment and copies split behaviour,
        /// style parent and bounds from the field.
        /// </summary>
        private BELVIVAN.Report.Rendering.FlexChartBrick BuildChartBrick()
        {
            BELVIVAN.Report.Rendering.FlexChartBrick brick = new BELVIVAN.Report.Rendering.FlexChartBrick(this);
            BELVIVAN.Document.FlexChart.ChartBase flexChart = BuildFlexChart();

            brick.RenderObject = new BELVIVAN.Document.RenderFlexChart();
            brick.RenderObject.Chart = flexChart;
            // The fragment is made from the render object, so it must come after RenderObject is
            // assigned.
            brick.RenderFragment = new BELVIVAN.Document.RenderFlexChartFragment(brick.RenderObject);

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            if (m_StyleCache.Style == null)
            {
                InitStyle();
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;
            // m_RenderBounds is used as computed elsewhere; nothing here recalculates it.
            brick.Bounds = m_RenderBounds;

            return brick;
        }

        // Chart autosize logic

        internal override AutoSizeBehavior GetDefAutoWidth()
        {
            // The chart does not grow or shrink with its content and is never split across pages,
            // so it keeps the size it was given.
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

        internal override double GetContentAutoHeight(double width)
        {
            // Content auto-size returns the current client area; for a 300 by 200 client area
            // GetContentAutoSize yields width 300 and height 200, leaving the field unchanged.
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

        internal override BELVIVAN.Report.Rendering.FieldBrickBase InternalBuildBrick(BELVIVAN.Report.Rendering.SubSectionBrick subSectionBrick)
        {
            BELVIVAN.Report.Rendering.FieldBrickBase brick;

            // Any exception from BuildFlexChart or from building the brick is caught here so one
            // faulty chart does not stop rendering.
            try
            {
                brick = BuildChartBrick();

                if (m_StyleCache.Style == null)
                {
                    InitStyle();
                }
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
            catch (Exception e)
            {
                // The error brick carries the field Name formatted into the message, followed by
                // two line breaks, with the exception passed alongside.
                brick = ParentReport.BuildErrorMessageBrick(this, string.Format(Strings.FlexChartCanNotRender + "\r\n\r\n", Name), e);
            }

            // The success and error paths both reach here, so either brick is attached to the
            // sub-section and gets the same split behaviour and bounds.
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;
            brick.Bounds = m_RenderBounds;
            return brick;
        }

        internal override void InternalRefreshBrick(BELVIVAN.Report.Rendering.FieldBrickBase brick)
        {
            // If chart style is null then it should be re-created since one or more of
            // its required props has been changed
            if ((brick is BELVIVAN.Report.Rendering.FlexChartBrick) && 
                m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        #endregion Building reportChart bricks

        /// <summary>
        /// Copies header, footer, legend and plot style into the target chart's own objects and
        /// sets its palette; virtual so derived fields can add their own settings.
        /// </summary>
        internal virtual void BuildChartVisualProps(BELVIVAN.Document.FlexChart.ChartBase dst)
        {
            Header.CopyTo(dst.Header);
            Footer.CopyTo(dst.Footer);
            Legend.CopyTo(dst.Legend);
            PlotStyle.CopyTo(dst.PlotStyle);
            dst.Palette = _palette;
        }

        protected DataSource GetDataSource()
        {
            // No name means no data source, and null is returned rather than an error.
            if (string.IsNullOrEmpty(_dataSourceName)) return null;

            // Get data source
            DataSource ds = ParentReport.DataSources.FindByName(_dataSourceName);
            // Must exists
            if (ds == null)
            {
                // A name that FindByName cannot resolve is an error; if this runs while a brick is
                // being built, InternalBuildBrick turns it into an error brick.
                throw new Exception(string.Format(Strings.FlexChartDataSourceNotFound, _dataSourceName));
            }
            return ds;
        }

        #region IStyleOwner interface

        /// <summary>
        /// Explicit implementation, so Field is reached only through the IStyleOwner interface.
        /// </summary>
        FlexChartFieldBase Chart.IStyleOwner.Field
        {
            get
            {
                return this;
            }
        }

        #endregion IStyleOwner

        #region ICloneable

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // Base properties are copied first; when the source is not a chart field, only those
            // are copied.
            base.AssignFrom(source, assignName);

            FlexChartFieldBase src = source as FlexChartFieldBase;
            if (src == null) return;

            _dataSourceName = src._dataSourceName;

            // Sub-objects are copied into the existing instances so their owner links and the font
            // subscription survive; the plain fields are assigned directly without raising
            // OnPropertyChanged.
            _font.AssignFrom(src._font);
            _header.AssignFrom(src._header);
            _footer.AssignFrom(src._footer);
            _legend.AssignFrom(src._legend);
            _plotStyle.AssignFrom(src._plotStyle);
            _toolTipText = src._toolTipText;
            _palette = src._palette;
        }
        #endregion ICloneable
    }
}
