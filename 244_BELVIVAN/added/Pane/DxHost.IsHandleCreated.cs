using System;

namespace BELVIVAN.DxToolkit
{
    public abstract partial class DxHost
    {
        /// <summary>True once the host's rendering window has been created (and until it is destroyed).</summary>
        internal bool IsHandleCreated
        {
            get { return _hWnd != IntPtr.Zero; }
        }
    }
}
