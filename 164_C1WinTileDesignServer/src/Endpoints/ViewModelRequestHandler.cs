/*
 * Base for requests aimed at an open collection editor: it reads the non-public Editor property of
 * the request's CollectionEditorViewModel by reflection, keeps it as a BaseCollectionEditor in
 * Editor, then hands over to the derived HandleRequest.
 */
using C1.Win.Design.Protocol.Endpoints.Tile;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{

    internal abstract class ViewModelRequestHandler<TRequest, TResponse> : RequestHandler<TRequest, TResponse>
        where TRequest : ViewModelRequest
        where TResponse : Response
    {
        /// <summary>
        /// Sealed so every derived handler gets Editor filled before its own HandleRequest runs.
        /// </summary>
        public sealed override TResponse HandleRequest(TRequest request)
        {
            var viewModel = (CollectionEditorViewModel)request.ViewModel;
            var t = viewModel.GetType();
            var pi = t.GetProperty("Editor", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Null when the property is missing or its value is not a BaseCollectionEditor;
            // overwritten at each request.
            Editor = pi?.GetValue(viewModel) as BaseCollectionEditor;

            return HandleRequest(viewModel, request);
        }

        protected abstract TResponse HandleRequest(CollectionEditorViewModel viewModel, TRequest request);

        protected BaseCollectionEditor Editor { get; private set; }
    }
}
