/*
 * Sets one named custom field on a task with undo, inside the before and after edit events of the
 * single-task base class.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ChangeCustomTaskPropertyCommand : BaseChangeTaskCommand
    {
        private string _fieldName;
        private object _prevValue;
        private object _nextValue;

        public ChangeCustomTaskPropertyCommand(RenvaLin view, BaseTask task, string fieldName, object nextValue) : base(view, task)
        {
            _task = task;
            _fieldName = fieldName;
            // The current value is read when the command is built, with null as the second
            // argument, and becomes the value that Undo writes back.
            _prevValue = task.GetFieldValue(fieldName, null);
            _nextValue = nextValue;
        }

        protected override void Do()
        {
            _task.SetFieldValue(_fieldName, _nextValue);
        }

        protected override void Undo()
        {
            _task.SetFieldValue(_fieldName, _prevValue);
        }
    }
}
