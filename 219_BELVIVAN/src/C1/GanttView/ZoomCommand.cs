/*
 * Base class for the zoom commands. It captures the zoom state at construction, and subclasses
 * fill NextState after their first Do. Each replay of either state runs ZoomAction between
 * SuspendZoomFactorChanged and ResumeZoomFactorChanged.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ZoomCommand : BaseCommand
    {
        private ZoomState _prevState;
        private ZoomState _nextState;

        /// <summary>
        /// Null until a subclass's first Do; once it is set, Do replays it.
        /// </summary>
        public ZoomState NextState
        {
            get { return _nextState; }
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
