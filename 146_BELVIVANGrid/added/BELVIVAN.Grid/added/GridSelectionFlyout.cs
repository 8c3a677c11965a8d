// Written for the build: the WPF forms of the WinUI menu, icon and progress elements the grid shows (the reading
// step in BELVIVAN.Grid.csproj names WinUI's MenuFlyout, MenuFlyoutItem, SymbolIcon, Symbol, ProgressRing and
// ApiInformation as these). The selection menu is a WPF context menu shown under the cursor cell; the menu icons are
// the core's path icons; the busy indicator is an indeterminate progress bar.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BELVIVAN.Core;

namespace BELVIVAN.Grid
{
    /// <summary>
    /// The grid's selection menu.
    /// </summary>
    public class GridSelectionFlyout : ContextMenu
    {
        private UIElement _overlayInputPassThroughElement;

        /// <summary>
        /// Gets or sets the element that keeps getting input while the menu is open: with one, the menu stays open
        /// when that element is clicked, so the grid can still be scrolled.
        /// </summary>
        public UIElement OverlayInputPassThroughElement
        {
            get { return _overlayInputPassThroughElement; }
            set
            {
                _overlayInputPassThroughElement = value;
                StaysOpen = value != null;
            }
        }

        /// <summary>
        /// Gets or sets whether the menu takes the keyboard focus when it is used.
        /// </summary>
        public bool AllowFocusOnInteraction
        {
            get { return Focusable; }
            set { Focusable = value; }
        }

        /// <summary>
        /// Opens the menu under the element.
        /// </summary>
        public void ShowAt(FrameworkElement placementTarget)
        {
            PlacementTarget = placementTarget;
            Placement = PlacementMode.Bottom;
            IsOpen = true;
        }

        public void Hide()
        {
            IsOpen = false;
        }
    }

    /// <summary>
    /// An item of the grid's selection menu.
    /// </summary>
    public class GridFlyoutItem : MenuItem
    {
        public string Text
        {
            get { return Header as string; }
            set { Header = value; }
        }
    }

    /// <summary>
    /// The icons of the selection menu's commands.
    /// </summary>
    public enum GridSymbol
    {
        SelectAll,
        Cut,
        Copy,
        Paste,
        Undo,
        Delete
    }

    /// <summary>
    /// A selection menu command's icon, drawn from the core's path icon of that command.
    /// </summary>
    public class GridSymbolIcon : ContentControl
    {
        public GridSymbolIcon(GridSymbol symbol)
        {
            Symbol = symbol;
            Width = 16;
            Height = 16;
            Content = GetTemplate(symbol).CreateIcon();
        }

        public GridSymbol Symbol { get; }

        private static C1IconTemplate GetTemplate(GridSymbol symbol)
        {
            switch (symbol)
            {
                case GridSymbol.SelectAll:
                    return C1IconTemplate.SelectAll;
                case GridSymbol.Cut:
                    return C1IconTemplate.Cut;
                case GridSymbol.Copy:
                    return C1IconTemplate.Copy;
                case GridSymbol.Paste:
                    return C1IconTemplate.Paste;
                case GridSymbol.Undo:
                    return C1IconTemplate.Undo;
                default:
                    return C1IconTemplate.Delete;
            }
        }
    }

    /// <summary>
    /// The grid's busy indicator: an indeterminate progress bar, shown while active.
    /// </summary>
    public class GridProgressRing : ProgressBar
    {
        public GridProgressRing()
        {
            IsIndeterminate = false;
            Visibility = Visibility.Collapsed;
        }

        public bool IsActive
        {
            get { return IsIndeterminate; }
            set
            {
                IsIndeterminate = value;
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// WinUI checks the platform's API contracts before using the menu's icons, pass-through element and focus
    /// setting; WPF has all of them in every version.
    /// </summary>
    internal static class GridApiInformation
    {
        public static bool IsApiContractPresent(string contractName, ushort majorVersion)
        {
            return true;
        }
    }
}
