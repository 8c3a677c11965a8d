/*
 * Swaps project settings between a before state and an after state given by the caller. Do applies
 * the after state and Undo the before state through the same view action, and the command captures
 * nothing itself.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ChangeProjectCommand : BaseCommand
    {
        private ProjectState _prevState;
        private ProjectState _nextState;

        public ChangeProjectCommand(RenvaLin view, ProjectState prevState, ProjectState nextState) : base(view)        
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
