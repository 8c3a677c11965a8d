using System;

namespace C1.Win.DxToolkit
{
    // The touch layer this toolkit is built on (104's C1.Win.Touch) reports touch points in floats; the event of a
    // touch point is made at the nearest whole pixel of the control.
    internal partial class DxPointerEventArgs
    {
        internal DxPointerEventArgs(DxPointerDeviceType deviceType, float clientX, float clientY, long timestamp, bool leftButton, bool rightButton)
            : this(deviceType, (int)Math.Round(clientX), (int)Math.Round(clientY), timestamp, leftButton, rightButton)
        {
        }
    }
}
