using System;
using System.Drawing;

namespace C1.Win.Map
{
  /// <summary>
  /// Contains information about the result of the hit test performed on the <see cref="C1Map"/> control.
  /// </summary>
  public class HitTestInfo
  {
    /// <summary>
    /// A vector hit records the layer that owns the vector; MapItem stays null.
    /// </summary>
    internal HitTestInfo(MapLayer layer, VectorItem vectorItem, Point point)
    {
      this.Type = HitTestType.VectorItem;
      this.Layer = layer;
      this.Vector = vectorItem;
      this.Point = point;
    }

    /// <summary>
    /// A map item hit leaves Layer and Vector null, so callers should check Type before reading
    /// them.
    /// </summary>
    internal HitTestInfo(MapVisualItem item, Point point)
    {
      this.Type = HitTestType.MapItem;
      this.MapItem = item;
      this.Point = point;
    }

    /// <summary>
    /// Gets the <see cref="HitTestType" /> that specifies whether a point is on a map item or a drawing vector.
    /// </summary>
    public HitTestType Type { get; private set; }
    /// <summary>
    /// Gets the <see cref="MapVisualItem" /> object at the tested point.
    /// </summary>
    public MapVisualItem MapItem { get; private set; }
    /// <summary>
    /// Gets the map layer at the tested point.
    /// </summary>
    public MapLayer Layer { get; private set; }
    /// <summary>
    /// Gets the <see cref="VectorItem" /> object at the tested point.
    /// </summary>
    public VectorItem Vector { get; private set; }
    /// <summary>
    /// Gets the client point at the tested point.
    /// </summary>
    public Point Point { get; private set; }
  }
}
