using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a menu that can be put in FlexGrid.
    /// </summary>
    public class GridSelectionMenu
    {
        internal GridSelectionMenu()
        {
            // Starts empty. The setter is private, so callers change the contents of the list
            // rather than replacing it.
            Items = new List<GridMenuItem>();
        }

        /// <summary>
        /// Gets or sets a list of menu items.
        /// </summary>
        public List<GridMenuItem> Items { get; private set; }
    }

    /// <summary>
    /// Represents a menu item.
    /// </summary>
    public class GridMenuItem
    {
        /// <summary>
        /// Creates menu item with specified text and action.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="action"></param>
        public GridMenuItem(string text, Func<object> action) : this(text, () => { action(); }) { }

        /// <summary>
        /// Creates menu item with specified text and action.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="action"></param>
        public GridMenuItem(string text, Action action)
        {
            Text = text;
            // Stored without a null check, so a null action is only detected when the item is
            // invoked.
            Clicking = action;
        }

        /// <summary>
        /// Gets or sets a icon of menu item.
        /// </summary>
        public IconElement Icon { get; set; }

        /// <summary>
        /// Gets or sets a text of menu item.
        /// </summary>
        public string Text { get; set; }

        internal Action Clicking { get; set; }
    }
}
