/*
 * Declares view contracts: a button with a drop-down state, a styled panel that resets its size, a
 * navigator view that refreshes content, text, position and height, toggles auto-size and presses
 * its more button, and a popup tied to an owning element.
 */
using System;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Model;

namespace C1.Win.Input.DbNavigator.View
{
    internal interface IDropDownButton
    {
        bool IsDroppedDown { get; set; }
    }

    internal interface INavPanel : IStyleElement
    {
        void ResetSize();
    }

    internal interface INavView : IUpdatable, IStyleElement, C1.Framework.Accessibility.IAccessibleElementsHolder
    {
        void Update();
        void UpdateText();
        void UpdatePosition();
        void ResetHeight();
        bool ControlAutoSize { get; set; }
        void ClickMoreButton();
    }

    internal interface IPopupForm : IDisposable
    {
        event EventHandler VisibleChanged;

        bool Visible { get; }

        void OpenPopup();
        void Close();

        C1.Framework.Element Owner { get; }
    }
}
