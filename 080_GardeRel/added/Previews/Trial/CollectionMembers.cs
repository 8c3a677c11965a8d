// AddRange on the collections the previews' designer code fills in one call (the schedule's work days and print
// styles, the radial menu's items), which the built libraries (081, 111) declare without it (written from the
// callers; C# extension members): the items are added in order, as each collection's Add adds one.
using System.Collections.Generic;

namespace GardeRel
{
    public static class CollectionMembers
    {
        extension<T>(ICollection<T> collection)
        {
            public void AddRange(IEnumerable<T> items)
            {
                foreach (T item in items)
                    collection.Add(item);
            }
        }
    }
}
