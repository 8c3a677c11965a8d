/*
 * Shows a small box of task values while a Gantt bar is being dragged. Values arrive through
 * UpdateDates, UpdatePercent or UpdateDeadline, each of which stores them and invalidates;
 * CalculateBounds and OnPaint then lay out the same rows, chosen by bar type, so size and drawing
 * stay in step. When the control first becomes visible it sizes itself and is placed with its
 * bottom-right corner at the point given to the constructor. DragNotificationBase supplies the
 * abstract drag contract and the flicker-free, non-activating window setup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using static C1.Win.GanttView.Localization.Strings;

namespace C1.Win.GanttView
{
	internal class DragNotification : DragNotificationBase
	{
		private string _title;
		private ChartView _chartView;
		private double _percentComplete;
		/// <summary>
		/// A null start or finish still reserves its row and label, but no date is measured or
		/// drawn for it.
		/// </summary>
		private DateTime? _start;
		private DateTime? _finish;
		private double _duration;
		private DateTime _deadline;
		private DurationUnits _units;
		private BarType _bt;
		private Point _pt;

		internal DragNotification(ChartView chartView, string title, BarType bt, Point pt)
		{
			// Stays true until the control first becomes visible, when OnVisibleChanged sizes and
			// places it.
			Creating = true;

			_chartView = chartView;
			_title = title;
			_bt = bt;
			_pt = pt;
		}

		#region DragNotificationBase permissions
		public override bool StartDrag(BaseTask task)
		{
			return true;
		}

		public override void EndDrag(BaseTask task)
		{
		}

		public override void UpdatePercent(double p, DateTime finish)
		{
			_percentComplete = p;
			_finish = finish;
			Invalidate();
		}

		internal void UpdateDeadline(DateTime deadline)
		{
			_deadline = deadline;
			Invalidate();
		}

		public override void UpdateDates(DateTime? start, DateTime? finish, double duration, DurationUnits units)
		{
			_start = start;
			_finish = finish;
			_duration = duration;
			_units = units;
			Invalidate();
		}

		public override Size GetSize()
		{
			using (Graphics g = CreateGraphics())
			{
				Point pt = CalculateBounds(g);
				return new Size(pt.X, pt.Y);
			}
		}

		private Point CalculateBounds(Graphics g)
		{
			Font font = _chartView.Font;
			// Row pitch is 1.2 times font height. With a 15-pixel font rh is 18: a deadline box is
			// 18*2+3 = 39 high, a progress box 18*3+3 = 57, a normal task 18*4+3 = 75 (title,
			// start, finish, duration) and a milestone 39 (title, finish).
			int rh = (int)(font.Height * 1.2);
			CultureInfo ci = _chartView.View.CultureInfo;
			string dateFormat = _chartView.View.Schedule.GetGridDateFormat();
			float textWidth = g.MeasureString(_title, font).Width;
			int height = rh;
			if (_bt == BarType.Deadline)
			{
				height += rh;
				textWidth = Math.Max(textWidth, g.MeasureString(Common.Deadline + _deadline.ToString(dateFormat, ci), font).Width);
			}
			else if (_bt == BarType.Progress)
			{
				height += (rh * 2);
				// _finish must have a value for a progress bar; UpdatePercent sets it, and a null
				// here throws when the box is measured or painted.
				textWidth = Math.Max(textWidth, g.MeasureString(Common.CompleteThrough + _finish.Value.ToString(dateFormat, ci), font).Width);
				textWidth = Math.Max(textWidth, g.MeasureString(Common.PercentComplete + Util.FormatPercent(_percentComplete, _chartView.View.CultureInfo), font).Width);
			}
			else
			{
				if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
				{
					height += rh;
					if (_start.HasValue)
						textWidth = Math.Max(textWidth, g.MeasureString(Common.Start + _start.Value.ToString(dateFormat, ci), font).Width);
				}
				height += rh;
				if (_finish.HasValue)
					textWidth = Math.Max(textWidth, g.MeasureString(Common.Finish + _finish.Value.ToString(dateFormat, ci), font).Width);
				if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
				{
					height += rh;
					if (!double.IsNaN(_duration))
						textWidth = Math.Max(textWidth, g.MeasureString(Common.Duration + _duration.ToString("#0.####", ci) + Util.DurationUnitsToString(_units), font).Width);
				}
			}
			// Each row shows a left-aligned label and a right-aligned value on one line, so the
			// width is the widest label and value measured together, times 1.5 to leave a gap
			// between them.
			return new Point((int)(textWidth * 1.5), height + 3);
		}
		#endregion

		internal bool Creating { get; private set; }

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				using (Graphics g = CreateGraphics())
				{
					Point pt = CalculateBounds(g);
					// The box is placed with its bottom-right corner at _pt: a 150 by 75 box for
					// point (400, 300) gets left 250 and top 225.
					SetBounds(_pt.X - pt.X, _pt.Y - pt.Y, pt.X, pt.Y);
				}
				Creating = false;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Font font = _chartView.Font;
			int th = font.Height;
			int rh = (int)(th * 1.2);
			Graphics g = e.Graphics;
			// The control is opaque and background erasing is suppressed, so every pixel has to be
			// painted here.
			g.Clear(Color.White);
			Rectangle rc = ClientRectangle;
			// Width and height minus one give the last pixel positions, so a 100 by 60 client
			// gives 99 by 59.
			rc.Width--; rc.Height--;

			Rectangle rcTitle = rc;
			rcTitle.Height = th;

			// One more pixel comes off so the dark frame ends at 98 by 58, leaving the last column
			// and row for a silver shadow drawn one pixel down and to the right.
			rc.Width--; rc.Height--;
			g.DrawRectangle(Pens.DimGray, rc);
			g.DrawLine(Pens.DimGray, rcTitle.X, rcTitle.Bottom, rcTitle.Right - 1, rcTitle.Bottom);

			rc.Width++; rc.Height++;
			g.DrawLine(Pens.Silver, rc.X + 1, rc.Bottom, rc.Right, rc.Bottom);
			g.DrawLine(Pens.Silver, rc.Right, rc.Y + 1, rc.Right, rc.Bottom);

			Color clrText = Color.Black;
			TextRenderer.DrawText(g, _title, font, rcTitle, clrText, Const.DrawTextFlags | TextFormatFlags.HorizontalCenter);

			// Value rows start one row pitch below the top, are one font height tall and step down
			// by rh; the one-pixel inset keeps text off the frame.
			rc.Y += rh;
			rc.Height = th;

			rc.X += 1;
			rc.Width -= 2;

			string s;
			CultureInfo ci = _chartView.View.CultureInfo;
			string dateFormat = _chartView.View.Schedule.GetGridDateFormat();
			if (_bt == BarType.Deadline)
			{
				s = Common.Deadline;
				TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Left);
				s = _deadline.ToString(dateFormat, ci);
				TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Right);
			}
			else if (_bt == BarType.Progress)
			{
				s = Common.CompleteThrough;
				TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Left);
				s = _finish.Value.ToString(dateFormat, ci);
				TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Right);

				rc.Y += rh;
				s = Common.PercentComplete;
				TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Left);
				s = Util.FormatPercent(_percentComplete, _chartView.View.CultureInfo);
				TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Right);
			}
			else
			{
				if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
				{
					s = Common.Start;
					TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Left);
					if (_start.HasValue)
					{
						s = _start.Value.ToString(dateFormat, ci);
						TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Right);
					}
					rc.Y += rh;
				}
				s = Common.Finish;
				TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Left);
				if (_finish.HasValue)
				{
					s = _finish.Value.ToString(dateFormat, ci);
					TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Right);
				}
				rc.Y += rh;

				if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
				{
					s = Common.Duration;
					TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Left);
					if (!double.IsNaN(_duration))
					{
						s = _duration.ToString("#0.####", ci);
						s += Util.DurationUnitsToString(_units);
						TextRenderer.DrawText(g, s, font, rc, clrText, Const.DrawTextFlags | TextFormatFlags.Right);
					}
				}
			}
		}
	}

	/// <summary>
	/// Abstract contract for a drag notification: start and end of a drag, value updates and the
	/// size the box needs. The constructor sets up double-buffered, opaque, user-drawn painting,
	/// makes the control unselectable and starts it hidden.
	/// </summary>
	public abstract class DragNotificationBase : Control
	{
		public abstract bool StartDrag(BaseTask task);
		public abstract void EndDrag(BaseTask task);
		public abstract void UpdatePercent(double p, DateTime finish);
		public abstract void UpdateDates(DateTime? start, DateTime? finish, double duration, DurationUnits units);

		public abstract Size GetSize();

		public DragNotificationBase()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, true);

			Visible = false;
		}

		public virtual bool AllowLinkMode { get { return true; } }

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// The base style is replaced outright rather than extended.
				cp.Style = unchecked((int)(0x80000000));
				// Non-activating and topmost, so the box stays above other windows without being
				// activated during the drag.
				cp.ExStyle = Const.WS_EX_NOACTIVATE | Const.WS_EX_TOPMOST;
				// CS_SAVEBITS
				cp.ClassStyle = 0x0800;
				return cp;
			}
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x0014: // WM_ERASEBKGND
					// Returning nonzero reports the background as erased, so Windows does not
					// clear it before OnPaint, which avoids flicker.
					m.Result = new IntPtr(1);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}
	}
}
