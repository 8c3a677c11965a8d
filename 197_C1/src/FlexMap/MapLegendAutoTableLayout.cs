/*
 * Picks a legend table layout from the shape of the space given. A tall area uses the tall table,
 * and a wide or square area uses the wide table. Each layout is created on first use and reused
 * afterwards, so Measure and Arrange share state when the shape stays the same.
 */
using System;
using System.Collections.Generic;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal class MapLegendAutoTableLayout : IMapLegendLayout
  {
    private readonly MapLegend _legend;
    private readonly IEnumerable<MapLegendRow> _legendRows;
    private MapLegendWideTableLayout _wideTable;
    private MapLegendTallTableLayout _tallTable;

    public MapLegendAutoTableLayout(MapLegend legend, IEnumerable<MapLegendRow> legendRows)
    {
      if (legend == null)
      {
        throw new ArgumentNullException("legend");
      }
      if (legendRows == null)
      {
        throw new ArgumentNullException("legendRows");
      }
      _legend = legend;
      _legendRows = legendRows;
    }
    public Size Measure(IMapDevice device, Size constraints, out bool isFit)
    {
      return Layout(constraints).Measure(device, constraints, out isFit);
    }

    public void Arrange(IMapDevice device, Rect bounds, out bool isFit)
    {
      Layout(new Size(bounds.Width, bounds.Height)).Arrange(device, bounds, out isFit);
    }
    private IMapLegendLayout WideTableLayout
    {
      get { return _wideTable ?? (_wideTable = new MapLegendWideTableLayout(_legend, _legendRows)); }
    }
    private IMapLegendLayout TallTableLayout
    {
      get { return _tallTable ?? (_tallTable = new MapLegendTallTableLayout(_legend, _legendRows)); }
    }
    private IMapLegendLayout Layout(Size legendSize)
    {
      // Equal width and height select the wide layout.
      if (legendSize.Width < legendSize.Height)
      {
        return TallTableLayout;
      }
      else
      {
        return WideTableLayout;
      }
    }
  }
}
