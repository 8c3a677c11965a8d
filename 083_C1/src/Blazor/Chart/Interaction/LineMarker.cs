using System;
using System.Xml.Linq;
using Microsoft.AspNetCore.Components;
using C1.Chart;
using C1.Blazor.Chart;

namespace C1.Blazor.Chart.Interaction
{
    /// <summary>
    /// Renders a pair of intersecting lines within the series plot area of a FlexChart.
    /// </summary>
    /// <remarks>
    /// <para>Use the <see cref="LineMarker"/> to highlight interesting data points.
    /// Set the <see cref="Interaction"/> property to let users move the <b>LineMarker</b>
    /// with the mouse, instead of just viewing it as a statically placed marker.</para>
    /// </remarks>
    public class LineMarker : ComponentBase
    {
        #region Fields
        /// <summary>
        /// Holds the cascading value; only a FlexChart parent makes Chart non-null and registers
        /// this marker.
        /// </summary>
        private object parent;
        /// <summary>
        /// One shared generator for all markers, so ids differ between markers built in the same
        /// process.
        /// </summary>
        private static Random rnd = new Random();
        internal string id;
        private LineMarkerInteraction interaction;
        protected double hp;
        protected double vp;
        private string lineStyle="stroke-width:0.5";
        private LineMarkerAlignment alignment = LineMarkerAlignment.Auto;
        #endregion

        public LineMarker()
        {
            // Random suffix keeps the SVG ids of several markers on one page apart; two markers
            // can still draw the same number.
            id = rnd.Next().ToString();
        }

        #region Properties
        /// <summary>
        /// Gets or sets the type of the line marker (vertical, horizontal, both).
        /// </summary>
        [Parameter]
        public LineMarkerLines Lines { get; set; }

        /// <summary>
        /// Gets or sets the position of the line marker along the vertical axis.
        /// </summary>
        /// <remarks>
        /// You must explicitly specify the position when <b>Interaction</b> property is set to <see cref="LineMarkerInteraction.None"/>.
        /// The values should be between 0.0 and 1.0.
        /// </remarks>
        [Parameter]
        public double VerticalPosition
        {
            get
            {
                return vp;
            }
            set
            {
                vp = value;
            }
        }

        /// <summary>
        /// Gets or sets the position of the line marker along the horizontal axis.
        /// </summary>
        /// <remarks>
        /// You must explicitly specify the position when <b>Interaction</b> property is set to <see cref="LineMarkerInteraction.None"/>.
        /// The values should be between 0.0 and 1.0.
        /// </remarks>
        [Parameter]
        public double HorizontalPosition
        {
            get
            {
                return hp;
            }
            set
            {
                hp = value;
            }
        }

        /// <summary>
        /// Gets or sets the interaction of the marker with the mouse.
        /// </summary>
        /// <remarks>
        /// The default value is None. In such case, you must explicitly set the position of the line marker
        /// using the <see cref="HorizontalPosition"/> and <see cref="VerticalPosition"/> properties.
        /// </remarks>
        [Parameter]
        public LineMarkerInteraction Interaction
        {
            get { return interaction; }
            // Redraws only on a real change, so setting the same value again costs no render.
            set
            {
                if (interaction != value)
                {
                    interaction = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the label with respect to the rendering position of the line marker.
        /// </summary>
        /// <remarks>The default value is Auto.</remarks>
        [Parameter]
        public LineMarkerAlignment Alignment
        {
            get { return alignment; }
            set
            {
                if (alignment != value)
                {
                    alignment = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the content of the label.
        /// </summary>
        [Parameter]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the style to parse the line style string to a ChartStyle object.
        /// This ChartStyle object is then merged with the style of the parent Chart object.
        /// Then it will be used as the ChartStyle object for the LineMarker.
        /// </summary>
        [Parameter]
        public string LineStyle
        {
            get
            {
                return lineStyle;
            }
            set
            {
                if(lineStyle != value)
                {
                    lineStyle = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing until the marker has been attached to a FlexChart.
        /// </summary>
        private void Invalidate()
        {
            this.Chart?.Redraw();
        }
        #endregion

        #region Non-public things
        /// <summary>
        /// Renders the line marker.
        /// </summary>
        /// <param name="e">Render engine.</param>
        internal void Render(IRenderEngine e)
        {
            var svgEngine = e as SvgRenderEngine;
            // Render assumes the SVG engine; with any other engine the id and data attributes
            // below cannot be written.
            var svgre = (e as SvgRenderEngine)!;
            var plotRect = this.Chart.PlotRect;
            // Position is a fraction of the plot area: with Left 50, Width 400 and
            // HorizontalPosition 0.25, cx is 150.
            double cx = plotRect.Left + plotRect.Width * HorizontalPosition;

            // LineStyle is parsed against the chart style, so keys it leaves out come from the
            // chart.
            var style = ChartStyle.Parse(LineStyle,Chart.chartStyle);
            e.SetStroke(style.Stroke);
            e.SetStrokeThickness(style.StrokeWidth);

            if (Lines == LineMarkerLines.Both || Lines == LineMarkerLines.Vertical)
            {
                e.DrawLine(cx, plotRect.Top, cx, plotRect.Bottom);
                // Tags the element just drawn, so this must directly follow DrawLine.
                svgre._lastElement.SetAttributeValue("id", "lm_vl" + id);
            }

            // cy is worked out even when no horizontal line is drawn, because the div below always
            // carries it.
            double cy = plotRect.Top + plotRect.Height * VerticalPosition;
            if (Lines == LineMarkerLines.Both || Lines == LineMarkerLines.Horizontal)
            {
                e.DrawLine(plotRect.Left, cy, plotRect.Right, cy);
                svgre._lastElement.SetAttributeValue("id", "lm_hl" + id);
            }

            // The div carries interaction mode, pixel position and alignment as data attributes
            // for the client side.
            XElement fo = svgEngine.DrawDiv("lm_fo" + id);
            fo.SetAttributeValue("data-interaction", Interaction);
            fo.SetAttributeValue("data-x", cx);
            fo.SetAttributeValue("data-y", cy);
            fo.SetAttributeValue("data-align", (int)Alignment);

            // Clears stroke and fill so later drawing does not inherit the marker style.
            e.SetStroke(null);
            e.SetFill(null);
        }

        [CascadingParameter]
        private object Parent
        {
            get
            {
                return parent;
            }
            set
            {
                // Registers only on a change of parent, so the same parent is not added to Markers
                // twice.
                if (parent != value)
                {
                    parent = value;
                    var chart = parent as FlexChart;
                    if(chart != null)
                    {
                        chart.Markers.Add(this);
                    }
                }
            }
        }

        public FlexChart Chart
        {
            get
            {
                return parent as FlexChart;
            }
        }
        #endregion

        /// <summary>
        /// Clamps both fractions to 0..1, so (1.3, -0.2) becomes (1.0, 0.0) and the marker stays
        /// inside the plot area.
        /// </summary>
        internal void SetPosition(double x,double y)
        {
            if (x < 0.0)
                x = 0.0;
            else if (x > 1.0)
                x = 1.0;
            if (y < 0.0)
                y = 0.0;
            else if (y > 1.0)
                y = 1.0;
            hp= x;
            vp = y;
        }
    }
}
