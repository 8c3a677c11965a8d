using System;
using C1.Win.TreeView.Localization;
using C1.Win.TreeView.Styles;

namespace C1.Win.TreeView
{
    // ---------------------------------------- C1CheckListEventArgs ----------------------------------------------

    /// <summary>
    /// Provides data for the <see cref="C1CheckList.ItemChecked"/> event.
    /// </summary>
    public class C1CheckListEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckListEventArgs"/> class.
        /// </summary>
        /// <param name="item">The <see cref="C1CheckListItem"/> that event occurs for.</param>
        public C1CheckListEventArgs(C1CheckListItem item)
        {
            // The item is stored as passed, with no null check.
            Item = item;
        }

        /// <summary>
        /// Gets a check list item that occurred for.
        /// </summary>
        public C1CheckListItem Item { get; }
    }

    // ---------------------------------------- C1CheckListItemStylesEventArgs ----------------------------------------------

    /// <summary>
    ///  Provides data for the events that set styles of check list item, specified by index.
    /// </summary>
    public class C1CheckListItemStylesEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckListItemStylesEventArgs"/> for specific check list item.
        /// </summary>
        /// <param name="item">The <see cref="C1CheckListItem"/> that event occurs for.</param>
        public C1CheckListItemStylesEventArgs(C1CheckListItem item)
        {
            // This public constructor leaves ItemStyles null. Only the internal constructor fills
            // it.
            Item = item;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckListItemStylesEventArgs"/> with <see cref="TreeNodeCellStyles"/> and <see cref="C1CheckListItem"/>.
        /// </summary>
        /// <param name="e">The <see cref="C1TreeViewNodeStylesEventArgs"/> instance containing event data.</param>
        /// <param name="item">The <see cref="C1CheckListItem"/> that event occurs for.</param>
        internal C1CheckListItemStylesEventArgs(C1TreeViewNodeStylesEventArgs e, C1CheckListItem item)
            : this(item)
        {
            // Built from the NodeStyles of the tree-view styles event that this check-list event
            // is raised for.
            ItemStyles = new CheckListItemStyles(e.NodeStyles);
        }

        /// <summary>
        /// Gets the <see cref="CheckListItemStyles"/> that allows customize
        /// the style elements (colors, alignment, border, etc.) of check list item.
        /// </summary>
        [C1Description("CheckListItemStyles.ItemStyles", "Gets the item styles of C1CheckList control.")]
        public CheckListItemStyles ItemStyles { get; internal set; }

        /// <summary>
        /// Gets a check list item that occurred for.
        /// </summary>
        public C1CheckListItem Item { get; }
    }
}
