/*
 * Two exported routing providers map server-side type names to client-side types. The banded view
 * designer name maps to C1FlexGridBandedViewProxyDesigner, and the bands editor name maps to
 * FlexGridBandsEditor. The client design tools can then use these types when the server names
 * them.
 */
using System.Collections.Generic;
using System.Composition;
using C1.Win.FlexGrid.BandedView.Design.Client.Designers;
using C1.Win.FlexGrid.BandedView.Design.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.TypeRouting;

namespace C1.Win.FlexGrid.BandedView.Design.Client.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class C1DesignerRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        /// <summary>
        /// One definition per provider, built when the shared instance is created and returned as
        /// is by every GetDefinitions call.
        /// </summary>
        private readonly TypeRoutingDefinition[] _definitions =
        {
            RerouteDesigner<C1FlexGridBandedViewProxyDesigner>(
                "C1.Win.FlexGrid.BandedView.Design.C1FlexGridBandedViewDesigner")
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            return _definitions;
        }
    }

    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class C1EditorRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        private readonly TypeRoutingDefinition[] _definitions =
        {
            RerouteEditor<FlexGridBandsEditor>(
                "C1.Win.FlexGrid.BandedView.Design.FlexGridBandsEditor")
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            return _definitions;
        }
    }
}
