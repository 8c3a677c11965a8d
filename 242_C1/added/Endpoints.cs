// The calendar's requests between design client and server (protocol classes no part holds): the client's
// work-days and calendar-type dialogs ask the server for the lists they show, and for the WorkDays value
// built from the days checked.
using System.Collections.Generic;
using System.ComponentModel;
using C1.CalendarView;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    internal sealed class GetCalendarTypesRequest : Request
    {
        public GetCalendarTypesRequest(IComponent component, object value)
        {
            Component = component;
            Value = value;
        }

        public IComponent Component { get; }
        public object Value { get; }
    }

    internal sealed class GetCalendarTypesResponse : Response
    {
        public GetCalendarTypesResponse(int? currentIndex, object[] calendarTypes)
        {
            CurrentIndex = currentIndex;
            CalendarTypes = calendarTypes;
        }

        public int? CurrentIndex { get; }
        public object[] CalendarTypes { get; }
    }

    internal sealed class GetWorkDaysRequest : Request
    {
        public GetWorkDaysRequest(IComponent component, object value)
        {
            Component = component;
            Value = value;
        }

        public IComponent Component { get; }
        public object Value { get; }
    }

    internal sealed class GetWorkDaysResponse : Response
    {
        public GetWorkDaysResponse(object[] days, int[] checkedIndices)
        {
            Days = days;
            CheckedIndices = checkedIndices;
        }

        public object[] Days { get; }
        public int[] CheckedIndices { get; }
    }

    internal sealed class CreateWorkDaysRequest : Request
    {
        public CreateWorkDaysRequest(IComponent component, IList<int> checkedIndices)
        {
            Component = component;
            CheckedIndices = checkedIndices;
        }

        public IComponent Component { get; }
        public IList<int> CheckedIndices { get; }
    }

    internal sealed class CreateWorkDaysResponse : Response
    {
        public CreateWorkDaysResponse(WorkDays workDays) => WorkDays = workDays;

        public WorkDays WorkDays { get; }
    }
}
