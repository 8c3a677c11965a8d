/*
 * Handles "Sizer/UpdateSelectedBands" by finding the sizer behind the request instance and
 * forwarding PropertyName and Value unchanged to UpdateSelectedBands on its C1SizerDesigner. The
 * empty response is returned in every case.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Util;
using System.Composition;
using C1.Win.Sizer.Design.Server.Designers;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/UpdateSelectedBands")]
    internal class UpdateSelectedBandsHandler : RequestHandler<UpdateSelectedBandsRequest, UpdateSelectedBandsResponse>
    {
        public override UpdateSelectedBandsResponse HandleRequest(UpdateSelectedBandsRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // Without a sizer, the property change is dropped.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).UpdateSelectedBands(request.PropertyName, request.Value);
            }
            return UpdateSelectedBandsResponse.Empty;
        }
    }
}
