/*
 * Zooms in on the first run, then records the resulting state so later runs replay it instead of
 * zooming in again.
 */
namespace C1.Win.GanttView
{
    internal class ZoomInCommand : ZoomCommand
    {
        public ZoomInCommand(RenvaLin view)
            : base(view)
        {
        }

        protected override void Do()
        {
            if (NextState != null)
            {
                base.Do();
            }
            else
            {
                View.ZoomIn();
                NextState = View.CreateZoomState();
            }
        }
    }
}
