/*
 * Supplies a chart's legend: it holds the legend settings, hands sizing, positioning, hit testing
 * and drawing to a renderer the chart creates for it, resolves legend styles from the chart's
 * style properties, and manages a vertical WPF scroll bar for long legends. Changing a setting
 * invalidates the chart so the next layout redraws it. With a canvas engine, Render draws into a
 * private child canvas and records the engine, position and rectangle, so a scroll can redraw only
 * the legend. The scroll bar is created on demand and placed on the chart's render canvas. Its own
 * drag and wheel input move it, and each move re-renders the legend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Chart;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.Chart
{
    // implements ILegend and wraps a LegendRenderer
    internal class Legend : ILegend, IScrollableLegend, IStyleProvider
    {
        /// <summary>
        /// The default placement is Right; the other settings start at their type defaults, such as
        /// a null title, zero item width and not reversed.
        /// </summary>
        private Position _position = Position.Right;
        private LegendRenderer _renderer;
        private FlexChartBase _chart;
        private string _title;
        private C1.Chart.Orientation _orientation;
        private bool _reversed;
        private int _itemMaxWidth;
        private C1.Chart.TextWrapping _textWrapping;
        private LegendScrollBars _scrollBars;
        /// <summary>
        /// Private canvas the legend is drawn into with a canvas engine; Render keeps it a child of
        /// whatever canvas the engine was targeting.
        /// </summary>
        Canvas legCanvas = new System.Windows.Controls.Canvas();
        /// <summary>
        /// Fallback size from the system scroll bar metrics, reported by ScrollBarSize while the
        /// scroll bar has no explicit Width or Height.
        /// </summary>
        _Size defaultScrollBarSize = new _Size(SystemParameters.VerticalScrollBarWidth, SystemParameters.HorizontalScrollBarHeight);
        /// <summary>
        /// Engine, position and rectangle of the last canvas render, kept so InvalidateLegend can
        /// redraw only the legend when the scroll bar moves.
        /// </summary>
        CanvasRenderEngine cnvRenderEngine;
        Position pos;
        _Rect rect;
        /// <summary>
        /// Set while a canvas render is in progress, so a reentrant Render call returns without
        /// drawing.
        /// </summary>
        bool rendering = false;
        internal Legend(FlexChartBase chart)
        {
            _chart = chart;
            // The chart builds the renderer and hands it this legend, so layout and hit testing
            // below are delegated to it.
            _renderer = chart.CreateLegendRenderer(this);
        }

        public Position Position
        {
            get { return _position; }
            set
            {
                // Each setter invalidates the chart only when the value actually changes, so
                // assigning the same value again causes no redraw.
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    Invalidate();
                }
            }
        }

        public C1.Chart.Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    Invalidate();
                }
            }
        }

        public bool Reversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed != value)
                {
                    _reversed = value;
                    Invalidate();
                }
            }
        }

        public int ItemMaxWidth
        {
            get { return _itemMaxWidth; }
            set
            {
                if (_itemMaxWidth != value)
                {
                    _itemMaxWidth = value;
                    // Calls the chart directly, which has the same effect as the private
                    // Invalidate helper used by the other setters.
                    _chart.Invalidate();
                }
            }
        }

        public C1.Chart.TextWrapping TextWrapping
        {
            get { return _textWrapping; }
            set
            {
                if (_textWrapping != value)
                {
                    _textWrapping = value;
                    _chart.Invalidate();
                }
            }
        }

        public Position GetPosition(double w, double h)
        {
            return _renderer.GetPosition(w, h);
        }

        public _Size GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            return _renderer.GetDesiredSize(engine, w, h);
        }
        public void Render(IRenderEngine engine, Position pos, _Rect rect)
        {
            // Reset on every call, so after a render with a non-canvas engine InvalidateLegend
            // falls back to invalidating the whole chart.
            cnvRenderEngine = engine as CanvasRenderEngine;
            if(cnvRenderEngine != null)
            {
                if (rendering)
                    return;
                rendering = true;
                // SetCanvas retargets the engine to legCanvas and returns the canvas it replaced,
                // which is restored after drawing so later chart output goes back to it.
                Canvas parent = cnvRenderEngine.SetCanvas(legCanvas, true);                
                _renderer.Render(engine, pos, rect);
                this.pos = pos;
                this.rect = rect;
                cnvRenderEngine.SetCanvas(parent, false);
                // A WPF element can have only one parent, so legCanvas is detached from any
                // earlier canvas before it is added to the current one.
                if (!parent.Children.Contains(legCanvas))
                {
                    if(legCanvas.Parent != null)
                    {
                        (legCanvas.Parent as Canvas).Children.Remove(legCanvas);
                    }
                    parent.Children.Add(legCanvas);
                }
                // Runs layout of the freshly drawn elements now instead of waiting for the next
                // layout pass.
                legCanvas.UpdateLayout();
                rendering = false;
            }
            else
                _renderer.Render(engine, pos, rect);
        }

        public int HitTest(double x, double y)
        {
            return _renderer.HitTest(new _Point(x, y));
        }

        public _Style GetStyle(string name = null)
        {
            // Styles are layered from most to least specific: the Title or GroupHeader style, then
            // the chart's LegendStyle, then the chart's base style, skipping any layer that is
            // null. For example, Title with only LegendStyle set gives LegendStyle combined with
            // the base.
            var @base = ((IStyleProvider)_chart).GetStyle(null);

            if (name == "Title" || name == "GroupHeader")
            {
                var style = null as _Style;
                var specificStyle = name == "Title"
                    ? _chart.LegendTitleStyle
                    : _chart.LegendGroupHeaderStyle;
                var legendStyle = _chart.LegendStyle;
                if (specificStyle is null)
                {
                    style = legendStyle is not null ? legendStyle.ToStyle().Combine(@base) : @base;
                }
                else
                {
                    style = legendStyle is not null
                        ? specificStyle.ToStyle().Combine(legendStyle.ToStyle()).Combine(@base)
                        : specificStyle.ToStyle().Combine(@base);
                }
                return style;
            }
            // Any other name, including null, gets LegendStyle over the base, or the base alone.
            return _chart.LegendStyle is not null
                ? _chart.LegendStyle.ToStyle().Combine(@base)
                : @base;
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style stores null and clears that legend style on the chart; any name other
            // than Title or GroupHeader, including null, targets LegendStyle.
            ChartStyle cs = style != null ? new ChartStyle(style) : null;

            if (name == "Title")
            {
                _chart.LegendTitleStyle = cs;
            }
            else if (name == "GroupHeader")
            {
                _chart.LegendGroupHeaderStyle = cs;
            }
            else
            {
                _chart.LegendStyle = cs;
            }
        }

        private void Invalidate()
        {
            _chart.Invalidate();
        }

        public LegendScrollBars ScrollBars
        {
            get { return _scrollBars; }
            set
            {
                if(_scrollBars != value)
                {
                    _scrollBars = value;
                    Invalidate();
                }
            }
        }

        void IScrollableLegend.ShowScrollBar(_Rect rect, int min, int max, int largeChange)
        {
            // The bar is shown only when the content exceeds one page. With min 0, max 10 and
            // largeChange 4, Maximum becomes 6, so Value runs from 0 to 6 and the last 4-unit page
            // ends at 10; ViewportSize 4 sizes the thumb to match.
            if (max > largeChange)
            {
                if (_scrollBar == null)
                {
                    _scrollBar = CreateScrollBar();
                }
                // The bar lives on the chart's render canvas, not on legCanvas, and is added only
                // once; later calls just update its range and bounds.
                var renderCanvas = _chart != null ? (_chart as FlexChartBase).RenderCanvas : null;
                if (renderCanvas != null)
                {
                    if (!(renderCanvas.Children.Contains(_scrollBar)))
                    {
                        renderCanvas.Children.Add(_scrollBar);
                    }
                }
                _scrollBar.Minimum = min;
                _scrollBar.Maximum = max - largeChange;
                _scrollBar.SmallChange = 1;
                _scrollBar.LargeChange = largeChange;
                _scrollBar.ViewportSize = largeChange;
                Canvas.SetLeft(_scrollBar, rect.Left);
                Canvas.SetTop(_scrollBar, rect.Top);
                _scrollBar.Width = rect.Width;
                _scrollBar.Height = rect.Height;
            }
            else
            {
                // Hiding removes the bar from the canvas but keeps the instance, so its Value is
                // still there when it is shown again.
                HideScrollBar();
            }
        }

        private ScrollBar CreateScrollBar()
        {
            var ret = new ScrollBar();
            // The bar is always vertical, and every value change redraws the legend through
            // InvalidateLegend.
            ret.Orientation = System.Windows.Controls.Orientation.Vertical;
            if (_chart != null)
            {
                ret.Style = _chart.LegendScrollBarStyle;
            }
            ret.ValueChanged += (s, e) =>
            {
                InvalidateLegend();
            };
            return ret;
        }

        private void HideScrollBar()
        {
            if (_scrollBar != null)
            {
                var renderCanvas = _chart != null ? (_chart as FlexChartBase).RenderCanvas : null;
                if (renderCanvas != null)
                {
                    if (renderCanvas.Children.Contains(_scrollBar))
                    {
                        renderCanvas.Children.Remove(_scrollBar);
                    }
                }
            }
        }

        void IScrollableLegend.HideScrollBar()
        {
            HideScrollBar();
        }

        int IScrollableLegend.ScrollPosition
        {
            // Reads 0 and ignores writes while no scroll bar exists; the double Value is truncated
            // to an int.
            get { return (int)(_scrollBar != null ? _scrollBar.Value : 0); }
            set
            {
                if (_scrollBar != null)
                {
                    _scrollBar.Value = value;
                }
            }
        }

        _Size IScrollableLegend.ScrollBarSize
        {
            get
            {
                // Creating the bar here does not attach it, and its Width and Height stay NaN
                // until ShowScrollBar sets them, so the system sizes are reported until then.
                if (_scrollBar == null)
                {
                    _scrollBar = CreateScrollBar();
                }
                return new _Size(double.IsNaN(_scrollBar.Width) ? defaultScrollBarSize.Width : _scrollBar.Width,
                                    double.IsNaN(_scrollBar.Height) ? defaultScrollBarSize.Height : _scrollBar.Height);
            }
        }

        internal _Rect Rect
        {
            get
            {
                return _renderer.Rect;
            }
        }

        /// <summary>
        /// Created on first use by ShowScrollBar or ScrollBarSize and reused afterwards.
        /// </summary>
        ScrollBar _scrollBar;
        int wheelDelta = 0; // To accommodate slow or faster scroll like mouse wheel precision touch pad and so on.
        internal void OnMouseWheel(int delta)
        {
            var sb = _scrollBar;
            // Wheel input counts only while the bar is attached to a canvas; otherwise the delta
            // is dropped, not stored.
            if (sb != null && sb.Parent != null)
            {
                wheelDelta += delta;
                // Each 120 units is one notch that moves Value by SmallChange, clamped to the
                // range, and positive deltas move toward Minimum. A delta of 250 moves two steps
                // and leaves 10 pending; three touchpad deltas of 40 together make one step.
                while (Math.Abs(wheelDelta) >= 120)
                {
                    if (wheelDelta > 0)
                    {
                        wheelDelta -= 120;
                        sb.Value = Math.Max(sb.Minimum, sb.Value - sb.SmallChange);
                    }
                    else
                    {
                        wheelDelta += 120;
                        sb.Value = Math.Min(sb.Maximum, sb.Value + sb.SmallChange);
                    }
                }
            }
        }
        private void InvalidateLegend()
        {
            // After a canvas render, this redraws only the legend with the stored engine, position
            // and rectangle; otherwise the whole chart is invalidated.
            if (cnvRenderEngine != null)
            {
                this.Render(cnvRenderEngine, this.pos,this.rect);
            }
            else if (_chart != null)
                _chart.Invalidate();
        }
    }
}
