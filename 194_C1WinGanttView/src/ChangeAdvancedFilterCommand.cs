/*
 * Undoable rename and condition change of one advanced filter, switching between the old and new
 * name-plus-conditions pairs through the filter's update method.
 */
using System.Collections.Generic;

namespace C1.Win.GanttView
{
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
            _oldName = filter.Name;
            _oldConditions = new List<ConditionTaskFilter>();
            foreach (ConditionTaskFilter cond in filter.Conditions)
            {
                // Conditions are cloned so later edits to the filter's live conditions cannot
                // alter the saved undo state.
                _oldConditions.Add(cond.Clone() as ConditionTaskFilter);
            }
            _newName = newName;
            _newConditions = new List<ConditionTaskFilter>();
            foreach (ConditionTaskFilter cond in newConditions)
            {
                // The new conditions are cloned too, so the caller's collection can change after
                // construction without affecting redo.
                _newConditions.Add(cond.Clone() as ConditionTaskFilter);
            }
        }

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
