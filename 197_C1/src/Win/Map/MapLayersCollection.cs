/*
 * Keeps each layer's ParentMap set to the map that owns this collection: inserted layers get the
 * map after the base hooks them to notifications, while removed or cleared layers get null.
 */
using System;

namespace C1.Win.Map
{
  /// <summary>
  /// Represents collection of <see cref="MapLayer"/>.
  /// </summary>
  public class MapLayersCollection : MapCollectionBase<MapLayer>
  {
    private readonly C1Map _map;

    internal MapLayersCollection(C1Map map)
    {
      _map = map;
    }

    internal override MapLayer CreateNew()
    {
      // AddNew calls CreateNew, so on this collection AddNew always throws.
      throw new NotSupportedException();
    }

    internal override void OnInsertComplete(int index, MapLayer item)
    {
      base.OnInsertComplete(index, item);
      item.ParentMap = _map;
    }

    internal override void OnRemove(int index, MapLayer item)
    {
      base.OnRemove(index, item);
      item.ParentMap = null;
    }

    internal override void OnClear()
    {
      base.OnClear();
      // This runs before the list is emptied, so the layers are still here to detach.
      foreach (MapLayer layer in this)
      {
        layer.ParentMap = null;
      }
    }
  }
}
