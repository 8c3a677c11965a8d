/*
 * Undoable filter change that remembers the view's current filter and applies either it or the new
 * one; a null filter means all filters are cleared.
 */
namespace C1.Win.GanttView
{
    internal class FilterCommand : BaseCommand
    {
        private BaseTaskFilter _oldFilter;
        private BaseTaskFilter _newFilter;

        public FilterCommand(RenvaLin view, BaseTaskFilter newFilter)
            : base(view)
        {
            BaseTaskFilter oldFilter = view.FilterDefinition.CurrentFilter;
            // When the same non-advanced filter object is applied again, a clone becomes the new
            // filter, so the old and new filters are separate objects.
            if (oldFilter != null && oldFilter == newFilter && !(oldFilter is AdvancedFilter))
            {
                _newFilter = newFilter.Clone() as BaseTaskFilter;
            }
            else
            {
                _newFilter = newFilter;
            }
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
            // Null occurs on Undo when no filter was active before the command.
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
