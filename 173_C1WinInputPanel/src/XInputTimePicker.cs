/*
 * Provides a time-entry box: a single-line text box with up/down spin buttons, where the time is
 * edited one segment at a time. UpdateFormat parses the format pattern into an ordered list of
 * fields: hour, minute, second, AM/PM designator, time separator and literal text. UpdateText asks
 * every field to append its text to one StringBuilder, and each field records its Start and Length
 * so the active segment can be selected in the text box. All fields share one TimeInfo editing
 * buffer. A selected field keeps a private working copy and writes it back through Update or
 * Leave. Edits stay in that buffer, marked Changed, until Enter or validation copies them into the
 * committed _value; Escape reloads the buffer from _value.
 */
namespace C1.Win.InputPanel
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Text;
    using System.Collections.Specialized;

    using C1.Framework;
    
    #endregion Using directives

    internal class XInputTimePicker : XInputElement
    {
		#region Sub-classes

		/// <summary>
		/// Shared editing buffer for all fields. Hour, Minute and Second are the editable
		/// components. Time keeps the last whole value passed to SetTime. IsEmpty marks a cleared
		/// box, and Changed marks edits not yet committed.
		/// </summary>
		private class TimeInfo
		{
			private TextInfo _textInfo;
			/// <summary>
			/// This is a clone of the culture's DateTimeFormat, so changes made through the
			/// TimeFormat property reach only this picker and not the culture object.
			/// </summary>
			private DateTimeFormatInfo _dtFormat;

			internal DateTime Time;
			internal Int32 Hour;
			internal Int32 Minute;
			internal Int32 Second;
			internal Boolean IsEmpty;
			internal Boolean Changed;

			internal TimeInfo()
			{
				this.UpdateCulture(CultureInfo.CurrentCulture);
				// The buffer starts empty. Its components are all zero, which is midnight.
				this.SetData(DateTime.MinValue, true);
			}

			internal TextInfo TextInfo { get { return this._textInfo; } }

			internal DateTimeFormatInfo DTFormat { get { return this._dtFormat; } }

			internal void UpdateCulture(CultureInfo culture)
			{
				this._textInfo = culture.TextInfo;
				this._dtFormat = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
			}

			internal void SetData(DateTime time, Boolean isEmpty)
			{
				this.SetTime(time);
				this.IsEmpty = isEmpty;
				this.Changed = false;
			}

			/// <summary>
			/// Time is kept beside the components so that TimeField.Update can fall back to it when
			/// the components do not form a valid time.
			/// </summary>
			internal void SetTime(DateTime time)
			{
				this.Hour = time.Hour;
				this.Minute = time.Minute;
				this.Second = time.Second;
				this.Time = time;
			}

			/// <summary>
			/// The time is rebuilt on 1 January of year 1, so only the time of day carries meaning.
			/// An out-of-range component, such as Hour 24, makes the DateTime constructor throw
			/// ArgumentOutOfRangeException. An empty buffer returns MinValue, which is also
			/// midnight, so callers must test IsEmpty to tell "empty" from 00:00:00.
			/// </summary>
			internal DateTime GetTime()
			{
				if (!this.IsEmpty)
				{
					return new DateTime(1, 1, 1, this.Hour, this.Minute, this.Second, 0);
				}
				return DateTime.MinValue;
			}

			/// <summary>
			/// Compares characters without regard to case, using the culture's TextInfo. For
			/// example, a typed 'p' matches a 'P' designator.
			/// </summary>
			internal Boolean CharsEqual(Char c1, Char c2)
			{
				return (c1 == c2) || (this.TextInfo.ToUpper(c1) == this.TextInfo.ToUpper(c2));
			}
		}

		/// <summary>
		/// Base class for one segment of the displayed text. Start and Length are rewritten on
		/// every GetText call, so they only match the text produced by the latest UpdateText. All
		/// Boolean state is packed as bit masks into a single BitVector32.
		/// </summary>
		private abstract class TimeField
		{
			internal TimeInfo TimeInfo;

			internal Int32 Start;
			internal Int32 Length;

			private const Int32 FLAG_IsSelectable = 0x0001;
			private const Int32 FLAG_Selected     = 0x0002;
			private const Int32 FLAG_EditMode     = 0x0004;
			private const Int32 FLAG_ZeroMode     = 0x0008;
			private const Int32 FLAG_Mode24       = 0x0010;
			private const Int32 FLAG_LeadingZero  = 0x0020;
			private const Int32 FLAG_Pm           = 0x0040;
			private const Int32 FLAG_OneChar      = 0x0080;

			private BitVector32 _tfFlags;

			internal abstract void GetText(StringBuilder sb);

			internal Boolean IsSelectable
			{
				get { return this._tfFlags[FLAG_IsSelectable]; }
				set { this._tfFlags[FLAG_IsSelectable] = value; }
			}

			internal Boolean Selected
			{
				get { return this._tfFlags[FLAG_Selected]; }
				set { this._tfFlags[FLAG_Selected] = value; }
			}

			/// <summary>
			/// EditMode is true while the field holds a typed or spun working value that differs
			/// from the buffer. While it is set, the field shows that value without its leading
			/// zero.
			/// </summary>
			internal Boolean EditMode
			{
				get { return this._tfFlags[FLAG_EditMode]; }
				set { this._tfFlags[FLAG_EditMode] = value; }
			}

			/// <summary>
			/// ZeroMode records that a '0' was typed as the first digit, so the next digit
			/// completes the field.
			/// </summary>
			internal Boolean ZeroMode
			{
				get { return this._tfFlags[FLAG_ZeroMode]; }
				set { this._tfFlags[FLAG_ZeroMode] = value; }
			}

			internal Boolean Mode24
			{
				get { return this._tfFlags[FLAG_Mode24]; }
				set { this._tfFlags[FLAG_Mode24] = value; }
			}

			internal Boolean LeadingZero
			{
				get { return this._tfFlags[FLAG_LeadingZero]; }
				set { this._tfFlags[FLAG_LeadingZero] = value; }
			}

			internal Boolean Pm
			{
				get { return this._tfFlags[FLAG_Pm]; }
				set { this._tfFlags[FLAG_Pm] = value; }
			}

			internal Boolean OneChar
			{
				get { return this._tfFlags[FLAG_OneChar]; }
				set { this._tfFlags[FLAG_OneChar] = value; }
			}

			/// <summary>
			/// Marks the field as selected and clears any partial entry. The overrides then load
			/// their working copy from the shared buffer.
			/// </summary>
			internal virtual void Enter()
			{
				this.Selected = true;
				this.EditMode = false;
				this.ZeroMode = false;
			}

			/// <summary>
			/// With commitChanges set, the working copy is written to the buffer first. Without it,
			/// the copy is dropped, because an unselected field reloads from the buffer on its next
			/// GetText.
			/// </summary>
			internal void Leave(Boolean commitChanges)
			{
				if (commitChanges) { this.Update(true); }
				this.Selected = false;
				this.EditMode = false;
				this.ZeroMode = false;
			}

			/// <summary>
			/// Rebuilds the time from the components the subclass just wrote. If they are invalid,
			/// all three components revert to the last time passed to SetTime, so one bad value
			/// cannot leave the buffer inconsistent.
			/// </summary>
			internal virtual void Update(Boolean stopEditMode)
			{
				if (stopEditMode) { this.EditMode = false; }
				DateTime time;
				try
				{
					time = this.TimeInfo.GetTime();
				}
				catch (ArgumentOutOfRangeException)
				{
					time = this.TimeInfo.Time;
				}
				this.TimeInfo.SetTime(time);
				this.ZeroMode = false;
			}

			/// <summary>
			/// Fields that cannot be edited, such as separators and literal text, keep these no-op
			/// defaults.
			/// </summary>
			internal virtual void Inc() { }

			internal virtual void Dec() { }

			internal virtual DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				return DateTimeKeyPressResult.Unhandled;
			}

			/// <summary>
			/// The key-press handler uses this to jump to the next field when the typed character
			/// is that field's first character.
			/// </summary>
			internal virtual Boolean StartsWith(Char c) { return false; }
		}

		/// <summary>
		/// Literal text taken from the format pattern, with escapes and quotes already removed. It
		/// is never selectable.
		/// </summary>
		private class ConstantField : TimeField
		{
			private String _fieldText;

			internal ConstantField(String text)
			{
				this._fieldText = text;
			}

			internal override void GetText(StringBuilder sb)
			{
				this.Start = sb.Length;
				sb.Append(this._fieldText);
				this.Length = sb.Length - this.Start;
			}

			/// <summary>
			/// A typed character matches the literal's first character, or its first non-space
			/// character when the literal begins with whitespace. For example, the text " -"
			/// matches a typed '-'. An empty literal matches nothing.
			/// </summary>
			internal override Boolean StartsWith(Char c)
			{
				if (String.IsNullOrEmpty(this._fieldText)) { return false; }
				
				// Constant field text can start with space or separator, i.e. val$ 
				if (this.TimeInfo.CharsEqual(c, this._fieldText[0])) { return true; }
				if (Char.IsWhiteSpace(this._fieldText, 0))
				{
					Int32 i = 1;
					Int32 n = this._fieldText.Length;
					for (; i < n && Char.IsWhiteSpace(this._fieldText, i); i++) { }
					if (i < n && this.TimeInfo.CharsEqual(c, this._fieldText[i])) { return true; }
				}
				return false;
			}
		}

		/// <summary>
		/// Renders the culture's current TimeSeparator each time the text is rebuilt, so a culture
		/// refresh shows up without reparsing the format.
		/// </summary>
		private class TimeSeparatorField : TimeField
		{
			internal override void GetText(StringBuilder sb)
			{
				this.Start = sb.Length;
				sb.Append(this.TimeInfo.DTFormat.TimeSeparator);
				this.Length = sb.Length - this.Start;
			}

			internal override Boolean StartsWith(Char c)
			{
				String sep = this.TimeInfo.DTFormat.TimeSeparator;
				return !String.IsNullOrEmpty(sep) && this.TimeInfo.CharsEqual(c, sep[0]);
			}
		}

		/// <summary>
		/// Hour segment. _hour is the working value from 0 to 23. _currHour is the number shown:
		/// the same as _hour in 24-hour mode, and 1 to 12 in 12-hour mode, with Pm tracking the
		/// half of the day.
		/// </summary>
		private class HourField : TimeField
		{
			private Int32 _hour;
			private Int32 _currHour;

			internal HourField(Boolean mode24, Boolean leadingZero)
			{
				this.Mode24 = mode24;
				this.LeadingZero = leadingZero;
				this.IsSelectable = true;
			}

			/// <summary>
			/// In 12-hour mode, 0 becomes 12 with Pm false, 12 becomes 12 with Pm true, and 13
			/// becomes 1 with Pm true.
			/// </summary>
			private void UpdateCurrHour()
			{
				if (this.Mode24)
				{
					this._currHour = this._hour;
				}
				else
				{
					if (this._hour < 12)
					{
						this.Pm = false;
						this._currHour = this._hour;
					}
					else
					{
						this.Pm = true;
						this._currHour = this._hour - 12;
					}
					if (this._currHour == 0)
					{
						this._currHour = 12;
					}
				}
			}

			/// <summary>
			/// An unselected field reloads the hour from the buffer. A selected field shows its
			/// working value. The leading zero is left out while digits are being typed, so a typed
			/// '1' shows as "1" and not "01".
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				this.Start = sb.Length;
				if (!this.Selected)
				{
					this._hour = this.TimeInfo.Hour;
					this.UpdateCurrHour();
				}
				if (!this.EditMode && this.LeadingZero && (this._currHour < 10))
				{
					sb.Append('0');
				}
				sb.Append(this._currHour);
				this.Length = sb.Length - this.Start;
			}

			internal override void Enter()
			{
				base.Enter();
				this._hour = this.TimeInfo.Hour;
				this.UpdateCurrHour();
			}

			/// <summary>
			/// Writes back only when the working value was changed. The hour is then reread,
			/// because base.Update may have reverted it.
			/// </summary>
			internal override void Update(Boolean stopEditMode)
			{
				if (this.EditMode)
				{
					this.TimeInfo.Hour = this._hour;
					base.Update(stopEditMode);
					this._hour = this.TimeInfo.Hour;
					this.UpdateCurrHour();
				}
			}

			/// <summary>
			/// Wraps across the whole day even in 12-hour mode, so spinning up from 11 AM gives 12
			/// PM. Update(true) writes the new hour straight into the buffer and ends edit mode.
			/// </summary>
			internal override void Inc()
			{
				if (this._hour < 23)
				{
					this._hour++;
				}
				else
				{
					this._hour = 0;
				}
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			internal override void Dec()
			{
				if (this._hour > 0)
				{
					this._hour--;
				}
				else
				{
					this._hour = 23;
				}
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			/// <summary>
			/// Builds the hour from typed digits. In 24-hour mode, '1' is accepted and the field
			/// stays selected; a following '5' makes 15, which is above 2, so the result is
			/// NextField. A first digit of 3 to 9 advances at once, because no valid hour continues
			/// from it. A first '0' sets ZeroMode, and the next digit (for example '7', giving 7)
			/// completes the field and advances.
			/// </summary>
			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				DateTimeKeyPressResult result = DateTimeKeyPressResult.Handled;
				Boolean modified = false;
				Boolean updateText = true;
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					Int32 val = e.KeyChar - '0';
					// In 12-hour mode, afternoon hours 13 to 23 are brought back to 1 to 11 before
					// the new digit is appended.
					if (!this.Mode24 && (this._hour > 12)) { this._hour -= 12; }
					Int32 hour = (this._hour * 10) + val;
					Boolean zeroMode = this.ZeroMode;
					if (this.EditMode && (hour < 24))
					{
						this._hour = hour;
					}
					else
					{
						this._hour = val;
						if (val == 0)
						{
							zeroMode = false;
							this.ZeroMode = true;
						}
					}
					this.EditMode = true;
					if (zeroMode || (this._hour > 2))
					{
						this.ZeroMode = false;
						result = DateTimeKeyPressResult.NextField;
					}
					modified = true;
				}
				else if ((e.KeyChar == '\b') && this.EditMode)
				{
					this.ZeroMode = false;
					if (!this.Mode24)
					{
						this._hour = this._currHour;
					}
					if (this._hour > 10)
					{
						this._hour /= 10;
						modified = true;
					}
					else
					{
						this.EditMode = false;
						this._hour = this.TimeInfo.Hour;
					}
				}
				else
				{
					updateText = false;
					result = DateTimeKeyPressResult.Unhandled;
				}
				// In 12-hour mode, a typed hour stays in the half of the day that was shown. For
				// example, with PM displayed, typing '3' stores 15, which is shown as 3.
				if (modified && !this.Mode24)
				{
					if (this.Pm && (this._hour < 12))
					{
						this._hour += 12;
					}
				}
				if (updateText)
				{
					this.UpdateCurrHour();
				}
				return result;
			}
		}

		/// <summary>
		/// Minute segment. _minute is the working value from 0 to 59, loaded on Enter and written
		/// back by Update.
		/// </summary>
		private class MinuteField : TimeField
		{
			private Int32 _minute;

			internal MinuteField(Boolean leadingZero)
			{
				this.LeadingZero = leadingZero;
				this.IsSelectable = true;
			}

			/// <summary>
			/// Works like the hour text: the buffer value is shown unless the field is selected,
			/// and there is no leading zero while typing.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				this.Start = sb.Length;
				if (!this.Selected)
				{
					this._minute = this.TimeInfo.Minute;
				}
				if (!this.EditMode && this.LeadingZero && (this._minute < 10))
				{
					sb.Append('0');
				}
				sb.Append(this._minute);
				this.Length = sb.Length - this.Start;
			}

			internal override void Enter()
			{
				base.Enter();
				this._minute = this.TimeInfo.Minute;
			}

			/// <summary>
			/// Writes the working minute into the buffer, then rereads it in case base.Update
			/// reverted an invalid time.
			/// </summary>
			internal override void Update(Boolean stopEditMode)
			{
				if (this.EditMode)
				{
					this.TimeInfo.Minute = this._minute;
					base.Update(stopEditMode);
					this._minute = this.TimeInfo.Minute;
				}
			}

			/// <summary>
			/// Wraps from 59 to 0 without carrying into the hour.
			/// </summary>
			internal override void Inc()
			{
				if (this._minute < 59)
				{
					this._minute++;
				}
				else
				{
					this._minute = 0;
				}
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			internal override void Dec()
			{
				if (this._minute > 0)
				{
					this._minute--;
				}
				else
				{
					this._minute = 59;
				}
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			/// <summary>
			/// A first digit of 6 to 9 advances at once, because no minute starts with it. Typing
			/// '4' then '5' gives 45, which is above 5, so the result is NextField. After a leading
			/// '0', the next digit always advances. A second digit that would reach 60 or more
			/// starts a new value instead.
			/// </summary>
			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				DateTimeKeyPressResult result = DateTimeKeyPressResult.Handled;
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					Int32 val = e.KeyChar - '0';
					Int32 minute = (this._minute * 10) + val;
					Boolean zeroMode = this.ZeroMode;
					if (this.EditMode && (minute < 60))
					{
						this._minute = minute;
					}
					else
					{
						this._minute = val;
						if (val == 0)
						{
							zeroMode = false;
							this.ZeroMode = true;
						}
					}
					this.EditMode = true;
					if (zeroMode || (this._minute > 5))
					{
						this.ZeroMode = false;
						result = DateTimeKeyPressResult.NextField;
					}
				}
				else if ((e.KeyChar == '\b') && this.EditMode)
				{
					this.ZeroMode = false;
					if (this._minute > 10)
					{
						this._minute /= 10;
					}
					else
					{
						this.EditMode = false;
						this._minute = this.TimeInfo.Minute;
					}
				}
				else
				{
					result = DateTimeKeyPressResult.Unhandled;
				}
				return result;
			}
		}

		/// <summary>
		/// Second segment. It follows the same rules as MinuteField, with the working value _second
		/// from 0 to 59.
		/// </summary>
		private class SecondField : TimeField
		{
			private Int32 _second;

			internal SecondField(Boolean leadingZero)
			{
				this.LeadingZero = leadingZero;
				this.IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				this.Start = sb.Length;
				if (!this.Selected)
				{
					this._second = this.TimeInfo.Second;
				}
				if (!this.EditMode && this.LeadingZero && (this._second < 10))
				{
					sb.Append('0');
				}
				sb.Append(this._second);
				this.Length = sb.Length - this.Start;
			}

			internal override void Enter()
			{
				base.Enter();
				this._second = this.TimeInfo.Second;
			}

			internal override void Update(Boolean stopEditMode)
			{
				if (this.EditMode)
				{
					this.TimeInfo.Second = this._second;
					base.Update(stopEditMode);
					this._second = this.TimeInfo.Second;
				}
			}

			internal override void Inc()
			{
				if (this._second < 59)
				{
					this._second++;
				}
				else
				{
					this._second = 0;
				}
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			internal override void Dec()
			{
				if (this._second > 0)
				{
					this._second--;
				}
				else
				{
					this._second = 59;
				}
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			/// <summary>
			/// Same digit rules as the minute: 6 to 9 first, or any digit after a leading '0',
			/// moves on to the next field.
			/// </summary>
			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				DateTimeKeyPressResult result = DateTimeKeyPressResult.Handled;
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					Int32 val = e.KeyChar - '0';
					Int32 second = (this._second * 10) + val;
					Boolean zeroMode = this.ZeroMode;
					if (this.EditMode && (second < 60))
					{
						this._second = second;
					}
					else
					{
						this._second = val;
						if (val == 0)
						{
							zeroMode = false;
							this.ZeroMode = true;
						}
					}
					this.EditMode = true;
					if (zeroMode || (this._second > 5))
					{
						this.ZeroMode = false;
						result = DateTimeKeyPressResult.NextField;
					}
				}
				else if ((e.KeyChar == '\b') && this.EditMode)
				{
					this.ZeroMode = false;
					if (this._second > 10)
					{
						this._second /= 10;
					}
					else
					{
						this.EditMode = false;
						this._second = this.TimeInfo.Second;
					}
				}
				else
				{
					result = DateTimeKeyPressResult.Unhandled;
				}
				return result;
			}
		}

		/// <summary>
		/// AM/PM segment. _hour is a working copy of the full 0 to 23 hour; this field only moves
		/// it by 12 hours.
		/// </summary>
		private class AMPMField : TimeField
		{
			private Int32 _hour;

			internal AMPMField(Boolean oneChar)
			{
				this.OneChar = oneChar;
				this.IsSelectable = true;
			}

			/// <summary>
			/// Shows the AM designator below hour 12 and the PM designator from 12 on. With
			/// OneChar, built from a single 't', only the first character is shown. When the
			/// culture has no AM designator nothing is written and Length is 0.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				this.Start = sb.Length;
				if (!this.Selected)
				{
					this._hour = this.TimeInfo.Hour;
				}
				DateTimeFormatInfo dtFormat = this.TimeInfo.DTFormat;
				if (!String.IsNullOrEmpty(dtFormat.AMDesignator))
				{
					String str = (this._hour < 12) ? dtFormat.AMDesignator : dtFormat.PMDesignator;
					if (this.OneChar)
					{
						sb.Append(str[0]);
					}
					else
					{
						sb.Append(str);
					}
				}
				this.Length = sb.Length - this.Start;
			}

			internal override void Enter()
			{
				base.Enter();
				this._hour = this.TimeInfo.Hour;
			}

			internal override void Update(Boolean stopEditMode)
			{
				if (this.EditMode)
				{
					this.TimeInfo.Hour = this._hour;
					base.Update(stopEditMode);
					this._hour = this.TimeInfo.Hour;
				}
			}

			/// <summary>
			/// Inc and Dec both switch between halves of the day, for example 9 to 21 and 21 to 9.
			/// </summary>
			internal override void Inc()
			{
				this._hour += (this._hour < 12) ? 12 : -12;
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			internal override void Dec()
			{
				this._hour += (this._hour < 12) ? 12 : -12;
				this.EditMode = true;
				this.TimeInfo.Changed = true;
				this.Update(true);
			}

			/// <summary>
			/// Keys are matched, ignoring case, against the first character of each designator. The
			/// defaults 'A' and 'P' are used when the culture has no AM designator. Picking a half
			/// moves the hour by 12 only when needed, then advances to the next field.
			/// </summary>
			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				DateTimeFormatInfo dtFormat = this.TimeInfo.DTFormat;
				Char am = 'A', pm = 'P';
				if (!String.IsNullOrEmpty(dtFormat.AMDesignator))
				{
					am = dtFormat.AMDesignator[0];
					pm = dtFormat.PMDesignator[0];
				}
				
				DateTimeKeyPressResult result = DateTimeKeyPressResult.Unhandled;
				if (this.TimeInfo.CharsEqual(e.KeyChar, am))
				{
					if (this._hour >= 12)
					{
						this._hour -= 12;
					}
					this.EditMode = true;
					result = DateTimeKeyPressResult.NextField;
				}
				else if (this.TimeInfo.CharsEqual(e.KeyChar, pm))
				{
					if (this._hour < 12)
					{
						this._hour += 12;
					}
					this.EditMode = true;
					result = DateTimeKeyPressResult.NextField;
				}
				else if ((e.KeyChar == '\b') && this.EditMode)
				{
					this.EditMode = false;
					this._hour = this.TimeInfo.Hour;
					result = DateTimeKeyPressResult.Handled;
				}
				return result;
			}
		}
		#endregion Sub-classes

		#region Constructors

		/// <summary>
		/// The committed value starts as InputUtil.TimeAsDateTime, while the editing buffer starts
		/// empty until UpdateTimeInfo copies the value in.
		/// </summary>
		internal XInputTimePicker(InputTimePicker inputTimePicker)
            : base(inputTimePicker)
        {
			this._value = InputUtil.TimeAsDateTime;
			this._timeInfo = new TimeInfo();
        }
		#endregion Constructors

		#region Member variables

		private C1.Framework.DockPanel _dockPanel;
		private InputTextBoxElement _textBoxElement;
		private C1.Framework.DockPanel _spinPanel;
		private InputRepeatButtonElement _spinUpButton;
		private InputRepeatButtonElement _spinDownButton;
		private C1.Framework.RowPanel _upArrowElement;
		private C1.Framework.RowPanel _downArrowElement;
		private HorizontalAlignment _textAlign = HorizontalAlignment.Left;

		/// <summary>
		/// The committed time of day, always stored on 1 January of year 1. The date part is
		/// supplied separately by GetDatePart.
		/// </summary>
		private DateTime _value;
		private TimeInfo _timeInfo;
		/// <summary>
		/// Set only for the length of a Text assignment in UpdateText. When TextChanged sees
		/// Unknown, the change did not come from this class.
		/// </summary>
		private DateTimeTextChangeMode _textChangeMode = DateTimeTextChangeMode.Unknown;

		private String _format = String.Empty;
		private TimeField _field;
		private List<TimeField> _fields = new List<TimeField>();
		/// <summary>
		/// Index of _field within _fields, or -1 when no field is selected.
		/// </summary>
		private Int32 _fieldIndex = -1;

		#endregion Member variables

		#region Overrides

		/// <summary>
		/// The spin panel is docked on the right and the text box fills the rest. Both repeat
		/// buttons start with Delay 500 and Interval 150, values that the SpinButtonPress
		/// properties can change later.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// Create child elements
			this._dockPanel = new HitTestableDockPanel(this);
			this._textBoxElement = new InputTextBoxElement(this);
			this._spinPanel = new DockPanel();

			this._spinUpButton = new InputRepeatButtonElement();
			this._spinUpButton.Click += SpinUpButton_Click;
			this._spinUpButton.Delay = 500;
			this._spinUpButton.Interval = 150;
			this._spinDownButton = new InputRepeatButtonElement();
			this._spinDownButton.Click += SpinDownButton_Click;
			this._spinDownButton.Delay = 500;
			this._spinDownButton.Interval = 150;
			this._upArrowElement = new RowPanel();
			this._downArrowElement = new RowPanel();

			this._spinPanel.AddChild(this._spinUpButton, DockStyle.Top);
			this._spinPanel.AddChild(this._spinDownButton, DockStyle.Bottom);
			this._spinUpButton.Children.Add(this._upArrowElement);
			this._spinDownButton.Children.Add(this._downArrowElement);

			this._dockPanel.AddChild(this._spinPanel, DockStyle.Right);
			this._dockPanel.AddChild(this._textBoxElement, DockStyle.Fill);
			this.Children.Add(this._dockPanel);

			// Setup textbox
			TextBox textBox = this._textBoxElement.TextBox;
			// The text box stays single-line and is not a tab stop. All editing goes through the
			// key and mouse handlers attached below.
			textBox.AcceptsTab = false;
			textBox.TabStop = false;
			textBox.AcceptsReturn = false;
			textBox.Multiline = false;
			textBox.Click += TextBox_Click;
			textBox.DoubleClick += TextBox_DoubleClick;
			textBox.TextChanged += TextBox_TextChanged;
			textBox.GotFocus += TextBox_GotFocus;
			textBox.LostFocus += TextBox_LostFocus;
			textBox.KeyDown += TextBox_KeyDown;
			textBox.KeyUp += TextBox_KeyUp;
			textBox.KeyPress += TextBox_KeyPress;
			textBox.MouseDown += TextBox_MouseDown;
			textBox.MouseMove += TextBox_MouseMove;
			textBox.MouseUp += TextBox_MouseUp;
		}

		protected override Control HostedControl
		{
			get { return this._textBoxElement.TextBox; }
		}
		#endregion Overrides

		#region Properties

		/// <summary>
		/// The getter adds the edited time of day, including any pending edit, to the date from
		/// GetDatePart. For example, a bound date of 5 March plus 14:30 gives 5 March 14:30. The
		/// setter keeps only the time of day, drops any pending segment edit, and resets the buffer
		/// with Changed cleared.
		/// </summary>
		internal DateTime Value
		{
			get { return this.GetDatePart().Add(this.InnerValue); }
			set
			{
				this.LeaveField(false);
				DateTime startTime = new DateTime(1, 1, 1, 0, 0, 0, 0);
				value = startTime.Add(value.TimeOfDay);
				this.ValueIsEmpty = false;
				this._value = value;
				this.UpdateTimeInfo();
			}
		}

		/// <summary>
		/// Flushes the selected field's working copy into the buffer without ending edit mode, so
		/// uncommitted typing is included. An empty buffer gives TimeSpan.Zero.
		/// </summary>
		internal TimeSpan InnerValue
		{
			get
			{
				if (this._field != null)
				{
					this._field.Update(false);
				}
				return this._timeInfo.GetTime().TimeOfDay;
			}
		}

		internal Boolean ValueIsNull
		{
			get
			{
				// While focused or validating, this reports the editing buffer. Otherwise it
				// reports the committed state.
				return ((this.InValidating || this.HasFocus) ? this._timeInfo.IsEmpty : this.ValueIsEmpty);
			}
			set
			{
				this.LeaveField(false);
				// Leaving the null state resets the committed time to its default instead of
				// reviving the old value.
				if (this.ValueIsEmpty && !value)
				{
					this._value = InputUtil.TimeAsDateTime;
				}
				this.ValueIsEmpty = value;
				this.UpdateTimeInfo();
			}
		}

		internal String Format
		{
			get { return this._format; }
			set
			{
				// Null is stored as the empty string, which UpdateFormat treats like "t", the
				// short time pattern.
				if (value == null) { value = String.Empty; }
				if (value != this._format)
				{
					this._format = value;
					// During initialization the fields are not rebuilt, yet FormatChanged is still
					// raised. UpdateFormat has to run later before any text appears.
					if (!this.InputComponent.Initializing)
					{
						this.UpdateFormat();
					}
					this.InputTimePicker.RaiseFormatChanged();
				}
			}
		}

		internal Boolean ShowSpinButtons
		{
			get { return this._spinPanel.Visible; }
			set
			{
				// The theme is reapplied because ApplyStyleSet styles and sizes the spin parts
				// only while they are visible.
				if (this._spinPanel.Visible != value)
				{
					this._spinPanel.Visible = value;
					this.ReapplyTheme();
				}
			}
		}

		internal Int32 SpinButtonPressDelay
		{
			// Both buttons always receive the same value, so reading the up button is enough.
			get { return this._spinUpButton.Delay; }
			set
			{
				this._spinUpButton.Delay = value;
				this._spinDownButton.Delay = value;
			}
		}

		internal Int32 SpinButtonPressInterval
		{
			get { return this._spinUpButton.Interval; }
			set
			{
				this._spinUpButton.Interval = value;
				this._spinDownButton.Interval = value;
			}
		}

		internal HorizontalAlignment TextAlign
		{
			get { return this._textAlign; }
			set
			{
				if (this._textAlign != value)
				{
					this._textAlign = value;
					this.ReapplyTheme();
				}
			}
		}

		internal DateTimeFormatInfo TimeFormat
		{
			get { return this._timeInfo.DTFormat; }
		}

		internal TextBox TextBoxControl
		{
			get { return this._textBoxElement.TextBox; }
		}

		internal Boolean ReadOnly
		{
			get { return this._textBoxElement.ReadOnly; }
			set
			{
				// Read-only also disables the spin panel, so the buttons cannot change the time.
				this._spinPanel.Enabled = !value;
				this._textBoxElement.ReadOnly = value;
			}
		}

		internal String CueBanner
		{
			get { return this._textBoxElement.CueBanner; }
			set { this._textBoxElement.CueBanner = value; }
		}

		internal override Int32 ElementHeight
		{
			// -1 signals that the panel sizes itself automatically.
			get { return !this._dockPanel.AutoHeight ? this._dockPanel.Height : -1; }
			set { this._dockPanel.Height = value; }
		}

		internal override Int32 ElementWidth
		{
			get { return !this._dockPanel.AutoWidth ? this._dockPanel.Width : -1; }
			set { this._dockPanel.Width = value; }
		}

		internal override Element ContentElement { get { return this._dockPanel; } }
		
		#endregion Properties

		#region Styling

		/// <summary>
		/// Fills in the dynamic style for each named part and returns true. Any other name returns
		/// false.
		/// </summary>
		protected override Boolean UpdateStyle(DynamicStyle ds, Element te)
		{
			XStyleSet xss = (XStyleSet)ds.Owner;
			InputStyle is1 = xss.InputStyle;
			StyleColorSet cs = is1.ColorSet;

			switch (ds.Name)
			{
				case "BoxElement":
					// The border uses the hot colour while the mouse is over the box or the box
					// has focus.
					ds.Border = new Thickness(1, 1, 1, 1);
					if (!this.IsEnabled)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxDisabledBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else if (this._dockPanel.IsHot || this.HasFocus)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					else
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					break;
				case "UpDownTextBox":
					if (!this.IsEnabled)
					{
						ds.ForeColor = cs[StyleColor.BoxDisabledText];
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else
					{
						ds.ForeColor = this.InputComponent.Style.GetForeColor(cs[StyleColor.BoxText]);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					break;
				case "SpinPanel":
					if (this._spinPanel.IsEnabled && this._spinPanel.IsHot) { ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxHotBorder); }
					break;
				case "SpinUpButton":
					if (!this._spinUpButton.IsEnabled) { ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground); }
					else if (this._spinUpButton.IsPressed) { ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed); }
					else if (this._spinUpButton.IsHot) { ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonHot); }
					else { ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground); }
					break;
				case "SpinDownButton":
					if (!this._spinDownButton.IsEnabled) { ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground); }
					else if (this._spinDownButton.IsPressed) { ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed); }
					else if (this._spinDownButton.IsHot) { ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonHot); }
					else { ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground); }
					break;
				case "SpinUpArrow":
					// The arrow colour is chosen in priority order: disabled, then pressed, then
					// hot, then normal.
					ds.BackImage = is1.GlyphSet.GetColored(StyleGlyph.SmallArrowUp, cs[
						!this._spinUpButton.IsEnabled ? StyleColor.DropDownArrowDisabled :
						this._spinUpButton.IsPressed ? StyleColor.DropDownArrowPressed :
						this._spinUpButton.IsHot ? StyleColor.DropDownArrowHot : StyleColor.DropDownArrow], false);
					break;
				case "SpinDownArrow":
					ds.BackImage = is1.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, cs[
						!this._spinDownButton.IsEnabled ? StyleColor.DropDownArrowDisabled :
						this._spinDownButton.IsPressed ? StyleColor.DropDownArrowPressed :
						this._spinDownButton.IsHot ? StyleColor.DropDownArrowHot : StyleColor.DropDownArrow], false);
					break;
				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Assigns styles to the box, the spin parts and the text. Each arrow element is sized to
		/// its glyph, scaled by zoom and enlarged by its style's padding.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			this.UpdateHW();
			InputStyle style = xss.InputStyle;
			CustomStyle is1 = this.InputComponent.Style;

			this.Style = is1.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
			this._dockPanel.Style = xss[XCoreStyles.BoxElement];
			if (this._spinPanel.Visible)
			{
				this._spinPanel.Style = xss[XElementStyles.SpinPanel];
				this._spinUpButton.Width = -1;
				this._spinUpButton.Style = xss[XElementStyles.SpinUpButton];
				this._spinDownButton.Width = -1;
				this._spinDownButton.Style = xss[XElementStyles.SpinDownButton];
				this._upArrowElement.Style = xss[XElementStyles.SpinUpArrow];
				this._upArrowElement.Size = this._upArrowElement.Style.Inflate(xss.ZoomSize(style.GlyphSet.GetSize(
					StyleGlyph.SmallArrowUp)));
				this._downArrowElement.Style = xss[XElementStyles.SpinDownArrow];
				this._downArrowElement.Size = this._downArrowElement.Style.Inflate(xss.ZoomSize(style.GlyphSet.GetSize(
					StyleGlyph.SmallArrowDown)));
			}
			C1.Framework.Style ts = is1.GetTextStyle(xss[XElementStyles.UpDownTextBox], true);
			// Maps TextAlign onto the text style: Left to Near, Right to Far, Center to Center.
			switch (this.TextAlign)
			{
				case HorizontalAlignment.Left:
					ts.HorizontalAlignment = Alignment.Near;
					break;
				case HorizontalAlignment.Right:
					ts.HorizontalAlignment = Alignment.Far;
					break;
				case HorizontalAlignment.Center:
					ts.HorizontalAlignment = Alignment.Center;
					break;
			}
			this._textBoxElement.Style = ts;
		}
		#endregion Styling

		#region LayoutChildren

		protected override void LayoutChildren(Graphics g)
		{
			if (this._spinPanel.Visible)
			{
				// We want to detect changes in height later
				this._spinUpButton.SetFlags(ElementFlags.ForceLayout, true);
				this._spinDownButton.SetFlags(ElementFlags.ForceLayout, true);
				this._spinPanel.SetFlags(ElementFlags.ForceLayout, true);
			}
			// The spin panel gets the inner height of the box, and the two buttons share that
			// height minus one pixel, with the extra pixel going to the up button. For example, an
			// inner height of 20 leaves 19, split into an up button of 10 and a down button of 9.
			base.LayoutChildren(g);
			if (this._spinPanel.Visible)
			{
				Int32 height = this._dockPanel.Height;
				height = this._dockPanel.Style.DeflateHeight(height);
				this._spinPanel.Height = height;
				height = this._spinPanel.Style.DeflateHeight(height) - 1;
				this._spinUpButton.Height = height - (height >> 1);
				this._spinDownButton.Height = height >> 1;
			}
		}
		#endregion LayoutChildren

		#region Events

		internal override void OnHotChanged()
		{
			// Setting element to hot changes its border - we have to invalidate
			this.Invalidate();
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// Before Initialize has created the children there is nothing to redraw.
			if (this._textBoxElement != null)
			{
				// Redraws only when the enabled state really changed. The equality compares the
				// current state with the old Disabled flag.
				if (this.Enabled == ((oldFlags & ElementFlags.Disabled) == ElementFlags.Disabled))
				{
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// The selected field's working copy is committed first. The Validating event runs only
		/// when there are pending edits, or when the previous attempt was cancelled, so it can be
		/// retried. A cancel keeps the failure flag set. Success commits the buffer to the
		/// committed value.
		/// </summary>
		public override void OnValidating(CancelEventArgs e)
		{
			this.LeaveField(true);
			this.Validated = true;
			if (this._timeInfo.Changed || this.ValidationFailed)
			{
				this.ValidationFailed = false;
				base.OnValidating(e);
				if (e.Cancel)
				{
					this.ValidationFailed = true;
					this.Validated = false;
					return;
				}
				if (this._timeInfo.Changed)
				{
					this.CommitChanges();
				}
			}
		}

		public override Boolean IsInputKey(Keys keyData)
		{
			// When editable, the arrow, Delete, Home and End keys go to this control rather than
			// being used for dialog navigation.
			if (!this.ReadOnly)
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

			// Enter and Escape are claimed only while there are pending edits, so that otherwise
			// they keep their usual dialog behaviour.
			if (this.HasFocus && this._timeInfo.Changed)
			{
				if ((keyData == Keys.Enter) || (keyData == Keys.Escape)) { return true; }
			}
			return base.IsInputKey(keyData);
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// GotFocus is not raised while the host panel reports PendingFocus. Focus is always
			// passed on to the inner text box.
			GaldaZoPanel ip = this.HostControl as GaldaZoPanel;
			if ((ip == null) || !ip.PendingFocus)
			{
				this.InputComponent.RaiseGotFocus();
			}
			this._textBoxElement.TextBox.Focus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			this.InputComponent.RaiseLostFocus();
		}

		/// <summary>
		/// Scrolling down decreases the selected field and scrolling up increases it. A zero delta
		/// is ignored and returns false.
		/// </summary>
		internal override Boolean HandleMouseWheel(MouseEventArgs e)
		{
			if (e.Delta < 0)
			{
				return this.DecField();
			}
			else if (e.Delta > 0)
			{
				return this.IncField();
			}
			return false;
		}

		internal override void UpdateCultureInfo()
		{
			// A culture change rebuilds the fields from the current culture's patterns.
			this.UpdateFormat();
		}
		#endregion Events

		#region Internal properties

		private InputTimePicker InputTimePicker
		{
			get { return (InputTimePicker)this.InputComponent; }
		}

		/// <summary>
		/// Raises SpinButtonClick with a direction of +1. A handler can set Handled to stop the
		/// change. The change also requires that focus can be taken.
		/// </summary>
		internal void IncFieldEx()
		{
			SpinButtonClickEventArgs e = new SpinButtonClickEventArgs(1);
			this.InputTimePicker.RaiseSpinButtonClick(e);
			if (!e.Handled && this.FocusIfAvailable(false))
			{
				this.IncField();
			}
		}

		internal void DecFieldEx()
		{
			SpinButtonClickEventArgs e = new SpinButtonClickEventArgs(-1);
			this.InputTimePicker.RaiseSpinButtonClick(e);
			if (!e.Handled && this.FocusIfAvailable(false))
			{
				this.DecField();
			}
		}
		#endregion Internal properties

		#region Methods

		/// <summary>
		/// Returns true whenever the box is editable. If the buffer was empty, the first press
		/// fills it with the current time and selects the first field but does not increment it;
		/// later presses step the selected field.
		/// </summary>
		private Boolean IncField()
		{
			Boolean result = false;
			if (!this.ReadOnly)
			{
				Boolean hasChanged = this.InitializeTimeInfo();
				if (this._field == null)
				{
					this.GoToFirstField();
				}
				if (!hasChanged && (this._field != null))
				{
					this._field.Inc();
				}
				this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
				result = true;	
			}
			return result;
		}

		private Boolean DecField()
		{
			Boolean result = false;
			if (!this.ReadOnly)
			{
				Boolean hasChanged = this.InitializeTimeInfo();
				if (this._field == null)
				{
					this.GoToFirstField();
				}
				if (!hasChanged && (this._field != null))
				{
					this._field.Dec();
				}
				this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Copies the buffer into the committed value and clears Changed. The text is refreshed
		/// with TextUpdated, so TextChanged does not raise ValueChanged again.
		/// </summary>
		private void CommitChanges()
		{
			this.ValueIsEmpty = this._timeInfo.IsEmpty;
			this._value = this._timeInfo.GetTime();
			this._timeInfo.Changed = false;
			this.UpdateText(DateTimeTextChangeMode.TextUpdated);
			this.InputComponent.RaiseChangeCommitted();
		}

		/// <summary>
		/// Reloads the buffer from the committed value, dropping every pending edit, and then
		/// selects the whole text.
		/// </summary>
		private void CancelChanges()
		{
			this.UpdateTimeInfo();
			this.InputComponent.RaiseChangeCanceled();
			this.TextBoxControl.SelectAll();
		}

		/// <summary>
		/// Finds the date to combine with the time. When the BoundValue property is bound, the code
		/// looks for an InputDatePicker in the same panel that is bound to the same source and
		/// member. It uses that picker's value, or today's date when the picker is null. Failing
		/// that, it uses the date of the binding's current item when that item is a DateTime.
		/// Otherwise it uses 1 January of year 1.
		/// </summary>
		private DateTime GetDatePart()
		{

			// Verify imput date picker element
			BindingsCollection dataBindings = this.InputComponent.DataBindings;
			Object source = null;
			String member = null;
			foreach (Binding binding in dataBindings)
			{
				if ((binding.PropertyName == "BoundValue") && binding.IsBinding)
				{
					source = binding.DataSource;
					BindingMemberInfo bmi = binding.BindingMemberInfo;
					member = bmi.BindingMember;
					break;
				}
			}

			if ((source != null) && (member != null))
			{
				GaldaZoPanel ip = this.InputComponent.InputPanel;
				if (ip != null)
				{
					for (Int32 i = 0; i < ip.Items.Count; i++)
					{
						InputDatePicker idp = ip.Items[i] as InputDatePicker;
						if (idp != null)
						{
							Boolean match = false;
							foreach (Binding binding in idp.DataBindings)
							{
								if (binding.IsBinding && 
									((binding.PropertyName == "BoundValue") || (binding.PropertyName == "Value")))
								{
									Object ds = binding.DataSource;
									BindingMemberInfo bmi = binding.BindingMemberInfo;
									String mem = bmi.BindingMember;
									if ((ds == source) && (mem == member))
									{
										match = true;
										break;
									}
								}
							}
							if (match)
							{
								if (idp.ValueIsNull)
								{
									return DateTime.Now.Date;
								}
								return idp.XInputDatePicker.InnerValue;
							}
						}
					}

					// Verify special inner value
					BindingManagerBase bmb = ip.BindingContext[source, member];
					if ((bmb != null) && (bmb.Current is DateTime))
					{
						return ((DateTime)bmb.Current).Date;
					}
				}
			}
			
			// Default value
			return new DateTime(1, 1, 1, 0, 0, 0, 0);
		}

		/// <summary>
		/// Fills an empty, editable buffer with the current time and marks it changed. Returns true
		/// when it did so, so callers can skip the spin step that would otherwise follow.
		/// </summary>
		private Boolean InitializeTimeInfo()
		{
			Boolean result = false;
			if (this._timeInfo.IsEmpty && !this.ReadOnly)
			{
				this._timeInfo.SetTime(DateTime.Now);
				this._timeInfo.IsEmpty = false;
				this._timeInfo.Changed = true;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Loads the committed value into the buffer, clearing Changed, and redraws with
		/// ValueUpdated.
		/// </summary>
		private void UpdateTimeInfo()
		{
			this._timeInfo.SetData(this._value, this.ValueIsEmpty);
			this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
		}

		/// <summary>
		/// Every field appends its text in order and records its Start at the current length, so
		/// positions line up with the final string. _textChangeMode is set only around the Text
		/// assignment, because TextChanged reads it during that assignment; afterwards it is reset
		/// so later user edits are seen as Unknown.
		/// </summary>
		private void UpdateText(DateTimeTextChangeMode changeMode)
		{
			if (this._timeInfo.IsEmpty)
			{
				this._textChangeMode = changeMode;
				this._textBoxElement.Text = String.Empty;
				this._textChangeMode = DateTimeTextChangeMode.Unknown;
				return;
			}
			StringBuilder sb = new StringBuilder();
			for (Int32 i = 0; i < this._fields.Count; i++)
			{
				this._fields[i].GetText(sb);
			}
			this._textChangeMode = changeMode;
			this._textBoxElement.Text = sb.ToString();
			this._textChangeMode = DateTimeTextChangeMode.Unknown;
			// The active segment is highlighted. With no active field, the caret goes to position
			// 0.
			if (this._field != null)
			{
				this.TextBoxControl.Select(this._field.Start, this._field.Length);
			}
			else
			{
				this.TextBoxControl.Select(0, 0);
			}
		}

		/// <summary>
		/// Refreshes the culture first, then raises PrepareTimeFormat so handlers can change
		/// TimeFormat before its patterns are read. An empty format or "t" uses ShortTimePattern,
		/// and "T" uses LongTimePattern.
		/// </summary>
		private void UpdateFormat()
		{
			this._timeInfo.UpdateCulture(CultureInfo.CurrentCulture);
			this.InputTimePicker.RaisePrepareTimeFormat();

			String timeFormat = this._format;
			if ((timeFormat.Length == 0) || (timeFormat == "t"))
			{
				timeFormat = this._timeInfo.DTFormat.ShortTimePattern;
			}
			else if (timeFormat == "T")
			{
				timeFormat = this._timeInfo.DTFormat.LongTimePattern;
			}

			this._fields.Clear();
			StringBuilder format = new StringBuilder(timeFormat);
			StringBuilder builder = new StringBuilder(30);
			Int32 length = format.Length;
			// Splits the pattern into fields. Letters that repeat form one field: "h" is a 12-hour
			// hour, "H" a 24-hour hour, and two or more letters add a leading zero. A single "t"
			// is a one-character designator. For example, "h:mm tt" gives Hour, Separator, Minute,
			// Constant(" "), AMPM. Every pass consumes at least one character, so the loop ends.
			while (length > 0)
			{
				// A '%' immediately before t or T is dropped, so "%t" is read as a one-character
				// designator.
				if (format[0] == '%')
				{
					if (length > 1)
					{
						Char ch2 = format[1];
						if ((ch2 == 't') || (ch2 == 'T'))
						{
							format.Remove(0, 1);
							length--;
						}
					}
				}
				TimeField field;
				Int32 count = 1;
				switch (format[0])
				{
					case 'h':
						while ((count < length) && (format[count] == 'h'))
						{
							count++;
						}
						field = new HourField(false, (count > 1));
						break;
					case 'H':
						while ((count < length) && (format[count] == 'H'))
						{
							count++;
						}
						field = new HourField(true, (count > 1));
						break;
					case 'm':
						while ((count < length) && (format[count] == 'm'))
						{
							count++;
						}
						field = new MinuteField((count > 1));
						break;
					case 's':
						while ((count < length) && (format[count] == 's'))
						{
							count++;
						}
						field = new SecondField((count > 1));
						break;
					case 't':
						while ((count < length) && (format[count] == 't'))
						{
							count++;
						}
						field = new AMPMField(count == 1);
						break;
					case ':':
						field = new TimeSeparatorField();
						break;
					// Gathers literal text up to the next specifier character. A backslash copies
					// the following character as it is, and text inside double or single quotes is
					// copied without the quotes. The character at position 0 is always consumed,
					// even when it is a specifier letter such as 'T' or '%'.
					default:
						builder.Length = 0;
						count = 0;
						while (count < length)
						{
							Char ch2 = format[count];
							if ((count > 0) && ((ch2 == 'h') || (ch2 == 'H') || (ch2 == 'm') || 
								(ch2 == 's') || (ch2 == 't') || (ch2 == ':') || (ch2 == '%'))) { break; }
							count++;
							if ((ch2 == '\\') && (count < length))
							{
								builder.Append(format[count]);
								count++;
							}
							else if (ch2 == '"')
							{
								while ((count < length) && (format[count] != '"'))
								{
									builder.Append(format[count]);
									count++;
								}
								if (count < length)
								{
									count++;
								}
							}
							else if (ch2 == '\'')
							{
								while ((count < length) && (format[count] != '\''))
								{
									builder.Append(format[count]);
									count++;
								}
								if (count < length)
								{
									count++;
								}
							}
							else
							{
								builder.Append(ch2);
							}
						}
						field = new ConstantField(builder.ToString());
						break;
				}
				field.TimeInfo = this._timeInfo;
				this._fields.Add(field);
				format.Remove(0, count);
				length -= count;
			}
			// Rebuilding invalidates the old field objects, so the selection is cleared before the
			// text is redrawn.
			this._fieldIndex = -1;
			this._field = null;
			this.UpdateText(DateTimeTextChangeMode.TextUpdated);
		}

		private void LeaveField(Boolean commitChanges)
		{
			if (this._field != null)
			{
				this._field.Leave(commitChanges);
				this._field = null;
			}
		}

		/// <summary>
		/// Selects the first selectable field. When there is none, both the field and the index are
		/// cleared, undoing the assignment made inside the loop.
		/// </summary>
		private void GoToFirstField()
		{
			for (Int32 i = 0; i < this._fields.Count; i++)
			{
				this._field = this._fields[i];
				if (this._field.IsSelectable)
				{
					this._fieldIndex = i;
					this._field.Enter();
					return;
				}
			}
			this._fieldIndex = -1;
			this._field = null;
		}

		private void GoToLastField()
		{
			for (Int32 i = this._fields.Count - 1; i >= 0; i--)
			{
				this._field = this._fields[i];
				if (this._field.IsSelectable)
				{
					this._fieldIndex = i;
					this._field.Enter();
					return;
				}
			}
			this._fieldIndex = -1;
			this._field = null;
		}

		/// <summary>
		/// Commits the current field and moves to the next selectable one. Past the last field,
		/// rounding wraps to the first. Without rounding, the last field is entered again, so
		/// typing at the end of the pattern stays on the last field.
		/// </summary>
		private void GoToNextField(Boolean rounding)
		{
			if (this._field == null)
			{
				this.GoToFirstField();
				return;
			}
			for (Int32 i = this._fieldIndex + 1; i < this._fields.Count; i++)
			{
				if (this._fields[i].IsSelectable)
				{
					this.LeaveField(true);
					this._field = this._fields[i];
					this._fieldIndex = i;
					this._field.Enter();
					return;
				}
			}
			this.LeaveField(true);
			if (rounding)
			{
				this.GoToFirstField();
			}
			else
			{
				this.GoToLastField();
			}
		}

		/// <summary>
		/// Mirror image of GoToNextField: past the first field, rounding wraps to the last, and
		/// otherwise the first is entered again.
		/// </summary>
		private void GoToPrevField(Boolean rounding)
		{
			if (this._field == null)
			{
				this.GoToLastField();
				return;
			}
			for (Int32 i = this._fieldIndex - 1; i >= 0; i--)
			{
				if (this._fields[i].IsSelectable)
				{
					this.LeaveField(true);
					this._field = this._fields[i];
					this._fieldIndex = i;
					this._field.Enter();
					return;
				}
			}
			this.LeaveField(true);
			if (rounding)
			{
				this.GoToLastField();
			}
			else
			{
				this.GoToFirstField();
			}
		}

		/// <summary>
		/// Runs through the cumulative field lengths and selects the first selectable field that
		/// ends at or after the caret position. For "10:45 AM", position 4 falls in the minute
		/// field (ends at 5). Position 2, just after "10", still picks the hour because it ends at
		/// 2.
		/// </summary>
		private void AdjustSelection(Int32 selStart)
		{
			Int32 start = 0;
			for (Int32 i = 0; i < this._fields.Count; i++)
			{
				TimeField tf = this._fields[i];
				start += tf.Length;
				if (selStart <= start && tf.IsSelectable)
				{
					if (tf != this._field)
					{
						this.LeaveField(true);
						this._field = tf;
						this._fieldIndex = i;
						this._field.Enter();
					}
					break;
				}
			}
			this.UpdateText(DateTimeTextChangeMode.TextUpdated);
		}

		/// <summary>
		/// Used for Enter and Escape. A cancelled Validating event leaves Validated false and
		/// commits nothing. Otherwise the buffer is committed when requested, and Validated is
		/// raised.
		/// </summary>
		private void RaiseValidation(Boolean commit)
		{
			this.Validated = true;
			CancelEventArgs ce = new CancelEventArgs();
			this.InputComponent.RaiseValidating(ce);
			if (ce.Cancel)
			{
				this.Validated = false;
				return;
			}
			if (commit)
			{
				this.CommitChanges();
				this.TextBoxControl.SelectAll();
			}
			this.InputComponent.RaiseValidated(EventArgs.Empty);
		}
		#endregion Methods

		#region Private element event handlers

		private void SpinUpButton_Click(Object sender, EventArgs e)
		{
			this.IncFieldEx();
		}

		private void SpinDownButton_Click(Object sender, EventArgs e)
		{
			this.DecFieldEx();
		}

		private void TextBox_Click(Object sender, EventArgs e)
		{
			this.InputComponent.RaiseClick(true);
		}

		private void TextBox_DoubleClick(Object sender, EventArgs e)
		{
			this.InputComponent.RaiseDoubleClick(true);
		}

		/// <summary>
		/// TextChanged is always forwarded. In Unknown mode the text was changed from outside, so
		/// it is parsed. Without focus the result is committed directly; with focus it becomes a
		/// pending edit. With DateTimeStyles.NoCurrentDateDefault, a time-only string parses onto 1
		/// January of year 1.
		/// </summary>
		private void TextBox_TextChanged(Object sender, EventArgs e)
		{
			this.InputComponent.RaiseTextChanged();
			if (this._textChangeMode == DateTimeTextChangeMode.Unknown)
			{
				String text = this.TextBoxControl.Text;
				if (text.Length == 0)
				{
					if (!this.HasFocus)
					{
						this.ValueIsNull = true;
					}
					else
					{
						this.LeaveField(false);
						this._timeInfo.IsEmpty = true;
						this._timeInfo.Changed = true;
						this.InputTimePicker.RaiseValueChanged();
					}
				}
				else
				{
					DateTime value;
					if (DateTime.TryParse(text, this.TimeFormat, DateTimeStyles.NoCurrentDateDefault, out value))
					{
						if (!this.HasFocus)
						{
							this.Value = value;
						}
						else
						{
							this.LeaveField(false);
							this._timeInfo.SetData(value, false);
							this._timeInfo.Changed = true;
							this.InputTimePicker.RaiseValueChanged();
							this.TextBoxControl.SelectAll();
						}
					}
					else
					{
						// Text that cannot be parsed is replaced by the text rendered from the
						// buffer.
						this.UpdateText(DateTimeTextChangeMode.TextUpdated);
					}
				}
			}
			else if (this._textChangeMode == DateTimeTextChangeMode.ValueUpdated)
			{
				this.InputTimePicker.RaiseValueChanged();
			}
		}

		private void TextBox_KeyDown(Object sender, KeyEventArgs e)
		{
			// Handlers of the public KeyDown event run first and can stop the built-in handling by
			// setting Handled.
			this.InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				switch (e.KeyData)
				{
					case Keys.Enter:
						this.LeaveField(true);
						if (this._timeInfo.Changed)
						{
							this.RaiseValidation(true);
						}
						e.Handled = true;
						break;
					// Escape drops the pending edits. If an earlier validation failed, validation
					// is raised again without committing, so the failure can be cleared.
					case Keys.Escape:
						this.LeaveField(false);
						if (this._timeInfo.Changed)
						{
							this.CancelChanges();
							if (this.ValidationFailed)
							{
								this.RaiseValidation(false);
							}
						}
						e.Handled = true;
						break;
					// These keys are left unhandled so the text box or the form deals with them.
					case Keys.Select:
					case Keys.Print:
					case Keys.Execute:
					case Keys.PrintScreen:
					case Keys.Insert:
						break;
					case Keys.A | Keys.Control:
						this.LeaveField(true);
						this.TextBoxControl.SelectAll();
						e.Handled = true;
						break;
					case Keys.Up:
						this.IncField();
						e.Handled = true;
						break;
					case Keys.Down:
						this.DecField();
						e.Handled = true;
						break;
					// Left and Right wrap around the fields and redraw so the new segment is
					// highlighted.
					case Keys.Left:
						if (this.ReadOnly) { break; }
						this.GoToPrevField(true);
						this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
						e.Handled = true;
						break;
					case Keys.Right:
						if (this.ReadOnly) { break; }
						this.GoToNextField(true);
						this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
						e.Handled = true;
						break;
					// Home and End fill an empty box with the current time before selecting the
					// first or last field.
					case Keys.Home:
						if (this.ReadOnly) { break; }
						this.LeaveField(true);
						this.InitializeTimeInfo();
						this.GoToFirstField();
						this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
						e.Handled = true;
						break;
					case Keys.End:
						if (this.ReadOnly) { break; }
						this.LeaveField(true);
						this.InitializeTimeInfo();
						this.GoToLastField();
						this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
						e.Handled = true;
						break;
					// Delete clears the value only when the whole text is selected from position
					// 0. In every other case it is swallowed, so the text box cannot remove single
					// characters.
					case Keys.Delete:
						if (!this.ReadOnly && (this.TextBoxControl.SelectionStart == 0))
						{
							Int32 length = this.TextBoxControl.Text.Length;
							if ((length > 0) && (this.TextBoxControl.SelectionLength == length))
							{
								this.LeaveField(false);
								this._timeInfo.IsEmpty = true;
								this._timeInfo.Changed = true;
								this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
							}
						}
						e.Handled = true;
						break;
				}
			}
		}

		/// <summary>
		/// Dispatches typed characters to the selected field. Character codes 1 (Ctrl+A), 13
		/// (Enter) and 27 (Escape) are swallowed here because KeyDown deals with them. Code 3
		/// (Ctrl+C) passes through, so copying still works.
		/// </summary>
		private void TextBox_KeyPress(Object sender, KeyPressEventArgs e)
		{
			this.InputComponent.RaiseKeyPress(e);
			if (!e.Handled)
			{
				Int32 ch = (int)e.KeyChar;
				switch (ch)
				{
					case 1:
					case 13:
					case 27:
						e.Handled = true;
						return;
				}
				if ((ch != 3) && !this.ReadOnly)
				{
					// A control character such as Backspace in an empty box is ignored instead of
					// filling the box with the current time.
					if (!this._timeInfo.IsEmpty || !Char.IsControl(e.KeyChar))
					{
						this.InitializeTimeInfo();
						if (this._field == null)
						{
							this.GoToFirstField();
						}
						if (this._field != null)
						{
							DateTimeKeyPressResult kpr = this._field.OnKeyPress(e);
							if (kpr == DateTimeKeyPressResult.Handled)
							{
								this._timeInfo.Changed = true;
								e.Handled = true;
							}
							else if (kpr == DateTimeKeyPressResult.NextField)
							{
								this._timeInfo.Changed = true;
								this.GoToNextField(false);
								e.Handled = true;
							}
							else
							{
								if (Char.IsControl(e.KeyChar))
								{
									//Deleting something should not result in moving on to the next field
									if (ch == 8)
									{
										e.Handled = true;
									}
									return;
								}
								// A printable character the field rejects moves to the next field
								// when it matches that field's first character. For example,
								// typing ':' while on the hour jumps to the minute.
								if ((this._fieldIndex + 1 < this._fields.Count) && this._fields[this._fieldIndex + 1].StartsWith(e.KeyChar))
								{
									this.GoToNextField(false);
									e.Handled = true;
								}
							}
						}
						// If the value has been changed, we have to update text anyway
						this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
					}
				}
			}
		}

		private void TextBox_KeyUp(Object sender, KeyEventArgs e)
		{
			this.InputComponent.RaiseKeyUp(e);
		}

		/// <summary>
		/// Focus taken by the keyboard selects all the text. Focus taken by a mouse click, or
		/// through FocusIfAvailable, only sets JustFocused, so MouseUp can select all once the
		/// click ends.
		/// </summary>
		private void TextBox_GotFocus(Object sender, EventArgs e)
		{
			if (this.InGotFocus || this.FocusNotValidatedElementIfNecessary()) { return; }

			if (!this.HasFocus)
			{
				this.HasFocus = true;
				this.OnHotChanged();
			}
			if (this.InFocusIfAvailable)
			{
				this.JustFocused = true;
				return;
			}
			if (!InputUtil.IsMouseDownInControl(this.TextBoxControl))
			{
				this.TextBoxControl.SelectAll();
			}
			else
			{
				this.JustFocused = true;
			}
		}

		/// <summary>
		/// Commits the selected field's working copy into the buffer but not into the committed
		/// value, then clears the selection.
		/// </summary>
		private void TextBox_LostFocus(Object sender, EventArgs e)
		{
			this.LeaveField(true);
			this.TextBoxControl.Select(0, 0);
			if (this.HasFocus)
			{
				this.HasFocus = false;
				this.OnHotChanged();
			}
		}

		/// <summary>
		/// A double click selects all the text, filling an empty box with the current time first. A
		/// later single click selects the field under the text box's current selection start. A
		/// click that has just given focus is left for MouseUp.
		/// </summary>
		private void TextBox_MouseDown(Object sender, MouseEventArgs e)
		{
			this.RaisePanelMouseDown(e, this.TextBoxControl);
			this.DoubleClicked = false;
			if (e.Button == MouseButtons.Left)
			{
				this.MouseDownOccured = true;
				if (!this.JustFocused)
				{
					if (e.Clicks > 1)
					{
						this.LeaveField(true);
						if (this.InitializeTimeInfo())
						{
							this.UpdateText(DateTimeTextChangeMode.ValueUpdated);
						}
						this.TextBoxControl.SelectAll();
						this.DoubleClicked = true;
						return;
					}
					if (!this._timeInfo.IsEmpty)
					{
						this.AdjustSelection(this.TextBoxControl.SelectionStart);
					}
				}
			}
		}

		private void TextBox_MouseMove(Object sender, MouseEventArgs e)
		{
			this.RaisePanelMouseMove(e, this.TextBoxControl);
		}

		/// <summary>
		/// After a click that gave focus, or after a double click, all the text is selected.
		/// Otherwise the text is redrawn to highlight the chosen field. JustFocused is cleared on
		/// every mouse-up.
		/// </summary>
		private void TextBox_MouseUp(Object sender, MouseEventArgs e)
		{
			this.RaisePanelMouseUp(e, this.TextBoxControl);
			if (this.MouseDownOccured && (e.Button == MouseButtons.Left))
			{
				this.MouseDownOccured = false;
				if (this.JustFocused || this.DoubleClicked)
				{
					this.TextBoxControl.SelectAll();
					this.DoubleClicked = false;
				}
				// This is to redraw selection if there is no focus change
				// Do not change selection has been set by mouse
				else if (!this._timeInfo.IsEmpty)
				{
					this.UpdateText(DateTimeTextChangeMode.TextUpdated);
				}
			}
			this.JustFocused = false;
		}
		#endregion Private element event handlers
    }
}
