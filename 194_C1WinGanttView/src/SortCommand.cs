/*
 * Undoable sort change that stores the view's current comparer and a new one. Each direction sorts
 * with its comparer or, when that comparer is null, removes sorting.
 */
using System.Collections.Generic;

namespace C1.Win.GanttView
{
    internal class SortCommand : BaseCommand
    {
        private IComparer<Task> _prevComparer;
        private IComparer<Task> _nextComparer;

        public SortCommand(RenvaLin view, IComparer<Task> newComparer)
            : base(view)
        {
            // A null previous comparer means the view was unsorted, so Undo removes the sort.
            _prevComparer = view.CurrentComparer;
            _nextComparer = newComparer;
        }

        protected override void Do()
        {
            if (_nextComparer != null)
            {
                View.SortTasks(_nextComparer);
            }
            else
            {
                View.RemoveSort();
            }
        }

        protected override void Undo()
        {
            if (_prevComparer != null)
            {
                View.SortTasks(_prevComparer);
            }
            else
            {
                View.RemoveSort();
            }
        }
    }
}
