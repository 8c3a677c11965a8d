using System;

// The touch layer's platform test that the designer's host control reads (DxControlBase, VisualObjectDesigner: before
// Windows 8 the swap chain and the text measuring are GDI compatible). The touch layer itself (104's C1.Win.Touch) is
// internal to its assembly.
namespace C1.Win.Touch
{
    internal static class TouchProcessor
    {
        /// <summary>True on Windows 8 (NT 6.2) and later.</summary>
        public static bool IsWindows8
        {
            get
            {
                var os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 2);
            }
        }
    }
}
