/*
 * Outdents tasks at a row through the view. On undo, each task gets back its earlier outline
 * parent and its earlier list of outline children.
 */
using BELVIVAN.GanttView;
using System.Collections.Generic;

#nullable disable

namespace C1.GanttView
{
    internal class OutdentTaskCommand : BaseChangeTasksCommand
    {
        int _rowIndex;
        Task[] _oldOutlineParents;
        List<Task>[] _oldChildren;

        public OutdentTaskCommand(RenvaLin view, int rowIndex, Task[] tasks)
            : base(view, tasks)
        {
            _rowIndex = rowIndex;
            _tasks = tasks;

            _oldOutlineParents = new Task[tasks.Length];
            // Child lists are copied into new lists at construction, so undo has them as they were
            // regardless of what the outdent does to OutlineChildren.
            _oldChildren = new List<Task>[tasks.Length];

            int i = 0;
            foreach (Task task in tasks)
            {
                _oldOutlineParents[i] = task.OutlineParent;
                _oldChildren[i] = new List<Task>();
                foreach (Task subTask in task.OutlineChildren)
                {
                    _oldChildren[i].Add(subTask);
                }
                // The counter keeps both saved arrays aligned with the order of the tasks array.
                i++;
            }
        }

        #region ** BaseCommand implementation

        protected override void Do()
        {
            View.OutdentTaskAction(_rowIndex, _tasks);
        }

        protected override void Undo()
        {
            for (int i = 0; i < _tasks.Length; i++)
            {
                // Each task is restored with its own saved parent and children, matched by index.
                View.UndoOutdentTaskAction(_rowIndex, _tasks[i], _oldOutlineParents[i], _oldChildren[i]);
            }
        }
        #endregion
    }
}
