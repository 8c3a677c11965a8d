/*
 * Removes the SelectionMode entry from a designer's property dictionary, dropping it from the
 * design-time properties.
 */
using System.Collections;

namespace C1.Win.C1Schedule.Design
{
    internal class DesignPropertyFilter
    {
        public void RemoveSelectionMode(IDictionary properties)
        {
            properties.Remove("SelectionMode");
        }
    }
}
