/*
 * Answers the Calendar/GetCalendarTypes request by asking the component's designer for the
 * distinct calendar class names of the control's culture and the position of the one matching the
 * request's value.
 */
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.Calendar;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Calendar.Design.Server.Endpoints
{
    [System.Composition.Shared]
    [Microsoft.DotNet.DesignTools.Protocol.Endpoints.ExportRequestHandler("Calendar/GetCalendarTypes")]
    internal class GetCalendarTypesRequestHandler : RequestHandler<GetCalendarTypesRequest, GetCalendarTypesResponse>
    {
        public override GetCalendarTypesResponse HandleRequest(GetCalendarTypesRequest request)
        {
            var calendarView = request.Component as C1CalendarView;

            var types = ((C1.Win.Calendar.Design.Server.Designers.C1CalendarViewDesigner)GetDesigner(calendarView)).GetCalendarTypes(request.Value);

            var typeList = types.calendarTypes;

            // The list becomes an array through System.Linq, and currentIndex is passed on as is,
            // so null tells the client that nothing matched.
            return new GetCalendarTypesResponse(types.currentIndex, typeList.ToArray());
        }
    }
}
