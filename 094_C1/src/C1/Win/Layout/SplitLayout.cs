/*
 * Arranges dashboard items as splitter panels inside a split container, and nested split
 * containers may sit inside those panels; most layout members forward to one shared
 * ControlLayoutHelper. A drag starts when SetPlaceholderAt swaps the dragged panel for a single
 * reusable placeholder that copies the panel's bounds, min height, dock and size ratio. Later
 * calls move the placeholder, or follow the cue under the pointer. With live cues, the layout is
 * saved to XML before each preview and reloaded when the cue changes. A call whose panel has no
 * split-container parent completes the drop. SaveLayout and LoadLayout write and rebuild the panel
 * tree from per-panel attributes.
 */
using C1.Win.SplitContainer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.Layout
{
    /// <summary>
    /// Dashboard layout manager that uses the C1SplitContainer control.
    /// </summary>
    public class SplitLayout : ILayout, ISupportInitialize
    {
        /// <summary>
        /// Shared helper that holds the options, theme and item collection; most interface members
        /// forward to it.
        /// </summary>
        private ControlLayoutHelper _helper;
        private C1SplitContainer _container;
        private Cues _cues;
        /// <summary>
        /// One panel reused for every drag. While its Parent is null no placeholder is placed, and
        /// the move code checks exactly that before starting a new one.
        /// </summary>
        private C1SplitterPanel _placeHolder = new C1SplitterPanel();
        /// <summary>
        /// _cue is the cue found on the latest hover call and decides what the drop does; _oldCue
        /// is the cue the current live preview was built for, so hovering the same cue again does
        /// not rebuild the preview.
        /// </summary>
        private Cue _cue, _oldCue;
        /// <summary>
        /// Root element holding the layout saved just before a live preview was applied; non-null
        /// means a preview is in place and must be reloaded before another one is built.
        /// </summary>
        private XmlNode _storedLayout;

        internal ControlLayoutHelper Helper
        {
            get { return _helper; }
        }

        /// <summary>
        /// Passing null makes the public constructor create its own DashboardSplitContainer.
        /// </summary>
        internal SplitLayout()
            : this(null)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="SplitLayout" /> that uses the specified <see cref="C1SplitContainer" />.
        /// </summary>
        /// <param name="container">The <see cref="C1SplitContainer" /> object to use to generate the layout.</param>
        public SplitLayout(C1SplitContainer container)
        {
            _container = container ?? new DashboardSplitContainer();
            // The helper receives the shared placeholder, so it and the cues work on the same
            // placeholder instance this class moves around.
            _helper = new ControlLayoutHelper(this, _placeHolder, new DashboardSplitCollection(), true);
            // Cues are built on the same helper, so they see the same options and items.
            _cues = new Cues(_helper);
        }

        #region ILayout Members

        object ILayout.Container
        {
            get
            {
                return _container;
            }
        }

        void ILayout.SetParent(Control parent, bool attaching)
        {
            _helper.SetParent(parent, attaching);
        }

        IList ILayout.LayoutItemContainers
        {
            get
            {
                return GetItemContainers();
            }
        }

        DashboardCollection ILayout.Items
        {
            get { return _helper.Items; }
        }

        object ILayout.GetItemContainerOnPoint(Point pt)
        {
            // Hit test that returns the topmost child at the point among splitter panels and split
            // containers.
            return _helper.GetTopChildAtPoint(_container, pt, typeof(C1SplitterPanel), typeof(C1SplitContainer));
        }

        void ILayout.SelectItemContainer(object itemContainer)
        {
            _helper.SelectItemContainer(itemContainer);
        }

        void ILayout.DeselectItemContainer(object itemContainer)
        {
            _helper.DeselectItemContainer(itemContainer);
        }

        DragType ILayout.CanDrag(object itemContainer, Point pt)
        {
            // Only the Drag bit of the helper's answer survives; any other bits it reports are
            // cleared, so this layout offers dragging only.
            return _helper.CanDrag(itemContainer, pt) & DragType.Drag;
        }

        Rectangle ILayout.GetBounds(object itemContainer)
        {
            return _helper.GetBounds(itemContainer);
        }

        bool ILayout.SetBounds(object itemContainer, Rectangle bounds, DragType dragType)
        {
            return _helper.SetBounds(itemContainer, bounds);
        }

        Image ILayout.GetFace(object itemContainer)
        {
            return _helper.GetFace(itemContainer);
        }

        private Cue ShowCues(object itemContainer, Point pt)
        {
            // Cue positions are in screen coordinates, so the point is converted from the client
            // coordinates of the container's parent; this needs the container to be parented.
            return _cues.Show(itemContainer, _container.Parent.PointToScreen(pt));
        }

        private void HideCues()
        {
            _cues.Hide();
        }

        /// <summary>
        /// Placeholder moves used when cues are off: the placeholder simply takes the slot of
        /// whatever panel is under the pointer, and a panel with no split-container parent is
        /// dropped into the placeholder's slot.
        /// </summary>
        private void SetPlaceholderAtNoCues(object itemContainer, Point pt)
        {
            // Layout stays suspended across all the removes and inserts below, and the finally
            // block resumes it even on the early returns.
            _container.SuspendLayout();
            try
            {
                C1SplitterPanel panel = itemContainer as C1SplitterPanel;

                // Hovering the placeholder itself leaves everything as it is.
                if (panel == _placeHolder)
                {
                    return;
                }
                else if ((panel == null) && pt.IsEmpty)
                {
                    return;
                }
                else if (panel == null)
                {
                    return;
                }

                // A panel inside a split container means a drag start or a hover; a panel with no
                // such parent falls through to the drop code after this block.
                var parent = panel.Parent as C1SplitContainer;
                if (parent != null)
                {
                    int index = parent.Panels.IndexOf(panel);

                    // Drag start: the panel leaves its container and the placeholder fills the
                    // same index with the panel's geometry. Example: panels A, B, C and dragging B
                    // (index 1) gives A, placeholder, C.
                    if (_placeHolder.Parent == null)
                    {
                        parent.Panels.Remove(panel);
                        _placeHolder.Bounds = panel.Bounds;
                        _placeHolder.MinHeight = panel.MinHeight;
                        _placeHolder.Dock = panel.Dock;
                        _placeHolder.SizeRatio = panel.SizeRatio;
                        parent.Panels.Insert(index, _placeHolder);
                    }
                    else
                    {
                        // The placeholder's index in the hovered panel's container; -1 means the
                        // placeholder currently sits in a different container.
                        int newIndex = parent.Panels.IndexOf(_placeHolder);
                        if (newIndex != index)
                        {
                            var currParent = _placeHolder.Parent as C1SplitContainer;
                            double currSizeRatio = 0.0;
                            // In the cross-container case the hovered panel and the placeholder
                            // swap containers, so the placeholder's old index and size ratio are
                            // kept for the hovered panel.
                            bool isRemove = newIndex == -1;
                            var currDock = _placeHolder.Dock;

                            if (isRemove)
                            {
                                if (_helper.IsChild(currParent, panel))
                                {
                                    // Any change has been applied. Need to skip the action.
                                    return;
                                }
                                // The hovered panel's parent is read again before the
                                // cross-container move.
                                parent = panel.Parent as C1SplitContainer;
                                if (parent == null)
                                {
                                    return;
                                }

                                // In the cross-container case this index refers to the
                                // placeholder's own container, where the hovered panel will be
                                // inserted.
                                newIndex = currParent.Panels.IndexOf(_placeHolder);
                                currSizeRatio = _placeHolder.SizeRatio;
                            }

                            // Same-container example: A, placeholder, C while hovering C (index
                            // 2): removing gives A, C; inserting at 2 gives A, C, placeholder.
                            // Hovering A (index 0) instead gives placeholder, A, C.
                            currParent.Panels.Remove(_placeHolder);
                            parent.Panels.Insert(index, _placeHolder);
                            // The placeholder adopts the hovered panel's size ratio and dock so it
                            // occupies the same share of space.
                            _placeHolder.SizeRatio = panel.SizeRatio;
                            _placeHolder.Dock = panel.Dock;

                            // Cross-container swap: the hovered panel goes to the placeholder's
                            // former slot with the placeholder's former size ratio.
                            if (isRemove)
                            {
                                parent.Panels.Remove(panel);
                                currParent.Panels.Insert(newIndex, panel);
                                panel.SizeRatio = currSizeRatio;
                            }

                            // In both cases the hovered panel takes the dock the placeholder had
                            // before the move.
                            panel.Dock = currDock;
                        }
                    }

                    return;
                }

                // Drop: the panel replaces the placeholder at its index and inherits its size
                // ratio and dock. This assumes a placeholder was placed by an earlier call.
                parent = _placeHolder.Parent as C1SplitContainer;
                int holderIndex = parent.Panels.IndexOf(_placeHolder);
                // Clearing the Parent resets the placeholder, so the next drag is seen as a new
                // start.
                _placeHolder.Parent = null;
                parent.Panels.Remove(_placeHolder);
                parent.Panels.Insert(holderIndex, panel);
                panel.SizeRatio = _placeHolder.SizeRatio;
                panel.Dock = _placeHolder.Dock;
            }
            finally
            {
                _container.ResumeLayout();
            }
        }

        /// <summary>
        /// Drag handling when cues are on. Hover calls place the placeholder and show cues; with
        /// live cues the layout also previews the cue's result. A final call for a detached panel
        /// applies the last cue found.
        /// </summary>
        void ILayout.SetPlaceholderAt(object itemContainer, Point pt)
        {
            // With cues switched off, the simpler slot-following logic is used instead.
            if (_helper.Options.Cues == CuesType.None)
            {
                SetPlaceholderAtNoCues(itemContainer, pt);
                return;
            }

            // Suspended for all structural changes; the finally block resumes layout on every exit
            // path.
            _container.SuspendLayout();

            try
            {
                C1SplitterPanel panel = itemContainer as C1SplitterPanel;
                if (panel == null)
                {
                    if (pt.IsEmpty)
                    {
                        return;
                    }
                    else if (panel == null)
                    {
                        return;
                    }
                }

                // A panel still inside a split container means a hover; otherwise the drop branch
                // further down runs.
                var parent = panel.Parent as C1SplitContainer;
                if (parent != null)
                {
                    int index = parent.Panels.IndexOf(panel);

                    // Same drag start as without cues, plus dropping any snapshot left from an
                    // earlier drag.
                    if (_placeHolder.Parent == null)
                    {
                        parent.Panels.Remove(panel);
                        _placeHolder.Bounds = panel.Bounds;
                        _placeHolder.MinHeight = panel.MinHeight;
                        _placeHolder.Dock = panel.Dock;
                        _placeHolder.SizeRatio = panel.SizeRatio;
                        parent.Panels.Insert(index, _placeHolder);
                        _storedLayout = null;
                    }

                    // The cue under the pointer, or null; it is kept in _cue even without live
                    // cues, because the drop reads it.
                    _cue = ShowCues(panel, pt);
                    // Previews are rebuilt only for live cues and only when the cue under the
                    // pointer changes; otherwise the placeholder stays where the earlier preview
                    // put it.
                    if ((_helper.Options.Cues == CuesType.LiveCues) && (_cue != _oldCue))
                    {
                        // Undoes the previous preview by reloading the snapshot; LoadLayout
                        // expects the SplitLayout element that SaveLayout appended under the root.
                        if (_storedLayout != null)
                        {
                            ((ILayout)this).LoadLayout(_storedLayout["SplitLayout"]);
                            _storedLayout = null;
                        }

                        if (_cue != null)
                        {
                            // Snapshot taken before applying the new preview, so the next cue
                            // change or drop can restore or discard it.
                            XmlDocument doc = new XmlDocument();
                            _storedLayout = doc.AppendChild(doc.CreateElement("root"));
                            ((ILayout)this).SaveLayout(_storedLayout);

                            // A center cue swaps the placeholder with the aimed panel, including
                            // their dock and size ratio.
                            if (_cue.CueAim == CueAim.Center)
                            {
                                //swap
                                C1SplitterPanel aimPanel = _cue.Aim as C1SplitterPanel;
                                C1SplitContainer aimParent = aimPanel.SplitContainer;
                                C1SplitContainer currParent = _placeHolder.SplitContainer;
                                int aimIndex = aimParent.Panels.IndexOf(aimPanel);
                                int currIndex = currParent.Panels.IndexOf(_placeHolder);
                                var aimDock = aimPanel.Dock;
                                var aimSizeRatio = aimPanel.SizeRatio;
                                var currDock = _placeHolder.Dock;
                                var currSizeRatio = _placeHolder.SizeRatio;

                                aimParent.Panels.Remove(aimPanel);
                                currParent.Panels.Remove(_placeHolder);
                                // Inserting at the lower index first keeps the second index valid
                                // when both sit in one container. Example: placeholder at 0 and
                                // aim at 1: removing both empties the list, aim goes in at 0 and
                                // the placeholder at 1, so they have traded places.
                                if (aimIndex < currIndex)
                                {
                                    aimParent.Panels.Insert(aimIndex, _placeHolder);
                                    currParent.Panels.Insert(currIndex, aimPanel);
                                }
                                else
                                {
                                    currParent.Panels.Insert(currIndex, aimPanel);
                                    aimParent.Panels.Insert(aimIndex, _placeHolder);
                                }

                                aimPanel.SizeRatio = currSizeRatio;
                                aimPanel.Dock = currDock;
                                _placeHolder.SizeRatio = aimSizeRatio;
                                _placeHolder.Dock = aimDock;
                            }
                            else
                            {
                                //split
                                parent = _cue.Aim as C1SplitContainer;

                                _placeHolder.SplitContainer.Panels.Remove(_placeHolder);
                                parent.Panels.Insert(0, _placeHolder);

                                if (_cue.CueAim == CueAim.Top)
                                {
                                    _placeHolder.Dock = PanelDockStyle.Top;
                                }
                                else if (_cue.CueAim == CueAim.Bottom)
                                {
                                    _placeHolder.Dock = PanelDockStyle.Bottom;
                                }
                                else if (_cue.CueAim == CueAim.Left)
                                {
                                    _placeHolder.Dock = PanelDockStyle.Left;
                                }
                                else if (_cue.CueAim == CueAim.Right)
                                {
                                    _placeHolder.Dock = PanelDockStyle.Right;
                                }
                            }
                        }

                        // Remembers which cue the preview was built for; the return leaves the
                        // preview in place until the next call.
                        _oldCue = _cue;
                        return;
                    }
                }
                else
                {
                    // Drop branch: cues are hidden and the cue from the last hover decides where
                    // the panel lands.
                    HideCues();

                    if (_cue != null)
                    {
                        if (_cue.CueAim == CueAim.Center)
                        {
                            // With live cues the swap preview already put the placeholder where
                            // the aimed panel was, so the dropped panel replaces the placeholder.
                            // Otherwise it replaces the aimed panel directly, and that panel then
                            // moves into the placeholder's slot.
                            C1SplitterPanel panel2Place = _helper.Options.Cues == CuesType.LiveCues ? _placeHolder : _cue.Aim as C1SplitterPanel;
                            parent = panel2Place.SplitContainer;
                            int newIndex = parent.Panels.IndexOf(panel2Place);
                            //place panel at place
                            parent.Panels.Remove(panel2Place);
                            parent.Panels.Insert(newIndex, panel);
                            panel.Dock = panel2Place.Dock;
                            panel.SizeRatio = panel2Place.SizeRatio;

                            //remove placeholder and place panel2place at placeholder's prev place
                            parent = _placeHolder.Parent as C1SplitContainer;
                            // This only runs while the placeholder still has a split-container
                            // parent.
                            if (parent != null)
                            {
                                int holderIndex = parent.Panels.IndexOf(_placeHolder);
                                _placeHolder.Parent = null;
                                parent.Panels.Remove(_placeHolder);
                                parent.Panels.Insert(holderIndex, panel2Place);
                                panel2Place.SizeRatio = _placeHolder.SizeRatio;
                                panel2Place.Dock = _placeHolder.Dock;
                            }
                        }
                        else
                        {
                            // Edge drop: the panel goes to the front of the aimed container,
                            // docked on the cue's side. Then the placeholder is removed, the whole
                            // tree is repainted and the items are flagged as changed.
                            parent = _cue.Aim as C1SplitContainer;
                            parent.Panels.Insert(0, panel);
                            if (_cue.CueAim == CueAim.Top)
                            {
                                panel.Dock = PanelDockStyle.Top;
                            }
                            else if (_cue.CueAim == CueAim.Bottom)
                            {
                                panel.Dock = PanelDockStyle.Bottom;
                            }
                            else if (_cue.CueAim == CueAim.Left)
                            {
                                panel.Dock = PanelDockStyle.Left;
                            }
                            else if (_cue.CueAim == CueAim.Right)
                            {
                                panel.Dock = PanelDockStyle.Right;
                            }

                            _placeHolder.SplitContainer.Panels.Remove(_placeHolder);
                            _placeHolder.Parent = null;
                            _container.Invalidate(true);
                            _helper.Items.Dirty = true;
                        }
                    }
                    else
                    {
                        // No cue at drop time: the panel simply takes the placeholder's slot, size
                        // ratio and dock.
                        parent = _placeHolder.SplitContainer;
                        int newIndex = parent.Panels.IndexOf(_placeHolder);
                        _placeHolder.Parent = null;
                        parent.Panels.Remove(_placeHolder);
                        parent.Panels.Insert(newIndex, panel);
                        panel.SizeRatio = _placeHolder.SizeRatio;
                        panel.Dock = _placeHolder.Dock;
                    }

                    // The drop is final, so the preview snapshot is no longer needed.
                    _storedLayout = null;
                }
            }
            finally
            {
                _container.ResumeLayout();
            }
        }

        void ILayout.Attach(Dictionary<string, ICollection> itemContainers)
        {
            _helper.Attach(itemContainers, null);
        }

        /// <summary>
        /// Strips each panel of its content controls and returns them keyed by panel id. Nested
        /// split containers stay in place so the panel tree survives. When sited in a designer,
        /// each panel's change is announced before and after.
        /// </summary>
        Dictionary<string, ICollection> ILayout.Detach()
        {
            Dictionary<string, ICollection> result = new Dictionary<string, ICollection>();

            ISite site = _container.Site;
            IComponentChangeService s = (site != null) ? (IComponentChangeService)site.GetService(typeof(IComponentChangeService)) : null;

            foreach (C1SplitterPanel c in ((ILayout)this).LayoutItemContainers)
            {
                Control[] controls = _helper.GetDetachingControls(c, typeof(CaptionPanel), typeof(ToolIconBox), typeof(C1SplitContainer));
                if (controls.Length > 0)
                {
                    // Panels without content get no entry; Dictionary.Add throws if two panels
                    // report the same id.
                    result.Add(_helper.GetId(c), controls);
                }

                if (s != null)
                {
                    s.OnComponentChanging(c, null);
                }
                foreach (Control ctrl in controls)
                {
                    // Nested split containers are reported but not removed, so the nesting stays
                    // intact.
                    if (ctrl is C1SplitContainer)
                    {
                        continue;
                    }
                    c.Controls.Remove(ctrl);
                }
                if (s != null)
                {
                    s.OnComponentChanged(c, null, null, null);
                }
            }

            return result;
        }

        void ILayout.SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove, SynchronizeItemContainerDelegate sync)
        {
            _helper.SetDelegates(add, remove, sync);
        }

        string ILayout.GetId(object itemContainer)
        {
            return _helper.GetId(itemContainer);
        }

        void ILayout.SetId(object itemContainer, string id)
        {
            _helper.SetId(itemContainer, id);
        }

        /// <summary>
        /// Returns the panel already registered under the id, or creates one and adds it to the
        /// top-level container. When sited, creation goes through the designer host so the designer
        /// tracks the new component.
        /// </summary>
        object ILayout.CreateItemContainer(string id)
        {
            C1SplitterPanel newPanel = _helper.FindById(id, null) as C1SplitterPanel;
            if (newPanel == null)
            {
                _container.Panels.BeginUpdate();

                ISite site = _container.Site;
                IDesignerHost dh = (site != null) ? (IDesignerHost)site.GetService(typeof(IDesignerHost)) : null;
                IComponentChangeService ccs = (site != null) ? (IComponentChangeService)site.GetService(typeof(IComponentChangeService)) : null;

                newPanel = (dh != null) ? (dh.CreateComponent(typeof(C1SplitterPanel)) as C1SplitterPanel)
                    : new C1SplitterPanel();

                if (ccs != null)
                {
                    ccs.OnComponentChanging(newPanel, null);
                }
                _helper.SetId(newPanel, id);
                if (ccs != null)
                {
                    ccs.OnComponentChanged(newPanel, null, null, null);
                }

                _helper.SetId(newPanel, id);
                _container.Panels.Add(newPanel);

                _container.Panels.EndUpdate();
            }

            // The theme's padding is applied to both found and newly created panels.
            newPanel.Padding = _helper.Theme.ItemContainer.Padding;
            return newPanel;
        }

        /// <summary>
        /// Removes the panel with this id and its helper entry. Panels that host a nested split
        /// container are left alone, and unknown ids do nothing.
        /// </summary>
        void ILayout.RemoveItemContainer(string id)
        {
            C1SplitterPanel panel = _helper.FindById(id, null) as C1SplitterPanel;
            if (panel == null)
            {
                return;
            }

            foreach (object ctrl in panel.Controls)
            {
                if (ctrl is C1SplitContainer)
                {
                    return;
                }
            }

            // A detached panel while the placeholder is placed is the state left mid-drag; the
            // placeholder is taken out and the cues hidden before removal.
            if (panel.Parent == null && _placeHolder.Parent != null)
            {
                var pPanel = _placeHolder.Parent as C1SplitContainer;
                _placeHolder.Parent = null;
                pPanel.Panels.Remove(_placeHolder);

                HideCues();
            }

            // A panel without a split container has nothing further to detach from, so the method
            // ends here.
            C1SplitContainer parent = panel.SplitContainer;
            if (parent == null)
            {
                return;
            }

            ISite site = _container.Site;
            IDesignerHost dh = (site != null) ? (IDesignerHost)site.GetService(typeof(IDesignerHost)) : null;

            parent.Panels.BeginUpdate();
            parent.Panels.Remove(panel);
            _helper.RemoveItemContainer(id);

            // In a designer the panel is destroyed as a component so the designer drops it too.
            if (dh != null)
            {
                dh.DestroyComponent(panel);
            }

            parent.Panels.EndUpdate();

            // A nested container left empty is destroyed or detached; the top-level container is
            // kept even with no panels.
            if ((parent.Panels.Count == 0) && (parent != _container))
            {
                if (dh != null)
                {
                    dh.DestroyComponent(parent);
                }
                else
                {
                    parent.Parent = null;
                }
            }
        }

        bool ILayout.IsItemContainer(object itemContainer)
        {
            // Objects that are not splitter panels reach the helper as null.
            return _helper.IsChild(itemContainer as C1SplitterPanel, null);
        }

        object ILayout.FindItemContainer(string id)
        {
            return _helper.FindById(id, null);
        }

        /// <summary>
        /// Stores the options and applies AllowResize to every panel; the cast holds because
        /// GetItemContainers returns only splitter panels.
        /// </summary>
        void ILayout.UseOptions(DashboardOptions options)
        {
            _helper.Options = options;
            foreach (object c in ((ILayout)this).LayoutItemContainers)
            {
                C1SplitterPanel panel = c as C1SplitterPanel;
                panel.Resizable = options.AllowResize;
            }
        }

        void ILayout.Maximize(object itemContainer)
        {
            _helper.Maximize(itemContainer);
        }

        void ILayout.Restore()
        {
            _helper.Restore();
        }

        void ILayout.UseTheme(C1.Win.Layout.Styles.DashboardTheme theme)
        {
            _helper.Theme = theme;
            // The top-level container's background follows the theme right away, without waiting
            // for UpdateStyle.
            _container.BackColor = theme.Common.BackColor;
        }

        /// <summary>
        /// Restyles the top-level children and walks the contents of each panel. The placeholder is
        /// colored separately because it is normally outside the tree.
        /// </summary>
        void ILayout.UpdateStyle()
        {
            foreach (Control c in _container.Controls)
            {
                UpdatePanelStyle(c);

                if (c is C1SplitterPanel)
                {
                    foreach (Control child in c.Controls)
                    {
                        UpdateSplitPanelStyle(child);
                    }
                }
            }

            _placeHolder.BackColor = _helper.Theme.ItemContainer.PlaceHolderColor;

            _container.BackColor = _helper.Theme.Common.BackColor;
            _container.Padding = _helper.Theme.Common.Padding;
            _container.Margin = _helper.Theme.Common.Margins;
        }

        /// <summary>
        /// Recursion that styles only splitter panels and split containers. Panels are descended
        /// through their Controls and split containers through their Panels, so content controls
        /// keep their own style.
        /// </summary>
        void UpdateSplitPanelStyle(Control ctrl)
        {
            var panel = ctrl as C1SplitterPanel;
            if (panel != null)
            {
                UpdatePanelStyle(panel);

                foreach (Control c in ctrl.Controls)
                {
                    UpdateSplitPanelStyle(c);
                }
            }

            var splitter = ctrl as C1SplitContainer;
            if (splitter != null)
            {
                UpdatePanelStyle(splitter);

                foreach (Control c in splitter.Panels)
                {
                    UpdateSplitPanelStyle(c);
                }
            }
        }

        private void UpdatePanelStyle(Control c)
        {
            c.BackColor = _helper.Theme.ItemContainer.BackColor;
            c.Padding = _helper.Theme.ItemContainer.Padding;
            c.Margin = _helper.Theme.ItemContainer.Margins;
        }

        /// <summary>
        /// Writes one Item element per panel in depth-first order. Index is the panel's position in
        /// its own container, and ParentId is present only when that container is nested inside
        /// another panel.
        /// </summary>
        void ILayout.SaveLayout(XmlNode node)
        {
            ILayout _this = this as ILayout;
            XmlDocument doc = node.OwnerDocument;

            // SplitLayout
            XmlElement splitLayoutEl = doc.CreateElement("SplitLayout");
            // SplitLayout -> DashboardItems
            XmlElement dashboardItemsEl = doc.CreateElement("DashboardItems");

            foreach (C1SplitterPanel itemContainer in GetItemContainers())
            {
                var container = itemContainer;
                XmlElement dashboardItemEl = doc.CreateElement("Item");
                // The id links the saved entry to the panel that LoadLayout later looks up.
                dashboardItemEl.SetAttribute("Id", _this.GetId(container));

                var parent = container.SplitContainer;
                int index = parent.Panels.IndexOf(container);
                dashboardItemEl.SetAttribute("Index", index.ToString());

                if (_this.IsItemContainer(parent.Parent))
                {
                    dashboardItemEl.SetAttribute("ParentId", _this.GetId(parent.Parent));
                }

                // Bounds use the invariant string form, so the text is the same in every culture.
                dashboardItemEl.SetAttribute("Bounds", new RectangleConverter().ConvertToInvariantString(_this.GetBounds(container)));
                dashboardItemEl.SetAttribute("MinHeight", container.MinHeight.ToString());
                dashboardItemEl.SetAttribute("Dock", container.Dock.ToString());
                // The size ratio is written with the invariant culture so that a saved layout reads
                // back correctly under any culture.
                dashboardItemEl.SetAttribute("SizeRatio", container.SizeRatio.ToString(CultureInfo.InvariantCulture));

                dashboardItemsEl.AppendChild(dashboardItemEl);
            }

            splitLayoutEl.AppendChild(dashboardItemsEl);
            node.AppendChild(splitLayoutEl);
        }

        /// <summary>
        /// Detaches every panel and reinserts them in saved order. Because a parent panel is saved
        /// before the panels nested in it, the parent is already placed when its children are read.
        /// </summary>
        void ILayout.LoadLayout(XmlNode node)
        {
            ISupportInitialize _this = this as ISupportInitialize;
            // Initialization is bracketed so the helper can defer its work until all panels are
            // back in place.
            _this.BeginInit();

            ILayout _iLayout = this as ILayout;

            XmlNode dashboardItemsEl = node.SelectSingleNode("DashboardItems");
            _container.SuspendLayout();
            _container.Panels.BeginUpdate();

            // Emptying the tree first lets the saved indices rebuild each container from the
            // start.
            foreach (C1SplitterPanel container in GetItemContainers())
            {
                var parent = container.Parent as C1SplitContainer;
                parent?.Panels.Remove(container);
                container.Parent = null;
            }

            foreach (XmlNode dashboardItem in dashboardItemsEl.ChildNodes)
            {
                // Saved ids with no matching panel are skipped.
                var container = _iLayout.FindItemContainer(dashboardItem.Attributes["Id"].Value) as C1SplitterPanel;
                if (container != null)
                {
                    var parent = _iLayout.Container as C1SplitContainer;
                    if (dashboardItem.Attributes["ParentId"] != null)
                    {
                        // A nested container is taken as the first control of the parent panel.
                        parent = ((C1SplitterPanel)_iLayout.FindItemContainer(dashboardItem.Attributes["ParentId"].Value)).Controls[0] as C1SplitContainer;
                    }

                    parent.Panels.BeginUpdate();

                    container.MinHeight = int.Parse(dashboardItem.Attributes["MinHeight"].Value);
                    container.Dock = (PanelDockStyle)Enum.Parse(typeof(PanelDockStyle), dashboardItem.Attributes["Dock"].Value);
                    container.SizeRatio = ParseSizeRatio(dashboardItem.Attributes["SizeRatio"].Value);
                    int index = int.Parse(dashboardItem.Attributes["Index"].Value);
                    // Indices past the current count are appended. Example: a saved index of 2
                    // when only one panel is present yet adds the panel at the end, as index 1.
                    if (index < parent.Panels.Count)
                    {
                        parent.Panels.Insert(index, container);
                        container.Parent = parent;
                    }
                    else
                    {
                        parent.Panels.Add(container);
                        container.Parent = parent;
                    }

                    parent.Panels.EndUpdate();
                }
            }

            _container.Panels.EndUpdate();
            _container.ResumeLayout();
            _this.EndInit();

            // Marks the items as changed after the rebuild.
            _iLayout.Items.Dirty = true;
        }

        void ILayout.SetItemProperties(object itemContainer, ItemContainerProperties options)
        {
            _helper.SetItemProperties(itemContainer, options);
        }

        ItemContainerProperties ILayout.GetItemProperties(object itemContainer)
        {
            return _helper.GetItemProperties(itemContainer);
        }

        /// <summary>
        /// A fresh layout starts with two empty panels under new GUID ids.
        /// </summary>
        void ILayout.InitializeNew()
        {
            ((ILayout)this).CreateItemContainer(Guid.NewGuid().ToString());
            ((ILayout)this).CreateItemContainer(Guid.NewGuid().ToString());
        }

        object ILayout.PopulateItemContainer(string id, object source)
        {
            return _helper.PopulateItemContainer(id, source);
        }

        void ILayout.SetRightToLeft(RightToLeft rightToLeft)
        {
            _helper.SetRightToLeft(rightToLeft);
        }

        #endregion

        #region ISupportInitialize Members

        void ISupportInitialize.BeginInit()
        {
            _helper.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            _helper.EndInit();
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Depth-first pre-order search; a matching control is listed before its descendants, and
        /// matches are still searched for nested matches. Example: panel P holding a split
        /// container with panels Q and R yields P, Q, R.
        /// </summary>
        internal IList GetItemContainers(Control container, Type type)
        {
            ArrayList arrayList = new ArrayList();
            foreach (Control c in container.Controls)
            {
                if (type.IsAssignableFrom(c.GetType()))
                {
                    arrayList.Add(c);
                }
                arrayList.AddRange(GetItemContainers(c, type));
            }
            return arrayList;
        }

        internal IList GetItemContainers()
        {
            return GetItemContainers(_container, typeof(C1SplitterPanel));
        }

        /// <summary>
        /// Reads the invariant form first and falls back to the current culture. Example: 0.5
        /// parses invariantly; 0,5 fails the invariant parse because the Float style allows no
        /// group separators, so a culture using a comma decimal separator gives 0.5. Text that fits
        /// neither throws from double.Parse.
        /// </summary>
        private static double ParseSizeRatio(string value)
        {
            double result;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return double.Parse(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The theme is handed straight to the container.
        /// </summary>
        internal void ThemeChanged(object newTheme)
        {
            _container.ThemeChanged(newTheme);
        }

        #endregion
    }
}
