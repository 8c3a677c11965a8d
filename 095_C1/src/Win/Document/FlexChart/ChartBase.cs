/*
 * Shared base for the document charts: it holds the header, footer, legend, plot style, font,
 * colors and palette, and answers the style, palette and chart-base queries that the C1.Chart
 * rendering code makes. Drawing goes through Draw, which wraps a C1Graphics in a
 * GraphicsRenderEngine and hands it to the subclass's DrawInt; Chart forwards that to its
 * ChartRenderer. GetStyle with an empty name gives the base style, and the Axis style lookup
 * combines its own styles with that base. Selection, brush conversion and style writing are not
 * supported here.
 */
using System;
using C1.Win.Document.Util;
using C1.Chart;
using WFC = C1.Chart;

namespace C1.Win.Document.FlexChart
{
    /// <summary>
    /// The base class for chart classes.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class ChartBase : IChartBase, IStyleProvider, IPalette, IBrushConverter
    {
#region DefaultValues
        private const WFC.Palette c_DefPalette = WFC.Palette.Standard;
        /// <summary>
        /// Default font.
        /// </summary>
        internal static readonly System.Drawing.Font s_DefFont = new System.Drawing.Font("Arial", 9f);
#endregion DefaultValues

        /// <summary>
        /// Scales by 96/1440, one fifteenth: 1440 becomes 96 and 15 becomes 1. Chart.GetPlotMargin
        /// uses it on each nonzero PlotMargin side.
        /// </summary>
        internal static double ToChartUnits(double value)
        {
            return value * 96 / 1440;
        }

        /// <summary>
        /// Exact inverse of ToChartUnits, so 96 becomes 1440.
        /// </summary>
        internal static double FromChartUnits(double value)
        {
            return value * 1440 / 96;
        }

        internal virtual LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            return new LegendRenderer(this, legend);
        }


        /// <summary>
        /// Renders the chart to a specified Graphics object.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void Draw(C1Graphics graphics, double width, double height)
        {
            // The engine is disposed as soon as DrawInt returns, so a subclass must finish all
            // drawing inside DrawInt.
            using (var gre = new GraphicsRenderEngine(graphics, true))
                DrawInt(gre, width, height);
        }

        internal abstract C1.Chart.HitTestInfo HitTest(double x, double y);

        internal abstract void DrawInt(GraphicsRenderEngine gre, double width, double height);

        #region fields
        ChartTitle _header = new ChartTitle();
        ChartTitle _footer = new ChartTitle();
        Legend _legend;
        ChartStyle _plotStyle = new ChartStyle();

        /// <summary>
        /// Every chart starts with the same shared static Font instance.
        /// </summary>
        System.Drawing.Font _font = s_DefFont;
        System.Drawing.Color _foreColor = C1.Win.Interop.C1Colors.Black;
        System.Drawing.Color _backColor = C1.Win.Interop.C1Colors.Transparent;
        Palette _palette;
        private PaletteHelper _paletteHelper = new PaletteHelper();
        #endregion fields



        #region Properties

        /// <summary>
        /// Gets a reference to the <see cref="ChartTitle"/> object that represents a chart header.
        /// </summary>
        public ChartTitle Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="ChartTitle"/> object that represents a chart footer.
        /// </summary>
        public ChartTitle Footer
        {
            get { return _footer; }
        }

