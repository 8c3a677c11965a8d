/*
 * Builds the side panel that jumps the schedule to a stored date. An arrow sits between two top
 * and bottom spacers, and vertical text fills the rest. The panel stays disabled until Date is
 * given a value other than the unset sentinel, which enables it along with its arrow and text. A
 * left click then calls GoToDate with that date. Disabled colors are derived from the given style:
 * the background is darkened and the text lightened. Each subclass rounds the corners on its own
 * side.
 */
using System;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Security.Cryptography;

using C1.Win.Input;
using C1.Win.Schedule;
using C1.Win.Schedule.Editor;
using C1.Win.Schedule.RecurrenceEditor;
using C1.Win.Schedule.Localization;

using C1.Framework;

namespace C1.Win.Schedule.UI
{
	/// <summary>
	/// Displayed at left side of schedule to navigate by weeks/months
	/// </summary>
    internal class NavigatePanel : C1.Framework.DockPanel
    {
		/// <summary>
		/// _unsetDate is the sentinel for "no date"; Date compares against it to decide enabled
		/// state.
		/// </summary>
		private DateTime _unsetDate, _date;

        private C1.Framework.Element _text;
        private C1.Framework.Element _arrow;

		internal NavigatePanel(C1.Framework.Style s, string text, bool left, TextDirection direction, DateTime unsetDate)
		{
			_date = _unsetDate = unsetDate;
			// The style is cloned so the corner and disabled changes below leave the caller's
			// style untouched.
			Style = s.Clone();

            Style.Disabled = Style.Clone();
            // Passing false darkens each RGB component by 16, floored at 0.
            Style.Disabled.BackColor = GetColor(Style.BackColor, false);
            Style.Disabled.BackColor2 = GetColor(Style.BackColor2, false);

            C1.Framework.Style sCommon = new C1.Framework.Style();
			sCommon.ForeColor = s.ForeColor == Color.Transparent ? Color.Black : s.ForeColor;
            sCommon.VerticalAlignment = Alignment.Center;
            sCommon.HorizontalAlignment = Alignment.Center;

            // Hot
		    if (s.Hot != null)
            {
                sCommon.Hot = sCommon.Clone();
                if (s.Hot.ForeColor != Color.Transparent)
                    sCommon.Hot.ForeColor = s.Hot.ForeColor;
            }

            // Disabled
            sCommon.Disabled = sCommon.Clone();
            // Passing true lightens the text. For example, a component of 0 becomes 80.
            sCommon.Disabled.ForeColor = GetColor(sCommon.ForeColor, true);
            
            C1.Framework.Style sArrow = sCommon.Clone();
			sArrow.Padding = new Thickness(2);

			TextElement spacer1 = new TextElement("");
			AddChild(spacer1, DockStyle.Top);
			_arrow = new NavigateArrow(sArrow, left);
			AddChild(_arrow, DockStyle.Top);
			TextElement spacer2 = new TextElement("");
			AddChild(spacer2, DockStyle.Bottom);

            _text = new VerticalValueElement(sCommon, text, direction);
			AddChild(_text, DockStyle.Fill);
		    Children[0].Height = Children[3].Height = 7;
			
			Focusable = true;
			HitTestable = true;
            ShowFocusRectangle = false;

            // The panel starts disabled; only the Date setter enables it.
            Enabled = false;
		}
        /// <summary>
        /// Returns new color from component
        /// </summary>
        private static int GetColorComponent(int value, bool light)
        {
            // In light mode, components under 60 gain 80, those under 180 gain 30, and the rest
            // lose 20. So 40→120, 100→130, and 200→180. Dark mode subtracts 16 with a floor of 0.
            // Inputs from 0 to 255 always stay within range.
            if (light)
            {
                if (value < 0x3c)
                    value += 0x50;
                else if (value < 0xb4)
                    value += 0x1E;
                else
                    value -= 0x14;
            }
            else
                value = Math.Max(0, value - 16);

            return value;
        }
        /// <summary>
        /// Returns new color
        /// </summary>
        /// <param name="color"></param>
        /// <param name="text"></param>
        private static Color GetColor(Color color, bool text)
        {
            int r = GetColorComponent(color.R, text);
            int g = GetColorComponent(color.G, text);
            int b = GetColorComponent(color.B, text);

            // Alpha is kept unchanged.
            return Color.FromArgb(color.A, r, g, b);
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            // This mirrors the panel's hot state onto the arrow and text so all three highlight
            // together. The check skips the mirroring while the text element does not exist yet.
            if (_text != null)
                _arrow.IsHot = _text.IsHot = IsHot;
            base.OnStateChanged(oldFlags);
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // The base click runs for any button, but only the left button navigates.
            if (((MouseEventArgs)e).Button == MouseButtons.Left)
                ((ScheduleView)HostControl).Schedule.GoToDate(_date);
        }

        internal DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                // Any date other than the sentinel enables the panel and both children; setting
                // the sentinel back disables all three.
                _arrow.Enabled = _text.Enabled = Enabled = _date != _unsetDate;
            }
        }
    }

    /// <summary>
    /// Specialization of <see cref="NavigatePanel"/> for the Left navigation
    /// </summary>
    internal class NavigateLeftPanel : NavigatePanel
    {
        internal NavigateLeftPanel(C1.Framework.Style s, string text, TextDirection direction, DateTime unsetDate)
            : base(s, text, true, direction, unsetDate)
        {
            // The same Corners instance is shared by the normal and disabled styles. The hot style
            // gets its own equal instance.
            var cs = new Corners(0, 6, 0, 6);
            base.Style.Disabled.Corners = base.Style.Corners = cs;
            if (base.Style.Hot != null)
                base.Style.Hot.Corners = new Corners(0, 6, 0, 6);
        }
    }

    /// <summary>
    /// Specialization of <see cref="NavigatePanel"/> for the Right navigation
    /// </summary>
    internal class NavigateRightPanel : NavigatePanel
    {
        internal NavigateRightPanel(C1.Framework.Style s, string text, TextDirection direction, DateTime unsetDate)
            : base(s, text, false, direction, unsetDate)
        {
            var cs = new Corners(6, 0, 6, 0);
            base.Style.Disabled.Corners = base.Style.Corners = cs;
            if (base.Style.Hot != null)
                base.Style.Hot.Corners = new Corners(6, 0, 6, 0);
        }
    }
}
