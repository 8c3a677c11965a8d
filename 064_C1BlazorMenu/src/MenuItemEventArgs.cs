/*
 * Event data that carries the menu item involved.
 */
using System;

namespace C1.Blazor.Menu
{
    public class MenuItemEventArgs : EventArgs
    {
        public C1MenuItem MenuItem{ get; set; }
    }
}
