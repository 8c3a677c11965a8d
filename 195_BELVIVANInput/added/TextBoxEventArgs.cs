// Written for the build: the WPF forms of three WinUI event-argument types (and the key codes one of them gives) that 158's C1TextBox and
// C1AutoCompleteTextBox (compiled here through BELVIVAN.Core's WpfEdition step) take and WPF lacks; only the members
// those classes use.
using System;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Input
{
    /// <summary>
    /// Provides data for <see cref="C1TextBox.BeforeTextChanging"/>: the text the box is about to hold, while its
    /// Text still holds the old one.
    /// </summary>
    public sealed class TextBoxBeforeTextChangingEventArgs : EventArgs
    {
        internal TextBoxBeforeTextChangingEventArgs(string newText)
        {
            NewText = newText;
        }

        /// <summary>
        /// Gets the text the box is about to hold.
        /// </summary>
        public string NewText { get; }
    }

    /// <summary>
    /// The offsets a scroll viewer is about to scroll to.
    /// </summary>
    public sealed class ScrollViewerView
    {
        internal ScrollViewerView(double horizontalOffset, double verticalOffset)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
        }

        /// <summary>
        /// Gets the horizontal offset.
        /// </summary>
        public double HorizontalOffset { get; }

        /// <summary>
        /// Gets the vertical offset.
        /// </summary>
        public double VerticalOffset { get; }
    }

    /// <summary>
    /// Provides data for a scroll viewer's change of view: the view it scrolls to.
    /// </summary>
    public sealed class ScrollViewerViewChangingEventArgs : EventArgs
    {
        internal ScrollViewerViewChangingEventArgs(ScrollViewerView nextView)
        {
            NextView = nextView;
        }

        /// <summary>
        /// Gets the view the scroll viewer scrolls to.
        /// </summary>
        public ScrollViewerView NextView { get; }
    }

    /// <summary>
    /// Virtual key codes (the Windows codes WinUI's keys carry) of the keys the text boxes handle.
    /// </summary>
    public enum VirtualKey
    {
        Enter = 13,
        Right = 39
    }

    /// <summary>
    /// Key event data as the WinUI edition's key overrides take them: WPF's <see cref="KeyEventArgs"/> with the key
    /// the user pressed as a virtual key code.
    /// </summary>
    public sealed class KeyRoutedEventArgs
    {
        internal KeyRoutedEventArgs(KeyEventArgs args)
        {
            Args = args;
        }

        /// <summary>
        /// Gets WPF's key event data.
        /// </summary>
        internal KeyEventArgs Args { get; }

        /// <summary>
        /// Gets the key that was pressed.
        /// </summary>
        public VirtualKey Key => (VirtualKey)KeyInterop.VirtualKeyFromKey(Args.Key);
    }
}
