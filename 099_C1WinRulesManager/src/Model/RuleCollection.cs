/*
 * A bindable rule list in which position is priority, since RulesModel evaluates rules from index
 * 0 upward. IncreasePriority and DecreasePriority move a rule one place by removing and
 * reinserting it. While _suspendEvents is set, every notification is dropped, so listeners see one
 * ItemMoved instead of a delete and an add.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.RulesManager.Model
{
    public class RuleCollection : BindingList<IRule>, IRuleCollection
    {
        private bool _suspendEvents;

        public void AddRange(IEnumerable<IRule> rules)
        {
            if (rules == null)
                return;

            foreach (var item in rules)
                Add(item);
        }

        public void IncreasePriority(IRule rule)
        {
            var index = IndexOf(rule);
            // A rule already at the top, or not in the list (index -1), is left alone.
            if (index > 0)
            {
                var oldIndex = index - 1;
                _suspendEvents = true;
                Remove(rule);
                Insert(oldIndex, rule);
                _suspendEvents = false;
                // Moving a rule from 3 to 2 raises an event with NewIndex 2 and OldIndex 3.
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, oldIndex, index));
            }
        }

        public void DecreasePriority(IRule rule)
        {
            var index = IndexOf(rule);
            // The last rule, or a rule not in the list, is left alone.
            if (index >= 0 && index < Count - 1)
            {
                var oldIndex = index + 1;
                _suspendEvents = true;
                Remove(rule);
                Insert(oldIndex, rule);
                _suspendEvents = false;
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, oldIndex, index));
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (!_suspendEvents)
                base.OnListChanged(e);
        }
    }
}
