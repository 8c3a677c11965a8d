/*
 * Toggles whether related summary rows are shown. Do applies the inverse of the value supplied at
 * construction and Undo applies that value, so with true, Do gives false and Undo gives true.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ShowRelatedSummaryRowsCommand : BaseCommand
    {
        private bool _prevValue;

        public ShowRelatedSummaryRowsCommand(RenvaLin view, bool prevValue)
            : base(view)
        {
            _prevValue = prevValue;
        }

        protected override void Do()
        {
            View.ShowRelatedSummaryRowsAction(!_prevValue);
        }

        protected override void Undo()
        {
            View.ShowRelatedSummaryRowsAction(_prevValue);
        }
    }
}
