/*
 * Switches resource settings between two states supplied by the caller, using one view action for
 * both Do and Undo. The command captures nothing itself, so the previous state must be taken
 * before the resources are edited.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ChangeResourcesCommand : BaseCommand
    {
        private ResourcesState _prevState;
        private ResourcesState _nextState;

        public ChangeResourcesCommand(RenvaLin view, ResourcesState prevState, ResourcesState nextState) : base(view)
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
