using System;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Wraps a Blazor mouse or pointer event and exposes the device type, modifier keys and handled
    /// state taken from it.
    /// </summary>
    public class GaldaZoEventArgs : EventArgs
    {
        /// <summary>
        /// The device type is resolved once here and cannot change afterwards, even if the wrapped
        /// args are later read differently.
        /// </summary>
        internal GaldaZoEventArgs(MouseEventArgs originalArgs)
        {
            this.OriginalEventArgs = originalArgs;
            PointerDeviceType = GetPointerType(originalArgs);
        }

        /// <summary>
        /// Specified the original mouse event args.
        /// </summary>
        public MouseEventArgs OriginalEventArgs { get; private set; }

        /// <summary>
        /// Gets or sets a value that marks the routed event as handled.
        /// </summary>
        public bool Handled
        {
            // Handled keeps no field of its own; reads and writes go through GetIsHandled and
            // SetIsHandled on the original args.
            get { return GetIsHandled(OriginalEventArgs); }
            set { SetIsHandled(OriginalEventArgs, value); }
        }

        /// <summary>
        /// Specified the pointer device input type.
        /// </summary>
        public C1PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the shift key modifier is pressed.
        /// </summary>
        public bool IsShiftPressed
        {
            get { return KeyboardEx.IsMouseShiftPressed(OriginalEventArgs); }
        }

        /// <summary>
        /// Gets a value indicating whether the ctrl key modifier is pressed.
        /// </summary>
        public bool IsCtrlPressed
        {
            get { return KeyboardEx.IsMouseCtrlPressed(OriginalEventArgs); }
        }

        /// <summary>
        /// Gets the position of the pointer relative to the specified component based on the x and y coordinates.
        /// </summary>
        /// <param name="relativeTo">The parent component to which the position is relative. If null, the position is relative to the application's root visual.</param>
        /// <returns>A <see cref="C1Point"/> containing the x and y position of the pointer.</returns>
        public C1Point GetPosition(ComponentBase relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        /// <summary>
        /// Gets the position of the pointer relative to the specified component based on the x and y coordinates.
        /// </summary>
        /// <param name="args">The pointer args from which to retrieve the position.</param>
        /// <param name="relativeTo">The parent component to which the position is relative. If null, the position is relative to the application's root visual.</param>
        /// <returns>A <see cref="C1Point"/> containing the x and y position of the pointer.</returns>
        public static C1Point GetPosition(MouseEventArgs args, ComponentBase relativeTo)
        {
            return new C1Point();
        }

        /// <summary>
        /// Only a PointerEventArgs carries a pointer type. A plain MouseEventArgs, a null argument
        /// or an unrecognised type string all fall back to Mouse. The comparisons are
        /// case-sensitive ordinal, so "Touch" also maps to Mouse.
        /// </summary>
        public static C1PointerDeviceType GetPointerType(MouseEventArgs originalArgs)
        {
            var args = originalArgs as PointerEventArgs;
            if (args != null)
            {
                if (args.PointerType == "mouse")
                {
                    return C1PointerDeviceType.Mouse;
                }

                if (args.PointerType == "pen")
                {
                    return C1PointerDeviceType.Pen;
                }

                if (args.PointerType == "touch")
                {
                    return C1PointerDeviceType.Touch;
                }
            }

            return C1PointerDeviceType.Mouse;
        }

        /// <summary>
        /// Gets a value that marks the routed event as handled.
        /// </summary>
        /// <returns>True when the routed event is marked handled, false if it
        /// is not marked handled.</returns>
        public static bool GetIsHandled(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Gets the change in position of the manipulation relative to the previous event.
        /// </summary>
        /// <returns>The change in position of the manipulation relative to the previous event.</returns>
        internal static C1Point GetDeltaTranslation(MouseEventArgs e)
        {
            return new C1Point();
        }

        /// <summary>
        /// Gets the scale value of the manipulation relative to the previous event.
        /// </summary>
        /// <returns>The change in scale of the manipulation relative to the previous event.</returns>
        internal static C1Point GetDeltaScale(MouseEventArgs e)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the cumulative scale value of the manipulation relative to the beginning of the manipulation.
        /// </summary>
        /// <returns>The cumulative scale value of the manipulation.</returns>
        internal static C1Point GetCumulativeScale(MouseEventArgs e)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Sets a value that marks the routed event as handled.
        /// </summary>
        public static void SetIsHandled(MouseEventArgs e, bool handled)
        {

        }

        internal static C1Point GetVelocity(MouseEventArgs e)
        {
            return new C1Point();
        }

        internal static bool GetIsInertial(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Per-device threshold: pen at 6 is twice the mouse value of 3, and touch at 12 is four
        /// times it. Any enum value not listed gets the mouse value.
        /// </summary>
        internal static double GetDefaultThreshold(C1PointerDeviceType deviceType)
        {
            switch (deviceType)
            {
                case C1PointerDeviceType.Mouse: return MOUSE_THRESHOLD;
                case C1PointerDeviceType.Touch: return TOUCH_THRESHOLD;
                case C1PointerDeviceType.Pen: return PEN_THRESHOLD;
                default: return MOUSE_THRESHOLD;
            }
        }

        internal static bool IsRightButtonDown(MouseEventArgs e)
        {
            return false;
        }

        internal static bool GetIsBarrelButtonDown(MouseEventArgs e)
        {
            return false;
        }

        const double MOUSE_THRESHOLD = 3.0;
        const double PEN_THRESHOLD = 6.0;
        const double TOUCH_THRESHOLD = 12.0;
    }

    /// <summary>
    /// Tap event data. With no flags passed, a tap is a left, pressed tap with no barrel button.
    /// </summary>
    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// The flags are stored as given and are never checked against the original args.
        /// </summary>
        public C1TappedEventArgs(MouseEventArgs originalArgs, bool isRightTapped = false, bool isDown = true, bool isBarrelButtonDown = false) 
            : base(originalArgs)
        {
            this.IsRightTapped = isRightTapped;
            this.IsDown = isDown;
            this.IsBarrelButtonDown = isBarrelButtonDown;
        }

        /// <summary>
        /// Gets a value that indicates when a right tap event has occurred.
        /// </summary>
        public bool IsRightTapped
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value that indicates when a mouse down or mouse report event has occurred.
        /// </summary>
        public bool IsDown
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value that indicates when a mouse barrel button pressed event has occurred.
        /// </summary>
        public bool IsBarrelButtonDown
        {
            get;
            private set;
        }
    }
}
