using Microsoft.UI.Xaml;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Provides data for the C1TapHelper's Tapped, DoubleTapped and Holding-events.
    /// </summary>
    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// Creates a new instance of the C1TappedEventArgs.
        /// </summary>
        public C1TappedEventArgs(UIElement element, RoutedEventArgs originalArgs, bool isRightTapped = false, bool isDown = true) 
            : base(element, originalArgs)
        {
            // IsDown is true for events raised on press and false for those raised on release or
            // by platform taps.
            IsRightTapped = isRightTapped;
            IsDown = isDown;
            IsBarrelButtonDown = GetIsBarrelButtonDown(originalArgs);
        }

        public bool IsRightTapped { get; private set; }
        public bool IsDown { get; private set; }
        public bool IsBarrelButtonDown { get; private set; }
    }
}
