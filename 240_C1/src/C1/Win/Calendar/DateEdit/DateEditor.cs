/*
 * Edits dates in a text box by sending key presses, spin commands, clipboard messages and parsing
 * through a date/time input helper built over this control. The owner, set through SetOwner,
 * supplies culture, calendar, initial field, format and pre-validation settings, and it is used
 * without null checks, so SetOwner must run before any of those paths. When the helper is
 * inactive, the keyboard and spin paths first load the current Value into it through SetData, so
 * field editing starts from the stored date. Parsing reads the date back from the helper, and
 * StopEditing deactivates the helper again.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Input;
using C1.Win.Input.Base.Editors;
using C1.Win.Input.Validation;

namespace C1.Win.Calendar.DateEdit
{
	internal class DateEditor : InputTextEditor, IDateEditor, IDateEditModel, ITextBox
	{
		#region private
		/// <summary>
		/// Owner that supplies parse, format, culture, calendar and validation settings; it is
		/// dereferenced without null checks.
		/// </summary>
		private IDateEdit _owner;
		/// <summary>
		/// Field-level date editing logic, created over this editor in the constructor.
		/// </summary>
		private IDateTimeInput _helper;
		/// <summary>
		/// Last value assigned as a DateTime; it is null when the assigned value was not a
		/// DateTime, and the getter then falls back to the base value.
		/// </summary>
		private DateTime? _value;
		/// <summary>
		/// Lets OnMouseUp ignore a release whose press did not reach this control.
		/// </summary>
		private bool _mouseDownOccured;
		/// <summary>
		/// Set by a multi-click left press so that the following release selects all the text
		/// again.
		/// </summary>
		private bool _spDoubleClick;
		#endregion

		public DateEditor() : base()
		{
			this._helper = new DateTimeInputHelper(this);
		}

		public void SetOwner(IDateEdit owner)
		{
			this._owner = owner;
		}

		public void SetText(string text)
		{
			this.SetBaseText(text, true);
		}

		/// <summary>
		/// Returns a date plus a flag that is true when the value gave no date. A DateTime is used
		/// as is, and other IConvertible values go through Convert.ToDateTime with the editor
		/// culture, with any conversion error swallowed. Values such as null or DBNull (whose
		/// conversion throws) fall back to DateTime.MinValue when the owner's DateTimeStyle
		/// includes AllowDefault, and to the current time otherwise.
		/// </summary>
		private (DateTime, bool) GetDate(object value)
		{
			if (value is DateTime)
			{
				DateTime res = (DateTime)value;
				return (res, false);
			}

			if (value is IConvertible)
			{
				try
				{
					return (Convert.ToDateTime(value, this.CultureInfo), false);
				}
				catch (Exception)
				{
					// ignore
				}
			}

			if ((this._owner.ParseInfo.DateTimeStyle & DateTimeStyle.AllowDefault) == DateTimeStyle.AllowDefault)
			{
				return (DateTime.MinValue, true);
			}

			return (DateTime.Now, true);
		}

		/// <summary>
		/// Loads the helper with the converted date and with the flag telling whether that date is
		/// only a fallback.
		/// </summary>
		private void SetData(object value)
		{
			var res = GetDate(value);
			var date = res.Item1;
			var isDefaults = res.Item2;
			this._helper.SetData(date, isDefaults);
		}

		private bool InitializeField(DateTimeField goToField)
		{
			// With Automatic, keeps the current field or moves to the owner's initial field;
			// otherwise moves to the requested field. If that fails, falls back to the day field.
			if (goToField == DateTimeField.Automatic ? (this._helper.IsFieldSelected || this._helper.GoToField(this._owner.InitialField, false)) : this._helper.GoToField(goToField, false))
			{
				return true;
			}

			return this._helper.GoToField(DateTimeField.DayOfMonth, false);
		}

		/// <summary>
		/// The getter prefers the stored DateTime. The setter records the value only when it is a
		/// DateTime, but it always forwards the value to the base.
		/// </summary>
		public override object Value
		{
			get { return this._value?? base.Value; }
			set 
			{ 
				this._value = value as DateTime?;
				base.Value = value;
			}
		}

		/// <summary>
		/// The data type is fixed to DateTime, and assignments to it are ignored.
		/// </summary>
		public override Type DataType
		{ 
			get { return typeof(DateTime); }
			set { }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// The base handler, and with it TextChanged, runs only when the helper reports that
			// the text change should go on.
			if (this._helper.OnTextChanged())
			{
				base.OnTextChanged(e);
			}
		}

		/// <summary>
		/// Default parsing is used only while the helper is inactive; while the helper is active,
		/// TypedParsing takes the date from it.
		/// </summary>
		protected override bool IsDefaultPasing()
		{
			return !this._helper.Active;
		}

		/// <summary>
		/// Takes the value from the helper. When raiseEvents is true, it runs the owner's
		/// pre-validation on the value's string form. Failures return true with a reason:
		/// EditValidation for a rejected string, or TypeConvert for a FormatException (the message
		/// is replaced) or an InvalidCastException (the message is appended in parentheses).
		/// Otherwise the base parsing runs on the helper's value.
		/// </summary>
		protected override (bool, ErrorReason) TypedParsing(ref object parsedValue, ErrorInfo errorInfo, bool raiseEvents)
		{
			try
			{
				parsedValue = this._helper.GetData();
				errorInfo.ErrorMessage = this._owner.PreValidation.ErrorMessage;
				if (raiseEvents && !this._owner.PreValidation.Validate(Convert.ToString(parsedValue), errorInfo))
				{
					return (true, ErrorReason.EditValidation);
				}
			}
			catch (FormatException ex)
			{
				errorInfo.ErrorMessage = ex.Message;
				return (true, ErrorReason.TypeConvert);
			}
			catch (InvalidCastException ex)
			{
				errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + ex.Message + ")";
				return (true, ErrorReason.TypeConvert);
			}

			return base.TypedParsing(ref parsedValue, errorInfo, raiseEvents);
		}

		protected override bool UpdateValue()
		{
			// The format goes to the helper before the inner value is loaded, so the loaded date
			// uses the current format.
			this._helper.SetFormat(this._owner.FormatType, this._owner.CustomFormat);
			this.SetData(this.GetInnerValue());

			return true;
		}

		protected override void StopEditing()
		{
			// Deactivating the helper first makes the next key press or spin reload Value through
			// SetData.
			this._helper.Active = false;

			base.StopEditing();
		}

		/// <summary>
		/// Clear, cut and copy messages go to the helper unless the control is read-only. The
		/// message stops here only if the helper handled it; otherwise the default text box
		/// handling runs.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case NativeMethods.WM_CLEAR:
					if (!this.ReadOnly && this._helper.Clear())
					{
						return;
					}
					break;
				case NativeMethods.WM_CUT:
					if (!this.ReadOnly && this._helper.Cut())
					{
						return;
					}
					break;
				case NativeMethods.WM_COPY:
					if (!this.ReadOnly && this._helper.Copy())
					{
						return;
					}
					break;
			}

			base.WndProc(ref m);
		}

		protected override void ProcessKeyDown(KeyEventArgs e)
		{
			base.ProcessKeyDown(e);

			// An unhandled key reaches the helper only while neither this control nor the owner
			// control is disposed.
			if (!e.Handled && !this.IsDisposed && !((Control)(object)this._owner).IsDisposed)
			{
				if (!this._helper.Active)
				{
					this.SetData(this.Value);
				}

				this._helper.OnKeyDown(e);
			}
		}

		protected override void ProcessKeyPress(KeyPressEventArgs e)
		{
			base.ProcessKeyPress(e);

			if (!e.Handled && !this.IsDisposed && !((Control)(object)this._owner).IsDisposed)
			{
				// Ctrl+C, Ctrl+V and Ctrl+X characters are never passed to the helper.
				switch (e.KeyChar)
				{
					case '\u0003': // Ctrl+C
					case '\u0016': // Ctrl+V
					case '\u0018': // Ctrl+X
						break;

					default:
						{
							if (!this._helper.Active)
							{
								this.SetData(this.Value);
							}

							this._helper.OnKeyPress(e);
						}
						break;
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this._mouseDownOccured = true;
			base.OnMouseDown(e);
			this._spDoubleClick = false;
			// While the helper is active, a left double-click selects all the text and marks it to
			// be selected again on release. A single click instead snaps the selection to the
			// field at the caret.
			if (!this.IsDisposed && this._helper.Active && e.Button == MouseButtons.Left)
			{
				if (e.Clicks > 1)
				{
					this.SelectAll();
					this._spDoubleClick = true;
				}
				else
				{
					this._helper.AdjustSelection(this.SelectionStart);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!this._mouseDownOccured)
			{
				return;
			}

			this._mouseDownOccured = false;
			base.OnMouseUp(e);
			// Selects all again after a double-click, because the release could otherwise change
			// the selection that the press made.
			if (!this.IsDisposed && this._helper.Active && e.Button == MouseButtons.Left && this._spDoubleClick)
			{
				this.SelectAll();
				this._spDoubleClick = false;
			}
		}

		public override void UpdateSelection()
		{
			// With empty or null text nothing happens. Otherwise the owner's initial field is
			// tried first, and the base selection runs only if that fails.
			if (this.Text != String.Empty && this.Text != null && (!this._helper.GoToField(this._owner.InitialField, true)))
			{
				base.UpdateSelection();
			}
		}

		#region IDateEditModel
		/// <summary>
		/// These model members forward to the owner unchanged.
		/// </summary>
		CalendarSettings IDateEditModel.Calendar
		{ 
			get { return this._owner.Calendar; }
		}

		DateTimeField IDateEditModel.InitialField
		{
			get { return this._owner.InitialField; }
		}

		CultureInfo IDateEditModel.GetCulture()
		{
			return this._owner.GetCulture();
		}

		System.Globalization.Calendar IDateEditModel.GetCalendar()
		{
			return this._owner.GetCalendar();
		}
		#endregion IDateEditModel

		#region IDateEditor
		/// <summary>
		/// These editor options are stored on the helper, not on this control.
		/// </summary>
		int IDateEditor.MinShortYear
		{
			get { return this._helper.MinShortYear; }
			set { this._helper.MinShortYear = value; }
		}

		bool IDateEditor.WrapDateTimeFields
		{
			get { return this._helper.WrapDateTimeFields; }
			set { this._helper.WrapDateTimeFields = value; }
		}

		bool IDateEditor.AutoChangePosition
		{
			get { return this._helper.AutoChangePosition; }
			set { this._helper.AutoChangePosition = value; }
		}

		bool IDateEditor.LoopPosition
		{
			get { return this._helper.LoopPosition; }
			set { this._helper.LoopPosition = value; }
		}

		/// <summary>
		/// Loads the stored value if the helper is inactive, then increments only when
		/// InitializeField managed to select a field.
		/// </summary>
		void IDateEditor.SpinUp(DateTimeField goToField)
		{
			if (!this._helper.Active)
			{
				this.SetData(this.Value);
			}

			if (this.InitializeField(goToField))
			{
				this._helper.Inc();
			}
		}

		/// <summary>
		/// Loads the stored value if the helper is inactive, then decrements only when
		/// InitializeField managed to select a field.
		/// </summary>
		void IDateEditor.SpinDown(DateTimeField goToField)
		{
			if (!this._helper.Active)
			{
				this.SetData(this.Value);
			}

			if (this.InitializeField(goToField))
			{
				this._helper.Dec();
			}
		}
		#endregion IDateEditor

		#region ITextBox
		/// <summary>
		/// Runs UpdateValueWithCurrentText in the requested edit mode. If the current mode differs,
		/// it switches to the requested mode first and restores the previous mode afterwards.
		/// </summary>
		void ITextBox.UpdateValueWithCurrentText(bool forceEditMode)
		{
			if (forceEditMode == this.EditMode)
			{
				this.UpdateValueWithCurrentText();
				return;
			}

			var oldMode = this.EditMode;

			this.SetEditMode(forceEditMode);
			this.UpdateValueWithCurrentText();
			this.SetEditMode(oldMode);
		}

		/// <summary>
		/// Leaving edit mode calls base.StopEditing directly, so unlike the StopEditing override it
		/// does not deactivate the helper.
		/// </summary>
		private void SetEditMode(bool editMode)
		{
			if (editMode)
			{
				this.StartEditing(false, false);
			}
			else
			{
				base.StopEditing();
			}
		}

		internal void DoStartEditing(bool clearModified, bool updateValueBeforeEdit)
		{
			this.StartEditing(clearModified, updateValueBeforeEdit);
		}

		/// <summary>
		/// Goes through the StopEditing override, so the helper is deactivated as well.
		/// </summary>
		internal void DoStopEditing()
		{
			this.StopEditing();
		}

		void ITextBox.Select(int start, int length)
		{
			this.Select(start, length);
		}
		#endregion ITextBox
	}
}
