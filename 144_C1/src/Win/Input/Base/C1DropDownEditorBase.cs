using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using C1.Win.Input.Base.Editors;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Formating;
using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using C1.Win.Input.Validation;
using C1.Win.Themes;

namespace C1.Win.Input.Base
{
	/// <summary>
	///	Represents the abstract class for drop down controls
	/// that contain inner input TextEditor object.
	/// </summary>
	[ToolboxItem(false)]
	public abstract partial class C1DropDownEditorBase : C1DropDownControlBase,
		IDropDownEditorBase, IDropDownControlBase, IPreValidationHolder, IPostValidationHolder, IErrorInfoHolder,
		IParseInfoHolder, IFormatInfoHolder, ITextBoxHolder, IDropDownEditorHolder    
    {
		#region fields

		/// <summary>
		/// The view is stored as the editor-specific view interface so alignment, read-only state
		/// and MarkEmpty can be forwarded to it. It is set only in InitilizeView, so members that
		/// use it need the view to be initialized first.
		/// </summary>
		private IDropDownEditorViewBase _view;
		/// <summary>
		/// This field is the only store for DropDownStyle. The setter compares against it, so
		/// setting the current value again does not reapply the cursor, selection or read-only
		/// changes.
		/// </summary>
		private DropDownStyle _dropDownStyle;

		#endregion

		#region construct

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DropDownEditorBase"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        protected C1DropDownEditorBase(BaseThemeProvider provider)
            : base(provider)
        {
 			((BindingsCollection)DataBindings).CollectionChanged += DataBindings_CollectionChanged;

            // The validation, error, parse and format helpers all receive this control as their
            // holder. They call back through the explicit IPreValidationHolder,
            // IPostValidationHolder, IParseInfoHolder and IFormatInfoHolder members at the end of
            // the class.
            PreValidation = new PreValidation(this);
            PreValidation.Validating += PreValidation_Validating;
            PreValidation.Validated += PreValidation_Validated;

            // ErrorInfo is created before PostValidation and the other helpers. Its ErrorMessage
            // and ErrorProvider are what the holder callbacks return to them.
            ErrorInfo = new ErrorInfo(this);

            PostValidation = new PostValidation(this);
            PostValidation.Validating += PostValidation_Validating;
            PostValidation.Validated += PostValidation_Validated;

            // ParseInfo events are re-raised as this control's Parsing and Parsed events, so
            // subscribers see this control as the sender.
            ParseInfo = new ParseInfo(this);
            ParseInfo.Parsing += ParseInfo_Parsing;
            ParseInfo.Parsed += ParseInfo_Parsed;

            // Display and edit formats are separate FormatInfo instances. Both route Formatting
            // and FormatError to the same control-level events, so a handler cannot tell from the
            // sender which of the two raised the event.
            DisplayFormat = new FormatInfo(this, FormatTarget.ForDisplay);
            DisplayFormat.FormatError += DisplayFormat_FormatError;
            DisplayFormat.Formatting += DisplayFormat_Formatting;

            // The edit format is used while the control has focus and is not read-only. SetFormat
            // changes only this instance and leaves DisplayFormat as it is.
            EditFormat = new FormatInfo(this, FormatTarget.ForEdit);
            EditFormat.FormatError += EditFormat_FormatError;
            EditFormat.Formatting += EditFormat_Formatting;
		}

        /// <summary>
        /// Initializes new view instance.
        /// </summary>
        /// <param name="view">The view.</param>
        protected override void InitilizeView(IDropDownControlViewBase view)
		{
			// The base view setup runs first, so the view is fully prepared before the text box is
			// taken from it.
			base.InitilizeView(view);
			// The 'as' cast yields null if the view does not implement IDropDownEditorViewBase.
			// The next line would then throw, so derived controls must supply an editor view.
			_view = view as IDropDownEditorViewBase;

			// Assigning HostedControl goes through SetHostedControl, which subscribes to
			// TextAlignChanged. InternalTextBox and TextBox both read HostedControl, so they stay
			// null until this line runs.
			HostedControl = _view.GetTextBox();
			// The holder is set after HostedControl so that InternalTextBox resolves to the new
			// editor. From here on the editor raises its events through the ITextBoxHolder members
			// of this control.
			InternalTextBox.SetHolder(this);
		}

        /// <summary>
        /// Sets hosted control.
        /// </summary>
        /// <param name="control">The control.</param>
        protected override void SetHostedControl(Control control)
		{
			// The base class stores the control first. TextBox is derived from HostedControl, so
			// subscribing before this call would attach to the previous control or to null.
			base.SetHostedControl(control);
			// The text box's own alignment change is forwarded as this control's TextAlignChanged.
			// The TextAlign setter itself raises nothing directly.
			TextBox.TextAlignChanged += TextBox_TextAlignChanged;
		}

        /// <summary>
        /// Disposes hosted control.
        /// </summary>
        protected override void DisposeHostedControl()
		{
			// The guard avoids touching a text box that was never created or that has already been
			// disposed. In either case there is no subscription left to remove.
			if (TextBox != null && !TextBox.IsDisposed)
			{
				// The handler is removed before the base disposes the control, so a late alignment
				// change cannot reach this control afterwards.
				TextBox.TextAlignChanged -= TextBox_TextAlignChanged;
			}
			base.DisposeHostedControl();
		}

		#endregion

		#region event handlers

        /// <summary>
        /// Handles the Formatting event of the EditFormat control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="C1.Win.Input.Formating.FormatEventArgs"/> instance containing the event data.</param>
        void EditFormat_Formatting(object sender, FormatEventArgs e)
		{
			// Edit-format formatting is surfaced through the shared Formatting event.
			OnFormatting(e);
		}

        /// <summary>
        /// Handles the FormatError event of the EditFormat control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="C1.Win.Input.Formating.FormatErrorEventArgs"/> instance containing the event data.</param>
        void EditFormat_FormatError(object sender, FormatErrorEventArgs e)
		{
			OnFormatError(e);
		}

        /// <summary>
        /// Handles the Formatting event of the DisplayFormat control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="C1.Win.Input.Formating.FormatEventArgs"/> instance containing the event data.</param>
        void DisplayFormat_Formatting(object sender, FormatEventArgs e)
		{
			OnFormatting(e);
		}

        /// <summary>
        /// Handles the FormatError event of the DisplayFormat control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="C1.Win.Input.Formating.FormatErrorEventArgs"/> instance containing the event data.</param>
        void DisplayFormat_FormatError(object sender, FormatErrorEventArgs e)
		{
			// Display-format errors share the FormatError event with edit-format errors.
			OnFormatError(e);
		}

        /// <summary>
        /// Handles the Parsed event of the ParseInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ParseEventArgs"/> instance containing the event data.</param>
        void ParseInfo_Parsed(object sender, ParseEventArgs e)
		{
			OnParsed(e);
		}

        /// <summary>
        /// Handles the Parsing event of the ParseInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ParseEventArgs"/> instance containing the event data.</param>
        void ParseInfo_Parsing(object sender, ParseEventArgs e)
		{
			OnParsing(e);
		}

        /// <summary>
        /// Handles the Validated event of the PostValidation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PostValidationEventArgs"/> instance containing the event data.</param>
        void PostValidation_Validated(object sender, PostValidationEventArgs e)
		{
			OnPostValidated(e);
		}

        /// <summary>
        /// Handles the Validating event of the PostValidation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PostValidationEventArgs"/> instance containing the event data.</param>
        void PostValidation_Validating(object sender, PostValidationEventArgs e)
		{
			OnPostValidating(e);
		}

        /// <summary>
        /// Handles the Validating event of the PreValidation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PreValidationEventArgs"/> instance containing the event data.</param>
        void PreValidation_Validating(object sender, PreValidationEventArgs e)
		{
			OnPreValidating(e);
		}

        /// <summary>
        /// Handles the Validated event of the PreValidation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PreValidationEventArgs"/> instance containing the event data.</param>
        void PreValidation_Validated(object sender, PreValidationEventArgs e)
		{
			OnPreValidated(e);
		}

        /// <summary>
        /// Handles the CollectionChanged event of the DataBindings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CollectionChangeEventArgs"/> instance containing the event data.</param>
		void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			// DataBindings can change as soon as the constructor subscribes, before InitilizeView
			// has supplied the editor. Changes made before that point are not passed to it.
			if (InternalTextBox != null)
			{
				// The collection change is forwarded so the inner editor can track bindings
				// declared on this outer control.
				InternalTextBox.UpdateDataBinding(e);
			}
		}
		#endregion

