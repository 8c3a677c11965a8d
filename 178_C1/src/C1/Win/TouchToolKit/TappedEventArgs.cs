using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data for the <see cref="PointerTouchComponent.Tapped"/> event.
    /// </summary>
    /// <remarks>The <see cref="Position"/> property has the original down position.</remarks>
    public class TappedEventArgs : TouchRoutedEventArgs
    {   
        /// <exclude />
        internal TappedEventArgs(Point pos, PointerDeviceType deviceType)
            : base()
        {
            // This is the press position, not the release position.
            this.Position = pos;
            this.PointerDeviceType = deviceType;
        }
        /// <summary>
        /// Gets the screen coordinates of the pointer.
        /// </summary>
        public Point Position { get; private set; }

        /// <summary>
        /// Gets the <see cref="PointerDeviceType"/> of the device initiating this event.
        /// </summary>
        public PointerDeviceType PointerDeviceType { get; private set; }
    }

    /// <summary>
    /// Provides data for the <see cref="PointerTouchComponent.RightTapped"/> event.
    /// </summary>
    public class RightTappedEventArgs : TouchRoutedEventArgs
    {
        /// <exclude />
        internal RightTappedEventArgs(Point pos, PointerDeviceType deviceType)
            : base()
        {
            this.Position = pos;
            this.PointerDeviceType = deviceType;
        }
        /// <summary>
        /// Gets the screen coordinates of the pointer.
        /// </summary>
        public Point Position { get; private set; }

        /// <summary>
        /// Gets the <see cref="PointerDeviceType"/> of the device initiating this event.
        /// </summary>
        public PointerDeviceType PointerDeviceType { get; private set; }
    }
    /// <summary>
    /// Provides data for the <see cref="PointerTouchComponent.DoubleTapped"/> event.
    /// </summary>
    public class DoubleTappedEventArgs : TouchRoutedEventArgs
    {
        /// <exclude />
        internal DoubleTappedEventArgs(Point pos, PointerDeviceType deviceType)        
        {
            this.Position = pos;
            this.PointerDeviceType = deviceType;
        }
        /// <summary>
        /// Gets the screen coordinates of the pointer.
        /// </summary>
        public Point Position { get; private set; }

        /// <summary>
        /// Gets the <see cref="PointerDeviceType"/> of the device initiating this event.
        /// </summary>
        public PointerDeviceType PointerDeviceType { get; private set; }
    }
}
