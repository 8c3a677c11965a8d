/*
 * Renders one combo box entry as a clickable element made of an icon panel followed by a
 * single-line text element, both filled from the owning ComboBoxItem. The constructor builds the
 * two children, and UpdateContent refreshes them later by copying the item's DisplayText and
 * calling UpdateIcon again, after disposing the previous image-list bitmap. When AutoSize is off,
 * LayoutChildren puts the icon at the leading edge and gives the text the remaining width,
 * mirrored for right-to-left. Changes to the hot state raise HotChanged, and accessibility clients
 * see the entry as a selectable list item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using C1.Win.Input.Resources;
using C1.Win.Input.Utils;

using C1.Framework;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.Input.Views
{
    /// <summary>
    /// Each instance is bound to one ComboBoxItem for its whole life, because the owner reference
    /// is set once in the constructor.
    /// </summary>
    internal class ComboBoxItemView : ButtonElement, IComboBoxItemView, IDisposable, C1.Framework.Accessibility.IAccessibleElement
    {
        readonly TextElement _textElement;
        readonly StackPanel _iconPanel;
        readonly ComboBoxItem _owner;
        /// <summary>
        /// Icon currently shown: either the item's own Icon or a C1BitmapIcon built here from the
        /// item's ImageList. It is replaced on every UpdateIcon call.
        /// </summary>
        C1Icon _icon;

        /// <summary>
        /// Guards Dispose, so a second call returns without touching children and styles that were
        /// already cleared.
        /// </summary>
        bool _disposed;

        #region Constructors

        public ComboBoxItemView(ComboBoxItem owner)
        {
            AccessibleObject = new C1.Framework.Accessibility.ElementAccessibleObject(this);
            _owner = owner;

            Style = new Style(this)
            {
                Name = "Item",
                Padding = Consts.ComboBox_Item_Padding,
                ChildSpacing = new Size(2, 0)
            };
            // Removes any children the ButtonElement base added, so the element holds only the
            // icon panel and the text element, in that order, which LayoutChildren relies on.
            this.Children.Clear();

            _iconPanel = new StackPanel
            {
                Style = new Style
                {
                    HorizontalAlignment = Alignment.Center,
                    VerticalAlignment = Alignment.Center
                }
            };
            // UpdateIcon needs _iconPanel to be assigned, so it runs after the panel is created
            // and before the text element exists.
            this.Children.Add(_iconPanel);
            UpdateIcon();

            // Word wrap is off, so the display text stays on one line within the width that
            // LayoutChildren gives it.
            _textElement = new TextElement
            {
                Text = owner.DisplayText,
                Style = new Style
                {
                    WordWrap = false,
                    FontPadding = true,
                    VerticalAlignment = Alignment.Center
                }
            };
            this.Children.Add(_textElement);
        }

        #endregion

        #region Dispose

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the bitmap taken from an image list, the icon panel's style and children, and
        /// then this element's children and style. With disposing false, only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only an icon backed by an ImageList has its Source disposed here. A Source
                // supplied any other way is left alone.
                if (_icon is C1BitmapIcon icon)
                {
                    if (icon.ImageList is ImageList)
                        icon.Source.Dispose();
                }

                _iconPanel?.Style.Dispose();
                _iconPanel?.Children.Clear();
                this.ClearChildren();
                Style?.Dispose();
            }

            _disposed = true;
        }

        #endregion

        #region Interface methods
        /// <summary>
        /// Called when the same view is kept for the same item. The text is read again, the
        /// image-list bitmap is disposed before UpdateIcon assigns a new one, and the icon element
        /// is rebuilt.
        /// </summary>
        public void UpdateContent()
        {
            _textElement.Text = _owner.DisplayText;
            if (_icon is C1BitmapIcon icon && icon.ImageList is ImageList)
                icon.Source.Dispose();
            UpdateIcon();
        }

        public Element GetElement()
        {
            return this;
        }

        public ComboBoxItem GetItem()
        {
            return _owner;
        }
        #endregion

        #region Events

        public event EventHandler HotChanged;

        private void OnHotChanged()
        {
            HotChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Clears the dirty flag on the icon panel and the text element, and on this element
        /// through base.SetDirty.
        /// </summary>
        public void SetContentClean()
        {
            foreach (Element childElement in Children)
            {
                childElement.SetDirty(false);
            }
            base.SetDirty(false);
        }

        /// <summary>
        /// The tooltip always shows the displayed text, and assignments are ignored.
        /// </summary>
        public override string ToolTipText
        {
            get { return _textElement.Text; }
            set { }
        }
        #endregion

        #region IAccessibleElement

        Element C1.Framework.Accessibility.IAccessibleElement.Element => this;

        public AccessibleObject AccessibleObject { get; }
        AccessibleRole C1.Framework.Accessibility.IAccessibleElement.Role {
            get { return AccessibleRole.ListItem; }
        }

        string C1.Framework.Accessibility.IAccessibleElement.Name {
            get { return _owner.DisplayText; }
        }

        string C1.Framework.Accessibility.IAccessibleElement.Value {
            // Passes through to the owning item. Reading gives the value's ToString() or null, and
            // writing stores the string as the item's Value.
            get { return _owner.Value?.ToString(); }
            set { _owner.Value = value; }
        }

        AccessibleStates C1.Framework.Accessibility.IAccessibleElement.State {
            get {
                // The item is always reported as selectable, and HotTracked is added only while it
                // is hot.
                var state = AccessibleStates.Selectable;
                if (IsHot)
                    state |=  AccessibleStates.HotTracked;
                return state;
            }
        }

        List<C1.Framework.Accessibility.IAccessibleElement> C1.Framework.Accessibility.IAccessibleElement.Children {
            // The item exposes no accessible children, so null is returned.
            get { return null; }
        }

        string C1.Framework.Accessibility.IAccessibleElement.DefaultAction {
            get { return "Click"; }
        }

        void C1.Framework.Accessibility.IAccessibleElement.DoDefaultAction()
        {
            // The accessible default action runs the same OnClick path as a mouse click.
            OnClick();
        }

        void C1.Framework.Accessibility.IAccessibleElement.Focus()
        {
            Focus();
        }

        #endregion

        /// <summary>
        /// Both hover handlers are empty, so entering or leaving with the mouse does not run the
        /// ButtonElement handling. Hot state comes instead from IComboBoxItemView.IsHot being set.
        /// </summary>
        public override void OnMouseEnter(EventArgs e) { }

        public override void OnMouseLeave(EventArgs e) { }

        /// <summary>
        /// HotChanged fires only when the Hot bit actually flipped. Comparing IsHot with the Hot
        /// bit of oldFlags filters out changes to other flags, such as pressed.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            // raise HotChanged event
            if (IsHot != 
                ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
                OnHotChanged();
        }

        /// <summary>
        /// Padding and spacing are recomputed from the unscaled constants rather than from the
        /// current values, so repeated DPI changes do not compound the scaling.
        /// </summary>
        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
            Style.Padding = ScaleToDeviceDPI(Consts.ComboBox_Item_Padding);
            Style.ChildSpacing = ScaleToDeviceDPI(new Size(2, 0));
        }

        /// <summary>
        /// Example: content left 10, width 100, an icon 16 wide and spacing 2. Left-to-right puts
        /// the icon at x 10 and the text at x 28 with width 82. Right-to-left puts the icon at x 94
        /// and the text at x 10 with width 82.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            if (!AutoSize)
            {
                Rectangle clientRect = ContentBounds;
                Point pos = clientRect.Location;
                int spacing = RenderStyle.ChildSpacing.Width;

                // Laid out first so its Width is known before the text position is computed. When
                // the panel is hidden, its current Width is still used below.
                if (_iconPanel.Visible)
                {
                    _iconPanel.Layout(g);
                }

                int width = 0;
                if (RightToLeft)
                {
                    pos.X += clientRect.Width;
                    int x = pos.X - _iconPanel.Width;

                    _iconPanel.Location = new Point(x, pos.Y);
                    // Spacing is reserved only when the panel has width, so an item without an
                    // icon has its text flush with the content edge.
                    if (_iconPanel.Width > 0)
                    {
                        pos.X -= _iconPanel.Width + spacing;
                    }

                    width = pos.X - clientRect.Left;
                    pos.X -= width;
                }
                else
                {
                    _iconPanel.Location = pos;
                    if (_iconPanel.Width > 0)
                    {
                        pos.X += _iconPanel.Width + spacing;
                    }
                    width = clientRect.Right - pos.X;
                }


                if (_textElement.Visible)
                {
                    // The text gets the element's full Height, not the content height. The
                    // rectangle then passes through the text style's Inflate before its size and
                    // location are applied.
                    Rectangle textBounds = new Rectangle(pos, new Size(width, Height));
                    textBounds = _textElement.RenderStyle.Inflate(textBounds);
                    _textElement.SetSize(textBounds.Size);
                    _textElement.Location = textBounds.Location;
                    _textElement.SetDirty(false);
                }
            }
            else
            {
                base.LayoutChildren(g);
            }
        }

        #region Private methods

        /// <summary>
        /// An icon set on the item takes priority. If it is a C1BitmapIcon backed by an ImageList,
        /// its Source is refreshed from that list by ImageIndex, and by ImageKey only when the
        /// index is out of range. Without an icon, the item's own ImageList, ImageIndex and
        /// ImageKey build a new C1BitmapIcon the same way. Example: ImageIndex 5 on a list of 3
        /// images falls back to ImageKey.
        /// </summary>
        private void UpdateIcon()
        {
            _iconPanel.ClearChildren();
            _icon = _owner.Icon;

            if (_icon != null)
            {
                if (_icon is C1BitmapIcon icon)
                {
                    var imageList = icon.ImageList as ImageList;
                    if (imageList != null)
                    {
                        if (icon.ImageIndex > -1 && imageList.Images.Count > icon.ImageIndex)
                        {
                            icon.Source = imageList.Images[icon.ImageIndex];
                        }
                        else if (!string.IsNullOrEmpty(icon.ImageKey) && imageList.Images.ContainsKey(icon.ImageKey))
                        {
                            icon.Source = imageList.Images[icon.ImageKey];
                        }
                    }
                }
            }
            else if (_owner.ImageList != null)
            {
                if (_owner.ImageIndex > -1 && _owner.ImageList.Images.Count > _owner.ImageIndex)
                {
                    _icon = new C1BitmapIcon()
                    {
                        ImageIndex = _owner.ImageIndex,
                        ImageList = _owner.ImageList,
                        Source = _owner.ImageList.Images[_owner.ImageIndex],
                        Size = _owner.ImageList.ImageSize
                    };
                }
                else if(!string.IsNullOrEmpty(_owner.ImageKey) && _owner.ImageList.Images.ContainsKey(_owner.ImageKey))
                {
                    _icon = new C1BitmapIcon()
                    {
                        ImageKey = _owner.ImageKey,
                        ImageList = _owner.ImageList,
                        Source = _owner.ImageList.Images[_owner.ImageKey],
                        Size = _owner.ImageList.ImageSize
                    };
                }
            }

            if (_icon != null)
            {
                IconElement icon = IconElement.CreateElement(_icon);
                // If CreateElement returns null, the panel stays empty.
                if (icon != null)
                    _iconPanel.Children.Add(icon);
            }
        }
        #endregion

        #region IComboBoxItemView members
        /// <summary>
        /// The explicit interface members forward to the element's own properties. Hot state set
        /// through here is what leads to HotChanged.
        /// </summary>
        bool IComboBoxItemView.IsHot
        {
            get { return IsHot; }
            set { IsHot = value; }
        }

        bool IComboBoxItemView.IsDirty
        {
            get { return IsDirty; }
        }

        bool IComboBoxItemView.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        int IComboBoxItemView.Height
        {
            get { return Height; }
        }

        string IComboBoxItemView.Text
        {
            get { return Text; }
        }

        event EventHandler IComboBoxItemView.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }
        #endregion
    }
}
