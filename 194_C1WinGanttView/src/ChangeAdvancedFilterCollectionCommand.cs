/*
 * Undoable replacement of the view's advanced filter collection. The constructor copies the
 * current items and the requested items into private lists, and Do or Undo clears the live
 * collection and refills it from one of them.
 */
using System.Collections.Generic;

namespace C1.Win.GanttView
{
    internal class ChangeAdvancedFilterCollectionCommand : BaseCommand
    {
        private List<AdvancedFilter> _prevList;
        private List<AdvancedFilter> _nextList;
        private AdvancedFilterCollection _filters;

        public ChangeAdvancedFilterCollectionCommand(RenvaLin view, ICollection<AdvancedFilter> nextList)
            : base(view)
        {
            _filters = view.FilterDefinition.Items;
            _prevList = new List<AdvancedFilter>();
            // Copying now keeps the old contents even after the live collection is cleared.
            _prevList.AddRange(_filters);
            _nextList = new List<AdvancedFilter>();
            _nextList.AddRange(nextList);
        }

        protected override void Do()
        {
            UpdateFilterList(_nextList);
        }

        protected override void Undo()
        {
            UpdateFilterList(_prevList);
        }

        private void UpdateFilterList(List<AdvancedFilter> filters)
        {
            _filters.Clear();
            foreach (AdvancedFilter filter in filters)
            {
                _filters.Add(filter);
            }
        }
    }
}
