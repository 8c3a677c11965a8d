/*
 * Draws a small 14-by-14 clickable arrow that, when clicked inside a day cell, tells the schedule
 * to show that day, and gives a localized tooltip. Every instance shows its one-character text
 * through a single static style, built once in the static constructor, so a change to that style
 * reaches every arrow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Schedule.Localization;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
	internal class ArrowElement : ButtonElement, IToolTipElement
	{
		static C1.Framework.Style _sArrow;
		static ArrowElement()
		{
			_sArrow = new C1.Framework.Style();
			_sArrow.Padding = _sArrow.Margins = new Thickness(0);
			_sArrow.Font = new Font("Webdings", 12);
			_sArrow.Cursor = Cursors.Hand;
            // Alpha 128 makes the gray glyph half transparent over the cell background.
            _sArrow.ForeBrush = new SolidBrush(Color.FromArgb(128, 106, 106, 106));
            _sArrow.HorizontalAlignment = _sArrow.VerticalAlignment = Alignment.Center;
		}
		private BaseView _ownerView;

		internal ArrowElement(BaseView ownerView)
		{
			_ownerView = ownerView;
			TextElement te = new TextElement("6");
			te.Style = _sArrow;
			Children.Add(te);
			// size
			Height = Width = 14;
			// Focus
			HitTestable = true;
		}
		/// <summary>
		/// Click processing method
		/// </summary>
		/// <param name="e">EventArgs</param>
		public override void OnClick(EventArgs e)
		{
			// GetParentOfType walks up the element tree; outside a DayElement the click only
			// reaches the base handler.
			var parent = (DayElement)GetParentOfType(typeof(DayElement));
			if (parent != null)
			    _ownerView.Schedule.ShowDates(parent.Start);
			base.OnClick(e);
		}
        public string ToolTipText
        {
            // The text is looked up in the culture of the schedule's calendar, so it follows the
            // control's culture and not the thread's.
            get { return Strings.MiscStrings.Item("MoreAppointments", ((ScheduleView)HostControl).Schedule.CalendarInfo.CultureInfo); }
        }
    }
}
