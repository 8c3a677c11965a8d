/*
 * Point extensions that truncate each coordinate toward zero to Int32, e.g. 3.7 gives 3 and −1.5
 * gives −1.
 */
using System;
using System.Windows;

namespace BELVIVAN.ColorPicker
{
    internal static class Helpers
    {
        #region Point
        internal static Int32 X(this Point p)
        {
            return (Int32)p.X;
        }

        internal static Int32 Y(this Point p)
        {
            return (Int32)p.Y;
        }
        #endregion
    }
}
