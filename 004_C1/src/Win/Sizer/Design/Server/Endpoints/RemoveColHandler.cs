/*
 * Handles "Sizer/RemoveCol" by finding the sizer behind the request instance and passing
 * request.Param unchanged to RemoveCol on its C1SizerDesigner. The empty response is returned in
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
    [ExportRequestHandler("Sizer/RemoveCol")]
    internal class RemoveColHandler : RequestHandler<RemoveColRequest, RemoveColResponse>
    {
        public override RemoveColResponse HandleRequest(RemoveColRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // Without a sizer, Param is ignored and nothing is removed.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).RemoveCol(request.Param);
            }
            return RemoveColResponse.Empty;
        }
    }
}
