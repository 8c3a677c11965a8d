/*
 * Sets the Inactive flag of a group of tasks to one value and, on undo, gives each task back its
 * own earlier value.
 */
using BELVIVAN.GanttView;
using System.Collections.Generic;

#nullable disable

namespace C1.GanttView
{
    internal class ChangeInactiveCommand : BaseChangeTasksCommand
    {
        bool _inactive;

        /// <summary>
        /// Filled in the constructor with each task's Inactive value at that moment; a task listed
        /// twice keeps a single entry.
        /// </summary>
        Dictionary<Task, bool> _inactives = new Dictionary<Task, bool>();

        public ChangeInactiveCommand(RenvaLin view, bool inactive, Task[] tasks)
            : base(view, tasks)
        {
            _inactive = inactive;

            foreach (var t in _tasks)
            {
                _inactives[t] = t.Inactive;
            }
        }

        #region ** BaseCommand implementation

        protected override void Do()
        {
            foreach (var t in _tasks)
            {
                // Tasks whose Initialized flag is false are skipped in both directions.
                if (t.Initialized)
                {
                    t.Inactive = _inactive;
                }
            }
        }

        protected override void Undo()
        {
            foreach (var t in _tasks)
            {
                if (t.Initialized)
                {
                    t.Inactive = _inactives[t];
                }
            }
        }
        #endregion
    }
}
