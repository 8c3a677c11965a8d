// The newer context-menu holder (src/XRibbonContextMenuHolder.cs) builds in place of 202's copy (left out of the step):
// it also raises the ribbon's ContextMenuPopup for the built-in menu of an item, where the handler may cancel the menu or
// show the ribbon's own ContextMenuItems instead. 202's control (C1Ribbon.ShowContextMenu) shows the user menu without
// naming an item; that call is served here.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal partial class XRibbonContextMenuHolder
    {
        /// <summary>
        /// Shows the ribbon's ContextMenuItems at the given point, or centred on the given control, for no particular item.
        /// </summary>
        internal void ShowUserContextMenu(Control centeredRelativeTo, Point clickPosition, bool rtl)
        {
            ShowUserContextMenu(centeredRelativeTo, null, clickPosition, rtl);
        }
    }
}
