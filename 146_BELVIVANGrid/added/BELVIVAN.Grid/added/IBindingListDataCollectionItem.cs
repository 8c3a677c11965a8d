// Written from its callers in the WPF Gantt view (part 219): the item of a row bound to a binding list, which gives
// the list's own item. No part holds it. The view names it from its own namespace (BELVIVAN.GanttView) without
// importing the grid's, so it stands in the root namespace BELVIVAN.
namespace BELVIVAN
{
    /// <summary>
    /// A row's data item that stands for an item of a bound binding list.
    /// </summary>
    public interface IBindingListDataCollectionItem
    {
        /// <summary>
        /// Gets the binding list's item.
        /// </summary>
        object Item { get; }
    }
}
