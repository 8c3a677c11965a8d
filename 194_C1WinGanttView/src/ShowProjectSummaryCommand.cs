/*
 * Toggles the project summary: Do sets the view property to the opposite of the value given at
 * construction, and Undo sets it back.
 */
namespace C1.Win.GanttView
{
    internal class ShowProjectSummaryCommand : BaseCommand
    {
        private bool _prevValue;

        public ShowProjectSummaryCommand(RenvaLin view, bool prevValue)
            : base(view)
        {
            _prevValue = prevValue;
        }

        protected override void Do()
        {
            View.ShowProjectSummary = !_prevValue;
        }

        protected override void Undo()
        {
            View.ShowProjectSummary = _prevValue;
        }
    }
}
