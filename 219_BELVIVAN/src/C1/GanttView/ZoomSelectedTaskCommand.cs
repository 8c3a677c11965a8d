/*
 * Zooms to the selected task on the first Do and records the zoom state. A redo replays that
 * recorded state, so it does not depend on which task is selected at redo time.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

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
                return;
            }

            View.ZoomSelectedTaskAction();
            NextState = View.CreateZoomState();
        }        
    }
}