		#region Helpers
        /// <summary>
        /// Handles the TextAlignChanged event of the TextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void TextBox_TextAlignChanged(object sender, EventArgs e)
		{
			OnTextAlignChanged(e);
		}
		#endregion

		#region overrides

        /// <summary>
        /// Begines initilization of this instance.
        /// </summary>
        protected override void BeginInit()
		{
			// Designer initialization is delegated entirely to the inner editor. Nothing is passed
			// to the base class here.
			InternalTextBox.BeginInit();
		}

        /// <summary>
        /// Ends initialization of this instance.
        /// </summary>
        protected override void EndInit()
		{
			InternalTextBox.EndInit();
		}
		#endregion

		#region private properties
        /// <summary>
        /// Gets the internal drop down control.
        /// </summary>
        /// <value>The text box.</value>
        internal TextBox TextBox
		{
			get
			{
				// Returns null until InitilizeView runs or if the hosted control is not a TextBox.
				// Members that read TextBox without a check need the view to exist.
				return HostedControl as TextBox;
			}
		}

        /// <summary>
        /// Gets the internal editor object.
        /// </summary>
        /// <value>The internal text editor.</value>
        internal IInputTextEditor InternalTextBox
		{
			get
			{
				// Returns null if the hosted control does not implement IInputTextEditor. Most
				// data, format and validation properties forward here without a null check.
				return HostedControl as IInputTextEditor;
			}
		}
		#endregion

        #region public properties  DropDownEditor Specific

