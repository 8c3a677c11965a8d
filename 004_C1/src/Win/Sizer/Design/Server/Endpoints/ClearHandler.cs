/*
 * Handles "Sizer/Clear" by finding the sizer behind the request instance and calling ClearGrid on
 * its C1SizerDesigner. When no sizer can be resolved, it skips the call and still returns the
 * empty response.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Designers;
using C1.Win.Sizer.Design.Server.Util;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/Clear")]
    internal class ClearHandler : RequestHandler<ClearRequest, ClearResponse>
    {
        public override ClearResponse HandleRequest(ClearRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // A null sizer means the instance was neither a C1Sizer nor a SizerActionList.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).ClearGrid(this, EventArgs.Empty);
            }
            return ClearResponse.Empty;
        }
    }
}
