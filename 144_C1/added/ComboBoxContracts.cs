// The combo box's item mode and the contracts its items, item collection and drop-down form read it
// through; no part holds them: written from their callers (C1ComboBox, ComboBoxItem, ComboBoxItemCollection,
// ComboDropDownForm).
using System.Windows.Forms;

namespace C1.Win.Input
{
    /// <summary>
    /// How the drop-down of a <see cref="C1ComboBox"/> shows its items.
    /// </summary>
    public enum ComboBoxItemMode
    {
        /// <summary>Items as text rows with their icons.</summary>
        Default,
        /// <summary>Items as text in a column.</summary>
        Text,
        /// <summary>Items as text with icons in a column.</summary>
        TextIcon,
        /// <summary>Items as menu rows.</summary>
        Menu,
        /// <summary>Items as one-column HTML.</summary>
        Html,
        /// <summary>Items as multi-column HTML built from a pattern.</summary>
        HtmlPattern,
    }

    /// <summary>
    /// The combo box as its items and drop-down form see it.
    /// </summary>
    internal interface IComboBox
    {
        ComboBoxItemCollection Items { get; }
        ImageList ItemsImageList { get; }
        int ItemHeight { get; }
        int DropDownWidth { get; }
        int MaxDropDownItems { get; }
        bool ShowTooltip { get; }
    }

    /// <summary>
    /// Marks the combo box's item collection.
    /// </summary>
    internal interface IComboBoxCollectionExtended
    {
    }
}
