/*
 * Maps three designer type names, given as strings, to the server-side designer classes for the
 * editor control, the panel and the collection component. The array is built once per provider
 * instance and the same array is returned on each call.
 */
using System.Collections.Generic;
using C1.Win.ExpressionEditor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;
using System.Composition;

namespace C1.Win.ExpressionEditor.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class ExpressionEditorRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        private readonly TypeRoutingDefinition[] _definitions = new[] {
            RerouteDesigner<C1ExpressionEditorDesigner>("C1.Win.ExpressionEditor.Design.C1ExpressionEditorDesigner"),
            RerouteDesigner<C1ExpressionEditorPanelDesigner>("C1.Win.ExpressionEditor.Design.C1ExpressionEditorPanelDesigner"),
            RerouteDesigner<ExpressionEditorCollectionDesigner>("C1.Win.ExpressionEditor.Design.ExpressionEditorCollectionDesigner"),
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;
    }
}
