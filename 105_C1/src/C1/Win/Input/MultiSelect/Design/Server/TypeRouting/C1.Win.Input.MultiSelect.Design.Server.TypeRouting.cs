/*
 * Registers through composition as a type-routing provider that maps the client-side designer type
 * names for the multi-select and tag editor controls to the server-side designer classes.
 */
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Input.MultiSelect.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;
using System.Collections.Generic;
using System.Composition;

namespace C1.Win.Input.MultiSelect.Design.Server.TypeRouting
{
    [Shared, ExportTypeRoutingDefinitionProvider]
    internal class AccordionRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        // routing between client types and designers
        private readonly TypeRoutingDefinition[] _definitions = new TypeRoutingDefinition[]
        {
	        RerouteDesigner<C1MultiSelectDesigner>("C1.Win.Input.MultiSelect.Design.C1MultiSelectDesigner"),
	        RerouteDesigner<C1TagEditorDesigner>("C1.Win.Input.MultiSelect.Design.C1TagEditorDesigner"),
        };

        /// <summary>
        /// Returns the same array on every call; its two mappings are created once per provider
        /// instance.
        /// </summary>
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            return _definitions;
        }
    }
}
