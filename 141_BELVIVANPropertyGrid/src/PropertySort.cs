#if WPF
namespace BELVIVAN.PropertyGrid
#else
namespace C1.Silverlight.PropertyGrid
#endif
{
  /// <summary>
  /// Indicates the sorting method (for example, by alphabet) for a set of properties.
  /// </summary>
  public enum PropertySort
  {
    /// <summary>
    /// Do no sorting. The properties are listed in the order 
    /// they are added to the <see cref="BELVIVAN.PropertyGrid.PropertyGrid"/> control.
    /// </summary>
    NoSort,

    /// <summary>
    /// Sort the properties alphabetically.
    /// </summary>
    Alphabetical,

    /// <summary>
    /// Group the properties by category. 
    /// Additionally, use the default property order within each category.
    /// </summary>
    Categorized,

    /// <summary>
    /// Group the properties by category. 
    /// Alphabetically sort the properties within each category.
    /// </summary>
    CategorizedAlphabetical,

    /// <summary>
    /// Group the properties by category.
    /// Additionally, use custom order within each category specified by using 
    /// <see cref="PropertyAttribute.Order"/>.
    /// </summary>
    CategorizedCustom,

    /// <summary>
    /// Use custom order for properties. 
    /// Do not group the properties into categories.
    /// Additionally, use custom order specified by using <see cref="PropertyAttribute.Order"/>.
    /// </summary>
    Custom,
  }
}
