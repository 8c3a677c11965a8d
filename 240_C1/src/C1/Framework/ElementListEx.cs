using C1.Framework.Accessibility;
using System.Collections.Generic;
using System.Linq;

namespace C1.Framework
{
    internal static class ElementListEx
    {
        #region Accessebility

        /// <summary>
        /// Returns the child elements list.
        /// </summary>
        /// <param name="elementList">ElementList.</param>
        /// <returns>List of elements.</returns>
        internal static List<IAccessibleElement> GetAccessibleChildren(this ElementList elementList)
        {
            // Null entries and hidden elements are dropped, and visible elements that don't
            // implement IAccessibleElement are skipped. An empty list results when none qualify.
            return elementList.Cast<Element>().Where(x => x != null && x.Visible).OfType<IAccessibleElement>().ToList();
        }
        #endregion
    }
}
