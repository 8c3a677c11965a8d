/*
 * Registers an exported provider that reroutes the designer type named in the string to the
 * server-side C1FlexGridBandedViewDesigner.
 */
using System.Collections.Generic;
using System.Composition;
using C1.Win.FlexGrid.BandedView.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.FlexGrid.BandedView.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class C1FlexGridBandedViewDesignerRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        /// <summary>
        /// Built once per instance; GetDefinitions returns this same array on every call.
        /// </summary>
        private readonly TypeRoutingDefinition[] _definitions =
        {
            RerouteDesigner<C1FlexGridBandedViewDesigner>("C1.Win.FlexGrid.BandedView.Design.C1FlexGridBandedViewDesigner")
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            return _definitions;
        }
    }
}
