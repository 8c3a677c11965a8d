/*
 * Maps designer type names to the designers in this assembly. The accordion designer name maps to
 * C1AccordionDesigner and the page designer name to C1AccordionPageDesigner. Because of [Shared],
 * one provider instance and its definitions array serve every request.
 */
using C1.Win.Accordion.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;
using System.Collections.Generic;
using System.Composition;

namespace C1.Win.Accordion.Design.Server.TypeRouting
{
    [Shared]
    [ExportTypeRoutingDefinitionProvider]
    internal class AccordionRoutingDefinitionProvider : TypeRoutingDefinitionProvider
    {
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions() => _definitions;

        private readonly TypeRoutingDefinition[] _definitions = new[]
        {
            RerouteDesigner<C1AccordionDesigner>("C1.Win.Accordion.Design.C1AccordionDesigner"),
            RerouteDesigner<C1AccordionPageDesigner>("C1.Win.Accordion.Design.C1AccordionPageDesigner")
        };
    }
}
