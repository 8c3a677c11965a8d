/*
 * Answers the Calendar/GetWorkDays request: the component's designer lists seven localized day
 * names starting at the control's first day of week and the positions selected in the request's
 * value, and both are returned as arrays.
 */
using C1.Win.Design.Protocol.Endpoints.Calendar;
using System.Linq;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Calendar.Design.Server.Endpoints
{
    [System.Composition.Shared]
    [Microsoft.DotNet.DesignTools.Protocol.Endpoints.ExportRequestHandler("Calendar/GetWorkDays")]
    internal class GetWorkDaysRequestHandler : RequestHandler<GetWorkDaysRequest, GetWorkDaysResponse>
    {
        public override GetWorkDaysResponse HandleRequest(GetWorkDaysRequest request)
        {
            var calendarView = request.Component as C1CalendarView;

            var workDays = ((C1.Win.Calendar.Design.Server.Designers.C1CalendarViewDesigner)GetDesigner(calendarView)).GetWorkDays(request.Value);

            var workDayList = workDays.days;
            var checkedIndices = workDays.selectedIndices;

            // Positions count from the control's first day of week, not from Sunday, and
            // CreateWorkDays reads them back the same way.
            return new GetWorkDaysResponse(
                workDayList.ToArray(),
                checkedIndices.ToArray()
                );
        }
    }
}
