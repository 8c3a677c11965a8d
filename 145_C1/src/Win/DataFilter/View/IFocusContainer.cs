using System.Collections.Generic;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
    /// <summary>
    /// Provides a way to get a list of focusable elements related to this element.
    /// </summary>
    interface IFocusContainer
    {
        /// <summary>
        /// Gets a list of focusable elements related to this element.
        /// </summary>
        List<Element> GetFocusableElements();
    }
}
