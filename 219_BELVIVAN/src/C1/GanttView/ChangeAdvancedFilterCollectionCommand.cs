/*
 * Replaces the view's advanced filter list and can put the old list back. Both lists are copied
 * into private lists at construction. Later changes to the live collection or to the caller's
 * collection therefore do not alter what Do and Undo restore.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System.Collections.Generic;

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

        /// <summary>
        /// Clears and re-adds items instead of swapping the collection, so the view keeps the same
        /// collection object. The filters are shared references, so only membership and order are
        /// restored, not each filter's settings.
        /// </summary>
        private void UpdateFilterList(List<AdvancedFilter> filters)
        {
            _filters.Clear();
            foreach (var f in filters)
            {
                _filters.Add(f);
            }
        }
    }
}
