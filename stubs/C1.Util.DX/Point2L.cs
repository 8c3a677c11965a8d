// Stand-in for the maker's C1.Util.DX wrapper library (not available): the integer point that the WPF viewer's
// toolkit (part 244, BELVIVAN.DxToolkit) passes to Win32's screen/client conversions.
using System.Runtime.InteropServices;

namespace C1.Util.DX
{
    /// <summary>A point in whole pixels (laid out as Win32's POINT).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Point2L
    {
        public int X;
        public int Y;

        public Point2L(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
