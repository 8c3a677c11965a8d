// The point transform the barcode renderer's devices call on WPF's matrix, Transform(x, y) (the WinForms edition's
// matrix has it; WPF's takes a Point); in no part.
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Document
{
    internal static class BarCodeMatrixExtensions
    {
        /// <summary>
        /// Returns the point (x, y) transformed by the matrix.
        /// </summary>
        public static Point Transform(this Matrix matrix, double x, double y)
        {
            return matrix.Transform(new Point(x, y));
        }
    }
}
