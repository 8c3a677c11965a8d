/*
 * Toggles the view's project-summary flag: Do sets the opposite of the value given at
 * construction, and Undo sets that value back.
 */
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class ShowProjectSummaryCommand : BaseCommand
    {
        bool _prevValue;
        public ShowProjectSummaryCommand(RenvaLin view, bool prevValue) : base(view)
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
