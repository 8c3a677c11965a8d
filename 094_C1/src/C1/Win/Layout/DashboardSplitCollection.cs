/*
 * Presents the panels of a split-container layout as a collection of dashboard items. Populate
 * rebuilds the item list from the layout's item containers, giving each panel its id from the
 * helper, and throws when two panels share an id. The add, move, remove and clear methods change
 * the panels directly and set Dirty instead of editing the item list. Moves go through Insert,
 * which takes the target item's panel, finds or creates a panel for the new item, removes that
 * panel from its current container and inserts it next to the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.SplitContainer;

namespace C1.Win.Layout
{
    class DashboardSplitCollection : DashboardControlCollection
    {
        private C1SplitContainer _container;

        internal override void SetHelper(ControlLayoutHelper helper)
        {
            base.SetHelper(helper);
            _container = _control as C1SplitContainer;
            // A new helper may point to a different control, so the item list is marked for
            // rebuilding.
            Dirty = true;
        }

        protected override void Populate()
        {
            Dirty = false;
            _items.Clear();
            foreach (C1SplitterPanel panel in _layout.LayoutItemContainers)
            {
                var id = _helper.GetId(panel);
                if (this[id] != null)
                {
                    throw new DuplicateIdException();
                }
                var item = new DashboardControlItem(_helper, panel, id, panel.Controls);
                _items.Add(item);
            }
        }

        /// <summary>
        /// Copying Dock from the origin panel keeps the new panel docked the same way as its
        /// neighbour; a null origin leaves the default.
        /// </summary>
        private C1SplitterPanel CreatePanel(string id, C1SplitterPanel origin)
        {
            var panel = _layout.CreateItemContainer(id) as C1SplitterPanel;
            if (origin != null)
            {
                panel.Dock = origin.Dock;
            }
            return panel;
        }

        /// <summary>
        /// An item already in the collection keeps its own panel. A new item whose id is already
        /// used throws. Otherwise a fresh panel is made with the new item's id.
        /// </summary>
        private C1SplitterPanel GetPanel(DashboardItem newItem, C1SplitterPanel origin)
        {
            C1SplitterPanel panel = null;
            if (_items.Contains(newItem))
            {
                panel = newItem.ItemContainer as C1SplitterPanel;
            }
            else if (this[newItem.Id] != null)
            {
                throw new DuplicateIdException();
            }
            if (panel == null)
            {
                panel = CreatePanel(newItem.Id, origin);
            }
            return panel;
        }

        private void Insert(bool after, string id, DashboardItem newItem)
        {
            var item = this[id];
            if (item == null)
            {
                throw new IdNotFoundException();
            }
            var original = item.ItemContainer as C1SplitterPanel;
            var panel = GetPanel(newItem, original);

            // It could currently reside somewhere else...
            int index = original.SplitContainer.Panels.IndexOf(original);
            C1SplitContainer container = panel.SplitContainer;
            if (container.Panels.Contains(panel))
            {
                // Removing an earlier panel from the same container shifts the target's index down by one.
                if (container == original.SplitContainer && container.Panels.IndexOf(panel) < index)
                {
                    // Example: target at index 3 and moved panel at index 1 in the same container;
                    // after removal the target is at 2, so MoveAfter inserts at 3, right behind
                    // it.
                    index--;
                }
                container.Panels.BeginUpdate();
                container.Panels.Remove(panel);
                container.Panels.EndUpdate();
            }

            // Now into newly hosting spc
            original.SplitContainer.Panels.BeginUpdate();
            // MoveBefore uses the target's index and MoveAfter uses the next one; the panel takes
            // the target's Dock.
            original.SplitContainer.Panels.Insert(after ? index + 1 : index, panel);
            panel.Dock = original.Dock;
            original.SplitContainer.Panels.EndUpdate();
            Dirty = true;
        }

        public override void Clear()
        {
            // Panels and child controls are both removed inside one BeginUpdate/EndUpdate pair.
            _container.Panels.BeginUpdate();
            _container.Panels.Clear();
            _container.Controls.Clear();            
            _container.Panels.EndUpdate();
            Dirty = true;
        }

        [Obsolete]
        public override void InsertBefore(string id, DashboardItem newItem)
        {
            MoveBefore(id, newItem);
        }

        public override void MoveBefore(string id, DashboardItem newItem)
        {
            Insert(false, id, newItem);
        }

        [Obsolete]
        public override void InsertAfter(string id, DashboardItem newItem)
        {
            MoveAfter(id, newItem);
        }

        public override void MoveAfter(string id, DashboardItem newItem)
        {
            Insert(true, id, newItem);
        }

        public override DashboardItem Add(string id, IList items)
        {
            if (this[id] != null)
            {
                throw new DuplicateIdException();
            }
            // The new panel copies its Dock from the current last item's panel, or keeps the
            // default when the collection is empty.
            var origin = Count > 0 ? (C1SplitterPanel)this[Count - 1].ItemContainer : null;
            var panel = CreatePanel(id, origin);
            panel.Controls.AddRange(items.Cast<Control>().ToArray());
            Dirty = true;
            // The return value is the item found by the id after the panel has been created.
            return this[id];
        }

        public override bool Remove(string id)
        {
            var item = this[id]; // no id check
            if (item != null)
            {
                var panel = item.ItemContainer as C1SplitterPanel;
                panel.SplitContainer.Panels.Remove(panel);
                Dirty = true;
                return true;
            }
            // An unknown id returns false and leaves the layout unchanged.
            return false;
        }
    }
}
