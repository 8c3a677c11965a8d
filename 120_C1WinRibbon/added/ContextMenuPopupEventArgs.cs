// The arguments of the newer edition's C1Ribbon.ContextMenuPopup, in no part; written from their caller, the newer
// context-menu holder (src/XRibbonContextMenuHolder.cs): it creates them for the item right-clicked (or none), at the
// click position, telling whether the ribbon's own ContextMenuItems are to be shown, and reads back whether a handler
// cancelled the menu or asked for the ribbon's own items instead of the built-in menu.
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Provides data for the <see cref="C1Ribbon.ContextMenuPopup"/> event.
    /// </summary>
    public class ContextMenuPopupEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuPopupEventArgs"/> class.
        /// </summary>
        /// <param name="component">The ribbon item or group the menu is shown for, or null.</param>
        /// <param name="position">The position of the click.</param>
        /// <param name="useCustomMenu">True when the ribbon's own ContextMenuItems are shown.</param>
        public ContextMenuPopupEventArgs(Component component, Point position, bool useCustomMenu)
        {
            Component = component;
            Position = position;
            UseCustomMenu = useCustomMenu;
        }

        /// <summary>
        /// Gets the ribbon item or group the menu is shown for, or null for the ribbon itself.
        /// </summary>
        public Component Component { get; private set; }

        /// <summary>
        /// Gets the position of the click.
        /// </summary>
        public Point Position { get; private set; }

        /// <summary>
        /// Gets or sets whether the ribbon's own ContextMenuItems are shown instead of the built-in menu.
        /// </summary>
        public bool UseCustomMenu { get; set; }
    }

    public partial class C1Ribbon
    {
        /// <summary>
        /// Raises ContextMenuPopup with the arguments of the newer edition, which handlers may change.
        /// </summary>
        internal void RaiseContextMenuPopup(ContextMenuPopupEventArgs e)
        {
            if (!IsDisposed)
                OnContextMenuPopup(e);
        }
    }
}
