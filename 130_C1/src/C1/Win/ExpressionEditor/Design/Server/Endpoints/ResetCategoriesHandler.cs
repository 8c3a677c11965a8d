/*
 * Handles the ExpressionEditor/ResetCategories request by finding the designer of the component
 * sent and asking it to reset the panel's categories.
 */
using C1.Win.ExpressionEditor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.ComponentModel;
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.ExpressionEditor;

namespace C1.Win.ExpressionEditor.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("ExpressionEditor/ResetCategories")]
    internal class ResetCategoriesHandler : RequestHandler<ResetCategoriesRequest, ResetCategoriesResponse>
    {
        /// <summary>
        /// The null check skips a missing designer, but a designer of another type makes the cast
        /// throw; the response is always empty.
        /// </summary>
        public override ResetCategoriesResponse HandleRequest(ResetCategoriesRequest request) {
            ((C1ExpressionEditorPanelDesigner)GetDesigner((IComponent)request.Instance))?.ResetCategories();
            return ResetCategoriesResponse.Empty;
        }
    }
}
