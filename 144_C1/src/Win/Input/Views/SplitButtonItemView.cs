/*
 * Renders one entry of a split button's drop-down list as a one-row grid with three cells: a
 * 22-pixel icon cell, a text cell and a 22-pixel cell holding a right-arrow glyph. Setting Icon or
 * Checked rebuilds the icon cell through UpdateIcon. UpdateIcon shows the icon when there is one,
 * and otherwise a check mark when Checked is true. OnStateChanged detects changes in the hot state
 * and reports them through HotChanged. Mouse entry is ignored for a short window around the parent
 * drop-down's ForbidMouseEnterTime. Accessibility clients see the entry as a menu item whose value
 * is its text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using C1.Framework.Theming;

namespace C1.Win.Input.Views
{
    internal class SplitButtonItemView : ButtonElement, ISplitButtonItemView, IDisposable, IAccessibleElement
    {
        /// <summary>
        /// The current icon. When it is a bitmap icon backed by an ImageList, its Source is an
        /// image that UpdateIcon assigned, and the Icon setter disposes it when the icon is
        /// replaced.
        /// </summary>
        private C1Icon _icon;
        private bool _droppedDown;
        private readonly TextElement _textElement;
        private readonly StackPanel _iconPanel;
        private readonly StackPanel _iconCell;
        private readonly StackPanel _dropDownButton;
        private readonly GridPanel _gridPanel;
        private readonly IconElement _dropDownIcon;
        private bool _checked;
        /// <summary>
        /// The model item this view presents. GetItem returns it, and Dispose sets it to null.
        /// </summary>
        private ISplitButtonItem _item;
        private bool _disposed;

        public SplitButtonItemView(ISplitButtonItem item)
        {
            AccessibleObject = new ElementAccessibleObject(this);

            _item = item;

            // The style name "Item" is what the drop-down view's GetActualStyle and UpdateStyle
            // match to apply the item's default, hot, pressed and disabled looks. The padding is
            // unscaled here; RescaleConstantsForDpi recomputes it.
            Style = new Style(this)
            {
                Name = "Item",
                Padding = new Thickness(0, 4),
                HorizontalAlignment = Alignment.Stretch
            };

            _gridPanel = new GridPanel();
            _gridPanel.Rows.Add();
            // Column 0 has a fixed width so the icons or check marks of every item line up. Column
            // 2 gets the same fixed width for the arrow.
            _gridPanel.Columns.Add(); _gridPanel.Columns[0].Width = 22;

            _iconPanel = new StackPanel();
            // The name "IconPanel" lets the drop-down view switch this panel to its IconChecked
            // style while Checked is true.
            _iconPanel.Style = new Style(_iconPanel) {Name = "IconPanel"};

            // Centers the icon panel inside column 0. LayoutChildren later sizes the icon from
            // this cell's width and height.
            _iconCell = new StackPanel
            {
                Style = new Style
                {
                    HorizontalAlignment = Alignment.Center,
                    VerticalAlignment = Alignment.Center
                }
            };

            _iconCell.Children.Add(_iconPanel);

            _gridPanel[0, 0].Element = _iconCell;

            _gridPanel.Columns.Add();

            _textElement = new TextElement();
            _gridPanel[0, 1].Element = _textElement;

            _gridPanel.Columns.Add(); _gridPanel.Columns[2].Width = 22;
            _dropDownButton = new StackPanel
            {
                Style = new Style
                {
                    HorizontalAlignment = Alignment.Center,
                    VerticalAlignment = Alignment.Center
                }
            };

            var arrowRightGlyph = Glyphs.ArrowRight;
            arrowRightGlyph.Size = Consts.ArrowRight_GlyphSize;

            _dropDownIcon = IconElement.CreateElement(arrowRightGlyph);
            _dropDownIcon.Style = new Style { ImageAllowFlip = true };

            _dropDownButton.Children.Add(_dropDownIcon);

            _gridPanel[0, 2].Element = _dropDownButton;

            Children.Add(_gridPanel);

            // The arrow cell starts hidden and appears only after DropDownIsEmpty is set to false.
            DropDownIsEmpty = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern. A second call returns at once, and managed cleanup runs only
        /// when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _item = null;
                _iconCell?.Style.Dispose(); _iconCell?.Children.Clear();
                _iconPanel?.Style.Dispose(); _iconPanel?.Children.Clear();
                _dropDownIcon?.Style.Dispose();
                _dropDownButton?.Style.Dispose(); _dropDownButton?.Children.Clear();
                // Assigning null goes through the Icon setter, so an image created from an
                // ImageList is disposed before the reference is dropped.
                Icon = null;
                Style?.Dispose();
            }

            _disposed = true;
        }

        public string Text
        {
            get
            {
                return _textElement.Text;
            }
            set
            {
                _textElement.Text = value;
            }
        }

        public C1Icon Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                // Assigning the same reference does nothing, so reassigning the current icon
                // neither disposes its image nor rebuilds the icon panel.
                if (!ReferenceEquals(_icon, value))
                {
                    // Only an ImageList-backed icon has its Source disposed, because UpdateIcon
                    // assigned that image. Images of other bitmap icons are not disposed here.
                    if (_icon is C1BitmapIcon bitmapIcon)
                    {
                        // if imagelist icon - we must dispose created for icon Image
                        var imageList = bitmapIcon.ImageList as ImageList;
                        if (imageList != null)
                            bitmapIcon.Source.Dispose();
                    }

                    _icon = value;
                    UpdateIcon();
                }
            }
        }

        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // Checked only changes what is drawn when Icon is null, but the icon panel is
                // rebuilt whenever the value changes.
                if (_checked != value)
                {
                    _checked = value;
                    UpdateIcon();
                }
            }
        }

        public bool DroppedDown
        {
            get
            {
                return _droppedDown;
            }
            set
            {
                if (_droppedDown != value)
                {
                    _droppedDown = value;
                    // Redraws so the drop-down view's Item style lookup, which treats DroppedDown
                    // like pressed, takes effect.
                    Invalidate();
                }
            }
        }

        public bool DropDownIsEmpty
        {
            // No separate field exists. The value is the inverse of the arrow cell's visibility.
            get { return !_dropDownButton.Visible; }
            set { _dropDownButton.Visible = !value; }
        }

        public ISplitButtonItem GetItem()
        {
            return _item;
        }

        public Element GetElement()
        {
            return this;
        }

        public event EventHandler HotChanged = null;

        private void OnHotChanged()
        {
            HotChanged?.Invoke(this, EventArgs.Empty);
        }

        #region IAccessibleElement
        Element IAccessibleElement.Element { get { return this; } }
        public AccessibleObject AccessibleObject { get; }
        AccessibleRole IAccessibleElement.Role { get { return AccessibleRole.MenuItem; } }
        string IAccessibleElement.Name { get { return "Split button item"; } }
        string IAccessibleElement.Value { get { return Text; } set { Text = value; } }
        AccessibleStates IAccessibleElement.State { get { return AccessibleStates.Default; } }
        List<IAccessibleElement> IAccessibleElement.Children { get { return null; } }
        string IAccessibleElement.DefaultAction { get { return Strings.AccessibleDefaultActions.Click; } }
        /// <summary>
        /// The accessible default action goes through the same OnClick path as a mouse click.
        /// </summary>
        void IAccessibleElement.DoDefaultAction() { OnClick(); }
        void IAccessibleElement.Focus() { Focus(); }
        #endregion IAccessibleElement

        bool ISplitButtonItemView.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }
        bool ISplitButtonItemView.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }
        bool ISplitButtonItemView.IsHot
        {
            get
            {
                return IsHot;
            }
        }
        event EventHandler ISplitButtonItemView.Click
        {
            add
            {
                Click += value;
            }
            remove
            {
                Click -= value;
            }
        }

        /// <summary>
        /// Derives the sizes from the unscaled base values (padding 4, widths 22), not from the
        /// current ones, so repeated DPI changes do not compound.
        /// </summary>
        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);

            Style.Padding = ScaleToDeviceDPI(new Thickness(0, 4));
            _gridPanel.Columns[0].Width = ScaleToDeviceDPI(22);
            _gridPanel.Columns[2].Width = ScaleToDeviceDPI(22);
        }

        /// <summary>
        /// Called when <see cref="ElementStyle"/> is changed and some element flags are changed.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // Raises HotChanged only when the Hot flag in the old flags differs from the current
            // IsHot. Changes to other flags are ignored.
            if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
            {
                OnHotChanged();
            }
        }

        /// <summary>
        /// Called when the mouse is over the element.
        /// </summary>
        public override void OnMouseEnter(EventArgs e) 
        {
            // Looks for the nearest ancestor that is a split button drop-down. Outside one, mouse
            // entry is always processed.
            var dropDown = GetParentOfType(typeof(ISplitButtonDropDownView)) as ISplitButtonDropDownView;
            if (dropDown != null)
            {
                // A tick is 100 ns, so 1,500,000 ticks is 150 ms. Entry at T+1,000,000 ticks is
                // ignored, while T+2,000,000 is handled. Because of Math.Abs, a time stamp in the
                // future also blocks entry.
                if (Math.Abs(DateTime.UtcNow.Ticks - dropDown.ForbidMouseEnterTime) < 1500000L)
                {
                    return;
                }
            }
            base.OnMouseEnter(e);
        }
        
        /// <summary>
        /// Called when layouting children.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            base.LayoutChildren(g);
            // After the base layout, makes the single icon a square as large as the smaller side
            // of its cell. For example, a cell 22 wide and 30 high gives a 22×22 icon.
            if (_iconPanel.Children.Count > 0)
            {
                int sz = Math.Min(_iconCell.Height, _iconCell.Width);
                _iconPanel.Children[0].Size = new Size(sz, sz);
            }
        }

        /// <summary>
        /// Updates the icon internally. 
        /// </summary>
        private void UpdateIcon()
        {
            // Clearing first keeps at most one child in the icon panel, which is the child that
            // LayoutChildren resizes.
            _iconPanel.ClearChildren();
            if (Icon != null)
            {
                var bitmapIcon = Icon as C1BitmapIcon;
                if (bitmapIcon != null)
                {
                    // if imagelist icon - we create Image for it here
                    var imageList = bitmapIcon.ImageList as ImageList;
                    // For an ImageList icon, the image is taken by ImageIndex when it is 0 or
                    // more, and otherwise by ImageKey. It is stored in Source so the Icon setter
                    // can dispose it later.
                    if (imageList != null)
                    {
                        // the odd thing here is that we pass the image to fill in back to the source property 
                        // so that we can dispose it when icon is changed.
                        if (bitmapIcon.ImageIndex > -1)
                            bitmapIcon.Source = imageList.Images[bitmapIcon.ImageIndex];
                        else
                            bitmapIcon.Source = imageList.Images[bitmapIcon.ImageKey];
                    }
                }

                IconElement icon = IconElement.CreateElement(Icon);
                // When no element can be created, the icon panel stays empty and no check mark is
                // shown either.
                if (icon != null)
                {
                    _iconPanel.Children.Add(icon);
                }
            }
            else if (Checked)
            {
                // The check mark appears only when there is no icon, at the check box glyph size.
                var checkMark = Glyphs.CheckMark;
                checkMark.Size = Consts.CheckBox_GlyphSize;
                _iconPanel.Children.Add(IconElement.CreateElement(checkMark));
            }
        }
    }
}
