/*
 * Resets the timescale on the first Do and records the resulting zoom state. Later Do calls replay
 * that recorded state instead of resetting again.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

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
                return;
            }

            View.Timescale.Reset();
            NextState = View.CreateZoomState();
        }        
    }
}
