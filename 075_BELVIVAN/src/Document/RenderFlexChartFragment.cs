/*
 * Draws a chart in a fragment's content area and maps hit tests onto it. Drawing moves the
 * graphics transform to the drawing origin so the chart draws at its own origin with the drawing
 * size, then restores the transform. Hit testing converts the page point to content-relative
 * pixels and, when the chart reports a Series, passes that series' hyperlink to the hit info.
 */
using System;
using System.ComponentModel;
using System.Windows;
using BELVIVAN.Document.FlexChart;
using BELVIVAN.Document.Util;

#nullable disable
namespace BELVIVAN.Document
{
  /// <summary>
  /// Represents a <see cref="RenderFragment"/> that contains a <see cref="RenderFlexChart"/>.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RenderFlexChartFragment : RenderFragment
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RenderFlexChartFragment"/> class.
    /// </summary>
    /// <param name="renderObject">The <see cref="RenderFlexChart"/> that contains this instance.</param>
    public RenderFlexChartFragment(RenderFlexChart renderObject)
      : base(renderObject)
    {
    }

    #region hit test
    internal protected override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
    {
      ChartBase chart = RenderObject.Chart;

      if (chart != null)
      {
        Rect rect = GetContentBounds();
        rect.X += xOffs;
        rect.Y += yOffs;

        Rect clipRect = clipRectPage;
        clipRect.Intersect(rect);

        // Inside the clipped content, the fragment claims the hit even when no series is hit, and
        // the base hit test is skipped.
        if (clipRect.Contains(ptPage))
        {
          UnitTypeEnum pageUnits = Document.MeasurementUnits;
          Rect r = tmc.ToPixels(rect, pageUnits);
          Point pt = tmc.ToPixels(ptPage, pageUnits);

          // The chart takes points in pixels relative to the content's top-left.
          C1.Chart.HitTestInfo info = chart.HitTest(pt.X - r.X, pt.Y - r.Y);
          hti.Fragment = this;

          if (info != null && info.Series != null)
          {
            Series series = info.Series as Series;
            if (series != null)
            {
              hti.Hyperlink = series.Hyperlink;
            }
          }
          
          return;
        }
      }

      base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
    }
    #endregion hit test

    #region rendering
    protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      if (fdp.ContentBoundsPx.IsEmpty)
        return;

      using (graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))
      {
        // The translation is composed before the existing transform, so the chart's coordinates
        // are shifted first and then mapped by the previous matrix.
        System.Windows.Media.Matrix prevMatrix = graphics.Transform;
        System.Windows.Media.Matrix m = System.Windows.Media.Matrix.Identity;
        m.OffsetX += fdp.DrawingBoundsPx.X;
        m.OffsetY += fdp.DrawingBoundsPx.Y;
        m = System.Windows.Media.Matrix.Multiply(m, prevMatrix);
        graphics.Transform = m;

        RenderObject.Chart.Draw(graphics, fdp.DrawingBoundsPx.Width, fdp.DrawingBoundsPx.Height);
        // Restores the previous transform before the clip is released.
        graphics.Transform = prevMatrix;
      }
    }
    #endregion rendering

    public override RenderFragment CreateSame()
    {
      return new RenderFlexChartFragment(RenderObject);
    }

    #region object model
    /// <summary>Gets the <see cref="RenderFlexChart"/> that contains this instance.</summary>
    public new RenderFlexChart RenderObject
    {
      get { return (RenderFlexChart)base.RenderObject; }
    }
    #endregion object model
  }
}
