/*
 * A Windows Forms button with a drop-down part that shows its SplitButtonItem children in a popup
 * form. The lazily created view raises DropDownClick, which toggles DroppedDown. Opening creates
 * the popup on first use, fills it from Items, styles it with the current theme and DPI, then
 * shows it. Closing comes back through the IDropDownOwner callbacks, which reset the view and
 * record the close time. Collection changes point each item's Button and Parent at this control,
 * and items read their images from ItemsImageList through that link.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;
using C1.Win.Input.Accessibility;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Input.DropDownForms;
using C1.Win.Input.Localization;
using C1.Win.Input.Styles;
using C1.Win.Input.Theming;
using C1.Win.Input.Utils;
using C1.Win.Input.Views;
using C1.Win.Themes;
using SizeF = System.Drawing.SizeF;

namespace C1.Win.Input
{
    [C1Description(nameof(C1Localizer.C1SplitButton), "Represents a split button control.")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1SplitButton), "C1SplitButton.png")]
    [Designer("C1.Win.Input.Design.C1SplitButtonDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
    public class C1SplitButton : C1ButtonControl, ISplitButton
    {
        /// <summary>
        /// Created on first read of View; it carries the drop-down click event and the
        /// dropped-state flag that DroppedDown and HandleDropDownClosed update.
        /// </summary>
        private ISplitButtonView _view;
        private ImageList _itemsImageList;
        private readonly IDropDownOwner _dropDownOwner;
        private ISplitDropDownForm _form;
        /// <summary>
        /// UTC ticks of the last popup close, written by HandleDropDownClosed and read by
        /// View_DropDownClick to hold off an immediate reopen.
        /// </summary>
        private long _closeUpTick;
        /// <summary>
        /// Size from the last auto-size layout; GetPreferredSize relays out only when the element
        /// is dirty or the control's Size no longer matches it.
        /// </summary>
        private Size _cachedSize = Size.Empty;

        #region Items

        [C1Category("Behavior")]
        [C1Description(nameof(C1Localizer.C1SplitButton) + "." + nameof(C1SplitButton.Items),
            "The collection of SplitButtonItem components on this split button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<SplitButtonItem> Items { get; } = new ObservableCollection<SplitButtonItem>();

        #endregion //Items

        public C1SplitButton() : base(new SplitButtonThemeProvider())
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SplitButton), this);

            // Lets DroppedDown reach the explicitly implemented owner members, IsClosing and
            // HandleDropDownClosed, through a plain field.
            _dropDownOwner = this;

            _view.DropDownClick += View_DropDownClick;

            Items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so handlers are not detached twice and the form
            // is not closed again.
            if (IsDisposed)
                return;

            if (disposing)
            {
                // Handlers are detached before the popup is destroyed, so no collection change or
                // drop-down click is handled during teardown.
                Items.CollectionChanged -= Items_CollectionChanged;
                _view.DropDownClick -= View_DropDownClick;

                DestroyForm();
            }

            base.Dispose(disposing);
        }

        #region Theme

        /// <summary>
        /// Gets or sets the button style.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description(nameof(C1Localizer.C1SplitButton) + "." + nameof(Styles),
            "The C1SplitButton styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SplitButtonStyles Styles
        {
            // The as cast yields null when the current theme is not a SplitButtonStyles; the
            // setter copies values into the existing theme instead of replacing it, and skips the
            // copy when handed that same instance.
            get => ThemeProvider.CurrentTheme as SplitButtonStyles;
            set
            {
                if (ThemeProvider.CurrentTheme != value)
                    ThemeProvider.CurrentTheme.Copy(value);
            }
        }

        #endregion

        internal override IButtonBaseView View => _view ?? (_view = new SplitButtonView());

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // Styling is reapplied so the view follows the new reading direction.
            ApplyStyle();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // F4 with no modifiers, or Alt+Down, only opens the drop-down; neither key closes it.
            // Handled is set before the base handler runs.
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.F4 ||
                e.Modifiers == Keys.Alt && e.KeyCode == Keys.Down)
            {
                DroppedDown = true;
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new SplitButtonAccessibleObject(this);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (AutoSize)
            {
                if (Element.IsDirty || !_cachedSize.Equals(Size))
                {
                    // Layout is first run at MinimumSize with auto sizing off, then auto height
                    // and width are switched on and the element is marked dirty for a second pass.
                    Element.Size = MinimumSize;
                    Element.SetDirty();
                    Element.Layout();

                    Element.AutoHeight = true;
                    Element.AutoWidth = true;
                    Element.SetDirty();

                    // With exactly two child elements, the width is their sum after each lays out;
                    // for example, 60 and 16 give 76.
                    if (Element.Children.Count == 2)
                    {
                        Element.Children[0].Layout();
                        Element.Children[1].Layout();
                        Element.Width = Element.Children[0].Width + Element.Children[1].Width;
                    }

                    Element.Layout();

                    // The result is cached, so later calls with an unchanged element return it
                    // without another layout.
                    _cachedSize = Element.Size;
                }

                return Element.Size;
            }

            // When AutoSize is off, sizing is left to the base control.
            return base.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Keeps every item's Button and Parent pointed at this control. Add binds, Remove unbinds,
        /// and Replace unbinds the old items before binding the new ones. Reset unbinds any
        /// reported old items, then rebinds whatever remains in Items. Setting Button on a
        /// SplitButtonItem also passes it down to that item's own children.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    e.NewItems?.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = this;
                        x.Parent = this;
                    });
                    break;
                case NotifyCollectionChangedAction.Remove:
                    e.OldItems?.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = null;
                        x.Parent = null;
                    });
                    break;
                case NotifyCollectionChangedAction.Replace:
                    e.OldItems?.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = null;
                        x.Parent = null;
                    });
                    e.NewItems?.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = this;
                        x.Parent = this;
                    });
                    break;
                case NotifyCollectionChangedAction.Reset:
                    e.OldItems?.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = null;
                        x.Parent = null;
                    });
                    Items.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = this;
                        x.Parent = this;
                    });
                    break;
            }
        }

        /// <summary>
        /// A click closes an open popup. A closed popup opens only if more than 150 ms have passed
        /// since the last close, so a click that has just closed the popup does not reopen it. For
        /// example, with a close at time T, a click at T+100 ms is ignored and a click at T+200 ms
        /// opens. Math.Abs also lets a click through when the clock has moved backwards.
        /// </summary>
        private void View_DropDownClick(object sender, EventArgs e)
        {
            if (DroppedDown)
            {
                DroppedDown = false;
            }
            else if (Math.Abs(DateTime.UtcNow.Ticks - _closeUpTick) > 150 * TimeSpan.TicksPerMillisecond)
            {
                DroppedDown = true;
            }
        }

        /// <summary>
        /// Clearing the property through its setter also removes this handler from the disposed
        /// list.
        /// </summary>
        private void ItemsImageList_Disposed(object sender, EventArgs e)
        {
            ItemsImageList = null;
        }

        #region IDropDownOwner

        /// <summary>
        /// The popup sits directly below or above the control with no gap and is not pinned to a
        /// side border, unlike an item's nested popup.
        /// </summary>
        int IDropDownOwner.GapHeight => 0;

        DropDownAlignment IDropDownOwner.DropDownAlign => DropDownAlignment.BottomOrTop;

        Control IDropDownOwner.HostControl => this;

        bool IDropDownOwner.IsRightToLeft => RightToLeft == RightToLeft.Yes;

        Element IDropDownOwnerExtended.ContentElement => _view.GetElement();

        /// <summary>
        /// DroppedDown reads this flag and skips CloseForm while it is set.
        /// </summary>
        bool IDropDownOwner.IsClosing { get; set; }

        IDropDownForm IDropDownOwner.DropDownForm => _form;

        bool IDropDownOwner.StickDropDownToSideBorder => false;

        /// <summary>
        /// Routed through DroppedDown, so the IsClosing check applies here too.
        /// </summary>
        void IDropDownOwner.CloseForm()
        {
            DroppedDown = false;
        }

        Control IDropDownOwner.GetFocusableControl()
        {
            return null;
        }

        /// <summary>
        /// Resets the view's dropped state, stamps the close time for the 150 ms reopen guard, and
        /// raises DropDownClosed.
        /// </summary>
        void IDropDownOwner.HandleDropDownClosed()
        {
            _view.IsDroppedDown = false;
            _closeUpTick = DateTime.UtcNow.Ticks;
            RaiseDropDownClosed();
        }

        void IDropDownOwner.HandleDropDownOpened()
        {
        }

        void IDropDownOwner.OnPostChanges(Element clickedElement)
        {
        }

        #endregion

        #region ISplitButton

        /// <summary>
        /// The control acts as the root of the item tree: Button returns itself, Parent is always
        /// null, and both setters ignore assignments.
        /// </summary>
        ISplitButton ISplitButtonItem.Button
        {
            get => this;
            set { }
        }

        ISplitButtonItem ISplitButtonItem.Parent
        {
            get => null;
            set { }
        }

        /// <summary>
        /// ShouldSerializeItems and ResetItems follow the designer naming pattern, so Items is
        /// serialized only when non-empty and a reset clears it.
        /// </summary>
        protected bool ShouldSerializeItems()
        {
            return Items.Count > 0;
        }

        protected void ResetItems()
        {
            Items.Clear();
        }

        /// <summary>
        /// Gets or sets the image list for the item images.
        /// </summary>
        /// <remarks>
        /// The <see cref="ImageList"/> instance to use. When using in designer, the user may specify it as a string
        /// in the property browser, case in which the designer tries to find the ImageList according to the name specified.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description(nameof(C1Localizer.C1SplitButton) + "." + nameof(ItemsImageList),
            "The ImageList to get the images to display in the drop down items.")]
        [DefaultValue(null)]
        public ImageList ItemsImageList
        {
            get => _itemsImageList;
            set
            {
                // Changing the list moves the Disposed subscription from the old list to the new
                // one; setting the same list does nothing.
                if (_itemsImageList != value)
                {
                    if (_itemsImageList != null)
                        _itemsImageList.Disposed -= ItemsImageList_Disposed;

                    _itemsImageList = value;

                    if (_itemsImageList != null)
                        _itemsImageList.Disposed += ItemsImageList_Disposed;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down area is displayed.
        /// </summary>
        /// <remarks>
        /// True if the drop down is displayed; false if the drop down is closed. The default value is false.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DroppedDown
        {
            // Reports open only when a popup exists and is visible.
            get => _form != null && _form.Visible;
            set
            {
                if (value)
                {
                    // A hidden control never opens its popup.
                    if (Visible == false)
                        return;

                    // The popup is created on first open; if it has since been disposed, the open
                    // request is dropped.
                    if (_form == null)
                        CreateDropDownForm();
                    else if (_form.IsDisposed)
                        return;

                    // Population and DropDownOpened happen before the emptiness check. When no
                    // item is both visible and enabled, DropDownOpened is followed at once by
                    // DropDownClosed and nothing is shown.
                    OnDroppingDown();

                    if (DropDownIsEmpty)
                    {
                        _view.IsDroppedDown = false;
                        RaiseDropDownClosed();
                    }
                    else
                    {
                        // Style and DPI are applied on every open, so theme or monitor changes
                        // since the last open take effect.
                        _form.ApplyStyle(ThemeProvider.CurrentTheme, DeviceDpi);
                        _form.OpenForm();
                    }

                    if (_form == null)
                        _dropDownOwner.HandleDropDownClosed();
                }
                else
                {
                    // While the owner reports a close under way, no further close is requested.
                    if (_dropDownOwner != null && !_dropDownOwner.IsClosing)
                        _form?.CloseForm();
                }
            }
        }

        bool ISplitButtonItem.DropDownIsEmpty => DropDownIsEmpty;

        /// <summary>
        /// Occurs when a SplitButtonItem is clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description(nameof(C1Localizer.C1SplitButton) + "." + nameof(ItemClicked),
            "Occurs when a SplitButtonItem is clicked.")]
        public event EventHandler<ItemClickedEventArgs> ItemClicked;

        /// <summary>
        /// When the control sits on a form, that form's DialogResult takes the clicked item's value
        /// before ItemClicked handlers run; on a modal form, a value other than None closes it.
        /// </summary>
        void ISplitButton.RaiseItemClicked(ItemClickedEventArgs args)
        {
            Form mainForm = FindForm();
            if (mainForm != null)
                mainForm.DialogResult = args.ClickedItem.DialogResult;

            OnItemClicked(args);
        }

        protected virtual void OnItemClicked(ItemClickedEventArgs e)
        {
            ItemClicked?.Invoke(this, e);
        }

        #endregion

        #region DropDownOpened and DropDownClosed events

        /// <summary>
        /// Occurs after the dropdown is opened.
        /// </summary>
        [C1Category("Action")]
        [C1Description(nameof(C1Localizer.C1DropDownControlBase) + "." + nameof(DropDownOpened),
            "Occurs after the dropdown is opened.")]
        public event EventHandler DropDownOpened;

        protected virtual void OnDropDownOpened(EventArgs e)
        {
            DropDownOpened?.Invoke(this, e);
        }

        internal void RaiseDropDownOpened()
        {
            OnDropDownOpened(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the dropdown has been closed.
        /// </summary>
        [C1Category("Action")]
        [C1Description(nameof(C1Localizer.C1DropDownControlBase) + "." + nameof(DropDownClosed),
            "Occurs when the dropdown has been closed.")]
        public event EventHandler DropDownClosed;

        protected virtual void OnDropDownClosed(EventArgs e)
        {
            DropDownClosed?.Invoke(this, e);
        }

        internal void RaiseDropDownClosed()
        {
            OnDropDownClosed(EventArgs.Empty);
        }

        #endregion

        #region Private

        private void CreateDropDownForm()
        {
            _form = new SplitDropDownForm(this);
        }

        /// <summary>
        /// Closes and disposes the popup only if one was ever created.
        /// </summary>
        private void DestroyForm()
        {
            if (_form != null)
            {
                _form.Close();
                _form.Dispose();
            }
        }

        /// <summary>
        /// The popup is refilled from the current Items on every open, so items changed since the
        /// last open appear.
        /// </summary>
        private void OnDroppingDown()
        {
            _form.Populate(Items);
            _view.IsDroppedDown = true;
            RaiseDropDownOpened();
        }

        /// <summary>
        /// Empty when no item is both visible and enabled; for example, three items that are all
        /// disabled count as empty.
        /// </summary>
        private bool DropDownIsEmpty => Items.FirstOrDefault(x => x.Visible && x.Enabled) == null;

        /// <summary>
        /// Lets items read the control's DPI when they style their own nested popups.
        /// </summary>
        int ISplitButton.DeviceDpi => DeviceDpi;

        #endregion //Private
    }
}
