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

    public partial class XViewLight
    {
        /// <summary>
        /// True clicks a pressed element that is no button before its release, as a control raises Click before MouseUp (an
        /// appointment's click on the release that ends its drag finds the drag going and starts no in-place editing).
        /// </summary>
        protected virtual bool ClicksBeforeRelease => false;
    }
}
