/*
 * Paints the color bar of a color axis by splitting the axis rectangle into equal slices, one for
 * each pair of adjacent colors of a gradient scale, and filling each slice with a linear gradient
 * between that pair. The axis supplies the scale, the geometry and the brush, and OnRendering
 * returns true on every path.
 */
namespace C1.Chart
{
    internal class ColorAxisRenderer
    {
        private IColorAxis ax;

        public ColorAxisRenderer(IColorAxis ax)
        {
            this.ax = ax;
        }

        public bool OnRendering(IRenderEngine engine)
        {
            var scale = ax.GetScale() as GradientColorScaleBase;
            var colors = scale != null ? scale.GetColors() : null;
            // Fewer than two colors give no slice, so nothing is drawn; a scale that is not a
            // GradientColorScaleBase, such as a discrete one, is skipped the same way.
            if (colors != null && colors.Count > 1)
            {
                var r = ax.Rect;
                var n = colors.Count - 1;
                // h is the gap in pixels between the axis edge and the bar, so the bar is
                // TickLength - h thick; with the ColorAxis TickLength of 12 that is 8.
                var h = 4;
                for (int i = 0; i < n; i++)
                {
                    if (ax.AxisType == AxisType.X)
                    {
                        // si is the slot that segment i occupies; with 3 colors (n = 2) and
                        // Reversed set, segment 0 goes to slot 1, the right half.
                        var si = ax.Reversed ? n - 1 - i : i;
                        var r1 = ax.Position == Position.Bottom ?
                            new _Rect(r.Left + si * r.Width / n, r.Top + h, r.Width / n, ax.TickLength - h) :
                            new _Rect(r.Left + si * r.Width / n, r.Bottom - ax.TickLength, r.Width / n, ax.TickLength - h);
                        // Reversing also flips the gradient direction, so colors[i] stays at the
                        // end of the slice nearer its neighbouring segment.
                        var pt1 = ax.Reversed ? new _Point(1,0) : new _Point(0,0);
                        var pt2 = ax.Reversed ? new _Point(0,0) : new _Point(1,0);
                        var brush = ax.CreateGradientBrush(colors[i], colors[i + 1], pt1, pt2, r1);
                        engine.SetFill(brush);
                        engine.SetStroke(null);
                        engine.DrawRect(r1.Left, r1.Top, r1.Width, r1.Height);
                    }
                    else
                    {
                        // Vertical bars run bottom-up, so unreversed segment 0 takes the bottom
                        // slot n - 1, and pt1 (0,1) puts colors[i] at the slice's lower edge.
                        var si = ax.Reversed ? i : n - 1 - i;
                        var r1 = ax.Position == Position.Right ?
                            new _Rect(r.Left + h, r.Top + si * r.Height / n, ax.TickLength - h, r.Height / n) :
                            new _Rect(r.Right - ax.TickLength, r.Top + si * r.Height / n, ax.TickLength - h, r.Height / n);
                        var pt1 = ax.Reversed ? new _Point(0,0) : new _Point(0,1);
                        var pt2 = ax.Reversed ? new _Point(0,1) : new _Point(0,0);
                        var brush = ax.CreateGradientBrush(colors[i], colors[i + 1], pt1, pt2, r1);
                        engine.SetFill(brush);
                        engine.SetStroke(null);
                        engine.DrawRect(r1.Left, r1.Top, r1.Width, r1.Height - 1);
                    }
                }
            }
            return true;
        }
    }
}
