/*
 * Supplies item-building inputs: the HTML pattern and its resolved form, item mode, right-to-left
 * flag, image list, item height and the item list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Input.Views
{
    internal interface IComboBoxItemsFactoryHolder
    {
        string HtmlPattern { get; }
        ComboBoxItemMode ItemMode { get; }

        bool IsRtl { get; }

        ImageList ItemsImageList { get; }

        int ItemHeight { get; }

        string GetActualHtmlPattern();

        List<ComboBoxItem> GetItems();
    }
}
