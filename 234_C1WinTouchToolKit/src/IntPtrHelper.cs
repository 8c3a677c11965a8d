/*
 * Converts a native pointer to a 32-bit int in either process bitness, trying the other conversion
 * if the first one throws.
 */
using System;

namespace C1.Win.TouchToolKit
{
    internal static class IntPtrHelper
    {
        public static int ToInt32Unsafe(this IntPtr ptr)
        {
            // A size of 4 means a 32-bit process, where ToInt32 fits; otherwise ToInt64 is cast
            // down to int.
            if (IntPtr.Size == 4)
            {
                try
                {
                    return ptr.ToInt32();
                }
                catch (System.Exception)
                {
                    return (int)ptr.ToInt64();
                }
            }
            else
            {
                try
                {
                    return (int)ptr.ToInt64();
                }
                catch (System.Exception)
                {
                    return ptr.ToInt32();
                }
            }
        }
    }
}
