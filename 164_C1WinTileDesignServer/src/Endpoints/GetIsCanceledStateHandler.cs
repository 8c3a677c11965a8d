/*
 * Reports to the client whether the collection editor behind the request's view model has canceled
 * its changes.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Tile;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    [Shared, ExportRequestHandler("Tile/GetIsCanceledState")]
    internal class GetIsCanceledStateHandler : ViewModelRequestHandler<GetIsCanceledStateRequest, GetIsCanceledStateResponse>
    {
        public GetIsCanceledStateHandler()
        {
        }

        protected override GetIsCanceledStateResponse HandleRequest(Microsoft.DotNet.DesignTools.Editors.CollectionEditorViewModel viewModel, GetIsCanceledStateRequest request)
        {
            // Only ElementCollectionEditor can report true; other editors keep the base false.
            return new GetIsCanceledStateResponse(Editor.IsCanceled);
        }
    }
}
