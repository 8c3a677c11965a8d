using C1.FlexMap;

namespace C1.Win.Map
{
  /// <summary>
  /// Provides a polygon element to be added to the <see cref="VectorLayer"/>.
  /// </summary>
  public class VectorPolygon : VectorItem
  {
    /// <summary>
    /// Gets the type of this vector element.
    /// </summary>        
    public override VectorType Type
    {
      // Identifies the item as a polygon. This class adds nothing else to VectorItem.
      get { return VectorType.Polygon; }
    }
  }
}
