// Written for the build: the binding-list contract IndexedCollection<T> offers and BindingListViewImpl<T>
// reads its list through (no part holds it): a typed list that is also a sortable, filterable binding list.
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.LiveLinq
{
    public interface IC1BindingList<T> : IList<T>, IBindingListView
    {
    }
}
