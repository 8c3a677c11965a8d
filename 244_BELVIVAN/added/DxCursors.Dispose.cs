using System;
using System.Runtime.InteropServices;

namespace BELVIVAN.DxToolkit
{
    // The release of the loaded cursors: the ones made from the embedded .cur resources (HSplit and after) are this
    // table's own and are destroyed; the system cursors (LoadCursor) are shared and are not.
    internal partial class DxCursors
    {
        private void Dispose(bool disposing)
        {
            if (_handles == null)
                return;
            for (int i = (int)DxCursor.HSplit; i < _handles.Length; i++)
            {
                if (_handles[i] != IntPtr.Zero)
                {
                    DestroyCursor(_handles[i]);
                    _handles[i] = IntPtr.Zero;
                }
            }
            if (disposing)
                _handles = null;
        }

        [DllImport("user32.dll")]
        private static extern bool DestroyCursor(IntPtr cursor);
    }
}
