/*
 * Gives design-tools type routing one definition that maps a named editor type to the client-side
 * check-list item collection editor.
 */
using C1.Win.TreeView.Design.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.TypeRouting;
using System.Collections.Generic;
using System.Composition;

namespace C1.Win.TreeView.Design.Client.TypeRouting
{
  [Shared, ExportTypeRoutingDefinitionProvider]
  internal class C1EditorRoutingDefinitionProvider : TypeRoutingDefinitionProvider
  {
    /// <summary>
    /// The string is the editor type name to reroute to the generic argument.
    /// </summary>
    readonly TypeRoutingDefinition[] _definitions = new[]
    {
      RerouteEditor<C1CheckListItemCollectionEditor>("C1.Win.TreeView.Design.C1CheckListItemCollectionEditor"),
    };
    public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
    {
      // Returns the same array on each call.
      return _definitions;
    }
  }
}
