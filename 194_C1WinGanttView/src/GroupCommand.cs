/*
 * Undoable grouping change: the constructor copies the view's current group items and hierarchy
 * flag, and the caller then fills the new groups through SaveNewGroupModels before the command
 * runs. Do and Undo apply one of the two sets, first clearing the items and switching the flag
 * when the two flags differ, and clear grouping when that set is empty.
 */
using System.Collections.Generic;

namespace C1.Win.GanttView
{
    internal class GroupCommand : BaseCommand
    {
        private bool _oldMaintainHierarchy;
        private bool _newMaintainHierarchy;
        private GroupModelCollection _oldFroupModels;
        private GroupModelCollection _newGroupModels;

        public GroupCommand(RenvaLin view)
            : base(view)
        {
            _oldFroupModels = new GroupModelCollection();
            GroupDefinition oldGroup = View.GroupDefinition;
            foreach (BaseGroup item in oldGroup.Items)
            {
                // The items go into a separate collection, so later changes to the live definition
                // leave the saved set intact.
                _oldFroupModels.Add(item);
            }
            _oldMaintainHierarchy = oldGroup.MaintainHierarchy;

            // Starts empty; the new hierarchy flag stays false unless the two-argument overload
            // sets it.
            _newGroupModels = new GroupModelCollection();
        }

        protected override void Do()
        {
            if (_oldMaintainHierarchy != _newMaintainHierarchy)
            {
                View.GroupDefinition.Items.Clear();
                View.GroupDefinition.MaintainHierarchy = _newMaintainHierarchy;
            }
            if (_newGroupModels.Count > 0)
            {
                View.Group(_newGroupModels);
            }
            else
            {
                View.ClearGroup();
            }
        }

        protected override void Undo()
        {
            if (_oldMaintainHierarchy != _newMaintainHierarchy)
            {
                View.GroupDefinition.Items.Clear();
                View.GroupDefinition.MaintainHierarchy = _oldMaintainHierarchy;
            }
            if (_oldFroupModels.Count > 0)
            {
                View.Group(_oldFroupModels);
            }
            else
            {
                View.ClearGroup();
            }
        }

        public void SaveNewGroupModels(BaseGroup model)
        {
            _newGroupModels.Add(model);
        }

        public void SaveNewGroupModels(ICollection<BaseGroup> models, bool maintainHierarchy)
        {
            // Models are appended to any already saved rather than replacing them.
            _newMaintainHierarchy = maintainHierarchy;
            foreach (BaseGroup model in models)
            {
                _newGroupModels.Add(model);
            }
        }
    }
}
