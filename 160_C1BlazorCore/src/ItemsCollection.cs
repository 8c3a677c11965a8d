using C1.DataCollection;

namespace C1.Blazor.Core
{
  /// <summary>
  /// Represents a collection of elements.
  /// </summary>
  public class ItemsCollection : C1DataCollectionList<object>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ItemsCollection"/> class.
    /// </summary>
    /// <param name="collection">The data collection to wrap.</param>
    protected ItemsCollection(IDataCollection<object> collection) : base(collection)
    {
    }

  }
}
