/*
 * Undoable timescale change that holds caller-supplied before and after states and passes the
 * after state on Do and the before state on Undo to the view's action.
 */
namespace C1.Win.GanttView
{
    internal class ChangeTimescaleCommand : BaseCommand
    {
        private TimescaleState _prevState;
        private TimescaleState _nextState;

        public ChangeTimescaleCommand(RenvaLin view, TimescaleState prevState, TimescaleState nextState)
            : base(view)
        {
            _prevState = prevState;
            _nextState = nextState;
        }

        protected override void Do()
        {
            View.ChangeTimescaleAction(_nextState);
        }

        protected override void Undo()
        {
            View.ChangeTimescaleAction(_prevState);
        }
    }
}
