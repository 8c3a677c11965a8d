/*
 * Routes the designer type names given as strings to C1SplitContainerDesigner and
 * C1SplitterPanelDesigner here, for the design tools to use.
 */
using System.Collections.Generic;
using System.Composition;
using C1.Win.SplitContainer.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.SplitContainer.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class SplitContainerRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;

        /// <summary>
        /// Built once per provider instance, so GetDefinitions returns this same array on every
        /// call.
        /// </summary>
        readonly TypeRoutingDefinition[] _definitions =
        {
            RerouteDesigner<C1SplitContainerDesigner>("C1.Win.SplitContainer.Design.C1SplitContainerDesigner"),
            RerouteDesigner<C1SplitterPanelDesigner>("C1.Win.SplitContainer.Design.C1SplitterPanelDesigner"),
        };
    }
}
