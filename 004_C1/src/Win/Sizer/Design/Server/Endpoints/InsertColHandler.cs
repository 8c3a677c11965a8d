/*
 * Handles "Sizer/InsertCol" by finding the sizer behind the request instance and passing
 * request.Param unchanged to InsertCol on its C1SizerDesigner. The empty response is returned in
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
    [ExportRequestHandler("Sizer/InsertCol")]
    internal class InsertColHandler : RequestHandler<InsertColRequest, InsertColResponse>
    {
        public override InsertColResponse HandleRequest(InsertColRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // Without a sizer, Param is ignored and nothing is inserted.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).InsertCol(request.Param);
            }
            return InsertColResponse.Empty;
        }
    }
}