		/// <summary>
		/// Gets or sets the style of the drop down control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownEditorBase.DropDownStyle", "The style of the drop down control.")]
		[DefaultValue(DropDownStyle.Default)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DropDownStyle DropDownStyle
		{
			get { return _dropDownStyle; }
			set
			{
				// The check makes repeated assignment of the same style a no-op. It also means
				// that assigning Default first at construction changes nothing, because the field
				// already starts at its default value.
				if (_dropDownStyle != value)
				{
					_dropDownStyle = value;
					switch (value)
					{
						// The editable style shows an I-beam, selects all on focus and clears the
						// view's read-only flag.
						case DropDownStyle.Default:
							TextBox.Cursor = Cursors.IBeam;
							InitialSelection = InitialSelection.SelectAll;
							_view.ReadOnly = false;
							break;
						// Every non-default style makes the text read-only, shows an arrow cursor
						// and puts the caret at the start on focus.
						default:
							// This writes InitialSelection, so after a style change
							// ShouldSerializeInitialSelection may report a non-default value and
							// serialize it.
							InitialSelection = InitialSelection.CaretAtStart;
							TextBox.Cursor = Cursors.Arrow;
							_view.ReadOnly = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the user can undo the previous operation in the drop down control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanUndo
		{
			get { return TextBox.CanUndo; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the selected text in the drop down control remains highlighted when the control loses focus.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownEditorBase.HideSelection", "Indicates whether the selected text in the drop down control remains highlighted when the control loses focus.")]
		[DefaultValue(true)]
		public bool HideSelection
		{
			get { return TextBox.HideSelection; }
			set { TextBox.HideSelection = value; }
		}

		/// <summary>
		/// Gets or sets the maximum number of characters the user can type or paste into the drop down control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownEditorBase.MaxLength", "The maximum number of characters the user can type or paste into the drop down control.")]
		[DefaultValue(32767)]
		public int MaxLength
		{
			get { return TextBox.MaxLength; }
			set { TextBox.MaxLength = value; }
		}

		/// <summary>
		/// Gets or sets a string containing the currently selected text in an editable drop down control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText
		{
			get { return TextBox.SelectedText; }
			set { TextBox.SelectedText = value; }
		}

		/// <summary>
		/// Gets or sets the starting point of text selected in the drop down control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownEditorBase.SelectionStart", "The starting point of text selected in the drop down control.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart
		{
			get { return TextBox.SelectionStart; }
			set { TextBox.SelectionStart = value; }
		}

		/// <summary>
		/// Gets or sets the number of characters selected in the drop down control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownEditorBase.SelectionLength", "The number of characters selected in the drop down control.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength
		{
			get { return TextBox.SelectionLength; }
			set { TextBox.SelectionLength = value; }
		}

		/// <summary>
		/// Gets the length of text in the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TextLength
		{
			get { return TextBox.TextLength; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the defined shortcuts are enabled.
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
		/// Gets or sets a value indicating whether the text in the drop down control should appear as the default password character..
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownEditorBase.UseSystemPasswordChar", "Indicates whether the text in the drop down control should appear as the default password character.")]
		[DefaultValue(false)]
		public bool UseSystemPasswordChar
		{
			get { return TextBox.UseSystemPasswordChar; }
			set { TextBox.UseSystemPasswordChar = value; }
		}

		/// <summary>
		/// Gets or sets a custom StringCollection to use when the AutoCompleteSource property is set to CustomSource.
		/// </summary>
		[C1Description("C1TextBox.AutoCompleteCustomSource", "A custom StringCollection to use when the AutoCompleteSource property is set to CustomSource.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design.Core", typeof(UITypeEditor))]
		public virtual AutoCompleteStringCollection AutoCompleteCustomSource
		{
			get { return TextBox.AutoCompleteCustomSource; }
			set { TextBox.AutoCompleteCustomSource = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the AutoCompleteCustomSource shoud be serialized.
		/// </summary>
		/// <returns>True if the AutoCompleteCustomSource property has changed from its default value; otherwise, false.</returns>
		protected bool ShouldSerializeAutoCompleteCustomSource()
		{
			// Only a non-null collection with at least one entry is serialized. An empty
			// collection counts as default.
			return this.AutoCompleteCustomSource is object && this.AutoCompleteCustomSource.Count > 0;
		}

		/// <summary>
		/// Resets the AutoCompleteCustomSource by resetting the property to its default value.
		/// </summary>
		protected void ResetAutoCompleteCustomSource()
		{
			// Reset clears the existing collection in place rather than replacing it. The
			// null-conditional skips a null collection.
			this.AutoCompleteCustomSource?.Clear();
		}

		/// <summary>
		/// Gets or sets a value specifying the source of complete strings used for automatic completion.
		/// </summary>
		[C1Description("C1TextBox.AutoCompleteSource", "Specifies the source of complete strings used for automatic completion.")]
		[DefaultValue(AutoCompleteSource.None)]
		public virtual AutoCompleteSource AutoCompleteSource
		{
			get { return TextBox.AutoCompleteSource; }
			set { TextBox.AutoCompleteSource = value; }
		}

		/// <summary>
		/// Gets or sets an option that controls how automatic completion works for the control.
		/// </summary>
		[C1Description("C1DropDownTextControlBase.AutoCompleteMode", "An option that controls how automatic completion works for the control.")]
		[DefaultValue(AutoCompleteMode.None)]
		public virtual AutoCompleteMode AutoCompleteMode
		{
			get { return TextBox.AutoCompleteMode; }
			set { TextBox.AutoCompleteMode = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating if the Escape key that cancels modified value is handled by the control without passing it to the owner form (AcceptsEscape=True),
		/// or it is then passed to the form and can close it if the form has CancelButton (AcceptsEscape=False).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.AcceptsEscape", "Indicates if the Escape key that cancels modified value is handled by the control without passing it to the owner form (AcceptsEscape=True), or it is then passed to the form and can close it if the form has CancelButton (AcceptsEscape=False).")]
		[DefaultValue(true)]
		public bool AcceptsEscape
		{
			// This setting lives on the editor interface, not on the WinForms TextBox, because
			// Escape handling belongs to the input editor.
			get { return InternalTextBox.AcceptsEscape; }
			set { InternalTextBox.AcceptsEscape = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating how text is aligned in a drop down control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownTextControlBase.TextAlign", "Indicates how text is aligned in a drop down control.")]
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment TextAlign
		{
			// Alignment is read from and written to the view, not the TextBox. Change notification
			// comes through the TextBox's TextAlignChanged subscription made in SetHostedControl.
			get { return _view.HorizontalAlignment; }
			set { _view.HorizontalAlignment = value; }
		}

		/// <summary>
		/// Gets or sets the character used to mask characters of a password in a single-line drop down control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownTextControlBase.PasswordChar", "The character used to mask characters of a password in a single-line drop down control.")]
		[DefaultValue('\0')]
		public char PasswordChar
		{
			get { return TextBox.PasswordChar; }
			set { TextBox.PasswordChar = value; }
		}

		/// <summary>
		/// Gets or sets whether the drop down control modifies the case of characters as they are typed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownTextControlBase.CharacterCasing", "Indicates whether the drop down control modifies the case of characters as they are typed.")]
		[DefaultValue(CharacterCasing.Normal)]
		public CharacterCasing CharacterCasing
		{
			get { return TextBox.CharacterCasing; }
			set { TextBox.CharacterCasing = value; }
		}
		#endregion /// DropDownEditor Specific

		#region public properties

		#region Data

		#region validation
		/// <summary>
		/// The validation rules applied before parsing, that is, before converting the string entered by the user to the DataType (raw string validation).
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PreValidation", "The validation rules applied before parsing, that is, before converting the string entered by the user to the DataType (raw string validation).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public PreValidation PreValidation
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the PreValidation should be serialized.
		/// </summary>
		/// <returns>True if the PreValidation has changed from its default value; otherwise, false.</returns>
		protected bool ShouldSerializePreValidation()
		{
			// Serialization of the PreValidation content is decided by ObjectEx.IsSerialized on
			// the helper object, not by comparing it with a fixed default.
			return ObjectEx.IsSerialized(PreValidation);
		}

		/// <summary>
		/// Resets the PreValidation by resetting the property to its default value.
		/// </summary>
		protected void ResetPreValidation()
		{
			PreValidation.Reset();
		}

		/// <summary>
		/// The settings affecting error handling in the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.ErrorInfo", "The settings affecting error handling in the control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ErrorInfo ErrorInfo
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the ErrorInfo should be serialized.
		/// </summary>
		/// <returns>True if the ErrorInfo has changed from its default value; otherwise, false.</returns>
		protected bool ShouldSerializeErrorInfo()
		{
			return ObjectEx.IsSerialized(ErrorInfo);
		}

		/// <summary>
		/// Resets the ErrorInfo by resetting the property to its default value.
		/// </summary>
		protected void ResetErrorInfo()
		{
			ErrorInfo.Reset();
		}

		/// <summary>
		/// The format used to display the value when the control is in display mode.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.DisplayFormat", "The format used to display the value when the control is in display mode.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FormatInfo DisplayFormat
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the DisplayFormat should be serialized.
		/// </summary>
		/// <returns>True if the DisplayFormat has changed from its default value; otherwise, false.</returns>
		protected bool ShouldSerializeDisplayFormat()
		{
			return ObjectEx.IsSerialized(DisplayFormat);
		}

		/// <summary>
		/// Resets the DisplayFormat by resetting the property to its default value.
		/// </summary>
		protected void ResetDisplayFormat()
		{
			DisplayFormat.Reset();
		}

		/// <summary>
		/// The format used to display the value when the control is in edit mode (has input focus and is not read-only).
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.EditFormat", "The format used to display the value when the control is in edit mode (has input focus and is not read-only).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FormatInfo EditFormat
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the EditFormat should be serialized.
		/// </summary>
		/// <returns>True if the EditFormat has changed from its default value; otherwise, false.</returns>
		protected bool ShouldSerializeEditFormat()
		{
			return ObjectEx.IsSerialized(EditFormat);
		}

		/// <summary>
		/// Resets the EditFormat by resetting the property to its default value.
		/// </summary>
		protected void ResetEditFormat()
		{
			EditFormat.Reset();
		}

		/// <summary>
		/// The validation rules applied after parsing, that is, after converting the string entered by the user to the DataType (typed validation).
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PostValidation", "The validation rules applied after parsing, that is, after converting the string entered by the user to the DataType (typed validation).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public PostValidation PostValidation
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the PostValidation should be serialized.
		/// </summary>
		/// <returns>True if the PostValidation has changed from its default value; otherwise, false.</returns>
		protected bool ShouldSerializePostValidation()
		{
			return ObjectEx.IsSerialized(PostValidation);
		}

		/// <summary>
		/// Resets the PostValidation by resetting the property to its default value.
		/// </summary>
		protected void ResetPostValidation()
		{
			PostValidation.Reset();
		}

		/// <summary>
		/// The settings affecting parsing, that is, converting the string entered by the user to the data type.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.ParseInfo", "The settings affecting parsing, that is, converting the string entered by the user to the data type.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ParseInfo ParseInfo
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the ParseInfo should be serialized.
		/// </summary>
		/// <returns>True if the ParseInfo has changed from its default value; otherwise, false.</returns>
		protected bool ShouldSerializeParseInfo()
		{
			return ObjectEx.IsSerialized(ParseInfo);
		}

		/// <summary>
		/// Resets the ParseInfo by resetting the property to its default value.
		/// </summary>
		protected void ResetParseInfo()
		{
			ParseInfo.Reset();
		}
		#endregion

		#region Data

        /// <summary>
        /// Gets or sets a string that specifies the member of the data source object to which the drop down control is bound.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckBox.DataMember", "The member of the data source object to which the control is bound.")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design.Core", typeof(UITypeEditor))]
        [MergableProperty(false)]
        public override string DataMember
		{
			// Binding properties are held by the inner editor, so the base class's own storage for
			// them is bypassed.
			get { return InternalTextBox.DataMember; }
			set { InternalTextBox.DataMember = value; }
		}
		/// <summary>
		/// Gets or sets whether the data source object is bound to drop down control.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1CheckBox.DataSource", "The data source object to which the control is bound.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(DataSourceConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(false)]
		public override object DataSource
		{
			get { return InternalTextBox.DataSource; }
			set { InternalTextBox.DataSource = value; }
		}

		/// <summary>
		/// Gets or sets the type of the Value property.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1CheckBox.DataType", "The type of the Value property.")]
		[RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(DataTypeConverter))]
        [DefaultValue(typeof(string))]
		public virtual Type DataType
		{
			get { return InternalTextBox.DataType; }
			set { InternalTextBox.DataType = value; }
		}

		/// <summary>
		/// Gets or sets the current DataType representation of the visual information contained in the control.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1CheckBox.Value", "The current DataType representation of the visual information contained in the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Bindable(true)]
        [TypeConverter(typeof(MultitypeValueConverter))]
		[Localizable(true)]
		public virtual object Value
		{
			get { return InternalTextBox.Value; }
			set { InternalTextBox.Value = value; }
		}

        /// <summary>
        /// Determines whether the object needs to be serialized
        /// </summary>
        /// <returns>True if the value was changed from the default, False if default</returns>
        protected bool ShouldSerializeValue()
        {
            // Value is serialized only for non-string data types that hold something other than
            // DBNull. For string data, Text is serialized instead (see ShouldSerializeText), so
            // the two are never both written.
            return DataType != typeof(string) && Value != DBNull.Value;
        }

		/// <summary>
		/// Reset Value
		/// </summary>
		protected void ResetValue()
		{
			// The reset value is DBNull, which matches the sentinel that ShouldSerializeValue
			// treats as default.
			Value = DBNull.Value;
		}
		#endregion

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ButtonBase.Text", "The text associated with this control.")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design.Core", typeof(UITypeEditor))]
        [SettingsBindable(true)]
        public override string Text
		{
            get { return TextBox.Text; }
            set { TextBox.Text = value; }
		}

        /// <summary>
        /// Determines whether the object needs to be serialized
        /// </summary>
        /// <returns>True if the value was changed from the default, False if default</returns>
        protected bool ShouldSerializeText()
        {
            // Text is serialized only when DataType is string and the text is not empty. This is
            // the counterpart of ShouldSerializeValue, so each designer state persists exactly one
            // of Text and Value.
            return DataType == typeof(string) && Text != string.Empty;
        }

		/// <summary>
		/// Reset the Text property
		/// </summary>
		protected void ResetText()
		{
			Text = string.Empty;
		}
		#region
		/// <summary>
		/// The enumeration value determining the formatting method, including standard .NET format specifies, custom and programmatic formatting.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.FormatType", "The enumeration value determining the formatting method, including standard .NET format specifies, custom and programmatic formatting.")]
		[DefaultValue(FormatType.DefaultFormat)]
		[TypeConverter(typeof(FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual FormatType FormatType
		{
			get { return InternalTextBox.FormatType; }
			set { InternalTextBox.FormatType = value; }
		}
		/// <summary>
		/// Sets or gets the custom format
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.CustomFormat", "Custom format specifies used if FormatType property is CustomFormat.")]
		[DefaultValue("")]
        public string CustomFormat
		{
			get { return InternalTextBox.CustomFormat; }
			set { InternalTextBox.CustomFormat = value; }
		}
		/// <summary>
		/// The string representing the null string
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.NullText", "The string representing a DbNull value.")]
		[DefaultValue("")]
		public string NullText
		{
			get { return InternalTextBox.NullText; }
			set { InternalTextBox.NullText = value; }
		}
        /// <summary>
        /// Set or get the boolean value indicating whether empty strings is return as null or DbNull.Value object
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1TextBox.EmptyAsNull", "Indicates whether empty strings are interpreted as null values (System.DbNull).")]
        [DefaultValue(false)]
        public bool EmptyAsNull
		{
            get { return InternalTextBox.EmptyAsNull; }
            set { InternalTextBox.EmptyAsNull = value; }
		}
		/// <summary>
		/// The boolean value indicating whether the string comparison is case sensitive
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.CaseSensitive", "Indicates whether string comparisons are case-sensitive.")]
		[DefaultValue(false)]
		public bool CaseSensitive
		{
			get { return InternalTextBox.CaseSensitive; }
			set { InternalTextBox.CaseSensitive = value; }
		}
		/// <summary>
		/// The boolean value indicating whether leading strings are to be trimmed
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.TrimStart", "Indicates whether leading spaces are removed.")]
		[DefaultValue(false)]
		public bool TrimStart
		{
			get { return InternalTextBox.TrimStart; }
			set { InternalTextBox.TrimStart = value; }
		}
		/// <summary>
		/// The boolean value indicating whether trailing strings are to be trimmed
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.TrimEnd", "Indicates whether trailing spaces are removed.")]
		[DefaultValue(true)]
		public bool TrimEnd
		{
			get { return InternalTextBox.TrimEnd; }
			set { InternalTextBox.TrimEnd = value; }
		}
		#endregion
		/// <summary>
		/// The unit type of counting for the MaxLength property.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.MaxLengthUnit", "Determines the unit for counting for the MaxLength property.")]
		[DefaultValue(LengthUnit.Char)]
		public LengthUnit MaxLengthUnit
		{
			get { return InternalTextBox.MaxLengthUnit; }
			set { InternalTextBox.MaxLengthUnit = value; }
		}

		/// <summary>
		/// Represents whether the textbox control should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.DisableOnNoData", "Indicates whether the text box should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0.")]
		[DefaultValue(true)]
		public bool DisableOnNoData
		{
			get { return InternalTextBox.DisableOnNoData; }
			set { InternalTextBox.DisableOnNoData = value; }
		}

		/// <summary>
		/// Specifies the vertical alignment of the content in the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TextBox.VerticalAlign", "Specifies the vertical alignment of the content in the control.")]
		[DefaultValue(VerticalAlignment.Top)]
		public VerticalAlignment VerticalAlign
		{
			get { return _view.VerticalAlignment; }
			set
			{
				// The event is raised only on an actual change, so repeated assignments do not
				// notify subscribers.
				if (_view.VerticalAlignment != value)
				{
					_view.VerticalAlignment = value;
					// This is raised after the view is updated, so handlers read the new
					// VerticalAlign.
					OnVerticalAlignChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Defines whether the focus automatically moves to the previous or next control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.ExitOnLeftRightKey", "Defines whether the focus automatically moves to the previous or next control.")]
		[DefaultValue(ExitOnLeftRightKey.None)]
		public ExitOnLeftRightKey ExitOnLeftRightKey
		{
			get { return InternalTextBox.ExitOnLeftRightKey; }
			set { InternalTextBox.ExitOnLeftRightKey = value; }
		}

		/// <summary>
		/// Gets or sets the selection position when a control receives input focus. 
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.InitialSelection", "The selection position when a control receives input focus.")]
		[DefaultValue(InitialSelection.SelectAll)]
		public InitialSelection InitialSelection
		{
			get { return InternalTextBox.InitialSelection; }
			set { InternalTextBox.InitialSelection = value; }
		}

		/// <summary>
		/// Need to implement it due to default value depends on control type (mask input or not) unlike
		/// the default value that is static and compile-time define.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeInitialSelection()
		{
			// The default comes from the editor at run time rather than from a [DefaultValue]
			// attribute. For example, a masked editor and a plain editor may report different
			// defaults.
			return InitialSelection != InternalTextBox.DefaultInitialSelection;
		}

		/// <summary>
		/// Need to implement it due to default value depends on control type (mask input or not) unlike
		/// the default value that is static and compile-time define.
		/// </summary>
		protected void ResetInitialSelection()
		{
			// Reset restores the editor-specific default, keeping it consistent with
			// ShouldSerializeInitialSelection.
			InitialSelection = InternalTextBox.DefaultInitialSelection;
		}

		/// <summary>
		/// Gets or sets the CultureInfo used to edit or format value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual System.Globalization.CultureInfo CultureInfo
		{
			get { return InternalTextBox.CultureInfo; }
			set { InternalTextBox.CultureInfo = value; }
		}

		/// <summary>
		/// Gets or sets whether control draws red dotted line if Value is empty or not.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.MarkEmpty", "Indicates need draws a red dotted line if Value is empty or not.")]
		[DefaultValue(false)]
		public bool MarkEmpty
		{
			get
			{
				return _view.MarkEmpty;
			}
			set
			{
				_view.MarkEmpty = value;
			}
        }

		/// <summary>
		/// Gets or sets the textual place holder, that is displayed by drop down control to prompt the user for information.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownTextControlBase.Placeholder", "The textual place holder, that is displayed by drop down control to prompt the user for information.")]
		[DefaultValue("")]
		public string Placeholder
		{
			get { return InternalTextBox.PlaceHolder; }
			set { InternalTextBox.PlaceHolder = value; }
		}
		#endregion
		#endregion

		#region public methods

		/// <summary>
		/// Programmatic validate a string value entered by user according to PreValidation object.
		/// </summary>
		public void ValidateText()
		{
			InternalTextBox.ValidateText();
		}

		/// <summary>
		/// Re-parse the string value entered by user and update the control's Value property.
		/// </summary>
		/// <returns></returns>
		public bool UpdateValueWithCurrentText()
		{
			return InternalTextBox.UpdateValueWithCurrentText();
		}

		/// <summary>
		/// Checks if the value the same with InternalTextBox
		/// </summary>
		/// <param name="reason">Reason for check</param>
		/// <param name="parsedValue">The parsed value.</param>
		/// <param name="errorInfo">ErrorInfo instance</param>
		/// <returns>True if the value the same else False.</returns>
		public bool CheckValidationResult(ErrorReason reason, ref object parsedValue, ErrorInfo errorInfo)
		{
			// The parsed value is passed by reference, so the editor may replace it during the
			// check.
			return InternalTextBox.CheckValidationResult(reason, ref parsedValue, errorInfo);
		}

		/// <summary>
		/// Parses the object.
		/// </summary>
		/// <param name="parsedValue">The parsed value.</param>
		/// <param name="errorInfo">ErrorInfo instance</param>
		/// <returns></returns>
		public ErrorReason ParseContent(out object parsedValue, ErrorInfo errorInfo)
		{
			// The out value is assigned by the editor. The returned ErrorReason reports whether
			// and why parsing failed.
			return InternalTextBox.ParseContent(out parsedValue, errorInfo);
		}
		/// <summary>
		/// Select a range of text in the drop down control.
		/// </summary>
		/// <param name="start">A value representing the position in the string of the first character in the current text selection within the control.</param>
		/// <param name="length">The number of character positions from the start value to include in the selection.</param>
		public void Select(int start, int length)
		{
			TextBox.Select(start, length);
		}

		/// <summary>
		/// Selects the entire text in the control.
		/// </summary>
		public void SelectAll()
		{
			TextBox.SelectAll();
		}
		#endregion

		#region events

		/// <summary>
		/// The event that is fired when HideSelection property is changed
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TextBox.HideSelectionChanged", "Occurs when the value of the HideSelection property changes.")]
		public event EventHandler HideSelectionChanged;

		/// <summary>
		/// Raises the C1TextBox.HideSelectionChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnHideSelectionChanged(EventArgs e)
		{
			HideSelectionChanged?.Invoke(this, e);
		}
		/// <summary>
		/// The event that is fired when TextAligh property is changed
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TextBox.TextAlignChanged", "Occurs when the value of the TextAlign property changes.")]
		public event EventHandler TextAlignChanged;

		/// <summary>
		/// Raises the C1TextBox.TextAlignChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnTextAlignChanged(EventArgs e)
		{
			TextAlignChanged?.Invoke(this, e);
		}
		/// <summary>
		/// The event that is fired when VerticalAlign property is changed
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TextBox.VerticalAlignChanged", "Occurs when the value of the VerticalAlign property changes.")]
		public event EventHandler VerticalAlignChanged;

		/// <summary>
		/// Raises the C1TextBox.VerticalAlignChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnVerticalAlignChanged(EventArgs e)
		{
			VerticalAlignChanged?.Invoke(this, e);
		}
		/// <summary>
		/// The event that is fired when DataType-related changed
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TextBox.DataTypeChanged", "Occurs when the value of the DataType property changes.")]
		public event EventHandler DataTypeChanged;
		/// <summary>
		/// Raises the C1TextBox.DataTypeChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDataTypeChanged(EventArgs e)
		{
			DataTypeChanged?.Invoke(this, e);
		}
		/// <summary>
		/// The event that is fired when the value of Value property is changed
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1TextBox.ValueChanged", "Occurs when the value of the Value property changes.")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises the C1TextBox.ValueChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			ValueChanged?.Invoke(this, e);
		}

		#region PreValidation && PostValidation Event

		/// <summary>
		/// Occurs when programmatic input string validating.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PreValidating", "Occurs when programmatic input string validating.")]
		public event EventHandler<PreValidationEventArgs> PreValidating;

		/// <summary>
		/// Raises the PreValidating event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPreValidating(PreValidationEventArgs e)
		{
			PreValidating?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs after the input string value has been validated.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PreValidated", "Occurs after the input string value has been validated.")]
		public event EventHandler<PreValidationEventArgs> PreValidated;

		/// <summary>
		/// Raises the PreValidated event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPreValidated(PreValidationEventArgs e)
		{
			PreValidated?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs when programmatic typed value validating.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PostValidating", "Occurs when programmatic typed value validating.")]
		public event EventHandler<PostValidationEventArgs> PostValidating;

		/// <summary>
		/// Raises the PostValidating event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPostValidating(PostValidationEventArgs e)
		{
			PostValidating?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs after the typed value has been validated.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PostValidated", "Occurs after the typed value has been validated.")]
		public event EventHandler<PostValidationEventArgs> PostValidated;

		/// <summary>
		/// Raises the PostValidated event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPostValidated(PostValidationEventArgs e)
		{
			PostValidated?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs when parsing or validating the input string fails.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.ValidationError", "Occurs when parsing or validating the input string fails.")]
		public event EventHandler<ValidationErrorEventArgs> ValidationError;

		/// <summary>
		/// Raises the ValidationError event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnValidationError(ValidationErrorEventArgs e)
		{
			ValidationError?.Invoke(this, e);
		}

		#endregion

		#region Parse Event
		/// <summary>
		/// Occurs when the input string is parsed programmatically.
		/// </summary>
		[C1Category("Format")]
        [C1Description("C1TextBox.Parsing", "Occurs when the input string is parsed programmatically.")]
        public event EventHandler<ParseEventArgs> Parsing;

		/// <summary>
		/// Raises the Parsing event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnParsing(ParseEventArgs e)
		{
			Parsing?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs after the input string value has been converted to the DataType.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.Parsed", "Occurs after the input string value has been converted to the DataType.")]
		public event EventHandler<ParseEventArgs> Parsed;

		/// <summary>
		/// Raises the Parsed event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnParsed(ParseEventArgs e)
		{
			Parsed?.Invoke(this, e);
		}
		#endregion

		#region Format Event
		/// <summary>
		/// Occurs when the control receives data that cannot be formatted according to the current format and edit mask settings.
		/// </summary>
		[C1Description("FormatInfo.FormatError", "Occurs when the control receives data that cannot be formatted according to the current format and edit mask settings.")]
        public event EventHandler<FormatErrorEventArgs> FormatError;

		/// <summary>
		/// Raises the FormatError event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFormatError(FormatErrorEventArgs e)
		{
			FormatError?.Invoke(this, e);
		}

		/// <summary>
		/// Formatting the value programmatically.
		/// </summary>
		[C1Description("FormatInfo.Formatting", "Formatting the value programmatically.")]
		public event EventHandler<FormatEventArgs> Formatting;

		/// <summary>
		/// Raises the Formatting event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFormatting(FormatEventArgs e)
		{
			Formatting?.Invoke(this, e);
		}
		#endregion
		#endregion
		#region Explicit Implement

		string IPreValidationHolder.GetErrorMessage()
		{
			// All three holder interfaces return the same ErrorInfo message, so one message
			// setting covers pre-validation, parse and post-validation errors.
			return ErrorInfo.ErrorMessage;
		}

		void IPreValidationHolder.Update()
		{
			// After validation settings change, the editor's displayed text is refreshed.
			InternalTextBox.UpdateText();
		}

		string IPostValidationHolder.GetErrorMessage()
		{
			return ErrorInfo.ErrorMessage;
		}

		MaskInfo IFormatInfoHolder.MaskInfo
		{
			// This control exposes no mask to the format helpers, so FormatInfo sees a null
			// MaskInfo.
			get { return null; }
		}
		bool IFormatInfoHolder.IsErrorState()
		{
			return InternalTextBox.ErrorState;
		}
		ErrorProvider IFormatInfoHolder.GetErrorProvider()
		{
			// Format errors are reported through the ErrorProvider configured on ErrorInfo.
			return ErrorInfo.ErrorProvider;
		}
		Control IFormatInfoHolder.GetControl()
		{
			// The outer control is returned rather than the inner text box, so error indicators
			// and format callbacks target the whole drop-down.
			return this;
		}
		void IFormatInfoHolder.Update()
		{
			InternalTextBox.UpdateText();
		}

		TypeRestriction IParseInfoHolder.GetTypeRestriction()
		{
			// No restriction is placed on DataType here. Any type is accepted for parsing.
			return TypeRestriction.AnyType;
		}

		string IParseInfoHolder.GetErrorMessage()
		{
			return ErrorInfo.ErrorMessage;
		}

		void IParseInfoHolder.Update()
		{
			// A ParseInfo change refreshes the text in the same way as a format or validation
			// change does.
			InternalTextBox.UpdateText();
		}

		#endregion

		#region ITextBoxHolder Interface
		/// <summary>
		/// Gets a value indicating whether the control is in design mode.
		/// </summary>
		bool ITextBoxHolder.IsDesignMode
		{
			get { return DesignMode; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control is enabled.
		/// </summary>
		bool ITextBoxHolder.Enabled
		{
			get { return Enabled; }
			// The editor can enable or disable the whole outer control through this member, for
			// example when DisableOnNoData applies.
			set { Enabled = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the control is visible.
		/// </summary>
		bool ITextBoxHolder.Visible
		{
			get { return Visible; }
		}

		/// <summary>
		/// Gets a value indicating whether the control is disposed.
		/// </summary>
		bool ITextBoxHolder.IsDisposed
		{
			get { return IsDisposed; }
		}

		/// <summary>
		/// Raises DataTypeChanged event.
		/// </summary>
		/// <param name="e"></param>
		void ITextBoxHolder.RaiseDataTypeChanged(EventArgs e)
		{
			OnDataTypeChanged(e);
		}

		/// <summary>
		/// Raises ValidationError event.
		/// </summary>
		/// <param name="e"></param>
		void ITextBoxHolder.RaiseValidationError(ValidationErrorEventArgs e)
		{
			OnValidationError(e);
		}

		/// <summary>
		/// Raises ValueChanged event.
		/// </summary>
		/// <param name="e"></param>
		void ITextBoxHolder.RaiseValueChanged(EventArgs e)
		{
			OnValueChanged(e);
		}

		/// <summary>
		/// Raises UpDownButtonClick event of control.
		/// </summary>
		/// <param name="e"></param>
		void ITextBoxHolder.RaiseUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			OnUpDownButtonClick(e);
		}

		/// <summary>
		/// Raises ModalButtonClick event of control.
		/// </summary>
		/// <param name="e"></param>
		void ITextBoxHolder.RaiseModalButtonClick(EventArgs e)
		{
			OnModalButtonClick(e);
		}

		/// <summary>
		/// Raises CustomButtonClick event of control.
		/// </summary>
		/// <param name="e"></param>
		void ITextBoxHolder.RaiseCustomButtonClick(EventArgs e)
		{
			OnCustomButtonClick(e);
		}

		/// <summary>
		/// Invokes base class method
		/// </summary>
		/// <param name="m"></param>
		void ITextBoxHolder.InternalWndProc(ref Message m)
		{
			// The editor routes messages back through this method so that derived controls can
			// override InternalWndProc.
			InternalWndProc(ref m);
		}
		#endregion
    }
}
