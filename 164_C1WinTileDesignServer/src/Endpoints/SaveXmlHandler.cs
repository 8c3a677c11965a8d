/*
 * Saves the tile control to the XML file named by the client by calling SaveXml on the component
 * directly.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.GanttView;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    /// <summary>
    /// Handles the SaveXmlRequest request
    /// </summary>
    [Shared, ExportRequestHandler("Tile/SaveXml")]
    internal class SaveXmlHandler : RequestHandler<SaveXmlRequest, SaveXmlResponse>
    {
        public SaveXmlHandler()
        {
        }

        public override SaveXmlResponse HandleRequest(SaveXmlRequest request)
        {
            // The cast throws when the component is not a C1TileControl.
            var instance = (C1TileControl)request.Component;
            instance.SaveXml(request.FileName);
            return SaveXmlResponse.Empty;
        }
    }
}
