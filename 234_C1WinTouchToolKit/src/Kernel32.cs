/*
 * P/Invoke declaration of kernel32 GetModuleHandle, which returns the handle of the named loaded
 * module.
 */
namespace C1.Win.TouchToolKit {
    using System;
    using System.Runtime.InteropServices;

    internal static class Kernel32 {

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr GetModuleHandle(string modName);

    }
}
