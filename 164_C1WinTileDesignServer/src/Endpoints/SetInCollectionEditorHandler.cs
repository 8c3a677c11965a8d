/*
 * Forwards the client's SetInCollectionEditor call, with the collection it sends, to the editor
 * behind the request's view model.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Tile;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    [Shared, ExportRequestHandler("Tile/SetInCollectionEditor")]
    internal class SetInCollectionEditorHandler : ViewModelRequestHandler<SetInCollectionEditorRequest, SetInCollectionEditorResponse>
    {
        public SetInCollectionEditorHandler()
        {
        }

        protected override SetInCollectionEditorResponse HandleRequest(Microsoft.DotNet.DesignTools.Editors.CollectionEditorViewModel viewModel, SetInCollectionEditorRequest request)
        {
            // Only GroupCollectionEditor acts, clearing each group's InCollectionEditor flag;
            // other editors ignore the call.
            Editor.SetInCollectionEditor(request.Collection);
            return SetInCollectionEditorResponse.Empty;
        }
    }
}
