/*
 * Declares the parts a slicer control exposes: a header with text, multi-select, sort and clear
 * buttons, a checklist with its checkbox, select-all and selection-mode options, and its styles.
 * Items arrive through Bind, user actions leave through the click and selection events, and
 * GetFocusableElements lists the elements that take keyboard focus.
 */
using C1.Framework;
using C1.Win.TreeView;
using C1.Win.TreeView.Styles;
using System;
using System.Collections.Generic;
using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexPivot.Internals
{
    /// <summary>
    /// Defines methods that a FieldFilterSlicer control must support.
    /// </summary>
    internal interface ISlicerView
    {
        Style Style { get; set; }

        TextElement Text { get; set; }

        Element Header { get; }

        Element CheckListControlHost { get; }

        RadioButtonElement MultiSelect { get; }

        ButtonElement Sort { get; }

        ButtonElement Clear { get; }

        bool CheckBoxes { get; set; }

        bool ShowSelectAll { get; set; }

        C1.Win.TreeView.SelectionMode SelectionMode { get; set; }

        CheckListStyles CheckListStyles { get; }

        void Invalidate();

        event EventHandler ClearButtonClick;

        /// <summary>
        /// The trailing note names ItemModel, which matches the BindingList&lt;ItemModel&gt; that
        /// ISlicerViewModel.BindingSource exposes; BindingList&lt;T&gt; implements IBindingList.
        /// </summary>
        void Bind(IBindingList bindingSource); // ItemModel

        event EventHandler SortButtonClick;

        event EventHandler MultiSelectButtonClick;

        event EventHandler SelectionChanged;

        List<Element> GetFocusableElements();
    }
}
