/*
 * Resets the timescale on the first run and stores the resulting zoom state, so later runs replay
 * that state through the base zoom command.
 */
namespace C1.Win.GanttView
{
    internal class ResetZoomCommand : ZoomCommand
    {
        public ResetZoomCommand(RenvaLin view)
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
                View.Timescale.Reset();
                NextState = View.CreateZoomState();
            }
        }
    }
}
