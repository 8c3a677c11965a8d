/*
 * Tells the design-tools host to route the designer type named by the string to
 * C1TileControlDesigner in this server, returning the same one-entry array on every call.
 */
using System.Composition;
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.TypeRouting;
using C1.Win.Tile.Design.Server.Designers;

namespace C1.Win.Tile.Design.Server.TypeRouting
{
    [Shared, ExportTypeRoutingDefinitionProvider]
    internal class TileControlRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        private readonly TypeRoutingDefinition[] _definitions =
        new[]
        {
            RerouteDesigner<C1TileControlDesigner>("C1.Win.Tile.Design.C1TileControlDesigner"),
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            return _definitions;
        }
    }
}
