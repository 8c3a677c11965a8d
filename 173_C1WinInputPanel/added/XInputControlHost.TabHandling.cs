// The message filter's handler, which the part lacks (XInputControlHost.cs declares the filter
// without it): while a hosted control has the focus, Tab goes to the panel, which moves the focus to
// the next element instead of letting the control take the key.
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    internal partial class XInputControlHost
    {
        private partial class TabHandlingMessageFilter
        {
            private const int WM_KEYDOWN = 0x100;

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_KEYDOWN || ((Keys)(int)m.WParam & Keys.KeyCode) != Keys.Tab
                    || (Control.ModifierKeys & (Keys.Control | Keys.Alt)) != 0)
                    return false;
                Control hosted = _owner.Control;
                var view = _owner.HostControl as C1.Framework.XView;
                if (hosted == null || view == null || !view.HandleElementFocus)
                    return false;
                Control target = Control.FromChildHandle(m.HWnd);
                if (target == null || (target != hosted && !hosted.Contains(target)))
                    return false;
                // The view's dialog-key handling moves the focus (Shift+Tab backwards).
                Message keyMessage = m;
                keyMessage.HWnd = view.Handle;
                return view.PreProcessMessage(ref keyMessage);
            }
        }
    }
}
