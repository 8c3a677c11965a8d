/*
 * Supplies the design tools with a single routing definition, which maps the designer type name
 * given as a string to the server-side C1CheckListDesigner.
 */
using C1.Win.TreeView.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;
using System.Collections.Generic;
using System.Composition;

namespace C1.Win.TreeView.Design.Server.TypeRouting;

[Shared]
[ExportTypeRoutingDefinitionProvider]
internal class TreeViewRoutingDefinitionProvider : TypeRoutingDefinitionProvider
{
    /// <summary>
    /// The array is built once for each provider instance, and GetDefinitions returns that same
    /// array on every call.
    /// </summary>
    private readonly TypeRoutingDefinition[] _definitions =
    {
        RerouteDesigner<C1CheckListDesigner>("C1.Win.TreeView.Design.C1CheckListDesigner")
    };

    public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;
}
