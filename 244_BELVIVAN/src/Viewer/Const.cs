/*
 * Holds viewer constants, including the system double-click rectangle size, which is read once
 * when the class is first used.
 */
using BELVIVAN.DxToolkit;
using UV = System.Windows;
using UW = System.Windows.FrameworkElement;

namespace BELVIVAN.Viewer
{
    internal static class Const
    {
        internal const float AutoScrollDelta = 10;

        internal static int MaxClickOffsetX;
        internal static int MaxClickOffsetY;

        static Const()
        {
            // The system's double-click area width and height, used as pixel limits for click
            // offsets.
            MaxClickOffsetX = DxWin32.GetSystemMetrics((int)DxWin32.SystemMetrics.SM_CXDOUBLECLK);
            MaxClickOffsetY = DxWin32.GetSystemMetrics((int)DxWin32.SystemMetrics.SM_CYDOUBLECLK);
        }
    }
}
