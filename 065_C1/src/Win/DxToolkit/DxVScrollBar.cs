/*
 * Scroll bar that differs from DxScrollBar only by passing true to the base constructor.
 */
using System.Windows.Forms;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    internal class DxVScrollBar : DxScrollBar
    {
        public DxVScrollBar()
            : base(true)
        {
        }
    }
}
