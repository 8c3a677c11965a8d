/*
 * Renders a Blazor chart component to an SVG string and keeps the chart-wide state shared by all
 * chart types: the chart style, legend, header, footer, palette, selection and metrics. The
 * constructor registers each instance in the static list and creates its script reference. The
 * first OnAfterRenderAsync measures the host element in JavaScript, fills in a missing font, draws
 * through the virtual Render that derived charts override, and then registers the host with the
 * script. The script calls back into the class in two ways: the static OnResize redraws every
 * rendered chart whose size changed, and the per-instance OnClick forwards clicks. Style strings
 * given as parameters are parsed into ChartStyle objects, which the IStyleProvider, IPalette and
 * IMetricProvider members pass to the shared chart engine; Dispose removes the instance from the
 * list and releases the script side.
 */
namespace C1.Blazor.Chart
{
    using C1.Chart;
    using Microsoft.AspNetCore.Components;
    using Microsoft.JSInterop;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Threading.Tasks;
    using System.Xml.Linq;

    /// <summary>
    /// The base class for all chart components.
    /// </summary>
    public abstract class FlexChartBase : ComponentBase, IMeasureString, IDisposable, IChartBase, IStyleProvider, IPalette, IBrushConverter, IMetricProvider
    {
        #region ** static
        /// <summary>
        /// We have not application concept.
        /// So use static 'list'.
        /// </summary>
        static protected readonly List<FlexChartBase> list = new List<FlexChartBase>();   // application awareness
        /// <summary>
        /// Packs only RGB, so the high byte that Color.FromArgb reads as alpha is zero; it seeds
        /// the stroke of both chartStyle and _style.
        /// </summary>
        private static int foreColor = 0x666666;
        /// <summary>
        /// The id given to the next chart created.
        /// </summary>
        private static int nextId;
        #endregion
        /// <summary>
        /// Holds the size given to the last RenderSvg(int, int) call; resize handling compares the
        /// measured host size with it to skip redraws.
        /// </summary>
        private Size actualSize;
        /// <summary>
        /// Backing field for the injected JSRuntime; all script calls go through it.
        /// </summary>
        private IJSRuntime js;

        #region ** fields
        /// <summary>
        /// Used by GetSize when the host reports a height of 0, e.g. a host with no explicit
        /// height.
        /// </summary>
        private const int DEFAULT_HEIGHT = 400;
        /// <summary>
        /// Used only by the server-side text measuring path in MeasureString.
        /// </summary>
        private const float SCALE = 0.75f;
        /// <summary>
        /// Unique per instance, taken from nextId in Init; it is sent to the script in initHost and
        /// dispose and compared against the first field of every OnClick message.
        /// </summary>
        protected int id;
        /// <summary>
        /// The reference script calls this chart's own JSInvokable methods through.
        /// </summary>
        protected DotNetObjectReference<FlexChartBase> objRef;
        /// <summary>
        /// Set by every OnAfterRenderAsync; until then the host reference is not bound, so
        /// RenderSvg(bool) and OnResize skip this chart.
        /// </summary>
        bool rendered;
        /// <summary>
        /// Bound through Host by derived markup and passed to getEleSize, initHost and saveImage.
        /// </summary>
        private ElementReference host;
        /// <summary>
        /// Makes Dispose(bool) act only once.
        /// </summary>
        private bool disposedValue;
        #endregion
        /// <summary>
        /// Sent with the first getEleSize call to tell the script which extra sizes to measure;
        /// GetMeasureElements returns null when nothing extra is needed.
        /// </summary>
        protected class MeasureElements
        {
            public bool AxisScrollbar { get; set; }
            /// <summary>
            /// Set by the base class when the legend uses vertical scrollbars; the measured width
            /// comes back as "sbw" and ParseMeasureElements reads it.
            /// </summary>
            public bool Scrollbar { get; set; }
        }
        #region ** FlexChartBase

        /// <summary>
        /// Gets the hit test information for the specified point.
        /// </summary>
        /// <param name="pt">The point to test.</param>
        /// <returns>The hit test information.</returns>
        public abstract HitTestInfo HitTest(Point pt);

        /// <summary>
        /// Gets or sets the runtime JavaScript.
        /// </summary>
        [Inject]
        protected IJSRuntime JSRuntime
        {
            get
            {
                return js;
            }
            // Dependency injection sets this once per component; the init script runs only when
            // the runtime reference changes.
            set
            {
                if (js != value)
                {
                    js = value;
                    // The call is not awaited, so the setter returns before the script has run.
                    js.InvokeVoidAsync("C1.Blazor.Chart.Utils.init");
                }
            }
        }

        /// <summary>
        /// Non-null only when the runtime supports synchronous calls, as on WebAssembly; null
        /// selects the System.Drawing measuring path in MeasureString and the server flag passed to
        /// SvgRenderEngine.
        /// </summary>
        private IJSInProcessRuntime JSInProcessRuntime
        {
            get { return JSRuntime as IJSInProcessRuntime; }
        }

