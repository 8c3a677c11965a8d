// Members of the input text editor its WndProc calls and no part holds.
using System.Windows.Forms;

namespace C1.Win.Input.Base.Editors
{
    public partial class InputTextEditor
    {
        /// <summary>Focus arrives: the text gets the initial selection.</summary>
        private void WmSetFocus(ref Message m)
        {
            UpdateSelection();
        }
    }
}

namespace C1.Win.Input
{
    /// <summary>The window messages the editors handle.</summary>
    internal static class WinMessages
    {
        internal enum MSG
        {
            WM_SETFOCUS = 0x0007,
            WM_PAINT = 0x000F,
            WM_KEYDOWN = 0x0100,
            WM_CHAR = 0x0102,
            WM_IME_STARTCOMPOSITION = 0x010D,
            WM_IME_ENDCOMPOSITION = 0x010E,
            WM_IME_CHAR = 0x0286,
            EM_GETLINECOUNT = 0x00BA,
            EM_REPLACESEL = 0x00C2
        }
    }
}
