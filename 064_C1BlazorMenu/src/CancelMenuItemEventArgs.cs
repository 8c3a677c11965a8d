/*
 * Cancelable event data that carries the menu item involved.
 */
using System.ComponentModel;

namespace C1.Blazor.Menu
{
    public class CancelMenuItemEventArgs : CancelEventArgs
    {
        public C1MenuItem MenuItem { get; set; }
    }
}
