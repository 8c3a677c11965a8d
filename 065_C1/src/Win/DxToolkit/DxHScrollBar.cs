/*
 * Scroll bar that differs from DxScrollBar only by passing false to the base constructor.
 */
using System.Windows.Forms;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    internal class DxHScrollBar : DxScrollBar
    {
        public DxHScrollBar()
            : base(false)
        {
        }
    }
}
