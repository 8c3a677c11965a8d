/*
 * Handles "Sizer/SetSelectedObjects" by finding the sizer behind the request instance and
 * forwarding the IsRows flag and the SelectedIndexes unchanged to SetSelectedObjects on its
 * C1SizerDesigner. The empty response is returned in every case.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Designers;
using C1.Win.Sizer.Design.Server.Util;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/SetSelectedObjects")]
    internal class SetSelectedObjectsHandler : RequestHandler<SetSelectedObjectsRequest, SetSelectedObjectsResponse>
    {
        public override SetSelectedObjectsResponse HandleRequest(SetSelectedObjectsRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // Without a sizer, the selection sent by the client is ignored.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).SetSelectedObjects(request.IsRows, request.SelectedIndexes);
            }
            return SetSelectedObjectsResponse.Empty;
        }
    }
}
