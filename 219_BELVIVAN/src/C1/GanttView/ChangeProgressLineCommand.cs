/*
 * Switches the progress line settings between two states supplied by the caller. Do applies the
 * next state through the view and Undo re-applies the previous one, so the caller must capture the
 * previous state before changing anything.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ChangeProgressLineCommand : BaseCommand
    {
        private ProgressLineState _prevState;
        private ProgressLineState _nextState;

        public ChangeProgressLineCommand(RenvaLin view, ProgressLineState prevState, ProgressLineState nextState) : base(view)
        {
            _prevState = prevState;
            _nextState = nextState;
        }

        protected override void Do()
        {
            View.ChangeProgressLineAction(_nextState);
        }

        protected override void Undo()
        {
            View.ChangeProgressLineAction(_prevState);
        }
    }
}
