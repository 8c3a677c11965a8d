/*
 * Handles the "TrueDBGrid/SaveLayout" request by giving the grid's designer the chosen file name
 * and dialog result, and then returns an empty response.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.TrueDBGrid;
using C1.Win.TrueDBGrid.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.TrueDBGrid.Design.Server.Endpoints
{
    [ExportRequestHandler("TrueDBGrid/SaveLayout")]
    [Shared]
    internal class SaveLayoutHandler : RequestHandler<SaveLayoutRequest, SaveLayoutResponse>
    {
        public override SaveLayoutResponse HandleRequest(SaveLayoutRequest request)
        {
            // The designer cast throws if the grid's designer is not a C1TrueDBGridDesigner.
            var grid = request.Component as C1TrueDBGrid;
            ((C1TrueDBGridDesigner)GetDesigner(grid)).SaveLayout(request.FileName, request.DialogResult);
            return SaveLayoutResponse.Empty;
        }
    }
}
