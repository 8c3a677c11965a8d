// Written from its callers: the WPF menu's item clicks (034's BELVIVAN.Menu: C1MenuItem.Click, C1Menu.ItemClick)
// hand the clicked item to 014's and 203's handlers as e.Source; no part holds the class.
using System;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Event data naming the element an event started from.
    /// </summary>
    public class SourcedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SourcedEventArgs"/> class.
        /// </summary>
        /// <param name="source">The element the event started from.</param>
        public SourcedEventArgs(object source)
        {
            Source = source;
        }

        /// <summary>
        /// Gets the element the event started from.
        /// </summary>
        public object Source { get; private set; }
    }
}
