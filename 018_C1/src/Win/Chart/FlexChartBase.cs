/*
 * A WinForms chart control base that keeps the chart's shared settings (legend, titles, tooltip,
 * palette, selection and plot styles) and turns them into painting, image export and tooltip
 * behaviour. Every setter that changes a visible setting goes through Redraw, which invalidates
 * the control unless a BeginUpdate/EndUpdate batch is open. A derived class supplies the Renderer
 * and HitTest. The renderer reads back styles, palette colours, margins and metrics through the
 * explicit interface members. Theme support copies font and colours from a theme object, but only
 * onto properties the user has not set explicitly, and passes the theme on to child controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;

using C1.Chart;
using C1.Util.Licensing;
using SmartAssembly.Attributes;
using ImageFormat = C1.Chart.ImageFormat;

namespace C1.Win.Chart
{
    /// <summary>
    /// Base class for charts.
    /// </summary>
    public abstract class FlexChartBase : Control, IChartBase, IStyleProvider, IPalette, IBrushConverter, IMetricProvider, C1.Win.Themes.Shared.IC1ThemeControl
    {
        #region ** private members
        /// <summary>
        /// Largest HitTestInfo.Distance, in pixels, that still counts as a hit for tooltips;
        /// OnMouseMove accepts only distances of 0 or 1.
        /// </summary>
        protected const int HitTestThreshold = 2;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; Redraw invalidates only while this is 0.
        /// </summary>
        protected int updating;
        /// <summary>
        /// Resolves palette indexes to colours for the built-in palettes; IPalette.GetColor falls
        /// back to it whenever no non-empty custom palette is in effect.
        /// </summary>
        private C1.Chart.PaletteHelper _paletteHelper = new C1.Chart.PaletteHelper();
        /// <summary>
        /// One shared instance reused by GetStyle(null), which overwrites its font, fill and stroke
        /// on every call, so callers get the same object each time.
        /// </summary>
        private C1.Chart._Style _style = new C1.Chart._Style();
        private Legend _legend;
        private C1.Chart.Palette _palette;
        private ChartTitle _header;
        private ChartTitle _footer;
        private ChartToolTip _tooltip;
        private C1.Chart.ChartSelectionMode _selectionMode;
        private ChartSmoothingMode _smoothingMode;
        private IList<Brush> _customPalette;
        /// <summary>
        /// -1 means no element is selected.
        /// </summary>
        private int _selectedIndex = -1;
        private Point _mpos;
        /// <summary>
        /// Pixel position where the current tooltip was last shown; Point.Empty means no tooltip is
        /// showing.
        /// </summary>
        private Point _ttPoint = Point.Empty;
        /// <summary>
        /// The selection highlight defaults to a red stroke until a caller changes it.
        /// </summary>
        private ChartStyle _selectionStyle = new ChartStyle()
        {
            Stroke = Brushes.Red
        };
        private ChartStyle _plotStyle = new ChartStyle();
        /// <summary>
        /// Named numeric values that the renderer stores and reads back through IMetricProvider.
        /// </summary>
        private Dictionary<string, double> _metrics = new Dictionary<string, double>();
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChartBase"/> class.
        /// </summary>
        internal FlexChartBase()
            : base()
        {
            _legend = new Legend(this);

            // Primes the palette helper with the standard palette so colours resolve before any
            // Palette value has been assigned.
            _paletteHelper.Update(C1.Chart.Palette.Standard);

            _header = new ChartTitle(this);
            _footer = new ChartTitle(this);
            _tooltip = new ChartToolTip(this);

            // Editing any property of the selection or plot style repaints the chart; the handlers
            // live as long as this control.
            _selectionStyle.PropertyChanged += (s, e) => { Redraw(); };
            _plotStyle.PropertyChanged += (s, e) => { Redraw(); };

            // User painting with double buffering and all painting in WM_PAINT lets OnPaint draw
            // the whole chart at once without flicker, and a transparent BackColor becomes
            // allowed.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets the chart legend.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.Legend")]
        public Legend Legend
        {
            get { return this._legend; }
        }

        /// <summary>
        /// Gets or sets the chart palette.
        /// </summary>
        [DefaultValue(C1.Chart.Palette.Standard)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.Palette")]
        public C1.Chart.Palette Palette
        {
            get { return _palette; }
            set
            {
                // The equality check skips the palette update and the repaint when the same
                // palette is assigned again.
                if (_palette != value)
                {
                    _palette = value;
                    _paletteHelper.Update(_palette);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the chart header.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.Header")]
        public ChartTitle Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Gets the chart footer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.Footer")]
        public ChartTitle Footer
        {
            get { return _footer; }
        }

        /// <summary>
        /// Gets the chart tooltip.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.ToolTip")]
        public ChartToolTip ToolTip
        {
            get { return _tooltip; }
        }

        /// <summary>
        /// Gets or sets the chart selection mode.
        /// </summary>
        [DefaultValue(C1.Chart.ChartSelectionMode.None)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.SelectionMode")]
        public C1.Chart.ChartSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            set
            {
                if (_selectionMode != value)
                {
                    _selectionMode = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of chart selected element.
        /// </summary>
        [DefaultValue(-1)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.SelectedIndex")]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // SelectionChanged fires before the repaint and only when the index really
                // changes, so setting the same index twice raises the event once.
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;

                    OnSelectionChanged(EventArgs.Empty);

                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the style of selected element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.SelectionStyle")]
        public ChartStyle SelectionStyle
        {
            get { return _selectionStyle; }
        }

        /// <summary>
        /// Gets the style of plot area(area inside axes).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.PlotStyle")]
        public ChartStyle PlotStyle
        {
            get { return _plotStyle; }
        }

        /// <summary>
        /// Gets or sets the custom palette.
        /// </summary>
        [DefaultValue(null)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.CustomPalette")]
        public IList<Brush> CustomPalette
        {
            get { return _customPalette; }
            set
            {
                if (_customPalette != value)
                {
                    _customPalette = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets chart smoothing mode.
        /// </summary>
        [DefaultValue(ChartSmoothingMode.Auto)]
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.SmoothingMode")]
        public ChartSmoothingMode SmoothingMode
        {
            get { return _smoothingMode; }
            set
            {
                if (_smoothingMode != value)
                {
                    _smoothingMode = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Set by the derived chart type; while it is null, DrawChart paints only the background
        /// and SaveImage returns at once.
        /// </summary>
        internal ChartRendererBase Renderer
        {
            get;
            set;
        }

        #endregion

        #region ** methods

        /// <summary>
        /// Calls nest: after two BeginUpdate calls, the first EndUpdate lowers the counter to 1 and
        /// Redraw does nothing, and only the second one repaints.
        /// </summary>
        public void BeginUpdate()
        {
            updating++;
        }

        /// <summary>
        /// Never lets the counter go below 0, and always asks for a repaint, which Redraw
        /// suppresses while outer batches remain.
        /// </summary>
        public void EndUpdate()
        {
            if (updating > 0)
                updating--;

            Redraw();
        }

        /// <summary>
        /// Fires before chart starts rendering.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.Rendering")]
        public event EventHandler<RenderEventArgs> Rendering;

        /// <summary>
        /// Fires after chart finishes rendering.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.Rendered")]
        public event EventHandler<RenderEventArgs> Rendered;

        /// <summary>
        /// Fires after selected element was changed.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexChartBase.SelectionChanged")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Draws chart in given rectangle.
        /// </summary>
        /// <param name="g">Target graphics.</param>
        /// <param name="sz">Chart size.</param>
        public void DrawChart(Graphics g, Size sz)
        {
            DrawChart(g, new Point(), sz);
        }

        /// <summary>
        /// Draws chart in give rectangle.
        /// </summary>
        /// <param name="g">Target graphics.</param>
        /// <param name="pt">Draw position.</param>
        /// <param name="sz">Chart size.</param>
        public virtual void DrawChart(Graphics g, Point pt, Size sz)
        {
            // The background is filled before rendering, so the target rectangle is cleared even
            // when no renderer is set.
            using (SolidBrush br = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(br, pt.X, pt.Y, sz.Width, sz.Height);
            }

            // A fresh GDI+ render engine wraps the given Graphics and is disposed after this one
            // draw.
            using (GraphicsRenderEngine re = new GraphicsRenderEngine())
            {
                re.SetGraphics(g);
                if (Renderer != null)
                {
                    Renderer.RenderChart(this, re, pt.X, pt.Y, sz.Width, sz.Height);
                }
            }
        }

        /// <summary>
        /// Saves chart as image.
        /// </summary>
        /// <param name="stream">Output stream.</param>
        /// <param name="fmt">Image format.</param>
        /// <param name="w">Image width.</param>
        /// <param name="h">Image height.</param>
        public void SaveImage(Stream stream, ImageFormat fmt, int w, int h)
        {
            // Without a renderer nothing at all is written to the stream.
            if (Renderer == null)
                return;

            // SVG output builds a text document of the given size, fills it with BackColor, draws
            // the chart into it and writes the markup as text to the stream.
            if (fmt == ImageFormat.Svg)
            {
                using (SvgRenderEngine re = new SvgRenderEngine(w, h))
                {
                    using (SolidBrush b = new SolidBrush(BackColor))
                    {
                        re.SetFill(b);
                        re.DrawRect(0, 0, w, h);
                        // Clears the fill so the background brush does not carry over into the
                        // chart drawing.
                        re.SetFill(null);
                    }

                    Renderer.RenderChart(this, re, 0, 0, w, h);
                    using (StreamWriter sw = new StreamWriter(stream))
                    {
                        sw.Write(re.ToString());
                    }
                }
            }
            else
            {
                Bitmap bmp = new Bitmap(w, h);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // JPEG has no alpha channel, so the background for JPEG comes from the first
                    // ancestor whose BackColor is not Transparent; PNG keeps this control's own
                    // BackColor.
                    using (SolidBrush br = new SolidBrush(fmt == ImageFormat.Jpg ? GetBackColor(this) : this.BackColor))
                    {
                        g.FillRectangle(br, 0, 0, w, h);
                    }

                    GraphicsRenderEngine re = new GraphicsRenderEngine();
                    re.SetGraphics(g);
                    Renderer.RenderChart(this, re, 0, 0, w, h);
                }

                // Only PNG and JPEG reach the stream here; any other non-SVG format renders the
                // bitmap but writes nothing.
                if (fmt == ImageFormat.Png)
                {
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (fmt == ImageFormat.Jpg)
                {
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
        }

        /// <summary>
        /// Renders the chart as PNG at the given size and puts the result on the clipboard instead
        /// of into a file or stream.
        /// </summary>
        public void SaveImage(int w, int h)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Color orgBackColor = BackColor;
                // A clipboard image with an empty or transparent background would lose it, so an
                // opaque background is picked that contrasts with ForeColor.
                if (BackColor.IsEmpty || BackColor == Color.Transparent)
                {
                    // Weighted brightness of ForeColor on a 0–255 scale: a white ForeColor gives
                    // (255*299+255*587+255*114)/1000 = 255, which is 128 or more, so the
                    // background becomes black; a black ForeColor gives 0 and a white background.
                    int y = (ForeColor.R * 299 + ForeColor.G * 587 + ForeColor.B * 114) / 1000;
                    BackColor = (y >= 128) ? Color.Black : Color.White;
                }
                SaveImage(ms, ImageFormat.Png, w, h);
                // Puts the caller's BackColor back once the PNG has been rendered, so the
                // temporary contrast colour never stays on the control.
                BackColor = orgBackColor;
                // Rewinds the stream so Image.FromStream decodes the PNG from its start.
                ms.Position = 0;
                using (Image img = System.Drawing.Image.FromStream(ms))
                {
                    Clipboard.SetImage(img);
                }
            }
        }

        public void SaveImage()
        {
            SaveImage(Width, Height);
        }
        #endregion

        #region IChartBase implementation
        ILegend IChartBase.Legend
        {
            get
            {
                return _legend;
            }
        }

        string IChartBase.Header
        {
            get
            {
                return Header.Content;
            }
            set
            {
                Header.Content = value;
            }
        }

        string IChartBase.Footer
        {
            get
            {
                return Footer.Content;
            }
            set
            {
                Footer.Content = value;
            }
        }

        C1.Chart.ChartSelectionMode IChartBase.SelectionMode
        {
            get { return _selectionMode; }
        }

        int IChartBase.SelectedIndex
        {
            get { return _selectedIndex; }
        }

        /// <summary>
        /// Maps the WinForms Margin of the control to the chart core's margin type, side by side.
        /// </summary>
        _Margin IChartBase.GetMargin()
        {
            return new _Margin()
            {
                Left = Margin.Left,
                Top = Margin.Top,
                Right = Margin.Right,
                Bottom = Margin.Bottom
            };
        }
        #endregion // IChartBase

        #region IStyleProvider implementation
        /// <summary>
        /// Maps a style name used by the renderer to a style object: null gives the control's own
        /// font and colours, and the names Selected, Header, Footer, HeaderBorder, FooterBorder and
        /// Plot give the matching styles; any other name gives null.
        /// </summary>
        protected virtual _Style GetStyle(string name)
        {
            if (name == null)
            {
                // Colours are passed as ARGB integers because the core style type stores Fill and
                // Stroke that way.
                _style.Font = this.Font;
                _style.Fill = this.BackColor.ToArgb();
                _style.Stroke = this.ForeColor.ToArgb();
                return _style;
            }
            else if (name == "Selected")
            {
                // Built fresh on each call from the current SelectionStyle, so later edits to the
                // returned object do not affect the control.
                return new _Style()
                {
                    Fill = SelectionStyle.Fill,
                    Stroke = SelectionStyle.Stroke,
                    StrokeThickness = SelectionStyle.StrokeWidth,
                };
            }
            else if (name == "Header")
            {
                var s = Header.Style.ToStyle();
                // Only Left and Right map directly; any other alignment becomes Center.
                s.HAlign = Header.HorizontalAlignment == HorizontalAlignment.Left ? HAlign.Left :
                    Header.HorizontalAlignment == HorizontalAlignment.Right ? HAlign.Right : HAlign.Center;
                return s;
            }
            else if (name == "Footer")
            {
                var s = Footer.Style.ToStyle();
                s.HAlign = Footer.HorizontalAlignment == HorizontalAlignment.Left ? HAlign.Left :
                    Footer.HorizontalAlignment == HorizontalAlignment.Right ? HAlign.Right : HAlign.Center;
                return s;
            }
            else if (name == "HeaderBorder")
            {
                // Returning null when the border is switched off tells the renderer to draw no
                // border; SetStyle turns a null style back into Border = false.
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

            return null;
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }

        #endregion // IStyleProvider

        #region IPalette implemetation

        object IPalette.GetColor(int i)
        {
            // The custom palette is used only when Palette is Custom and the list has at least one
            // brush; otherwise colours come from the palette helper.
            if (Palette == C1.Chart.Palette.Custom && _customPalette != null
                && _customPalette.Count > 0)
            {
                // Indexes wrap around: with three custom brushes, index 4 gives brush 1.
                return _customPalette[i % _customPalette.Count];
            }
            return _paletteHelper.GetColor(i);
        }
        #endregion // IPalette

        #region IChartBase methods

        /// <summary>
        /// Called by the renderer before it draws, so Rendering handlers receive the engine that is
        /// about to draw; the width and height are not passed on.
        /// </summary>
        void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
        {
            var rdr = Rendering;
            if (rdr != null)
            {
                rdr(this, new RenderEventArgs(engine));
            }
        }

        void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
            var rdr = Rendered;
            if (rdr != null)
            {
                rdr(this, new RenderEventArgs(engine));
            }
        }
        #endregion // IChartBase methods

        #region Internals
        internal virtual LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            return new LegendRenderer(this, legend);
        }

        /// <summary>
        /// Reverse of GetStyle: writes an incoming core style back onto the control properties that
        /// share the same name; an unknown name is ignored.
        /// </summary>
        void IStyleProvider.SetStyle(_Style s, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // An empty or null name sets the control's own colours from the ARGB values stored
                // in the style's fill and stroke.
                this.BackColor = Color.FromArgb((int)s.Fill);
                this.ForeColor = Color.FromArgb((int)s.Stroke);
            }
            else if (name == "Header")
            {
                Header.Style.FromStyle(s);
                Header.HorizontalAlignment = s.HAlign == HAlign.Left ? HorizontalAlignment.Left :
                    s.HAlign == HAlign.Right ? HorizontalAlignment.Right : HorizontalAlignment.Center;
            }
            else if (name == "Footer")
            {
                Footer.Style.FromStyle(s);
                Footer.HorizontalAlignment = s.HAlign == HAlign.Left ? HorizontalAlignment.Left :
                    s.HAlign == HAlign.Right ? HorizontalAlignment.Right : HorizontalAlignment.Center;
            }
            else if (name == "HeaderBorder")
            {
                // A null style switches the border off and resets the border style to a default
                // one.
                Header.Border = (s != null);
                Header.BorderStyle.FromStyle(s == null ? new _Style() : s);
            }
            else if (name == "FooterBorder")
            {
                Footer.Border = (s != null);
                Footer.BorderStyle.FromStyle(s == null ? new _Style() : s);
            }
            else if (name == "Plot")
            {
                PlotStyle.FromStyle(s);
            }
            else if (name == "Selected")
            {
                SelectionStyle.FromStyle(s);
            }
        }
        #endregion // Internals

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal virtual void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Derived charts can override this to block tooltips beyond the ToolTip.Active switch that
        /// OnMouseMove checks.
        /// </summary>
        protected virtual bool CanShowTooltip
        {
            get { return ToolTip.Active; }
        }
        /// <summary>
        /// Central repaint request used by every property setter; while an update batch is open the
        /// change is kept and shows at the final EndUpdate.
        /// </summary>
        internal virtual void Redraw()
        {
            if (updating == 0)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Raises SelectionChanged with the control as sender; nothing happens when there are no
        /// subscribers.
        /// </summary>
        protected void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// A newly created chart is 400 by 300 pixels unless a size is given.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(400, 300); }
        }
        #region Mouse events

        /// <summary>
        /// Records the pointer position and, when tooltips are enabled and content is set, shows,
        /// moves or hides the tooltip based on a hit test of the pointer against the chart's data
        /// points.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _mpos = e.Location;

            if (ToolTip.Content != null && CanShowTooltip)
            {
                var pt = new Point(e.X, e.Y);
                var hti = HitTest(pt);
                // A hit counts only when it is within the threshold distance and lands on a real
                // data point (PointIndex >= 0); otherwise any visible tooltip is hidden.
                if (hti != null && hti.Distance < HitTestThreshold && hti.PointIndex >= 0)
                {
                    var content = GetContent(hti, ToolTip.Content);
                    // Nothing changes while the pointer has not moved since the tooltip was last
                    // shown.
                    if (_ttPoint != pt)
                    {
                        if (!_ttPoint.IsEmpty)
                        {
                            var lastHti = HitTest(_ttPoint);
                            // Keeps the current tooltip when the pointer is still over the same
                            // point of the same series and has moved less than 8 pixels; for
                            // example, moving from (10,10) to (15,14) gives 25+16=41, below 64, so
                            // the tooltip stays in place.
                            if (lastHti != null && lastHti.PointIndex == hti.PointIndex
                                && lastHti.Series == hti.Series
                                && ((_ttPoint.X - pt.X) * (_ttPoint.X - pt.X) +
                                (_ttPoint.Y - pt.Y) * (_ttPoint.Y - pt.Y) < 64))
                            {
                                return;
                            }
                        }

                        // Size estimate used only to keep a standard tooltip inside the control;
                        // balloon tooltips leave it at 0 by 0.
                        int h = 0, w = 0;

                        // Height adds 9 pixels of padding to the text, and a title adds its own
                        // height plus 12; the width is the larger of the text width and the title
                        // width.
                        if (!ToolTip.IsBalloon)
                        {
                            var sz = TextRenderer.MeasureText(content, SystemFonts.DefaultFont);
                            h = sz.Height + 9;
                            w = sz.Width;

                            if (!string.IsNullOrEmpty(ToolTip.ToolTipTitle))
                            {
                                var szt = TextRenderer.MeasureText(ToolTip.ToolTipTitle, SystemFonts.DefaultFont);
                                h += 12 + szt.Height;
                                w = Math.Max(szt.Width, w);
                            }
                        }

                        // The tooltip goes just right of the pointer; if it would reach the right
                        // edge it flips to the left, for example with Width 400, X 350 and width
                        // 60, 351+60=411 is at least 400, so x becomes 350-1-60=289.
                        var x = e.X + 1;

                        if (x + w >= Width)
                        {
                            x = e.X - 1 - w;
                        }

                        // The tooltip is placed above the pointer, and moves 9 pixels below it
                        // when it would start at or above the top edge.
                        var y = e.Y - h;
                        if(y <= 0)
                        {
                            y = e.Y + 9;
                        }

                        // Balloon tooltips are attached to the control with SetToolTip, while
                        // standard ones are shown at the computed position.
                        if (ToolTip.IsBalloon)
                        {
                            ToolTip.SetToolTip(this, content);
                        }
                        else
                        {
                            ToolTip.Display(content, this, x, y);
                        }
                        _ttPoint = pt;
                    }
                }
                else if (_ttPoint != Point.Empty)
                {
                    // A balloon tooltip is detached before hiding so it does not pop up again on
                    // the next hover.
                    if (ToolTip.IsBalloon)
                    {
                        ToolTip.SetToolTip(this, null);
                    }

                    ToolTip.Hide(this);
                    _ttPoint = Point.Empty;
                }
            }
        }

        /// <summary>
        /// Hides the tooltip when the pointer leaves, unless the pointer's last recorded position
        /// is inside the tooltip's rectangle and the control is still visible.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (_ttPoint != Point.Empty)
            {
                if (!ToolTip.Rect.Contains(_mpos) || !Visible)
                {
                    ToolTip.Hide(this);
                    _ttPoint = Point.Empty;
                }
            }
        }

        /// <summary>
        /// Wheel events over the legend area go to the legend, for example to scroll it; elsewhere
        /// only the base handling runs.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_legend.Rect.Contains(e.X, e.Y))
            {
                this.Legend.OnMouseWheel(e);
            }
        }


        #endregion

        #region HideTooltip
        /// <summary>
        /// Lets derived charts close the tooltip and clear the position record, so the next hover
        /// shows it again.
        /// </summary>
        protected void HideTooltip()
        {
            ToolTip.Hide(this);
            _ttPoint = Point.Empty;
        }
        #endregion

        #region HitTest
        /// <summary>
        /// Derived charts locate the element under a control-pixel point; OnMouseMove relies on its
        /// Distance, PointIndex and Series.
        /// </summary>
        public abstract HitTestInfo HitTest(Point pt);
        #endregion // HitTest

        #region GetContent
        /// <summary>
        /// Builds tooltip text by substituting the hit's values into the template's keywords.
        /// </summary>
        protected virtual string GetContent(HitTestInfo hti, string template)
        {
            // An empty template falls back to showing just the y value.
            if (template.Equals(string.Empty))
            {
                template = "{y}";
            }

            var keywords = new Keywords(hti);
            return keywords.Replace(template);
        }
        #endregion // GetContent
        #region IBrushConverter Members

        /// <summary>
        /// Formats a colour as hexadecimal text: an int is read as ARGB, and a SolidBrush gives its
        /// colour's ARGB value, so opaque red prints as FFFF0000; any other brush type gives null.
        /// </summary>
        string IBrushConverter.Convert(object brush)
        {
            if (brush is int)
            {
                return String.Format("{0:X4}", (int)brush);
            }
            else if (brush is SolidBrush)
            {
                return String.Format("{0:X4}", ((SolidBrush)brush).Color.ToArgb());
            }

            return null;
        }

        /// <summary>
        /// Only the forward conversion exists; turning a string back into a brush always throws.
        /// </summary>
        object IBrushConverter.ConvertBack(string s)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// Walks up the parent chain until it finds a BackColor that is not Transparent; if every
        /// ancestor is transparent, the result is Transparent.
        /// </summary>
        private Color GetBackColor(Control ctrl)
        {
            var clr = ctrl.BackColor;
            while (clr == Color.Transparent)
            {
                ctrl = ctrl.Parent;
                if (ctrl == null)
                    break;
                clr = ctrl.BackColor;
            }
            return clr;
        }

        #region IMetricProvider implementation

        double IMetricProvider.GetMetric(string name)
        {
            double value = double.NaN;
            _metrics.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Adds a new name or overwrites the existing value for it.
        /// </summary>
        void IMetricProvider.SetMetric(string name, double value)
        {
            _metrics[name] = value;
        }
        #endregion

        #region ** themes
        /// <summary>
        /// Looked up by reflection because Control exposes ShouldSerialize methods only
        /// non-publicly; they report whether a property holds a value other than its default.
        /// </summary>
        private static MethodInfo s_shouldSerializeFont = typeof(Control).GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        private static MethodInfo s_shouldSerializeBackColor = typeof(Control).GetMethod("ShouldSerializeBackColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        private static MethodInfo s_shouldSerializeForeColor = typeof(Control).GetMethod("ShouldSerializeForeColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>
        /// The values last taken from a theme; a property still equal to one of them counts as
        /// theme-owned, so the next theme may replace it.
        /// </summary>
        private Color _themeBackColor = Color.Empty;
        private Color _themeForeColor = Color.Empty;
        private Font _themeFont;

        // a theme value is applied only if the property was not changed explicitly
        bool CanApplyFont { get { return s_shouldSerializeFont == null || !((bool)s_shouldSerializeFont.Invoke(this, null)) || Equals(Font, _themeFont); } }
        /// <summary>
        /// Same rule as for the font: apply when the lookup failed, when the property is still at
        /// its default, or when it still holds the colour applied by the last theme.
        /// </summary>
        bool CanApplyBackColor { get { return s_shouldSerializeBackColor == null || !((bool)s_shouldSerializeBackColor.Invoke(this, null)) || Equals(BackColor, _themeBackColor); } }
        bool CanApplyForeColor { get { return s_shouldSerializeForeColor == null || !((bool)s_shouldSerializeForeColor.Invoke(this, null)) || Equals(ForeColor, _themeForeColor); } }

        /// <summary>
        /// Applies a theme object, or removes the theme when given null, for the font and colours
        /// not set by the user, then passes the change on to each child control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object theme)
        {
            if (theme != null)
            {
                // we'll use the C1ThemeProxy type to query the theme
                C1.Win.Themes.Shared.C1ThemeProxy proxy = new C1.Win.Themes.Shared.C1ThemeProxy(theme);
                // For each property the theme value is read under a fixed key; a missing value
                // resets the property to its default instead of leaving an old theme value in
                // place.
                if (CanApplyFont)
                {
                    _themeFont = proxy.GetFont("WinForms\\Containers\\Font", null);
                    if (_themeFont != null)
                        this.Font = _themeFont;
                    else
                        this.ResetFont();
                }
                if (CanApplyBackColor)
                {
                    _themeBackColor = proxy.GetColor("WinForms\\Containers\\BackColor", Color.Empty);
                    if (!_themeBackColor.IsEmpty)
                        this.BackColor = _themeBackColor;
                    else
                        this.ResetBackColor();
                }
                if (CanApplyForeColor)
                {
                    _themeForeColor = proxy.GetColor("WinForms\\Containers\\ForeColor", Color.Empty);
                    if (!_themeForeColor.IsEmpty)
                        this.ForeColor = _themeForeColor;
                    else
                        this.ResetForeColor();
                }

                // apply the theme to the child controls
                foreach (Control c in Controls)
                {
                    // Children that handle themes themselves get ThemeChanged; any other child has
                    // its whole control tree themed by the proxy.
                    var tc = c as Themes.Shared.IC1ThemeControl;
                    if (tc != null)
                        tc.ThemeChanged(theme);
                    else
                        proxy.ApplyThemeToControlTree(c);
                }
            }
            else
            {
                // Removing a theme resets only the properties the user has not set explicitly.
                if (CanApplyFont)
                    this.ResetFont();
                if (CanApplyBackColor)
                    this.ResetBackColor();
                if (CanApplyForeColor)
                    this.ResetForeColor();

                // remove the theme from the child controls
                foreach (Control c in Controls)
                    ResetTheme(c);
            }
        }

        /// <summary>
        /// A theme-aware child is told to drop its theme itself; any other child has its font and
        /// colours reset to their defaults.
        /// </summary>
        private void ResetTheme(Control control)
        {
            if (control == null)
                return;

            var themeControl = control as Themes.Shared.IC1ThemeControl;
            if (themeControl != null)
            {
                (themeControl).ThemeChanged(null);
                return;
            }

            control.ResetFont();
            control.ResetForeColor();
            control.ResetBackColor();
        }
        #endregion
    }
}
