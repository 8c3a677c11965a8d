/*
 * Handles "Sizer/SetRowSizes" by finding the sizer behind the request instance and passing
 * request.Param unchanged to SetRowSizes on its C1SizerDesigner. The empty response is returned in
 * every case.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Designers;
using C1.Win.Sizer.Design.Server.Util;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/SetRowSizes")]
    internal class SetRowSizesHandler : RequestHandler<SetRowSizesRequest, SetRowSizesResponse>
    {
        public override SetRowSizesResponse HandleRequest(SetRowSizesRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // Without a sizer, the sizes in Param are dropped.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).SetRowSizes(request.Param);
            }
            return SetRowSizesResponse.Empty;
        }
    }
}
