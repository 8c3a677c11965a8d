/*
 * Canvas that draws a chart during arrange, using a canvas-based or Direct2D engine chosen from
 * the chart's RenderMode. Drawing runs only when the size changed or Dirty is set, and follows the
 * order SetCanvas, BeginDraw, the chart renderer, then EndDraw. Switching RenderMode drops the old
 * engine, disposes its helper and clears the children before a new pair is built.
 */
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents a <see cref="Canvas"/> for <see cref="BELVIVAN.Chart.FlexChart"/> and <see cref="BELVIVAN.Chart.FlexPie"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderCanvas : Canvas
    {
        internal ChartRenderer ChartRenderer
        {
            get;
            set;
        }

        internal C1.Chart.IChart Chart
        {
            get;
            set;
        }

        internal bool Dirty { get; set; }

        /// <summary>
        /// Size of the last completed draw; it is Size.Empty before the first draw and again after
        /// an unload, so a real arrange size never matches it then.
        /// </summary>
        Size last = Size.Empty;
        RenderHelper renderHelper;
        RenderMode currentRenderMode;
        /// <summary>
        /// engine and renderHelper always refer to the same object, created together for the
        /// current mode.
        /// </summary>
        IRenderEngine engine;
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderCanvas"/> class.
        /// </summary>
        public RenderCanvas()
        {
            Unloaded += RenderCanvas_Unloaded;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (arrangeSize != last || Dirty)
            {
                if (ChartRenderer != null && this.Chart != null)
                {
                    var mode = (Chart as FlexChart).RenderMode;
                    // currentRenderMode starts as the enum's zero value, so the first arrange
                    // enters this reset branch only when the chart's mode differs from that.
                    if (currentRenderMode != mode)
                        // reset engine and helper if RenderMode has been change
                    {
                        currentRenderMode = mode;
                        engine = null;
                        if (renderHelper != null)
                        {
                            renderHelper.Dispose();
                            renderHelper = null;
                        }
                        Children.Clear();
                    }

                    if (engine == null || renderHelper == null)
                    {
                        switch (mode)
                        {
                            case RenderMode.Default:
                                var e = new CanvasRenderEngine();
                                engine = e;
                                renderHelper = e;
                                break;

                            case RenderMode.Direct2D:
                                var de = new Direct2DRenderEngine(false);
                                engine = de;
                                renderHelper = de;
                                break;
                        }
                    }

                    // The helper must target this canvas and begin a draw session before the chart
                    // renderer issues drawing calls, and EndDraw closes that session.
                    renderHelper.SetCanvas(this);
                    renderHelper.BeginDraw(true, Background, arrangeSize);
                    ChartRenderer.RenderChart(Chart, engine, arrangeSize.Width, arrangeSize.Height);
                    renderHelper.EndDraw();
                    last = arrangeSize;
                }
                Dirty = false;
            }
            return base.ArrangeOverride(arrangeSize);
        }
        private void RenderCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes and disposes on the first unload only. A reload redraws on the next
            // arrange with the same helper, which rebuilds what Dispose released.
            Unloaded -= RenderCanvas_Unloaded;
            if (renderHelper != null)
            {
                renderHelper.Dispose();
                // Clearing last makes the next arrange draw again even at the same size.
                last = Size.Empty;
            }
        }
    }
}
