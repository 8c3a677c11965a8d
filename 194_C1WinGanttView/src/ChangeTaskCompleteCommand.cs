/*
 * Undoable percent-complete change: the value is read at construction, and Do and Undo assign the
 * new or the saved value inside the base class's edit events.
 */
namespace C1.Win.GanttView
{
    internal class ChangeTaskCompleteCommand : BaseChangeTaskCommand
    {
        private double _prevValue;
        private double _nextValue;

        public ChangeTaskCompleteCommand(RenvaLin view, BaseTask task, double nextValue)
            : base(view, task)
        {
            _task = task;
            _prevValue = task.PercentComplete;
            _nextValue = nextValue;
        }

        protected override void Do()
        {
            _task.PercentComplete = _nextValue;
        }

        protected override void Undo()
        {
            _task.PercentComplete = _prevValue;
        }
    }
}
