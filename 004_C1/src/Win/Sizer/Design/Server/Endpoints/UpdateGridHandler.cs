/*
 * Handles "Sizer/UpdateGrid" by finding the sizer behind the request instance and calling
 * UpdateGrid on its C1SizerDesigner. The request carries no data of its own, and the empty
 * response is returned in every case.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Designers;
using C1.Win.Sizer.Design.Server.Util;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/UpdateGrid")]
    internal class UpdateGridHandler : RequestHandler<UpdateGridRequest, UpdateGridResponse>
    {
        public override UpdateGridResponse HandleRequest(UpdateGridRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // A null sizer means the instance was neither a C1Sizer nor a SizerActionList, so
            // nothing is updated.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).UpdateGrid();
            }
            return UpdateGridResponse.Empty;
        }
    }
}
