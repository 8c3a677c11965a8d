/*
 * Answers the Calendar/CreateWorkDays request by finding the designer of the request's component
 * and turning the client's checked positions, counted from the control's first day of week, into a
 * WorkDays value for the response, which is null when there is no calendar view or no list.
 */
using C1.Win.Design.Protocol.Endpoints.Calendar;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Calendar.Design.Server.Endpoints
{
    [System.Composition.Shared]
    [Microsoft.DotNet.DesignTools.Protocol.Endpoints.ExportRequestHandler("Calendar/CreateWorkDays")]
    internal class CreateWorkDaysRequestHandler : RequestHandler<CreateWorkDaysRequest, CreateWorkDaysResponse>
    {
        public override CreateWorkDaysResponse HandleRequest(CreateWorkDaysRequest request)
        {
            var calendarView = request.Component as C1CalendarView;

            return new CreateWorkDaysResponse(
                ((C1.Win.Calendar.Design.Server.Designers.C1CalendarViewDesigner)GetDesigner(calendarView)).CreateWorkDays(request.CheckedIndices));
        }
    }
}