        /// <summary>
        /// Records the drawing size, draws the whole chart from the origin into a new SVG engine
        /// and stores the markup in svg; callers must still call StateHasChanged for the component
        /// to show it.
        /// </summary>
        private void RenderSvg(int w, int h)
        {
            actualSize.Width = w;
            actualSize.Height = h;
            var eng = new SvgRenderEngine(w, h, this, JSInProcessRuntime == null);
            // Both levels may be null before the first measurement has filled in the font, so the
            // default family stays unset in that case.
            eng.DefaultFontFamily = chartStyle?.Font?.FontFamily;
            Render(eng, 0, 0, w, h);
            svg = eng.ToString();
        }

        /// <summary>
        /// Converts the script's size result into pixels, truncating fractions; a JSON null or a
        /// zero height falls back to a height of DEFAULT_HEIGHT, e.g. {width: 600.7, height: 0}
        /// gives 600x400.
        /// </summary>
        private Size GetSize(JsonElement el)
        {
            Size size = new Size();
            if (el.ValueKind != JsonValueKind.Null)
            {
                size.Width = (int)GetDouble(el, "width");
                size.Height = (int)GetDouble(el, "height");
            }
            if (size.Height == 0)
            {
                size.Height = DEFAULT_HEIGHT;
            }
            return size;
        }

        /// <summary>
        /// Starts from Arial at 16px and overrides each part with the host's computed value when it
        /// is non-empty; a non-null element must have both "fontFamily" and "fontSize", because
        /// GetProperty throws when either one is missing.
        /// </summary>
        private Font GetFont(JsonElement el)
        {
            var font = new Font()
            {
                FontFamily = "Arial",
                FontSize = 16,
                FontUnit = FontUnit.px
            };
            if (el.ValueKind != JsonValueKind.Null)
            {
                var jv = el.GetProperty("fontFamily");
                var fontFamily = jv.GetString();
                if (!string.IsNullOrEmpty(fontFamily))
                {
                    font.FontFamily = fontFamily;
                }
                jv = el.GetProperty("fontSize");
                var fontSize = jv.GetString();
                if (!string.IsNullOrEmpty(fontSize))
                {
                    font.ParseFontSize(fontSize);
                }
            }
            return font;
        }

