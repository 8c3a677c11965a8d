using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.DropDownForms;
using C1.Win.Input.Localization;
using C1.Win.Input.Styles;
using C1.Win.Input.Theming;
using C1.Win.Input.Utils;
using C1.Win.Input.Views;
using C1.Win.Themes;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents an item in a <see cref="C1SplitButton"/> control.
    /// </summary>
    public class SplitButtonItem : IDisposable, ISplitButtonItemComponent, ISplitButtonItem
    {
        private readonly ISplitButtonItemView _view;
        private ISplitButtonItem _parent;
        private ISplitButton _button;
        private readonly IDropDownOwner _dropDownOwner;
        private ISplitDropDownForm _form;

        #region Public Properties

        private C1Icon _icon;

        #region Items

        [C1Category("Behavior")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(SplitButtonItem.Items),
            "The collection of child items in that is associated with this SplitButtonItem.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<SplitButtonItem> Items { get; } = new ObservableCollection<SplitButtonItem>();

        #endregion //Items

        public SplitButtonItem()
        {
            _dropDownOwner = this;
            _view = new SplitButtonItemView(this);
            _view.Click += View_Click;
            Items.CollectionChanged += Items_CollectionChanged;
        }


        /// <summary>
        /// Performs the application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion //Public Properties

        #region Private Properties & Methods

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing once the first one has finished.
            if (_disposed)
                return;

            if (disposing)
            {
                #region View

                _view.Click -= View_Click;
                _view.Dispose();

                #endregion //View

                Items.CollectionChanged -= Items_CollectionChanged;

                DestroyForm();
            }

            _disposed = true;
        }

        private bool _disposed;

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    e.NewItems?.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        // Children take the current root button, which may still be null while
                        // this item is detached; a later Button assignment sets it for them.
                        x.Button = _button;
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
                        x.Button = _button;
                        x.Parent = this;
                    });
                    break;
                case NotifyCollectionChangedAction.Reset:
                    e.OldItems?.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = null;
                        x.Parent = null;
                    });
                    // After a Reset the remaining children are rebound, since OldItems is normally
                    // null for a Clear.
                    Items.Cast<ISplitButtonItem>().ToList().ForEach(x =>
                    {
                        x.Button = _button;
                        x.Parent = this;
                    });
                    break;
            }

            // The view is told after every change whether any visible, enabled child remains, so
            // it can decide whether to show a sub-list marker.
            _view.DropDownIsEmpty = DropDownIsEmpty;
        }

        private void View_Click(object sender, EventArgs e)
        {
            ((ISplitButtonItem)this).PerformClick();
        }

        #region IDropDownOwner

        int IDropDownOwner.GapHeight => 0;

        DropDownAlignment IDropDownOwner.DropDownAlign => DropDownAlignment.BottomOrTop;

        /// <summary>
        /// The sub-list is hosted by whatever control hosts this item's visual element.
        /// </summary>
        Control IDropDownOwner.HostControl => _view.GetElement().HostControl;

        /// <summary>
        /// RightToLeft is taken from the root button, so this property also needs the item to be
        /// attached.
        /// </summary>
        bool IDropDownOwner.IsRightToLeft => _button.IsRightToLeft;

        Element IDropDownOwnerExtended.ContentElement => _view.GetElement();

        bool IDropDownOwner.IsClosing { get; set; }

        IDropDownForm IDropDownOwner.DropDownForm => _form;

        /// <summary>
        /// Sub-lists align to the side edge of the parent item, unlike the root list.
        /// </summary>
        bool IDropDownOwner.StickDropDownToSideBorder => true;

        void IDropDownOwner.CloseForm()
        {
            _form?.CloseForm();
        }

        Control IDropDownOwner.GetFocusableControl()
        {
            return null;
        }

        void IDropDownOwner.HandleDropDownClosed()
        {
            _view.DroppedDown = false;
            RaiseDropDownClosed();
        }

        void IDropDownOwner.HandleDropDownOpened()
        {
        }

        void IDropDownOwner.OnPostChanges(Element clickedElement)
        {
        }

        #endregion

        #region ISplitButtonItem

        /// <summary>
        /// Indicates whether the item should toggle its pressed state when it is clicked.
        /// </summary>
        /// <remarks>
        /// True if the item toggles its pressed state. False if the button remains in the same state.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(CheckOnClick),
            "Indicates whether the item should toggle its pressed state when it is clicked.")]
        [DefaultValue(false)]
        public bool CheckOnClick { get; set; }

        /// <summary>
        /// Gets or sets the text associated with this component.
        /// </summary>
        /// <remarks>
        /// A String object used to display the text associated with this component. The default is null.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(Text),
            "The text associated with this component.")]
        [DefaultValue("")]
        public string Text
        {
            get => _view.Text;
            set => _view.Text = value;
        }

        /// <summary>
        /// Indicates whether the item is checked
        /// </summary>
        /// <remarks>
        /// true if the item is checked; otherwise, false. The default is false.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(Checked),
            "Indicates whether the item is checked")]
        [DefaultValue(false)]
        public bool Checked
        {
            get => _view.Checked;
            set => _view.Checked = value;
        }

        /// <summary>
        /// Gets or sets the dialog-box result produced in a modal form by
        /// clicking the <see cref="SplitButtonItem"/>.
        /// </summary>
        /// <remarks>
        /// One of the <see cref="DialogResult"/> values. The default is DialogResult.None.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(DialogResult),
            "The dialog-box result produced in a modal form by clicking the button.")]
        [DefaultValue(DialogResult.None)]
        public DialogResult DialogResult { get; set; }

        /// <summary>
        /// Gets or sets the icon of the item.
        /// </summary>
        /// <remarks>
        ///  The icon of <see cref="C1Icon"/> type where graphic element should be provided via 
        ///  <see cref="C1BitmapIcon.Image"/> or <see cref="C1BitmapIcon.Ellipse"/> properties to be visible on the item.
        /// <example>
        /// The following code illustrates how to use the icon to assign the image 
        /// (the <see cref="C1.Framework.C1BitmapIcon"/> is used for example, since this is the only icon type which is supported now): 
        /// <code>
        /// item.Icon = new BitmapIcon(Image.FromFile("your_image_path.png"));
        /// </code>        
        /// </example>
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description(nameof(C1Localizer.ComboBoxItem) + "." + nameof(Icon),
            "The C1Icon that is displayed on an item.")]
        [DefaultValue(null)]
        public C1Icon Icon
        {
            get => _icon;
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    _view.Icon = value;
                    // Icon, ImageIndex and ImageKey exclude one another: setting any one clears
                    // the other two, and the last one set wins.
                    _imageIndex = -1;
                    _imageKey = string.Empty;
                }
            }
        }

        private int _imageIndex = -1;

        /// <summary>
        /// Gets or sets the image to display on the button.
        /// </summary>
        /// <remarks>
        /// The <see cref="Image"/> to display on the button. The default value is a null reference (Nothing in Visual Basic).
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description(nameof(C1Localizer.ComboBoxItem) + "." + nameof(ImageIndex),
            "The image list index value of the image displayed on an item.")]
        [DefaultValue(-1)]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ImageIndex
        {
            get => _imageIndex;
            set
            {
                if (_imageIndex != value)
                {
                    _imageIndex = value;

                    _icon = null;
                    _imageKey = string.Empty;
                    // Only the index is in effect here, because the key was just cleared; the
                    // image list is read now, so an item added before its button has an
                    // ItemsImageList builds its icon without one.
                    _view.Icon = new C1BitmapIcon(_imageKey, Consts.SplitButtonItem_IconSize, Color.Transparent, ImageList, ImageIndex);
                }
            }
        }

        private string _imageKey = string.Empty;

        /// <summary>
        /// Gets or sets the image to display on the button.
        /// </summary>
        /// <remarks>
        /// The <see cref="Image"/> to display on the button. The default value is a null reference (Nothing in Visual Basic).
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description(nameof(C1Localizer.C1ButtonBase) + "." + nameof(ImageKey),
            "The key accessor for the image in the ImageList property.")]
        [DefaultValue("")]
        [TypeConverter(typeof(ImageKeyConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string ImageKey
        {
            get => _imageKey;
            set
            {
                if (_imageKey != value)
                {
                    _imageKey = value;
                    _icon = null;
                    _imageIndex = -1;
                    // Only the key is in effect here, because the index was just reset to -1.
                    _view.Icon = new C1BitmapIcon(_imageKey, Consts.SplitButtonItem_IconSize, Color.Transparent, ImageList, ImageIndex);
                }
            }
        }

        [Browsable(false)]
        public ImageList ImageList => _button?.ItemsImageList;

        /// <summary>
        /// Indicates whether the item can respond to user interaction.
        /// </summary>
        /// <remarks>
        /// True if the item can respond to user interaction; otherwise, false. 
        /// The default is true.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(Enabled),
            "Indicates whether the item can respond to user interaction.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get => _view.Enabled;
            set => _view.Enabled = value;
        }

        /// <summary>
        /// Indicates whether the item is visible.
        /// </summary>
        /// <remarks>
        /// true if the item is visible; otherwise, false. The default is true.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(Visible),
            "Indicates whether the item is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get => _view.Visible;
            set => _view.Visible = value;
        }

        /// <summary>
        /// Gets or sets an object that contains data about the item.
        /// </summary>
        /// <remarks>
        /// An <see cref="object"/> that contains data to associate with the item.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(Tag),
            "The object that contains data about the item.")]
        [DefaultValue(null)]
        public object Tag { get; set; }

        /// <summary>
        /// Occurs when a SplitButtonItem is clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description(nameof(C1Localizer.C1SplitButton) + "." + nameof(C1SplitButton.ItemClicked),
            "Occurs when a SplitButtonItem is clicked.")]
        public event EventHandler Click;

        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        ISplitButtonItem ISplitButtonItem.Parent
        {
            get => _parent;
            set => _parent = value;
        }

        ISplitButton ISplitButtonItem.Button
        {
            get => _button;
            set
            {
                if (_button != value)
                {
                    _button = value;

                    if (_icon == null && (_imageIndex >= 0 || !string.IsNullOrEmpty(_imageKey)))
                        _view.Icon = new C1BitmapIcon(_imageKey, Consts.SplitButtonItem_IconSize, Color.Transparent, ImageList, ImageIndex);

                    // A new Button spreads down the whole subtree, so items nested at any depth
                    // stay pointed at the same root; the equality check stops the walk where
                    // nothing changes.
                    Items.Cast<ISplitButtonItem>().ToList().ForEach(x => x.Button = value);
                }
            }
        }

        protected bool ShouldSerializeItems()
        {
            return Items.Count > 0;
        }

        protected void ResetItems()
        {
            Items.Clear();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DroppedDown
        {
            get => _form != null && _form.Visible;
            set
            {
                if (value)
                {
                    if (Visible == false)
                        return;

                    // The form is created lazily on the first open and reused afterwards; a form
                    // that was disposed blocks any further opening.
                    if (_form == null)
                        CreateDropDownForm();
                    else if (_form.IsDisposed)
                        return;

                    OnDroppingDown();

                    if (DropDownIsEmpty)
                    {
                        _view.DroppedDown = false;
                        RaiseDropDownClosed();
                    }
                    else
                    {
                        // Nested lists take the root button's styles and DPI, so this item has to
                        // be attached to a button when the list opens; _button is dereferenced
                        // without a check.
                        _form.ApplyStyle((BaseStyle)_button.Styles, _button.DeviceDpi);
                        _form.OpenForm();
                    }

                    if (_form == null)
                        _dropDownOwner.HandleDropDownClosed();
                }
                else
                {
                    // Closing goes through the owner interface, which closes the form; the
                    // IsClosing check skips it while the form is already closing.
                    if (_dropDownOwner != null && !_dropDownOwner.IsClosing)
                    {
                        _dropDownOwner.CloseForm();
                    }
                }
            }
        }

        bool ISplitButtonItem.DropDownIsEmpty => DropDownIsEmpty;

        void ISplitButtonItem.PerformClick()
        {
            PerformClick();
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
        /// Occurs after the dropdown is closed.
        /// </summary>
        [C1Category("Action")]
        [C1Description(nameof(SplitButtonItem) + "." + nameof(DropDownClosed),
            "Occurs after the dropdown is closed.")]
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

        private void DestroyForm()
        {
            if (_form != null)
            {
                _form.Close();
                _form.Dispose();
            }
        }

        /// <summary>
        /// Checked toggles only for a leaf item with CheckOnClick set. An item with visible,
        /// enabled children opens its sub-list instead of being treated as a final choice.
        /// </summary>
        private void PerformClick()
        {
            if (DropDownIsEmpty && CheckOnClick)
                Checked = !Checked;

            // The item's own Click is raised before the button's ItemClicked, which also sets the
            // host form's DialogResult.
            OnClick(EventArgs.Empty);

            _button?.RaiseItemClicked(new ItemClickedEventArgs(this));

            // A leaf item tells the button's drop-down form which element was clicked. Because
            // _button is reached through null-conditional calls, a detached item raises only
            // Click.
            if (DropDownIsEmpty)
                (_button?.DropDownForm as ISplitDropDownForm)?.ItemClicked(_view.GetElement());
            else
                DroppedDown = true;
        }

        private void CreateDropDownForm()
        {
            _form = new SplitDropDownForm(this);
        }

        private void OnDroppingDown()
        {
            _form.Populate(Items);
            _view.DroppedDown = true;
            RaiseDropDownOpened();
        }

        /// <summary>
        /// A child counts only when it is both visible and enabled; this value decides whether a
        /// click toggles and selects the item or opens a sub-list.
        /// </summary>
        private bool DropDownIsEmpty => Items.FirstOrDefault(x => x.Visible && x.Enabled) == null;

        #endregion //Private Properties & Methods
    }
}
