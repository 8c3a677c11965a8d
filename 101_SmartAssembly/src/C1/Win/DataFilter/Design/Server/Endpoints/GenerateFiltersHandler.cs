/*
 * Handles the "DataFilter/GenerateFilters" request by finding the designer of the component it was
 * sent and calling that designer's GenerateFilters. It returns an empty response in every case.
 */
using C1.Win.Design.Protocol.Endpoints.DataFilter;
using C1.Win.DataFilter.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.ComponentModel;
using System.Composition;

namespace C1.Win.DataFilter.Design.Server.Endpoints
{
    /// <summary>
    /// Generates the filters of a data filter control on the server.
    /// </summary>
    [Shared, ExportRequestHandler("DataFilter/GenerateFilters")] 
    class GenerateFiltersHandler : RequestHandler<GenerateFiltersRequest, GenerateFiltersResponse>
    {
        /// <inheritdoc/>
        public override GenerateFiltersResponse HandleRequest(GenerateFiltersRequest request)
        {
            // A component that is not a C1DataFilter, or that has no designer, is skipped without
            // error.
            if (request.Component is C1DataFilter)
            {
                ((C1DataFilterDesigner)GetDesigner((IComponent)request.Component))?.GenerateFilters();
            }
            return GenerateFiltersResponse.Empty;
        }
    }
}
