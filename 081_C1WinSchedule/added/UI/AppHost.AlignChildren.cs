// The appointment host's style stretches its slots grid over it, but the element layer's panels place
// nothing once their bounds are set (BasePanel.AlignChildren), and the grid sized itself to the host's
// earlier size (UniformGrid.Layout, SizeToParent) before the host got its cell: the grid takes the
// host's content area in each automatic dimension here, so the days and slots (and the scroll position
// the month view reads from them) follow the host in the same layout pass. Appointments keep the places
// PositionAppointments gives them.
using System.Drawing;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
    internal partial class AppHost
    {
        protected override void AlignChildren(Graphics g)
        {
            Rectangle c = ContentBounds;
            foreach (Element e in Children)
            {
                if (!e.Visible || !(e is GridPanel))
                    continue;
                var r = new Rectangle(c.X, c.Y, e.AutoWidth ? c.Width : e.Width, e.AutoHeight ? c.Height : e.Height);
                if (e.Bounds != r)
                    e.SetBounds(g, r);
            }
        }
    }
}
