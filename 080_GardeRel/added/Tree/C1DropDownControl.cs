// The input library's drop-down control and drop-down form in the older edition the theme tree's editors
// (ThemeTreeEditor and its drop-downs) are written against, built on 144's C1DropDownControl. Names of this
// edition that 144 bears otherwise are read in the ReadEdition step (GardeRel.csproj); the members below are
// the ones the callers use and 144's control does not have.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input;

namespace GardeRel.Controls.ThemeTree
{
    /// <summary>The buttons a drop-down control shows.</summary>
    [Flags]
    public enum DropDownControlButtonFlags
    {
        None = 0,
        UpDown = 1,
        DropDown = 2,
        Modal = 4,
        Custom = 8
    }

    /// <summary>When a drop-down control creates its drop-down form.</summary>
    public enum CreationTime
    {
        /// <summary>When the drop-down is first opened.</summary>
        OnDropDown,
        /// <summary>As soon as the control is created and styled.</summary>
        OnApplyVisualStyle
    }

    /// <summary>How a drop-down form takes focus and posts its value.</summary>
    [Flags]
    public enum DropDownFormOptionsFlags
    {
        None = 0,
        /// <summary>The form can take the focus.</summary>
        Focusable = 1,
        /// <summary>Closing the form posts its value unless it was cancelled.</summary>
        AlwaysPostChanges = 2,
        /// <summary>Enter does not post and close; the form handles it.</summary>
        NoPostOnEnter = 4,
        /// <summary>The form's focus control is focused when it opens.</summary>
        Focus = 8,
        /// <summary>The form takes the size of its content.</summary>
        AutoResize = 16,
        /// <summary>The form keeps its width.</summary>
        FixedWidth = 32,
        /// <summary>The form keeps its height.</summary>
        FixedHeight = 64
    }

    /// <summary>The image of a drop-down control's custom button, kept in its buttons' settings.</summary>
    public class DropDownButtonImages
    {
        private readonly C1.Win.Input.C1DropDownControl _owner;

        internal DropDownButtonImages(C1.Win.Input.C1DropDownControl owner)
        {
            _owner = owner;
        }

        public Image CustomImage
        {
            get { return _owner.ButtonsSettings.CustomButton.Image; }
            set { _owner.ButtonsSettings.CustomButton.Image = value; }
        }
    }

    /// <summary>
    /// 144's drop-down control whose drop-down is always the holder form <see cref="C1DropDownControl"/> makes, so that
    /// the drop-down form an editor makes (<see cref="C1DropDownControl.CreateDropDownForm"/>) is shown inside it.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class DropDownHolderControl : C1.Win.Input.C1DropDownControl
    {
        protected sealed override C1.Framework.IDropDownForm CreateDropDownForm()
        {
            return CreateHolderForm();
        }

        internal abstract C1.Framework.IDropDownForm CreateHolderForm();
    }

    /// <summary>
    /// A drop-down editor whose drop-down is a <see cref="DropDownForm"/> named by
    /// <see cref="DefaultDropDownFormClassName"/>, with an image area drawn before the text and the
    /// C1Editor* hooks a grid calls on its cell editors.
    /// </summary>
    [ToolboxItem(false)]
    public class C1DropDownControl : DropDownHolderControl
    {
        private DropDownForm _dropDownForm;
        private bool _closeRequested;
        private bool _closeWithPost;
        private bool _settingValue;
        private bool _modified;
        private bool _acceptsTab;
        private VisualStyle _visualStyle = VisualStyle.Office2010Blue;
        private NumericInputKeys _numericInputKeys = NumericInputKeys.Standard;
        private ValueChangedBehavior _valueChangedBehavior = ValueChangedBehavior.Default;
        private BorderStyle _borderStyle = BorderStyle.Fixed3D;
        private Padding _imagePadding = new Padding(1);
        private DropDownButtonImages _buttonImages;

        #region Properties

        /// <summary>The buttons shown, read from and written to the buttons' settings.</summary>
        [DefaultValue(DropDownControlButtonFlags.None)]
        public DropDownControlButtonFlags VisibleButtons
        {
            get
            {
                var flags = DropDownControlButtonFlags.None;
                if (ButtonsSettings.UpDownButton.Visible) flags |= DropDownControlButtonFlags.UpDown;
                if (ButtonsSettings.DropDownButton.Visible) flags |= DropDownControlButtonFlags.DropDown;
                if (ButtonsSettings.ModalButton.Visible) flags |= DropDownControlButtonFlags.Modal;
                if (ButtonsSettings.CustomButton.Visible) flags |= DropDownControlButtonFlags.Custom;
                return flags;
            }
            set
            {
                ButtonsSettings.UpDownButton.Visible = (value & DropDownControlButtonFlags.UpDown) != 0;
                ButtonsSettings.DropDownButton.Visible = (value & DropDownControlButtonFlags.DropDown) != 0;
                ButtonsSettings.ModalButton.Visible = (value & DropDownControlButtonFlags.Modal) != 0;
                ButtonsSettings.CustomButton.Visible = (value & DropDownControlButtonFlags.Custom) != 0;
            }
        }

