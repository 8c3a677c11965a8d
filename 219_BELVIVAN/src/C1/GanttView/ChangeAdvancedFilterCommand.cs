/*
 * Renames an advanced filter and replaces its conditions, with undo back to the former name and
 * conditions. Both condition sets are cloned one by one at construction. Later edits to the live
 * conditions or to the caller's collection therefore leave the stored copies unchanged.
 */
namespace C1.GanttView
{
    using System.Collections.Generic;
    using BELVIVAN.GanttView;

    internal class ChangeAdvancedFilterCommand : BaseCommand
    {
        private AdvancedFilter _filter;
        private List<ConditionTaskFilter> _oldConditions;
        private List<ConditionTaskFilter> _newConditions;
        private string _oldName;
        private string _newName;

        public ChangeAdvancedFilterCommand(RenvaLin view, AdvancedFilter filter, string newName, ICollection<ConditionTaskFilter> newConditions)
            : base(view)        
        {
            _filter = filter;

            // The old state is read from the filter here, so the command must be created before
            // the filter is edited.
            _oldName = filter.Name;            
            _oldConditions = new List<ConditionTaskFilter>();
            foreach (var c in filter.Conditions)
            {
                _oldConditions.Add(c.Clone() as ConditionTaskFilter);
            }

            _newName = newName;
            _newConditions = new List<ConditionTaskFilter>();
            foreach (var c in newConditions)
            {
                _newConditions.Add(c.Clone() as ConditionTaskFilter);
            }
        }

        /// <summary>
        /// The same cloned lists are passed on every redo and undo.
        /// </summary>
        protected override void Do()
        {
            _filter.UpdateFilterAction(_newName, _newConditions);
        }

        protected override void Undo()
        {
            _filter.UpdateFilterAction(_oldName, _oldConditions);
        }
    }
}
