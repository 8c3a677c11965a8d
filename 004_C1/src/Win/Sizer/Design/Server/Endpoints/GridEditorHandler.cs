/*
 * Answers "Sizer/GridEditor" with a view model holding the localized texts of the grid editor
 * form: button captions and tooltips, the OK text, row and column labels, the caption and the
 * clear-grid confirmation. No sizer is read, so the response depends only on the current
 * localization strings.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Localization;
using C1.Win.Sizer.Design.Server.Util;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/GridEditor")]
    internal class GridEditorHandler : RequestHandler<GridEditorRequest, GridEditorResponse>
    {
        public override GridEditorResponse HandleRequest(GridEditorRequest request)
        {
            // Every argument is a string, so swapping two still compiles and only shows the wrong
            // text. The order is six captions, then six tooltips in the same Insert, Delete, Even,
            // Clear, Auto, Add order, then OK, the row and rows labels, the column and columns
            // labels, the caption and the confirmation.
            return new GridEditorResponse(new GridEditorFormViewModel(
                DesignStrings.GridEditor.Insert,
                DesignStrings.GridEditor.Delete,
                DesignStrings.GridEditor.Even,
                DesignStrings.GridEditor.Clear,
                DesignStrings.GridEditor.Auto,
                DesignStrings.GridEditor.Add,
                DesignStrings.GridEditor.ToolTip_btnInsert,
                DesignStrings.GridEditor.ToolTip_btnDelete,
                DesignStrings.GridEditor.ToolTip_btnEven,
                DesignStrings.GridEditor.ToolTip_btnClear,
                DesignStrings.GridEditor.ToolTip_btnAuto,
                DesignStrings.GridEditor.ToolTip_btnAdd,
                DesignStrings.GridEditor.OK,
                Strings.Row,
                DesignStrings.GridEditor.Rows,
                Strings.Column,
                DesignStrings.GridEditor.Columns,
                DesignStrings.GridEditor.Caption,
                DesignStrings.ConfirmClearGrid));
        }
    }
}