        /// <summary>
        /// Re-measures the host and redraws. With checkSize false, as from Redraw, it always
        /// redraws and allows animation; with checkSize true, as from OnResize, it redraws only
        /// when the size changed and turns animation off; any exception from the script call or the
        /// drawing is swallowed and leaves the previous svg in place.
        /// </summary>
        private async void RenderSvg(bool checkSize = false)
        {
            if (JSRuntime == null)
            {
                return;
            }
            // Before the first render the host reference is unbound, so property changes made then
            // are drawn only by the first OnAfterRenderAsync.
            if (rendered)
            {
                try
                {
                    var el = await JSRuntime.InvokeAsync<JsonElement>("C1.Blazor.Chart.Utils.getEleSize", host);
                    var size = GetSize(el);
                    if (!checkSize || size != actualSize)
                    {
                        // Resize redraws are drawn without animation; property-driven redraws may
                        // animate.
                        canAnimate = !checkSize;
                        RenderSvg(size.Width, size.Height);
                        StateHasChanged();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region ** IMeasureString
        /// <summary>
        /// In the browser the text is measured synchronously by script, with the size sent as the
        /// number followed by the unit name, e.g. 12 and px give "12px"; the family argument is not
        /// sent on that path. On the server the glyph outline is built with System.Drawing and its
        /// tight bounds are returned.
        /// </summary>
        _Rect IMeasureString.MeasureString(string s, string fontFamily, double fontSize, FontUnit fontUnit)
        {
            if (JSInProcessRuntime != null)
            {
                var el = (JsonElement)JSInProcessRuntime.Invoke<object>("C1.Blazor.Chart.Utils.measureString", s, fontSize.ToString() + fontUnit.ToString());
                return new _Rect(GetDouble(el, "x"), GetDouble(el, "y"), GetDouble(el, "width"), GetDouble(el, "height"));
            }
            else
            {
                // Server-side fallback: the text outline is measured with System.Drawing. A family
                // or size of 0 falls back to the chart font. Note that size is computed after that
                // fallback.
                if (string.IsNullOrEmpty(fontFamily))
                {
                    fontFamily = chartStyle.Font.FontFamily;
                }
                if (fontSize == 0)
                {
                    fontSize = chartStyle.Font.FontSize;
                    fontUnit = chartStyle.Font.FontUnit;
                }
                // With a 16 size: 16 * 0.75 = 12, and 12 / 0.75 = 16 below, so emSize equals the
                // font size value.
                double size = fontSize * SCALE;
                FontFamily family = FindFontFamily(fontFamily);
                using (var path = new GraphicsPath())
                {
                    float emSize = (float)size / SCALE;
                    // Style 0 is regular; GenericTypographic leaves out padding, so GetBounds
                    // returns ink bounds whose X and Y may be small non-zero offsets from the
                    // origin.
                    path.AddString(s, family, 0, emSize, new PointF(0, 0), StringFormat.GenericTypographic);
                    var rec = path.GetBounds();
                    return new _Rect(rec.X, rec.Y, rec.Width, rec.Height);
                }
            }
        }

        /// <summary>
        /// Splits a CSS-style family list on commas, trims spaces and then quotes from each entry,
        /// and returns the first installed family whose name matches case-insensitively, in list
        /// order; if none matches, the generic sans-serif family is returned, e.g. a list of two
        /// families that are not installed.
        /// </summary>
        private FontFamily FindFontFamily(string fontFamily)
        {
            var fonts = fontFamily.Split(',');
            var fs = FontFamily.Families;
            for (int i = 0; i < fonts.Length; i++)
            {
                fonts[i] = fonts[i].Trim();
                fonts[i] = fonts[i].Trim('\"');
                foreach (var f in fs)
                {
                    if (string.Compare(f.Name, fonts[i], true) == 0)
                    {
                        return f;
                    }
                }
            }
            return FontFamily.GenericSansSerif;
        }
        #endregion

        #region ** methods

        /// <summary>
        /// Gets double value from JsonElement by value name.
        /// </summary>
        protected double GetDouble(JsonElement e, string name)
        {
            // A missing property gives NaN; a present property that is not a number, such as JSON
            // null, makes GetDouble throw.
            if (e.TryGetProperty(name, out JsonElement value))
            {
                return value.GetDouble();
            }
            return double.NaN;
        }

        /// <summary>
        /// Measures the host element after rendering and initializes it in JavaScript.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Set before the first await, so a resize callback that arrives while the first
            // measurement is pending can already redraw this chart.
            rendered = true;
            if (firstRender)
            {
                // The first measurement also carries the measure flags, so the result holds the
                // size, the computed font and, when asked for, the scrollbar width "sbw".
                var el = await JSRuntime.InvokeAsync<JsonElement>("C1.Blazor.Chart.Utils.getEleSize", host, GetMeasureElements());
                var size = GetSize(el);
                ParseMeasureElements(el);

                // actualSize is empty until the first draw, so a measured size normally differs
                // here and the chart is drawn.
                if (size != actualSize)
                {
                    // Only missing font parts are taken from the host: a family or size given
                    // through Style is kept, and a null font is replaced as a whole.
                    var f = GetFont(el);
                    if (chartStyle.Font == null)
                    {
                        chartStyle.Font = f;
                    }
                    else
                    {
                        if (chartStyle.Font.FontFamily == null)
                        {
                            chartStyle.Font.FontFamily = f.FontFamily;
                        }

                        if (chartStyle.Font.FontSize == 0)
                        {
                            chartStyle.Font.FontSize = f.FontSize;
                        }
                    }
                    // The first draw may animate.
                    canAnimate = true;
                    RenderSvg(size.Width, size.Height);
                    StateHasChanged();
                }

                // The script sends clicks through this chart's own reference; it is registered
                // only after the first draw.
                await JSRuntime.InvokeVoidAsync("C1.Blazor.Chart.Utils.initHost", host, id, objRef);
            }
            else
            {
                // Later renders register the host again, passing false as an extra argument so the
                // script can tell this call from the first-render one.
                await JSRuntime.InvokeVoidAsync("C1.Blazor.Chart.Utils.initHost", host, id, objRef, false);
            }
        }

        /// <summary>
        /// For JavaScript to Invoke
        /// </summary>
        [JSInvokable("OnResize")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OnResize()
        {
            // One script callback serves all charts. The list is copied under the lock so that
            // charts created or disposed meanwhile do not disturb the loop, and each chart redraws
            // on its own renderer context through InvokeAsync, only when its size changed.
            FlexChartBase[] charts;
            lock (list)
            {
                charts = list.ToArray();
            }
            foreach (var c in charts)
            {
                if (c.rendered)
                    c.InvokeAsync(() => c.RenderSvg(true));
            }
        }

        /// <summary>
        /// For JavaScript to Invoke
        /// </summary>
        [JSInvokable("OnClick")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnClick(string pars)
        {
            // Expects "id x y" separated by spaces in invariant culture, e.g. "3 120.5 48" gives
            // id 3 and the point (120.5, 48); any other field count or a parse failure is ignored,
            // and so is any id other than this chart's.
            var strs = pars.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (strs != null && strs.Length == 3)
            {
                if (!int.TryParse(strs[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var chartI))
                {
                    return;
                }
                if (!double.TryParse(strs[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x))
                {
                    return;
                }
                if (!double.TryParse(strs[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                {
                    return;
                }

                // The index must be this chart's own id.
                var chart = chartI == id ? this : null;
                if (chart != null)
                {
                    chart.OnClick(new _Point(x, y));
                }
            }
        }

        /// <summary>
        /// Finds the live chart with the given id, or null.
        /// </summary>
        protected static FlexChartBase FindChart(int id)
        {
            // Returns the first registered chart with that id, or null when none is registered,
            // e.g. after it has been disposed.
            lock (list)
            {
                return list.FirstOrDefault(c => c.id == id);
            }
        }

        /// <summary>
        /// The method called when receiving a JavaScript Click event.
        /// </summary>
        protected virtual void OnClick(_Point pt)
        {

        }

        /// <summary>
        /// The id is taken from a running counter, so it is not reused by a later chart.
        /// </summary>
        private void Init()
        {
            // Runs from the constructor, before any parameter is set, so the Style setter always
            // parses into this existing object.
            chartStyle = new ChartStyle();
            chartStyle.StrokeColor = Color.FromArgb(foreColor);

            // The same lock guards OnResize and Dispose, so ids stay distinct and the list is not
            // changed while another thread copies it.
            lock (list)
            {
                id = nextId++;
                list.Add(this);
                objRef = DotNetObjectReference.Create(this);
            }
        }

        /// <summary>
        /// Gets or sets svg of chart.
        /// </summary>
        protected string svg { get; set; }

        /// <summary>
        /// Gets the html element representing this chart.
        /// </summary>
        protected ElementReference Host { get => host; set => host = value; }

        /// <summary>
        /// Gets the elements need to be measured.
        /// </summary>
        protected virtual MeasureElements GetMeasureElements()
        {
            // The base class asks the script for a scrollbar width only when the legend scrolls
            // vertically; it returns null otherwise, and overrides can set more flags.
            if (LegendScrollbars != LegendScrollBars.Vertical)
            {
                return null;
            }
            return new MeasureElements()
            {
                Scrollbar = true
            };
        }

        /// <summary>
        /// Gets the elements' size.
        /// </summary>
        protected virtual void ParseMeasureElements(JsonElement el)
        {
            // Only a positive "sbw" replaces ScrollbarWidth; zero, a negative value or a JSON null
            // result keep the current width.
            if (el.ValueKind != JsonValueKind.Null)
            {
                var sbw = (int)GetDouble(el, "sbw");
                if (sbw > 0)
                {
                    ScrollbarWidth = sbw;
                }
            }
        }

        /// <summary>
        /// Sets tooltip for element.
        /// </summary>
        internal void SetTooltip(XElement el, string content)
        {
            // Stores the content as an attribute, so XElement escapes it when the SVG is
            // serialized, and wires the inline mouse handlers to the script's tooltip functions.
            el.SetAttributeValue("data-tooltip", content);
            el.SetAttributeValue("onmouseover", "C1.Blazor.Chart.Utils.mouseOver(event)");
            el.SetAttributeValue("onmousemove", "C1.Blazor.Chart.Utils.mouseMove(event)");
            el.SetAttributeValue("onmouseout", "C1.Blazor.Chart.Utils.mouseOut()");
        }

        /// <summary>
        /// Release the allocated JavaScript objects and remove itself from the list.
        /// FlexBase implements some resource release code related to JavaScript. So,
        /// This method should be called when overriding.
        /// </summary>
        /// <param name="disposing">trur if it's called from Dispose(), false if it's called from destructor.
        /// Normally, latter does't release .Net objects because it's done by the garbage collector.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call acts; with disposing false, only the flag is set.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Removing from the static list stops resize dispatch, and disposing the
                    // reference stops click, marker and slider calls, from reaching this instance.
                    lock (list)
                    {
                        list.Remove(this);
                    }
                    // Disposed after the list removal, so neither resize nor script calls reach
                    // this instance once it is disposed.
                    objRef.Dispose();
                    if (JSRuntime != null)
                    {
                        // Not awaited; the script is only told which id to drop.
                        JSRuntime.InvokeVoidAsync("C1.Blazor.Chart.Utils.dispose", id);
                    }
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Called by the Blazor renderer when the component is removed, because the class
        /// implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Gets or sets class attribute of chart.
        /// </summary>
        [Parameter] public string Class { get; set; }

        /// <summary>
        /// Gets or sets style attribute of chart.
        /// </summary>
        [Parameter]
        public string Style
        {
            get
            {
                return style;
            }

            // Parses only on change, merging into the existing chartStyle, and caches the
            // converted _style; the setter itself does not redraw.
            set
            {
                if (style != value)
                {
                    style = value;
                    chartStyle = ChartStyle.Parse(style, chartStyle);
                    _style = chartStyle.ToStyle();
                }
            }
        }

        private string style;

        /// <summary>
        /// The chart-wide style read by background rendering, GetStyle(null), InlineStyle, the font
        /// fallback in MeasureString and the header and footer font completion.
        /// </summary>
        internal ChartStyle chartStyle;
        /// <summary>
        /// Gets or sets tooltip attribute of chart.
        /// </summary>
        [Parameter, DefaultValue(null)] public string Tooltip { get; set; }

        /// <summary>
        /// Starts with a fixed prefix, then adds each style attribute, e.g. a color of red gives
        /// "overflow:hidden;user-select:none;color:red;".
        /// </summary>
        internal string InlineStyle
        {
            get
            {
                StringBuilder sb = new StringBuilder("overflow:hidden;user-select:none;");
                foreach (var k in chartStyle.Attributes)
                {
                    sb.Append($"{k.Key}:{k.Value};");
                }
                return sb.ToString();
            }
        }
        #endregion
        /// <summary>
        /// Set to true for the first draw and property-driven redraws, and to false for resize
        /// redraws.
        /// </summary>
        protected bool canAnimate = true;
        /// <summary>
        /// Default scrollbar width in pixels until ParseMeasureElements reads a measured one.
        /// </summary>
        internal int ScrollbarWidth = 17;

        #region ** fields
        protected const int HitTestThreshold = 2;
        /// <summary>
        /// Nesting count from BeginUpdate; Redraw draws only when it is zero.
        /// </summary>
        protected int updating = 0;
        private Legend _legend;
        /// <summary>
        /// The helper is primed with this palette in the constructor and updated again by the
        /// Palette setter.
        /// </summary>
        private Palette _palette = Palette.Standard;
        private PaletteHelper _paletteHelper = new PaletteHelper();
        /// <summary>
        /// A single cached instance returned by GetStyle(null), which refreshes it from chartStyle
        /// on each call.
        /// </summary>
        private _Style _style = new _Style()
        {
            Stroke = foreColor
        };
        private ChartTitle _header;
        private ChartTitle _footer;
        private ChartSelectionMode _selectionMode = ChartSelectionMode.None;
        private ChartStyle _selectionStyle = new ChartStyle
        {
            StrokeColor = Color.Red,
            StrokeWidth = 2
        };
        private ChartStyle _plotStyle = new ChartStyle();
        private string _sHeaderStyle;
        private string _sFooterStyle;
        private string _sLegendStyle;
        private string _sLegendGroupHeaderStyle;
        private string _sPlotStyle;
        private string _sSelectionStyle;
        /// <summary>
        /// -1 means no point is selected.
        /// </summary>
        protected int _selectedIndex = -1;
        private IList<object> _customPalette;
        /// <summary>
        /// Backing store for IMetricProvider; UpdateCustomPalette keeps "CustomPalette" in it at 1
        /// or 0.
        /// </summary>
        private Dictionary<string, double> _metrics = new Dictionary<string, double>();
        #endregion

        #region ** ctor

        /// <summary>
        /// Internal, so only types in this assembly can derive. The legend and titles are created
        /// before Init so that they exist before any parameter setter runs.
        /// </summary>
        internal FlexChartBase()
        {
            _legend = new Legend(this);
            _paletteHelper.Update(_palette);

            _header = new ChartTitle(this);
            _footer = new ChartTitle(this);

            Init();
        }
        #endregion

        /// <summary>
        /// Each chart validates its license as it initializes.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            C1.Blazor.Core.LicenseManager.Validate();
        }
        #region ** object model
        private Legend Legend
        {
            get { return _legend; }
        }

        /// <summary>
        /// Gets or sets the position of the chart legend.
        /// </summary>
        [Parameter]
        public Position LegendPosition
        {
            get
            {
                return Legend.Position;
            }

            // Forwards to the legend without a redraw; the next draw picks the new position up.
            set
            {
                Legend.Position = value;
            }
        }

        /// <summary>
        /// Gets or sets the text displayed on the chart's legend.
        /// </summary>
        [Parameter]
        public string LegendTitle
        {
            get
            {
                return Legend.Title;
            }
            set
            {
                Legend.Title = value;
            }
        }

        /// <summary>
        /// Gets or sets the legend style.
        /// </summary>
        [Parameter]
        public string LegendStyle
        {
            get
            {
                return _sLegendStyle;
            }
            // Parses only when the string changes and keeps the raw string for the getter; a null
            // string is passed to ChartStyle.Parse as is.
            set
            {
                if (_sLegendStyle != value)
                {
                    _sLegendStyle = value;
                    Legend.Style = ChartStyle.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the legend content group header style.
        /// </summary>
        [Parameter]
        public string LegendGroupHeaderStyle
        {
            get
            {
                return _sLegendGroupHeaderStyle;
            }
            // Like LegendStyle: parses only on change and keeps the raw string for the getter.
            set
            {
                if (_sLegendGroupHeaderStyle != value)
                {
                    _sLegendGroupHeaderStyle = value;
                    Legend.GroupHeaderStyle = ChartStyle.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the legend should be displayed with scroll bar.
        /// </summary>
        [Parameter]
        public LegendScrollBars LegendScrollbars
        {
            get
            {
                return Legend.ScrollBars;
            }
            // Affects the measurement only through GetMeasureElements on the first render.
            set
            {
                Legend.ScrollBars = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1.Chart.Palette"/> used to determine the colors of chart series.
        /// </summary>
        [DefaultValue(Palette.Standard), Parameter]
        public Palette Palette
        {
            get
            {
                return _palette;
            }

            // The helper is updated first, then the custom-palette metric, and only then the chart
            // is redrawn, so the redraw sees both.
            set
            {
                if (_palette != value)
                {
                    _palette = value;
                    _paletteHelper.Update(_palette);
                    UpdateCustomPalette();
                    Redraw();
                }
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        private ChartTitle Header { get { return _header; } }

        /// <summary>
        /// Gets or sets the chart header text.
        /// </summary>
        [Parameter]
        public string HeaderContent
        {
            get
            {
                return _header.Content;
            }

            set
            {
                _header.Content = value;
            }
        }

        /// <summary>
        /// Gets or sets the header style.
        /// </summary>
        [Parameter]
        public string HeaderStyle
        {
            get
            {
                return _sHeaderStyle;
            }
            // Parses only on change into a new header style; the header's alignment and border
            // settings are not touched.
            set
            {
                if (_sHeaderStyle != value)
                {
                    _sHeaderStyle = value;
                    _header.Style = ChartStyle.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the chart footer text.
        /// </summary>
        [Parameter]
        public string FooterContent
        {
            get
            {
                return _footer.Content;
            }

            set
            {
                _footer.Content = value;
            }
        }

        /// <summary>
        /// Gets or sets the footer style.
        /// </summary>
        [Parameter]
        public string FooterStyle
        {
            get
            {
                return _sFooterStyle;
            }
            // Parses only on change into a new footer style, in the same way as HeaderStyle.
            set
            {
                if (_sFooterStyle != value)
                {
                    _sFooterStyle = value;
                    _footer.Style = ChartStyle.Parse(value);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        private ChartTitle Footer { get { return _footer; } }

        /// <summary>
        /// Gets or sets a value indicating whether the user can select points via the UI.
        /// </summary>
        [DefaultValue(ChartSelectionMode.None), Parameter]
        public ChartSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            // Redraws only on a real change.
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
        /// Gets or sets the selected point.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            // The event is raised before the redraw, so handlers already see the new index; this
            // is not a component parameter.
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    OnSelectionChanged(EventArgs.Empty);
                    Redraw();
                }
            }
        }

        private ChartStyle selectionStyle
        {
            get
            {
                return _selectionStyle;
            }
            // Each assignment redraws; SetStyle("Selected") changes the same object in place and
            // does not redraw.
            set
            {
                _selectionStyle = value;
                Redraw();
            }
        }

        /// <summary>
        /// Gets or sets selection's style.
        /// </summary>
        [Parameter]
        public string SelectionStyle
        {
            get
            {
                return _sSelectionStyle;
            }
            set
            {
                if (_sSelectionStyle != value)
                {
                    _sSelectionStyle = value;
                    selectionStyle = ChartStyle.Parse(value);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        private ChartStyle plotStyle
        {
            get
            {
                return _plotStyle;
            }
            // Each assignment redraws; SetStyle("Plot") changes the object in place without a
            // redraw.
            set
            {
                _plotStyle = value;
                Redraw();
            }
        }

        /// <summary>
        /// Gets or sets plot's style.
        /// </summary>
        [Parameter]
        public string PlotStyle
        {
            get
            {
                return _sPlotStyle;
            }
            set
            {
                if (_sPlotStyle != value)
                {
                    _sPlotStyle = value;
                    plotStyle = ChartStyle.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom palette to be used when the Palette property is set to Palette.Custom.
        /// </summary>
        [Parameter]
        public IList<object> CustomPalette
        {
            get
            {
                return _customPalette;
            }

            // Compares references only, so changing items inside the same list does not update the
            // metric or redraw.
            set
            {
                if (_customPalette != value)
                {
                    _customPalette = value;
                    UpdateCustomPalette();
                    Redraw();
                }
            }
        }
        #endregion

        #region ** public
        /// <summary>
        /// Suspends chart redrawing.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest; each BeginUpdate needs a matching EndUpdate before drawing resumes.
            updating++;
        }

        /// <summary>
        /// Resumes chart redrawing.
        /// </summary>
        public void EndUpdate()
        {
            // Never goes below zero. Redraw is always called but draws only at zero, e.g. after
            // two BeginUpdate calls, one EndUpdate leaves 1 and draws nothing.
            if (updating > 0)
            {
                updating--;
            }
            Redraw();
        }

        /// <summary>
        /// Starts a re-measure and redraw that is not awaited; while updating is above zero it does
        /// nothing.
        /// </summary>
        internal virtual void Redraw()
        {
            if (updating == 0)
            {
                RenderSvg();
            }
        }

        /// <summary>
        /// Saves chart image.
        /// </summary>
        /// <param name="name">Image filename to save.</param>
        /// <param name="imageFormat">Image file format.</param>
        public async void SaveImage(string name, ImageFormat imageFormat)
        {
            // Builds the file name from the format name in lower case, e.g. "chart" and Png give
            // "chart.png"; the save runs in script against the host element.
            var path = $"{name}.{imageFormat.ToString().ToLower()}";
            await JSRuntime.InvokeVoidAsync("C1.Blazor.Chart.Utils.saveImage", Host, path);
        }

        /// <summary>
        /// Renders the chart to an <see cref="IRenderEngine"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void Render(IRenderEngine engine, int x, int y, int w, int h)
        {
        }

        /// <summary>
        /// Clears the stroke and fills the area with the chart fill color; it draws nothing when
        /// chartStyle is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void RenderBackground(IRenderEngine engine, int x, int y, int w, int h)
        {
            if (chartStyle != null)
            {
                engine.SetStroke(null);
                engine.SetFill(chartStyle.FillColor.ToArgb());
                engine.DrawRect(x, y, w, h);
            }
        }

        /// <summary>
        /// Renders the chart to an <see cref="IRenderEngine"/> in a rectangular region.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Render(IRenderEngine engine, Point pt, Size sz)
        {
            // The rectangle is drawn even when chartStyle is null, using whatever fill the engine
            // already has; the chart is then drawn over it.
            engine.SetStroke(null);
            if (chartStyle != null)
            {
                engine.SetFill(chartStyle.FillColor.ToArgb());
            }
            engine.DrawRect(pt.X, pt.Y, sz.Width, sz.Height);
            Render(engine, pt.X, pt.Y, sz.Width, sz.Height);
        }

        /// <summary>
        /// Renders the chart to an <see cref="IRenderEngine"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Render(IRenderEngine engine, Size sz)
        {
            // Draws from the origin (0, 0).
            Render(engine, new Point(), sz);
        }
        #endregion

        #region ** events

        /// <summary>
        /// Raised before the chart starts to render.
        /// </summary>
        [Parameter]
        public EventHandler<RenderEventArgs> Rendering { get; set; }

        /// <summary>
        /// Raised after the chart has rendered.
        /// </summary>
        [Parameter]
        public EventHandler<RenderEventArgs> Rendered { get; set; }

        /// <summary>
        /// Raised immediately after the selection is changed.
        /// </summary>
        [Parameter]
        public EventHandler SelectionChanged { get; set; }
        #endregion

        #region ** IChartBase
        ILegend IChartBase.Legend
        {
            get { return _legend; }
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

        ChartSelectionMode IChartBase.SelectionMode { get { return _selectionMode; } }

        int IChartBase.SelectedIndex { get { return _selectedIndex; } }

        /// <summary>
        /// A fixed margin of 4 on every side.
        /// </summary>
        _Margin IChartBase.GetMargin()
        {
            return new _Margin { Left = 4, Top = 4, Right = 4, Bottom = 4 };
        }

        /// <summary>
        /// Gets the specific instance of <see cref="_Style"/> as a color style and font of 
        /// the elements in a chart.
        /// </summary>
        protected virtual _Style GetStyle(string name)
        {
            // Null gives the chart-level style, refreshed from chartStyle; the known names give
            // the selection, header, footer, border and plot styles, and any other name gives
            // null.
            if (name == null)
            {
                if (chartStyle != null)
                {
                    _style.Fill = chartStyle.FillColor.ToArgb();
                    _style.Stroke = chartStyle.StrokeColor.ToArgb();
                    _style.Font = chartStyle.Font;
                }
                return _style;
            }
            else if (name == "Selected")
            {
                return selectionStyle.ToStyle();
            }
            else if (name == "Header")
            {
                // ConpleteFont is given the chart style before the header style is converted.
                Header.Style.ConpleteFont(chartStyle);
                var s = Header.Style.ToStyle();
                // Maps Left to 0, Center to 1 and any other alignment to 2.
                s.HAlign = Header.HorizontalAlignment == HorizontalAlignment.Left ? 0 : (Header.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2);
                return s;
            }
            else if (name == "Footer")
            {
                Footer.Style.ConpleteFont(chartStyle);
                var s = Footer.Style.ToStyle();
                s.HAlign = Footer.HorizontalAlignment == HorizontalAlignment.Left ? 0 : (Footer.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2);
                return s;
            }
            else if (name == "HeaderBorder")
            {
                // Null tells the caller that no header border is drawn.
                if (Header.Border)
                {
                    return Header.BorderStyle.ToStyle();
                }
                return null;
            }
            else if (name == "FooterBorder")
            {
                // Null tells the caller that no footer border is drawn.
                if (Footer.Border)
                {
                    return Footer.BorderStyle.ToStyle();
                }
                return null;
            }
            else if (name == "Plot")
            {
                return plotStyle.ToStyle();
            }
            return null;
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }

        /// <summary>
        /// The custom list is used only when Palette is Custom and the list is non-empty; the index
        /// wraps, e.g. with 5 colors index 7 uses entry 2. Color entries become ARGB ints, other
        /// entries are returned as they are, and the other palettes come from the helper.
        /// </summary>
        object IPalette.GetColor(int i)
        {
            if (Palette == Palette.Custom && _customPalette != null && _customPalette.Count > 0)
            {
                var color = _customPalette[i % _customPalette.Count];
                if (color is Color c)
                {
                    return c.ToArgb();
                }
                else
                {
                    return color;
                }
            }
            else
            {
                return _paletteHelper.GetColor(i);
            }
        }

        /// <summary>
        /// Publishes 1 when the custom list will actually be used by GetColor and 0 otherwise.
        /// </summary>
        private void UpdateCustomPalette()
        {
            ((IMetricProvider)this).SetMetric("CustomPalette", ((Palette == Palette.Custom && _customPalette != null && _customPalette.Count > 0) ? 1 : 0));
        }

        void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
        {
            // The handler is copied to a local so that the null check and the call use the same
            // delegate.
            var renderEv = Rendering;
            if (renderEv != null)
            {
                renderEv(this, new RenderEventArgs(engine));
            }
        }

        void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
            // Copied to a local for the same reason as in OnRendering.
            var rendered = Rendered;
            if (rendered != null)
            {
                rendered(this, new RenderEventArgs(engine));
            }
        }

        /// <summary>
        /// Derived charts can override this to draw the legend another way.
        /// </summary>
        internal virtual LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            return new BlazorLegendRenderer(this, legend);
        }

        /// <summary>
        /// Reverses GetStyle: a null or empty name writes the chart-wide fill, stroke and font, and
        /// the named cases change the matching style in place; HAlign 0 maps to Left, 1 to Center
        /// and any other value to Right.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                chartStyle.FillColor = Color.FromArgb((int)style.Fill);
                chartStyle.StrokeColor = Color.FromArgb((int)style.Stroke);
                chartStyle.Font = style.Font as Font;
            }
            else if (name == "Header")
            {
                Header.Style.FromStyle(style);
                Header.HorizontalAlignment = style.HAlign == 0 ? HorizontalAlignment.Left : (style.HAlign == 1 ? HorizontalAlignment.Center : HorizontalAlignment.Right);
            }
            else if (name == "Footer")
            {
                Footer.Style.FromStyle(style);
                Footer.HorizontalAlignment = style.HAlign == 0 ? HorizontalAlignment.Left : (style.HAlign == 1 ? HorizontalAlignment.Center : HorizontalAlignment.Right);
            }
            else if (name == "HeaderBorder")
            {
                // A null style turns the border off and resets the border style from an empty
                // _Style.
                Header.Border = style != null;
                Header.BorderStyle.FromStyle(style == null ? new _Style() : style);
            }
            else if (name == "FooterBorder")
            {
                // A null style turns the border off and resets the border style from an empty
                // _Style.
                Footer.Border = style != null;
                Footer.BorderStyle.FromStyle(style == null ? new _Style() : style);
            }
            else if (name == "Plot")
            {
                plotStyle.FromStyle(style);
            }
            else if (name == "Selected")
            {
                selectionStyle.FromStyle(style);
            }
        }

        /// <summary>
        /// An empty template falls back to "{y}"; the template must not be null, because Equals is
        /// called on it. Keywords fills the placeholders from the hit-test result.
        /// </summary>
        protected virtual string GetContent(HitTestInfo hti, string template)
        {
            if (template.Equals(string.Empty))
            {
                template = "{y}";
            }
            Keywords keyWords = new Keywords(hti);
            return keyWords.Replace(template);
        }
        #endregion

        #region ** IBrushConverter
        /// <summary>
        /// Only int brushes are converted, and alpha is dropped; any other object gives null.
        /// </summary>
        string IBrushConverter.Convert(object brush)
        {
            if (brush is int c)
            {
                // Formats the RGB part as 6 uppercase hex digits, e.g. 0xFF0000 gives "FF0000".
                return $"{c & 0xFFFFFF:X6}";
            }
            return null;
        }

        /// <summary>
        /// Converting back from a string is not supported for any input.
        /// </summary>
        object IBrushConverter.ConvertBack(string s)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region ** private
        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> with event data.</param>
        protected void OnSelectionChanged(EventArgs e)
        {
            // Raises the handler synchronously on the calling thread; nothing happens when no
            // handler is set.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }
        #endregion

        #region ** IMetricProvider
        double IMetricProvider.GetMetric(string name)
        {
            double val = double.NaN;
            // TryGetValue overwrites val with 0 when the name is absent, so an unknown metric
            // returns 0.
            _metrics.TryGetValue(name, out val);
            return val;
        }

        void IMetricProvider.SetMetric(string name, double value)
        {
            // Adds the metric or overwrites an existing one.
            _metrics[name] = value;
        }
        #endregion
    }
}