        /// <summary>Whether the up/down buttons handle the Up and Down arrow keys.</summary>
        public bool InterceptArrowKeys
        {
            get { return ButtonsSettings.UpDownButton.InterceptKeys; }
            set { ButtonsSettings.UpDownButton.InterceptKeys = value; }
        }

        /// <summary>Whether Tab is taken as input by the control instead of moving the focus.</summary>
        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get { return _acceptsTab; }
            set { _acceptsTab = value; }
        }

        /// <summary>The keys that change a numeric value (kept for the editors that set them).</summary>
        public NumericInputKeys NumericInputKeys
        {
            get { return _numericInputKeys; }
            set { _numericInputKeys = value; }
        }

        /// <summary>When ValueChanged is raised.</summary>
        public ValueChangedBehavior ValueChangedBehavior
        {
            get { return _valueChangedBehavior; }
            set { _valueChangedBehavior = value; }
        }

        /// <summary>The border: none draws no border, the others a one-pixel one.</summary>
        public new BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                Styles.Border = value == BorderStyle.None ? C1.Framework.Thickness.Empty : new C1.Framework.Thickness(1);
            }
        }

        /// <summary>The space between the border and the image area before the text.</summary>
        public Padding ImagePadding
        {
            get { return _imagePadding; }
            set
            {
                _imagePadding = value;
                Invalidate();
            }
        }

        /// <summary>The images of the buttons.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDownButtonImages ButtonImages
        {
            get { return _buttonImages ?? (_buttonImages = new DropDownButtonImages(this)); }
        }

        /// <summary>The visual style the drop-down form is given when it is created.</summary>
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                _visualStyle = value;
                if (DropDownFormCreationTime == CreationTime.OnApplyVisualStyle)
                    EnsureDropDownForm();
                if (_dropDownForm != null)
                    OnCreateDropDownFrom(_dropDownForm);
            }
        }

        /// <summary>Whether the text was edited since the value was last set.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }

        /// <inheritdoc/>
        public override object Value
        {
            get { return base.Value; }
            set
            {
                _settingValue = true;
                try
                {
                    base.Value = value;
                }
                finally
                {
                    _settingValue = false;
                }
                _modified = false;
            }
        }

        /// <summary>The drop-down form, once created.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DropDownForm DropDownForm
        {
            get { return _dropDownForm; }
        }

        /// <summary>The full name of the <see cref="DropDownForm"/> class the control drops down; null for none.</summary>
        protected virtual string DefaultDropDownFormClassName
        {
            get { return null; }
        }

        /// <summary>When the drop-down form is created.</summary>
        protected virtual CreationTime DropDownFormCreationTime
        {
            get { return CreationTime.OnDropDown; }
        }

        /// <summary>Whether the image area before the text is drawn.</summary>
        protected virtual bool ShowImage
        {
            get { return false; }
        }

        #endregion

        #region Drop-down form

        /// <summary>Called once the drop-down form is created (and when the visual style changes).</summary>
        protected virtual void OnCreateDropDownFrom(DropDownForm dropDownForm)
        {
        }

        /// <summary>Opens the drop-down.</summary>
        public virtual void OpenDropDown()
        {
            EnsureDropDownForm();
            DroppedDown = true;
        }

        /// <summary>Closes the drop-down; with doPost the form's value is posted first.</summary>
        public void CloseDropDown(bool doPost)
        {
            if (!DroppedDown)
                return;
            _closeRequested = true;
            _closeWithPost = doPost;
            DroppedDown = false;
        }

        private void EnsureDropDownForm()
        {
            if (_dropDownForm != null && !_dropDownForm.IsDisposed)
                return;
            _dropDownForm = null;
            C1.Framework.IDropDownForm created = CreateDropDownForm();
            if (created == null)
                return;
            var form = created as DropDownForm;
            if (form == null)
                throw new InvalidOperationException("Not a drop-down form of this control: " + created.GetType().FullName);
            form.SetOwner(this);
            _dropDownForm = form;
            OnCreateDropDownFrom(form);
        }

        /// <summary>
        /// Makes the drop-down form: one of the class <see cref="DefaultDropDownFormClassName"/> names, null for none.
        /// The later edition's editors (074's) make theirs here; it is shown in the control's holder form.
        /// </summary>
        protected new virtual C1.Framework.IDropDownForm CreateDropDownForm()
        {
            string name = DefaultDropDownFormClassName;
            if (String.IsNullOrEmpty(name))
                return null;
            Type type = GetType().Assembly.GetType(name) ?? Type.GetType(name);
            if (type == null || !typeof(DropDownForm).IsAssignableFrom(type))
                throw new InvalidOperationException("Drop-down form class not found: " + name);
            return (DropDownForm)Activator.CreateInstance(type);
        }

        /// <summary>The holder 144's control drops down, with the drop-down form inside.</summary>
        internal override C1.Framework.IDropDownForm CreateHolderForm()
        {
            EnsureDropDownForm();
            return new HolderForm(this) { Control = _dropDownForm };
        }

        // Posts the form's value before its holder hides it: on CloseDropDown as asked, on any other close
        // (a click outside, F4) when the form always posts.
        private void PostBeforeClose()
        {
            if (_dropDownForm == null)
                return;
            bool post = _closeRequested ? _closeWithPost : (_dropDownForm.Options & DropDownFormOptionsFlags.AlwaysPostChanges) != 0;
            _closeRequested = false;
            if (post)
                _dropDownForm.DoPostChanges();
        }

        /// <inheritdoc/>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (DropDownFormCreationTime == CreationTime.OnApplyVisualStyle)
                EnsureDropDownForm();
        }

        /// <inheritdoc/>
        protected override void OnDropDownOpening(CancelEventArgs e)
        {
            if (_dropDownForm == null || _dropDownForm.IsDisposed)
            {
                e.Cancel = true;
                return;
            }
            _closeRequested = false;
            // Hidden in its holder until the holder is shown, so that it becomes visible (VisibleChanged) once per opening.
            _dropDownForm.Visible = false;
            base.OnDropDownOpening(e);
        }

        /// <inheritdoc/>
        protected override void OnDropDownOpened(EventArgs e)
        {
            _dropDownForm.Visible = true;
            base.OnDropDownOpened(e);
            if ((_dropDownForm.Options & (DropDownFormOptionsFlags.Focus | DropDownFormOptionsFlags.Focusable)) != 0)
            {
                Control focus = _dropDownForm.FocusControl ?? _dropDownForm;
                if (focus.CanFocus)
                    focus.Focus();
            }
        }

        /// <inheritdoc/>
        protected override void OnDropDownClosed(EventArgs e)
        {
            if (_dropDownForm != null)
                _dropDownForm.Visible = false;
            base.OnDropDownClosed(e);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // A form made before any opening has no holder that would dispose it.
            if (disposing && _dropDownForm != null)
            {
                if (!_dropDownForm.IsDisposed)
                    _dropDownForm.Dispose();
                _dropDownForm = null;
            }
        }

        private class HolderForm : C1.Win.Input.DropDownForm
        {
            private readonly C1DropDownControl _owner;

            public HolderForm(C1DropDownControl owner) : base(owner)
            {
                _owner = owner;
            }

            public override void CloseForm()
            {
                if (Visible)
                    _owner.PostBeforeClose();
                base.CloseForm();
            }
        }

        #endregion

        #region Input and drawing

        /// <summary>Handles a typed character after the KeyPress handlers; setting Handled refuses it.</summary>
        protected virtual void ProcessKeyPress(KeyPressEventArgs e)
        {
        }

        /// <inheritdoc/>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
                ProcessKeyPress(e);
        }

        /// <inheritdoc/>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Characters are typed into 144's inner text box: they reach OnKeyPress (and ProcessKeyPress) from there.
            if (e.Control is TextBoxBase)
                e.Control.KeyPress += InnerTextBox_KeyPress;
        }

        /// <inheritdoc/>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (e.Control is TextBoxBase)
                e.Control.KeyPress -= InnerTextBox_KeyPress;
            base.OnControlRemoved(e);
        }

        private void InnerTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!e.Handled)
                OnKeyPress(e);
        }

        /// <inheritdoc/>
        protected override bool IsInputKey(Keys keyData)
        {
            if (_acceptsTab && (keyData & Keys.KeyCode) == Keys.Tab && (keyData & (Keys.Control | Keys.Alt)) == 0)
                return true;
            return base.IsInputKey(keyData);
        }

        /// <inheritdoc/>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!_settingValue && ContainsFocus)
                _modified = true;
        }

        /// <summary>The size of the image area before the text.</summary>
        protected virtual Size GetImageSize()
        {
            return Size.Empty;
        }

        /// <summary>Draws the image area.</summary>
        protected virtual void DrawImage(Graphics g, Rectangle bounds)
        {
        }

        /// <summary>The bounds of the image area before the text; empty when no image is shown.</summary>
        protected Rectangle ImagePlace
        {
            get
            {
                if (!ShowImage)
                    return Rectangle.Empty;
                Size size = GetImageSize();
                if (size.Width <= 0)
                    return Rectangle.Empty;
                int border = _borderStyle == BorderStyle.None ? 0 : 1;
                return new Rectangle(border + _imagePadding.Left, border + _imagePadding.Top, size.Width,
                    Math.Max(0, ClientSize.Height - 2 * border - _imagePadding.Vertical));
            }
        }

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bounds = ImagePlace;
            if (!bounds.IsEmpty)
                DrawImage(e.Graphics, bounds);
        }

        #endregion

        #region C1Edit hooks

        /// <summary>Makes the control ready to edit value in a grid cell.</summary>
        public virtual void C1EditorInitialize(object value, IDictionary attrs)
        {
            Initialize(value, attrs);
            _modified = false;
        }

        /// <summary>The edited value.</summary>
        public virtual object C1EditorGetValue()
        {
            return Value;
        }

        /// <summary>Whether the key ends the cell edit.</summary>
        public virtual bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            return HandleFinishEdit(e);
        }

        /// <summary>Whether the edited text gives a valid value.</summary>
        public virtual bool C1EditorValueIsValid()
        {
            return IsValueValid();
        }

        /// <summary>Places the control over the cell.</summary>
        public virtual void C1EditorUpdateBounds(Rectangle rc)
        {
            UpdateBounds(rc);
        }

        #endregion
    }

    /// <summary>
    /// The form a <see cref="C1DropDownControl"/> drops down: it is hosted in the control's drop-down,
    /// shown (VisibleChanged) when that opens and hidden when it closes, and posts its value through
    /// <see cref="OnPostChanges"/>.
    /// </summary>
    [ToolboxItem(false)]
    public class DropDownForm : Form, C1.Framework.IDropDownForm
    {
        private C1DropDownControl _ownerControl;
        private DropDownFormOptionsFlags _options = DropDownFormOptionsFlags.Focusable;
        private Control _focusControl;

        public DropDownForm()
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            Visible = false;
        }

        internal void SetOwner(C1DropDownControl owner)
        {
            _ownerControl = owner;
        }

        /// <summary>The control the form drops down from.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DropDownControl OwnerControl
        {
            get { return _ownerControl; }
        }

        /// <summary>How the form takes focus and posts its value.</summary>
        [DefaultValue(DropDownFormOptionsFlags.Focusable)]
        public DropDownFormOptionsFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>The control focused when the form opens.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control FocusControl
        {
            get { return _focusControl; }
            set { _focusControl = value; }
        }

        /// <summary>Occurs when the form posts its value to the owner.</summary>
        public event EventHandler PostChanges;

        /// <summary>Closes the drop-down; with doPost the value is posted first.</summary>
        public void CloseDropDown(bool doPost)
        {
            if (_ownerControl != null)
                _ownerControl.CloseDropDown(doPost);
        }

        internal void DoPostChanges()
        {
            OnPostChanges(EventArgs.Empty);
        }

        #region IDropDownForm

        // The later edition's editors (074's) hand their forms to the control as drop-down forms; the control shows
        // them in its holder form, which takes the theme's style, so these go through the owner.

        bool C1.Framework.IDropDownForm.Focusable
        {
            get { return (_options & (DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.Focus)) != 0; }
        }

        void C1.Framework.IDropDownForm.OpenForm()
        {
            if (_ownerControl != null)
                _ownerControl.OpenDropDown();
        }

        void C1.Framework.IDropDownForm.CloseForm()
        {
            CloseDropDown(false);
        }

        void C1.Framework.IDropDownForm.ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi)
        {
        }

        #endregion

        /// <summary>Posts the form's value to the owner; derived forms write it there.</summary>
        protected virtual void OnPostChanges(EventArgs e)
        {
            if (PostChanges != null)
                PostChanges(this, e);
        }

        /// <inheritdoc/>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                CloseDropDown(false);
                return true;
            }
            if (keyData == Keys.Enter && (_options & DropDownFormOptionsFlags.NoPostOnEnter) == 0)
            {
                CloseDropDown(true);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
