/*
 * Returns, as a new list, the visible and non-null elements of an ElementList that implement
 * IAccessibleElement.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Input.Pickers
{
    internal static class ElementListEx
    {
        internal static List<IAccessibleElement> GetAccessibleChildren(this ElementList elementList)
        {
            // Nulls and hidden elements are removed before the OfType filter keeps only accessible
            // ones.
            return elementList.Cast<Element>().Where(x => (x != null) && x.Visible).OfType<IAccessibleElement>().ToList();
        }
    }
}
