/*
 * The drop-down form of a split button: it is filled from a sequence of split button items and
 * told which Element was clicked.
 */
namespace C1.Win.Input.DropDownForms
{
    using System;
    using System.Collections.Generic;
    using C1.Framework;

    internal interface ISplitDropDownForm : IDropDownForm, IDisposable
    {
        void Populate(IEnumerable<ISplitButtonItem> items);

        void ItemClicked(Element clickedElement);

        XView XView { get; }
    }
}
