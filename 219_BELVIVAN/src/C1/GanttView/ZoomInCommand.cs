/*
 * Zooms in on the first Do and stores the resulting state. A redo after undo therefore returns to
 * that exact zoom instead of zooming in again.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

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
                return;
            }

            View.ZoomIn();
            NextState = View.CreateZoomState();
        }        
    }
}
