/*
 * Registers type routes so that designers requested under the two given full type names are served
 * by C1SizerDesigner and C1SizerLightDesigner here. The array is built once per provider instance,
 * and GetDefinitions returns that same array on each call.
 */
using C1.Win.Sizer.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;
using System.Collections.Generic;
using System.Composition;

namespace C1.Win.Sizer.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class SizerRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        /// <summary>
        /// Each string is paired with the type argument on its line, so adding a designer means
        /// adding both together.
        /// </summary>
        private readonly TypeRoutingDefinition[] _definitions = new[]{
            RerouteDesigner<C1SizerDesigner>("C1.Win.Sizer.Design.C1SizerDesigner"),
            RerouteDesigner<C1SizerLightDesigner>("C1.Win.Sizer.Design.C1SizerLightDesigner"),
        };
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            return _definitions;
        }
    }
}
