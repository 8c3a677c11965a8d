using System;
using System.Runtime.InteropServices;

namespace BELVIVAN.DxToolkit
{
    // The host window's focus, cursor and tooltip updates, which DxHost's handlers call (in no part): written from
    // them. The cursor shown is DetectCurrentCursor's; the tooltip text is the hot element's, shown on hover.
    public abstract partial class DxHost
    {
        private const int HTCLIENT = 1;
        private const int TME_HOVER = 0x00000001;
        private const int HOVER_DEFAULT = -1;

        /// <summary>
        /// Gives the rendering window the keyboard focus unless it has it.
        /// </summary>
        private void EnsureHasFocus()
        {
            if (_hWnd != IntPtr.Zero && GetFocus() != _hWnd)
                SetFocus(_hWnd);
        }

        /// <summary>
        /// Shows the cursor that DetectCurrentCursor gives, when the mouse is over the rendering window (the pane calls
        /// it when its cursor mode changes).
        /// </summary>
        internal void UpdateCursor()
        {
            if (_hWnd == IntPtr.Zero || _cursors == null)
                return;
            var cursorPosition = DxWin32.GetCursorPosition();
            if (WindowFromPoint(cursorPosition) == _hWnd)
                SetCursor(_cursors[DetectCurrentCursor()]);
        }

        /// <summary>
        /// WM_SETCURSOR: over the client area, sets this host's cursor and marks the message handled; elsewhere the
        /// default procedure sets the frame's cursors.
        /// </summary>
        private void HandleSetCursor(ref DxWin32.Message m)
        {
            if (DxWin32.LOWORD(m.LParam) == HTCLIENT)
            {
                SetCursor(_cursors[DetectCurrentCursor()]);
                m.Result = new IntPtr(1);
            }
        }

        /// <summary>
        /// Takes the hot element's tooltip text: a changed text hides the shown tooltip, and a text to show asks the
        /// window for WM_MOUSEHOVER, where HandleMouseHover opens it.
        /// </summary>
        private void UpdateHotToolTip()
        {
            var element = HotElement;
            string text = element == null ? string.Empty : (element.ToolTipText ?? string.Empty);
            if (text == _lastToolTip)
                return;
            HideToolTip();
            _lastToolTip = text;
            _subscribedToHover = false;
            if (text.Length > 0 && _hWnd != IntPtr.Zero)
            {
                var trackEvent = new DxWin32.TRACKMOUSEEVENT { dwFlags = TME_HOVER, hwndTrack = _hWnd, dwHoverTime = HOVER_DEFAULT };
                trackEvent.cbSize = Marshal.SizeOf(trackEvent);
                _subscribedToHover = DxWin32.TrackMouseEvent(ref trackEvent);
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr SetCursor(IntPtr cursor);

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(C1.Util.DX.Point2L point);
    }
}
