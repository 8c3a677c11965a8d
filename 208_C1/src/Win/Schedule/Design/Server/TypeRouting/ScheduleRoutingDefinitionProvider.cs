/*
 * Exports one shared type-routing provider that maps two designer type names to the server-side
 * C1ScheduleDesigner and C1CalendarDesigner classes. The array is built once, when the instance is
 * created, and GetDefinitions returns that same array on every call.
 */
using System.Collections.Generic;
using System.Composition;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.TypeRouting;
using C1.Win.Schedule.Design.Server.Designers;

#pragma warning disable
namespace C1.Win.Schedule.Design.Server.TypeRouting
{
	[Shared]
	[ExportTypeRoutingDefinitionProvider]
	internal class ScheduleRoutingDefinitionProvider : TypeRoutingDefinitionProvider
	{
		private readonly TypeRoutingDefinition[] _definitions = new TypeRoutingDefinition[]
		{
			RerouteDesigner<C1ScheduleDesigner>("C1.Win.Schedule.Design.C1ScheduleDesigner"),
			RerouteDesigner<C1CalendarDesigner>("C1.Win.Schedule.Design.C1CalendarDesigner"),
		};

        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
			return _definitions;
        }
    }
}
#pragma warning restore
