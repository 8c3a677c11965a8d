// The expression editor's messages between design client and server (protocol classes no part holds): the
// client's categories collection editor asks the server for the texts it shows (its reset button and its
// title); the request carries nothing. The panel's "Reset categories" action sends the panel (Instance)
// to the server, which puts back its default categories.
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.ExpressionEditor
{
    internal sealed class GetExpressionItemCategoriesCollectionEditorStringsRequest : Request
    {
    }

    internal sealed class GetExpressionItemCategoriesCollectionEditorStringsResponse : Response
    {
        public GetExpressionItemCategoriesCollectionEditorStringsResponse(string resetCategories, string title)
        {
            ResetCategories = resetCategories;
            Title = title;
        }

        /// <summary>The text of the editor's button that puts back the default categories.</summary>
        public string ResetCategories { get; }
        public string Title { get; }
    }

    internal sealed class ResetCategoriesRequest : Request
    {
        public ResetCategoriesRequest(object instance) => Instance = instance;

        /// <summary>The expression editor panel whose categories are reset.</summary>
        public object Instance { get; }
    }

    internal sealed class ResetCategoriesResponse : Response
    {
        public static readonly ResetCategoriesResponse Empty = new ResetCategoriesResponse();
    }
}
