/*
 * Declares the state a slicer reads: the item list, the header text, the flags for each part (as
 * the trailing notes say), the selection mode, the sort order and a format provider. It also
 * declares the commands for select-all, sort and multi-select toggles and for refreshing the data
 * source. Changed and the ShowValues events report updates.
 */
using C1.Win.TreeView;
using System;
using System.ComponentModel;
using System.Data.SqlClient;

#nullable disable

namespace C1.Win.FlexPivot.Internals
{
    internal interface ISlicerViewModel
    {
        /// <summary>
        /// A BindingList&lt;ItemModel&gt; is also an IBindingList, so it fits ISlicerView.Bind.
        /// </summary>
        BindingList<ItemModel> BindingSource { get; }

        string Text { get; } // Text

        bool ShowHeader { get; } // Header

        bool ShowMultiSelect { get; } // MultiSelect button

        bool ShowSort { get; } // Sort button

        bool ShowClear { get; } // Clear button

        bool ShowCheckBoxes { get; } // CheckBoxes

        bool ShowSelectAll { get; } // SelectAll

        bool MultiSelect { get; } // MultiSelect selection

        C1.Win.TreeView.SelectionMode SelectionMode { get; } // SelectionMode of the CheckList

        bool AreAllChecked { get; }

        SortOrder SortOrder { get; }

        IFormatProvider FormatProvider { get; }

        event EventHandler Changed;

        event EventHandler ShowValuesChanging;

        event EventHandler ShowValuesChanged;

        void SelectAll();

        void ToggleSort();

        void ToggleMultiSelect();

        void UpdateDataSource();
    }
}
