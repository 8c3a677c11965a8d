/*
 * Supplies type-routing definitions that map the named designer types for the editor and the
 * ribbon to the designer classes declared here. The array is built once per provider instance and
 * returned as is on every call.
 */
using C1.Win.Editor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;
using System.Collections.Generic;
using System.Composition;

namespace C1.Win.Editor.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class EditorRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            return _definitions;
        }

        private readonly TypeRoutingDefinition[] _definitions =
        {
            RerouteDesigner<C1EditorDesigner>("C1.Win.Editor.Design.C1EditorDesigner"),
            RerouteDesigner<C1EditorRibbonDesigner>("C1.Win.Editor.Design.C1EditorRibbonDesigner")
        };
    }
}
