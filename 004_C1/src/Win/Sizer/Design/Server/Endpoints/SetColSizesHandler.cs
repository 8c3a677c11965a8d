/*
 * Handles "Sizer/SetColSizes" by finding the sizer behind the request instance and passing
 * request.Param unchanged to SetColSizes on its C1SizerDesigner. The empty response is returned in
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
    [ExportRequestHandler("Sizer/SetColSizes")]
    internal class SetColSizesHandler : RequestHandler<SetColSizesRequest, SetColSizesResponse>
    {
        public override SetColSizesResponse HandleRequest(SetColSizesRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // Without a sizer, the sizes in Param are dropped.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).SetColSizes(request.Param);
            }
            return SetColSizesResponse.Empty;
        }
    }
}
