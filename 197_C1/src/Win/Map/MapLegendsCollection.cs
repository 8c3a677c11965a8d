namespace C1.Win.Map
{
    /// <summary>
    /// Provides a collection of <see cref="MapLegend"/> objects that will be displayed in the <see cref="C1Map"/> control.
    /// </summary>
  public class MapLegendsCollection : MapCollectionBase<MapLegend>
  {
    internal override MapLegend CreateNew()
    {
      // Gives AddNew on this collection a fresh legend with its title and items already linked to
      // it.
      return new MapLegend();
    }
  }
}
