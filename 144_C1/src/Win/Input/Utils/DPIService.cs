/*
 * Converts pixel values between DPI settings relative to the 96-DPI baseline. SetCurrentDPI must
 * run first; until then both factors are 1 and every method returns its input unchanged.
 */
using C1.Framework;

namespace C1.Win.Input.Utils
{
    internal class DPIService
    {
        private const int DEFAULT_DPI = 96;

        private int _currentDPI = DEFAULT_DPI;
        private double _currentScaleFactor = 1;
        private double _oldScaleFactor = 1;
        private int _oldDPI = DEFAULT_DPI;

        public void SetCurrentDPI(int oldDpi, int newDpi)
        {
            _currentDPI = newDpi;
            _currentScaleFactor = ((double)newDpi) / DEFAULT_DPI;

            _oldDPI = oldDpi;
            _oldScaleFactor = ((double)oldDpi) / DEFAULT_DPI;
        }

        /// <summary>
        /// Divides by the old factor to get the 96-DPI value, then scales that to the new DPI. With
        /// old 144 and new 192, the value 30 becomes 20 and then 40.
        /// </summary>
        public int Rescale(int currentValue)
        {
            int oldValue = (int)((double)currentValue / _oldScaleFactor + (currentValue > 0 ? +0.4995f : -0.4995f));
            return Scale(oldValue);
        }

        public System.Drawing.Size Rescale(System.Drawing.Size currentSize)
        {
            return new System.Drawing.Size(Rescale(currentSize.Width), Rescale(currentSize.Height));
        }

        /// <summary>
        /// Adds ±0.4995 and then truncates toward zero, so exact halves round toward zero: at
        /// factor 1.5, the value 3 gives 4 and the value 5 gives 7.
        /// </summary>
        public int Scale(int n)
        {
            return (int) (_currentScaleFactor * n + (n > 0 ? +0.4995f : -0.4995f));
        }

        public Thickness Scale(Thickness n)
        {
            return new Thickness(Scale(n.Left), Scale(n.Top), Scale(n.Right), Scale(n.Bottom));
        }

        public System.Drawing.Size Scale(System.Drawing.Size n)
        {
            return new System.Drawing.Size(Scale(n.Width), Scale(n.Height));
        }
    }
}
