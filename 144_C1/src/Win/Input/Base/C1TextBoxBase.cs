/*
 * An abstract Windows Forms control that wraps a hosted text box and a separate view object, and
 * presents their combined features as one editable text control with typed values, validation,
 * parsing, formatting, data binding, icons and optional buttons. The constructor sets up sizing,
 * painting, the icon service and the validation, error, parse and format helper objects, and turns
 * their events into the control's own events. InitilizeView must run before most members are used,
 * because it supplies _view, the hosted TextBox and _internalTextBox, which nearly every property
 * and method reads. Plain text-box features go straight to TextBox, while typed value, formatting
 * and binding go to the editor. Layout, read-only state, buttons and styling go to the view. The
 * editor and the helper objects call back through the holder interfaces to raise events, read
 * error settings or request a text refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using System.ComponentModel.Design.Serialization;
using System.Globalization;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Localization;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Editors;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Utils;
using C1.Win.Input.Styles;
using C1.Win.Input.Validation;
using C1.Win.Input.Formating;

namespace C1.Win.Input.Base
{
    /// <summary>
    /// Displays text that user can edit.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class C1TextBoxBase :
        GaldaZoHost,
        ITextBoxExtended,
        ITextBox,
        ITextBoxBase,
        IPreValidationHolder,
        IPostValidationHolder,
        IErrorInfoHolder,
        IFormatInfoHolder,
        IParseInfoHolder,
        ITextBoxHolder
    {
        #region Private members
        /// <summary>
        /// The current view, set only by InitilizeView. It supplies the visual element, the hosted
        /// text box, the buttons, the alignment, the read-only state, the icons and the styling. It
        /// is disposed when replaced and in Dispose.
        /// </summary>
        private ITextBoxBaseView _view = null;
        /// <summary>
        /// The hosted TextBox seen as IInputTextEditor, which holds the typed value, data type,
        /// formatting, parsing and binding state. The cast in InitilizeView uses "as", so a hosted
        /// box that does not implement the interface leaves this null, and the SetHolder call that
        /// follows throws.
        /// </summary>
        private IInputTextEditor _internalTextBox = null;
        /// <summary>
        /// Created in the constructor and disposed in Dispose. It turns the Image, ImageList,
        /// ImageIndex, ImageKey, Icon and DefaultIconSize settings into one icon and reports it
        /// through IconUpdated, which pushes it to the view.
        /// </summary>
        private readonly ImageToIconService _imageService = null;
        #endregion

        #region Constructor

        /// <summary>
        /// The constructor does not create the view or the editor. Until a derived class calls
        /// InitilizeView, members that read _view, TextBox or _internalTextBox are unusable. That
        /// includes the IconUpdated and DataBindings handlers subscribed here, so they rely on
        /// InitilizeView having run before they fire.
        /// </summary>
        protected C1TextBoxBase(BaseThemeProvider themeProvider) : base(themeProvider)
        {
            // AutoSize with GrowAndShrink lets the control size itself to its content. The
            // Multiline setter later turns AutoSize off when the box becomes multiline, so the
            // user's height is kept.
            this.AutoSize = true;
            this.SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
            // The image service is wired first, so icon property setters called later already have
            // their change notifications routed to the view and to Invalidate.
            _imageService = new ImageToIconService();
            _imageService.ControlInvalidated += ImageService_ControlInvalidated;
            _imageService.IconUpdated += ImageService_IconUpdated;
            
            // Double buffering avoids flicker, and ResizeRedraw repaints the whole control on
            // every size change rather than only the newly exposed area.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            ResizeRedraw = true;

            // Binding changes on the outer control are passed to the editor, which owns
            // DataSource, DataMember and Value. The handler dereferences _internalTextBox, so
            // bindings must not change before InitilizeView.
            DataBindings.CollectionChanged += DataBindings_CollectionChanged;

            // Raw-string rules checked before parsing. Each helper object receives this control as
            // its holder, so it can read ErrorInfo.ErrorMessage and ask for a text refresh through
            // the explicit interface members further down.
            this.PreValidation = new PreValidation(this);
            this.PreValidation.Validating += PreValidation_Validating;
            this.PreValidation.Validated += PreValidation_Validated;

            // ErrorInfo has no events wired here. The other helpers read its ErrorMessage and
            // ErrorProvider through the holder interfaces, and IsValueValid passes it to
            // PostValidation.
            this.ErrorInfo = new ErrorInfo(this);

            // Typed-value rules checked after parsing. Their Validating and Validated events are
            // re-raised as PostValidating and PostValidated with this control as sender.
            this.PostValidation = new PostValidation(this);
            this.PostValidation.Validating += PostValidation_Validating;
            this.PostValidation.Validated += PostValidation_Validated;

            // Parsing settings whose Parsing and Parsed events become this control's Parsing and
            // Parsed events.
            this.ParseInfo = new ParseInfo(this);
            this.ParseInfo.Parsing += ParseInfo_Parsing;
            this.ParseInfo.Parsed += ParseInfo_Parsed;

            // DisplayFormat and EditFormat both feed the same Formatting and FormatError events.
            // The re-raised sender is the control rather than the FormatInfo object, so a
            // subscriber cannot use the sender to tell the two formats apart.
            this.DisplayFormat = new FormatInfo(this, FormatTarget.ForDisplay);
            this.DisplayFormat.FormatError += new EventHandler<FormatErrorEventArgs>(this.DisplayFormat_FormatError);
            this.DisplayFormat.Formatting += new EventHandler<FormatEventArgs>(this.DisplayFormat_Formatting);

            this.EditFormat = new FormatInfo(this, FormatTarget.ForEdit);
            this.EditFormat.FormatError += new EventHandler<FormatErrorEventArgs>(this.EditFormat_FormatError);
            this.EditFormat.Formatting += new EventHandler<FormatEventArgs>(this.EditFormat_Formatting);
        }
        #endregion
        /// <summary>
        /// Attaches a view and, through it, the hosted text box and the editor. Steps run in a
        /// fixed order. The old view is disposed, Element and HostedControl are taken from the new
        /// view, and the editor is derived from TextBox. Then the editor gets its holder and the
        /// view's button events are routed to this control.
        /// </summary>
        internal void InitilizeView(ITextBoxBaseView view)
        {
            // A previous view is disposed only if it implements IDisposable. On the first call
            // _view is null, and the null-conditional call skips it.
            var vwObj = _view as IDisposable;
            vwObj?.Dispose();
            _view = view;
            Element = _view.GetElement();
            // TextBox reads HostedControl, so HostedControl must be assigned before the editor is
            // taken from TextBox on the next line.
            HostedControl = _view.GetTextBox();
            _internalTextBox = TextBox as IInputTextEditor;
            // Giving the editor this control as its ITextBoxHolder is how it later raises
            // ValueChanged, DataTypeChanged, ValidationError and button events, and how it reaches
            // InternalWndProc.
            _internalTextBox.SetHolder(this);
            // View buttons are re-raised as this control's UpDownButtonClick, ModalButtonClick,
            // CustomButtonClick and DropDownButtonClick, with the control as sender.
            _view.UpDownButtonClick += View_UpDownButtonClick;
            _view.ModalButtonClick += View_ModalButtonClick;
            _view.CustomButtonClick += View_CustomButtonClick;
            _view.DropDownButtonClick += View_DropDownButtonClick;
        }

        /// <summary>
        /// The base stores the control first, and then five change events of the hosted TextBox are
        /// re-raised as this control's events. TextBox is HostedControl cast with "as", so a hosted
        /// control that is not a TextBox makes these subscriptions throw. DisposeHostedControl
        /// removes the same five handlers.
        /// </summary>
        protected override void SetHostedControl(Control control)
        {
            base.SetHostedControl(control);
            TextBox.AcceptsTabChanged += TextBox_AcceptsTabChanged;
            TextBox.ModifiedChanged += TextBox_ModifiedChanged;
            TextBox.MultilineChanged += TextBox_MultilineChanged;
            TextBox.ReadOnlyChanged += TextBox_ReadOnlyChanged;
            TextBox.TextAlignChanged += TextBox_TextAlignChanged;
        }

        /// <summary>
        /// The IsDisposed check makes a repeated Dispose call do nothing. Only with disposing true
        /// are the managed image service and view released. The base call comes last, so base
        /// teardown still runs after this class's resources are freed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed) return;
            if (disposing)
            {
                _imageService.Dispose();
                var vwObj = _view as IDisposable;
                vwObj?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void DisposeHostedControl()
        {
            // Handlers are removed only while a live TextBox is hosted. A missing or already
            // disposed box is skipped, so teardown does not touch a dead control.
            if (TextBox != null && !TextBox.IsDisposed)
            {
                TextBox.AcceptsTabChanged -= TextBox_AcceptsTabChanged;
                TextBox.ModifiedChanged -= TextBox_ModifiedChanged;
                TextBox.MultilineChanged -= TextBox_MultilineChanged;
                TextBox.ReadOnlyChanged -= TextBox_ReadOnlyChanged;
                TextBox.TextAlignChanged -= TextBox_TextAlignChanged;
            }
            // Unsubscribing happens before the base disposes the hosted control, so no change
            // event reaches this control during that disposal.
            base.DisposeHostedControl();
        }

        #region Events Handlers
        /// <summary>
        /// Edit-mode formatting is surfaced through the shared Formatting event.
        /// </summary>
        private void EditFormat_Formatting(object sender, Formating.FormatEventArgs e)
        {
            OnFormatting(e);
        }

        /// <summary>
        /// Edit-mode format failures are surfaced through the shared FormatError event.
        /// </summary>
        private void EditFormat_FormatError(object sender, Formating.FormatErrorEventArgs e)
        {
            OnFormatError(e);
        }

        /// <summary>
        /// Display-mode formatting goes to the same Formatting event as edit-mode formatting.
        /// </summary>
        private void DisplayFormat_Formatting(object sender, Formating.FormatEventArgs e)
        {
            OnFormatting(e);
        }

        /// <summary>
        /// Display-mode format failures go to the same FormatError event as edit-mode ones.
        /// </summary>
        private void DisplayFormat_FormatError(object sender, Formating.FormatErrorEventArgs e)
        {
            OnFormatError(e);
        }

        /// <summary>
        /// Re-raises the view's drop-down button click with this control as sender.
        /// </summary>
        private void View_DropDownButtonClick(object sender, EventArgs e)
        {
            this.OnDropDownButtonClick(e);
        }

        /// <summary>
        /// Re-raises the view's custom button click with this control as sender.
        /// </summary>
        private void View_CustomButtonClick(object sender, EventArgs e)
        {
            this.OnCustomButtonClick(e);
        }

        /// <summary>
        /// Re-raises the view's modal button click. The editor can raise the same event through
        /// ITextBoxHolder.RaiseModalButtonClick.
        /// </summary>
        private void View_ModalButtonClick(object sender, EventArgs e)
        {
            this.OnModalButtonClick(e);
        }

        /// <summary>
        /// One of two routes into OnUpDownButtonClick. The other is
        /// ITextBoxHolder.RaiseUpDownButtonClick, called by the editor. Subscribers see both as the
        /// same UpDownButtonClick event.
        /// </summary>
        private void View_UpDownButtonClick(object sender, UpDownButtonClickEventArgs e)
        {
            this.OnUpDownButtonClick(e);
        }

        /// <summary>
        /// The icon built by the image service is handed to the view, which draws it. This assumes
        /// InitilizeView has already set _view.
        /// </summary>
        private void ImageService_IconUpdated(object sender, IconChangedEventArgs e)
        {
            _view.Icon = e.Icon;
        }
        /// <summary>
        /// When the image service reports a change that affects appearance, the whole control is
        /// repainted.
        /// </summary>
        private void ImageService_ControlInvalidated(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Relays the parse helper's Parsed event as this control's Parsed event.
        /// </summary>
        private void ParseInfo_Parsed(object sender, ParseEventArgs e)
        {
            OnParsed(e);
        }

        /// <summary>
        /// Relays the parse helper's Parsing event, where subscribers can parse programmatically.
        /// </summary>
        private void ParseInfo_Parsing(object sender, ParseEventArgs e)
        {
            OnParsing(e);
        }

        /// <summary>
        /// Relays PostValidation's Validated event as PostValidated.
        /// </summary>
        private void PostValidation_Validated(object sender, PostValidationEventArgs e)
        {
            OnPostValidated(e);
        }

        /// <summary>
        /// Relays PostValidation's Validating event as PostValidating.
        /// </summary>
        private void PostValidation_Validating(object sender, PostValidationEventArgs e)
        {
            OnPostValidating(e);
        }

        /// <summary>
        /// Relays PreValidation's Validating event as PreValidating.
        /// </summary>
        private void PreValidation_Validating(object sender, PreValidationEventArgs e)
        {
            OnPreValidating(e);
        }

        /// <summary>
        /// Relays PreValidation's Validated event as PreValidated.
        /// </summary>
        private void PreValidation_Validated(object sender, PreValidationEventArgs e)
        {
            OnPreValidated(e);
        }

        private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // The editor receives the raw collection change (add, remove or refresh) and updates
            // its own binding state from it.
            _internalTextBox.UpdateDataBinding(e);
        }
        #endregion
        #region TextBox Event Handlers
        private void TextBox_TextAlignChanged(object sender, EventArgs e)
        {
            // Raised when the hosted TextBox reports an alignment change. The TextAlign setter
            // itself only writes to the view.
            OnTextAlignChanged(e);
        }

        private void TextBox_ReadOnlyChanged(object sender, EventArgs e)
        {
            // Raised when the hosted TextBox's ReadOnly changes. The ReadOnly property itself is
            // read from and written to the view.
            OnReadOnlyChanged(e);
        }

        private void TextBox_MultilineChanged(object sender, EventArgs e)
        {
            // Forwards the TextBox event, so MultilineChanged fires for any change of
            // TextBox.Multiline, not only changes made through this control's setter.
            OnMultilineChanged(e);
        }

        private void TextBox_ModifiedChanged(object sender, EventArgs e)
        {
            // Raised from the TextBox's own Modified flag. The Modified property here, however,
            // reads the editor's InternalModified.
            OnModifiedChanged(e);
        }

        private void TextBox_AcceptsTabChanged(object sender, EventArgs e)
        {
            // Relays TextBox.AcceptsTabChanged as AcceptsTabChanged.
            OnAcceptsTabChanged(e);
        }
        #endregion
        #region ISupportInitializeNotification

        /// <summary>
        /// Designer initialization is handed to the editor, so it can defer work while properties
        /// are being set in bulk. EndInit pairs with this call.
        /// </summary>
        protected override void BeginInit()
        {
            _internalTextBox.BeginInit();
        }

        /// <summary>
        /// Ends the batch started by BeginInit, letting the editor apply its deferred settings.
        /// </summary>
        protected override void EndInit()
        {
            _internalTextBox.EndInit();
        }
        #endregion

        #region  Public members
        /// <summary>
        /// Indicates how a text is aligned in a C1TextBox control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.TextAlign", "Indicates how text is aligned in a C1TextBox control.")]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            // Horizontal alignment is kept by the view rather than set directly on TextBox, so the
            // view can arrange text with its buttons and icons.
            get { return _view.HorizontalAlignment; }
            set { _view.HorizontalAlignment = value; }
        }

        /// <summary>
        /// Indicates which scroll bars should appear in a C1TextBox control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.ScrollBars", "Indicates which scroll bars should appear in a C1TextBox control.")]
        [DefaultValue(ScrollBars.None)]
        public ScrollBars ScrollBars
        {
            // Scroll bars and the other plain text-box settings below are read from and written to
            // the hosted TextBox without any extra state kept here.
            get { return TextBox.ScrollBars; }
            set { TextBox.ScrollBars = value; }
        }

        /// <summary>
        /// The character used to mask characters of a password in a single-line C1TextBox control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.PasswordChar", "The character used to mask characters of a password in a single-line C1TextBox control.")]
        [DefaultValue('\0')]
        public char PasswordChar
        {
            // '\0' is the default and means no password masking.
            get { return TextBox.PasswordChar; }
            set { TextBox.PasswordChar = value; }
        }

        /// <summary>
        /// Indicates whether the C1TextBox control modifies the case of characters as they are typed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.CharacterCasing", "Indicates whether the C1TextBox control modifies the case of characters as they are typed.")]
        [DefaultValue(CharacterCasing.Normal)]
        public CharacterCasing CharacterCasing
        {
            get { return TextBox.CharacterCasing; }
            set { TextBox.CharacterCasing = value; }
        }

        /// <summary>
        /// A custom StringCollection to use when the AutoCompleteSource property is set
        /// to CustomSource.
        /// </summary>
        [C1Description("C1TextBox.AutoCompleteCustomSource", "A custom StringCollection to use when the AutoCompleteSource property is set to CustomSource.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design.Core",
        typeof(System.Drawing.Design.UITypeEditor))]
        public virtual AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get { return TextBox.AutoCompleteCustomSource; }
            set { TextBox.AutoCompleteCustomSource = value; }
        }

        protected bool ShouldSerializeAutoCompleteCustomSource()
        {
            // The string collection is persisted only when it exists and holds at least one entry.
            // An empty or null collection is left out of the designer code.
            return AutoCompleteCustomSource != null && AutoCompleteCustomSource.Count > 0;
        }

        protected void ResetAutoCompleteCustomSource()
        {
            // Resetting clears the existing collection in place rather than replacing it, so
            // references already held to it stay valid.
            AutoCompleteCustomSource?.Clear();
        }

        /// <summary>
        /// Specifyes the source of complete strings used for automatic completion.
        /// </summary>
        [C1Description("C1TextBox.AutoCompleteSource", "Specifyes the source of complete strings used for automatic completion.")]
        [DefaultValue(AutoCompleteSource.None)]
        public virtual AutoCompleteSource AutoCompleteSource
        {
            get { return TextBox.AutoCompleteSource; }
            // Works together with AutoCompleteMode and AutoCompleteCustomSource, all stored on the
            // hosted TextBox.
            set { TextBox.AutoCompleteSource = value;}
        }
        /// <summary>
        /// An option that controls how automatic completion works for the C1TextBox.
        /// </summary>
        [C1Description("C1TextBox.AutoCompleteMode", "An option that controls how automatic completion works for the C1TextBox.")]
        [DefaultValue(AutoCompleteMode.None)]
        public virtual AutoCompleteMode AutoCompleteMode
        {
            get { return TextBox.AutoCompleteMode; }
            set { TextBox.AutoCompleteMode = value;}
        }

        /// <summary>
        /// Indicates whether the text in the C1TextBox control should appear as the default password character.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.UseSystemPasswordChar", "Indicates whether the text in the C1TextBox control should appear as the default password character.")]
        [DefaultValue(false)]
        public bool UseSystemPasswordChar
        {
            get { return TextBox.UseSystemPasswordChar; }
            set { TextBox.UseSystemPasswordChar = value; }
        }

        /// <summary>
        /// Indicates whether pressing ENTER in a multiline C1TextBox control creates a new 
        /// line of text in the control or activates the default button for the form.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.AcceptsReturn", "Indicates whether pressing ENTER in a multiline C1TextBox control creates a new line of text in the control or activates the default button for the form.")]
        [DefaultValue(false)]
        public bool AcceptsReturn
        {
            get { return TextBox.AcceptsReturn; }
            set { TextBox.AcceptsReturn = value; }
        }

        /// <summary>
        /// Occurs when the value of the <c>TextAlign</c> property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1TextBox.TextAlignChanged", "Occurs when the value of the TextAlign property changes.")]
        public event EventHandler TextAlignChanged;
        /// <summary>
        /// Raises the <c>TextAlignChanged</c> event.
        /// </summary>
        /// <param name="e">The EventArgs that contains event data.</param>
        protected virtual void OnTextAlignChanged(EventArgs e)
        {
            TextAlignChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Replaces the current selection with the given text through TextBox.Paste(string),
        /// without using the clipboard.
        /// </summary>
        public void Paste(string text)
        {
            TextBox.Paste(text);
        }

        /// <summary>
        /// The text associated with this control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ButtonBase.Text", "The text associated with this control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // Text is hidden from designer serialization, and its persistence is tied to Value
            // instead.
            get { return TextBox.Text; }
            set { TextBox.Text = value; }
        }

        protected bool ShouldSerializeText()
        {
            // Text counts as set whenever Value does. For example, with Value DBNull nothing is
            // persisted, and with any other Value the property grid treats Text as changed.
            return ShouldSerializeValue();
        }

        protected void ResetText()
        {
            // Resetting Text sets Value to DBNull rather than clearing the text box directly. The
            // editor decides what text that produces.
            ResetValue();
        }

        /// <summary>
        /// Indicates whether the defined shortcuts are enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.ShortcutsEnabled", "Indicates whether the defined shortcuts are enabled.")]
        [DefaultValue(true)]
        public bool ShortcutsEnabled
        {
            get { return TextBox.ShortcutsEnabled; }
            set { TextBox.ShortcutsEnabled = value; }
        }

        /// <summary>
        /// Indicates whether pressing the TAB key in a multiline text box control types a 
        /// TAB character in the control instead of moving the focus to the next control in the tab order.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.AcceptsTab", "Indicates whether pressing the TAB key in a multiline text box control types a TAB character in the control instead of moving the focus to the next control in the tab order.")]
        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get { return TextBox.AcceptsTab; }
            set { TextBox.AcceptsTab = value; }
        }

        /// <summary>
        /// Indicates whether the user can undo the previous operation in a text box control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanUndo
        {
            get { return TextBox.CanUndo; }
        }

        /// <summary>
        /// Indicates whether the selected text in the text box control remains highlighted 
        /// when the control loses focus.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.HideSelection", "Indicates whether the selected text in the text box control remains highlighted when the control loses focus.")]
        [DefaultValue(true)]
        public bool HideSelection
        {
            get { return TextBox.HideSelection; }
            set { TextBox.HideSelection = value; }
        }

        /// <summary>
        /// The lines of text in a text box control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.Lines", "The lines of text in a text box control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Editor("System.Windows.Forms.Design.StringArrayEditor, System.Design.Core", typeof(UITypeEditor))]
        public string[] Lines
        {
            get { return TextBox.Lines; }
            set { TextBox.Lines = value; }
        }

        /// <summary>
        /// The maximum number of characters the user can type or paste into the text box control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.MaxLength", "The maximum number of characters the user can type or paste into the text box control.")]
        [DefaultValue(32767)]
        public int MaxLength
        {
            // The hosted TextBox's own limit. MaxLengthUnit, on the editor, is a separate setting.
            get { return TextBox.MaxLength; }
            set { TextBox.MaxLength = value; }
        }

        /// <summary>
        /// Indicates whether the text in the edit control has been modified by the user.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Modified
        {
            // The editor's InternalModified is used instead of TextBox.Modified. ModifiedChanged,
            // however, is driven by the TextBox's own flag.
            get { return _internalTextBox.InternalModified; }
            set { _internalTextBox.InternalModified = value; }
        }

        /// <summary>
        /// Indicates whether this is a multiline C1TextBox control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.Multiline", "Indicates whether this is a multiline C1TextBox control.")]
        [DefaultValue(false)]
        public bool Multiline
        {
            get { return TextBox.Multiline; }
            set
            {
                // The change check keeps AutoSize untouched when the value is unchanged.
                if (TextBox.Multiline != value)
                {
                    TextBox.Multiline = value;
                    // AutoSize follows the opposite of Multiline. Setting Multiline to true turns
                    // AutoSize off so the user can choose the height, and setting it back to false
                    // turns AutoSize on again.
                    AutoSize = !value;
                }
            }
        }

        /// <summary>
        /// Indicates whether text in the text box is read-only.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.ReadOnly", "Indicates whether text in the text box is read-only.")]
        [DefaultValue(false)]
        public virtual bool ReadOnly
        {
            // Read-only state is kept by the view, which can change appearance and buttons with
            // it.
            get { return _view.ReadOnly; }
            set { _view.ReadOnly = value; }
        }

        /// <summary>
        /// Indicates the currently selected text in the text box.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string SelectedText
        {
            get { return TextBox.SelectedText; }
            set
            {
                // After the selection is replaced, the whole text is validated at once, so
                // inserted text passes through the same checks as typed text.
                TextBox.SelectedText = value;
                ValidateText();
            }
        }

        /// <summary>
        /// The preferred height for a text box.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1TextBox.PreferredHeight", "The preferred height for a text box.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int PreferredHeight
        {
            // Height of one line of text as measured by the hosted TextBox. It is read-only and
            // hidden from the designer.
            get { return TextBox.PreferredHeight; }
        }

        /// <summary>
        /// The starting point of text selected in the text box.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.SelectionStart", "The starting point of text selected in the text box.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            // Zero-based character index where the selection begins, taken directly from TextBox.
            get { return TextBox.SelectionStart; }
            set { TextBox.SelectionStart = value; }
        }

        /// <summary>
        /// The number of characters selected in the text box.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.SelectionLength", "The number of characters selected in the text box.")]        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get { return TextBox.SelectionLength; }
            set { TextBox.SelectionLength = value; }
        }

        /// <summary>
        /// Identifies whether a multiline text box control automatically wraps words to 
        /// the beginning of the next line when necessary.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.WordWrap", "Indicates whether a multiline text box control automatically wraps words to the beginning of the next line when necessary.")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return TextBox.WordWrap; }
            set { TextBox.WordWrap = value; }
        }

        /// <summary>
        /// Number of characters in the hosted TextBox, hidden from the property grid and from
        /// serialization.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TextLength
        {
            get { return TextBox.TextLength; }
        }

        /// <summary>
        /// Occurs when the value of the <c>HideSelection</c> property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1TextBox.HideSelectionChanged", "Occurs when the value of the HideSelection property changes.")]
        public event EventHandler HideSelectionChanged;
        /// <summary>
        /// Raises the <c>HideSelectionChanged</c> event.
        /// </summary>
        /// <param name="e">The EventArgs that contains event data.</param>
        protected virtual void OnHideSelectionChanged(EventArgs e)
        {
            // Nothing in this class raises HideSelectionChanged. Derived classes raise it through
            // this method.
            HideSelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the <c>Modified</c> property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1TextBox.ModifiedChanged", "Occurs when the value of the Modified property changes.")]
        public event EventHandler ModifiedChanged;
        /// <summary>
        /// Raises the <c>ModifiedChanged</c> event.
        /// </summary>
        /// <param name="e">The EventArgs that contains event data.</param>
        protected virtual void OnModifiedChanged(EventArgs e)
        {
            ModifiedChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the <c>Multiline</c> property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1TextBox.MultilineChanged", "Occurs when the value of the Multiline property changes.")]
        public event EventHandler MultilineChanged;
        /// <summary>
        /// Raises the <c>MultilineChanged</c> event.
        /// </summary>
        /// <param name="e">The EventArgs that contains event data.</param>
        protected virtual void OnMultilineChanged(EventArgs e)
        {
            MultilineChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the <c>AcceptsTab</c> property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1TextBox.AcceptsTabChanged", "Occurs when the value of the AcceptsTab property changes.")]
        public event EventHandler AcceptsTabChanged;
        /// <summary>
        /// Raises the <c>AcceptsTabChanged</c> event.
        /// </summary>
        /// <param name="e">The EventArgs that contains event data.</param>
        protected virtual void OnAcceptsTabChanged(EventArgs e)
        {
            AcceptsTabChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the <c>ReadOnly</c> property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1TextBox.ReadOnlyChanged", "Occurs when the value of the ReadOnly property changes.")]
        public event EventHandler ReadOnlyChanged;
        /// <summary>
        /// Raises the <c>ReadOnlyChanged</c> event.
        /// </summary>
        /// <param name="e">The EventArgs that contains event data.</param>
        protected virtual void OnReadOnlyChanged(EventArgs e)
        {
            ReadOnlyChanged?.Invoke(this, e);
        }

        #region IEditBox Methods
        /// <summary>
        /// The methods in this region pass straight through to the hosted TextBox, so caret,
        /// selection, clipboard and undo behave as they do in TextBox.
        /// </summary>
        public void AppendText(string text)
        {
            TextBox.AppendText(text);
        }
        public void Clear()
        {
            TextBox.Clear();
        }
        public void ClearUndo()
        {
            TextBox.ClearUndo();
        }
        public void Copy()
        {
            TextBox.Copy();
        }
        public void Cut()
        {
            TextBox.Cut();
        }
        public void DeselectAll()
        {
            TextBox.DeselectAll();
        }
        public char GetCharFromPosition(Point pt)
        {
            return TextBox.GetCharFromPosition(pt);
        }
        public int GetCharIndexFromPosition(Point pt)
        {
            return TextBox.GetCharIndexFromPosition(pt);
        }
        /// <summary>
        /// The line number is zero-based, as in TextBox.GetFirstCharIndexFromLine.
        /// </summary>
        public int GetFirstCharIndexFromLine(int lineNumber)
        {
            return TextBox.GetFirstCharIndexFromLine(lineNumber);
        }
        public int GetFirstCharIndexOfCurrentLine()
        {
            return TextBox.GetFirstCharIndexOfCurrentLine();
        }
        public int GetLineFromCharIndex(int index)
        {
            return TextBox.GetLineFromCharIndex(index);
        }
        public Point GetPositionFromCharIndex(int index)
        {
            return TextBox.GetPositionFromCharIndex(index);
        }
        public void Paste()
        {
            TextBox.Paste();
        }
        public void ScrollToCaret()
        {
            TextBox.ScrollToCaret();
        }
        public void Select(int start, int length)
        {
            // Selects a range given as a zero-based start index and a character count, through
            // TextBox.Select.
            TextBox.Select(start, length);
        }
        public void SelectAll()
        {
            TextBox.SelectAll();
        }
        public void Undo()
        {
            TextBox.Undo();
        }
        #endregion
        internal TextBox TextBox
        {
            // An "as" cast, so this is null before a hosted control exists or when the hosted
            // control is not a TextBox. Members that dereference it then throw.
            get { return HostedControl as TextBox; }
        }

        /// <summary>
        /// Gives derived types and other internal code access to the view without letting them
        /// replace it. Replacing the view goes through InitilizeView.
        /// </summary>
        internal ITextBoxBaseView View => _view;
        #endregion
        #region ITextBoxExtended
        /// <summary>
        /// The properties of buttons.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ButtonsSettings", "The properties of buttons."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public ButtonsSettings ButtonsSettings => _view.ButtonsSettings;

        protected bool ShouldSerializeButtonsSettings()
        {
            // Buttons settings are persisted only when the settings object reports changes from
            // its defaults.
            return ButtonsSettings.ShouldSerialize();
        }

        protected void ResetButtonsSettings()
        {
            // Resets the view's buttons settings in place. The property has no setter, so the
            // object itself is never swapped.
            ButtonsSettings.Reset();
        }

        /// <summary>
        /// The textual place holder, that is displayed by C1TextBox to prompt the user for information.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.Placeholder", "The textual place holder, that is displayed by C1TextBox to prompt the user for information."),
        DefaultValue("")
        ]
        public string Placeholder
        {
            // The prompt text is kept and drawn by the editor, not by TextBox.
            get => _internalTextBox.PlaceHolder;
            set => _internalTextBox.PlaceHolder = value;
        }

        /// <summary>
        /// The member of the data source object to which the control is bound.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1CheckBox.DataMember", "The member of the data source object to which the control is bound."),
        DefaultValue(""),
        Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design.Core", typeof(UITypeEditor)),
        MergableProperty(false)
        ]
        public string DataMember
        {
            // Binding members live in the editor, which reacts to them together with the
            // DataBindings changes forwarded from this control.
            get { return _internalTextBox.DataMember; }
            set { _internalTextBox.DataMember = value; }
        }

        /// <summary>
        /// The data source object to which the control is bound.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1CheckBox.DataSource", "The data source object to which the control is bound."),
        DefaultValue((string)null),
        TypeConverter(typeof(DataSourceConverter)),
        RefreshProperties(RefreshProperties.Repaint),
        MergableProperty(false)
        ]
        public object DataSource
        {
            get { return _internalTextBox.DataSource; }
            set { _internalTextBox.DataSource = value; }
        }

        /// <summary>
        /// The type of the Value property.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1CheckBox.DataType", "The type of the Value property."),
        TypeConverter(typeof(DataTypeConverter)),
        DefaultValue(typeof(string))
        ]
        public virtual Type DataType
        {
            // Changes to the type are reported back by the editor through
            // ITextBoxHolder.RaiseDataTypeChanged, which raises DataTypeChanged.
            get { return _internalTextBox.DataType; }
            set { _internalTextBox.DataType = value; }
        }

        /// <summary>
        /// The current DataType representation of the visual information contained in 
        /// the control.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1CheckBox.Value", "The current DataType representation of the visual information contained in the control."),
        RefreshProperties(RefreshProperties.Repaint),
        Bindable(BindableSupport.Yes),
        TypeConverter(typeof(MultitypeValueConverter))
        ]
        public virtual object Value
        {
            // The typed value is owned by the editor. When it changes, the editor raises
            // ValueChanged through ITextBoxHolder.RaiseValueChanged.
            get { return _internalTextBox.Value; }
            set { _internalTextBox.Value = value; }
        }

        protected bool ShouldSerializeValue()
        {
            // DBNull counts as the empty value, and any other value is persisted. A null reference
            // is not DBNull.Value, so null Value counts as set.
            return Value != DBNull.Value;
        }

        protected void ResetValue()
        {
            // Reset sets Value to DBNull, the value ShouldSerializeValue treats as empty.
            Value = DBNull.Value;
        }

        /// <summary>
        /// Localization info used by TextBox to parse and format values.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual CultureInfo CultureInfo
        {
            // The culture used when the editor parses and formats values. It is hidden from the
            // designer, so it is not persisted.
            get { return _internalTextBox.CultureInfo; }
            set { _internalTextBox.CultureInfo = value; }
        }

        /// <summary>
        /// Indicates need draws a red dotted line if Value is empty or not.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.MarkEmpty", "Indicates need draws a red dotted line if Value is empty or not."),
        DefaultValue(false)
        ]
        public bool MarkEmpty
        {
            // The view draws the empty-value marker, so this setting lives on the view.
            get { return _view.MarkEmpty; }
            set { _view.MarkEmpty = value; }
        }

        /// <summary>
        /// Indicates if the Escape key that cancels modified value is 
        /// handled by the control without passing it to the owner form (AcceptsEscape=True), 
        /// or it is then passed to the form and can close it if the form has 
        /// CancelButton (AcceptsEscape=False).
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.AcceptsEscape", "Indicates if the Escape key that cancels modified value is handled by the control without passing it to the owner form (AcceptsEscape=True), or it is then passed to the form and can close it if the form has CancelButton (AcceptsEscape=False)."),
        DefaultValue(true)
        ]
        public bool AcceptsEscape
        {
            // Escape handling lives in the editor, which decides whether Escape reaches the form
            // after the edit is cancelled.
            get { return _internalTextBox.AcceptsEscape; }
            set { _internalTextBox.AcceptsEscape = value; }
        }

        /// <summary>
        /// The selection position when a control receives input focus.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.InitialSelection", "The selection position when a control receives input focus."),
        DefaultValue(InitialSelection.SelectAll)
        ]
        public InitialSelection InitialSelection
        {
            get { return _internalTextBox.InitialSelection; }
            set { _internalTextBox.InitialSelection = value; }
        }

        protected bool ShouldSerializeInitialSelection()
        {
            // The default comes from the editor rather than from a constant. Because this method
            // exists, the designer uses it instead of the DefaultValue attribute to decide
            // persistence.
            return InitialSelection != _internalTextBox.DefaultInitialSelection;
        }

        protected void ResetInitialSelection()
        {
            // Sets the selection mode back to the editor's own default.
            InitialSelection = _internalTextBox.DefaultInitialSelection;
        }

        /// <summary>
        /// Indicates whether the text box should be disabled when it is bound 
        /// to an empty data source, i.e. CurrencyManager.Count = 0.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.DisableOnNoData", "Indicates whether the text box should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0."),
        DefaultValue(true)
        ]
        public bool DisableOnNoData
        {
            get { return _internalTextBox.DisableOnNoData; }
            set { _internalTextBox.DisableOnNoData = value; }
        }

        /// <summary>
        /// Specifies the vertical alignment of the content in the control.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.VerticalAlign", "Specifies the vertical alignment of the content in the control."),
        DefaultValue(VerticalAlignment.Top)
        ]
        public VerticalAlignment VerticalAlign
        {
            get { return _view.VerticalAlignment; }
            set
            {
                // The event fires only on a real change. Setting the same alignment twice raises
                // VerticalAlignChanged once.
                if (_view.VerticalAlignment != value)
                {
                    _view.VerticalAlignment = value;
                    // VerticalAlignChanged is raised here directly, because it has no TextBox
                    // counterpart, unlike TextAlignChanged, which comes from the hosted TextBox.
                    OnVerticalAlignChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Defines whether the focus automatically moves to the previous or next control
        /// by pressing the [Left] or [Right] key.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ExitOnLeftRightKey", "Defines whether the focus automatically moves to the previous or next control."),
        DefaultValue(ExitOnLeftRightKey.None)
        ]
        public ExitOnLeftRightKey ExitOnLeftRightKey
        {
            get { return _internalTextBox.ExitOnLeftRightKey; }
            set { _internalTextBox.ExitOnLeftRightKey = value; }
        }

        /// <summary>
        /// Indicates whether leading spaces are removed.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.TrimStart", "Indicates whether leading spaces are removed."),
        DefaultValue(false)
        ]
        public bool TrimStart
        {
            // Trimming of leading spaces is done by the editor when it handles text. TrimEnd below
            // does the same for trailing spaces, and it is on by default.
            get { return _internalTextBox.TrimStart; }
            set { _internalTextBox.TrimStart = value; }
        }

        /// <summary>
        /// Indicates whether trailing spaces are removed.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.TrimEnd", "Indicates whether trailing spaces are removed."),
        DefaultValue(true)
        ]
        public bool TrimEnd
        {
            get { return _internalTextBox.TrimEnd; }
            set { _internalTextBox.TrimEnd = value; }
        }

        /// <summary>
        /// Determines the unit for counting for the MaxLength property.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.MaxLengthUnit", "Determines the unit for counting for the MaxLength property."),
        DefaultValue(LengthUnit.Char)
        ]
        public LengthUnit MaxLengthUnit
        {
            // Selects the unit the editor uses when it counts text against MaxLength.
            get { return _internalTextBox.MaxLengthUnit; }
            set { _internalTextBox.MaxLengthUnit = value; }
        }

        /// <summary>
        /// The maximum number of lines.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.MaxLineCount", "The maximum number of lines."),
        DefaultValue(0)
        ]
        public int MaxLineCount
        {
            // Line limit enforced by the editor. The default of 0 comes from the DefaultValue
            // attribute.
            get { return _internalTextBox.MaxLineCount; }
            set { _internalTextBox.MaxLineCount = value; }
        }

        /// <summary>
        /// Indicates whether string comparisons are case-sensitive.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.CaseSensitive", "Indicates whether string comparisons are case-sensitive."),
        DefaultValue(false)
        ]
        public bool CaseSensitive
        {
            get { return _internalTextBox.CaseSensitive; }
            set { _internalTextBox.CaseSensitive = value; }
        }

        /// <summary>
        /// The validation rules applied before parsing, that is, before converting the string
        /// entered by the user to the <c>DataType</c> (raw string validation).
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.PreValidation", "The validation rules applied before parsing, that is, before converting the string entered by the user to the DataType (raw string validation)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)
        ]
        public PreValidation PreValidation
        {
            // Created once in the constructor. The private setter keeps the instance fixed, so
            // event subscriptions made there stay valid, and Reset changes it in place.
            get; private set;
        }

        protected bool ShouldSerializePreValidation()
        {
            // ObjectEx.IsSerialized decides whether the helper holds anything worth writing to
            // designer code. The same pattern is used for every helper object below.
            return ObjectEx.IsSerialized(PreValidation);
        }

        protected void ResetPreValidation()
        {
            // Clears the rules in place rather than creating a new PreValidation, which would lose
            // the constructor's event wiring.
            PreValidation.Reset();
        }

        /// <summary>
        /// The settings affecting error handling in the control.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ErrorInfo", "The settings affecting error handling in the control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public ErrorInfo ErrorInfo
        {
            // Its ErrorMessage is returned by every GetErrorMessage holder member, and its
            // ErrorProvider is given to the format helpers.
            get; private set;
        }

        protected bool ShouldSerializeErrorInfo()
        {
            return ObjectEx.IsSerialized(ErrorInfo);
        }

        protected void ResetErrorInfo()
        {
            ErrorInfo.Reset();
        }

        /// <summary>
        /// The validation rules applied after parsing, that is, after converting the string
        /// entered by the user to the <c>DataType</c> (typed validation).
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.PostValidation", "The validation rules applied after parsing, that is, after converting the string entered by the user to the DataType (typed validation)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)
        ]
        public PostValidation PostValidation
        {
            // Like PreValidation, created once and reset in place so the constructor's
            // subscriptions survive.
            get; private set;
        }

        protected bool ShouldSerializePostValidation()
        {
            return ObjectEx.IsSerialized(PostValidation);
        }

        protected void ResetPostValidation()
        {
            PostValidation.Reset();
        }

        /// <summary>
        /// The settings affecting parsing, that is, converting the string
        /// entered by the user to the data type.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.ParseInfo", "The settings affecting parsing, that is, converting the string entered by the user to the data type."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public ParseInfo ParseInfo
        {
            // Its Parsing and Parsed events reach subscribers only through the constructor's
            // relays, so it keeps one instance for the control's life.
            get; private set;
        }

        protected bool ShouldSerializeParseInfo()
        {
            return ObjectEx.IsSerialized(ParseInfo);
        }

        protected void ResetParseInfo()
        {
            ParseInfo.Reset();
        }

        /// <summary>
        /// The format used to display the value when the control is in display mode.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.DisplayFormat", "The format used to display the value when the control is in display mode."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public FormatInfo DisplayFormat
        {
            // Format used outside edit mode. Its events share the Formatting and FormatError
            // events with EditFormat.
            get; private set;
        }

        protected bool ShouldSerializeDisplayFormat()
        {
            return ObjectEx.IsSerialized(DisplayFormat);
        }

        protected void ResetDisplayFormat()
        {
            DisplayFormat.Reset();
        }

        /// <summary>
        /// The format used to display the value when the control is in edit mode (has input focus and is not read-only).
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.EditFormat", "The format used to display the value when the control is in edit mode (has input focus and is not read-only)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public FormatInfo EditFormat
        {
            // Format used while editing. SetFormat writes its CustomFormat directly.
            get; private set;
        }

        protected bool ShouldSerializeEditFormat()
        {
            return ObjectEx.IsSerialized(EditFormat);
        }

        protected void ResetEditFormat()
        {
            EditFormat.Reset();
        }


        /// <summary>
        /// The rules to filter keyboard input.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.CharCategories", "The rules to filter keyboard input."),
        DefaultValue(CharCategories.None)
        ]
        public CharCategories CharCategories
        {
            // The editor applies these categories to filter typed characters.
            get { return _internalTextBox.CharCategories; }
            set { _internalTextBox.CharCategories = value; }
        }

        /// <summary>
        /// The enumeration value determining the formatting method, including standard .NET format specifies, custom and programmatic formatting.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.FormatType", "The enumeration value determining the formatting method, including standard .NET format specifies, custom and programmatic formatting."),
        DefaultValue(FormatType.DefaultFormat),
        TypeConverter(typeof(FormatTypeConverter)),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public FormatType FormatType
        {
            // The format method is stored on the editor. SetFormat switches it to CustomFormat.
            get { return _internalTextBox.FormatType; }
            set { _internalTextBox.FormatType = value; }
        }

        /// <summary>
        /// Custom format specifies used if FormatType property is CustomFormat.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.CustomFormat", "Custom format specifies used if FormatType property is CustomFormat."),
        DefaultValue("")
        ]
        public string CustomFormat
        {
            // Used by the editor when FormatType is CustomFormat.
            get { return _internalTextBox.CustomFormat; }
            set { _internalTextBox.CustomFormat = value; }
        }

        /// <summary>
        /// The string representing a DbNull value.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.NullText", "The string representing a DbNull value."),
        DefaultValue("")
        ]
        public string NullText
        {
            // Text the editor shows for a DBNull value.
            get { return _internalTextBox.NullText; }
            set { _internalTextBox.NullText = value; }
        }

        /// <summary>
        /// Indicates whether empty strings are interpreted as null values (System.DbNull).
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.EmptyAsNull", "Indicates whether empty strings are interpreted as null values (System.DbNull)."),
        DefaultValue(false)
        ]
        public bool EmptyAsNull
        {
            // When true, the editor treats empty text as DBNull.
            get { return _internalTextBox.EmptyAsNull; }
            set { _internalTextBox.EmptyAsNull = value; }
        }

        /// <summary>
        /// Setting the icon goes through the image service, which reports the result back through
        /// IconUpdated, and that handler hands it to the view.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.Icon", "The C1Icon that is displayed on a C1TextBox control."),
        DefaultValue((string)null)
        ]
        public C1Icon Icon { get => _imageService.Icon; set => _imageService.Icon = value; }

        /// <summary>
        /// The collection belongs to the view. Callers change its contents, and the view observes
        /// those changes.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public ObservableCollection<C1Icon> ExtraIcons => _view.ExtraIcons;

        /// <summary>
        /// Image alignment is kept by the view, which places the icon.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.ImageAlign", "The alignment of the image."),
        DefaultValue(System.Drawing.ContentAlignment.MiddleCenter)
        ]
        public System.Drawing.ContentAlignment ImageAlign { get => _view.ImageAlign; set => _view.ImageAlign = value; }

        /// <summary>
        /// Size the image service uses when it builds icons, 16 by 16 unless changed.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1ButtonBase.DefaultIconSize", "The default icon size of control."),
        DefaultValue(typeof(Size), "16, 16")
        ]
        public Size DefaultIconSize { get => _imageService.DefaultSize; set => _imageService.DefaultSize = value; }

        /// <summary>
        /// Image and the ImageList-based settings below are hidden from serialization. They are all
        /// handled by the image service, which combines them into the icon the view shows.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.Image", "The image that is displayed on a C1TextBox control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue((string)null)
        ]
        public Image Image { get => _imageService.Image; set => _imageService.Image = value; }

        /// <summary>
        /// The index within ImageList. A value of -1 means no index is set.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.Image", "The image list index value of the image displayed on the C1TextBox control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor)),
        TypeConverter("System.Windows.Forms.ImageIndexConverter, System.Windows.Forms"),
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(-1)
        ]
        public int ImageIndex { get => _imageService.ImageIndex; set => _imageService.ImageIndex = value; }

        /// <summary>
        /// Key of the image within ImageList.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1ButtonBase.ImageKey", "The key accessor for the image in the ImageList property."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor)),
        TypeConverter("System.Windows.Forms.ImageKeyConverter, System.Windows.Forms"),
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue("")
        ]
        public string ImageKey { get => _imageService.ImageKey; set => _imageService.ImageKey = value; }

        /// <summary>
        /// Image list from which ImageIndex and ImageKey pick the picture.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.ImageList", "The ImageList that contains the Image displayed on a C1TextBox control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(null)
        ]
        public ImageList ImageList { get => _imageService.ImageList; set => _imageService.ImageList = value; }

        ///<inheritdoc />
        public void ValidateText()
        {
            // Validation itself, including the pre- and post-validation rules, is run by the
            // editor. SelectedText calls this after each replacement.
            _internalTextBox.ValidateText();
        }

        public bool UpdateValueWithCurrentText()
        {
            // Asks the editor to parse the current text into Value. The result is false when that
            // fails, and IsValueValid stops there.
            return _internalTextBox.UpdateValueWithCurrentText();
        }

        public bool CheckValidationResult(ErrorReason reason, ref object parsedValue, ErrorInfo errorInfo)
        {
            // Passes the parsed value by reference, so the editor may replace it while checking
            // the result of a validation step.
            return _internalTextBox.CheckValidationResult(reason, ref parsedValue, errorInfo);
        }

        public ErrorReason ParseContent(out object parsedValue, ErrorInfo errorInfo)
        {
            // Parsing is done by the editor, which returns the reason for any failure and puts the
            // converted value in parsedValue.
            return _internalTextBox.ParseContent(out parsedValue, errorInfo);
        }

        /// <summary>
        /// Occurs when the value of the <c>VerticalAlign</c> property changes.
        /// </summary>
        [
        C1Category("Property Changed"),
        C1Description("C1TextBox.VerticalAlignChanged", "Occurs when the value of the HiVerticalAligndeSelection property changes.")
        ]
        public event EventHandler VerticalAlignChanged;
        /// <summary>
        /// Called only by the VerticalAlign setter, and only on a real change.
        /// </summary>
        protected virtual void OnVerticalAlignChanged(EventArgs e)
        {
            VerticalAlignChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the <c>DataType</c> property changes.
        /// </summary>
        [
        C1Category("Property Changed"),
        C1Description("C1TextBox.DataTypeChanged", "Occurs when the value of the DataType property changes.")
        ]
        public event EventHandler DataTypeChanged;
        protected virtual void OnDataTypeChanged(EventArgs e)
        {
            // Reached through ITextBoxHolder.RaiseDataTypeChanged when the editor changes its data
            // type.
            DataTypeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the <c>Value</c> property changes.
        /// </summary>
        [
        C1Category("Property Changed"),
        C1Description("C1TextBox.ValueChanged", "Occurs when the value of the Value property changes.")
        ]
        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Reached through ITextBoxHolder.RaiseValueChanged when the editor's value changes.
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when programmatic input string validating.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.PreValidating", "Occurs when programmatic input string validating.")
        ]
        public event EventHandler<PreValidationEventArgs> PreValidating;
        protected virtual void OnPreValidating(PreValidationEventArgs e)
        {
            // Reached from PreValidation's Validating event via the constructor's subscription.
            PreValidating?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after the input string value has been validated.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.PreValidated", "Occurs after the input string value has been validated.")
        ]
        public event EventHandler<PreValidationEventArgs> PreValidated;
        protected virtual void OnPreValidated(PreValidationEventArgs e)
        {
            PreValidated?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when programmatic typed value validating.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.PostValidating", "Occurs when programmatic typed value validating.")
        ]
        public event EventHandler<PostValidationEventArgs> PostValidating;
        protected virtual void OnPostValidating(PostValidationEventArgs e)
        {
            PostValidating?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after the typed value has been validated.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.PostValidated", "Occurs after the typed value has been validated.")
        ]
        public event EventHandler<PostValidationEventArgs> PostValidated;
        protected virtual void OnPostValidated(PostValidationEventArgs e)
        {
            PostValidated?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when parsing or validating the input string fails.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.ValidationError", "Occurs when parsing or validating the input string fails.")
        ]
        public event EventHandler<ValidationErrorEventArgs> ValidationError;
        protected virtual void OnValidationError(ValidationErrorEventArgs e)
        {
            // Reached through ITextBoxHolder.RaiseValidationError when the editor reports a parse
            // or validation failure.
            ValidationError?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the input string is parsed programmatically.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.Parsing", "Occurs when the input string is parsed programmatically.")
        ]
        public event EventHandler<ParseEventArgs> Parsing;
        protected virtual void OnParsing(ParseEventArgs e)
        {
            Parsing?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after the input string value has been converted to the <c>DataType</c>.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1TextBox.Parsed", "Occurs after the input string value has been converted to the DataType.")
        ]
        public event EventHandler<ParseEventArgs> Parsed;
        protected virtual void OnParsed(ParseEventArgs e)
        {
            Parsed?.Invoke(this, e);
        }

        [
        C1Category("Action"),
        C1Description("C1DropDownControl.UpDownButtonClick", "Occurs when Up or Down buttons are clicked.")
        ]
        public event EventHandler<UpDownButtonClickEventArgs> UpDownButtonClick;
        protected virtual void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            // Raised both from the view's button and from the editor, with this control as sender
            // either way.
            UpDownButtonClick?.Invoke(this, e);
        }

        [
        C1Category("Action"),
        C1Description("C1DropDownControl.UpDownButtonClick", "Occurs when Modal button is clicked.")
        ]
        public event EventHandler ModalButtonClick;
        protected virtual void OnModalButtonClick(EventArgs e)
        {
            ModalButtonClick?.Invoke(this, e);
        }

        [
        C1Category("Action"),
        C1Description("C1DropDownControl.UpDownButtonClick", "Occurs when Custom button is clicked.")
        ]
        public event EventHandler CustomButtonClick;
        protected virtual void OnCustomButtonClick(EventArgs e)
        {
            CustomButtonClick?.Invoke(this, e);
        }

        [
        C1Category("Action"),
        C1Description("C1DropDownControl.UpDownButtonClick", "Occurs when DropDown button is clicked.")
        ]
        public event EventHandler DropDownButtonClick;
        protected virtual void OnDropDownButtonClick(EventArgs e)
        {
            // Raised only from the view's DropDownButtonClick. ITextBoxHolder has no matching
            // Raise member.
            DropDownButtonClick?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the control receives data that cannot be formatted according to 
        /// the current format and edit mask settings.
        /// </summary>
        [
        C1Description("FormatInfo.FormatError", "Occurs when the control receives data that cannot be formatted according to the current format and edit mask settings."),
        ]
        public event EventHandler<FormatErrorEventArgs> FormatError;
        protected virtual void OnFormatError(FormatErrorEventArgs e)
        {
            // Shared by DisplayFormat and EditFormat failures.
            FormatError?.Invoke(this, e);
        }

        /// <summary>
        /// Formatting the value programmatically.
        /// </summary>
        [
        C1Description("FormatInfo.Formatting", "Formatting the value programmatically."),
        ]
        public event EventHandler<FormatEventArgs> Formatting;
        protected virtual void OnFormatting(FormatEventArgs e)
        {
            // Shared by DisplayFormat and EditFormat formatting requests.
            Formatting?.Invoke(this, e);
        }
        #endregion

        #region IPreValidatonHolder
        /// <summary>
        /// Gives the pre-validation helper the message configured on ErrorInfo. The post-validation
        /// and parse helpers get the same message below.
        /// </summary>
        string IPreValidationHolder.GetErrorMessage()
        {
            return this.ErrorInfo.ErrorMessage;
        }

        void IPreValidationHolder.Update()
        {
            // After a pre-validation setting changes, the editor rebuilds its displayed text. The
            // parse and format holders do the same.
            _internalTextBox.UpdateText();
        }
        #endregion

        #region IPostValidationHolder
        string IPostValidationHolder.GetErrorMessage()
        {
            return ErrorInfo.ErrorMessage;
        }
        #endregion

        #region IParseInfoHolder
        TypeRestriction IParseInfoHolder.GetTypeRestriction()
        {
            // Explicit interface members cannot be overridden, so this calls an internal virtual
            // method that derived controls can override.
            return GetTypeRestriction();
        }

        internal virtual TypeRestriction GetTypeRestriction()
        {
            // By default parsing may target any type. Derived controls override this to narrow it.
            return TypeRestriction.AnyType;
        }

        string IParseInfoHolder.GetErrorMessage()
        {
            return this.ErrorInfo.ErrorMessage;
        }

        void IParseInfoHolder.Update()
        {
            _internalTextBox.UpdateText();
        }
        #endregion

        #region IFormatInfoHolder
        /// <summary>
        /// This control has no edit mask, so the format helpers receive null here.
        /// </summary>
        MaskInfo IFormatInfoHolder.MaskInfo => null;

        bool IFormatInfoHolder.IsErrorState()
        {
            // The format helpers learn from the editor whether the current content is in error.
            return _internalTextBox.ErrorState;
        }

        ErrorProvider IFormatInfoHolder.GetErrorProvider()
        {
            // Format helpers report problems through ErrorInfo's ErrorProvider.
            return this.ErrorInfo.ErrorProvider;
        }

        Control IFormatInfoHolder.GetControl()
        {
            // Returns the outer control, not the hosted TextBox, as the control the format helpers
            // work with.
            return this;
        }

        void IFormatInfoHolder.Update()
        {
            _internalTextBox.UpdateText();
        }
        #endregion

        #region ITextBoxHolder

        /// <summary>
        /// Lets the editor, which is not a designer-sited component itself, know when the outer
        /// control is in design mode.
        /// </summary>
        bool ITextBoxHolder.IsDesignMode => this.DesignMode;

        /// <summary>
        /// The editor can read and change the outer control's Enabled state, for example for
        /// DisableOnNoData, through this member.
        /// </summary>
        bool ITextBoxHolder.Enabled
        {
            get => Enabled;
            set => Enabled = value;
        }

        bool ITextBoxHolder.Visible => Visible;

        bool ITextBoxHolder.IsDisposed => IsDisposed;

        void ITextBoxHolder.RaiseDataTypeChanged(EventArgs e)
        {
            OnDataTypeChanged(e);
        }
        void ITextBoxHolder.RaiseValidationError(ValidationErrorEventArgs e)
        {
            OnValidationError(e);
        }
        void ITextBoxHolder.RaiseValueChanged(EventArgs e)
        {
            OnValueChanged(e);
        }
        void ITextBoxHolder.RaiseUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            OnUpDownButtonClick(e);
        }
        void ITextBoxHolder.RaiseModalButtonClick(EventArgs e)
        {
            OnModalButtonClick(e);
        }
        void ITextBoxHolder.RaiseCustomButtonClick(EventArgs e)
        {
            OnCustomButtonClick(e);
        }
        /// <summary>
        /// The editor sends window messages here, and the call goes to the virtual InternalWndProc.
        /// Derived controls can override that method to see or change messages before they return
        /// to the editor.
        /// </summary>
        void ITextBoxHolder.InternalWndProc(ref Message m)
        {
            InternalWndProc(ref m);
        }
        #endregion

        #region IEditBox Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Initialize(object value, IDictionary attrs)
        {
            // A TextBox without a parent is attached to this control before the attributes are
            // applied.
            if (TextBox.Parent == null)
            {
                TextBox.Parent = this;
            }
            // Attributes are applied in order. ContentAlignment is applied after the separate
            // alignment keys, so when both are present its converted pair replaces them.
            if (attrs.Contains("HorizontalAlignment"))
                TextAlign = (HorizontalAlignment)attrs["HorizontalAlignment"];
            if (attrs.Contains("VerticalAlignment"))
                VerticalAlign = (VerticalAlignment)attrs["VerticalAlignment"];
            // A single ContentAlignment is split into a horizontal and a vertical part by
            // Util.ConvertFromContentAlignment, and both are assigned.
            if (attrs.Contains("ContentAlignment"))
            {
                (HorizontalAlignment halign, VerticalAlignment valign) =
                    Utils.Util.ConvertFromContentAlignment((System.Drawing.ContentAlignment)attrs["ContentAlignment"]);
                TextAlign = halign;
                VerticalAlign = valign;
            }
            if (attrs.Contains("Margins"))
            {
                // Margins may come as a System.Drawing.Printing.Margins object or as a Padding.
                // Padding is a struct, so the "as" cast gives null for it and only the second
                // check applies.
                System.Drawing.Printing.Margins m = attrs["Margins"] as System.Drawing.Printing.Margins;
                if (m != null)
                {
                    SetMargin(new Padding(m.Left, m.Top, m.Right, m.Bottom));
                }
                object value1 = attrs["Margins"];
                // A boxed Padding is unboxed and used as is. Any other type under the key is
                // ignored.
                if (value1 is Padding)
                {
                    Padding margins = (Padding)value1;
                    SetMargin(margins);
                }
            }

            // The editor is initialized last, after alignment and margins are in place, and
            // receives the starting value and the same attributes.
            _internalTextBox.Initialize(value, attrs);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateBounds(Rectangle bounds)
        {
            // Moves and sizes the control in one assignment of Bounds.
            this.Bounds = bounds;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsValueValid()
        {
            // The && short-circuits. If the current text cannot be committed to Value,
            // PostValidation is not run. Otherwise the committed Value is checked against the
            // typed rules using ErrorInfo.
            return UpdateValueWithCurrentText() && this.PostValidation.Validate(Value, ErrorInfo);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetValue()
        {
            // Returns the editor's typed value through the Value property.
            return this.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object SetValue(object value)
        {
            // A C# assignment expression yields the value assigned, so this returns the argument
            // itself, not a fresh read of Value. If the editor converts the value, the returned
            // object can differ from Value.
            return this.Value = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HandleFinishEdit(KeyEventArgs e)
        {
            // The editor decides whether the key ends editing and reports the decision as the
            // result.
            return _internalTextBox.HandleFinishEdit(e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFormat(string format)
        {
            // Only the format type and EditFormat's custom format change. DisplayFormat and the
            // control's CustomFormat property are left as they are.
            this.FormatType = FormatType.CustomFormat;
            this.EditFormat.CustomFormat = format;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Drawing.Design.UITypeEditorEditStyle GetEditStyle() 
        {
            // Reports no drop-down or modal editing style. Derived controls with their own editing
            // style override this.
            return UITypeEditorEditStyle.None;
        }

        #endregion
        #region Overridded members
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public override bool AutoSize
        {
            // Overridden only to make AutoSize visible and serializable, with a default of true
            // that matches the constructor.
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }
        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                // The color is also written to the current theme's default text-box style, so it
                // becomes part of the theme that ApplyStyle hands to the view. Other theme types
                // are left untouched.
                base.ForeColor = value;
                if (ThemeProvider.CurrentTheme is TextBoxStyles tbs)
                    tbs.Default.ForeColor = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                // Same as ForeColor: the base color is set, and a TextBoxStyles theme's default
                // background is updated too.
                base.BackColor = value;
                if (ThemeProvider.CurrentTheme is TextBoxStyles tbs)
                    tbs.Default.BackColor = value;
            }
        }


        protected override void ApplyStyle()
        {
            // The view styles itself from the current theme, and the control's margin is then
            // taken from the theme's Margins.
            _view.ApplyStyle(this.ThemeProvider.CurrentTheme);
            // The "as" cast gives null for a theme that is not TextBoxStyles, and the next line
            // dereferences it. So this method assumes the current theme is a TextBoxStyles.
            var tbs = ThemeProvider.CurrentTheme as TextBoxStyles;
            SetMargin(tbs.Margins.AsPadding());
        }

        protected override void OnTabIndexChanged(EventArgs e)
        {
            // Only calls the base implementation.
            base.OnTabIndexChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The null-conditional call covers visibility changes that arrive before InitilizeView
            // has set the editor.
            _internalTextBox?.VisibleStateUpdated();
        }

        // Return a new instance of AccessibleObject.
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            // Accessibility clients get a TextBoxBaseAccessibleObject built around this control.
            return new C1.Win.Input.Accessibility.TextBoxBaseAccessibleObject(this);
        }
        #endregion

        #region Virtual Members for callback
        // Virtual members for the attached editors.
        protected virtual void InternalWndProc(ref Message m)
        {
            // By default the message goes straight back to the editor's RaiseWndProc. An override
            // that does not call the base keeps the editor from seeing the message.
            _internalTextBox.RaiseWndProc(ref m);
        }

        /// <summary>
        /// The interface's Click event is mapped onto the control's own Click event, so handlers
        /// added through ITextBoxBase are ordinary Control.Click handlers.
        /// </summary>
        event EventHandler ITextBoxBase.Click
        {
            add => base.Click += value;
            remove => base.Click -= value;
        }

        #endregion
    }
}
