/*
 * Undoable change of a task property through its property descriptor. The constructor records the
 * old value and, for a Task, its initialized flag and a copy of its parts. Do sets the new value,
 * and Undo sets the old value and then puts back the flag and the saved parts.
 */
using System;
using System.ComponentModel;

namespace C1.Win.GanttView
{
    internal class ChangeStandardTaskPropertyCommand : BaseChangeTaskCommand
    {
        private PropertyDescriptor _pd;
        private Object _instance;
        private Object _prevValue;
        private Object _nextValue;
        private bool _initialized;
        private Parts _parts;

        public ChangeStandardTaskPropertyCommand(RenvaLin view, PropertyDescriptor pd, Object instance, Object nextValue)
            : base(view, instance as BaseTask)
        {
            _pd = pd;
            _instance = instance;
            // The flag and parts are captured only for Task instances; for other objects Undo
            // restores just the value.
            if (_instance is Task)
            {
                _initialized = (_instance as Task).Initialized;
            }
            _prevValue = pd.GetValue(instance);
            if (nextValue is ICloneable)
            {
                _nextValue = (nextValue as ICloneable).Clone();
            }
            _nextValue = nextValue;

            Task task = instance as Task;
            if (task != null && task.Parts != null)
            {
                // Copy saved for Undo; it stays null when the task has no parts, and Undo then
                // assigns null.
                _parts = new Parts(task.Parts, task);
            }
        }

        protected override void Do()
        {
            _pd.SetValue(_instance, _nextValue);
        }

        protected override void Undo()
        {
            _pd.SetValue(_instance, _prevValue);
            if (_instance is Task)
            {
                if (_initialized != (_instance as Task).Initialized)
                {
                    (_instance as Task).Initialized = _initialized;
                }
                (_instance as Task).Parts = _parts;
            }
        }
    }
}
