/*
 * Registers one type routing definition so that requests for the designer named
 * "C1.Win.DataFilter.Design.C1DataFilterDesigner" are served by the server-side
 * C1DataFilterDesigner.
 */
using System.Collections.Generic;
using System.Composition;
using C1.Win.DataFilter.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.DataFilter.Design.Server.TypeRouting
{
    [Shared, ExportTypeRoutingDefinitionProvider]
    class DataFilterRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            // Returns the same array on every call; it is built once, when the instance is
            // created.
            return _definitions;
        }

        private readonly TypeRoutingDefinition[] _definitions =
        {
            // This definition reroutes requests for a C1DataFilterDesigner to a C1DataFilterDesigner on the server.
            RerouteDesigner<C1DataFilterDesigner>("C1.Win.DataFilter.Design.C1DataFilterDesigner")
        };
    }
}
