/*
 * Button view adding a dropped-down flag, its element and a dropdown-click event.
 */
using System;
using C1.Framework;
using C1.Win.Input.Base.Views;

namespace C1.Win.Input.Views
{
    internal interface ISplitButtonView : IButtonBaseView
    {
        bool IsDroppedDown { get; set; }
        Element GetElement();

        event EventHandler DropDownClick;
    }
}
