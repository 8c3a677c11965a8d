namespace C1.Win.Map
{
  /// <summary>
  /// Provides a collection of <see cref="MapLegendItem"/> objects that will be displayed in the <see cref="C1Map"/> control.
  /// </summary>
  public class MapLegendItemsCollection : MapCollectionBase<MapLegendItem>
  {
    internal override MapLegendItem CreateNew()
    {
      // Gives AddNew on this collection a new item with default values and its style already
      // linked.
      return new MapLegendItem();
    }
  }
}
