/*
 * Undoable resource-list change that keeps caller-built before and after states and applies the
 * after state on Do and the before state on Undo through the view.
 */
namespace C1.Win.GanttView
{
    internal class ChangeResourcesCommand : BaseCommand
    {
        private ResourcesState _prevState;
        private ResourcesState _nextState;

        public ChangeResourcesCommand(RenvaLin view, ResourcesState prevState, ResourcesState nextState)
            : base(view)
        {
            _prevState = prevState;
            _nextState = nextState;
        }

        protected override void Do()
        {
            View.ChangeResourcesAction(_nextState);
        }

        protected override void Undo()
        {
            View.ChangeResourcesAction(_prevState);
        }
    }
}
