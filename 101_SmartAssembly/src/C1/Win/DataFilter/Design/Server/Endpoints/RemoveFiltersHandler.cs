/*
 * Handles the "DataFilter/RemoveFilters" request by finding the component's designer and calling
 * its RemoveFilters. It returns an empty response in every case.
 */
using C1.Win.Design.Protocol.Endpoints.DataFilter;
using C1.Win.DataFilter.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.ComponentModel;
using System.Composition;

namespace C1.Win.DataFilter.Design.Server.Endpoints
{
    /// <summary>
    /// Removes the filters of a data filter control on the server.
    /// </summary>
    [Shared, ExportRequestHandler("DataFilter/RemoveFilters")] 
    class RemoveFiltersHandler : RequestHandler<RemoveFiltersRequest, RemoveFiltersResponse>
    {
        /// <inheritdoc/>
        public override RemoveFiltersResponse HandleRequest(RemoveFiltersRequest request)
        {
            // A component that is not a C1DataFilter, or that has no designer, is skipped without
            // error.
            if (request.Component is C1DataFilter)
            {
                ((C1DataFilterDesigner)GetDesigner((IComponent)request.Component))?.RemoveFilters();
            }
            return RemoveFiltersResponse.Empty;
        }
    }
}
