// Members of the element view that the schedule's view (081) overrides, which no part holds.
using System.Windows.Forms;

namespace C1.Framework
{
    public partial class XView
    {
        /// <summary>
        /// Handles a window scroll-bar message (WM_VSCROLL / WM_HSCROLL) of a view whose root is not a
        /// <see cref="ScrollablePanel"/>; a derived view moves its content. The base does nothing.
        /// </summary>
        protected virtual void HandleScrollMessage(Message m)
        {
        }
    }
}
