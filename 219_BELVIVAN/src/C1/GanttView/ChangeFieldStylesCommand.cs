/*
 * Applies one list of field styles to several tasks and restores each task's own former list on
 * undo. The previous styles are copied per task at construction, aligned by index with the task
 * array, while all tasks share the new list.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;
    using System.Collections.Generic;

    internal class ChangeFieldStylesCommand : BaseCommand, IDisposable
    {
        private BaseTask[] _tasks;
        private List<FieldStyle>[] _prevFieldStyles;
        private List<FieldStyle> _nextFieldStyles;

        public ChangeFieldStylesCommand(RenvaLin view, BaseTask[] tasks, ICollection<FieldStyle> nextFieldStyles)
            : base(view)
        {
            _tasks = tasks;

            _prevFieldStyles = new List<FieldStyle>[tasks.Length];
            for (int i = 0; i < _tasks.Length; ++i)
            {
                _prevFieldStyles[i] = new List<FieldStyle>();                
                _prevFieldStyles[i].AddRange(_tasks[i].FieldStyles);
            }

            _nextFieldStyles = new List<FieldStyle>();
            _nextFieldStyles.AddRange(nextFieldStyles);
        }

        protected override void Do()
        {
            // Each element is cast to Task here, so the array must hold Task instances.
            foreach (Task task in _tasks)
            {
                View.ChangeFieldStylesAction(task, _nextFieldStyles);
            }
        }

        protected override void Undo()
        {
            // Entry i of the snapshot array belongs to task i, so both arrays must keep the same
            // order.
            for (int i = 0; i < _tasks.Length; ++i)
            {
                View.ChangeFieldStylesAction(_tasks[i], _prevFieldStyles[i]);
            }
        }

        /// <summary>
        /// Only the new styles are disposed; the saved previous styles stay with their tasks. The
        /// list is emptied first and the styles are then disposed from a copy, so the list no
        /// longer holds them while they are disposed.
        /// </summary>
        public void Dispose()
        {
            var styles = new FieldStyle[_nextFieldStyles.Count];
            _nextFieldStyles.CopyTo(styles, 0);
            _nextFieldStyles.Clear();
            for (int i = 0; i < styles.Length; ++i)
            {
                styles[i].Dispose();
            }
        }
    }
}