        /// <summary>
        /// Gets a reference to the ChartLegend object that represents the chart legend.
        /// </summary>
        public Legend Legend
        {
            get { return _legend; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="ChartStyle"/> object.
        /// </summary>
        public ChartStyle PlotStyle
        {
            get { return _plotStyle; }
        }

        /// <summary>
        /// Gets or sets the palette used for the chart.
        /// </summary>
        public Palette Palette
        {
            get 
            {
                return this._palette; 
            }
            set 
            {
                // Assigning the current value does nothing, so the helper is rebuilt only when the
                // palette really changes.
                if (_palette == value) return;
                _palette = value;
                // Keeps the helper in step with the field, so IPalette.GetColor returns colors
                // from the new palette.
                this._paletteHelper.Update(_palette); 
            }
        }

        /// <summary>
        /// Gets or sets the default font for the text displayed in the chart.
        /// </summary>
        public System.Drawing.Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Gets or sets the background color of the chart.
        /// </summary>
        public System.Drawing.Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets the forecolor of the chart.
        /// </summary>
        public System.Drawing.Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }
        #endregion

#region private/protected members
        /// <summary>
        /// Initializes a new instance of the ChartBase class.
        /// </summary>
        public ChartBase()
        {
            _legend = new Legend { Owner = this };
            // The helper starts on the standard palette even though Palette has not been assigned
            // yet.
            _paletteHelper.Update(WFC.Palette.Standard);
        }

        #region stubs
        object WFC.IPalette.GetColor(int i)
        {
            // Colors come only from the helper, never from the _palette field directly.
            return _paletteHelper.GetColor(i);
        }

        string WFC.IBrushConverter.Convert(object brush)
        {
            throw new NotSupportedException();
        }

        object WFC.IBrushConverter.ConvertBack(string s)
        {
            throw new NotSupportedException();
        }
        WFC._Style WFC.IStyleProvider.GetStyle(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // Colors are passed as ARGB ints. Axis.GetStyle combines this with its own style,
                // and for major grid lines without their own stroke it reuses this stroke's RGB at
                // alpha 0x40. A black ForeColor, for example, gives grid lines translucent black.
                return new WFC._Style
                {
                    Font = _font,
                    Fill = _backColor.ToArgb(),
                    Stroke = _foreColor.ToArgb(),
                };
            }

            if (name == "Selected")
            {
                return null;
            }
            else if (name == "Header")
            {
                var style = Header.Style.ToStyle();
                // Left maps to 0 and Center to 1; any other alignment falls through to 2.
                style.HAlign = Header.HorizontalAlignment == HorizontalAlignment.Left ? 0 :
                       Header.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2;
                return style;
            }
            else if (name == "Footer")
            {
                var style = Footer.Style.ToStyle();
                style.HAlign = Footer.HorizontalAlignment == HorizontalAlignment.Left ? 0 :
                       Footer.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2;
                return style;
            }
            else if (name == "HeaderBorder")
            {
                // Returns null when Border is off, so no border style is supplied.
                return Header.Border ? Header.BorderStyle.ToStyle() : null;
            }
            else if (name == "FooterBorder")
            {
                return Footer.Border ? Footer.BorderStyle.ToStyle() : null;
            }
            else if (name == "Plot")
            {
                return PlotStyle.ToStyle();
            }

            // Any name not matched above, "Selected" included, yields null.
            return null;
        }

        void WFC.IStyleProvider.SetStyle(WFC._Style style, string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Empty hooks, so nothing extra happens before or after rendering.
        /// </summary>
        void WFC.IChartBase.OnRendering(WFC.IRenderEngine engine, double w, double h)
        {
        }

        void WFC.IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
        }

        WFC.ILegend WFC.IChartBase.Legend
        {
            get { return _legend; }
        }

        string WFC.IChartBase.Header
        {
            get { return _header.Content; }
            set { _header.Content = value; }
        }

        string WFC.IChartBase.Footer
        {
            get { return _footer.Content; }
            set { _footer.Content = value; }
        }

        int WFC.IChartBase.SelectedIndex
        {
            // -1, together with SelectionMode None, means the chart never reports a selected item.
            get { return -1; }
        }

        WFC.ChartSelectionMode WFC.IChartBase.SelectionMode
        {
            get { return WFC.ChartSelectionMode.None; }
        }

        WFC._Margin WFC.IChartBase.GetMargin()
        {
            // Returns a default margin, leaving no extra space around the chart.
            return new WFC._Margin();
        }
        #endregion stubs

#endregion private/protected members
    }

}
