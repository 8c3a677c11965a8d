/*
 * Toggles related summary rows through the view's action, applying the opposite of the
 * constructor's value on Do and that value itself on Undo.
 */
namespace C1.Win.GanttView
{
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
