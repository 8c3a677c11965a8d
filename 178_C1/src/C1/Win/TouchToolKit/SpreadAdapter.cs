/*
 * Renderer that draws nothing itself and always lets the control's default WM_PRINT handling run.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class SpreadAdapter : ControlRenderer
    {
        /// <summary>
        /// WM_PRINTCLIENT
        /// </summary>
        public const int PrintClientMessage = 0x318;

        public SpreadAdapter()
        {
        }

        internal override bool Paint(Graphics g, Rectangle bounds)
        {
            return true;
        }
    }
}
