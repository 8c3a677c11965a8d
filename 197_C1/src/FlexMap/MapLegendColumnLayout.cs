/*
 * Lays legend rows out as a table whose column widths are the widest cell in each column. The
 * private Measure sizes cells without limits and collects the widths. The public Measure and
 * Arrange both call it first, then walk the rows top to bottom against the available height. Rows
 * that do not fit are marked hidden, and fit is reported through the out flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendColumnLayout : IMapLegendLayout
  {
    private readonly MapLegend _legend;
    private readonly IEnumerable<MapLegendRow> _rows;
    public MapLegendColumnLayout(MapLegend legend, IEnumerable<MapLegendRow> rows)
    {
      this._legend = legend;
      this._rows = rows;
    }

    private IEnumerable<MapLegendRow> LegendRows
    {
      get { return _rows; }
    }

    /// <summary>
    /// The column count comes from the first row. Measuring stops after the first row that pushes
    /// the total height past the constraint, so that row is still measured. Returns null when there
    /// are no rows.
    /// </summary>
    private double[] Measure(IMapDevice device, Size constraints)
    {
      Size avaliableSize = new Size(double.MaxValue, double.MaxValue);
      Size remainingSize = constraints;
      double[] columnWidths = null;
      foreach (var legendRow in this.LegendRows)
      {
        if (columnWidths == null)
        {
          columnWidths = new double[legendRow.Cells.Count];
        }
        double rowHeight = 0;
        foreach (var cell in legendRow.Cells.Select((c, i) => new { Item = c, Index = i }))
        {
          Size cellSize = cell.Item.Measure(device, avaliableSize);
          columnWidths[cell.Index] = Math.Max(columnWidths[cell.Index], cellSize.Width);
          rowHeight = Math.Max(rowHeight, cellSize.Height);
        }
        remainingSize = new Size(remainingSize.Width, remainingSize.Height - rowHeight);
        if (remainingSize.Height < 0)
        {
          break;
        }
      }
      return columnWidths;
    }

    public Size Measure(IMapDevice device, Size constraints, out bool isFit)
    {
      double[] columnWidths = this.Measure(device, constraints);
      isFit = true;
      Size remainingSize = constraints;
      // Width is the sum of the column widths, capped at the constraint.
      double width = Math.Min(columnWidths == null ? 0 : columnWidths.Sum(), constraints.Width);
      double height = 0;
      // Heights come from each row's MeasuredSize, read after the cell measuring above.
      foreach (var rowHeight in this.LegendRows.Select(item => item.MeasuredSize.Height))
      {
        remainingSize = new Size(remainingSize.Width, remainingSize.Height - rowHeight);
        if (remainingSize.Height < 0)
        {
          isFit = false;
          break;
        }
        height += rowHeight;
      }
      // On overflow the full constraint height is reported, not the partial sum.
      return new Size(Math.Min(width, constraints.Width), isFit ? height : constraints.Height);
    }

    public void Arrange(IMapDevice context, Rect bounds, out bool isFitted)
    {
      double x = bounds.X;
      double y = bounds.Y;
      double width = bounds.Width;
      double height = bounds.Height;
      double[] columnWidths = this.Measure(context, new Size(width, height));
      isFitted = true;
      bool exceeded = false;
      foreach (var row in this.LegendRows)
      {
        // Once one row has overflowed, this and every later row are hidden and not arranged.
        row.IsHidden = exceeded;
        if (!exceeded)
        {
          Size rowSize = row.MeasuredSize;
          double xOffset = x;
          double yOffset = y;
          double actualWidth = 0;
          double actualHeight = rowSize.Height;
          double remainingWidth = width;
          foreach (var cell in row.Cells.Select((c, i) => new { Item = c, Index = i }))
          {
            // A cell's width is its column width capped by what is left of the row. Cells past the
            // right edge get zero or negative widths.
            double cellWidth = Math.Min(columnWidths[cell.Index], remainingWidth);
            double cellHeight = actualHeight;
            Rect bounds1 = new Rect(xOffset, yOffset, cellWidth, cellHeight);
            cell.Item.Arrange(context, bounds1);
            xOffset += cellWidth;
            actualWidth += cellWidth;
            remainingWidth -= cellWidth;
          }
          // A row taller than the remaining height is hidden, and isFitted is cleared. Only rows
          // that fit are arranged and use up height.
          row.IsHidden = exceeded = actualHeight > height;
          if (exceeded)
          {
            isFitted = false;
          }
          else
          {
            row.Arrange(context, new Rect(x, y, actualWidth, actualHeight));
            y += actualHeight;
            height -= actualHeight;
          }
        }
      }
    }
  }
}
