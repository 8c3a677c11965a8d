/*
 * Answers "Sizer/GetCols" with one protocol Band per grid column, in column order, each carrying
 * IsFixedSize, IsSplitter and Size copied by GetBands.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Util;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/GetCols")]
    internal class GetColsHandler : RequestHandler<GetColsRequest, GetColsResponse>
    {
        public override GetColsResponse HandleRequest(GetColsRequest request)
        {
            // A null Columns collection gives a response holding null rather than an empty array.
            return new GetColsResponse(request.Instance.GetSizer().Grid.Columns.GetBands());
        }
    }
}
