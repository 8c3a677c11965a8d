/*
 * Renders a chart legend as SVG and switches to a scrollable layout when the chart's
 * LegendScrollbars is Vertical and the legend is taller than its slot. In that case Render
 * measures the legend's full height and draws it into a cloned engine of that height. It then
 * embeds the clone's SVG in a foreignObject sized to the slot, whose div scrolls vertically. In
 * every other case it draws straight into the given engine.
 */
using System.Globalization;
using System.Xml.Linq;

namespace C1.Blazor.Chart
{
    internal class BlazorLegendRenderer : C1.Chart.LegendRenderer
    {
        public BlazorLegendRenderer(C1.Chart.IChartBase chart, C1.Chart.ILegend legend) : base(chart, legend)
        {
        }

        /// <summary>
        /// Adds 17 to the base width only when vertical scrolling is on and the base height exceeds
        /// h; for example, a base of 120x300 with h 200 gives 137x300.
        /// </summary>
        public override C1.Chart._Size GetDesiredSize(C1.Chart.IRenderEngine engine, double w, double h)
        {
            C1.Chart._Size desiredSize = base.GetDesiredSize(engine, w, h);
            if (((FlexChartBase)this._chart).LegendScrollbars == C1.Chart.LegendScrollBars.Vertical && desiredSize.Height > h)
            {
                desiredSize.Width += 17;
            }
            return desiredSize;
        }

        public override void Render(C1.Chart.IRenderEngine engine, C1.Chart.Position pos, C1.Chart._Rect rect)
        { 
            var renderSVGEngine = (SvgRenderEngine)engine;
            // Measuring against a height of 100000 yields the legend's full height rather than one
            // clipped to rect.
            var desiredSize = this.GetDesiredSize(engine, rect.Width, 100000.0);
            var showScrollbar = ((FlexChartBase)this._chart).LegendScrollbars;

            if (desiredSize.Height > rect.Height && showScrollbar == C1.Chart.LegendScrollBars.Vertical)
            {
                // clone
                var cloneSVGEngine = renderSVGEngine.Clone((int)rect.Width, (int)desiredSize.Height);
                // Draws at the clone's origin with full height, and the foreignObject places it at
                // rect.Left, rect.Top; a 500-high legend in a 200-high rect shows through a
                // 200-high scrolling window.
                base.Render(cloneSVGEngine, pos, new C1.Chart._Rect(0, 0, rect.Width, desiredSize.Height));
                var svg_NM = (XNamespace)"http://www.w3.org/2000/svg";
                XElement fo = new XElement(svg_NM + "foreignObject");
                fo.SetAttributeValue("x", rect.Left.ToString(CultureInfo.InvariantCulture) + "px");
                fo.SetAttributeValue("y", rect.Top.ToString(CultureInfo.InvariantCulture) + "px");
                fo.SetAttributeValue("width", rect.Width.ToString(CultureInfo.InvariantCulture) + "px");
                fo.SetAttributeValue("height", rect.Height.ToString(CultureInfo.InvariantCulture) + "px");
                rect.Round();
                XElement divEl = new XElement(svg_NM + "div");
                divEl.SetAttributeValue("style", "height:100%;overflow-x:hidden;overflow-y:scroll;");
                XElement svgEl = cloneSVGEngine.Svg();
                divEl.Add(svgEl);
                fo.Add(divEl);

                renderSVGEngine.Add(fo);
            }
            else
            {
                base.Render(engine, pos, rect);
            }
        }

        /// <summary>
        /// Reports the same chart LegendScrollbars value that GetDesiredSize and Render test.
        /// </summary>
        protected override C1.Chart.LegendScrollBars ScrollBars
        {
            get
            {
                return ((FlexChartBase)this._chart).LegendScrollbars;
            }
        }
    }
}
