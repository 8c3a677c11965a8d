/*
 * Provides element helpers that capture the pointer from a pointer event and fetch the current
 * window's content.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    internal static class UIElementEx
    {
        internal static bool TryCaptureMouse(this UIElement element, PointerRoutedEventArgs e)
        {
            // Returns whether capture succeeded.
            return element.CapturePointer(e.Pointer);
        }

        /// <summary>
        /// Any exception thrown while reading the current window's content is caught and turned
        /// into null.
        /// </summary>
        internal static UIElement GetMainWindow()
        {
            try
            {
                return Window.Current.Content;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The element argument is not used. The result is the same as GetMainWindow.
        /// </summary>
        internal static UIElement C1GetRootVisual(this UIElement element)
        {
            try
            {
                return Window.Current.Content;
            }
            catch
            {
                return null;
            }
        }
    }
}
