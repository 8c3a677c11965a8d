/*
 * Implements a combo box element for an input panel that works in two layouts: editable, with a
 * hosted TextBox beside a drop-down button, or non-editable, where the whole surface acts as the
 * drop-down button and shows the text in a text cell. It keeps a cached list of visible, enabled
 * options built from the drop-down pane, refreshed lazily by EnsureOptionsRefreshed, and tracks a
 * selected option apart from a highlighted one. Keys and mouse input, whether from the TextBox
 * events or from the element handlers, lead into ProcessKeyDown and ProcessKeyPress, which move
 * the selection, auto-search by prefix, or commit and cancel. Text edits set TextChanged.
 * OnCommitChanges records the committed text as the restore point and OnCancelChanges returns to
 * it. The InternalTextChange and AutoSearching flags let the TextBox TextChanged handler tell the
 * element's own writes from user typing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
	internal class XInputComboBox : XInputDropDown
	{
		internal XInputComboBox(InputComboBox inputComboBox) : base(inputComboBox)
		{
		}

		/// <summary>
		/// Builds the editable layout, which SetEditable rebuilds identically when switching back.
		/// _textCell and _textElement are created here but only enter the element tree in the
		/// non-editable layout. The arrow stays a child of _dropDownCell in both layouts.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// Initialize sub-elements
			AutoEllipsis = true;
			// Editable starts true so that the tree built below matches it; SetEditable does
			// nothing unless the value actually differs.
			UpdateListPosition = true;
			Editable = true;
			_dockPanel = new HitTestableDockPanel(this);
			_dockPanel2 = new HitTestableDockPanel(this);
			_textBoxElement = new InputTextBoxElement(this);
			_textCell = new RowPanel();
			_textElement = new InputTextElement(this);
			// The non-editable text cell shows nothing until SetTextInternal or the TextBox
			// handler copies text into it.
			_textElement.Text = string.Empty;
			_dropDownCell = new RowPanel();
			_arrowElement = new RowPanel();

			// Built element structure
			this.Children.Add(_dockPanel);
			_dockPanel.AddChild(DropDownElement, DockStyle.Left);
			_dockPanel.AddChild(_textBoxElement, DockStyle.Fill);
			DropDownElement.Children.Add(_dropDownCell);
			_textCell.Children.Add(_textElement);
			_dropDownCell.Children.Add(_arrowElement);

			// Properties
			_mismatchValueErrorText = InputConst.ComboBox_MismatchValueText;

			// Handlers
			TextBox tb = _textBoxElement.TextBox;
			// The box is single-line and does not accept Return or Tab, so those keys reach
			// TextBox_KeyDown and the panel instead. TabStop false keeps the hosted box out of the
			// Windows Forms tab order.
			tb.MaxLength = 250;
			tb.Multiline = false;
			tb.AcceptsReturn = false;
			tb.AcceptsTab = false;
			tb.TabStop = false;
			tb.Click += new EventHandler(TextBox_Click);
			tb.DoubleClick += new EventHandler(TextBox_DoubleClick);
			tb.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			tb.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			tb.KeyUp += new KeyEventHandler(TextBox_KeyUp);
			tb.GotFocus += new EventHandler(TextBox_GotFocus);
			tb.LostFocus += new EventHandler(TextBox_LostFocus);
			tb.TextChanged += new EventHandler(TextBox_TextChanged);
			tb.MouseWheel += new MouseEventHandler(TextBox_MouseWheel);
			tb.MouseDown += new MouseEventHandler(TextBox_MouseDown);
			tb.MouseMove += new MouseEventHandler(TextBox_MouseMove);
			tb.MouseUp += new MouseEventHandler(TextBox_MouseUp);
			// Suggest autocomplete is only switched on while the TextBox has a parent, so the
			// check is repeated whenever the parent changes.
			tb.ParentChanged += new EventHandler(TextBox_ParentChanged);
		}

		// HostedControl

		protected override Control HostedControl
		{
			get
			{
				// Returns null in non-editable mode, so no Windows control is hosted then.
				return Editable ? _textBoxElement.TextBox : null;
			}
		}

		// Editable

		internal void SetEditable(bool value)
		{
			// Tears the whole tree down and rebuilds one of two layouts. In non-editable mode
			// _dockPanel moves inside DropDownElement, so a click anywhere opens the list. Its
			// HitTestable is switched off, so hits fall through to the drop-down element.
			// ReapplyTheme is needed because ApplyStyleSet assigns different styles per mode.
			if (Editable != value)
			{
				Editable = value;
				_dockPanel.Children.Clear();
				_dockPanel2.Children.Clear();
				DropDownElement.Children.Clear();
				Children.Clear();
				if (Editable)
				{
					Children.Add(_dockPanel);
					_dockPanel.AddChild(DropDownElement, DockStyle.Left);
					_dockPanel.AddChild(_textBoxElement, DockStyle.Fill);
					DropDownElement.Children.Add(_dropDownCell);
					_dockPanel.HitTestable = true;
				}
				else
				{
					Children.Add(_dockPanel2);
					_dockPanel2.AddChild(DropDownElement, DockStyle.Fill);
					DropDownElement.Children.Add(_dockPanel);
					_dockPanel.AddChild(_dropDownCell, DockStyle.Left);
					_dockPanel.AddChild(_textCell, DockStyle.Fill);
					_dockPanel.HitTestable = false;
					// Leaving editable mode drops any pending incremental-search prefix, and the
					// text element is marked dirty so it repaints with the current text.
					ClearTypedKeys();
					_textElement.SetDirty();
				}
				ReapplyTheme();
			}
		}

		// MaxDropDownItems

		internal int MaxDropDownItems
		{
			get
			{
				return _maxDropDownItems;
			}
			set
			{
				_maxDropDownItems = value;
			}
		}

		// AutoCompleteMode

		internal InputAutoCompleteMode AutoCompleteMode
		{
			get
			{
				return _autoCompleteMode;
			}
			set
			{
				// DisableSuggestMode runs first, then EnableSuggestMode, which only turns
				// autocomplete back on if the new mode is Suggest. Switching away from Suggest
				// therefore turns it off.
				if (_autoCompleteMode != value)
				{
					DisableSuggestMode();
					_autoCompleteMode = value;
					EnableSuggestMode();
				}
			}
		}

		// Text

		internal string Text
		{
			get
			{
				// The TextBox holds the text even in non-editable mode; SetTextInternal keeps
				// _textElement in step with it.
				return TextBoxControl.Text;
			}
			set
			{
				// With no panel, or while the panel is initializing, the text is only stored: no
				// events fire, no options are refreshed and nothing is committed.
				GaldaZoPanel ip = InputComponent.InputPanel;
				if (ip == null || ip.Initializing)
				{
					SetTextInternal(value);
					return;
				}
				// Options are refreshed before the comparison so that UpdateSelectedOption below
				// matches against the current items.
				EnsureOptionsRefreshed(false);
				if (Text != value)
				{
					SetTextInternal(value);
					// Setting TextChanged makes OnCommitChanges below record the new restore
					// point. Clearing TextUpdated lets UpdateText resync the text from the
					// selection.
					TextChanged = true;
					TextUpdated = false;
					InputComponent.RaiseTextChanged();
				}
				UpdateSelectedOption();
				// Non-editable text must equal an option's text. For example, without data mapping
				// and with options "Apple" and "Banana", setting "ap" selects "Apple" through the
				// prefix pass, and UpdateText replaces the text with "Apple". If nothing matches,
				// the text is cleared.
				if (!Editable)
					UpdateText(false, true);
				// A programmatic set always closes the drop-down and commits, but passes false so
				// ChangeCommitted is not raised.
				OnCommitChanges(false);
			}
		}

		// TextAlign

		internal HorizontalAlignment TextAlign
		{
			get
			{
				return _textAlign;
			}
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;
					ReapplyTheme();
				}
			}
		}

		// Options

		internal List<XInputOption> Options
		{
			get
			{
				return _options;
			}
		}

		// SelectedIndex

		internal int SelectedIndex
		{
			get
			{
				EnsureOptionsRefreshed(true);
				// The index is taken from InputComboBox.Items, not from _options, which skips
				// hidden and disabled items. With items A (hidden) and B, selecting B gives 1,
				// while its _options index is 0. The result is -1 when nothing is selected.
				return _selectedOption != null ? InputComboBox.Items.IndexOf(_selectedOption.InputComponent) : -1;
			}
		}

		// SelectedOption

		internal XInputOption SelectedOption
		{
			get
			{
				EnsureOptionsRefreshed(true);
				return _selectedOption;
			}
			set
			{
				_selectedOption = value;
			}
		}

		// HighlightedIndex

		internal int HighlightedIndex
		{
			get
			{
				// Refreshes without re-deriving the selection, so reading the highlight does not
				// move it.
				EnsureOptionsRefreshed(false);
				return _highlightedOption != null ? InputComboBox.Items.IndexOf(_highlightedOption.InputComponent) : -1;
			}
		}

		// HighlightedOption

		internal XInputOption HighlightedOption
		{
			get
			{
				EnsureOptionsRefreshed(false);
				return _highlightedOption;
			}
			set
			{
				// HighlightOption clears the old highlight and scrolls the new one into view when
				// the list is open; the event is raised only on an actual change.
				if (_highlightedOption != value)
				{
					HighlightOption(value, true);
					InputComboBox.RaiseHighlightedIndexChanged();
				}
			}
		}

		// MismatchValueErrorText

		internal string MismatchValueErrorText
		{
			get
			{
				return _mismatchValueErrorText;
			}
			set
			{
				_mismatchValueErrorText = value;
			}
		}

		// TextBoxControl

		internal TextBox TextBoxControl
		{
			get
			{
				return _textBoxElement.TextBox;
			}
		}

		// ReadOnly

		internal bool ReadOnly
		{
			get
			{
				return _textBoxElement.ReadOnly;
			}
			set
			{
				// Read-only disables the drop-down button and its hit test, so the mouse cannot
				// open the list. Keyboard paths check ReadOnly on their own.
				DropDownElement.Enabled = !value;
				DropDownElement.HitTestable = !value;
				_textBoxElement.ReadOnly = value;
			}
		}

		// CueBanner

		internal string CueBanner
		{
			get
			{
				return _textBoxElement.CueBanner;
			}
			set
			{
				_textBoxElement.CueBanner = value;
			}
		}

		// Size

		internal override int ElementHeight
		{
			get
			{
				// -1 reports that the height is automatic; the setter writes the dock panel
				// directly.
				return _dockPanel.AutoHeight ? -1 : _dockPanel.Height;
			}
			set
			{
				_dockPanel.Height = value;
			}
		}

		internal override int ElementWidth
		{
			get
			{
				return _dockPanel.AutoWidth ? -1 : _dockPanel.Width;
			}
			set
			{
				_dockPanel.Width = value;
			}
		}

		// Content

		internal override Element ContentElement
		{
			get
			{
				return _dockPanel;
			}
		}

		// Operations

		internal override XInputDropDownPane CreateDropDownPane()
		{
			return new XInputComboBoxPane(this);
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new ComboBoxPopupForm(this);
		}

		// Theme services

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Fills a dynamic style from the current hot, focus, enabled and dropped-down state.
			// It returns true after filling one of the six named styles and false for any other
			// name.
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet cs = inputStyle.ColorSet;
			InputDropDownElement dde = DropDownElement;
			switch (ds.Name)
			{
				#region BoxElement

				case "BoxElement":

					ds.Border = new Thickness(1, 1, 1, 1);
					if (IsEnabled == false)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxDisabledBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else
					{
						// The border turns hot while the box is hovered, focused or open.
						ds.BorderBrush = (_dockPanel.IsHot || HasFocus || IsDroppedDown) ? cs.GetBrush(StyleColor.BoxHotBorder) : cs.GetBrush(StyleColor.BoxBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					break;

				#endregion

				#region ComboTextBox

				case "ComboTextBox":
					if (IsEnabled == false)
					{
						ds.ForeColor = cs[StyleColor.BoxDisabledText];
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else
					{
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.BoxText]);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					break;

				#endregion

				#region ComboDropDown

				case "ComboDropDown":
					// While open, only the pressed background is set. When hot, a left border of
					// thickness 1 is added to set the button apart from the text. Otherwise the
					// style is left untouched.
					if (IsDroppedDown)
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					else if (dde.IsHot)
					{
						ds.Border = new Thickness(1, 0, 0, 0);
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
					}
					break;

				#endregion

				#region MenuDockPanel

				// Button look for the non-editable layout, applied in this order of precedence:
				// open, hot, enabled, disabled.
				case "MenuDockPanel":
					ds.Border = new Thickness(1, 1, 1, 1);
					if (IsDroppedDown)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonPressedBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					}
					else if (IsHot)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonHotBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
					}
					else if (IsEnabled)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
					}
					else
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonDisabledBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
					}
					break;

				#endregion

				#region NormalText

				case "NormalText":
					if (IsDroppedDown)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.ButtonPressedText]);
					else if (IsHot)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.ButtonHotText]);
					else if (IsEnabled)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.ButtonText]);
					else
						ds.ForeColor = cs[StyleColor.ButtonDisabledText];
					break;

				#endregion

				#region DropDownArrow

				// The arrow glyph is recolored by state, in this order of precedence: pressed,
				// disabled, hot, normal.
				case "DropDownArrow":
					StyleGlyphSet gs = inputStyle.GlyphSet;
					StyleColor glyphColor;
					if (IsDroppedDown)
						glyphColor = StyleColor.DropDownArrowPressed;
					else if (dde.IsEnabled != true)
						glyphColor = StyleColor.DropDownArrowDisabled;
					else if (dde.IsHot)
						glyphColor = StyleColor.DropDownArrowHot;
					else
						glyphColor = StyleColor.DropDownArrow;
					ds.BackImage = gs.GetColored(StyleGlyph.SmallArrowDown, cs[glyphColor], false);
					break;

				#endregion

				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// UpdateHW runs first, then styles are assigned according to the layout. Editable mode
		/// styles the box and the text box; non-editable mode uses the menu-button styles.
		/// Alignment maps Left to Near, Right to Far and anything else to Center.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();
			InputStyle inputStyle = xss.InputStyle;
			CustomStyle cs = InputComponent.Style;
			Style = cs.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
			if (Editable)
			{
				_dockPanel.Style = xss[XCoreStyles.BoxElement];
				Style s = cs.GetTextStyle(xss[XElementStyles.ComboTextBox], true);
				switch (_textAlign)
				{
					case HorizontalAlignment.Left:
						s.HorizontalAlignment = Alignment.Near;
						break;
					case HorizontalAlignment.Right:
						s.HorizontalAlignment = Alignment.Far;
						break;
					default:
						s.HorizontalAlignment = Alignment.Center;
						break;
				}
				_textBoxElement.Style = s;
				DropDownElement.Style = xss[XCoreStyles.SpreadContents];
				_dropDownCell.Style = xss[XElementStyles.ComboDropDown];
			}
			else
			{
				DropDownElement.Style = xss[XCoreStyles.SpreadContents];
				_dockPanel.Style = xss[XElementStyles.MenuDockPanel];
				_textCell.Style = xss[XElementStyles.MenuTextCell];
				Style s = cs.GetTextStyle(xss[XCoreStyles.NormalText], true);
				// HotkeyPrefix.None makes an '&' in option text draw literally instead of as a
				// mnemonic underline.
				s.HotkeyPrefix = HotkeyPrefix.None;
				switch (_textAlign)
				{
					case HorizontalAlignment.Left:
						s.HorizontalAlignment = Alignment.Near;
						break;
					case HorizontalAlignment.Right:
						s.HorizontalAlignment = Alignment.Far;
						break;
					default:
						s.HorizontalAlignment = Alignment.Center;
						break;
				}
				_textElement.Style = s;
				_dropDownCell.Style = xss[XElementStyles.MenuDropDownCell];
			}
			_arrowElement.Style = xss[XCoreStyles.DropDownArrow];
			// The arrow element is sized to the zoomed glyph size, inflated by the arrow style.
			_arrowElement.Size = _arrowElement.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
		}

		// Graphics

		internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			// Draws only in non-editable mode, over the text part. The width shrinks by the
			// drop-down cell's width; right-to-left layout also shifts the rectangle by that
			// width. The result is then inset by 2 on each side. For example, a 100-wide panel
			// with a 20-wide cell gives 80, then 76.
			if (Editable == false)
			{
				Rectangle r = panel.GetBounds(_dockPanel);
				r.Width -= _dropDownCell.Width;
				if (Rtl == true)
					r.Offset(_dropDownCell.Width, 0);
				r.Inflate(-2, -2);
				ControlPaint.DrawFocusRectangle(g, r, Color.Black, Color.White);
			}
		}

		// Input

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			if (_textBoxElement != null) // Not during initialization
			{
				// The Disabled flag was set before exactly when the element is now enabled, so
				// equality means the enabled state flipped and a repaint is needed.
				if (Enabled == ((oldFlags & Element.ElementFlags.Disabled) != 0))
					Invalidate();
			}
		}

		// Input services

		internal override void OnHotChanged()
		{
			Invalidate();
		}

		internal override void OnDroppingDown()
		{
			base.OnDroppingDown();
			// Options are refreshed before the list opens, without re-deriving the selection.
			EnsureOptionsRefreshed(false);
		}

		internal override void OnDroppedDown()
		{
			base.OnDroppedDown();
			// Records the opening time in UTC ticks, exposed through DeadMouseEnterTime.
			_deadMouseEnterTime = DateTime.UtcNow.Ticks;
			PauseSuggestMode();
			UpdateSelectedOption();
			// Suggest autocomplete stays paused until OnCloseUp. The text is fully selected unless
			// the list was opened by Alt+Down, which sets FromKeyboard, or the box is read-only.
			if (FromKeyboard == false && ReadOnly == false)
				_textBoxElement.SelectAll();
		}

		internal override void OnCloseUp()
		{
			base.OnCloseUp();
			ResumeSuggestMode();
		}

		internal override void OnPostChanges(Element clickedElement)
		{
			// A clicked option counts only if it is in the current option list. Passing
			// validate=true defers the commit to RaiseValidation.
			XInputOption option = clickedElement as XInputOption;
			if (option != null && _options.IndexOf(option) >= 0)
				SetSelectedOption(option, false, true);
		}

		// Validation

		private void RaiseValidation(bool commit, bool cancel)
		{
			// Validated is set before the Validating event so handlers see it. The cancel argument
			// pre-sets CancelEventArgs.Cancel; for example, Enter passes true on a mismatch.
			Validated = true;
			CancelEventArgs ce = new CancelEventArgs(cancel);
			InputComponent.RaiseValidating(ce);
			// A canceled validation leaves Validated false and raises neither a commit nor
			// Validated.
			if (ce.Cancel)
			{
				Validated = false;
				return;
			}
			// Committing closes the list and raises ChangeCommitted if the text changed; the text
			// is then fully selected.
			if (commit)
			{
				OnCommitChanges(true);
				_textBoxElement.SelectAll();
			}
			InputComponent.RaiseValidated(EventArgs.Empty);
		}

		private void ClearMismatchError()
		{
			if (ErrorTextShowing == true)
				ErrorText = string.Empty;
		}

		private bool CheckMismatch()
		{
			// Any previous mismatch message is cleared first, so a valid result leaves no stale
			// error.
			ClearMismatchError();
			bool isValid = true;
			// Checked only for editable boxes with data mapping. Empty text counts as valid; any
			// other text must equal some option's text, ignoring case.
			if (Editable == true && InputComboBox.UseDataMapping == true)
			{
				string txt = TextBoxControl.Text;
				if (string.IsNullOrEmpty(txt) == false)
				{
					isValid = false;
					for (int i = 0; i < _options.Count; ++i)
					{
						if (string.Compare(_options[i].Text, txt, true) == 0)
						{
							isValid = true;
							break;
						}
					}
				}
				if (isValid == false)
				{
					// A message containing {0} gets the typed text. For example, "Bad: {0}" with
					// "xyz" becomes "Bad: xyz".
					bool hasIndex = (_mismatchValueErrorText.IndexOf("{0}") >= 0);
					if (hasIndex == true)
						ErrorText = string.Format(CultureInfo.CurrentCulture, _mismatchValueErrorText, txt);
					else
						ErrorText = _mismatchValueErrorText;
					ErrorTextShowing = true;
				}
			}
			return isValid;
		}

		internal void OnCommitChanges(bool fireEvent)
		{
			// Every call closes the list and clears typed keys, whether or not anything changed.
			IsDroppedDown = false;
			if (TextChanged)
			{
				TextChanged = false;
				if (InputComboBox.UseDataMapping == true)
					InputComboBox.UpdatePreviousValue();
				// The committed text becomes the restore point used by OnCancelChanges.
				_previousText = TextBoxControl.Text;
				if (fireEvent == true)
					InputComponent.RaiseChangeCommitted();
			}
			ClearTypedKeys();
		}

		internal override void OnCancelChanges()
		{
			ClearMismatchError();
			if (TextChanged == true)
			{
				// With data mapping, InputComboBox restores its own previous value. Otherwise the
				// text returns to _previousText and the selection is re-derived from it.
				if (InputComboBox.UseDataMapping == true)
				{
					InputComboBox.RestorePreviousValue();
				}
				else
				{
					if (TextBoxControl.Text != _previousText)
					{
						SetTextInternal(_previousText);
						InputComponent.RaiseTextChanged();
					}
					UpdateSelectedOption();
				}
				TextChanged = false;
				// TextUpdated true stops a later UpdateText from overwriting the restored text.
				TextUpdated = true;
				InputComponent.RaiseChangeCanceled();
				_textBoxElement.SelectAll();
				// After a failed validation, validation is raised again with no commit and no
				// cancel preset, so Validated state reflects the restored text.
				if (ValidationFailed)
					RaiseValidation(false, false);
			}
			ClearTypedKeys();
		}

		public override void OnValidating(CancelEventArgs e)
		{
			// Work is done only when the text changed or the last validation failed; otherwise
			// Validated just stays true.
			Validated = true;
			if (TextChanged == true || ValidationFailed == true)
			{
				if (Editable == true)
				{
					// A mismatch sets Cancel before the base raises its event, so handlers see the
					// rejection.
					if (CheckMismatch() == false)
						e.Cancel = true;
				}
				// ValidationFailed is cleared before the base call and set again below if the
				// result is canceled, so it always describes the latest attempt.
				ValidationFailed = false;
				base.OnValidating(e);
				if (e.Cancel == true)
				{
					ValidationFailed = true;
					Validated = false;
					return;
				}
				if (TextChanged == true)
					OnCommitChanges(true);
			}
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Enter and Escape are claimed only while the list is open or an uncommitted edit is
			// pending; otherwise the base decides.
			if (IsDroppedDown == true || TextChanged == true)
			{
				if (keyData == Keys.Enter || keyData == Keys.Escape)
					return true;
			}
			// Up and Down are claimed in writable non-editable mode, where they move the
			// selection.
			if (ReadOnly == false && Editable == false)
			{
				if (keyData == Keys.Up || keyData == Keys.Down)
					return true;
			}
			return base.IsInputKey(keyData);
		}

		public override void OnGotFocus(EventArgs e)
		{
			if (Editable == false)
				DropDownElement.IsHot = true;
			base.OnGotFocus(e);
			// While closing up, or while the popup moves focus internally, the restore point is
			// kept and no GotFocus event is raised.
			if (ClosingUp == false)
			{
				if ((PopupForm == null || PopupForm.InternalFocusMovement == false))
				{
					ClearTypedKeys();
					if (InputComboBox.UseDataMapping == true)
						InputComboBox.UpdatePreviousValue();
					_previousText = TextBoxControl.Text;
					EnsureOptionsRefreshed(true);
					// A pending focus on the panel suppresses the GotFocus event.
					GaldaZoPanel ip = HostControl as GaldaZoPanel;
					if (ip == null || ip.PendingFocus == false)
						InputComponent.RaiseGotFocus();
				}
			}
			// Focus is passed on to the hosted TextBox whenever it is visible.
			if (_textBoxElement.Visible)
				_textBoxElement.TextBox.Focus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			if (Editable == false)
				DropDownElement.IsHot = false;
			// Popup-internal focus moves do not raise LostFocus.
			if (PopupForm == null || PopupForm.InternalFocusMovement == false)
				InputComponent.RaiseLostFocus();
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// In editable mode, keys arrive through the TextBox handlers instead, so these element
			// handlers act only in non-editable mode.
			if (Editable == false)
			{
				InputComponent.RaiseKeyDown(e);
				if (e.Handled == false)
					ProcessKeyDown(e);
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			if (Editable == false)
				InputComponent.RaiseKeyUp(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			if (Editable == false)
			{
				InputComponent.RaiseKeyPress(e);
				if (e.Handled == false)
					ProcessKeyPress(e);
			}
		}

		internal override bool HandleMouseWheel(MouseEventArgs e)
		{
			// A negative delta moves to the next option and a positive one to the previous. The
			// result tells whether a move was attempted; zero returns false.
			if (e.Delta < 0)
				return NextOption();
			if (e.Delta > 0)
				return PreviousOption();
			return false;
		}

		internal override Control GetFocusableControl()
		{
			return Editable ? TextBoxControl : null;
		}

		internal XInputComboBoxPane ComboBoxPane
		{
			get
			{
				return (XInputComboBoxPane)DropDownPane;
			}
		}

		private ComboBoxPopupForm ComboBoxPopupForm
		{
			get
			{
				return (ComboBoxPopupForm)PopupForm;
			}
		}

		private InputComboBox InputComboBox
		{
			get
			{
				return (InputComboBox)InputComponent;
			}
		}

		internal long DeadMouseEnterTime
		{
			get
			{
				return _deadMouseEnterTime;
			}
			set
			{
				_deadMouseEnterTime = value;
			}
		}

		private void UpdateSuggestMode()
		{
			TextBox tb = _textBoxElement.TextBox;
			// Autocomplete is active only when enabled by mode, not paused by an open list, and
			// the TextBox has a parent. The settings are touched only when that result changes.
			bool value = SuggestEnabled && SuggestPaused == false && tb.Parent != null;
			if (value != SuggestActive)
			{
				if (value)
				{
					SuggestActive = true;
					// The custom source is assigned before the mode is set to Suggest. On disable,
					// the mode is turned off before the source is cleared.
					tb.AutoCompleteCustomSource = _acsc;
					tb.AutoCompleteSource = AutoCompleteSource.CustomSource;
					tb.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
				}
				else
				{
					SuggestActive = false;
					tb.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
					tb.AutoCompleteSource = AutoCompleteSource.None;
					tb.AutoCompleteCustomSource = null;
				}
			}
		}

		private void PauseSuggestMode()
		{
			// Pause/Resume and Enable/Disable are independent flags; UpdateSuggestMode needs both
			// to allow it.
			if (SuggestPaused == false)
			{
				SuggestPaused = true;
				UpdateSuggestMode();
			}
		}

		private void ResumeSuggestMode()
		{
			if (SuggestPaused)
			{
				SuggestPaused = false;
				UpdateSuggestMode();
			}
		}

		private void EnableSuggestMode()
		{
			if (SuggestEnabled == false && _autoCompleteMode == InputAutoCompleteMode.Suggest)
			{
				SuggestEnabled = true;
				UpdateSuggestMode();
			}
		}

		private void DisableSuggestMode()
		{
			if (SuggestEnabled)
			{
				SuggestEnabled = false;
				UpdateSuggestMode();
			}
		}

		internal void SetTextInternal(string text)
		{
			ClearMismatchError();
			// InternalTextChange makes TextBox_TextChanged ignore this write, so callers set
			// TextChanged and raise events themselves.
			InternalTextChange = true;
			TextBoxControl.Text = text;
			_textElement.Text = text;
			InternalTextChange = false;
		}

		internal void EnsureOptionsRefreshed(bool updateSelectedOption)
		{
			// InRefreshOptions makes nested calls made during the refresh return at once.
			// OptionsRefreshed limits the rebuild to once until it is cleared.
			if (InRefreshOptions == false && OptionsRefreshed == false)
			{
				InRefreshOptions = true;
				GaldaZoPanel panel = InputComponent.InputPanel;
				// Nothing is rebuilt without a panel, during initialization or in design mode, but
				// the guard is still reset and typed keys are cleared.
				if (panel != null && panel.Initializing == false && panel.InDesignMode == false)
				{
					InputComboBox.UpdateItems();
					// The flag is checked again after UpdateItems, so RefreshOptions runs only if
					// it is still unset.
					if (OptionsRefreshed == false)
						RefreshOptions();
					if (updateSelectedOption == true)
						UpdateSelectedOption();
					panel.Invalidate();
				}
				InRefreshOptions = false;
				ClearTypedKeys();
			}
		}

		internal void RefreshOptions()
		{
			// _firstElement and _lastElement span every visible pane element, group headers
			// included, and are used for list heights. _options keeps only visible, enabled
			// XInputOption elements.
			_firstElement = null;
			_lastElement = null;
			_options.Clear();
			DisableSuggestMode();
			_acsc.Clear();
			// Suggest mode is disabled above while _acsc is rebuilt, then re-enabled below.
			foreach (XInputElement inputElement in ComboBoxPane.GetElements())
			{
				if (inputElement.Visible)
				{
					if (_firstElement == null)
						_firstElement = inputElement;
					_lastElement = inputElement;
					if (inputElement.Enabled == true)
					{
						XInputOption option = inputElement as XInputOption;
						if (option != null)
						{
							_options.Add(option);
							_acsc.Add(option.Text);
						}
					}
				}
			}
			EnableSuggestMode();
			OptionsRefreshed = true;
		}

		internal void SetSelectedOption(XInputOption option, bool commitChanges)
		{
			SetSelectedOption(option, commitChanges, false);
		}

		internal void SetSelectedOption(XInputOption option, bool commitChanges, bool validate)
		{
			// Typed keys survive only during AutoSearchNonEditable, which sets AutoSearching
			// around this call.
			EnsureOptionsRefreshed(false);
			if (AutoSearching == false)
				ClearTypedKeys();
			if (_selectedOption != option)
			{
				InputComboBox cb = InputComboBox;
				// While the list is open, the highlight follows the new selection.
				if (IsDroppedDown == true && _highlightedOption != option)
				{
					if (_highlightedOption != null)
						_highlightedOption.SetHighlighted(false);
					HighlightOption(option, true);
					cb.RaiseHighlightedIndexChanged();
				}
				_selectedOption = option;
				TextUpdated = false;
				// With validate set, the commit is left to RaiseValidation, so it is not done
				// twice. Events follow in this order: text changed, selected index, selected
				// value, manager position, validation.
				UpdateText(commitChanges && !validate, true);
				cb.RaiseSelectedIndexChanged();
				cb.RaiseSelectedValueChanged();
				cb.UpdateManagerPosition();
				if (validate)
					RaiseValidation(true, false);
			}
			else
			{
				// If the option is already selected, only the text is resynced; validation runs
				// only if there is an uncommitted change.
				string text = (option != null) ? option.Text : string.Empty;
				if (TextBoxControl.Text != text)
				{
					TextUpdated = false;
					UpdateText(commitChanges && validate == false, true);
				}
				if (validate && TextChanged)
					RaiseValidation(true, false);
			}
		}

		internal void UpdateSelectedOption()
		{
			// Derives the selection from the current text and raises change events only for what
			// actually changed.
			XInputOption oldOption = _selectedOption;
			XInputOption oldHighlighted = _highlightedOption;
			if (oldHighlighted != null)
			{
				oldHighlighted.SetHighlighted(false);
				_highlightedOption = null;
			}
			string text = TextBoxControl.Text;
			InputComboBox cb = InputComboBox;
			// With data mapping, only an exact match selects. Empty text clears the selection.
			// Unknown text keeps the old selection and re-highlights it.
			if (cb.UseDataMapping == true)
			{
				if (string.IsNullOrEmpty(text))
				{
					_selectedOption = null;
				}
				else
				{
					bool known = false;
					foreach (XInputOption option in _options)
					{
						if (option.Text == text)
						{
							known = true;
							HighlightOption(option, true);
							_selectedOption = option;
							break;
						}
					}
					// The old selection was cleared of its highlight above, so it is highlighted
					// again here.
					if (known == false && _selectedOption != null)
						HighlightOption(_selectedOption, true);
				}
			}
			else
			{
				_selectedOption = null;
				if (string.IsNullOrEmpty(text) == false)
				{
					foreach (XInputOption option in _options)
					{
						if (option.Text == text)
						{
							HighlightOption(option, true);
							_selectedOption = option;
							break;
						}
					}
					// Without data mapping there are three passes, and the first hit wins. Exact
					// match comes first, then an equal-length match ignoring case, then a prefix
					// match ignoring case. For example, "APPLE" matches "apple" in the second
					// pass, and "app" matches the first option starting with it.
					if (_selectedOption == null)
					{
						int textLength = text.Length;
						foreach (XInputOption option in _options)
						{
							if (option.Text.Length == textLength && string.Compare(option.Text, 0, text, 0, textLength, true) == 0)
							{
								HighlightOption(option, true);
								_selectedOption = option;
								break;
							}
						}
						if (_selectedOption == null)
						{
							foreach (XInputOption option in _options)
							{
								if (string.Compare(option.Text, 0, text, 0, textLength, true) == 0)
								{
									HighlightOption(option, true);
									_selectedOption = option;
									break;
								}
							}
						}
					}
				}
			}
			// The old values were captured at entry, so events fire only on a real change.
			if (_highlightedOption != oldHighlighted)
				cb.RaiseHighlightedIndexChanged();
			if (oldOption != _selectedOption)
			{
				cb.RaiseSelectedIndexChanged();
				cb.RaiseSelectedValueChanged();
				cb.UpdateManagerPosition();
			}
		}

		/// <summary>
		/// Moves the highlight flag, scrolling the option into view only when the list is open and
		/// asked to.
		/// </summary>
		internal void HighlightOption(XInputOption option, bool scrollIntoView)
		{
			if (_highlightedOption != null)
				_highlightedOption.SetHighlighted(false);
			_highlightedOption = option;
			if (option != null)
			{
				if (IsDroppedDown && scrollIntoView == true)
				{
					ScrollablePanel panel = ComboBoxPane.ScrollablePanel;
					Rectangle r = option.GetBounds(panel);
					ElementList list = ComboBoxPane.GetElements();
					int index = list.IndexOf(option);
					// Only the nearest visible element above is examined. If it is a group header,
					// its bounds are joined to the option's so the header scrolls into view as
					// well.
					while (index > 0)
					{
						--index;
						Element e = list[index];
						if (e.Visible == true)
						{
							if (e is XInputGroupHeader)
							{
								r = Rectangle.Union(r, e.GetBounds(panel));
								break;
							}
							break;
						}
					}
					panel.ScrollIntoView(r);
				}
				option.SetHighlighted(true);
			}
		}

		private void UpdateText(bool commitChanges, bool forced)
		{
			// TextUpdated makes the sync happen once until it is cleared; the commit below runs
			// regardless.
			if (TextUpdated == false)
			{
				TextUpdated = true;
				if (_selectedOption != null)
				{
					string text = _selectedOption.Text;
					if (TextBoxControl.Text != text)
					{
						SetTextInternal(text);
						TextChanged = true;
						InputComponent.RaiseTextChanged();
					}
				}
				else
				{
					// With no selection, the text is cleared only when forced. Enter passes false,
					// so free typed text survives.
					if (forced && TextBoxControl.Text != string.Empty)
					{
						SetTextInternal(string.Empty);
						TextChanged = true;
						InputComponent.RaiseTextChanged();
					}
				}
			}
			if (commitChanges)
				OnCommitChanges(true);
		}

		internal void ClearTypedKeys()
		{
			_typedKeys = string.Empty;
		}

		private XInputOption FindOption(string text, bool startFromCursor)
		{
			if (string.IsNullOrEmpty(text) == false)
			{
				EnsureOptionsRefreshed(true);
				int startIndex = 0;
				// The search starts at the selected option itself, inclusive. With "Ant", "Bee"
				// and "Bear" and "Bee" selected, the prefix "Be" returns "Bee".
				if (startFromCursor == true && _selectedOption != null)
					startIndex = _options.IndexOf(_selectedOption);
				for (int i = startIndex; i < _options.Count; ++i)
				{
					XInputOption option = _options[i];
					if (string.Compare(option.Text, 0, text, 0, text.Length, true) == 0)
						return option;
				}
			}
			return null;
		}

		private bool AutoSearch()
		{
			string text = TextBoxControl.Text;
			// Search from the current selection first, then from the top, so a later match is
			// preferred over wrapping.
			XInputOption option = FindOption(text, true);
			if (option == null)
				option = FindOption(text, false);
			if (option != null)
			{
				int selectionStart = text.Length;
				SetSelectedOption(option, false);
				// Selecting the option rewrote the text to its full form, so the untyped tail is
				// selected. For example, typed "Ba" with option "Banana" selects "nana", starting
				// at index 2 with length 4.
				TextBoxControl.Select(selectionStart, TextBoxControl.Text.Length - selectionStart);
				return true;
			}
			return false;
		}

		private void AutoSearchNonEditable(string text)
		{
			XInputOption option = FindOption(text, false);
			if (option != null)
			{
				_typedKeys = text;
				// AutoSearching stops SetSelectedOption from clearing the prefix just stored. The
				// prefix is stored only when an option matches, so a key that matches nothing is
				// dropped.
				AutoSearching = true;
				SetSelectedOption(option, false);
				AutoSearching = false;
				// In Suggest mode a successful search also opens the list.
				if (_autoCompleteMode == InputAutoCompleteMode.Suggest)
					IsDroppedDown = true;
				_deadMouseEnterTime = DateTime.UtcNow.Ticks;
			}
		}

		internal int GetPreferableItemListHeight()
		{
			XView view = PopupForm.XView;
			if (_firstElement != null && _lastElement != null)
			{
				int top = view.GetBounds(_firstElement).Top;
				int bottom;
				// With more options than the maximum, the height runs from the first visible
				// element to the bottom of option number max. For example, with max 8 and 20
				// options it ends at the 8th option; otherwise it ends at the last visible
				// element.
				if (_maxDropDownItems > 0 && _maxDropDownItems < _options.Count)
					bottom = view.GetBounds(_options[_maxDropDownItems - 1]).Bottom;
				else
					bottom = view.GetBounds(_lastElement).Bottom;
				return bottom - top;
			}
			return 0;
		}

		internal int GetMaxItemListHeight()
		{
			XView view = PopupForm.XView;
			if (_firstElement != null && _lastElement != null)
			{
				int top = view.GetBounds(_firstElement).Top;
				int bottom = view.GetBounds(_lastElement).Bottom;
				return bottom - top;
			}
			return 0;
		}

		internal XInputOption MoveHighlight(XInputOption option, int direction)
		{
			bool moved = false;
			if (_options.Count > 0)
			{
				// The step is applied within _options. If it falls out of range, the same option
				// is simply highlighted again. Moving goes through the HighlightedOption setter,
				// which raises HighlightedIndexChanged.
				int index = _options.IndexOf(option) + direction;
				if (index >= 0 && index < _options.Count)
				{
					option = (XInputOption)_options[index];
					HighlightedOption = option;
					moved = true;
				}
			}
			// No move happened, so the same option is simply highlighted again.
			if (moved == false)
				option.SetHighlighted(true);
			return option;
		}

		internal void FirstOption()
		{
			EnsureOptionsRefreshed(false);
			if (ReadOnly == false && _options.Count > 0)
			{
				SetSelectedOption((XInputOption)_options[0], false);
				_textBoxElement.SelectAll();
				_deadMouseEnterTime = DateTime.UtcNow.Ticks;
			}
		}

		internal void LastOption()
		{
			EnsureOptionsRefreshed(false);
			if (ReadOnly == false && _options.Count > 0)
			{
				SetSelectedOption((XInputOption)_options[_options.Count - 1], false);
				_textBoxElement.SelectAll();
				_deadMouseEnterTime = DateTime.UtcNow.Ticks;
			}
		}

		internal bool NextOption()
		{
			bool modified = false;
			EnsureOptionsRefreshed(true);
			if (ReadOnly == false && _options.Count > 0)
			{
				int index = 0;
				// While the list is open, navigation starts from the highlight; otherwise from the
				// selection. With neither, it starts at the first option.
				XInputOption option = (IsDroppedDown == true) ? _highlightedOption : _selectedOption;
				if (option != null)
				{
					int i = _options.IndexOf(option) + 1;
					// At the end the index is clamped. With 5 options and index 4, i is 5 and the
					// index stays 4; the method still returns true.
					if (i < _options.Count)
						index = i;
					else if (i == _options.Count)
						index = _options.Count - 1;
				}
				SetSelectedOption((XInputOption)_options[index], false);
				_textBoxElement.SelectAll();
				_deadMouseEnterTime = DateTime.UtcNow.Ticks;
				modified = true;
			}
			return modified;
		}

		internal bool PreviousOption()
		{
			bool modified = false;
			EnsureOptionsRefreshed(true);
			if (ReadOnly == false && _options.Count > 0)
			{
				int index = 0;
				XInputOption option = (IsDroppedDown == true) ? _highlightedOption : _selectedOption;
				if (option != null)
				{
					// Before the first option, the index clamps to 0.
					int i = _options.IndexOf(option) - 1;
					if (i >= 0)
						index = i;
				}
				SetSelectedOption(_options[index], false);
				_textBoxElement.SelectAll();
				_deadMouseEnterTime = DateTime.UtcNow.Ticks;
				modified = true;
			}
			return modified;
		}

		internal void NextPage()
		{
			EnsureOptionsRefreshed(true);
			if (ReadOnly == false && _options.Count > 0)
			{
				int index = 0;
				XInputOption option = (IsDroppedDown == true) ? _highlightedOption : _selectedOption;
				if (option != null)
				{
					// Moves by _maxDropDownItems and clamps to the last option. With 8 and 10
					// options, index 3 gives 11, clamped to 9.
					int i = _options.IndexOf(option) + _maxDropDownItems;
					if (i < _options.Count)
						index = i;
					else if (i >= _options.Count)
						index = _options.Count - 1;
				}
				SetSelectedOption((XInputOption)_options[index], false);
				_textBoxElement.SelectAll();
				_deadMouseEnterTime = DateTime.UtcNow.Ticks;
			}
		}

		internal void PreviousPage()
		{
			EnsureOptionsRefreshed(true);
			if (ReadOnly == false && _options.Count > 0)
			{
				int index = 0;
				XInputOption option = (IsDroppedDown == true) ? _highlightedOption : _selectedOption;
				if (option != null)
				{
					int i = _options.IndexOf(option) - _maxDropDownItems;
					if (i >= 0)
						index = i;
				}
				SetSelectedOption((XInputOption)_options[index], false);
				_textBoxElement.SelectAll();
				_deadMouseEnterTime = DateTime.UtcNow.Ticks;
			}
		}

		internal void ProcessKeyDown(KeyEventArgs e)
		{
			// Only unmodified keys and Alt+Up or Alt+Down are handled; cases that return leave
			// e.Handled untouched.
			if (e.Modifiers == Keys.None)
			{
				switch (e.KeyCode)
				{
					case Keys.Enter:
						// Enter first syncs the text to the selection without clearing free text.
						// It closes quietly if nothing changed; otherwise it validates and
						// commits, with the mismatch result as the initial cancel.
						UpdateText(false, false);
						if (TextChanged == false)
						{
							IsDroppedDown = false;
							ClearTypedKeys();
						}
						else
							RaiseValidation(true, CheckMismatch() == false);
						break;
					case Keys.Escape:
						IsDroppedDown = false;
						OnCancelChanges();
						break;
					case Keys.Up:
						PreviousOption();
						break;
					case Keys.Down:
						NextOption();
						break;
					case Keys.PageUp:
						PreviousPage();
						break;
					case Keys.PageDown:
						NextPage();
						break;
					case Keys.Home:
						// In editable mode Home and End are left to the TextBox caret.
						if (Editable == false)
						{
							FirstOption();
							e.Handled = true;
						}
						return;
					case Keys.End:
						if (Editable == false)
						{
							LastOption();
							e.Handled = true;
						}
						return;
					case Keys.F4:
						if (ReadOnly)
							return;
						// F4 toggles the list unless read-only.
						IsDroppedDown = !IsDroppedDown;
						break;
					default:
						return;
				}
				e.Handled = true;
			}
			else
			{
				if (e.Modifiers == Keys.Alt)
				{
					if (IsDroppedDown)
					{
						if (e.KeyCode == Keys.Up)
						{
							IsDroppedDown = false;
							e.Handled = true;
						}
					}
					else
					{
						if (e.KeyCode == Keys.Down && ReadOnly == false)
						{
							// FromKeyboard is set only around the open, so OnDroppedDown skips its
							// select-all.
							FromKeyboard = true;
							IsDroppedDown = true;
							FromKeyboard = false;
							e.Handled = true;
						}
					}
				}
			}
		}

		internal void ProcessKeyPress(KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case (char)Keys.Back:
					// In non-editable mode Backspace trims the search prefix. An empty prefix
					// jumps to the first option; otherwise the shorter prefix is searched again.
					if (ReadOnly == false && Editable == false && _typedKeys.Length > 0)
					{
						_typedKeys = _typedKeys.Substring(0, _typedKeys.Length - 1);
						if (_typedKeys.Length == 0)
							FirstOption();
						else
							AutoSearchNonEditable(_typedKeys);
						e.Handled = true;
					}
					break;
				case '\u263B':
					e.Handled = true;
					return;
				default:
					if (ReadOnly == false)
					{
						// Space with no prefix opens the list; once a prefix exists, space is
						// searched as a character.
						if (e.KeyChar == ' ' && Editable == false && _typedKeys.Length == 0)
						{
							if (IsDroppedDown == false)
								IsDroppedDown = true;
							e.Handled = true;
						}
						else if (e.KeyChar >= ' ')
						{
							if (Editable == true)
							{
								// In editable mode the selected tail is deleted silently, so the
								// inserted character's TextChanged sees only the typed text.
								// AutoSearching then asks that handler to complete it in Append
								// mode.
								InternalTextChange = true;
								TextBoxControl.SelectedText = string.Empty;
								InternalTextChange = false;
								AutoSearching = (_autoCompleteMode == InputAutoCompleteMode.Append);
							}
							else
							{
								// The character is not inserted; it extends the search prefix
								// instead.
								AutoSearchNonEditable(_typedKeys + e.KeyChar);
								e.Handled = true;
							}
						}
					}
					break;
			}
		}

		private void TextBox_Click(object sender, EventArgs e)
		{
			InputComponent.RaiseClick(true);
		}

		private void TextBox_DoubleClick(object sender, EventArgs e)
		{
			InputComponent.RaiseDoubleClick(true);
		}

		private void TextBox_ParentChanged(object sender, EventArgs e)
		{
			UpdateSuggestMode();
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			if (InternalTextChange == false)
			{
				// When completion finds an option, SetSelectedOption has already updated the text,
				// selection and events, so they are not repeated.
				bool foundSuggestion = false;
				if (AutoSearching)
				{
					AutoSearching = false;
					foundSuggestion = AutoSearch();
				}
				if (foundSuggestion == false)
				{
					InputComponent.RaiseTextChanged();
					UpdateSelectedOption();
					TextUpdated = false;
				}
				// The non-editable text cell mirrors the box, and the edit is marked as pending
				// commit.
				_textElement.Text = TextBoxControl.Text;
				TextChanged = true;
			}
		}

		private void TextBox_GotFocus(object sender, EventArgs e)
		{
			if (InGotFocus)
				return;
			// Close-up and popup-internal focus moves are not treated as gaining focus. When
			// FocusNotValidatedElementIfNecessary returns true, nothing else is done.
			if (ClosingUp || (PopupForm != null && PopupForm.InternalFocusMovement))
				return;
			if (FocusNotValidatedElementIfNecessary())
				return;
			HasFocus = true;
			OnHotChanged();
			if (InFocusIfAvailable || IsDroppedDown)
				JustFocused = false;
			else
			{
				// On a mouse-driven focus, select-all is deferred to TextBox_MouseUp through
				// JustFocused; keyboard focus selects everything at once.
				if (InputUtil.IsMouseDownInControl(_textBoxElement.TextBox) == true)
					JustFocused = true;
				else
					_textBoxElement.TextBox.SelectAll();
			}
		}

		private void TextBox_LostFocus(object sender, EventArgs e)
		{
			if (ClosingUp || (PopupForm != null && PopupForm.InternalFocusMovement))
				return;
			bool raiseLostFocus = false;
			// No active form means the application lost activation, so the popup closes without
			// activating and LostFocus is raised here.
			if (Form.ActiveForm == null)
			{
				if (IsDroppedDown)
					PopupForm.ClosePopupWithoutActivation();
				raiseLostFocus = true;
			}
			// Collapses the selection to the start when focus leaves.
			_textBoxElement.TextBox.Select(0, 0);
			if (HasFocus)
			{
				HasFocus = false;
				OnHotChanged();
				if (raiseLostFocus)
					InputComponent.RaiseLostFocus();
			}
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			InputComponent.RaiseKeyDown(e);
			if (e.Handled == false)
			{
				// A plain Delete with no selection selects the next character first. With the
				// caret at 2 in "abcd", 'c' is selected.
				if (Editable == true && e.KeyData == Keys.Delete)
				{
					TextBox tb = TextBoxControl;
					if (tb.SelectionLength == 0 && tb.SelectionStart < tb.Text.Length)
						tb.Select(tb.SelectionStart, 1);
				}
				ProcessKeyDown(e);
			}
		}

		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
			if (e.Handled == false)
			{
				ProcessKeyPress(e);
				// Enter and Escape are always marked handled after processing, so the TextBox does
				// not act on them itself.
				if (e.KeyChar == (char)Keys.Enter || e.KeyChar == (char)Keys.Escape)
					e.Handled = true;
			}
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);
		}

		internal void TextBox_MouseWheel(object sender, MouseEventArgs e)
		{
			ComboBoxPopupForm pf = ComboBoxPopupForm;
			if (pf != null && pf.Visible == true && _options.Count > 0)
			{
				// Scrolls the open list without changing the selection. A negative delta gives -20
				// and a positive one 20; with Ctrl held it is multiplied by _maxDropDownItems,
				// giving 160 at the default 8.
				int wheelStep = (e.Delta < 0 ? -20 : 20);
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
					wheelStep *= _maxDropDownItems;
				ScrollablePanel panel = ComboBoxPane.ScrollablePanel;
				panel.ScrollPosition = new Point(0, panel.ScrollPosition.Y + wheelStep);
			}
		}

		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			RaisePanelMouseDown(e, TextBoxControl);
		}

		private void TextBox_MouseMove(object sender, MouseEventArgs e)
		{
			RaisePanelMouseMove(e, TextBoxControl);
		}

		private void TextBox_MouseUp(object sender, MouseEventArgs e)
		{
			RaisePanelMouseUp(e, TextBoxControl);
			// Completes the select-all deferred by TextBox_GotFocus, for left clicks only; the
			// flag is always reset.
			if (e.Button == MouseButtons.Left && JustFocused == true)
				_textBoxElement.TextBox.SelectAll();
			JustFocused = false;
		}

		#region Fields

		//
		// Sub-elements of combo box
		//

		private DockPanel _dockPanel;
		/// <summary>
		/// Root of the non-editable layout only.
		/// </summary>
		private DockPanel _dockPanel2;
		private InputTextBoxElement _textBoxElement;
		/// <summary>
		/// Holds _textElement; attached only in the non-editable layout.
		/// </summary>
		private RowPanel _textCell;
		private TextElement _textElement;
		private RowPanel _dropDownCell;
		private RowPanel _arrowElement;

		//
		// Properties
		//

		private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
		/// <summary>
		/// Besides limiting visible rows, it is the page step and the Ctrl-wheel multiplier.
		/// </summary>
		private int _maxDropDownItems = 8;
		/// <summary>
		/// Append is the default mode, which enables inline completion while typing.
		/// </summary>
		private InputAutoCompleteMode _autoCompleteMode = InputAutoCompleteMode.Append;

		//
		// Dynamic elements
		//

		private List<XInputOption> _options = new List<XInputOption>();
		/// <summary>
		/// Mirrors the option texts for the TextBox suggest list and is rebuilt by RefreshOptions.
		/// </summary>
		private AutoCompleteStringCollection _acsc = new AutoCompleteStringCollection();
		/// <summary>
		/// Restore point for Escape; null until the first focus or commit.
		/// </summary>
		private string _previousText = null;
		private XInputOption _selectedOption;
		/// <summary>
		/// Can differ from _selectedOption while the list is open and Up, Down or the mouse moves
		/// the highlight.
		/// </summary>
		private XInputOption _highlightedOption;
		/// <summary>
		/// Includes non-option elements such as headers; used only for list height.
		/// </summary>
		private Element _firstElement;
		private Element _lastElement;

		//
		// Editing
		//

		private string _mismatchValueErrorText;
		/// <summary>
		/// Incremental-search prefix for non-editable mode, cleared by most selection changes.
		/// </summary>
		private string _typedKeys = string.Empty;
		/// <summary>
		/// UTC ticks recorded when the list opens or the keyboard changes the selection.
		/// </summary>
		private long _deadMouseEnterTime;

		#endregion
	}
}
