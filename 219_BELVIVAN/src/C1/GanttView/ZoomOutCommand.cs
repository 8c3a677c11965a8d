/*
 * Zooms out on the first Do and records the result. Later Do calls replay the recorded state
 * through the base class, so a redo does not zoom out further each time.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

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
                return;
            }

            View.ZoomOut();
            NextState = View.CreateZoomState();
        }        
    }
}
