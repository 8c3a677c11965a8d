/*
 * Indents tasks at a row through the view. On undo, each task returns to the outline parent it had
 * when the command was created.
 */
using BELVIVAN.GanttView;

#nullable disable

namespace C1.GanttView
{
    internal class IndentTaskCommand : BaseChangeTasksCommand
    {
        int _rowIndex;
        Task[] _oldOutlineParents;

        public IndentTaskCommand(RenvaLin view, int rowIndex, Task[] tasks)
            : base(view, tasks)
        {
            _rowIndex = rowIndex;
            _tasks = tasks;

            _oldOutlineParents = new Task[tasks.Length];

            for (int i = 0; i < tasks.Length; i++)
            {
                // Parents are captured at construction, so the command must be created before the
                // indent happens.
                _oldOutlineParents[i] = tasks[i].OutlineParent;
            }
        }

        #region ** BaseCommand implementation

        protected override void Do()
        {
            View.IndentTaskAction(_rowIndex, _tasks);
        }

        protected override void Undo()
        {
            // Undo goes task by task, pairing each task with its saved parent by array index.
            for (int i = 0; i < _tasks.Length; i++)
            {
                View.UndoIndentTaskAction(_rowIndex, _tasks[i], _oldOutlineParents[i]);
            }
        }
        #endregion
    }
}
