/*
 * Answers the ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings request with two
 * localized strings, the reset-categories text and the categories editor text, in that order.
 * Nothing in the request is used, and [Shared] makes one handler instance serve every request.
 */
using C1.Win.Design.Protocol.Endpoints.ExpressionEditor;
using C1.Win.ExpressionEditor.Localization;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.ExpressionEditor.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings")]
    internal class GetExpressionItemCategoriesCollectionEditorStringsHandler : RequestHandler<GetExpressionItemCategoriesCollectionEditorStringsRequest, GetExpressionItemCategoriesCollectionEditorStringsResponse>
    {
        public override GetExpressionItemCategoriesCollectionEditorStringsResponse HandleRequest(GetExpressionItemCategoriesCollectionEditorStringsRequest request)
            => new GetExpressionItemCategoriesCollectionEditorStringsResponse(DesignStrings.ResetCategories, DesignStrings.ExpressionItemCategoriesCollectionUITypeEditor);
    }
}
