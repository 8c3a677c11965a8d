/*
 * Forwards the client's DestroyPrevItems call to the collection editor behind the request's view
 * model, then returns an empty response.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Tile;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    [Shared, ExportRequestHandler("Tile/DestroyPrevItems")]
    internal class DestroyPrevItemsHandler : ViewModelRequestHandler<DestroyPrevItemsRequest, DestroyPrevItemsResponse>
    {
        public DestroyPrevItemsHandler()
        {
        }

        protected override DestroyPrevItemsResponse HandleRequest(Microsoft.DotNet.DesignTools.Editors.CollectionEditorViewModel viewModel, DestroyPrevItemsRequest request)
        {
            // Only ElementCollectionEditor does work here; Editor is null, and this call throws,
            // when the view model holds no BaseCollectionEditor.
            Editor.DestroyPrevItems(request.Value);
            return DestroyPrevItemsResponse.Empty;
        }
    }
}
