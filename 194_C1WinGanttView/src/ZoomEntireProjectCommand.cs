/*
 * Zooms to fit the entire project on the first run and records the result, so later runs replay
 * that state through the base zoom command.
 */
namespace C1.Win.GanttView
{
    internal class ZoomEntireProjectCommand : ZoomCommand
    {
        public ZoomEntireProjectCommand(RenvaLin view)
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
                View.ZoomEntireProject();
                NextState = View.CreateZoomState();
            }
        }
    }
}
