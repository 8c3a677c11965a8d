/*
 * Returns to the client a clone of the item it sends, made through ICloneable.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Tile;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    /// <summary>
    /// Handles the CloneItemRequest request
    /// </summary>
    [Shared, ExportRequestHandler("Tile/CloneItem")]
    internal class CloneItemHandler : RequestHandler<CloneItemRequest, CloneItemResponse>
    {
        public CloneItemHandler()
        {
        }

        public override CloneItemResponse HandleRequest(CloneItemRequest request)
        {
            if (request.Item is System.ICloneable cloneable)
            {
                // An item that is null or not ICloneable gets an empty response instead of an
                // error.
                return new CloneItemResponse(cloneable.Clone());
            }

            return new CloneItemResponse();
        }
    }
}
