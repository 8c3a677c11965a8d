/*
 * Answers "Sizer/GetRows" with one protocol Band per grid row, in row order, each carrying
 * IsFixedSize, IsSplitter and Size copied by GetBands.
 */
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer.Design.Server.Util;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.Endpoints
{
    [Shared]
    [ExportRequestHandler("Sizer/GetRows")]
    internal class GetRowsHandler : RequestHandler<GetRowsRequest, GetRowsResponse>
    {
        public override GetRowsResponse HandleRequest(GetRowsRequest request)
        {
            // A null Rows collection gives a response holding null rather than an empty array.
            return new GetRowsResponse(request.Instance.GetSizer().Grid.Rows.GetBands());
        }
    }
}
