/*
 * Loads tile settings from an XML file named by the client, through the component's
 * C1TileControlDesigner rather than the control itself; the request and response types come from
 * the GanttView protocol namespace.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.GanttView;
using C1.Win.Tile.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    /// <summary>
    /// Handles the LoadXmlRequest request
    /// </summary>
    [Shared, ExportRequestHandler("Tile/LoadXml")]
    internal class LoadXmlHandler : RequestHandler<LoadXmlRequest, LoadXmlResponse>
    {
        public LoadXmlHandler()
        {
        }

        public override LoadXmlResponse HandleRequest(LoadXmlRequest request)
        {
            // The cast throws if the component's designer is not a C1TileControlDesigner.
            var designer = (C1TileControlDesigner)GetDesigner(request.Component);
            designer.LoadXml(request.FileName);
            return LoadXmlResponse.Empty;
        }
    }
}
