/*
 * Applies a task filter to the view and can return to the filter that was active when the command
 * was built. A null filter on either side clears filtering instead.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class FilterCommand : BaseCommand
    {
        private BaseTaskFilter _oldFilter;
        private BaseTaskFilter _newFilter;

        public FilterCommand(RenvaLin view, BaseTaskFilter newFilter) : base(view)        
        {
            // When the same non-advanced instance is passed again, Do gets a clone while Undo
            // keeps the original; advanced filters and different instances are stored as given.
            var oldFilter = view.FilterDefinition.CurrentFilter;
            // clone filter in case simple filters (Uncomplete Tasks, Milestones, etc)
            // to store old and new instance of filter
            if (oldFilter != null && ReferenceEquals(oldFilter, newFilter) && !(oldFilter is AdvancedFilter))
            {
                _newFilter = newFilter.Clone() as BaseTaskFilter;
            }
            else
            {
                _newFilter = newFilter;
            }
            
            // Read from the same property as before, so this is the filter current at
            // construction, which may be null.
            _oldFilter = view.FilterDefinition.CurrentFilter;
        }
            
        protected override void Do()
        {
            ApplyFilter(_newFilter);
        }

        protected override void Undo()
        {
            ApplyFilter(_oldFilter);            
        }

        private void ApplyFilter(BaseTaskFilter filter)
        {
            if (filter == null)
            {
                View.ClearFilters();
            }
            else
            {
                View.ApplyFilter(filter);
            }            
        }
    }
}
