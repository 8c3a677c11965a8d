/*
 * Sorts the view's tasks with a comparer and, on undo, restores the comparer in use at
 * construction. A null comparer on either side means no sort, so Do or Undo calls RemoveSort
 * instead.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System.Collections.Generic;

    internal class SortCommand : BaseCommand
    {        
        private IComparer<Task> _prevComparer;
        private IComparer<Task> _nextComparer;

        public SortCommand(RenvaLin view, IComparer<Task> newComparer)
            : base(view)        
        {            
            // Read here, so the command must be created before the sort changes; a view with no
            // sort yields null, and Undo then removes the sort.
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
