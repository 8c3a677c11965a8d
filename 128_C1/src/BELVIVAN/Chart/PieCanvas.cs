/*
 * Two canvases that draw their content during arrange, each through its own canvas render engine.
 * A redraw happens only when the arranged size differs from the last drawn size or Dirty is set;
 * the base Canvas then arranges the children that the drawing produced.
 */
using C1.Chart;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents a <see cref="Canvas"/> for <see cref="BELVIVAN.Chart.FlexPie"/> and <see cref="BELVIVAN.Chart.Funnel"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PieCanvas : Canvas
    {
        internal PieRenderer PieRenderer
        {
            get;
            set;
        }

        internal IPieChart Chart
        {
            get;
            set;
        }

        internal bool Dirty { get; set; }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // last starts as Size.Empty, so the first arrange always draws, and setting Dirty
            // forces a redraw at an unchanged size.
            if (arrangeSize != last || Dirty)
            {
                if (PieRenderer != null && Chart != null)
                {
                    engine.SetCanvas(this);
                    // Sizes are truncated to whole pixels, so a width of 300.7 renders as 300.
                    PieRenderer.Render(engine, (int)arrangeSize.Width, (int)arrangeSize.Height);
                    // last changes only when drawing happened, so an arrange without a renderer or
                    // chart leaves the next size change able to draw.
                    last = arrangeSize;
                }
                // Dirty is cleared even when nothing could be drawn.
                Dirty = false;
            }
            return base.ArrangeOverride(arrangeSize);
        }
        Size last = Size.Empty;
        CanvasRenderEngine engine = new CanvasRenderEngine();
    }

    /// <summary>
    /// A base <see cref="Canvas"/> type for <see cref="C1.Chart.Map.Choropleth"/> and <see cref="C1.Chart.Map.SymbolMap"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderCanvasBase : Canvas
    {
        internal IRenderer Renderer
        {
            get;
            set;
        }

        internal bool Dirty { get; set; }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (arrangeSize != last || Dirty)
            {
                if (Renderer != null)
                {
                    engine.SetCanvas(this);
                    Renderer.Render(engine, (int)arrangeSize.Width, (int)arrangeSize.Height);
                    last = arrangeSize;
                }
                Dirty = false;
            }
            return base.ArrangeOverride(arrangeSize);
        }
        Size last = Size.Empty;
        CanvasRenderEngine engine = new CanvasRenderEngine();
    }
}
