/*
 * A five-row editor for daily working-time intervals. Each row has a check box that enables a From
 * and a To time, and each hour and minute is a text box paired with a vertical scroll bar. Scroll
 * bar values are stored inverted (value = 24 − hour, 60 − minute), so moving down lowers the time,
 * and a sentinel value at each end wraps around. The text and scroll bar handlers update each
 * other, and two flags stop them from feeding back. SetWorkingTimes loads a WorkingTimes object,
 * CheckWorkingTimes validates order and overlap, and GetWorkingTimes writes the values back.
 * Accepted edits set Modified, which raises ValueChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.GanttView
{
	#region WorkingTimesEditor

	/// <summary>
	/// Every row control's Tag holds its row index, 0 to 4. Handlers use that index in the parallel
	/// arrays below to find the row's other controls.
	/// </summary>
	internal class WorkingTimesEditor : System.Windows.Forms.UserControl
	{
		#region Private member data

		/// <summary>
		/// True while a text handler moves its scroll bar. The scroll bar handlers then do nothing,
		/// so they do not reformat text the user is still typing.
		/// </summary>
		private bool _textChanging = false;
		/// <summary>
		/// True while a scroll bar handler writes its text box. The TextChanged handlers then do
		/// nothing, so the formatted text is not parsed back into the scroll bar.
		/// </summary>
		private bool _valueChanging = false;
		/// <summary>
		/// True during SetWorkingTimes. The Modified setter ignores all changes while it is set, so
		/// loading values is not counted as a user edit.
		/// </summary>
		private bool _inSetTimes = false;
		/// <summary>
		/// Backing field for Modified. It is reset only through the setter.
		/// </summary>
		private bool _modified = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labTo;
		private System.Windows.Forms.Label labFrom;
		private System.Windows.Forms.CheckBox chk5;
		private System.Windows.Forms.TextBox txtToMinute5;
		private System.Windows.Forms.TextBox txtToHour5;
		private System.Windows.Forms.VScrollBar sbToMinute5;
		private System.Windows.Forms.VScrollBar sbToHour5;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.TextBox txtFromMinute5;
		private System.Windows.Forms.TextBox txtFromHour5;
		private System.Windows.Forms.VScrollBar sbFromMinute5;
		private System.Windows.Forms.VScrollBar sbFromHour5;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.CheckBox chk4;
		private System.Windows.Forms.TextBox txtToMinute4;
		private System.Windows.Forms.TextBox txtToHour4;
		private System.Windows.Forms.VScrollBar sbToMinute4;
		private System.Windows.Forms.VScrollBar sbToHour4;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.TextBox txtFromMinute4;
		private System.Windows.Forms.TextBox txtFromHour4;
		private System.Windows.Forms.VScrollBar sbFromMinute4;
		private System.Windows.Forms.VScrollBar sbFromHour4;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.CheckBox chk3;
		private System.Windows.Forms.TextBox txtToMinute3;
		private System.Windows.Forms.TextBox txtToHour3;
		private System.Windows.Forms.VScrollBar sbToMinute3;
		private System.Windows.Forms.VScrollBar sbToHour3;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.TextBox txtFromMinute3;
		private System.Windows.Forms.TextBox txtFromHour3;
		private System.Windows.Forms.VScrollBar sbFromMinute3;
		private System.Windows.Forms.VScrollBar sbFromHour3;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.CheckBox chk2;
		private System.Windows.Forms.TextBox txtToMinute2;
		private System.Windows.Forms.TextBox txtToHour2;
		private System.Windows.Forms.VScrollBar sbToMinute2;
		private System.Windows.Forms.VScrollBar sbToHour2;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.TextBox txtFromMinute2;
		private System.Windows.Forms.TextBox txtFromHour2;
		private System.Windows.Forms.VScrollBar sbFromMinute2;
		private System.Windows.Forms.VScrollBar sbFromHour2;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.CheckBox chk1;
		private System.Windows.Forms.TextBox txtToMinute1;
		private System.Windows.Forms.TextBox txtToHour1;
		private System.Windows.Forms.VScrollBar sbToMinute1;
		private System.Windows.Forms.VScrollBar sbToHour1;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.TextBox txtFromMinute1;
		private System.Windows.Forms.TextBox txtFromHour1;
		private System.Windows.Forms.VScrollBar sbFromMinute1;
		private System.Windows.Forms.VScrollBar sbFromHour1;
		private System.Windows.Forms.Label label41;
		internal System.Windows.Forms.TableLayoutPanel gridPanel;

		/// <summary>
		/// Parallel arrays indexed by row, filled in the constructor from the designer fields. They
		/// are used with the row index taken from a control's Tag.
		/// </summary>
		private System.Windows.Forms.CheckBox[] chk = new System.Windows.Forms.CheckBox[5];
		private System.Windows.Forms.VScrollBar[] sbFromHour = new System.Windows.Forms.VScrollBar[5];
		private System.Windows.Forms.VScrollBar[] sbFromMinute = new System.Windows.Forms.VScrollBar[5];
		private System.Windows.Forms.VScrollBar[] sbToHour = new System.Windows.Forms.VScrollBar[5];
		private System.Windows.Forms.VScrollBar[] sbToMinute = new System.Windows.Forms.VScrollBar[5];
		private System.Windows.Forms.TextBox[] txtFromHour = new System.Windows.Forms.TextBox[5];
		private System.Windows.Forms.TextBox[] txtFromMinute = new System.Windows.Forms.TextBox[5];
		private System.Windows.Forms.TextBox[] txtToHour = new System.Windows.Forms.TextBox[5];
		private System.Windows.Forms.TextBox[] txtToMinute = new System.Windows.Forms.TextBox[5];
		#endregion

		#region Public methods and properties

		/// <summary>
		/// Raised by the Modified setter only when Modified changes from false to true. After that
		/// it stays silent until Modified is set back to false.
		/// </summary>
		public event EventHandler ValueChanged;

		public WorkingTimesEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must run after InitializeComponent, because the two labels it retitles are created
			// there.
			Localize();

			// Setup the controls array:

			chk[0] = this.chk1;
			chk[1] = this.chk2;
			chk[2] = this.chk3;
			chk[3] = this.chk4;
			chk[4] = this.chk5;

			sbFromHour[0] = this.sbFromHour1;
			sbFromHour[1] = this.sbFromHour2;
			sbFromHour[2] = this.sbFromHour3;
			sbFromHour[3] = this.sbFromHour4;
			sbFromHour[4] = this.sbFromHour5;

			sbFromMinute[0] = this.sbFromMinute1;
			sbFromMinute[1] = this.sbFromMinute2;
			sbFromMinute[2] = this.sbFromMinute3;
			sbFromMinute[3] = this.sbFromMinute4;
			sbFromMinute[4] = this.sbFromMinute5;

			sbToHour[0] = this.sbToHour1;
			sbToHour[1] = this.sbToHour2;
			sbToHour[2] = this.sbToHour3;
			sbToHour[3] = this.sbToHour4;
			sbToHour[4] = this.sbToHour5;

			sbToMinute[0] = this.sbToMinute1;
			sbToMinute[1] = this.sbToMinute2;
			sbToMinute[2] = this.sbToMinute3;
			sbToMinute[3] = this.sbToMinute4;
			sbToMinute[4] = this.sbToMinute5;

			txtFromHour[0] = this.txtFromHour1;
			txtFromHour[1] = this.txtFromHour2;
			txtFromHour[2] = this.txtFromHour3;
			txtFromHour[3] = this.txtFromHour4;
			txtFromHour[4] = this.txtFromHour5;

			txtFromMinute[0] = this.txtFromMinute1;
			txtFromMinute[1] = this.txtFromMinute2;
			txtFromMinute[2] = this.txtFromMinute3;
			txtFromMinute[3] = this.txtFromMinute4;
			txtFromMinute[4] = this.txtFromMinute5;

			txtToHour[0] = this.txtToHour1;
			txtToHour[1] = this.txtToHour2;
			txtToHour[2] = this.txtToHour3;
			txtToHour[3] = this.txtToHour4;
			txtToHour[4] = this.txtToHour5;

			txtToMinute[0] = this.txtToMinute1;
			txtToMinute[1] = this.txtToMinute2;
			txtToMinute[2] = this.txtToMinute3;
			txtToMinute[3] = this.txtToMinute4;
			txtToMinute[4] = this.txtToMinute5;

			// Set Tag properties:

			chk1.Tag = 0;
			chk2.Tag = 1;
			chk3.Tag = 2;
			chk4.Tag = 3;
			chk5.Tag = 4;

			// Every handler casts Tag with (int). Each tagged control must therefore hold a boxed
			// int from 0 to 4, or the cast or the array lookup fails.
			sbFromHour1.Tag = 0;
			sbFromMinute1.Tag = 0;
			sbToHour1.Tag = 0;
			sbToMinute1.Tag = 0;

			sbFromHour2.Tag = 1;
			sbFromMinute2.Tag = 1;
			sbToHour2.Tag = 1;
			sbToMinute2.Tag = 1;

			sbFromHour3.Tag = 2;
			sbFromMinute3.Tag = 2;
			sbToHour3.Tag = 2;
			sbToMinute3.Tag = 2;

			sbFromHour4.Tag = 3;
			sbFromMinute4.Tag = 3;
			sbToHour4.Tag = 3;
			sbToMinute4.Tag = 3;

			sbFromHour5.Tag = 4;
			sbFromMinute5.Tag = 4;
			sbToHour5.Tag = 4;
			sbToMinute5.Tag = 4;

			txtFromHour1.Tag = 0;
			txtFromMinute1.Tag = 0;
			txtToHour1.Tag = 0;
			txtToMinute1.Tag = 0;

			txtFromHour2.Tag = 1;
			txtFromMinute2.Tag = 1;
			txtToHour2.Tag = 1;
			txtToMinute2.Tag = 1;

			txtFromHour3.Tag = 2;
			txtFromMinute3.Tag = 2;
			txtToHour3.Tag = 2;
			txtToMinute3.Tag = 2;

			txtFromHour4.Tag = 3;
			txtFromMinute4.Tag = 3;
			txtToHour4.Tag = 3;
			txtToMinute4.Tag = 3;

			txtFromHour5.Tag = 4;
			txtFromMinute5.Tag = 4;
			txtToHour5.Tag = 4;
			txtToMinute5.Tag = 4;

			// Set MouseWheel event handler:

			txtFromHour1.MouseWheel += new MouseEventHandler(this.txtFromHour_MouseWheel);
			txtFromMinute1.MouseWheel += new MouseEventHandler(this.txtFromMinute_MouseWheel);
			txtToHour1.MouseWheel += new MouseEventHandler(this.txtToHour_MouseWheel);
			txtToMinute1.MouseWheel += new MouseEventHandler(this.txtToMinute_MouseWheel);

			txtFromHour2.MouseWheel += new MouseEventHandler(this.txtFromHour_MouseWheel);
			txtFromMinute2.MouseWheel += new MouseEventHandler(this.txtFromMinute_MouseWheel);
			txtToHour2.MouseWheel += new MouseEventHandler(this.txtToHour_MouseWheel);
			txtToMinute2.MouseWheel += new MouseEventHandler(this.txtToMinute_MouseWheel);

			txtFromHour3.MouseWheel += new MouseEventHandler(this.txtFromHour_MouseWheel);
			txtFromMinute3.MouseWheel += new MouseEventHandler(this.txtFromMinute_MouseWheel);
			txtToHour3.MouseWheel += new MouseEventHandler(this.txtToHour_MouseWheel);
			txtToMinute3.MouseWheel += new MouseEventHandler(this.txtToMinute_MouseWheel);

			txtFromHour4.MouseWheel += new MouseEventHandler(this.txtFromHour_MouseWheel);
			txtFromMinute4.MouseWheel += new MouseEventHandler(this.txtFromMinute_MouseWheel);
			txtToHour4.MouseWheel += new MouseEventHandler(this.txtToHour_MouseWheel);
			txtToMinute4.MouseWheel += new MouseEventHandler(this.txtToMinute_MouseWheel);

			txtFromHour5.MouseWheel += new MouseEventHandler(this.txtFromHour_MouseWheel);
			txtFromMinute5.MouseWheel += new MouseEventHandler(this.txtFromMinute_MouseWheel);
			txtToHour5.MouseWheel += new MouseEventHandler(this.txtToHour_MouseWheel);
			txtToMinute5.MouseWheel += new MouseEventHandler(this.txtToMinute_MouseWheel);
		}

		/// <summary>
		/// Replaces the designer's fixed "From" and "To" captions with localized strings.
		/// </summary>
		private void Localize()
		{
			labTo.Text = Localization.Strings.Common.To;
			labFrom.Text = Localization.Strings.Common.From;
		}

		#region Modified
		/// <summary>
		/// Setting Modified to true raises ValueChanged only on the change from false. Setting it
		/// to false is silent. While _inSetTimes is set, every assignment is ignored.
		/// </summary>
		internal bool Modified
		{
			get { return _modified; }

			set
			{
				if (!_inSetTimes && _modified != value)
				{
					_modified = value;
					if (value && ValueChanged != null)
						ValueChanged(this, EventArgs.Empty);
				}
			}
		}
		#endregion
		#endregion

		#region Internal methods and properties

		/// <summary>
		/// Not guarded by _inSetTimes. Any check box or scroll bar change it causes therefore sets
		/// Modified and can raise ValueChanged.
		/// </summary>
		internal void ClearWorkingTimes()
		{
			ResetTime(0);
			ResetTime(1);
			ResetTime(2);
			ResetTime(3);
			ResetTime(4);
		}

		/// <summary>
		/// Unchecking the row fires chk_CheckedChanged, which disables the row's controls. The
		/// values 24 and 60 mean 00:00 (24 − 24 = 0 hours, 60 − 60 = 0 minutes).
		/// </summary>
		private void ResetTime(int index)
		{
			chk[index].Checked = false;
			sbFromHour[index].Value = 24;
			sbFromMinute[index].Value = 60;
			sbToHour[index].Value = 24;
			sbToMinute[index].Value = 60;
		}

		internal void SetWorkingTimes(WorkingTimes wt)
		{
			// This must come before _inSetTimes is raised, because the setter ignores every
			// assignment while that flag is true. Clearing it here lets the next real edit raise
			// ValueChanged again.
			this.Modified = false;
			_inSetTimes = true;

			SetTime(wt.Interval_1, 0);
			SetTime(wt.Interval_2, 1);
			SetTime(wt.Interval_3, 2);
			SetTime(wt.Interval_4, 3);
			SetTime(wt.Interval_5, 4);

			_inSetTimes = false;
		}

		/// <summary>
		/// For example, From 08:45 gives sbFromHour 16 and sbFromMinute 15. Each scroll bar's
		/// ValueChanged handler then writes "08" and "45" into the text boxes.
		/// </summary>
		private void SetTime(TimeInterval ti, int index)
		{
			if (ti.Empty)
				ResetTime(index);
			else
			{
				chk[index].Checked = true;
				sbFromHour[index].Value = 24 - ti.From.Hour;
				sbFromMinute[index].Value = 60 - ti.From.Minute;
				sbToHour[index].Value = 24 - ti.To.Hour;
				sbToMinute[index].Value = 60 - ti.To.Minute;
			}
		}


		/// <summary>
		/// Validates the checked rows in order. Each row must have From no later than To and must
		/// not overlap an earlier checked row. On the first failure it focuses that row's From
		/// hour, shows a warning titled with caption, and returns false.
		/// </summary>
		internal bool CheckWorkingTimes(string caption)
		{
			int[] ifrom = new int[5];
			int[] ito = new int[5];

			for (int i = 0; i < 5; i++)
			{
				if (chk[i].Checked)
				{
					// Converts to minutes since midnight. With sbH = 24 − h and sbM = 60 − m, this
					// is (h + 1)·60 − (60 − m) = 60h + m. For example, 09:30 gives sbH 15 and sbM
					// 30, and (25 − 15)·60 − 30 = 570.
					ifrom[i] = (25 - sbFromHour[i].Value)*60 - sbFromMinute[i].Value;
					// A To time of 00:00 counts as the end of the day, 1440, so a row such as
					// 22:00–00:00 passes the order check.
					if (sbToHour[i].Value == 24 && sbToMinute[i].Value == 60)
						ito[i] = 24*60;
					else
						ito[i] = (25 - sbToHour[i].Value)*60 - sbToMinute[i].Value;
					// Only From after To is rejected. Equal values, a zero-length interval, pass.
					if (ifrom[i] > ito[i])
					{
						txtFromHour[i].Focus();
						MessageBox.Show(Localization.Strings.WorkTime.IncorrectIntervalError, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
					// Intervals overlap only when each starts before the other ends, so touching
					// intervals are allowed: 09:00–12:00 and 12:00–13:00 give 720 < 720, which is
					// false. Unchecked rows keep 0..0 in the arrays, and ifrom[i] < 0 is never
					// true, so they never conflict.
					for (int j=0; j<i; j++)
						if (ifrom[i] < ito[j] && ito[i] > ifrom[j])
						{
							txtFromHour[i].Focus();
							MessageBox.Show(Localization.Strings.WorkTime.OverlappedIntervalsError, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}
				}
			}
			return true;
		}

		/// <summary>
		/// index is a row number from 0 to 4. It is used to return focus to a particular row.
		/// </summary>
		internal void FocusFromHour(int index)
		{
			txtFromHour[index].Focus();
		}
		
		/// <summary>
		/// Writes into the existing interval objects of wt rather than creating new ones.
		/// </summary>
		internal void GetWorkingTimes(WorkingTimes wt)
		{
			UpdateTimeInterval(wt.Interval_1, 0);
			UpdateTimeInterval(wt.Interval_2, 1);
			UpdateTimeInterval(wt.Interval_3, 2);
			UpdateTimeInterval(wt.Interval_4, 3);
			UpdateTimeInterval(wt.Interval_5, 4);
		}

		private void UpdateTimeInterval(TimeInterval ti, int index)
		{
			if (chk[index].Checked)
			{
				// Uses the same minutes-since-midnight formula as CheckWorkingTimes. For example,
				// To 17:00 has sbToHour 7 and sbToMinute 60, giving (25 − 7)·60 − 60 = 1020.
				ti.FromInMinutes = (25 - sbFromHour[index].Value)*60 - sbFromMinute[index].Value;
				ti.ToInMinutes = (25 - sbToHour[index].Value)*60 - sbToMinute[index].Value;
				ti.Empty = false;
			}
			else
			{
				// An unchecked row is stored as empty, with both ends set to Util.EmptyDate.
				ti.Empty = true;
				ti.From = Util.EmptyDate;
				ti.To = Util.EmptyDate;
			}

		}
		#endregion

		#region Event handlers

		/// <summary>
		/// A wheel delta below zero adds one to the scroll bar value, which lowers the hour; any
		/// other delta raises it. The scroll bar's ValueChanged handler does the wrapping and
		/// updates the text.
		/// </summary>
		private void txtFromHour_MouseWheel(object sender, MouseEventArgs e)
		{
			VScrollBar sb = this.sbFromHour[(int)((Control)sender).Tag];
			if (e.Delta < 0)
				sb.Value += 1;
			else
				sb.Value -= 1;
		}

		private void txtFromMinute_MouseWheel(object sender, MouseEventArgs e)
		{
			VScrollBar sb = this.sbFromMinute[(int)((Control)sender).Tag];
			if (e.Delta < 0)
				sb.Value += 1;
			else
				sb.Value -= 1;
		}

		private void txtToHour_MouseWheel(object sender, MouseEventArgs e)
		{
			VScrollBar sb = this.sbToHour[(int)((Control)sender).Tag];
			if (e.Delta < 0)
				sb.Value += 1;
			else
				sb.Value -= 1;
		}

		private void txtToMinute_MouseWheel(object sender, MouseEventArgs e)
		{
			VScrollBar sb = this.sbToMinute[(int)((Control)sender).Tag];
			if (e.Delta < 0)
				sb.Value += 1;
			else
				sb.Value -= 1;
		}

		/// <summary>
		/// The hour scroll bar reaches values 0 to 25, and 1 to 24 map to hours 23 down to 0.
		/// Values 0 and 25 are one-step overshoots. They are reset to the value at the opposite
		/// end, which triggers this handler again to update the text.
		/// </summary>
		private void sbFromHour_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_textChanging)
			{
				VScrollBar sb = (VScrollBar)sender;
				int val = sb.Value;
				// Stepping up past 23:00 gives value 0, which wraps to 24 (hour 00). Stepping down
				// past 00 gives 25, which wraps to 1 (hour 23).
				if (val == 0)
				{
					sb.Value = 24;
					return;
				}
				else
				if (val == 25)
				{
					sb.Value = 1;
					return;
				}
				
				val = 24 - val;

				int index = (int)sb.Tag;
				// Guarded so that txtFromHour_TextChanged does not re-parse the text just written
				// here.
				_valueChanging = true;
				txtFromHour[index].Text = val.ToString("00");
				_valueChanging = false;
				this.Modified = true;
			}
		}

		/// <summary>
		/// Works like the hour handler, with sentinels 0 and 61 around the valid range 1 to 60,
		/// which is minutes 59 down to 0.
		/// </summary>
		private void sbFromMinute_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_textChanging)
			{
				VScrollBar sb = (VScrollBar)sender;
				int val = sb.Value;
				if (val == 0)
				{
					sb.Value = 60;
					return;
				}
				else
				if (val == 61)
				{
					sb.Value = 1;
					return;
				}
				
				val = 60 - val;

				int index = (int)sb.Tag;
				_valueChanging = true;
				txtFromMinute[index].Text = val.ToString("00");
				_valueChanging = false;
				this.Modified = true;
			}
		}

		/// <summary>
		/// Works like the From hour handler, except that a To time of 00:00 is shown as "24",
		/// matching the end-of-day meaning used in CheckWorkingTimes.
		/// </summary>
		private void sbToHour_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_textChanging)
			{
				VScrollBar sb = (VScrollBar)sender;
				int val = sb.Value;
				if (val == 0)
				{
					sb.Value = 24;
					return;
				}
				else
				if (val == 25)
				{
					sb.Value = 1;
					return;
				}
				
				val = 24 - val;

				int index = (int)sb.Tag;
				int minute = sbToMinute[index].Value;
				// Reads the minute scroll bar directly: 60 means minute 00. For example, values 24
				// and 60 display 24:00.
				if (val == 0 && minute == 60)
					val = 24;

				_valueChanging = true;
				txtToHour[index].Text = val.ToString("00");
				_valueChanging = false;
				this.Modified = true;
			}
		}

		/// <summary>
		/// Keeps the To hour text consistent with the minute: when the hour is 0, the hour text
		/// reads "24" at minute 00 and "00" otherwise.
		/// </summary>
		private void sbToMinute_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_textChanging)
			{
				VScrollBar sb = (VScrollBar)sender;
				int val = sb.Value;
				if (val == 0)
				{
					sb.Value = 60;
					return;
				}
				else
				if (val == 61)
				{
					sb.Value = 1;
					return;
				}
				
				val = 60 - val;

				int index = (int)sb.Tag;
				int hour = sbToHour[index].Value;

				_valueChanging = true;
				// An hour scroll bar value of 24 means hour 0. Minute 00 then shows 24:00, and any
				// other minute shows 00:mm.
				if (hour == 24)
					txtToHour[index].Text = (val == 0) ? "24" : "00";
				txtToMinute[index].Text = val.ToString("00");
				_valueChanging = false;
				this.Modified = true;
			}
		}

		private void txtFromHour_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextBox txt = (TextBox)sender;
			ProcessKeyDown(txt, sbFromHour[(int)txt.Tag], e);
		}

		private void txtFromMinute_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextBox txt = (TextBox)sender;
			ProcessKeyDown(txt, sbFromMinute[(int)txt.Tag], e);
		}

		private void txtToHour_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextBox txt = (TextBox)sender;
			ProcessKeyDown(txt, sbToHour[(int)txt.Tag], e);
		}

		private void txtToMinute_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextBox txt = (TextBox)sender;
			ProcessKeyDown(txt, sbToMinute[(int)txt.Tag], e);
		}

		/// <summary>
		/// Up lowers the scroll bar value and so raises the time; Down does the opposite. Only
		/// those exact keys, with no modifiers, are taken. Any other key is left to the text box.
		/// </summary>
		private void ProcessKeyDown(TextBox txt, VScrollBar sb, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == Keys.Up)
				sb.Value -= 1;
			else if (e.KeyData == Keys.Down)
				sb.Value += 1;
			else
				return;
			// Selecting all the text lets the next typed digits replace the value. Marking the key
			// handled stops the text box from processing it further.
			txt.SelectAll();
			e.Handled = true;
		}
		
		/// <summary>
		/// Selecting all the text on entry means typing replaces the two digits instead of adding
		/// to them.
		/// </summary>
		private void txt_Enter(object sender, EventArgs e)
		{
			((TextBox)sender).SelectAll();
		}

		private void txtFromHour_TextChanged(object sender, System.EventArgs e)
		{
			if (!_valueChanging)
			{
				TextBox txt = (TextBox)sender;
				int val = 0;
				string s = txt.Text;
				// Empty text skips TryParse, so val stays 0 and the hour becomes 00. Text that
				// does not parse or is out of range is ignored, and the scroll bar keeps its
				// previous value.
				if (s.Length == 0 || int.TryParse(s, out val) && val >= 0 && val < 24)
				{
					int index = (int)txt.Tag;
					// Guarded so that sbFromHour_ValueChanged does not reformat or wrap while the
					// user types. Modified is therefore set here instead.
					_textChanging = true;
					sbFromHour[index].Value = 24-val;
					_textChanging = false;
					this.Modified = true;
				}
			}
		}

		private void txtFromMinute_TextChanged(object sender, System.EventArgs e)
		{
			if (!_valueChanging)
			{
				TextBox txt = (TextBox)sender;
				int val = 0;
				string s = txt.Text;
				if (s.Length == 0 || int.TryParse(s, out val) && val >= 0 && val < 60)
				{
					int index = (int)txt.Tag;
					_textChanging = true;
					sbFromMinute[index].Value = 60 - val;
					_textChanging = false;
					this.Modified = true;
				}
			}
		}

		/// <summary>
		/// Accepts 0 to 24 so that "24" can be typed for the end of the day. Both 0 and 24 end up
		/// as scroll bar value 24.
		/// </summary>
		private void txtToHour_TextChanged(object sender, System.EventArgs e)
		{
			if (!_valueChanging)
			{
				TextBox txt = (TextBox)sender;
				int val = 0;
				string s = txt.Text;
				if (s.Length == 0 || int.TryParse(s, out val) && val >= 0 && val <= 24)
				{
					// 24 is stored as hour 0. Together with a minute of 00, CheckWorkingTimes
					// reads this as 1440.
					if (val == 24)
						val = 0;
					int index = (int)txt.Tag;
					_textChanging = true;
					sbToHour[index].Value = 24 - val;
					_textChanging = false;
					this.Modified = true;
				}
			}
		}

		private void txtToMinute_TextChanged(object sender, System.EventArgs e)
		{
			if (!_valueChanging)
			{
				TextBox txt = (TextBox)sender;
				int val = 0;
				string s = txt.Text;
				if (s.Length == 0 || int.TryParse(s, out val) && val >= 0 && val < 60)
				{
					int index = (int)txt.Tag;
					_textChanging = true;
					sbToMinute[index].Value = 60 - val;
					_textChanging = false;
					this.Modified = true;
				}
			}
		}

		/// <summary>
		/// The local chk hides the array field. Enables or disables the row's eight time controls.
		/// Any toggle, even one caused by SetTime, sets Modified, which the setter ignores during
		/// SetWorkingTimes.
		/// </summary>
		private void chk_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox chk = (CheckBox)sender;
			int index = (int)chk.Tag;
			bool val = chk.Checked;

			txtFromHour[index].Enabled = val;
			sbFromHour[index].Enabled = val;

			txtFromMinute[index].Enabled = val;
			sbFromMinute[index].Enabled = val;

			txtToHour[index].Enabled = val;
			sbToHour[index].Enabled = val;

			txtToMinute[index].Enabled = val;
			sbToMinute[index].Enabled = val;
			
			this.Modified = true;
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer component container when disposing is true and the container
			// exists, then lets the base control release its resources.
			if (disposing && components != null)
				components.Dispose();
			
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labTo = new System.Windows.Forms.Label();
			this.labFrom = new System.Windows.Forms.Label();
			this.chk5 = new System.Windows.Forms.CheckBox();
			this.txtToMinute5 = new System.Windows.Forms.TextBox();
			this.txtToHour5 = new System.Windows.Forms.TextBox();
			this.sbToMinute5 = new System.Windows.Forms.VScrollBar();
			this.sbToHour5 = new System.Windows.Forms.VScrollBar();
			this.label27 = new System.Windows.Forms.Label();
			this.txtFromMinute5 = new System.Windows.Forms.TextBox();
			this.txtFromHour5 = new System.Windows.Forms.TextBox();
			this.sbFromMinute5 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour5 = new System.Windows.Forms.VScrollBar();
			this.label29 = new System.Windows.Forms.Label();
			this.chk4 = new System.Windows.Forms.CheckBox();
			this.txtToMinute4 = new System.Windows.Forms.TextBox();
			this.txtToHour4 = new System.Windows.Forms.TextBox();
			this.sbToMinute4 = new System.Windows.Forms.VScrollBar();
			this.sbToHour4 = new System.Windows.Forms.VScrollBar();
			this.label30 = new System.Windows.Forms.Label();
			this.txtFromMinute4 = new System.Windows.Forms.TextBox();
			this.txtFromHour4 = new System.Windows.Forms.TextBox();
			this.sbFromMinute4 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour4 = new System.Windows.Forms.VScrollBar();
			this.label32 = new System.Windows.Forms.Label();
			this.chk3 = new System.Windows.Forms.CheckBox();
			this.txtToMinute3 = new System.Windows.Forms.TextBox();
			this.txtToHour3 = new System.Windows.Forms.TextBox();
			this.sbToMinute3 = new System.Windows.Forms.VScrollBar();
			this.sbToHour3 = new System.Windows.Forms.VScrollBar();
			this.label33 = new System.Windows.Forms.Label();
			this.txtFromMinute3 = new System.Windows.Forms.TextBox();
			this.txtFromHour3 = new System.Windows.Forms.TextBox();
			this.sbFromMinute3 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour3 = new System.Windows.Forms.VScrollBar();
			this.label35 = new System.Windows.Forms.Label();
			this.chk2 = new System.Windows.Forms.CheckBox();
			this.txtToMinute2 = new System.Windows.Forms.TextBox();
			this.txtToHour2 = new System.Windows.Forms.TextBox();
			this.sbToMinute2 = new System.Windows.Forms.VScrollBar();
			this.sbToHour2 = new System.Windows.Forms.VScrollBar();
			this.label36 = new System.Windows.Forms.Label();
			this.txtFromMinute2 = new System.Windows.Forms.TextBox();
			this.txtFromHour2 = new System.Windows.Forms.TextBox();
			this.sbFromMinute2 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour2 = new System.Windows.Forms.VScrollBar();
			this.label38 = new System.Windows.Forms.Label();
			this.chk1 = new System.Windows.Forms.CheckBox();
			this.txtToMinute1 = new System.Windows.Forms.TextBox();
			this.txtToHour1 = new System.Windows.Forms.TextBox();
			this.sbToMinute1 = new System.Windows.Forms.VScrollBar();
			this.sbToHour1 = new System.Windows.Forms.VScrollBar();
			this.label39 = new System.Windows.Forms.Label();
			this.txtFromMinute1 = new System.Windows.Forms.TextBox();
			this.txtFromHour1 = new System.Windows.Forms.TextBox();
			this.sbFromMinute1 = new System.Windows.Forms.VScrollBar();
			this.sbFromHour1 = new System.Windows.Forms.VScrollBar();
			this.label41 = new System.Windows.Forms.Label();
			this.gridPanel = new System.Windows.Forms.TableLayoutPanel();
			this.SuspendLayout();
			// 
			// labTo
			// 
			this.labTo.Location = new System.Drawing.Point(148, 2);
			this.labTo.Name = "labTo";
			this.labTo.Size = new System.Drawing.Size(90, 15);
			this.labTo.TabIndex = 216;
			this.labTo.Text = "To";
			this.labTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labFrom
			// 
			this.labFrom.Location = new System.Drawing.Point(42, 2);
			this.labFrom.Name = "labFrom";
			this.labFrom.Size = new System.Drawing.Size(90, 15);
			this.labFrom.TabIndex = 215;
			this.labFrom.Text = "From";
			this.labFrom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chk5
			// 
			this.chk5.AutoSize = true;
			this.chk5.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk5.Location = new System.Drawing.Point(7, 138);
			this.chk5.Name = "chk5";
			this.chk5.Size = new System.Drawing.Size(15, 14);
			this.chk5.TabIndex = 237;
			this.chk5.UseVisualStyleBackColor = true;
			this.chk5.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
			// 
			// txtToMinute5
			// 
			this.txtToMinute5.Enabled = false;
			this.txtToMinute5.Location = new System.Drawing.Point(199, 134);
			this.txtToMinute5.Name = "txtToMinute5";
			this.txtToMinute5.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute5.TabIndex = 241;
			this.txtToMinute5.Text = "00";
			this.txtToMinute5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute5.TextChanged += new System.EventHandler(this.txtToMinute_TextChanged);
			this.txtToMinute5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToMinute_KeyDown);
			this.txtToMinute5.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtToHour5
			// 
			this.txtToHour5.Enabled = false;
			this.txtToHour5.Location = new System.Drawing.Point(147, 134);
			this.txtToHour5.Name = "txtToHour5";
			this.txtToHour5.Size = new System.Drawing.Size(25, 23);
			this.txtToHour5.TabIndex = 240;
			this.txtToHour5.Text = "00";
			this.txtToHour5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour5.TextChanged += new System.EventHandler(this.txtToHour_TextChanged);
			this.txtToHour5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToHour_KeyDown);
			this.txtToHour5.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbToMinute5
			// 
			this.sbToMinute5.Enabled = false;
			this.sbToMinute5.LargeChange = 1;
			this.sbToMinute5.Location = new System.Drawing.Point(223, 132);
			this.sbToMinute5.Maximum = 61;
			this.sbToMinute5.Name = "sbToMinute5";
			this.sbToMinute5.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute5.TabIndex = 276;
			this.sbToMinute5.ValueChanged += new System.EventHandler(this.sbToMinute_ValueChanged);
			// 
			// sbToHour5
			// 
			this.sbToHour5.Enabled = false;
			this.sbToHour5.LargeChange = 1;
			this.sbToHour5.Location = new System.Drawing.Point(171, 132);
			this.sbToHour5.Maximum = 25;
			this.sbToHour5.Name = "sbToHour5";
			this.sbToHour5.Size = new System.Drawing.Size(20, 27);
			this.sbToHour5.TabIndex = 274;
			this.sbToHour5.ValueChanged += new System.EventHandler(this.sbToHour_ValueChanged);
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(190, 137);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(10, 17);
			this.label27.TabIndex = 275;
			this.label27.Text = ":";
			// 
			// txtFromMinute5
			// 
			this.txtFromMinute5.Enabled = false;
			this.txtFromMinute5.Location = new System.Drawing.Point(92, 134);
			this.txtFromMinute5.Name = "txtFromMinute5";
			this.txtFromMinute5.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute5.TabIndex = 239;
			this.txtFromMinute5.Text = "00";
			this.txtFromMinute5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute5.TextChanged += new System.EventHandler(this.txtFromMinute_TextChanged);
			this.txtFromMinute5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromMinute_KeyDown);
			this.txtFromMinute5.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtFromHour5
			// 
			this.txtFromHour5.Enabled = false;
			this.txtFromHour5.Location = new System.Drawing.Point(40, 134);
			this.txtFromHour5.Name = "txtFromHour5";
			this.txtFromHour5.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour5.TabIndex = 238;
			this.txtFromHour5.Text = "00";
			this.txtFromHour5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour5.TextChanged += new System.EventHandler(this.txtFromHour_TextChanged);
			this.txtFromHour5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromHour_KeyDown);
			this.txtFromHour5.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbFromMinute5
			// 
			this.sbFromMinute5.Enabled = false;
			this.sbFromMinute5.LargeChange = 1;
			this.sbFromMinute5.Location = new System.Drawing.Point(116, 132);
			this.sbFromMinute5.Maximum = 61;
			this.sbFromMinute5.Name = "sbFromMinute5";
			this.sbFromMinute5.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute5.TabIndex = 272;
			this.sbFromMinute5.ValueChanged += new System.EventHandler(this.sbFromMinute_ValueChanged);
			// 
			// sbFromHour5
			// 
			this.sbFromHour5.Enabled = false;
			this.sbFromHour5.LargeChange = 1;
			this.sbFromHour5.Location = new System.Drawing.Point(64, 132);
			this.sbFromHour5.Maximum = 25;
			this.sbFromHour5.Name = "sbFromHour5";
			this.sbFromHour5.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour5.TabIndex = 270;
			this.sbFromHour5.ValueChanged += new System.EventHandler(this.sbFromHour_ValueChanged);
			// 
			// label29
			// 
			this.label29.Location = new System.Drawing.Point(83, 137);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(10, 17);
			this.label29.TabIndex = 271;
			this.label29.Text = ":";
			// 
			// chk4
			// 
			this.chk4.AutoSize = true;
			this.chk4.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk4.Location = new System.Drawing.Point(7, 110);
			this.chk4.Name = "chk4";
			this.chk4.Size = new System.Drawing.Size(15, 14);
			this.chk4.TabIndex = 232;
			this.chk4.UseVisualStyleBackColor = true;
			this.chk4.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
			// 
			// txtToMinute4
			// 
			this.txtToMinute4.Enabled = false;
			this.txtToMinute4.Location = new System.Drawing.Point(199, 106);
			this.txtToMinute4.Name = "txtToMinute4";
			this.txtToMinute4.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute4.TabIndex = 236;
			this.txtToMinute4.Text = "00";
			this.txtToMinute4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute4.TextChanged += new System.EventHandler(this.txtToMinute_TextChanged);
			this.txtToMinute4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToMinute_KeyDown);
			this.txtToMinute4.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtToHour4
			// 
			this.txtToHour4.Enabled = false;
			this.txtToHour4.Location = new System.Drawing.Point(147, 106);
			this.txtToHour4.Name = "txtToHour4";
			this.txtToHour4.Size = new System.Drawing.Size(25, 23);
			this.txtToHour4.TabIndex = 235;
			this.txtToHour4.Text = "00";
			this.txtToHour4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour4.TextChanged += new System.EventHandler(this.txtToHour_TextChanged);
			this.txtToHour4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToHour_KeyDown);
			this.txtToHour4.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbToMinute4
			// 
			this.sbToMinute4.Enabled = false;
			this.sbToMinute4.LargeChange = 1;
			this.sbToMinute4.Location = new System.Drawing.Point(223, 104);
			this.sbToMinute4.Maximum = 61;
			this.sbToMinute4.Name = "sbToMinute4";
			this.sbToMinute4.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute4.TabIndex = 269;
			this.sbToMinute4.ValueChanged += new System.EventHandler(this.sbToMinute_ValueChanged);
			// 
			// sbToHour4
			// 
			this.sbToHour4.Enabled = false;
			this.sbToHour4.LargeChange = 1;
			this.sbToHour4.Location = new System.Drawing.Point(171, 104);
			this.sbToHour4.Maximum = 25;
			this.sbToHour4.Name = "sbToHour4";
			this.sbToHour4.Size = new System.Drawing.Size(20, 27);
			this.sbToHour4.TabIndex = 267;
			this.sbToHour4.ValueChanged += new System.EventHandler(this.sbToHour_ValueChanged);
			// 
			// label30
			// 
			this.label30.Location = new System.Drawing.Point(190, 109);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(10, 17);
			this.label30.TabIndex = 268;
			this.label30.Text = ":";
			// 
			// txtFromMinute4
			// 
			this.txtFromMinute4.Enabled = false;
			this.txtFromMinute4.Location = new System.Drawing.Point(92, 106);
			this.txtFromMinute4.Name = "txtFromMinute4";
			this.txtFromMinute4.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute4.TabIndex = 234;
			this.txtFromMinute4.Text = "00";
			this.txtFromMinute4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute4.TextChanged += new System.EventHandler(this.txtFromMinute_TextChanged);
			this.txtFromMinute4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromMinute_KeyDown);
			this.txtFromMinute4.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtFromHour4
			// 
			this.txtFromHour4.Enabled = false;
			this.txtFromHour4.Location = new System.Drawing.Point(40, 106);
			this.txtFromHour4.Name = "txtFromHour4";
			this.txtFromHour4.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour4.TabIndex = 233;
			this.txtFromHour4.Text = "00";
			this.txtFromHour4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour4.TextChanged += new System.EventHandler(this.txtFromHour_TextChanged);
			this.txtFromHour4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromHour_KeyDown);
			this.txtFromHour4.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbFromMinute4
			// 
			this.sbFromMinute4.Enabled = false;
			this.sbFromMinute4.LargeChange = 1;
			this.sbFromMinute4.Location = new System.Drawing.Point(116, 104);
			this.sbFromMinute4.Maximum = 61;
			this.sbFromMinute4.Name = "sbFromMinute4";
			this.sbFromMinute4.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute4.TabIndex = 265;
			this.sbFromMinute4.ValueChanged += new System.EventHandler(this.sbFromMinute_ValueChanged);
			// 
			// sbFromHour4
			// 
			this.sbFromHour4.Enabled = false;
			this.sbFromHour4.LargeChange = 1;
			this.sbFromHour4.Location = new System.Drawing.Point(64, 104);
			this.sbFromHour4.Maximum = 25;
			this.sbFromHour4.Name = "sbFromHour4";
			this.sbFromHour4.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour4.TabIndex = 263;
			this.sbFromHour4.ValueChanged += new System.EventHandler(this.sbFromHour_ValueChanged);
			// 
			// label32
			// 
			this.label32.Location = new System.Drawing.Point(83, 109);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(10, 17);
			this.label32.TabIndex = 264;
			this.label32.Text = ":";
			// 
			// chk3
			// 
			this.chk3.AutoSize = true;
			this.chk3.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk3.Location = new System.Drawing.Point(7, 82);
			this.chk3.Name = "chk3";
			this.chk3.Size = new System.Drawing.Size(15, 14);
			this.chk3.TabIndex = 227;
			this.chk3.UseVisualStyleBackColor = true;
			this.chk3.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
			// 
			// txtToMinute3
			// 
			this.txtToMinute3.Enabled = false;
			this.txtToMinute3.Location = new System.Drawing.Point(199, 78);
			this.txtToMinute3.Name = "txtToMinute3";
			this.txtToMinute3.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute3.TabIndex = 231;
			this.txtToMinute3.Text = "00";
			this.txtToMinute3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute3.TextChanged += new System.EventHandler(this.txtToMinute_TextChanged);
			this.txtToMinute3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToMinute_KeyDown);
			this.txtToMinute3.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtToHour3
			// 
			this.txtToHour3.Enabled = false;
			this.txtToHour3.Location = new System.Drawing.Point(147, 78);
			this.txtToHour3.Name = "txtToHour3";
			this.txtToHour3.Size = new System.Drawing.Size(25, 23);
			this.txtToHour3.TabIndex = 230;
			this.txtToHour3.Text = "00";
			this.txtToHour3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour3.TextChanged += new System.EventHandler(this.txtToHour_TextChanged);
			this.txtToHour3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToHour_KeyDown);
			this.txtToHour3.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbToMinute3
			// 
			this.sbToMinute3.Enabled = false;
			this.sbToMinute3.LargeChange = 1;
			this.sbToMinute3.Location = new System.Drawing.Point(223, 76);
			this.sbToMinute3.Maximum = 61;
			this.sbToMinute3.Name = "sbToMinute3";
			this.sbToMinute3.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute3.TabIndex = 262;
			this.sbToMinute3.ValueChanged += new System.EventHandler(this.sbToMinute_ValueChanged);
			// 
			// sbToHour3
			// 
			this.sbToHour3.Enabled = false;
			this.sbToHour3.LargeChange = 1;
			this.sbToHour3.Location = new System.Drawing.Point(171, 76);
			this.sbToHour3.Maximum = 25;
			this.sbToHour3.Name = "sbToHour3";
			this.sbToHour3.Size = new System.Drawing.Size(20, 27);
			this.sbToHour3.TabIndex = 260;
			this.sbToHour3.ValueChanged += new System.EventHandler(this.sbToHour_ValueChanged);
			// 
			// label33
			// 
			this.label33.Location = new System.Drawing.Point(190, 81);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(10, 17);
			this.label33.TabIndex = 261;
			this.label33.Text = ":";
			// 
			// txtFromMinute3
			// 
			this.txtFromMinute3.Enabled = false;
			this.txtFromMinute3.Location = new System.Drawing.Point(92, 78);
			this.txtFromMinute3.Name = "txtFromMinute3";
			this.txtFromMinute3.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute3.TabIndex = 229;
			this.txtFromMinute3.Text = "00";
			this.txtFromMinute3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute3.TextChanged += new System.EventHandler(this.txtFromMinute_TextChanged);
			this.txtFromMinute3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromMinute_KeyDown);
			this.txtFromMinute3.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtFromHour3
			// 
			this.txtFromHour3.Enabled = false;
			this.txtFromHour3.Location = new System.Drawing.Point(40, 78);
			this.txtFromHour3.Name = "txtFromHour3";
			this.txtFromHour3.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour3.TabIndex = 228;
			this.txtFromHour3.Text = "00";
			this.txtFromHour3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour3.TextChanged += new System.EventHandler(this.txtFromHour_TextChanged);
			this.txtFromHour3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromHour_KeyDown);
			this.txtFromHour3.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbFromMinute3
			// 
			this.sbFromMinute3.Enabled = false;
			this.sbFromMinute3.LargeChange = 1;
			this.sbFromMinute3.Location = new System.Drawing.Point(116, 76);
			this.sbFromMinute3.Maximum = 61;
			this.sbFromMinute3.Name = "sbFromMinute3";
			this.sbFromMinute3.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute3.TabIndex = 258;
			this.sbFromMinute3.ValueChanged += new System.EventHandler(this.sbFromMinute_ValueChanged);
			// 
			// sbFromHour3
			// 
			this.sbFromHour3.Enabled = false;
			this.sbFromHour3.LargeChange = 1;
			this.sbFromHour3.Location = new System.Drawing.Point(64, 76);
			this.sbFromHour3.Maximum = 25;
			this.sbFromHour3.Name = "sbFromHour3";
			this.sbFromHour3.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour3.TabIndex = 256;
			this.sbFromHour3.ValueChanged += new System.EventHandler(this.sbFromHour_ValueChanged);
			// 
			// label35
			// 
			this.label35.Location = new System.Drawing.Point(83, 81);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(10, 17);
			this.label35.TabIndex = 257;
			this.label35.Text = ":";
			// 
			// chk2
			// 
			this.chk2.AutoSize = true;
			this.chk2.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk2.Location = new System.Drawing.Point(7, 54);
			this.chk2.Name = "chk2";
			this.chk2.Size = new System.Drawing.Size(15, 14);
			this.chk2.TabIndex = 222;
			this.chk2.UseVisualStyleBackColor = true;
			this.chk2.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
			// 
			// txtToMinute2
			// 
			this.txtToMinute2.Enabled = false;
			this.txtToMinute2.Location = new System.Drawing.Point(199, 50);
			this.txtToMinute2.Name = "txtToMinute2";
			this.txtToMinute2.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute2.TabIndex = 226;
			this.txtToMinute2.Text = "00";
			this.txtToMinute2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute2.TextChanged += new System.EventHandler(this.txtToMinute_TextChanged);
			this.txtToMinute2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToMinute_KeyDown);
			this.txtToMinute2.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtToHour2
			// 
			this.txtToHour2.Enabled = false;
			this.txtToHour2.Location = new System.Drawing.Point(147, 50);
			this.txtToHour2.Name = "txtToHour2";
			this.txtToHour2.Size = new System.Drawing.Size(25, 23);
			this.txtToHour2.TabIndex = 225;
			this.txtToHour2.Text = "00";
			this.txtToHour2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour2.TextChanged += new System.EventHandler(this.txtToHour_TextChanged);
			this.txtToHour2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToHour_KeyDown);
			this.txtToHour2.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbToMinute2
			// 
			this.sbToMinute2.Enabled = false;
			this.sbToMinute2.LargeChange = 1;
			this.sbToMinute2.Location = new System.Drawing.Point(223, 48);
			this.sbToMinute2.Maximum = 61;
			this.sbToMinute2.Name = "sbToMinute2";
			this.sbToMinute2.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute2.TabIndex = 255;
			this.sbToMinute2.ValueChanged += new System.EventHandler(this.sbToMinute_ValueChanged);
			// 
			// sbToHour2
			// 
			this.sbToHour2.Enabled = false;
			this.sbToHour2.LargeChange = 1;
			this.sbToHour2.Location = new System.Drawing.Point(171, 48);
			this.sbToHour2.Maximum = 25;
			this.sbToHour2.Name = "sbToHour2";
			this.sbToHour2.Size = new System.Drawing.Size(20, 27);
			this.sbToHour2.TabIndex = 253;
			this.sbToHour2.ValueChanged += new System.EventHandler(this.sbToHour_ValueChanged);
			// 
			// label36
			// 
			this.label36.Location = new System.Drawing.Point(190, 53);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(10, 17);
			this.label36.TabIndex = 254;
			this.label36.Text = ":";
			// 
			// txtFromMinute2
			// 
			this.txtFromMinute2.Enabled = false;
			this.txtFromMinute2.Location = new System.Drawing.Point(92, 50);
			this.txtFromMinute2.Name = "txtFromMinute2";
			this.txtFromMinute2.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute2.TabIndex = 224;
			this.txtFromMinute2.Text = "00";
			this.txtFromMinute2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute2.TextChanged += new System.EventHandler(this.txtFromMinute_TextChanged);
			this.txtFromMinute2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromMinute_KeyDown);
			this.txtFromMinute2.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtFromHour2
			// 
			this.txtFromHour2.Enabled = false;
			this.txtFromHour2.Location = new System.Drawing.Point(40, 50);
			this.txtFromHour2.Name = "txtFromHour2";
			this.txtFromHour2.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour2.TabIndex = 223;
			this.txtFromHour2.Text = "00";
			this.txtFromHour2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour2.TextChanged += new System.EventHandler(this.txtFromHour_TextChanged);
			this.txtFromHour2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromHour_KeyDown);
			this.txtFromHour2.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbFromMinute2
			// 
			this.sbFromMinute2.Enabled = false;
			this.sbFromMinute2.LargeChange = 1;
			this.sbFromMinute2.Location = new System.Drawing.Point(116, 48);
			this.sbFromMinute2.Maximum = 61;
			this.sbFromMinute2.Name = "sbFromMinute2";
			this.sbFromMinute2.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute2.TabIndex = 251;
			this.sbFromMinute2.ValueChanged += new System.EventHandler(this.sbFromMinute_ValueChanged);
			// 
			// sbFromHour2
			// 
			this.sbFromHour2.Enabled = false;
			this.sbFromHour2.LargeChange = 1;
			this.sbFromHour2.Location = new System.Drawing.Point(64, 48);
			this.sbFromHour2.Maximum = 25;
			this.sbFromHour2.Name = "sbFromHour2";
			this.sbFromHour2.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour2.TabIndex = 249;
			this.sbFromHour2.ValueChanged += new System.EventHandler(this.sbFromHour_ValueChanged);
			// 
			// label38
			// 
			this.label38.Location = new System.Drawing.Point(83, 53);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(10, 17);
			this.label38.TabIndex = 250;
			this.label38.Text = ":";
			// 
			// chk1
			// 
			this.chk1.AutoSize = true;
			this.chk1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chk1.Location = new System.Drawing.Point(7, 26);
			this.chk1.Name = "chk1";
			this.chk1.Size = new System.Drawing.Size(15, 14);
			this.chk1.TabIndex = 217;
			this.chk1.UseVisualStyleBackColor = true;
			this.chk1.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
			// 
			// txtToMinute1
			// 
			this.txtToMinute1.Enabled = false;
			this.txtToMinute1.Location = new System.Drawing.Point(199, 22);
			this.txtToMinute1.Name = "txtToMinute1";
			this.txtToMinute1.Size = new System.Drawing.Size(25, 23);
			this.txtToMinute1.TabIndex = 221;
			this.txtToMinute1.Text = "00";
			this.txtToMinute1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToMinute1.TextChanged += new System.EventHandler(this.txtToMinute_TextChanged);
			this.txtToMinute1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToMinute_KeyDown);
			this.txtToMinute1.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtToHour1
			// 
			this.txtToHour1.Enabled = false;
			this.txtToHour1.Location = new System.Drawing.Point(147, 22);
			this.txtToHour1.Name = "txtToHour1";
			this.txtToHour1.Size = new System.Drawing.Size(25, 23);
			this.txtToHour1.TabIndex = 220;
			this.txtToHour1.Text = "00";
			this.txtToHour1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtToHour1.TextChanged += new System.EventHandler(this.txtToHour_TextChanged);
			this.txtToHour1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToHour_KeyDown);
			this.txtToHour1.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbToMinute1
			// 
			this.sbToMinute1.Enabled = false;
			this.sbToMinute1.LargeChange = 1;
			this.sbToMinute1.Location = new System.Drawing.Point(223, 20);
			this.sbToMinute1.Maximum = 61;
			this.sbToMinute1.Name = "sbToMinute1";
			this.sbToMinute1.Size = new System.Drawing.Size(20, 27);
			this.sbToMinute1.TabIndex = 248;
			this.sbToMinute1.ValueChanged += new System.EventHandler(this.sbToMinute_ValueChanged);
			// 
			// sbToHour1
			// 
			this.sbToHour1.Enabled = false;
			this.sbToHour1.LargeChange = 1;
			this.sbToHour1.Location = new System.Drawing.Point(171, 20);
			this.sbToHour1.Maximum = 25;
			this.sbToHour1.Name = "sbToHour1";
			this.sbToHour1.Size = new System.Drawing.Size(20, 27);
			this.sbToHour1.TabIndex = 246;
			this.sbToHour1.ValueChanged += new System.EventHandler(this.sbToHour_ValueChanged);
			// 
			// label39
			// 
			this.label39.Location = new System.Drawing.Point(190, 25);
			this.label39.Name = "label39";
			this.label39.Size = new System.Drawing.Size(10, 17);
			this.label39.TabIndex = 247;
			this.label39.Text = ":";
			// 
			// txtFromMinute1
			// 
			this.txtFromMinute1.Enabled = false;
			this.txtFromMinute1.Location = new System.Drawing.Point(92, 22);
			this.txtFromMinute1.Name = "txtFromMinute1";
			this.txtFromMinute1.Size = new System.Drawing.Size(25, 23);
			this.txtFromMinute1.TabIndex = 219;
			this.txtFromMinute1.Text = "00";
			this.txtFromMinute1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromMinute1.TextChanged += new System.EventHandler(this.txtFromMinute_TextChanged);
			this.txtFromMinute1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromMinute_KeyDown);
			this.txtFromMinute1.Enter += new EventHandler(this.txt_Enter);
			// 
			// txtFromHour1
			// 
			this.txtFromHour1.Enabled = false;
			this.txtFromHour1.Location = new System.Drawing.Point(40, 22);
			this.txtFromHour1.Name = "txtFromHour1";
			this.txtFromHour1.Size = new System.Drawing.Size(25, 23);
			this.txtFromHour1.TabIndex = 218;
			this.txtFromHour1.Text = "00";
			this.txtFromHour1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFromHour1.TextChanged += new System.EventHandler(this.txtFromHour_TextChanged);
			this.txtFromHour1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFromHour_KeyDown);
			this.txtFromHour1.Enter += new EventHandler(this.txt_Enter);
			// 
			// sbFromMinute1
			// 
			this.sbFromMinute1.Enabled = false;
			this.sbFromMinute1.LargeChange = 1;
			this.sbFromMinute1.Location = new System.Drawing.Point(116, 20);
			this.sbFromMinute1.Maximum = 61;
			this.sbFromMinute1.Name = "sbFromMinute1";
			this.sbFromMinute1.Size = new System.Drawing.Size(20, 27);
			this.sbFromMinute1.TabIndex = 244;
			this.sbFromMinute1.ValueChanged += new System.EventHandler(this.sbFromMinute_ValueChanged);
			// 
			// sbFromHour1
			// 
			this.sbFromHour1.Enabled = false;
			this.sbFromHour1.LargeChange = 1;
			this.sbFromHour1.Location = new System.Drawing.Point(64, 20);
			this.sbFromHour1.Maximum = 25;
			this.sbFromHour1.Name = "sbFromHour1";
			this.sbFromHour1.Size = new System.Drawing.Size(20, 27);
			this.sbFromHour1.TabIndex = 242;
			this.sbFromHour1.ValueChanged += new System.EventHandler(this.sbFromHour_ValueChanged);
			// 
			// label41
			// 
			this.label41.Location = new System.Drawing.Point(83, 25);
			this.label41.Name = "label41";
			this.label41.Size = new System.Drawing.Size(10, 17);
			this.label41.TabIndex = 243;
			this.label41.Text = ":";
			// 
			// gridPanel
			// 
			this.gridPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.gridPanel.ColumnCount = 3;
			this.gridPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.gridPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.gridPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.gridPanel.Location = new System.Drawing.Point(0, 0);
			this.gridPanel.Name = "gridPanel";
			this.gridPanel.RowCount = 6;
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.gridPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.gridPanel.Size = new System.Drawing.Size(244, 160);
			this.gridPanel.TabIndex = 277;
			// 
			// WorkingTimesEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labTo);
			this.Controls.Add(this.labFrom);
			this.Controls.Add(this.chk5);
			this.Controls.Add(this.txtToMinute5);
			this.Controls.Add(this.txtToHour5);
			this.Controls.Add(this.sbToMinute5);
			this.Controls.Add(this.sbToHour5);
			this.Controls.Add(this.label27);
			this.Controls.Add(this.txtFromMinute5);
			this.Controls.Add(this.txtFromHour5);
			this.Controls.Add(this.sbFromMinute5);
			this.Controls.Add(this.sbFromHour5);
			this.Controls.Add(this.label29);
			this.Controls.Add(this.chk4);
			this.Controls.Add(this.txtToMinute4);
			this.Controls.Add(this.txtToHour4);
			this.Controls.Add(this.sbToMinute4);
			this.Controls.Add(this.sbToHour4);
			this.Controls.Add(this.label30);
			this.Controls.Add(this.txtFromMinute4);
			this.Controls.Add(this.txtFromHour4);
			this.Controls.Add(this.sbFromMinute4);
			this.Controls.Add(this.sbFromHour4);
			this.Controls.Add(this.label32);
			this.Controls.Add(this.chk3);
			this.Controls.Add(this.txtToMinute3);
			this.Controls.Add(this.txtToHour3);
			this.Controls.Add(this.sbToMinute3);
			this.Controls.Add(this.sbToHour3);
			this.Controls.Add(this.label33);
			this.Controls.Add(this.txtFromMinute3);
			this.Controls.Add(this.txtFromHour3);
			this.Controls.Add(this.sbFromMinute3);
			this.Controls.Add(this.sbFromHour3);
			this.Controls.Add(this.label35);
			this.Controls.Add(this.chk2);
			this.Controls.Add(this.txtToMinute2);
			this.Controls.Add(this.txtToHour2);
			this.Controls.Add(this.sbToMinute2);
			this.Controls.Add(this.sbToHour2);
			this.Controls.Add(this.label36);
			this.Controls.Add(this.txtFromMinute2);
			this.Controls.Add(this.txtFromHour2);
			this.Controls.Add(this.sbFromMinute2);
			this.Controls.Add(this.sbFromHour2);
			this.Controls.Add(this.label38);
			this.Controls.Add(this.chk1);
			this.Controls.Add(this.txtToMinute1);
			this.Controls.Add(this.txtToHour1);
			this.Controls.Add(this.sbToMinute1);
			this.Controls.Add(this.sbToHour1);
			this.Controls.Add(this.label39);
			this.Controls.Add(this.txtFromMinute1);
			this.Controls.Add(this.txtFromHour1);
			this.Controls.Add(this.sbFromMinute1);
			this.Controls.Add(this.sbFromHour1);
			this.Controls.Add(this.label41);
			this.Controls.Add(this.gridPanel);
			this.Name = "WorkingTimesEditor";
			this.Size = new System.Drawing.Size(244, 160);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
	#endregion
}
