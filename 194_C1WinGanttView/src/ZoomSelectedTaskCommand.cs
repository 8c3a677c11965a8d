/*
 * Zooms to the selected task on the first run and records the outcome, so later runs restore that
 * zoom even if the selection has changed.
 */
namespace C1.Win.GanttView
{
    internal class ZoomSelectedTaskCommand : ZoomCommand
    {
        public ZoomSelectedTaskCommand(RenvaLin view)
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
                View.ZoomSelectedTaskAction();
                NextState = View.CreateZoomState();
            }
        }
    }
}
