/*
 * Calls the view's zoom with the stored units and count on the first run, then records the
 * resulting state. Later runs replay that state through the base command instead of zooming again.
 */
namespace C1.Win.GanttView
{
    internal class ZoomToDurationCommand : ZoomCommand
    {
        private TimescaleUnits _units;
        private int _count;

        public ZoomToDurationCommand(RenvaLin view, TimescaleUnits units, int count)
            : base(view)
        {
            _units = units;
            _count = count;
        }

        protected override void Do()
        {
            if (NextState != null)
            {
                base.Do();
            }
            else
            {
                View.Zoom(_units, _count);
                NextState = View.CreateZoomState();
            }
        }
    }
}
