// What 095's PDF page fragment (RenderPdfFragment) asks of the Direct2D back end's context and factory: their native
// pointers, which it hands to the maker's GcDX wrappers. These stand-ins draw with GDI+ and wrap no native Direct2D
// object, so the pointer is zero.
using System;

namespace C1.Util.DX.Direct2D
{
    public partial class DeviceContext
    {
        /// <summary>The native device context: none (zero) in this stand-in.</summary>
        public IntPtr NativePointer
        {
            get { return IntPtr.Zero; }
        }
    }

    public partial class Factory1
    {
        /// <summary>The native factory: none (zero) in this stand-in.</summary>
        public IntPtr NativePointer
        {
            get { return IntPtr.Zero; }
        }
    }
}
