/*
 * Keeps dashboard tiles made of WinForms controls in step with a host control.
 * DashboardControlCollection mirrors the host's child panels as DashboardItem objects: Populate
 * rebuilds the list, and each add, move, clear or remove sets Dirty.
 * DashboardLayoutControlCollection is the host's own control collection; it accepts panels as they
 * are and wraps any other control in a new item container. CaptionPanel draws a header strip at
 * the top of a tile with a maximize/restore button, a tool icon and shared header elements, while
 * ToolIconBox places a tool icon directly on tiles that have no caption. IconBox is the small flat
 * button they share, and DashboardControlItem reads caption, maximized and hidden state through
 * the helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.Layout.Styles;
using C1.Win.SplitContainer;
using System.Windows.Forms.Layout;
using C1.Win.Layout.Properties;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Win.Themes;
using System.Drawing.Drawing2D;

namespace C1.Win.Layout
{
    /// <summary>
    /// Item list for the children of the helper's control. SetHelper must run before any other
    /// member, because every method reads _helper, _layout or _control.
    /// </summary>
    internal class DashboardControlCollection : DashboardCollection
    {
        protected ControlLayoutHelper _helper;
        protected ILayout _layout;
        protected Control _control;

        /// <summary>
        /// Caches the helper's layout and control so later calls don't have to go through the
        /// helper.
        /// </summary>
        internal virtual void SetHelper(ControlLayoutHelper helper)
        {
            _helper = helper;
            _layout = helper.Layout;
            _control = helper.Control;
        }

        /// <summary>
        /// Rebuilds _items from the host's children in Controls order. Only Panel and
        /// C1SplitterPanel children are accepted; any other child aborts the rebuild with
        /// NotChildContainerException.
        /// </summary>
        protected override void Populate()
        {
            Dirty = false;
            _items.Clear();
            foreach (Control control in _control.Controls)
            {
                var panel = control as Panel;
                if (panel != null)
                {
                    // The same control is passed twice: AddDashboardItem takes the id from the
                    // first argument and uses the second as the item's container and item source.
                    AddDashboardItem(panel, control);
                    continue;
                }

                var panel2 = control as C1SplitterPanel;
                if (panel2 != null)
                {
                    AddDashboardItem(panel2, control);
                    continue;
                }
                
                throw new NotChildContainerException();
            }
        }

        internal override DashboardItem SelectedItem
        {
            get
            {
                // The helper's selected container is turned into its id, and the item is then
                // looked up by that id.
                return this[_helper.GetId(_helper.SelectedItemContainer)];
            }
        }

        /// <summary>
        /// Rejects an id that is already listed, then builds a container holding the given controls
        /// and appends it to the host.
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

        [Obsolete]
        public override void InsertBefore(string id, DashboardItem newItem)
        {
            MoveBefore(id, newItem);
        }

        /// <summary>
        /// newItem may already belong to this collection, in which case its container is reused and
        /// moved, or it may be new, in which case a container is built for it. SetChildIndex places
        /// it at the old item's index and shifts the old item back. For example, with the old item
        /// at index 2, the new panel takes index 2 and the old item moves to 3.
        /// </summary>
        public override void MoveBefore(string id, DashboardItem newItem)
        {
            var oldItem = this[id];
            if (oldItem == null)
                throw new IdNotFoundException();

            var panel = GetPanel(newItem);
            _control.Controls.Add(panel);
            _control.Controls.SetChildIndex(panel, _control.Controls.GetChildIndex(oldItem.ItemContainer as Control));
            Dirty = true;
        }

        [Obsolete]
        public override void InsertAfter(string id, DashboardItem newItem)
        {
            MoveAfter(id, newItem);
        }

        public override void MoveAfter(string id, DashboardItem newItem)
        {
            var oldItem = this[id];
            if (oldItem == null)
                throw new IdNotFoundException();

            var panel = GetPanel(newItem);
            _control.Controls.Add(panel);
            // The +1 puts the panel just behind the reference item. For example, with the old item
            // at index 2, the panel lands at index 3.
            _control.Controls.SetChildIndex(panel, _control.Controls.GetChildIndex(oldItem.ItemContainer as Control) + 1);
            Dirty = true;
        }

        /// <summary>
        /// An unknown id returns false and leaves Dirty untouched.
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
        /// The layout creates the container under the given id, and the helper clears it before the
        /// items are added. Cast&lt;Control&gt; throws InvalidCastException if any entry in items
        /// is not a Control.
        /// </summary>
        private Control CreatePanel(string id, IList items)
        {
            var panel = _layout.CreateItemContainer(id) as Panel;
            ControlLayoutHelper.Clear(panel);
            panel.Controls.AddRange(items.Cast<Control>().ToArray());
            return panel;
        }

        /// <summary>
        /// Reuses the container of an item already in this collection. An unrelated item whose id
        /// collides with a listed one raises DuplicateIdException. Otherwise, or when the reused
        /// container is not a Control, a fresh panel is built from the item's Items.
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

        /// <summary>
        /// A child whose id is already listed is skipped and false is returned, so among children
        /// that share an id only the first becomes an item. The item's Items is the container's
        /// live Controls collection.
        /// </summary>
        private bool AddDashboardItem(Control panel, Control control)
        {
           var id = _helper.GetId(panel);
            if (this[id] != null)
                return false;

            DashboardItem item = new DashboardControlItem(_helper, control, id, control.Controls);
            _items.Add(item);
            return true;
        }
    }

    /// <summary>
    /// Control collection for the layout's container that keeps every direct child a tile. The
    /// owner-only constructor leaves _layout unset, and it must be supplied through Layout before a
    /// non-Panel control is added, because that path calls _layout.CreateItemContainer.
    /// </summary>
    internal class DashboardLayoutControlCollection : Control.ControlCollection
    {
        private ILayout _layout;

        internal DashboardLayoutControlCollection(ILayout layout) : base((Control)layout.Container)
        {
            this._layout = layout;
        }

        internal DashboardLayoutControlCollection(Control owner) : base(owner)
        {
        }

        internal ILayout Layout { set { _layout = value; } }

        public override void Add(Control value)
        {
            // The change service exists only when the owner is sited in a designer. At run time it
            // is null and every notification below is skipped.
            var site = Owner.Site;
            var changeService = site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (value is Panel)
            {
                // notify that control being added
                changeService?.OnComponentChanging(value, null);

                // A Panel is taken as a tile in its own right and added directly.
                base.Add(value);
            }
            else
            {
                // notify that control being added
                Control panel = (Control)_layout.CreateItemContainer(Guid.NewGuid().ToString());
                changeService?.OnComponentChanging(value, null);

                panel.Controls.Add(value);
                // One-shot hook. The first location change after wrapping resets the control's
                // position inside the wrapper.
                value.LocationChanged += Value_LocationChanged;
                
                // At design time, controls whose type is in DockFillTypes fill the wrapper.
                // Otherwise the wrapper grows to fit the control plus padding but never shrinks.
                // For example, a 200x100 control in a wrapper with 5-pixel padding on every side
                // needs at least 210x110.
                if (site != null && ControlLayoutHelper.DockFillTypes.Contains(value.GetType()))
                {
                    value.Dock = DockStyle.Fill;
                }
                else
                {
                    int width = value.Width + panel.Padding.Horizontal;
                    int height = value.Height + panel.Padding.Vertical;
                    if (panel.Width < width)
                    {
                        panel.Width = value.Width + panel.Padding.Horizontal;
                    }
                    if (panel.Height < height)
                    {
                        panel.Height = value.Height + panel.Padding.Vertical;
                    }
                }
            }

            // notify that control is added
            changeService?.OnComponentChanged(value, null, null, null);
        }

        /// <summary>
        /// The handler detaches itself before setting Location. Setting Location raises
        /// LocationChanged again, and without the detach the handler would run a second time. Only
        /// the first move is overridden; later moves are left alone.
        /// </summary>
        void Value_LocationChanged(object sender, EventArgs e)
        {
            ((Control)sender).LocationChanged -= Value_LocationChanged;
            ((Control)sender).Location = new Point(10, 10);
        }
    }

    #region IconBox
    /// <summary>
    /// Represents the button inside the header. Can serve for displaying icons there easily.
    /// </summary>
    [ToolboxItem(false)]
    public class IconBox : Button
    {
        /// <summary>
        /// Source of theme colors. While it is null, the button keeps whatever BackColor it has.
        /// </summary>
        private ControlLayoutHelper _helper;

        /// <summary>
        /// Initializes a new instance of the IconBox class.
        /// </summary>
        public IconBox()
        {
            UpdateAppearance();
        }

        internal IconBox(ControlLayoutHelper helper) : this()
        {
            Helper = helper;
        }

        internal ControlLayoutHelper Helper
        {
            get { return _helper; }
            // The theme's header back color is applied only when a different, non-null helper is
            // assigned.
            set
            {
                if (_helper != value)
                {
                    _helper = value;
                    if (_helper != null)
                    {
                        BackColor = _helper.Theme.ContainerHeader.BackColor;
                    }
                }
            }
        }

        /// <summary>
        /// Forces a fixed 16x16 flat, borderless button that is skipped by Tab and zooms its image.
        /// It is called again after layout changes to reapply these settings.
        /// </summary>
        internal virtual void UpdateAppearance()
        {
            this.Size = new Size(16, 16);
            this.BackgroundImageLayout = ImageLayout.Zoom;
            this.TabStop = false;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            if (Helper != null)
            {
                BackColor = Helper.Theme.ContainerHeader.BackColor;
            }
        }

        /// <summary>
        /// An image set here takes precedence over BackgroundImage when the button is painted.
        /// </summary>
        internal Image InnerImage { get; set; }

        /// <summary>
        /// Only the getter prefers InnerImage. A value assigned through the setter is stored in the
        /// base, but it is not returned while InnerImage is set.
        /// </summary>
        public override Image BackgroundImage
        {
            get
            {
                return InnerImage != null ? InnerImage : base.BackgroundImage;
            }

            set
            {
                base.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Called when mouse enters.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            // Hover swaps to the theme's hot header color, and OnMouseLeave restores the normal
            // one. Without a helper, both are no-ops.
            base.OnMouseEnter(e);
            if (Helper != null)
            {
                BackColor = Helper.Theme.ContainerHeader.Hot.BackColor;
            }
        }

        /// <summary>
        /// Called when mouse leaves.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (Helper != null)
            {
                BackColor = Helper.Theme.ContainerHeader.BackColor;
            }
        }
    }

    /// <summary>
    /// Tool icon that opens the helper's context menu. ToolIconBox.Create places it directly on
    /// tiles without a caption, and CaptionPanel holds its own hidden instance.
    /// </summary>
    internal class ToolIconBox : IconBox, C1.Win.Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Gap in pixels between the icon and the edges of the parent's display rectangle.
        /// </summary>
        private const int Offset = 5;

        internal ToolIconBox(ControlLayoutHelper helper) : base(helper)
        {
        }

        /// <summary>
        /// The icon image is the theme's ToolIcon recolored with ToolIconColor, and the box owns
        /// that copy and disposes it. A click shows the helper's menu at the box's own top-left
        /// corner; a null menu does nothing.
        /// </summary>
        internal static ToolIconBox CreateBox(Control parent, ControlLayoutHelper helper)
        {
            var properties = helper.Theme.ItemContainer;
            var box = new ToolIconBox(helper)
            {
                InnerImage = ImageWorkerService.RepaintImage(properties.ToolIcon, properties.ToolIconColor),
                Parent = parent
            };
            box.Click += delegate { ((ToolStripDropDown)helper.GetContextMenuForToolIcon())?.Show(box, new Point()); };
            return box;
        }

        /// <summary>
        /// Tiles that have a caption get no box here. A box is created only when the theme has a
        /// ToolIcon and the options don't say None.
        /// </summary>
        internal static void Create(Control parent, ControlLayoutHelper helper)
        {
            if (helper.HasCaption(parent))
            {
                return;
            }

            var properties = helper.Theme.ItemContainer;
            var options = helper.Options;
            if (properties.ToolIcon != null && options.ToolIconAppearance != ToolIconAppearance.None)
            {
                Control box = null;
                // Iterates a snapshot of the children because extra boxes are detached during the
                // loop. The first ToolIconBox found is kept and any others are disposed, so a tile
                // ends up with a single box.
                foreach (Control control in parent.Controls.Cast<Control>().ToList())
                {
                    if (control is ToolIconBox)
                    {
                        if (box == null)
                        {
                            box = control;
                        }
                        else
                        {
                            control.Parent = null;
                            control.Dispose();
                        }
                    }
                }

                // An existing box keeps its current location; only a newly created box is
                // positioned.
                if (box == null)
                {
                    box = CreateBox(parent, helper);
                    // Corner coordinates for a new box. For example, with a display rectangle of
                    // (0,0,200,100) and a 16x16 box: psx=5, psy=5, pex=200-16-5=179,
                    // pey=100-16-5=79. UpperRight in left-to-right then gives (179,5), anchored
                    // Top|Right. Right-to-left mirrors left and right in both location and anchor.
                    var psy = parent.DisplayRectangle.Top + Offset;
                    var psx = parent.DisplayRectangle.Left + Offset;
                    var pey = parent.DisplayRectangle.Bottom - box.Height - Offset;
                    var pex = parent.DisplayRectangle.Right - box.Width - Offset;
                    switch (options.ToolIconAppearance)
                    {
                        case ToolIconAppearance.UpperLeft:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? pex : psx, psy);
                            box.Anchor = AnchorStyles.Top | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Right : AnchorStyles.Left);
                            break;

                        case ToolIconAppearance.UpperRight:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? psx : pex, psy);
                            box.Anchor = AnchorStyles.Top | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right);
                            break;

                        case ToolIconAppearance.LowerLeft:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? pex : psx, pey);
                            box.Anchor = AnchorStyles.Bottom | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Right : AnchorStyles.Left);
                            break;

                        case ToolIconAppearance.LowerRight:
                            box.Location = new Point(parent.RightToLeft == RightToLeft.Yes ? psx : pex, pey);
                            box.Anchor = AnchorStyles.Bottom | (parent.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right);
                            break;
                    }
                }

                // Raises the box above the tile's content, including a box that already existed.
                box.BringToFront();
            }
        }

        /// <summary>
        /// Returns the first ToolIconBox child, or null if there is none.
        /// </summary>
        internal static Control GetToolIcon(Control control)
        {
            foreach (Control ctrl in control.Controls)
            {
                if (ctrl is ToolIconBox)
                {
                    return ctrl;
                }
            }

            return null;
        }

        /// <summary>
        /// Detaches the box before disposing it so that the parent's Controls no longer lists it.
        /// </summary>
        internal static void Remove(Control parent)
        {
            var toolIconBox = GetToolIcon(parent);
            if (toolIconBox != null)
            {
                toolIconBox.Parent = null;
                toolIconBox.Dispose();
            }
        }
        public void ThemeChanged(object theme)
        {
        }

        /// <summary>
        /// Disposes the recolored image that CreateBox assigned as InnerImage.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                InnerImage?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    #endregion

    /// <summary>
    /// Header strip docked at the top of a tile. It shows the tile's caption and holds the
    /// maximize/restore button, the tool icon and the shared header elements from the helper's
    /// options.
    /// </summary>
    internal class CaptionPanel : Panel
    {
        /// <summary>
        /// Set while the panel is being detached or resized, so that AdjustHeight does not change
        /// the height during those operations.
        /// </summary>
        private bool _suppressMoving;
        private IconBox _maxRestButton;
        private IconBox _toolIcon;
        internal C1.Win.Layout.Styles.DashboardTheme Theme { get; set; }
        private SizeF _textSize = SizeF.Empty;
        private ControlLayoutHelper _helper;

        /// <summary>
        /// Both buttons are anchored to the trailing side according to the host control's
        /// RightToLeft. MakeMaximized(false) starts the panel in the normal state with every icon
        /// hidden.
        /// </summary>
        internal CaptionPanel(ControlLayoutHelper helper)
        {
            _helper = helper;
            base.Padding = new Padding(3);
            _toolIcon = ToolIconBox.CreateBox(this, helper);
            _toolIcon.Visible = false;
            _toolIcon.Anchor = (helper.Control.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right) | AnchorStyles.Top;
            _maxRestButton = new IconBox(helper) { Visible = false, Anchor = (helper.Control.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right) | AnchorStyles.Top, Parent = this };
            MakeMaximized(false);
        }

        /// <summary>
        /// If the tile should have no caption, every CaptionPanel on it is removed and null is
        /// returned. Otherwise the first CaptionPanel found is kept and any duplicates are removed.
        /// </summary>
        internal static Control Create(Control itemContainer, ControlLayoutHelper helper)
        {
            if (!helper.HasCaption(itemContainer))
            {
                RemoveCaptionPanel(itemContainer);
                return null;
            }

            CaptionPanel panel = null;
            foreach (var child in itemContainer.Controls.Cast<Control>().ToArray())
            {
                if (child is CaptionPanel)
                {
                    if (panel == null)
                        panel = child as CaptionPanel;
                    else
                        (child as CaptionPanel).Remove();
                }
            }

            if (panel == null)
            {
                // The panel starts at height 0 and is sized by AdjustHeight once it has a parent,
                // because the caption measurement needs the parent's font.
                panel = new CaptionPanel(helper) { Dock = DockStyle.Top, Height = 0, Theme = helper.Theme };
                panel.Parent = itemContainer;
                // WinForms docks children from the back of the z-order first, so sending the panel
                // to the back lets it claim the top edge before the tile's other docked children.
                panel.SendToBack();
                panel.AdjustHeight();
                panel.AdjustButtons();
                panel.Invalidate(true);
            }
            else
            {
                // Calling SendToBack on a tile that has Dock set to Bottom causes problems (mq6252)
                // So we only want to do SendToBack if the index is not already the last one
                var nextControlSibling = panel.Parent?.Controls.GetChildIndex(panel);
                if (nextControlSibling != panel.Parent?.Controls.Count - 1)
                {
                    panel.SendToBack();
                }
            }
            return panel;
        }

        /// <summary>
        /// Returns null for a null control or when no child is a CaptionPanel; otherwise returns
        /// the first CaptionPanel child.
        /// </summary>
        internal static CaptionPanel GetCaptionPanel(Control control)
        {
            if (control == null)
            {
                return null;
            }
            foreach (var caption in control.Controls)
            {
                if (caption is CaptionPanel)
                {
                    return caption as CaptionPanel;
                }
            }

            return null;
        }

        /// <summary>
        /// Both handlers are removed first so that exactly one Click handler is attached no matter
        /// how often this is called. In the maximized state, the icons are shown without the tool
        /// icon.
        /// </summary>
        internal void MakeMaximized(bool maximized)
        {
            _maxRestButton.Click -= Maximize_Click;
            _maxRestButton.Click -= Restore_Click;
            if (maximized)
            {
                _maxRestButton.InnerImage = Resources.Restore;
                _maxRestButton.Click += Restore_Click;
                ShowIcons(false);
            }
            else
            {
                _maxRestButton.InnerImage = Resources.Maximize;
                _maxRestButton.Click += Maximize_Click;
                HideIcons();
            }
        }

        /// <summary>
        /// Skipped at design time. Places the tool icon at the trailing edge and the max/restore
        /// button beside it. For example, with Width 200, padding 3 and two visible 16-pixel
        /// buttons: tool icon Left=181 and max button Left=165. In right-to-left the tool icon goes
        /// to 3 and the max button to 19.
        /// </summary>
        internal void AdjustButtons()
        {
            if (_helper.Control.Site != null)
                return;

            // Button positions use this panel's RightToLeft, copied from the tile, while anchors
            // use the host control's setting.
            if (Parent != null)
                RightToLeft = Parent.RightToLeft;

            _maxRestButton.Top = Padding.Top;
            if (!_toolIcon.Visible)
            {
                _maxRestButton.Left = RightToLeft == RightToLeft.Yes ? Padding.Left : Width - _maxRestButton.Width - Padding.Right;
            }
            else
            {
                _maxRestButton.Left = RightToLeft == RightToLeft.Yes ? Padding.Left + _maxRestButton.Width : Width - _maxRestButton.Width - _toolIcon.Width - Padding.Right;
            }

            _maxRestButton.UpdateAppearance();
            _toolIcon.Top = Padding.Top;
            _toolIcon.Left = RightToLeft == RightToLeft.Yes ? Padding.Left : Width - _toolIcon.Width - Padding.Right;
            _toolIcon.UpdateAppearance();
            // Header elements are laid out from the last to the first, each placed on the leading
            // side of the one before. For example, in left-to-right with left starting at 165, a
            // 20-pixel element gets Left=165-23=142. In right-to-left, left starts after the max
            // button and grows by width plus padding.
            int left = RightToLeft == RightToLeft.Yes ? _maxRestButton.Right + this.Padding.Right : _maxRestButton.Left;
            for (int i = _helper.Options.HeaderElements.Count - 1; i >= 0; i--)
            {
                Control element = _helper.Options.HeaderElements[i];
                element.SuspendLayout();
                try
                {
                    if (element is IconBox)
                    {
                        (element as IconBox).Helper = _helper;
                    }

                    element.Dock = DockStyle.None;
                    if (RightToLeft != RightToLeft.Yes)
                    {
                        left -= element.Width + Padding.Right;
                    }

                    element.Left = left;
                    if (RightToLeft == RightToLeft.Yes)
                    {
                        left += element.Width + Padding.Left;
                    }

                    element.Anchor = (_helper.Control.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right) | AnchorStyles.Top;
                    element.Top = Padding.Top;
                    // Assigning Parent moves each shared element into this caption. Header
                    // elements therefore live on only one caption at a time.
                    element.Parent = this;
                }
                finally
                {
                    element.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Skipped at design time. Button visibility follows the HeaderAppearance flags, with the
        /// tool icon additionally gated by toolIconVisible. All header elements are shown and then
        /// the buttons are repositioned.
        /// </summary>
        internal void ShowIcons(bool toolIconVisible = true)
        {
            if (_helper.Control.Site != null)
                return;

            _maxRestButton.Visible = _helper.Options.HeaderAppearance.HasFlag(HeaderAppearance.MaximizeButton);
            _toolIcon.Visible = toolIconVisible && _helper.Options.HeaderAppearance.HasFlag(HeaderAppearance.ToolIconButton);
            foreach (var element in _helper.Options.HeaderElements)
            {
                element.Visible = true;
            }

            AdjustButtons();
        }

        /// <summary>
        /// Skipped at design time. Hides both buttons and all header elements without repositioning
        /// anything.
        /// </summary>
        internal void HideIcons()
        {
            if (_helper.Control.Site != null)
                return;

            _maxRestButton.Visible = false;
            _toolIcon.Visible = false;
            foreach (var element in _helper.Options.HeaderElements)
            {
                element.Visible = false;
            }
        }

        private void Maximize_Click(object sender, EventArgs e)
        {
            _helper.Maximize(this.Parent);
        }

        private void Restore_Click(object sender, EventArgs e)
        {
            _helper.Restore();
        }

        /// <summary>
        /// Detaches with _suppressMoving set so AdjustHeight leaves the height alone during the
        /// move. At design time it stops after detaching. Otherwise it detaches the shared header
        /// elements before Dispose, because disposing a control also disposes its children.
        /// </summary>
        private void Remove()
        {
            _suppressMoving = true;
            this.Parent = null;
            _suppressMoving = false;
            if (_helper.Control.Site != null)
            {
                return;
            }

            foreach (var element in _helper.Options.HeaderElements)
            {
                element.Parent = null;
            }

            this.Dispose();
        }

        /// <summary>
        /// Works on a snapshot because Remove changes the Controls collection. The extra Dispose
        /// call covers design time, where Remove returns without disposing.
        /// </summary>
        internal static void RemoveCaptionPanel(Control control)
        {
            foreach (var child in control.Controls.Cast<Control>().ToArray())
            {
                if (child is CaptionPanel)
                {
                    (child as CaptionPanel).Remove();
                    (child as CaptionPanel).Dispose();
                }
            }
        }

        /// <summary>
        /// The height is the largest of text height, button height and each header element's
        /// height, each plus vertical padding. For example, 15-pixel text gives 21 and a 16-pixel
        /// button gives 22, so the height is 22. _suppressMoving guards against re-entry from the
        /// layout pass that a height change can start.
        /// </summary>
        internal void AdjustHeight()
        {
            if (Parent == null)
            {
                return;
            }

            using (var g = CreateGraphics())
            {
                _textSize = g.MeasureString(_helper.GetItemProperties(this.Parent)?.Caption, this.Parent.Font);
            }

            int height = (int)_textSize.Height + Padding.Top + Padding.Bottom;
            int height1 = _maxRestButton.Height + Padding.Top + Padding.Bottom;
            if (height < height1)
            {
                height = height1;
            }

            foreach (var element in _helper.Options.HeaderElements)
            {
                int height2 = element.Height + Padding.Top + Padding.Bottom;
                if (height < height2)
                {
                    height = height2;
                }
            }

            if (this.Height != height && !_suppressMoving)
            {
                _suppressMoving = true;
                this.Height = height;
                _suppressMoving = false;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            AdjustHeight();
        }

        private bool _hot;
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (Parent != null)
            {
                // The caption text is centered vertically using the measured text height. For
                // example, a height of 22 with 15-pixel text gives y=3. Before any measurement has
                // been made, y falls back to the top padding.
                var y = _textSize.IsEmpty ? Padding.Top : (Height - (int)_textSize.Height) / 2;
                var x = RightToLeft == RightToLeft.Yes ? Width - Padding.Right - (int)_textSize.Width : Padding.Left;
                // With a theme, the hot or normal header colors are used depending on the mouse;
                // without one, the panel's own BackColor and ForeColor are used.
                using (var brush = new SolidBrush(Theme != null ? (_hot ? Theme.ContainerHeader.Hot.BackColor : Theme.ContainerHeader.BackColor) : BackColor))
                {
                    e.Graphics.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
                }
                using (var brush = new SolidBrush(Theme != null ? (_hot ? Theme.ContainerHeader.Hot.ForeColor : Theme.ContainerHeader.ForeColor) : ForeColor))
                {
                    e.Graphics.DrawString(_helper.GetItemProperties(Parent)?.Caption, Font, brush, new Point(x, y));
                }
                // The owner's header paint runs after the caption is drawn, so any custom drawing
                // appears on top.
                _helper.Owner?.OnPaintHeader(new HeaderPaintEventArgs(this, Parent, e.Graphics, e.ClipRectangle));
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            AdjustHeight();
            Invalidate();
        }

        /// <summary>
        /// _hot selects the theme's hot colors in OnPaintBackground, and Invalidate repaints the
        /// panel with them.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _hot = true;
            Invalidate();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hot = false;
            Invalidate();
        }
    }

    /// <summary>
    /// Dashboard item whose caption, maximized state and items are resolved through the helper
    /// rather than stored on the item.
    /// </summary>
    internal class DashboardControlItem : DashboardItem
    {
        private ControlLayoutHelper _helper;

        public DashboardControlItem(ControlLayoutHelper helper, object itemContainer, string id, IList items) : base(helper.Layout, itemContainer, id, items)
        {
            _helper = helper;
        }

        public override string Caption
        {
            get
            {
                return _helper.GetItemProperties(ItemContainer)?.Caption;
            }
            // Has no effect while there is no container. Otherwise a new ItemContainerProperties
            // carrying only the caption is passed to the helper.
            set
            {
                if (ItemContainer != null)
                {
                    _helper.SetItemProperties(ItemContainer, new ItemContainerProperties { Caption = value });
                }
            }
        }

        public override bool IsMaximized
        {
            get
            {
                // Compares the container by reference with the helper's maximized container.
                return _helper.MaximizedItemContainer == ItemContainer;
            }
        }

        public override bool IsHidden
        {
            get
            {
                // Hidden means the container control is not Visible; the container is assumed to
                // be a Control.
                return !(ItemContainer as Control).Visible;
            }
        }

        public override IList Items
        {
            get
            {
                // While this item is maximized, its items are read from the helper's
                // MaximizedPanel instead of its own container.
                if (ItemContainer == _helper.MaximizedItemContainer)
                {
                    return _helper.MaximizedPanel.Controls;
                }
                else
                {
                    return base.Items;
                }
            }
        }
    }
}
