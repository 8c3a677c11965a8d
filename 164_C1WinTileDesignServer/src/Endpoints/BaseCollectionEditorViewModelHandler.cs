/*
 * Answers the client's request for the collection editor's UI text and duplicate-button image with
 * a new view model built from localized DesignStrings values and
 * BaseCollectionEditor.DuplicateButtonImage; the request's contents are not read.
 */
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Tile;
using C1.Win.Tile.Localization;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Tile.Design.Server.Endpoints
{
    /// <summary>
    /// Handles the BaseCollectionEditorViewModelRequest request
    /// </summary>
    [Shared, ExportRequestHandler("Tile/BaseCollectionEditorViewModel")]
    internal class BaseCollectionEditorViewModelHandler : RequestHandler<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>
    {
        /// <summary>
        /// The export is Shared, so one instance serves every request; it has no fields, so no
        /// request affects another.
        /// </summary>
        public BaseCollectionEditorViewModelHandler()
        {
        }

        public override BaseCollectionEditorViewModelResponse HandleRequest(BaseCollectionEditorViewModelRequest request)
        {
            // Strings are read at each call, so they follow the DesignStrings culture at that
            // moment; the image is null if its resource was not found.
            return new BaseCollectionEditorViewModelResponse(new BaseCollectionEditorViewModel
            {
                AlphabeticMenuItemText = DesignStrings.Alphabetic,
                CategorizedMenuItemText = DesignStrings.Categorized,
                CollectionEditor = DesignStrings.CollectionEditor,
                DescriptionMenuItemText = DesignStrings.Description,
                DuplicateItem = DesignStrings.DuplicateItem,
                MoveItemDown = DesignStrings.MoveItemDown,
                MoveItemUp = DesignStrings.MoveItemUp,
                ResetValueMenuItemText = DesignStrings.Reset,
                DuplicateButtonImage = BaseCollectionEditor.DuplicateButtonImage,
            });
        }
    }
}
