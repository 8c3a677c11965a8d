/*
 * Switches the view's grouping between the set captured at construction and a new set filled
 * through SaveNewGroupModels, together with the MaintainHierarchy flag. The constructor snapshots
 * the current group items, so it must run before the grouping changes. SaveNewGroupModels must
 * then be called before Do.
 */
using BELVIVAN.GanttView;

#nullable disable

namespace C1.GanttView
{
    internal class GroupCommand : BaseCommand
    {
        bool _oldMaintainHierarchy;
        bool _newMaintainHierarchy;

        GroupModelCollection _oldFroupModels;

        GroupModelCollection _newGroupModels;

        public GroupCommand(RenvaLin view) : base(view)
        {
            // Copies the items into a new collection, so later changes to the view's group
            // definition do not alter the saved old state.
            _oldFroupModels = new GroupModelCollection();
            var groupDefinition = View.GroupDefinition;
            foreach (var c in groupDefinition.Items)
            {
                _oldFroupModels.Add(c);
            }
            _oldMaintainHierarchy = groupDefinition.MaintainHierarchy;

            _newGroupModels = new GroupModelCollection();
        }

        #region ** BaseCommand implementation

        protected override void Do()
        {
            // When the hierarchy flag differs, the current items are cleared before the flag is
            // set and the grouping is applied again.
            if (_oldMaintainHierarchy != _newMaintainHierarchy)
            {
                View.GroupDefinition.Items.Clear();
                View.GroupDefinition.MaintainHierarchy = _newMaintainHierarchy;
            }
            // An empty new set means no grouping, so the view's groups are cleared instead.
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

        #endregion
        /// <summary>
        /// Adds one model without touching _newMaintainHierarchy, which stays false unless the
        /// other overload set it.
        /// </summary>
        public void SaveNewGroupModels(BaseGroup model)
        {
            _newGroupModels.Add(model);
        }
        public void SaveNewGroupModels(System.Collections.Generic.ICollection<BaseGroup> models, bool maintainHierarchy)
        {
            _newMaintainHierarchy = maintainHierarchy;
            // Appends, so models from earlier calls are kept.
            foreach (var m in models)
            {
                _newGroupModels.Add(m);
            }
        }
    }
}
