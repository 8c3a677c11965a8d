// The panes read a row's task as the binding-list item its data item wraps (Util.GetRowBaseTask). The WPF grid built
// here does not wrap the items of a bound binding list (the task model): a row's data item is the task itself, which
// therefore gives itself as that item.
using BELVIVAN;

namespace C1.GanttView
{
    public abstract partial class BaseTask : IBindingListDataCollectionItem
    {
        object IBindingListDataCollectionItem.Item
        {
            get { return this; }
        }
    }
}
