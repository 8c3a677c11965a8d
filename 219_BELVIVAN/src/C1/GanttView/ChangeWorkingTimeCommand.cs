/*
 * Switches working time settings between a previous and a next state provided by the caller, using
 * one view action for both directions. A redo after undo therefore re-applies the same next state
 * object.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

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
