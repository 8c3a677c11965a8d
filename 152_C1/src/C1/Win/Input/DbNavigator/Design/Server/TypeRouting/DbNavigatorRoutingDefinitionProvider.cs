/*
 * Exports a provider that returns one type routing definition. The definition maps the designer
 * type name given as a string onto the server-side navigator designer class.
 */
using System.Collections.Generic;

using Microsoft.DotNet.DesignTools.TypeRouting;
using System.Composition;
using C1.Win.Input.DbNavigator.Design.Server.Designers;

namespace C1.Win.Input.DbNavigator.Design.Server.TypeRouting
{
    /// <summary>
    /// Provides type routing definition for C1DbNavigator.
    /// </summary>
    [Shared, ExportTypeRoutingDefinitionProvider]
    internal class DbNavigatorRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;

        /// <summary>
        /// Built once per provider instance, and GetDefinitions returns this same array on every
        /// call.
        /// </summary>
        private readonly TypeRoutingDefinition[] _definitions = new[]
        {
            // Reroute C1DbNavigator designer.
            RerouteDesigner<C1DbNavigatorDesigner>("C1.Win.Input.DbNavigator.Design.C1DbNavigatorDesigner"),
        };
    }
}
