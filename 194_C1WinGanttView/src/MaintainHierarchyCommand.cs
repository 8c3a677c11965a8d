/*
 * Toggles the maintain-hierarchy setting: Do applies the opposite of the value given at
 * construction, and Undo applies that value again.
 */
namespace C1.Win.GanttView
{
    internal class MaintainHierarchyCommand : BaseCommand
    {
        private bool _prevValue;

        public MaintainHierarchyCommand(RenvaLin view, bool prevValue)
            : base(view)
        {
            _prevValue = prevValue;
        }

        protected override void Do()
        {
            View.MaintainHierarchyAction(!_prevValue);
        }

        protected override void Undo()
        {
            View.MaintainHierarchyAction(_prevValue);
        }
    }
}
