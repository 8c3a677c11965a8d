/*
 * Undoable project-settings change: the caller supplies both states, and Do and Undo each hand one
 * of them to the view's project change action.
 */
namespace C1.Win.GanttView
{
    internal class ChangeProjectCommand : BaseCommand
    {
        private ProjectState _prevState;
        private ProjectState _nextState;

        public ChangeProjectCommand(RenvaLin view, ProjectState prevState, ProjectState nextState)
            : base(view)
        {
            _prevState = prevState;
            _nextState = nextState;
        }

        protected override void Do()
        {
            View.ChangeProjectAction(_nextState);
        }

        protected override void Undo()
        {
            View.ChangeProjectAction(_prevState);
        }
    }
}
