/*
 * Maps the designer type name "C1.Win.TrueDBGrid.Design.C1TrueDBGridDesigner" to the server-side
 * C1TrueDBGridDesigner. The one-entry array is built once per provider instance and returned on
 * each call.
 */
using System.Collections.Generic;
using System.Composition;
using C1.Win.TrueDBGrid.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.TrueDBGrid.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class TrueDBGridRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        private readonly TypeRoutingDefinition[] _definitions =
        {
            RerouteDesigner<C1TrueDBGridDesigner>("C1.Win.TrueDBGrid.Design.C1TrueDBGridDesigner")
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;
    }
}
