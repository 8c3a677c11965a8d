/*
 * Undoable zoom that captures the view's zoom state at construction and applies the next or the
 * previous state while zoom-factor notifications are suspended.
 */
namespace C1.Win.GanttView
{
    internal class ZoomCommand : BaseCommand
    {
        private ZoomState _prevState;
        private ZoomState _nextState;

        public ZoomState NextState
        {
            get { return _nextState; }
            // Subclasses set this after their first zoom so that later runs replay the recorded
            // state.
            set { _nextState = value; }
        }

        public ZoomCommand(RenvaLin view)
            : base(view)
        {
            _prevState = view.CreateZoomState();
        }

        protected override void Do()
        {
            View.SuspendZoomFactorChanged();
            View.ZoomAction(_nextState);
            View.ResumeZoomFactorChanged();
        }

        protected override void Undo()
        {
            View.SuspendZoomFactorChanged();
            View.ZoomAction(_prevState);
            View.ResumeZoomFactorChanged();
        }
    }
}
