#if WPF
namespace BELVIVAN.PropertyGrid
#else
namespace C1.Silverlight.PropertyGrid
#endif

{
   /// <summary>
  /// Provides the resources used by the property grid.
  /// </summary>
  public class PropertyGridResources : BELVIVAN.PropertyGrid.Resources.Resources
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGridResources"/> class.
    /// </summary>
    public PropertyGridResources()
    {
    }
  }
}
