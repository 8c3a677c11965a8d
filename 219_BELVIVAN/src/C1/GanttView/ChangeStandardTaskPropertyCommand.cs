/*
 * Sets a standard task property through its PropertyDescriptor with undo. Besides the old property
 * value, it keeps the task's Initialized flag and a copy of its parts, and Undo puts both back
 * after restoring the value.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System.ComponentModel;

    internal class ChangeStandardTaskPropertyCommand : BaseChangeTaskCommand
    {
        private PropertyDescriptor _pd;
        private object _instance;
        private object _prevValue;
        private object _nextValue;
        private bool _initialized;
        private Parts _parts;

        /// <summary>
        /// The base class receives instance as BaseTask, so the before and after edit events are
        /// raised for that task.
        /// </summary>
        public ChangeStandardTaskPropertyCommand(RenvaLin view, PropertyDescriptor pd, object instance, object nextValue) : base(view, instance as BaseTask)
        {
            _pd = pd;
            _instance = instance;
            if (_instance is Task)
            {
                _initialized = ((Task)_instance).Initialized;
            }
            // Read before the change, so this is the value that Undo writes back.
            _prevValue = pd.GetValue(instance);

            if (nextValue is System.ICloneable)
            {
                _nextValue = (nextValue as System.ICloneable).Clone();
            }
            _nextValue = nextValue;   
            var task = instance as Task;
            // Parts are copied only for a Task that has them; otherwise _parts stays null and Undo
            // sets Parts to null.
            if (task != null && task.Parts != null)
            {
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
                // The flag is written only when it differs from the saved one, so Undo leaves it
                // alone when the property change did not affect it.
                if (_initialized != ((Task)_instance).Initialized)
                {
                    ((Task)_instance).Initialized = _initialized;
                }
                
                ((Task)_instance).Parts = _parts;
            }
        }
    }
}
