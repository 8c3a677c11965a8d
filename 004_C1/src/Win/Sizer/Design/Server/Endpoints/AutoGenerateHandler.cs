/*
 * Handles the "Sizer/AutoGenerate" design-tools request by finding the sizer behind the request
 * instance and running AutoGrid on its C1SizerDesigner. One shared handler instance serves every
 * request, and the empty response is returned whether or not a sizer was found.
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
    [ExportRequestHandler("Sizer/AutoGenerate")]
    internal class AutoGenerateHandler : RequestHandler<AutoGenerateRequest, AutoGenerateResponse>
    {
        public override AutoGenerateResponse HandleRequest(AutoGenerateRequest request)
        {
            var sizer = request.Instance.GetSizer();
            // GetSizer yields null when the instance is neither a C1Sizer nor a SizerActionList,
            // so the request then changes nothing.
            if (sizer != null)
            {
                (GetDesigner(sizer) as C1SizerDesigner).AutoGrid(this, EventArgs.Empty);
            }
            return AutoGenerateResponse.Empty;
        }
    }
}
