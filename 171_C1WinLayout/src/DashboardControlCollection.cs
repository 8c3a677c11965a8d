/*
 * Exposes the panel children of a host control as dashboard items keyed by each container's id.
 * Populate rebuilds the cached item list from the child controls and clears Dirty. The mutators
 * Add, Clear, Remove, MoveBefore and MoveAfter change the host's Controls directly and then set
 * Dirty. Reordering relies on child indices in the host's control collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1SplitContainer;

namespace C1.Win.Layout
{
    internal class DashboardControlCollection : DashboardCollection
    {
        protected ControlLayoutHelper _helper;
        protected ILayout _layout;
        protected Control _control;

        /// <summary>
        /// Must be called before any other member, since every method reads the helper, layout and
        /// control stored here.
        /// </summary>
        internal virtual void SetHelper(ControlLayoutHelper helper)
        {
            _helper = helper;
            _layout = helper.Layout;
            _control = helper.Control;
        }

        /// <summary>
        /// Each child must be a Panel or a C1SplitterPanel; any other child type throws
        /// NotChildContainerException. Children whose id is already in the list are skipped.
        /// </summary>
        protected override void Populate()
        {
            Dirty = false;
            _items.Clear();

            foreach (Control child in _control.Controls)
            {
                if (child is Panel container)
                {
                    AddDashboardItem(container, child);
                }
                else if (child is C1SplitterPanel splitterPanel)
                {
                    AddDashboardItem(splitterPanel, child);
                }
                else
                {
                    throw new NotChildContainerException();
                }
            }
        }

        internal override DashboardItem SelectedItem => this[_helper.GetId(_helper.SelectedItemContainer)];

        /// <summary>
        /// Throws DuplicateIdException if the id exists. Otherwise the new container is added to
        /// the host, and the item is looked up again by id rather than built here.
        /// </summary>
        public override DashboardItem Add(string id, IList items)
        {
            if (this[id] != null)
                throw new DuplicateIdException();

            var panel = CreatePanel(id, items);
            _control.Controls.Add(panel);
            Dirty = true;

            return this[id];
        }

        public override void Clear()
        {
            ControlLayoutHelper.Clear(_control);
            Dirty = true;
        }

        [System.Obsolete]
        public override void InsertBefore(string id, DashboardItem newItem)
        {
            MoveBefore(id, newItem);
        }

        /// <summary>
        /// The panel is given the target's current child index, which pushes the target one place
        /// later. MoveAfter uses the index plus one instead. Both throw IdNotFoundException when
        /// the target id is unknown.
        /// </summary>
        public override void MoveBefore(string id, DashboardItem newItem)
        {
            var destItem = this[id];
            if (destItem == null)
                throw new IdNotFoundException();

            var panel = GetPanel(newItem);
            _control.Controls.Add(panel);
            _control.Controls.SetChildIndex(panel, _control.Controls.GetChildIndex(destItem.ItemContainer as Control));
            Dirty = true;
        }

        [System.Obsolete]
        public override void InsertAfter(string id, DashboardItem newItem)
        {
            MoveAfter(id, newItem);
        }

        public override void MoveAfter(string id, DashboardItem newItem)
        {
            var destItem = this[id];
            if (destItem == null)
                throw new IdNotFoundException();

            var panel = GetPanel(newItem);
            _control.Controls.Add(panel);
            _control.Controls.SetChildIndex(panel, _control.Controls.GetChildIndex(destItem.ItemContainer as Control) + 1);
            Dirty = true;
        }

        /// <summary>
        /// Returns false without changes when no item has the id.
        /// </summary>
        public override bool Remove(string id)
        {
            var item = this[id];
            if (item != null)
            {
                _control.Controls.Remove(item.ItemContainer as Control);
                Dirty = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The container is emptied first so it holds only the supplied items, which must all be
        /// Controls or the Cast throws.
        /// </summary>
        private Control CreatePanel(string id, IList items)
        {
            var panel = _layout.CreateItemContainer(id) as Panel;
            ControlLayoutHelper.Clear(panel);

            panel.Controls.AddRange(items.Cast<Control>().ToArray());
            return panel;
        }

        /// <summary>
        /// Reuses the existing container when the item already belongs to this collection. A
        /// foreign item whose id is taken throws DuplicateIdException; otherwise a new container is
        /// built from its id and items.
        /// </summary>
        private Control GetPanel(DashboardItem newItem)
        {
            Control panel = null;
            if (_items.Contains(newItem))
            {
                panel = newItem.ItemContainer as Control;
            }
            else if (this[newItem.Id] != null)
            {
                throw new DuplicateIdException();
            }

            if (panel == null)
            {
                panel = CreatePanel(newItem.Id, newItem.Items);
            }

            return panel;
        }

        private bool AddDashboardItem(Control panel, Control control)
        {
            var id = _helper.GetId(panel);
            if (this[id] != null)
                return false;

            // The item wraps the container's live Controls collection, so later changes to the
            // container show through Items.
            var item = new DashboardControlItem(_helper, control, id, control.Controls);
            _items.Add(item);

            return true;
        }
    }
}
