// An appointment's text places its HTML text and icons in its own bounds (AppText.LayoutChildren reads
// ContentBounds), but the appointment lays it out before it gives it those bounds (AppElement.LayoutChildren)
// and the element layer's panels place nothing once their bounds are set (BasePanel.AlignChildren): the
// text is placed again in the bounds it is given, so the subject shows inside the appointment's block.
using System.Drawing;

namespace C1.Win.Schedule.UI
{
    internal partial class AppText
    {
        protected override void AlignChildren(Graphics g)
        {
            // LayoutChildren places the children only while the element is marked for layout.
            SetDirty(true, false);
            LayoutChildren(g);
            SetDirty(false, false);
        }
    }
}
