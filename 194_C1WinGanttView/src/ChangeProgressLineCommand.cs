/*
 * Undoable progress-line change that stores caller-supplied before and after states and passes one
 * of them to the view's change action on Do or Undo.
 */
namespace C1.Win.GanttView
{
    internal class ChangeProgressLineCommand : BaseCommand
    {
        private ProgressLineState _prevState;
        private ProgressLineState _nextState;

        public ChangeProgressLineCommand(RenvaLin view, ProgressLineState prevState, ProgressLineState nextState)
            : base(view)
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
