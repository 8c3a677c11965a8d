using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using C1.Win.Input.Pickers.Localization;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Themes;

namespace C1.Win.Input.Pickers.Base
{
    /// <summary>
    /// This is a base class for the <see cref="C1ColorPicker"/> and <see cref="C1FontPicker"/> controls.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class C1PickerBase : C1DropDownControlBase, IPickerBase
    {
        // Fields
        private IPickerView _view;

        /// <summary>
        /// These fields only back the hidden DataSource and DataMember overrides. Nothing in this
        /// class reads them.
        /// </summary>
        private object _dataSource;
        private string _dataMember;

        // Events
        /// <summary>
        /// Occurs when value of <see cref="TextAlign"/> property changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1PickerBase.TextAlignChanged", "Occurs when the value of the TextAlign property changes.")]
        public event EventHandler TextAlignChanged;
        /// <summary>
        /// Raises the <see cref="TextAlignChanged"/> event.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected virtual void OnTextAlignChanged(EventArgs e)
        {
            // The handler is read and invoked in two separate steps, so a handler removed between
            // the null check and the call can still see a null value.
            if (TextAlignChanged != null)
            {
                TextAlignChanged(this, e);
            }
        }

        #region Constructors & Destructors

        /// <summary>
        /// Create a new instance of the control.
        /// </summary>
        protected C1PickerBase(BaseThemeProvider provider) : base(provider)
        { }

        #endregion

        // Overridable

        protected override void InitilizeView(IDropDownControlViewBase view)
        {
            // The base call must run first because it prepares the view that is read below. The
            // view must implement IPickerView, or the next line throws. The hosted text box must
            // implement IPickerEditor, or the cast throws.
            base.InitilizeView(view);

            _view = view as IPickerView;
            // Setting HostedControl runs SetHostedControl, which subscribes to TextAlignChanged.
            // PickerEditor is assigned from TextBox afterwards.
            HostedControl = _view.GetTextBox();
            PickerEditor = (IPickerEditor)TextBox;
        }

        /// <summary>
        /// Subscribe to hosted control's event(s).
        /// </summary>
        /// <param name="control">Hosted control reference.</param>
        protected override void SetHostedControl(System.Windows.Forms.Control control)
        {
            base.SetHostedControl(control);

            // Alignment changes made inside the text box are passed on as this control's
            // TextAlignChanged event.
            TextBox.TextAlignChanged += TextBox_TextAlignChanged;
        }

        /// <summary>
        /// Unsubscribe from hosted control's events.
        /// </summary>
        protected override void DisposeHostedControl()
        {
            // The handler is removed before the base disposes the hosted control, and only while
            // the text box is still alive.
            if (TextBox != null && !TextBox.IsDisposed)
            {
                TextBox.TextAlignChanged -= TextBox_TextAlignChanged;
            }

            base.DisposeHostedControl();
        }

        /// <summary>
        /// Get the TextBox.
        /// </summary>
        internal TextBox TextBox
        {
            get { return HostedControl as TextBox; }
        }

        // Properties

        /// <summary>
        /// Get the PickerEditor.
        /// </summary>
        internal IPickerEditor PickerEditor { get; private set; } 

        /// <summary>
        /// Gets reference to <see cref="IPickerView"/> instance.
        /// </summary>
        internal IPickerView View
        {
            get { return _view; }
        }

        /// <summary>
        /// Gets or sets value indicating whether text in the text box is read-only.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1PickerBase.ReadOnly", "Value indicating whether text in the text box is read-only.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            // ReadOnly and TextAlign are stored in the view, so they throw until InitilizeView has
            // set it.
            get { return _view.ReadOnly; }
            set { _view.ReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the text alignment in the textbox control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1PickerBase.TextAlign", "Specifies the horizontal alignment of the content in the control.")]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get { return _view.HorizontalAlignment; }
            set { _view.HorizontalAlignment = value; }
        }

        /// <summary>
        /// Determines Picker's behaviour when validating user input.
        /// </summary>
        [C1Category("Behaviour")]
        [C1Description("C1PickerBase.ValidationBehavior", "Determines Picker's behaviour when validating user input.")]
        [DefaultValue(ValidationBehavior.None)]
        public ValidationBehavior ValidationBehavior { get; set; }

        /// <summary>
        /// Derived pickers override this to reject input. When it returns false, focus cannot leave
        /// the control.
        /// </summary>
        protected virtual bool IsEditorValid
        {
            get { return true; }
        }

        private void TextBox_TextAlignChanged(object sender, EventArgs e)
        {
            OnTextAlignChanged(e);
        }

        /// <summary>
        /// Get the default size.
        /// </summary>
        protected override Size DefaultSize
        {
            // When AutoSize is on, the height follows the preferred size for the font. The width
            // is always fixed.
            get { return new Size(Consts.Editor_DefaultSize.Width, AutoSize ? GetPreferredSize(Consts.Editor_DefaultSize).Height : Consts.Editor_DefaultSize.Height); }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (!IsEditorValid)
            {
                e.Cancel = true;
            }

            base.OnValidating(e);
        }

        protected override void OnDropDownOpening(CancelEventArgs e)
        {
            if (ReadOnly)
            {
                // A read-only picker never opens its drop-down. The base method still runs, so
                // other handlers see the cancelled event.
                e.Cancel = true;
            }

            base.OnDropDownOpening(e);
        }

        /// <summary>
        /// Data binding is hidden from the designer and from IntelliSense. These overrides only
        /// store the values.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string DataMember
        {
            get { return _dataMember; }
            set { _dataMember = value; }
        }

        /// <summary>
        /// Increases the value by one increment.
        /// </summary>
        public abstract void SpinUp();

        /// <summary>
        /// Decreases the value by one increment.
        /// </summary>
        public abstract void SpinDown();
    }
}
