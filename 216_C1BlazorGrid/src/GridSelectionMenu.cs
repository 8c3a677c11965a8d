using System.Collections.Generic;
using C1.Blazor.Menu;

namespace C1.Blazor.Grid
{
    public class GridSelectionMenu
    {
        /// <summary>
        /// Only the library creates this menu. Callers fill Items, which starts empty.
        /// </summary>
        internal GridSelectionMenu()
        {
            Items = new List<C1MenuItem>();
        }

        /// <summary>
        /// Gets a list of C1MenuItems that should be contained in selection menu.
        /// </summary>
        public List<C1MenuItem> Items { get; private set; }
    }
}
