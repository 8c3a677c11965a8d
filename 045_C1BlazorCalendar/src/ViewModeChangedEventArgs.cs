/*
 * Event arguments carrying no data; raising the event is the signal.
 */
using System;

namespace C1.Blazor.Calendar
{
    class ViewModeChangedEventArgs : EventArgs
    {
        public ViewModeChangedEventArgs() { }
    }
}
