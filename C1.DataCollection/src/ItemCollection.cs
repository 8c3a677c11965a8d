// Written for the build: the WinUI grid (163's FlexGrid.cs) names C1.DataCollection.ItemCollection in a using alias
// (over the XAML ItemCollection) and calls none of its members; no part holds it. A list of items over a data collection.
namespace C1.DataCollection
{
    public class ItemCollection : C1DataCollectionList<object>
    {
        public ItemCollection(IDataCollection<object> collection) : base(collection)
        {
        }
    }
}
