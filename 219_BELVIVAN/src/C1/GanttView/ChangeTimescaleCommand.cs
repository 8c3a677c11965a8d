/*
 * Switches the timescale between two states supplied by the caller. Do and Undo call the same view
 * action, so the state passed in decides the result, and the command keeps nothing beyond the
 * pair.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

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
