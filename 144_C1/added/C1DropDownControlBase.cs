// C1DropDownControlBase and DropDownStyle are in no part: written from their callers (C1DropDownEditorBase,
// C1DropDownControl, DropDownForm, the pickers and the date editor), following C1TextBoxBase.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Localization;
using C1.Win.Input.Styles;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input
{
    /// <summary>
    /// Whether the text of a drop-down editor can be edited.
    /// </summary>
    public enum DropDownStyle
    {
        /// <summary>The text can be edited.</summary>
        Default,
        /// <summary>The text is read-only; the value is picked from the drop-down.</summary>
        DropDownList,
    }
}

namespace C1.Win.Input.Base
{
    /// <summary>
    /// The base of the controls that show a drop-down form under themselves.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class C1DropDownControlBase : GaldaZoHost, IDropDownOwner, IAutoOpenTimerHolder
    {
        private AutoOpenTimer _autoOpenTimer;
        private bool _autoOpen;
        private IDropDownControlViewBase _view;
        private IDropDownForm _form;
        private readonly ImageToIconService _imageService;
        private int _dropDownWidth = -1;
        private object _dataSource;
        private C1Icon _icon;
        private string _dataMember = string.Empty;

        protected C1DropDownControlBase(BaseThemeProvider provider) : base(provider)
        {
            AutoSize = true;
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
            _imageService = new ImageToIconService();
            _imageService.ControlInvalidated += (s, e) => Invalidate();
            _imageService.IconUpdated += (s, e) => { _icon = e.Icon; UpdateIcon(); };
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            ResizeRedraw = true;
        }

        internal IDropDownControlViewBase View => _view;

        /// <summary>
        /// Attaches the view; its drop-down button toggles the drop-down.
        /// </summary>
        protected virtual void InitilizeView(IDropDownControlViewBase view)
        {
            (_view as IDisposable)?.Dispose();
            _view = view;
            Element = _view.GetElement();
            _view.UpDownButtonClick += (s, e) => OnUpDownButtonClick(e);
            _view.ModalButtonClick += (s, e) => OnModalButtonClick(e);
            _view.CustomButtonClick += (s, e) => OnCustomButtonClick(e);
            _view.DropDownButtonClick += (s, e) => OnDropDownButtonClick(e);
        }

        /// <summary>
        /// The text of the hosted editor (the control's own text while there is none), as C1TextBoxBase.
        /// </summary>
        public override string Text
        {
            get { return HostedControl != null ? HostedControl.Text : base.Text; }
            set
            {
                if (HostedControl != null)
                    HostedControl.Text = value;
                else
                    base.Text = value;
            }
        }

        protected override void ApplyStyle()
        {
            _view?.ApplyStyle(ThemeProvider.CurrentTheme);
            var tbs = ThemeProvider.CurrentTheme as TextBoxStyles;
            if (tbs != null)
                SetMargin(tbs.Margins.AsPadding());
            base.ApplyStyle();
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed) return;
            if (disposing)
            {
                DestroyForm();
                _autoOpenTimer?.Dispose();
                _imageService.Dispose();
                (_view as IDisposable)?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region drop-down

        /// <summary>Creates the form shown as the drop-down.</summary>
        protected abstract IDropDownForm CreateDropDownForm();

        /// <summary>The drop-down form, once it was opened.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDropDownForm DropDownForm => _form;

        /// <summary>
        /// Gets or sets whether the drop-down is shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DroppedDown
        {
            get { return _form != null && _form.Visible; }
            set
            {
                if (value == DroppedDown)
                    return;
                if (value)
                {
                    if (!Visible || !Enabled)
                        return;
                    // The form exists before Opening, so handlers can fill it.
                    if (_form == null || _form.IsDisposed)
                        _form = CreateDropDownForm();
                    var e = new CancelEventArgs();
                    OnDropDownOpening(e);
                    if (e.Cancel)
                        return;
                    DropDownFormOpening();
                }
                else if (!IsClosing)
                {
                    _form.CloseForm();
                }
            }
        }

        /// <summary>Styles and shows the drop-down form.</summary>
        protected virtual void DropDownFormOpening()
        {
            _form.ApplyStyle(ThemeProvider.CurrentTheme, DeviceDpi);
            _form.OpenForm();
        }

        /// <summary>Closes and disposes the drop-down form.</summary>
        protected virtual void DestroyForm()
        {
            if (_form == null)
                return;
            _form.CloseForm();
            (_form as IDisposable)?.Dispose();
            _form = null;
        }

        /// <summary>The drop-down button toggles the drop-down.</summary>
        protected virtual void DropDownClicked()
        {
            DroppedDown = !DroppedDown;
        }

        /// <summary>Opens the drop-down when the control gets focus.</summary>
        [C1Category("Behavior")]
        [C1Description("C1DropDownControlBase.AutoOpen", "Whether the drop-down opens when the control gets focus.")]
        [DefaultValue(false)]
        public bool AutoOpen
        {
            get { return _autoOpen; }
            set
            {
                _autoOpen = value;
                // The timer watches the focus of the editing control, which exists once the view is set.
                if (value && _autoOpenTimer == null)
                    _autoOpenTimer = new AutoOpenTimer(this);
            }
        }

        /// <summary>The width of the drop-down; -1 uses the default width.</summary>
        [C1Category("Appearance")]
        [C1Description("C1DropDownControlBase.DropDownWidth", "The width of the drop-down.")]
        public virtual int DropDownWidth
        {
            get { return _dropDownWidth; }
            set { _dropDownWidth = value; }
        }

        protected virtual bool ShouldSerializeDropDownWidth() => _dropDownWidth != -1;

        protected virtual void ResetDropDownWidth() => _dropDownWidth = -1;

        /// <summary>The gap between the control and its drop-down.</summary>
        [C1Category("Appearance")]
        [C1Description("C1DropDownControlBase.GapHeight", "The gap between the control and its drop-down.")]
        [DefaultValue(0)]
        public int GapHeight { get; set; }

        /// <summary>The alignment of the drop-down to the control.</summary>
        [C1Category("Appearance")]
        [C1Description("C1DropDownControlBase.DropDownAlign", "The alignment of the drop-down.")]
        [DefaultValue(DropDownAlignment.Default)]
        public DropDownAlignment DropDownAlign { get; set; }

        /// <summary>Posts the element picked in the drop-down.</summary>
        protected virtual void OnPostChanges(Element clickedElement)
        {
        }

        #endregion

        #region buttons and images

        [C1Category("Appearance")]
        [C1Description("C1TextBox.ButtonsSettings", "The properties of buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonsSettings ButtonsSettings => _view.ButtonsSettings;

        protected bool ShouldSerializeButtonsSettings() => ButtonsSettings.ShouldSerialize();

        protected void ResetButtonsSettings() => ButtonsSettings.Reset();

        [C1Category("Appearance")]
        [C1Description("C1TextBox.Icon", "The C1Icon that is displayed on the control.")]
        [DefaultValue((string)null)]
        public C1Icon Icon { get => _imageService.Icon; set => _imageService.Icon = value; }

        /// <summary>Shows the control's icon in the view.</summary>
        protected virtual void UpdateIcon()
        {
            if (_view != null)
                _view.Icon = _icon;
        }

        [C1Category("Appearance")]
        [DefaultValue(typeof(Size), "16, 16")]
        public Size DefaultIconSize { get => _imageService.DefaultSize; set => _imageService.DefaultSize = value; }

        [C1Category("Appearance")]
        [C1Description("C1TextBox.Image", "The image that is displayed on the control.")]
        [DefaultValue((string)null)]
        public Image Image { get => _imageService.Image; set => _imageService.Image = value; }

        [C1Category("Appearance")]
        [DefaultValue(-1)]
        public int ImageIndex { get => _imageService.ImageIndex; set => _imageService.ImageIndex = value; }

        [C1Category("Appearance")]
        [DefaultValue("")]
        public string ImageKey { get => _imageService.ImageKey; set => _imageService.ImageKey = value; }

        [C1Category("Appearance")]
        [DefaultValue(null)]
        public ImageList ImageList { get => _imageService.ImageList; set => _imageService.ImageList = value; }

        #endregion

        #region data

        [C1Category("Data")]
        [DefaultValue("")]
        public virtual string DataMember { get => _dataMember; set => _dataMember = value; }

        [C1Category("Data")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public virtual object DataSource { get => _dataSource; set => _dataSource = value; }

        #endregion

        #region events

        [C1Category("Behavior")]
        public event CancelEventHandler DropDownOpening;
        [C1Category("Behavior")]
        public event EventHandler DropDownOpened;
        [C1Category("Behavior")]
        public event EventHandler DropDownClosed;
        [C1Category("Behavior")]
        public event EventHandler<UpDownButtonClickEventArgs> UpDownButtonClick;
        [C1Category("Behavior")]
        public event EventHandler DropDownButtonClick;
        [C1Category("Behavior")]
        public event EventHandler ModalButtonClick;
        [C1Category("Behavior")]
        public event EventHandler CustomButtonClick;

        protected virtual void OnDropDownOpening(CancelEventArgs e) => DropDownOpening?.Invoke(this, e);

        protected virtual void OnDropDownOpened(EventArgs e) => DropDownOpened?.Invoke(this, e);

        protected virtual void OnDropDownClosed(EventArgs e) => DropDownClosed?.Invoke(this, e);

        protected virtual void OnUpDownButtonClick(UpDownButtonClickEventArgs e) => UpDownButtonClick?.Invoke(this, e);

        protected virtual void OnModalButtonClick(EventArgs e) => ModalButtonClick?.Invoke(this, e);

        protected virtual void OnCustomButtonClick(EventArgs e) => CustomButtonClick?.Invoke(this, e);

        protected virtual void OnDropDownButtonClick(EventArgs e)
        {
            DropDownButtonClick?.Invoke(this, e);
            DropDownClicked();
        }

        #endregion

        #region IDropDownOwner

        Control IDropDownOwner.HostControl => this;

        IDropDownForm IDropDownOwner.DropDownForm => _form == null || _form.IsDisposed ? (_form = CreateDropDownForm()) : _form;

        Control IAutoOpenTimerHolder.GetFocusedControl() => HostedControl ?? this;

        bool IDropDownOwner.IsRightToLeft => RightToLeft == RightToLeft.Yes;

        internal bool IsClosing { get; set; }

        bool IDropDownOwner.IsClosing { get => IsClosing; set => IsClosing = value; }

        bool IDropDownOwner.StickDropDownToSideBorder => false;

        void IDropDownOwner.CloseForm() => DroppedDown = false;

        Control IDropDownOwner.GetFocusableControl() => HostedControl ?? this;

        void IDropDownOwner.HandleDropDownOpened()
        {
            if (_view != null) _view.IsDroppedDown = true;
            OnDropDownOpened(EventArgs.Empty);
        }

        void IDropDownOwner.HandleDropDownClosed()
        {
            if (_view != null) _view.IsDroppedDown = false;
            OnDropDownClosed(EventArgs.Empty);
        }

        void IDropDownOwner.OnPostChanges(Element clickedElement) => OnPostChanges(clickedElement);

        #endregion
    }
}
