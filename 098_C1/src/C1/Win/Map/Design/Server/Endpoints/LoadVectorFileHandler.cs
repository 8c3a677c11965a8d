/*
 * Answers the Map/LoadVectorFile request that follows the designer's notification of the same
 * name. It passes the chosen file name to the DalneRex import and returns the resulting success
 * flag and message together with the localized Error text.
 */
using System.ComponentModel;
using C1.Win.Design.Protocol.Endpoints.Map;
using C1.Win.Map.Design.Server.Designers;
using C1.Win.Map.Localization;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Map.Design.Server.Endpoints
{
    [ExportRequestHandler("Map/LoadVectorFile")]
    internal class LoadVectorFileHandler : RequestHandler<LoadVectorFileRequest, LoadVectorFileResponse>
    {
        public override LoadVectorFileResponse HandleRequest(LoadVectorFileRequest request)
        {
            var designer = (DalneRex)GetDesigner((IComponent)request.Component);
            (bool ok, string message) = designer.LoadVectorFile(request.FileName);
            return new LoadVectorFileResponse(message, DesignStrings.Error, ok);
        }
    }
}
