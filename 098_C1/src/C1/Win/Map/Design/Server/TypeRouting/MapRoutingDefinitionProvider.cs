using System.Collections.Generic;
using System.Composition;
using C1.Win.Map.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.Map.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    class MapRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        /// <summary>
        /// The string must match the designer type name the control declares. Otherwise the
        /// designer server never creates DalneRex for the map.
        /// </summary>
        private readonly TypeRoutingDefinition[] _definitions = new[]
        {
            RerouteDesigner<DalneRex>("C1.Win.Map.Design.DalneRex"),
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
            => _definitions;
    }
}
