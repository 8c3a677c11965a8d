/*
 * Sets one inactive flag on several tasks and restores each task's own previous flag on undo,
 * rebinding the grid when the chart is hidden.
 */
using System.Collections.Generic;

namespace C1.Win.GanttView
{
    internal class ChangeInactiveCommand : BaseChangeTasksCommand
    {
        private bool _inactive;
        /// <summary>
        /// Keyed by task, so a task listed twice is saved once.
        /// </summary>
        private Dictionary<Task, bool> _inactives = new Dictionary<Task, bool>();

        public ChangeInactiveCommand(RenvaLin view, bool inactive, Task[] tasks)
            : base(view, tasks)
        {
            _inactive = inactive;
            foreach (Task task in _tasks)
            {
                // A separate value is kept per task because the tasks may start with different
                // flags.
                _inactives[task] = task.Inactive;
            }
        }

        protected override void Do()
        {
            foreach (Task task in _tasks)
            {
                // Tasks that are not initialized are skipped in both directions and keep their
                // flag.
                if (task.Initialized)
                {
                    task.Inactive = _inactive;
                }
            }
            if (!View.ChartVisible)
            {
                View.RebindGrid(false);
            }
        }

        protected override void Undo()
        {
            foreach (Task task in _tasks)
            {
                if (task.Initialized)
                {
                    task.Inactive = _inactives[task];
                }
            }
            if (!View.ChartVisible)
            {
                View.RebindGrid(false);
            }
        }
    }
}
