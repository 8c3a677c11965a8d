/*
 * Applies one shared list of field styles to several tasks and restores each task's own earlier
 * list on undo. The constructor snapshots each task's styles into an array indexed like the task
 * array, and both directions go through the view's field-style action.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.GanttView
{
    internal class ChangeFieldStylesCommand : BaseCommand, IDisposable
    {
        private BaseTask[] _tasks;
        private List<FieldStyle>[] _prevFieldStyles;
        private List<FieldStyle> _nextFieldStyles;

        public ChangeFieldStylesCommand(RenvaLin view, BaseTask[] tasks, ICollection<FieldStyle> nextFieldStyles)
            : base(view)
        {
            _tasks = tasks;
            // Entry i holds the styles of task i, and Undo relies on that pairing.
            _prevFieldStyles = new List<FieldStyle>[tasks.Length];
            for (int i = 0; i < _tasks.Length; i++)
            {
                _prevFieldStyles[i] = new List<FieldStyle>();
                _prevFieldStyles[i].AddRange(_tasks[i].FieldStyles);
            }
            _nextFieldStyles = new List<FieldStyle>();
            _nextFieldStyles.AddRange(nextFieldStyles);
        }

        protected override void Do()
        {
            foreach (Task task in _tasks)
            {
                View.ChangeFieldStylesAction(task, _nextFieldStyles);
            }
        }

        protected override void Undo()
        {
            for (int i = 0; i < _tasks.Length; i++)
            {
                View.ChangeFieldStylesAction(_tasks[i], _prevFieldStyles[i]);
            }
        }

        public void Dispose()
        {
            // The new styles are copied to an array and the list is emptied before each style is
            // disposed; the saved previous styles are not disposed.
            FieldStyle[] arr = new FieldStyle[_nextFieldStyles.Count];
            _nextFieldStyles.CopyTo(arr, 0);
            _nextFieldStyles.Clear();
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i].Dispose();
            }
        }
    }
}
