// Members of the element view that the schedule's view (081) overrides, which no part holds.
using System.Windows.Forms;

namespace C1.Framework
{
    public partial class XView
    {
        /// <summary>
        /// Handles a window scroll-bar message (WM_VSCROLL / WM_HSCROLL) of a view whose root is not a
        /// <see cref="ScrollablePanel"/>; the base moves a root given a <see cref="ScrollSize"/> as the bar asks, as it
        /// moves a ScrollablePanel root (a derived view can move its content its own way).
        /// </summary>
        protected virtual void HandleScrollMessage(Message m)
        {
            if (Element != null && Element == _scrollSizeElement && !_settingScrollBars)
                OnScrollBar(m);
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
