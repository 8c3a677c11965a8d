/*
 * Sets a task's percent complete with undo. The old percentage is read at construction, so a
 * change from 40 to 75 stores 40, and Undo writes 40 back whatever edits came in between.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ChangeTaskCompleteCommand : BaseChangeTaskCommand
    {
        private double _prevValue;
        private double _nextValue;

        public ChangeTaskCompleteCommand(RenvaLin view, BaseTask task, double nextValue) : base(view, task)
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
