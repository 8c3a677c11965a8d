/*
 * Registers one routing definition that maps the designer type named in the string to the
 * server-side C1CalendarViewDesigner; the array is built once per provider instance and returned
 * on every call.
 */
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.Calendar.Design.Server.TypeRouting
{
    [System.Composition.Shared]
    [Microsoft.DotNet.DesignTools.TypeRouting.ExportTypeRoutingDefinitionProvider]
    internal class CalendarViewRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;

        private readonly TypeRoutingDefinition[] _definitions =
        {
            RerouteDesigner<C1.Win.Calendar.Design.Server.Designers.C1CalendarViewDesigner>("C1.Win.Calendar.Design.C1CalendarViewDesigner")
        };
    }
}
