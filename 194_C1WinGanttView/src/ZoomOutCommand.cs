/*
 * Zooms out on the first run and saves the resulting zoom state, so any later Do restores exactly
 * that state through the base command.
 */
namespace C1.Win.GanttView
{
    internal class ZoomOutCommand : ZoomCommand
    {
        public ZoomOutCommand(RenvaLin view)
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
                View.ZoomOut();
                NextState = View.CreateZoomState();
            }
        }
    }
}
