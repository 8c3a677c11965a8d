/*
 * Borderless view without scroll bars that hosts a DropDownCalendarElement for the given
 * C1DateEdit. Update forwards settings and style to that element, then resizes the view to the
 * element's size so that the popup follows the calendar layout.
 */
using System.Windows.Forms;
using C1.Framework;
using XView = C1.Framework.XView;
using C1.Framework.Accessibility;
using C1.Win.Calendar.UI;
using C1.Win.Input.Base;
using C1.Win.Themes;

using BaseStyle = C1.Win.Themes.BaseStyle;
namespace C1.Win.Calendar.DateEdit
{
	internal class DropDownView : XView, IDropDownView
	{
		public DropDownView(C1DateEdit owner)
		{
			this.BorderStyle = BorderStyle.None;
			this.ScrollBars = ScrollBars.None;

			DropDownCalendarElement element = new DropDownCalendarElement(owner);
			IDropDownCalendar elm = element;
			this.CalendarElement = element;
			this.Element = (Element)elm;
		}

		/// <summary>
		/// The same object as Element, typed for the drop-down calendar interface.
		/// </summary>
		public IDropDownCalendar CalendarElement { get; }

		void IDropDownView.Update(CalendarSettings settings, BaseStyle style, bool layout)
		{
			CalendarElement.Update(settings, style, layout);
			this.Size = this.Element.Size;
		}

		/// <summary>
		/// Supplies a DropDownAccessibleObject for this view.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new DropDownAccessibleObject(this);
		}
	}
}
