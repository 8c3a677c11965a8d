/*
 * Receives keyboard and focus-loss events raised by JavaScript and forwards them to the owning
 * C1Calendar. Each key handler rebuilds a Blazor KeyboardEventArgs from the primitive values the
 * script passes. Key-down then goes to HandleSlotMoving, key-up to HandleSlotMoved, and focus loss
 * to HandleFocusOut.
 */
using Microsoft.JSInterop;

namespace C1.Blazor.Calendar
{
    /// <summary>
    /// Event handlers for JS interop.
    /// </summary>
    public class C1CalendarReference
    {
        /// <summary>
        /// Set only by the internal constructor, so only this assembly can bind a reference to a
        /// calendar.
        /// </summary>
        private C1Calendar _calendar;

        internal C1CalendarReference(C1Calendar calendar)
        {
            _calendar = calendar; 
        }

        [JSInvokable]
        public void OnCalendarKeyDownAsync(string key, string code, float location, bool repeat, bool ctrlKey, bool shiftKey, bool altKey, bool metaKey)
        {
            // Code falls back to Key when the script sends null, so downstream handlers always
            // receive a Code value.
            var args = new Microsoft.AspNetCore.Components.Web.KeyboardEventArgs
            {
                Key = key,
                Code = code ?? key,
                Location = location,
                Repeat = repeat,
                CtrlKey = ctrlKey,
                ShiftKey = shiftKey,
                AltKey = altKey,
                MetaKey = metaKey
            };
            _calendar.HandleSlotMoving(args);
        }

        [JSInvokable]
        public void OnCalendarKeyUpAsync(string key, string code, float location, bool repeat, bool ctrlKey, bool shiftKey, bool altKey, bool metaKey)
        {
            var args = new Microsoft.AspNetCore.Components.Web.KeyboardEventArgs
            {
                Key = key,
                Code = code ?? key,
                Location = location,
                Repeat = repeat,
                CtrlKey = ctrlKey,
                ShiftKey = shiftKey,
                AltKey = altKey,
                MetaKey = metaKey
            };
            _calendar.HandleSlotMoved(args);
           
        }

        [JSInvokable]
        public void OnFocusOutAsync()
        {
            _calendar.HandleFocusOut();
        }
    }
}
