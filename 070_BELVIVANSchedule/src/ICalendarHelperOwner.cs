/*
 * Declares one event that implementers raise to signal a calendar helper change.
 */
using System;

namespace BELVIVAN.Schedule
{

	// ICalendarHelperOwner
	internal interface ICalendarHelperOwner
	{
		event EventHandler CalendarHelperChanged;
	}
}
