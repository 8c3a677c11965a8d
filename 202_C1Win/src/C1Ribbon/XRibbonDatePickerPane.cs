/*
 * Date picker drop-down pane that holds one calendar element and passes both styling paths to it.
 * It reports an empty item list, so the base accessible-children enumeration finds nothing.
 */
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonDatePickerPane : XRibbonDropDownPane
	{
		private XRibbonCalendar _calendar;
		
		internal XRibbonDatePickerPane(XRibbonDatePicker ownerDatePicker)
			: base(ownerDatePicker)
		{
			_calendar = new XRibbonCalendar(ownerDatePicker);
			this.Children.Add(_calendar);
		}

		internal XRibbonCalendar Calendar
		{
			get{return _calendar;}
		}

		internal override ElementList GetElements(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return RibbonUtil.EmptyElementList;
				default:
					return null;
			}
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			_calendar.ApplyStyleSet(xss);
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			_calendar.ApplyTheme(theme);
		}
	}
}
