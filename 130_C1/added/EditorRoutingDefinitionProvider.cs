using System.Collections.Generic;
using System.Composition;
using C1.Win.ExpressionEditor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.ExpressionEditor.Design.Server.TypeRouting
{
    /// <summary>
    /// Reroutes the editor's designer while ExpressionEditorRoutingDefinitionProvider, which also names the
    /// designers of the panel and the editor collection (out of the build with the panel), stays out. Drop
    /// this file when that one joins.
    /// </summary>
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class EditorRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        private readonly TypeRoutingDefinition[] _definitions = new[] {
            RerouteDesigner<C1ExpressionEditorDesigner>("C1.Win.ExpressionEditor.Design.C1ExpressionEditorDesigner"),
        };

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;
    }
}
