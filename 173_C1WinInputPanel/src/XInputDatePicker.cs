/*
 * Shows a date in a text box as a run of pieces built from a format string, and edits it one piece
 * at a time from the keyboard, the mouse wheel or a drop-down calendar. UpdateFormat turns the
 * format into a list of DateField objects that all share one DateInfo holding the working date,
 * and UpdateText rebuilds the text by asking each field for its piece. Edits change only DateInfo
 * and set its Changed flag; CommitChanges copies it into _value and ValueIsEmpty, and
 * CancelChanges reloads DateInfo from them. _textChangeMode tells TextBox_TextChanged whether a
 * text change came from UpdateText or from elsewhere, in which case the text is parsed as a date.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Keeps two copies of the date: the committed one in _value and ValueIsEmpty, and the one
	/// being edited in _dateInfo. _field and _fieldIndex track which piece of the text the keyboard
	/// is editing.
	/// </summary>
	internal class XInputDatePicker : XInputDropDown
	{
		/// <summary>
		/// An empty format means the culture's short date pattern (see UpdateFormat).
		/// </summary>
		private string _format = string.Empty;
		private DockPanel _dockPanel;
		private InputTextBoxElement _textBoxElement;
		private RowPanel _arrowElement;
		private HorizontalAlignment _textAlign;
		/// <summary>
		/// The committed date. The Value setter stores only value.Date, so the time of day is
		/// always midnight here.
		/// </summary>
		private DateTime _value = DateTime.Now.Date;
		/// <summary>
		/// The working date. Every DateField in _fields points at this same instance, so a change
		/// made by one field is seen by all the others.
		/// </summary>
		private DateInfo _dateInfo;
		/// <summary>
		/// Holds a mode other than Unknown only while UpdateText assigns the text. Any TextChanged
		/// raised at other times is treated as text from outside.
		/// </summary>
		private DateTimeTextChangeMode _textChangeMode;
		/// <summary>
		/// Filled by UpdateFormat, in the order the pieces appear in the text.
		/// </summary>
		private List<DateField> _fields = new List<DateField>();
		/// <summary>
		/// Index of _field in _fields, or -1 when no field is selected.
		/// </summary>
		private int _fieldIndex = -1;
		/// <summary>
		/// The field being edited, or null. GoTo*Field and AdjustSelection set it, and LeaveField
		/// clears it.
		/// </summary>
		private DateField _field;
		private bool _showToday = true;

		///////////////////////////////////////////////////////////////////////////

		internal XInputDatePicker(InputDatePicker inputDatePicker) : base(inputDatePicker)
		{
			_dateInfo = new DateInfo();
		}

		protected override void Initialize()
		{
			base.Initialize();
			// The dock panel is the element's only child. The drop-down button is docked on the
			// right and the text box fills the rest.
			Children.Add(_dockPanel = new HitTestableDockPanel(this));
			_textBoxElement = new InputTextBoxElement(this);
			_arrowElement = new RowPanel();
			_dockPanel.AddChild(DropDownElement, DockStyle.Right);
			_dockPanel.AddChild(_textBoxElement, DockStyle.Fill);
			DropDownElement.Children.Add(_arrowElement);
			TextBox tb = _textBoxElement.TextBox;
			tb.MaxLength = 250;
			tb.Multiline = false;
			tb.AcceptsReturn = false;
			tb.AcceptsTab = false;
			// The inner box is kept out of the tab order, and OnGotFocus moves focus into it.
			// Every key and mouse event is routed to the handlers at the end of the class.
			tb.TabStop = false;
			tb.Click += new EventHandler(TextBox_Click);
			tb.DoubleClick += new EventHandler(TextBox_DoubleClick);
			tb.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			tb.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			tb.KeyUp += new KeyEventHandler(TextBox_KeyUp);
			tb.GotFocus += new EventHandler(TextBox_GotFocus);
			tb.LostFocus += new EventHandler(TextBox_LostFocus);
			tb.TextChanged += new EventHandler(TextBox_TextChanged);
			tb.MouseDown += new MouseEventHandler(TextBox_MouseDown);
			tb.MouseMove += new MouseEventHandler(TextBox_MouseMove);
			tb.MouseUp += new MouseEventHandler(TextBox_MouseUp);
		}

		private InputDatePicker InputDatePicker
		{
			get { return (InputDatePicker)InputComponent; }
		}

		protected override Control HostedControl
		{
			get { return _textBoxElement.TextBox; }
		}

		///////////////////////////////////////////////////////////////////////////

		private class DateInfo
		{
			/// <summary>
			/// Date always holds a date that is valid for the calendar. Fields write to Year, Month
			/// and Day directly while editing, so those can drift from Date until DateField.Update
			/// rebuilds the date and calls SetDate.
			/// </summary>
			internal DateTime Date;
			internal int Year;
			internal int Month;
			internal int Day;
			internal DayOfWeek DayOfWeek;
			/// <summary>
			/// Set by UpdateFormat when a day-of-month field comes before the month field, and
			/// YearAtFirst when a year field does. The day and month fields use these flags to
			/// decide whether a day that does not fit may move the month or the year.
			/// </summary>
			internal bool DayBeforeMonth;
			internal bool YearAtFirst;
			/// <summary>
			/// IsEmpty means no date is shown. Changed means the working date may differ from the
			/// committed value.
			/// </summary>
			internal bool IsEmpty;
			internal bool Changed;
			private TextInfo _textInfo;
			private DateTimeFormatInfo _dtFormat;

			internal DateInfo()
			{
				// Starts with the current culture and an empty value at DateTime.MinValue.
				UpdateCulture(CultureInfo.CurrentCulture);
				SetData(DateTime.MinValue, true);
			}

			internal TextInfo TextInfo
			{
				get { return _textInfo; }
			}

			internal DateTimeFormatInfo DTFormat
			{
				get { return _dtFormat; }
			}

			internal Calendar Calendar
			{
				get { return _dtFormat.Calendar; }
			}

			internal void UpdateCulture(CultureInfo culture)
			{
				_textInfo = culture.TextInfo;
				// Cloning gives a writable copy, which DateFormat exposes. Changes made to it stay
				// with this control and are replaced on the next UpdateFormat.
				_dtFormat = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
			}

			internal void SetData(DateTime value, bool isEmpty)
			{
				SetDate(value);
				IsEmpty = isEmpty;
				Changed = false;
			}

			internal void SetDate(DateTime date)
			{
				// Clamps the date to the calendar's supported range so that GetYear, GetMonth and
				// GetDayOfMonth cannot be handed a date outside it.
				Calendar cal = Calendar;
				if (date < cal.MinSupportedDateTime)
					date = cal.MinSupportedDateTime;
				else if (date > cal.MaxSupportedDateTime)
					date = cal.MaxSupportedDateTime;
				Date = date;
				Year = cal.GetYear(date);
				Month = cal.GetMonth(date);
				Day = cal.GetDayOfMonth(date);
				DayOfWeek = cal.GetDayOfWeek(date);
			}

			internal DateTime GetDate()
			{
				// Rebuilds the date from the separate parts, at midnight, so it reflects typed
				// edits. An impossible combination such as day 31 in a 30-day month makes
				// ToDateTime throw ArgumentOutOfRangeException, which DateField.Update catches.
				return IsEmpty ? DateTime.MinValue : Calendar.ToDateTime(Year, Month, Day, 0, 0, 0, 0, 0);
			}

			internal bool CharsEqual(Char c1, Char c2)
			{
				// Compares without regard to case under the culture's rules, so 'j' matches 'J'.
				return c1 == c2 || _textInfo.ToUpper(c1) == _textInfo.ToUpper(c2);
			}
		}

		internal DateTime Value
		{
			// Flushes the current field into DateInfo without ending its edit mode, then adds the
			// time taken from a linked time picker (see GetTimePart).
			get
			{
				if (_field != null)
					_field.Update(false);
				return _dateInfo.GetDate().Add(GetTimePart());
			}
			set
			{
				// Drops any pending field edit, marks the value as not empty, strips the time and
				// reloads the working date and the text.
				LeaveField(false);
				ValueIsEmpty = false;
				_value = value.Date;
				UpdateDateInfo();
			}
		}

		internal DateTime EditableValue
		{
			// Writes the current field's pending value into DateInfo only, not into _value. An
			// empty value reads as today.
			get
			{
				LeaveField(true);
				return _dateInfo.IsEmpty ? DateTime.Now.Date : _dateInfo.GetDate();
			}
			set
			{
				// Ignored when read-only or when the date is unchanged. UpdateText in ValueUpdated
				// mode raises ValueChanged through TextBox_TextChanged.
				if (!ReadOnly && (_dateInfo.IsEmpty || value != _dateInfo.GetDate()))
				{
					_dateInfo.SetDate(value);
					_dateInfo.IsEmpty = false;
					_dateInfo.Changed = true;
					UpdateText(DateTimeTextChangeMode.ValueUpdated);
				}
			}
		}

		internal DateTime InnerValue
		{
			get { return _value; }
		}

		internal bool ValueIsNull
		{
			get
			{
				// While the control is idle it reports the committed emptiness. While it is
				// focused, dropped down or validating, it reports the working date's emptiness.
				return (!InValidating && !HasFocus && !IsDroppedDown) ? ValueIsEmpty : _dateInfo.IsEmpty;
			}
			set
			{
				LeaveField(false);
				// Switching from null to not null starts from today instead of the old stored
				// date.
				if (ValueIsEmpty && !value)
					_value = DateTime.Now.Date;
				ValueIsEmpty = value;
				UpdateDateInfo();
			}
		}

		internal string Format
		{
			get { return _format; }
			set
			{
				// Null is stored as the empty string. During initialization the format is only
				// stored and the event raised, without rebuilding the fields.
				if (value == null)
					value = String.Empty;
				if (value != _format)
				{
					_format = value;
					if (!InputComponent.Initializing)
						UpdateFormat();
					InputDatePicker.RaiseFormatChanged();
				}
			}
		}

		internal HorizontalAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;
					// ApplyStyleSet maps the alignment into the text style. Any value other than
					// Left or Right is shown centered.
					ReapplyTheme();
				}
			}
		}

		internal bool ShowToday
		{
			get { return _showToday; }
			set { _showToday = value; }
		}

		internal DateTimeFormatInfo DateFormat
		{
			get { return _dateInfo.DTFormat; }
		}

		internal TextBox TextBoxControl
		{
			get { return _textBoxElement.TextBox; }
		}

		internal bool ReadOnly
		{
			get { return _textBoxElement.ReadOnly; }
			set
			{
				// Read-only also disables the drop-down button, so the calendar cannot change the
				// value.
				DropDownElement.Enabled = !value;
				_textBoxElement.ReadOnly = value;
			}
		}

		internal string CueBanner
		{
			get { return _textBoxElement.CueBanner; }
			set { _textBoxElement.CueBanner = value; }
		}

		private DatePickerPopupForm DatePickerPopupForm
		{
			get { return (DatePickerPopupForm)PopupForm; }
		}

		private XInputDatePickerPane DatePickerPane
		{
			get { return (XInputDatePickerPane)DropDownPane; }
		}

		internal override int ElementHeight
		{
			// -1 means the panel sizes itself.
			get { return _dockPanel.AutoHeight ? -1 : _dockPanel.Height; }
			set { _dockPanel.Height = value; }
		}

		internal override int ElementWidth
		{
		   get { return _dockPanel.AutoWidth ? -1 : _dockPanel.Width; }
			set { _dockPanel.Width = value; }
		}

		internal override Element ContentElement
		{
			get { return _dockPanel; }
		}

		internal override bool DropDownIsEmpty
		{
			// The calendar always has content, so the drop-down is never treated as empty.
			get { return false; }
		}

		internal override XInputDropDownPane CreateDropDownPane()
		{
			return new XInputDatePickerPane(this);
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new DatePickerPopupForm(this);
		}

		///////////////////////////////////////////////////////////////////////////

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Returns true for the style names handled here and false for any other name. Each
			// case picks brushes from the current state.
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet colors = inputStyle.ColorSet;
			InputDropDownElement dropDown = DropDownElement;
			switch (ds.Name)
			{
				case "BoxElement":
					ds.Border = new Thickness(1, 1, 1, 1);
					if (!IsEnabled)
					{
						ds.BorderBrush = colors.GetBrush(StyleColor.BoxDisabledBorder);
						ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else if (_dockPanel.IsHot || HasFocus || IsDroppedDown)
					{
						ds.BorderBrush = colors.GetBrush(StyleColor.BoxHotBorder);
						ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
					}
					else
					{
						ds.BorderBrush = colors.GetBrush(StyleColor.BoxBorder);
						ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
					}
					return true;
				case "ComboTextBox":
					if (IsEnabled)
					{
						ds.ForeColor = InputComponent.Style.GetForeColor(colors[StyleColor.BoxText]);
						ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
					}
					else
					{
						ds.ForeColor = colors[StyleColor.BoxDisabledText];
						ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					return true;
				case "DatePickerDropDown":
					// Pressed look while open, and hot look with a left border while hovered.
					// Otherwise the style is left as it is.
					if (IsDroppedDown)
					{
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					}
					else if (dropDown.IsHot)
					{
						ds.Border = new Thickness(1, 0, 0, 0);
						ds.BorderBrush = colors.GetBrush(StyleColor.BoxHotBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
					}
					return true;
				case "DropDownArrow":
					StyleColor arrowColor;
					// Priority is open, then disabled, then hot, then normal.
					if (IsDroppedDown)
						arrowColor = StyleColor.CheckMarkPressed;
					else if (!dropDown.IsEnabled)
						arrowColor = StyleColor.CheckMarkDisabled;
					else if (dropDown.IsHot)
						arrowColor = StyleColor.CheckMarkHot;
					else
						arrowColor = StyleColor.CheckMark;
					ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.CalendarDropDown, colors[arrowColor], false);
					return true;
				default:
					return false;
			}
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Builds the element styles from the style set and maps TextAlign into the text box
			// style.
			UpdateHW();
			InputStyle inputStyle = xss.InputStyle;
			CustomStyle customStyle = InputComponent.Style;
			Style = customStyle.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
			_dockPanel.Style = xss[XCoreStyles.BoxElement];
			C1.Framework.Style textStyle = customStyle.GetTextStyle(xss[XElementStyles.ComboTextBox], true);
			switch (_textAlign)
			{
				case HorizontalAlignment.Left:
					textStyle.HorizontalAlignment = Alignment.Left;
					break;
				case HorizontalAlignment.Right:
					textStyle.HorizontalAlignment = Alignment.Right;
					break;
				default:
					textStyle.HorizontalAlignment = Alignment.Center;
					break;
			}
			_textBoxElement.Style = textStyle;
			DropDownElement.Style = xss[XElementStyles.DatePickerDropDown];
			_arrowElement.Style = xss[XCoreStyles.DropDownArrow];
			// The arrow's size is the glyph size, zoomed, then inflated by the arrow style's own
			// spacing.
			_arrowElement.Size = _arrowElement.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.CalendarDropDown)));
		}

		internal override void OnHotChanged()
		{
			Invalidate();
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			// Repaints only when the Enabled flag flips. The null check covers calls made before
			// Initialize has created the text box element.
			if (_textBoxElement != null && Enabled != ((oldFlags & Element.ElementFlags.Enabled) != 0))
				Invalidate();
		}

		public override void OnValidating(CancelEventArgs e)
		{
			// Commits the current field first so that validation sees the typed value.
			LeaveField(true);
			Validated = true;
			// Base validation runs only when there are pending changes or the previous attempt
			// failed. On cancel, ValidationFailed stays true so the next attempt runs again, and
			// the changes are committed only after a successful check.
			if (_dateInfo.Changed || ValidationFailed)
			{
				ValidationFailed = false;
				base.OnValidating(e);
				if (e.Cancel)
				{
					ValidationFailed = true;
					Validated = false;
					return;
				}
				if (_dateInfo.Changed)
					CommitChanges();
			}
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Arrow, Delete, Home and End go to the control only when it is editable.
			if (!ReadOnly)
			{
				switch (keyData)
				{
					case Keys.Up:
					case Keys.Down:
					case Keys.Left:
					case Keys.Right:
					case Keys.Delete:
					case Keys.Home:
					case Keys.End:
						return true;
				}
			}
			// Enter and Escape are claimed only while there are pending changes. Otherwise they
			// are left to the form's dialog key processing.
			if (HasFocus && _dateInfo.Changed && (keyData == Keys.Enter || keyData == Keys.Escape))
				return true;
			return base.IsInputKey(keyData);
		}

		internal override void OnDroppingDown()
		{
			// Commits the typed field so the calendar opens on the current working date.
			LeaveField(true);
			DatePickerPane.Calendar.UpdateCalendar(true);
			base.OnDroppingDown();
		}

		internal override void OnDroppedDown()
		{
			base.OnDroppedDown();
			DatePickerPane.Calendar.Focus();
			OnHotChanged();
		}

		internal override void OnCloseUp()
		{
			base.OnCloseUp();
			// After the calendar closes, the whole text is selected and the box is repainted
			// without its hot look.
			_textBoxElement.SelectAll();
			OnHotChanged();
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// GotFocus is raised only when focus is not just moving between the popup and the box,
			// and the panel is not in the middle of a pending focus change. Focus always goes on
			// into the inner text box.
			if (PopupForm == null || !PopupForm.InternalFocusMovement)
			{
				GaldaZoPanel panel = HostControl as GaldaZoPanel;
				if (panel == null || !panel.PendingFocus)
					InputComponent.RaiseGotFocus();
			}
			_textBoxElement.TextBox.Focus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			if (PopupForm == null || !PopupForm.InternalFocusMovement)
				InputComponent.RaiseLostFocus();
		}

		internal override bool HandleMouseWheel(MouseEventArgs e)
		{
			// Wheel down decrements the current field and wheel up increments it. A zero delta is
			// not handled.
			if (e.Delta < 0)
				return DecField();
			return e.Delta > 0 && IncField();
		}

		internal override void UpdateCultureInfo()
		{
			UpdateFormat();
		}

		internal void CalendarCommitChanges()
		{
			// Closes the calendar and commits the field. Validation runs only if something
			// changed, and DateClick is raised unless validation was cancelled.
			IsDroppedDown = false;
			LeaveField(true);
			bool valid = true;
			if (_dateInfo.Changed)
				valid = RaiseValidation(true);
			if (valid)
				InputDatePicker.RaiseDateClick();
		}

		internal void CalendarCancelChanges()
		{
			// Reverts the working date to the committed one. If an earlier validation failed,
			// validation runs again without committing.
			IsDroppedDown = false;
			LeaveField(false);
			if (_dateInfo.Changed)
			{
				CancelChanges();
				if (ValidationFailed)
					RaiseValidation(false);
			}
		}

		///////////////////////////////////////////////////////////////////////////

		private TimeSpan GetTimePart()
		{
			// Finds this control's active binding to BoundValue or Value, keeping the first one
			// that has both a data source and a member.
			object ds = null;
			string dm = null;
			foreach (System.Windows.Forms.Binding b in InputComponent.DataBindings)
			{
				if (b.IsBinding && (b.PropertyName == "BoundValue" || b.PropertyName == "Value"))
				{
					ds = b.DataSource;
					dm = b.BindingMemberInfo.BindingMember;
					if (ds != null && dm != null)
						break;
				}
			}
			// Looks in the same panel for an InputTimePicker whose BoundValue binding uses the
			// same source object and member. Its time of day is returned, so Value joins this date
			// with that picker's time. Without such a match the time is zero.
			if (ds != null && dm != null)
			{
				GaldaZoPanel xp = InputComponent.InputPanel;
				if (xp != null)
				{
					for (int i = 0; i < xp.Items.Count; i++)
					{
						InputTimePicker it = xp.Items[i] as InputTimePicker;
						if (it != null)
						{
							bool match = false;
							foreach (System.Windows.Forms.Binding b in it.DataBindings)
							{
								if (b.PropertyName == "BoundValue" && b.IsBinding)
								{
									object ds2 = b.DataSource;
									string dm2 = b.BindingMemberInfo.BindingMember;
									if (ds2 == ds && dm2 == dm)
									{
										match = true;
										break;
									}
								}
							}
							if (match && !it.ValueIsNull)
								return it.XInputTimePicker.InnerValue;
						}
					}
				}
			}
			return TimeSpan.Zero;
		}

		private bool InitializeDateInfo()
		{
			bool empty = false;
			// Fills an empty, editable date with today and marks it changed. It returns true so
			// that IncField and DecField only show today on the first press instead of also
			// stepping it.
			if (_dateInfo.IsEmpty && !ReadOnly)
			{
				_dateInfo.SetDate(DateTime.Now);
				_dateInfo.IsEmpty = false;
				_dateInfo.Changed = true;
				empty = true;
			}
			return empty;
		}

		private void UpdateDateInfo()
		{
			// Reloads the working date from the committed one, which clears Changed, and rewrites
			// the text.
			_dateInfo.SetData(_value, ValueIsEmpty);
			UpdateText(DateTimeTextChangeMode.ValueUpdated);
		}

		private void UpdateText(DateTimeTextChangeMode changeMode)
		{
			// The mode is set only around the text assignment and reset to Unknown straight after,
			// so TextBox_TextChanged can tell where the change came from.
			if (_dateInfo.IsEmpty)
			{
				_textChangeMode = changeMode;
				_textBoxElement.Text = String.Empty;
				_textChangeMode = DateTimeTextChangeMode.Unknown;
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				// Each field appends its piece and records its Start and Length. For a format of
				// dd/MM with a '/' separator, the text 05/03 gives the day Start 0 and Length 2,
				// the separator Start 2 and Length 1, and the month Start 3 and Length 2.
				for (int i = 0; i < _fields.Count; i++)
					_fields[i].GetText(sb);
				_textChangeMode = changeMode;
				_textBoxElement.Text = sb.ToString();
				_textChangeMode = DateTimeTextChangeMode.Unknown;
				// Keeps the edited field highlighted after the rewrite, or removes the selection.
				if (_field != null)
					TextBoxControl.Select(_field.Start, _field.Length);
				else
					TextBoxControl.Select(0, 0);
			}
		}

		private bool IncField()
		{
			bool handled = false;
			// Read-only controls report the key as not handled. Otherwise the first selectable
			// field is chosen if none is active, and the text is refreshed even when only today
			// was filled in.
			if (!ReadOnly)
			{
				bool empty = InitializeDateInfo();
				if (_field == null)
					GoToFirstField();
				if (!empty && _field != null)
					_field.Inc();
				UpdateText(DateTimeTextChangeMode.ValueUpdated);
				handled = true;
			}
			return handled;
		}

		private bool DecField()
		{
			bool handled = false;
			if (!ReadOnly)
			{
				bool empty = InitializeDateInfo();
				if (_field == null)
					GoToFirstField();
				if (!empty && _field != null)
					_field.Dec();
				UpdateText(DateTimeTextChangeMode.ValueUpdated);
				handled = true;
			}
			return handled;
		}

		private void LeaveField(bool commitChanges)
		{
			// With commitChanges set, the field writes its pending value into DateInfo before its
			// flags are cleared. Without it the pending value is dropped.
			if (_field != null)
			{
				_field.Leave(commitChanges);
				_field = null;
			}
		}

		private void GoToFirstField()
		{
			// Only day, month and year fields are selectable. Constants, separators and day names
			// are skipped, and if none is selectable, both _field and _fieldIndex are cleared.
			for (int i = 0; i < _fields.Count; i++)
			{
				_field = _fields[i];
				if (_field.IsSelectable)
				{
					_fieldIndex = i;
					_field.Enter();
					return;
				}
			}
			_fieldIndex = -1;
			_field = null;
		}

		private void GoToLastField()
		{
			// Same as GoToFirstField, scanning from the end.
			for (int i = _fields.Count - 1; i >= 0; i--)
			{
				_field = _fields[i];
				if (_field.IsSelectable)
				{
					_fieldIndex = i;
					_field.Enter();
					return;
				}
			}
			_fieldIndex = -1;
			_field = null;
		}

		private void GoToNextField(bool rounding)
		{
			if (_field == null)
			{
				GoToFirstField();
			}
			else
			{
				// Moves to the next selectable field after the current one, committing the one
				// being left.
				for (int i = _fieldIndex + 1; i < _fields.Count; i++)
				{
					if (_fields[i].IsSelectable)
					{
						LeaveField(true);
						_field = _fields[i];
						_fieldIndex = i;
						_field.Enter();
						return;
					}
				}
				// When there is no later field, rounding wraps to the first field. Otherwise it
				// leaves the current last field and enters it again, so typing past the end stays
				// on it.
				LeaveField(true);
				if (rounding)
					GoToFirstField();
				else
					GoToLastField();
			}
		}

		private void GoToPrevField(bool rounding)
		{
			if (_field == null)
			{
				GoToLastField();
			}
			else
			{
				// Mirrors GoToNextField: rounding wraps to the last field, otherwise the first
				// field is entered again.
				for (int i = _fieldIndex - 1; i >= 0; i--)
				{
					if (_fields[i].IsSelectable)
					{
						LeaveField(true);
						_field = _fields[i];
						_fieldIndex = i;
						_field.Enter();
						return;
					}
				}
				LeaveField(true);
				if (rounding)
					GoToLastField();
				else
					GoToFirstField();
			}
		}

		private void AdjustSelection(int selStart)
		{
			// Picks the first selectable field whose end is at or after the caret. In 05/03, caret
			// 2 picks the day (end 2), and caret 3 skips the separator (end 3) and picks the month
			// (end 5). A caret past every field changes nothing.
			int pos = 0;
			for (int i = 0; i < _fields.Count; i++)
			{
				DateField field = _fields[i];
				pos += field.Length;
				if (selStart <= pos && field.IsSelectable)
				{
					if (field != _field)
					{
						LeaveField(true);
						_field = field;
						_fieldIndex = i;
						_field.Enter();
					}
					break;
				}
			}
			// Rewrites in TextUpdated mode so the selection is redrawn on the field without
			// raising ValueChanged.
			UpdateText(DateTimeTextChangeMode.TextUpdated);
		}

		///////////////////////////////////////////////////////////////////////////

		private void UpdateDropDown()
		{
			// Refreshes the calendar only while it is open.
			if (IsDroppedDown)
			{
				DatePickerPane.Calendar.UpdateCalendar(true);
				PopupForm.ApplyTheme();
			}
		}

		private bool RaiseValidation(bool commit)
		{
			// Returns false when a handler cancels, leaving the changes pending. With commit, the
			// changes are stored and the text selected before Validated is raised. Without commit,
			// only the events run.
			Validated = true;
			CancelEventArgs ce = new CancelEventArgs();
			InputComponent.RaiseValidating(ce);
			if (ce.Cancel)
			{
				Validated = false;
				return false;
			}
			else
			{
				if (commit)
				{
					CommitChanges();
					TextBoxControl.SelectAll();
				}
				InputComponent.RaiseValidated(EventArgs.Empty);
				return true;
			}
		}

		private void CommitChanges()
		{
			// Copies the working date into the committed value and clears Changed before raising
			// ChangeCommitted.
			ValueIsEmpty = _dateInfo.IsEmpty;
			_value = _dateInfo.GetDate();
			_dateInfo.Changed = false;
			UpdateText(DateTimeTextChangeMode.TextUpdated);
			InputComponent.RaiseChangeCommitted();
		}

		private void CancelChanges()
		{
			// Reloads from the committed value, raises ChangeCanceled and selects all.
			UpdateDateInfo();
			InputComponent.RaiseChangeCanceled();
			TextBoxControl.SelectAll();
		}

		///////////////////////////////////////////////////////////////////////////

		private void UpdateFormat()
		{
			// The culture is refreshed and PrepareDateFormat raised before the pattern is read, so
			// changes a handler makes to DateFormat take effect here.
			_dateInfo.UpdateCulture(CultureInfo.CurrentCulture);
			InputDatePicker.RaisePrepareDateFormat();

			string f = _format;
			_dateInfo.DayBeforeMonth = false;
			_dateInfo.YearAtFirst = false;

			// An empty format, or one of the single standard letters d, D, m, M, y and Y, is
			// replaced by the matching culture pattern. Any other string is parsed as a custom
			// pattern.
			if (f.Length == 0 || f == "d")
			{
				f = _dateInfo.DTFormat.ShortDatePattern;
			}
			else if (f == "D")
			{
				f = _dateInfo.DTFormat.LongDatePattern;
			}
			else if (f == "m" || f == "M")
			{
				f = _dateInfo.DTFormat.MonthDayPattern;
			}
			else if (f == "y" || f == "Y")
			{
				f = _dateInfo.DTFormat.YearMonthPattern;
			}

			// The pattern is used up from the front. Each pass creates one field and removes the
			// characters it used.
			StringBuilder sbu = new StringBuilder(f);
			StringBuilder sbc = new StringBuilder(30);
			_fields.Clear();
			DateField df;
			int n = sbu.Length;
			while (n > 0)
			{
				// A leading '%' is dropped when one of these letters follows it, so %d is read as
				// a single d.
				if (sbu[0] == '%' && n > 1)
				{
					if (sbu[1] == 'd' || sbu[1] == 'D' || sbu[1] == 'm' || sbu[1] == 'M' || sbu[1] == 'y' || sbu[1] == 'Y')
					{
						sbu.Remove(0, 1);
						n--;
					}
				}

				int count = 1;
				Char c = sbu[0];
				switch (c)
				{
					// d gives the day number and dd the day with a leading zero. ddd gives the
					// abbreviated day name, and any longer run gives the full name.
					case 'd':
						while (count < n && sbu[count] == 'd')
							count++;
						if (count < 3)
							df = new DayOfMonthField(count == 2);
						else
							df = new DayOfWeekField(count == 3);
						break;
					case 'M':
						// At most four M are taken: M and MM give numbers (MM with a leading
						// zero), MMM the abbreviated name and MMMM the full name.
						while (count < n && count < 4 && sbu[count] == 'M')
							count++;
						if (count < 3)
							df = new MonthField(true, count > 1, false);
						else
							df = new MonthField(false, false, count == 3);
						// Sets the order flags from the fields already made. For dd/MM/yyyy a day
						// field comes first, so DayBeforeMonth is true and YearAtFirst stays
						// false.
						for (int i = 0; i < _fields.Count; i++)
						{
							if (_fields[i] is DayOfMonthField)
								_dateInfo.DayBeforeMonth = true;
							if (_fields[i] is YearField)
								_dateInfo.YearAtFirst = true;
						}
						break;
					case 'y':
						// At most four y are taken, and yyy is read as yy. So y and yy give a
						// two-digit year (yy padded), yyyy gives four digits, and yyyyy gives a
						// four-digit field plus a new one-y field.
						while (count < n && count < 4 && sbu[count] == 'y')
							count++;
						if (count == 3)
							count = 2;
						if (count < 4)
							df = new YearField(false, count > 1);
						else
							df = new YearField(true, false);
						break;
					case '/':
						// A slash in the pattern stands for the culture's own date separator.
						df = new DateSeparatorField();
						break;
					default:
						// Gathers literal text up to the next d, M, y, '/' or '%'. A backslash
						// escapes the next character, and quoted text is copied without its
						// quotes, so d 'de' MMMM yields the constant " de ".
						sbc.Length = 0;
						count = 0;
						while (count < n)
						{
							c = sbu[count];
							if (count > 0 && (c == 'd' || c == 'M' || c == 'y' || c == '/' || c == '%'))
								break;
							count++;
							if (c == '\\' && count < n)
							{
								sbc.Append(sbu[count]);
								count++;
							}
							else if (c == '\"')
							{
								while (count < n && sbu[count] != '\"')
									sbc.Append(sbu[count++]);
								if (count < n)
									count++;
							}
							else if (c == '\'')
							{
								while (count < n && sbu[count] != '\'')
									sbc.Append(sbu[count++]);
								if (count < n)
									count++;
							}
							else
							{
								sbc.Append(c);
							}
						}
						df = new ConstantField(sbc.ToString());
						break;
				}
				df.DateInfo = _dateInfo;
				_fields.Add(df);
				sbu.Remove(0, count);
				n -= count;
			}
			// The old selection no longer points at a valid field, so it is cleared before the
			// text is rebuilt.
			_fieldIndex = -1;
			_field = null;
			UpdateText(DateTimeTextChangeMode.TextUpdated);
		}

		//////////////////////////////////////////////////////////////////////////

		private abstract class DateField
		{
			internal DateInfo DateInfo;
			internal int Start;
			internal int Length;
			private BitVector32 _dfFlags;

			/// <summary>
			/// Each flag is its own bit, used as a BitVector32 mask.
			/// </summary>
			private const int FLAG_IsSelectable	= 1;
			private const int FLAG_Selected		= 2;
			private const int FLAG_EditMode		= 4;
			private const int FLAG_ZeroMode		= 8;
			private const int FLAG_Abbreviated	= 16;
			private const int FLAG_LeadingZero	= 32;
			private const int FLAG_Numeric		= 64;
			private const int FLAG_TextMode		= 128;
			private const int FLAG_FourDigits	= 256;

			internal bool IsSelectable
			{
				get { return _dfFlags[FLAG_IsSelectable]; }
				set { _dfFlags[FLAG_IsSelectable] = value; }
			}

			internal bool Selected
			{
				get { return _dfFlags[FLAG_Selected]; }
				set { _dfFlags[FLAG_Selected] = value; }
			}

			/// <summary>
			/// EditMode means the field holds a typed value not yet in DateInfo, shown without a
			/// leading zero. ZeroMode means a first '0' was typed, so the next digit completes the
			/// field. While Selected, a field shows its own pending value instead of DateInfo's.
			/// </summary>
			internal bool EditMode
			{
				get { return _dfFlags[FLAG_EditMode]; }
				set { _dfFlags[FLAG_EditMode] = value; }
			}

			internal bool ZeroMode
			{
				get { return _dfFlags[FLAG_ZeroMode]; }
				set { _dfFlags[FLAG_ZeroMode] = value; }
			}

			internal bool Abbreviated
			{
				get { return _dfFlags[FLAG_Abbreviated]; }
				set { _dfFlags[FLAG_Abbreviated] = value; }
			}

			internal bool LeadingZero
			{
				get { return _dfFlags[FLAG_LeadingZero]; }
				set { _dfFlags[FLAG_LeadingZero] = value; }
			}

			internal bool Numeric
			{
				get { return _dfFlags[FLAG_Numeric]; }
				set { _dfFlags[FLAG_Numeric] = value; }
			}

			internal bool TextMode
			{
				get { return _dfFlags[FLAG_TextMode]; }
				set { _dfFlags[FLAG_TextMode] = value; }
			}

			internal bool FourDigits
			{
				get { return _dfFlags[FLAG_FourDigits]; }
				set { _dfFlags[FLAG_FourDigits] = value; }
			}

			internal virtual void Enter()
			{
				Selected = true;
				EditMode = false;
				ZeroMode = false;
			}

			internal virtual void Leave(bool commitChanges)
			{
				if (commitChanges)
					Update(true);
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}

			internal void Cancel()
			{
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}

			/// <summary>
			/// Subclasses first write their pending value into DateInfo, then call this to rebuild
			/// Date.
			/// </summary>
			internal virtual void Update(bool stopEditMode)
			{
				if (stopEditMode)
					EditMode = false;
				DateTime date;
				// If the parts form an impossible date, such as day 31 in a 30-day month, the last
				// valid Date is kept. SetDate then resets all the parts from it.
				try
				{
					date = DateInfo.GetDate();
				}
				catch (ArgumentOutOfRangeException)
				{
					date = DateInfo.Date;
				}
				DateInfo.SetDate(date);
				ZeroMode = false;
			}

			internal virtual void Inc()
			{
			}

			internal virtual void Dec()
			{
			}

			internal virtual DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				return DateTimeKeyPressResult.Unhandled;
			}

			/// <summary>
			/// Lets KeyPress skip to the next field when the user types the character that begins
			/// it, such as the separator.
			/// </summary>
			internal virtual bool StartsWith(char c)
			{
				return false;
			}

			internal abstract void GetText(StringBuilder sb);

		}

		//////////////////////////////////////////////////////////////////////////

		private class ConstantField : DateField
		{
			private string _fieldText;

			internal ConstantField(string text)
			{
				_fieldText = text;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(_fieldText);
				Length = sb.Length - Start;
			}

			/// <summary>
			/// Matches the first character, or the first character after any leading white space.
			/// So " de " matches a typed 'd' as well as a space.
			/// </summary>
			internal override bool StartsWith(char c)
			{
				if (String.IsNullOrEmpty(_fieldText))
					return false;

				if (DateInfo.CharsEqual(c, _fieldText[0]))
					return true;

				if (Char.IsWhiteSpace(_fieldText, 0))
				{
					int i = 1;
					int n = _fieldText.Length;
					while (i < n && Char.IsWhiteSpace(_fieldText, i))
						i++;
					if (i < n && DateInfo.CharsEqual(c, _fieldText[i]))
						return true;
				}

				return false;
			}

		}

		//////////////////////////////////////////////////////////////////////////

		private class DateSeparatorField : DateField
		{
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(DateInfo.DTFormat.DateSeparator);
				Length = sb.Length - Start;
			}

			internal override bool StartsWith(char c)
			{
				string ds = DateInfo.DTFormat.DateSeparator;
				return !String.IsNullOrEmpty(ds) && DateInfo.CharsEqual(c, ds[0]);
			}

		}

		//////////////////////////////////////////////////////////////////////////

		private class DayOfWeekField : DateField
		{
			/// <summary>
			/// Not selectable, so navigation skips it. Its text follows DayOfWeek, which SetDate
			/// recomputes.
			/// </summary>
			internal DayOfWeekField(bool abbreviated)
			{
				Abbreviated = abbreviated;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(GetDayName());
				Length = sb.Length - Start;
			}

			internal override bool StartsWith(char c)
			{
				string dn = GetDayName();
				return !String.IsNullOrEmpty(dn) && DateInfo.CharsEqual(c, dn[0]);
			}

			private string GetDayName()
			{
				return Abbreviated ? DateInfo.DTFormat.GetAbbreviatedDayName(DateInfo.DayOfWeek) : DateInfo.DTFormat.GetDayName(DateInfo.DayOfWeek);
			}

		}

		//////////////////////////////////////////////////////////////////////////

		private class DayOfMonthField : DateField
		{
			/// <summary>
			/// _day is the day being typed. _maxDay is the largest day count that could apply, and
			/// it decides when a typed day is complete.
			/// </summary>
			private int _day;
			private int _maxDay;

			internal DayOfMonthField(bool leadingZero)
			{
				LeadingZero = leadingZero;
				IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
					_day = DateInfo.Day;
				// No padding while typing, so a partial 3 shows as 3 and not as 03.
				if (!EditMode && LeadingZero && _day < 10)
					sb.Append('0');
				sb.Append(_day);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_day = DateInfo.Day;
				Calendar c = DateInfo.Calendar;
				_maxDay = 1;
				// If the month is known (it is not after the day), takes the longest that month
				// gets in this year and the next three years. Otherwise takes the longest month of
				// each year. With YearAtFirst only the current year is used. For month 2 of the
				// Gregorian calendar, a leap year within the range gives 29.
				for (int i = DateInfo.Year; i - DateInfo.Year < 4; i++)
				{
					int maxDay;
					if (!DateInfo.DayBeforeMonth)
					{
						maxDay = c.GetDaysInMonth(i, DateInfo.Month);
						if (_maxDay < maxDay)
							_maxDay = maxDay;
					}
					else
					{
						int months = c.GetMonthsInYear(i);
						for (int month = 1; month <= months; month++)
						{
							maxDay = c.GetDaysInMonth(i, month);
							if (_maxDay < maxDay)
								_maxDay = maxDay;
						}
					}
					if (DateInfo.YearAtFirst)
						break;
				}
			}

			internal override void Update(bool stopEditMode)
			{
				if (EditMode)
				{
					DateInfo.Day = _day;
					base.Update(stopEditMode);
					_day = DateInfo.Day;
				}
			}

			internal override void Inc()
			{
				// Wraps past the month's last day to 1. For example, 30 in a 30-day month becomes
				// 1.
				_day++;
				if (_day > DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month))
					_day = 1;
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			internal override void Dec()
			{
				_day--;
				int daysInMonth = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month);
				// Wraps from 1 to the last day. A pending day above the month's length also drops
				// to the last day.
				if (_day == 0 || _day > daysInMonth)
					_day = daysInMonth;
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int d = e.KeyChar - '0';
					// Appends the digit to the pending day. For example, 2 then 9 gives 29.
					int newDay = _day * 10 + d;
					Calendar cal = DateInfo.Calendar;
					int daysInMonth = cal.GetDaysInMonth(DateInfo.Year, DateInfo.Month);
					bool changed = false;
					if (EditMode)
					{
						if (newDay <= daysInMonth)
						{
							_day = newDay;
							changed = true;
						}
						else
						{
							// When the day does not fit this month and it comes before the month,
							// the earliest month of the year that has it is taken. If the year
							// does not come first, up to three following years are tried after
							// that.
							int year = DateInfo.Year;
							if (DateInfo.DayBeforeMonth)
							{
								int months = cal.GetMonthsInYear(year);
								for (int month = 1; month <= months; month++)
								{
									if (newDay <= cal.GetDaysInMonth(year, month))
									{
										DateInfo.Month = month;
										_day = newDay;
										changed = true;
										break;
									}
								}
							}
							if (!DateInfo.YearAtFirst)
							{
								while (!changed && year - DateInfo.Year < 3)
								{
									year++;
									if (!DateInfo.DayBeforeMonth)
									{
										if (newDay <= cal.GetDaysInMonth(year, DateInfo.Month))
										{
											DateInfo.Year = year;
											_day = newDay;
											changed = true;
										}
									}
									else
									{
										int months = cal.GetMonthsInYear(year);
										for (int month = 1; month <= months; month++)
										{
											if (newDay <= cal.GetDaysInMonth(year, month))
											{
												DateInfo.Month = month;
												DateInfo.Year = year;
												_day = newDay;
												changed = true;
												break;
											}
										}
									}
								}
							}
						}
					}
					if (!changed)
					{
						// Otherwise the digit starts a new day. A 0 only sets ZeroMode and waits
						// for the next digit, and a digit above the month's length is not handled.
						if (d > 0 && d <= daysInMonth)
						{
							_day = d;
						}
						else
						{
							if (d == 0)
							{
								ZeroMode = true;
								return DateTimeKeyPressResult.Handled;
							}
							return DateTimeKeyPressResult.Unhandled;
						}
					}
					EditMode = true;
					// Moves on when no further digit could fit. With _maxDay 31, typing 4 gives 40
					// > 31 and moves on, while 3 gives 30 and waits. A 0 followed by 5 also moves
					// on.
					if (ZeroMode || _day * 10 > _maxDay)
					{
						ZeroMode = false;
						return DateTimeKeyPressResult.NextField;
					}
				}
				else if (e.KeyChar == (char)Keys.Back && EditMode)
				{
					// Backspace undoes a pending 0, drops the last digit of a two-digit day, or
					// otherwise restores DateInfo.Day and leaves edit mode.
					if (ZeroMode)
					{
						ZeroMode = false;
						EditMode = false;
						return DateTimeKeyPressResult.Handled;
					}
					if (_day > 10)
					{
						_day /= 10;
					}
					else
					{
						_day = DateInfo.Day;
						EditMode = false;
					}
				}
				else
				{
					return DateTimeKeyPressResult.Unhandled;
				}
				return DateTimeKeyPressResult.Handled;
			}
		}

		//////////////////////////////////////////////////////////////////////////

		private class MonthField : DateField
		{
			private string _monthStr;
			private string[] _monthNames;
			private int _month;
			/// <summary>
			/// The day and year at entry are restored whenever they fit. So with day 31, stepping
			/// through a 30-day month gives 30, and the next 31-day month gives 31 again.
			/// </summary>
			private int _dayOnEnter;
			private int _yearOnEnter;

			internal MonthField(bool numeric, bool leadingZero, bool abbreviated)
			{
				Numeric = numeric;
				LeadingZero = leadingZero;
				Abbreviated = abbreviated;
				IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
					_month = DateInfo.Month;
				if (!EditMode && Numeric && LeadingZero && _month < 10)
					sb.Append('0');
				if (Numeric)
					sb.Append(_month);
				else
					sb.Append(Abbreviated ? DateInfo.DTFormat.GetAbbreviatedMonthName(_month) : DateInfo.DTFormat.GetMonthName(_month));
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_month = DateInfo.Month;
				_dayOnEnter = DateInfo.Day;
				_yearOnEnter = DateInfo.Year;
				TextMode = false;
				if (!Numeric)
				{
					// Upper-cases the month names so typed letters can be matched by prefix
					// without regard to case.
					_monthNames = Abbreviated ? DateInfo.DTFormat.AbbreviatedMonthNames : DateInfo.DTFormat.MonthNames;
					TextInfo ti = DateInfo.TextInfo;
					for (int i = 0; i < _monthNames.Length; i++)
						_monthNames[i] = ti.ToUpper(_monthNames[i]);
				}
			}

			internal override void Update(bool stopEditMode)
			{
				if (EditMode)
				{
					DateInfo.Month = _month;
					// Starts again from the year at entry, so a year shift made earlier by this
					// field is undone.
					DateInfo.Year = _yearOnEnter;
					int daysInMonth = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, _month);
					// If the day does not fit the new month, the year may move on to a later year
					// in which it fits (only when the day comes before the month and the year is
					// not first). Otherwise the day is clamped to the month's length.
					if (DateInfo.Day > daysInMonth)
					{
						bool adjusted = false;
						if (DateInfo.DayBeforeMonth && !DateInfo.YearAtFirst)
						{
							for (int year = DateInfo.Year + 1; year - DateInfo.Year < 4; year++)
							{
								daysInMonth = DateInfo.Calendar.GetDaysInMonth(year, _month);
								if (DateInfo.Day <= daysInMonth)
								{
									DateInfo.Year = year;
									adjusted = true;
								}
							}
						}
						if (!adjusted)
							DateInfo.Day = daysInMonth;
					}
					else if (_dayOnEnter <= daysInMonth)
					{
						DateInfo.Day = _dayOnEnter;
					}
					base.Update(stopEditMode);
					_month = DateInfo.Month;
					TextMode = false;
				}
			}

			internal override void Inc()
			{
				_month++;
				// The month count comes from the calendar, so a calendar with 13 months wraps
				// after 13.
				if (_month > DateInfo.Calendar.GetMonthsInYear(DateInfo.Year))
					_month = 1;
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			internal override void Dec()
			{
				_month--;
				if (_month == 0)
					_month = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					TextMode = false;
					int d = e.KeyChar - '0';
					// Digits work like the day field. With 12 months, typing 2 gives 20 > 12 and
					// moves on, while 1 waits for a second digit, and 1 then 2 gives 12 and moves
					// on.
					int newMonth = _month * 10 + d;
					int months = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);
					if (EditMode && newMonth <= months)
					{
						_month = newMonth;
					}
					else if (d >= 1 && d <= months)
					{
						_month = d;
					}
					else
					{
						if (d == 0)
						{
							ZeroMode = true;
							return DateTimeKeyPressResult.Handled;
						}
						return DateTimeKeyPressResult.Unhandled;
					}
					EditMode = true;
					if (ZeroMode || _month * 10 > months)
					{
						ZeroMode = false;
						return DateTimeKeyPressResult.NextField;
					}
				}
				else
				{
					// Letters build an upper-case prefix. One matching name selects that month and
					// moves on, and several matches keep collecting letters. With no match the
					// prefix is dropped, so the next letter starts a new one, but the key still
					// counts as handled.
					if (!Numeric && Char.IsLetter(e.KeyChar))
					{
						if (!TextMode)
						{
							TextMode = true;
							_monthStr = "";
						}
						_monthStr += DateInfo.TextInfo.ToUpper(e.KeyChar);
						int months = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);
						int m = 0;
						for (int i = 0; i < months; i++)
						{
							if (_monthNames[i].StartsWith(_monthStr))
							{
								if (m == 0)
									m = i + 1;
								else
								{
									m = -1;
									break;
								}
							}
						}
						if (m > 0)
						{
							_month = m;
							TextMode = false;
							EditMode = true;
							return DateTimeKeyPressResult.NextField;
						}
						else
						{
							if (m == 0)
								TextMode = false;
							return DateTimeKeyPressResult.Handled;
						}
					}
					else if (e.KeyChar == (char)Keys.Back)
					{
						// Backspace ends letter entry first. After that it works as in the day
						// field, and outside edit mode it is not handled.
						if (TextMode)
						{
							TextMode = false;
						}
						else if (EditMode)
						{
							if (ZeroMode)
							{
								ZeroMode = false;
								EditMode = false;
								return DateTimeKeyPressResult.Handled;
							}
							if (_month > 10)
							{
								_month /= 10;
							}
							else
							{
								_month = DateInfo.Month;
								EditMode = false;
							}
						}
						else
						{
							return DateTimeKeyPressResult.Unhandled;
						}
					}
					else
					{
						return DateTimeKeyPressResult.Unhandled;
					}
				}
				return DateTimeKeyPressResult.Handled;
			}
		}

		//////////////////////////////////////////////////////////////////////////

		private class YearField : DateField
		{
			private int _dayOnEnter;
			private int _monthOnEnter;
			/// <summary>
			/// The typed digits, or the year's displayed text when not editing.
			/// </summary>
			private string _yearStr;

			internal YearField(bool fourDigits, bool leadingZero)
			{
				FourDigits = fourDigits;
				LeadingZero = leadingZero;
				IsSelectable = true;
			}

			private void UpdateString()
			{
				// Year 1234 gives 1234 with four digits, and 34 with two. Year 1205 gives 05 with
				// a leading zero and 5 without.
				if (FourDigits)
					_yearStr = DateInfo.Year.ToString("d4", CultureInfo.InvariantCulture);
				else if (LeadingZero)
					_yearStr = (DateInfo.Year % 100).ToString("d2", CultureInfo.InvariantCulture);
				else
					_yearStr = (DateInfo.Year % 100).ToString(CultureInfo.InvariantCulture);
			}

			private void UpdateYear()
			{
				if (EditMode)
				{
					// A short entry is turned into a full year by the calendar's ToFourDigitYear.
					// An entry above 99 with fewer than four digits is ignored and leaves the year
					// unchanged. In a four-digit field, typed 123 is ignored but 0123 sets year
					// 123, and if the conversion throws, the year becomes 2000.
					int newYear = int.Parse(_yearStr, CultureInfo.InvariantCulture);
					int digits = _yearStr.Length;
					if (!FourDigits || newYear < 300)
					{
						if (newYear < 0 || (newYear > 99 && digits < 4))
							return;
						if (digits < 4)
						{
							try
							{
								newYear = DateInfo.Calendar.ToFourDigitYear(newYear);
							}
							catch
							{
								newYear = 2000;
							}
						}
					}
					if (newYear > 0)
						DateInfo.Year = newYear;
				}
			}

			private void AdjustMonthDay()
			{
				try
				{
					// Clamps month and day to what the new year allows, and restores the values
					// from entry when they fit. So day 29 of month 2 becomes 28 in a common year
					// and 29 again after stepping back to a leap year.
					int months = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);
					if (DateInfo.Month > months)
						DateInfo.Month = months;
					else if (_monthOnEnter <= months)
						DateInfo.Month = _monthOnEnter;
					int days = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month);
					if (DateInfo.Day > days)
						DateInfo.Day = days;
					else if (_dayOnEnter <= days)
						DateInfo.Day = _dayOnEnter;
				}
				catch (ArgumentException)
				{
				}
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
					UpdateString();
				sb.Append(_yearStr);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_dayOnEnter = DateInfo.Day;
				_monthOnEnter = DateInfo.Month;
				UpdateString();
			}

			internal override void Update(bool stopEditMode)
			{
				if (EditMode)
				{
					UpdateYear();
					AdjustMonthDay();
					base.Update(stopEditMode);
					// The text is rebuilt only when editing ends, so digits still being typed stay
					// as typed.
					if (stopEditMode)
						UpdateString();
				}
			}

			internal override void Inc()
			{
				// Folds any typed digits in first. It then calls the base Update directly, because
				// the year has already been applied here.
				UpdateYear();
				if (DateInfo.Year < 9998)
				{
					DateInfo.Year++;
					DateInfo.Changed = true;
				}
				AdjustMonthDay();
				base.Update(true);
				UpdateString();
			}

			internal override void Dec()
			{
				UpdateYear();
				if (DateInfo.Year > 2)
				{
					DateInfo.Year--;
					DateInfo.Changed = true;
				}
				AdjustMonthDay();
				base.Update(true);
				UpdateString();
			}

			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					// Appends while editing and below the field's width, otherwise starts over
					// with this digit. In a four-digit field, 1, 9, 9 and 5 give 1995 and move to
					// the next field.
					if (EditMode && ((FourDigits && _yearStr.Length < 4) || (!FourDigits && _yearStr.Length < 2)))
						_yearStr += e.KeyChar;
					else
						_yearStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					EditMode = true;
					if ((FourDigits && _yearStr.Length == 4) || (!FourDigits && _yearStr.Length == 2))
						return DateTimeKeyPressResult.NextField;
				}
				else if (e.KeyChar == (char)Keys.Back && EditMode)
				{
					// Backspace drops the last digit. On the last digit it ends editing and shows
					// the stored year again.
					if (_yearStr.Length > 1)
						_yearStr = _yearStr.Substring(0, _yearStr.Length - 1);
					else
					{
						EditMode = false;
						UpdateString();
					}
				}
				else
				{
					return DateTimeKeyPressResult.Unhandled;
				}
				return DateTimeKeyPressResult.Handled;
			}
		}

		///////////////////////////////////////////////////////////////////////////

		private void TextBox_Click(object sender, EventArgs e)
		{
			InputComponent.RaiseClick(true);
		}

		private void TextBox_DoubleClick(object sender, EventArgs e)
		{
			InputComponent.RaiseDoubleClick(true);
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			// TextChanged is always passed on. Only Unknown-mode changes are read as new input.
			InputComponent.RaiseTextChanged();
			if (_textChangeMode == DateTimeTextChangeMode.Unknown)
			{
				string s = TextBoxControl.Text;
				// An empty text clears the committed value when unfocused, or marks the working
				// date empty and changed when focused.
				if (s.Length == 0)
				{
					if (!HasFocus)
						ValueIsNull = true;
					else
					{
						LeaveField(false);
						_dateInfo.IsEmpty = true;
						_dateInfo.Changed = true;
						InputDatePicker.RaiseValueChanged();
					}
				}
				else
				{
					DateTime date;
					// Text that parses with this control's format info becomes the value,
					// committed if unfocused or pending if focused. Text that does not parse is
					// replaced with the current date's text.
					if (DateTime.TryParse(s, DateFormat, DateTimeStyles.NoCurrentDateDefault, out date))
					{
						if (!HasFocus)
							Value = date;
						else
						{
							LeaveField(false);
							_dateInfo.SetData(date, false);
							_dateInfo.Changed = true;
							InputDatePicker.RaiseValueChanged();
							TextBoxControl.SelectAll();
						}
					}
					else
					{
						UpdateText(DateTimeTextChangeMode.TextUpdated);
					}
				}
			}
			else if (_textChangeMode == DateTimeTextChangeMode.ValueUpdated)
			{
				// Changes made by editing refresh the open calendar and raise ValueChanged.
				// TextUpdated changes do nothing more.
				UpdateDropDown();
				InputDatePicker.RaiseValueChanged();
			}
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Listeners see the key first, and if they set Handled, none of the built-in handling
			// runs.
			InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				switch (e.KeyData)
				{
					case Keys.Enter:
						// Enter commits through validation, and Escape reverts. Both are marked
						// handled even without changes.
						LeaveField(true);
						if (_dateInfo.Changed)
							RaiseValidation(true);
						e.Handled = true;
						break;
					case Keys.Escape:
						LeaveField(false);
						if (_dateInfo.Changed)
						{
							CancelChanges();
							if (ValidationFailed)
								RaiseValidation(false);
						}
						e.Handled = true;
						break;
					case Keys.Up:
						IncField();
						e.Handled = true;
						break;
					case Keys.Down:
						DecField();
						e.Handled = true;
						break;
					case Keys.Left:
						// Left and Right wrap around the fields. In read-only mode they are left
						// to the text box.
						if (!ReadOnly)
						{
							GoToPrevField(true);
							UpdateText(DateTimeTextChangeMode.ValueUpdated);
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!ReadOnly)
						{
							GoToNextField(true);
							UpdateText(DateTimeTextChangeMode.ValueUpdated);
							e.Handled = true;
						}
						break;
					case Keys.Home:
						if (!ReadOnly)
						{
							LeaveField(true);
							InitializeDateInfo();
							GoToFirstField();
							UpdateText(DateTimeTextChangeMode.ValueUpdated);
							e.Handled = true;
						}
						break;
					case Keys.End:
						if (!ReadOnly)
						{
							LeaveField(true);
							InitializeDateInfo();
							GoToLastField();
							UpdateText(DateTimeTextChangeMode.ValueUpdated);
							e.Handled = true;
						}
						break;
					case Keys.Delete:
						// Clears the date only when the whole text is selected from the start.
						// Delete is swallowed either way, so the text box never deletes characters
						// itself.
						if (!ReadOnly && TextBoxControl.SelectionStart == 0)
						{
							int n = TextBoxControl.Text.Length;
							if (n > 0 && TextBoxControl.SelectionLength == n)
							{
								LeaveField(false);
								_dateInfo.IsEmpty = true;
								_dateInfo.Changed = true;
								UpdateText(DateTimeTextChangeMode.ValueUpdated);
							}
						}
						e.Handled = true;
						break;
					case Keys.A | Keys.Control:
						LeaveField(true);
						TextBoxControl.SelectAll();
						e.Handled = true;
						break;
					// Alt+Down and F4 open the calendar by clicking the drop-down button.
					case Keys.Alt | Keys.Down:
					case Keys.F4:
						if (!ReadOnly)
						{
							DropDownElement.PerformClick();
							e.Handled = true;
						}
						break;
				}
			}
		}

		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
			if (!e.Handled)
			{
				int keyChar = e.KeyChar;
				switch (keyChar)
				{
					// Ctrl+A (char 1), Enter and Escape were acted on in KeyDown, so their
					// characters are swallowed here. Ctrl+C (char 3) passes through so the text
					// box can copy.
					case 1:
					case (char)Keys.Enter:
					case (char)Keys.Escape:
						e.Handled = true;
						break;
					case 3:
						break;
					default:
						if (!ReadOnly)
						{
							// Control characters are ignored while the date is empty. Any other
							// key fills an empty date with today before the field handles it.
							if (!(_dateInfo.IsEmpty && Char.IsControl(e.KeyChar)))
							{
								InitializeDateInfo();
								if (_field == null)
									GoToFirstField();
								if (_field != null)
								{
									DateTimeKeyPressResult res = _field.OnKeyPress(e);
									if (res == DateTimeKeyPressResult.Handled)
									{
										_dateInfo.Changed = true;
										e.Handled = true;
									}
									else if (res == DateTimeKeyPressResult.NextField)
									{
										_dateInfo.Changed = true;
										GoToNextField(false);
										e.Handled = true;
									}
									else
									{
										// Unhandled control characters are left to the text box,
										// except backspace, which is swallowed.
										if (Char.IsControl(e.KeyChar))
										{
											if (keyChar == '\b')
												e.Handled = true;
											return;
										}
										else
										{
											// An unhandled printable character that begins the
											// next field, such as the separator, moves to that
											// field.
											if (_fieldIndex + 1 < _fields.Count && _fields[_fieldIndex + 1].StartsWith(e.KeyChar))
											{
												GoToNextField(false);
												e.Handled = true;
											}
										}
									}
								}
								UpdateText(DateTimeTextChangeMode.ValueUpdated);
							}
						}
						break;
				}
			}
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);
		}

		private void TextBox_GotFocus(object sender, EventArgs e)
		{
			// Focus moving between the popup and the box is ignored.
			// FocusNotValidatedElementIfNecessary may send focus elsewhere, in which case nothing
			// more is done.
			if (InGotFocus || (PopupForm != null && PopupForm.InternalFocusMovement))
				return;
			if (!ClosingUp)
			{
				if (FocusNotValidatedElementIfNecessary())
					return;
			}
			if (!HasFocus)
			{
				HasFocus = true;
				OnHotChanged();
			}
			if (!InFocusIfAvailable && !IsDroppedDown)
			{
				// Keyboard focus selects all. A focusing mouse press only sets JustFocused, and
				// MouseUp then selects all instead of a single field.
				if (!InputUtil.IsMouseDownInControl(TextBoxControl))
					TextBoxControl.SelectAll();
				else
					JustFocused = true;
				return;
			}
			JustFocused = false;
		}

		private void TextBox_LostFocus(object sender, EventArgs e)
		{
			if (ClosingUp || (PopupForm != null && PopupForm.InternalFocusMovement))
				return;
			// While dropping down, OnDroppingDown commits the field itself.
			if (!DroppingDown)
				LeaveField(true);
			TextBoxControl.Select(0, 0);
			if (HasFocus)
			{
				HasFocus = false;
				OnHotChanged();
			}
		}

		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			RaisePanelMouseDown(e, TextBoxControl);
			DoubleClicked = false;
			if (e.Button == MouseButtons.Left)
			{
				MouseDownOccured = true;
				if (!JustFocused)
				{
					// A double click fills an empty date with today and selects the whole text.
					// MouseUp keeps that selection through DoubleClicked.
					if (e.Clicks > 1)
					{
						LeaveField(true);
						if (InitializeDateInfo())
							UpdateText(DateTimeTextChangeMode.ValueUpdated);
						TextBoxControl.SelectAll();
						DoubleClicked = true;
						return;
					}
					// A single click selects the field under the caret, except on the click that
					// gave focus.
					if (!_dateInfo.IsEmpty)
						AdjustSelection(TextBoxControl.SelectionStart);
				}
			}
		}

		private void TextBox_MouseMove(object sender, MouseEventArgs e)
		{
			RaisePanelMouseMove(e, TextBoxControl);
		}

		private void TextBox_MouseUp(object sender, MouseEventArgs e)
		{
			RaisePanelMouseUp(e, TextBoxControl);
			if (MouseDownOccured)
			{
				if (e.Button == MouseButtons.Left)
				{
					MouseDownOccured = false;
					// After a focusing click or a double click the whole text stays selected.
					// Otherwise the text is rewritten so the clicked field is highlighted.
					if (JustFocused || DoubleClicked)
					{
						TextBoxControl.SelectAll();
						DoubleClicked = false;
					}
					else
					{
						if (!_dateInfo.IsEmpty)
							UpdateText(DateTimeTextChangeMode.TextUpdated);
					}
				}
			}
			JustFocused = false;
		}
	}
}
