/*
 * Undoable working-time change: both states come from the caller, and Do and Undo pass the next or
 * the previous one to the view's working-time action.
 */
namespace C1.Win.GanttView
{
    internal class ChangeWorkingTimeCommand : BaseCommand
    {
        private WorkingTimeState _prevState;
        private WorkingTimeState _nextState;

        public ChangeWorkingTimeCommand(RenvaLin view, WorkingTimeState prevState, WorkingTimeState nextState)
            : base(view)
        {
            _prevState = prevState;
            _nextState = nextState;
        }

        protected override void Do()
        {
            View.ChangeWorkingTimeAction(_nextState);
        }

        protected override void Undo()
        {
            View.ChangeWorkingTimeAction(_prevState);
        }
    }
}
