/*
 * Calls the view's Zoom with the saved units and count on the first Do, then stores the resulting
 * state. Later Do calls replay that state through the base class, so the units and count are used
 * only the first time.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ZoomToDurationCommand : ZoomCommand
    {
        private TimescaleUnits _units;
        private int _count;

        public ZoomToDurationCommand(RenvaLin view, TimescaleUnits units, int count) : base(view)
        {
            _units = units;
            _count = count;
        }

        protected override void Do()
        {
            if (NextState != null)
            {
                base.Do();
                return;
            }

            View.Zoom(_units, _count);
            NextState = View.CreateZoomState();
        }
    }
}
