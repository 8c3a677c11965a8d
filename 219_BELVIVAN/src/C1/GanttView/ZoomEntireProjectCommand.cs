/*
 * Fits the whole project on the first Do and records the resulting zoom state. Later Do calls
 * replay that state through the base class instead of fitting again.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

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
                return;
            }

            View.ZoomEntireProject();
            NextState = View.CreateZoomState();
        }        
    }
}
