/*
 * Undoable change of one named field on a task, written back by field name with either the new
 * value or the value read at construction.
 */
using System;

namespace C1.Win.GanttView
{
    internal class ChangeCustomTaskPropertyCommand : BaseChangeTaskCommand
    {
        private string _fieldName;
        private Object _prevValue;
        private Object _nextValue;

        public ChangeCustomTaskPropertyCommand(RenvaLin view, BaseTask task, string fieldName, Object nextValue)
            : base(view, task)
        {
            _task = task;
            _fieldName = fieldName;
            // Read before any change so Undo restores the value the field had when the command was
            // made.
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
