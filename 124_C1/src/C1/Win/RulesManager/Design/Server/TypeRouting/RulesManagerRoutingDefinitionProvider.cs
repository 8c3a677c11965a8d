/*
 * Shared export that routes the designer type name
 * "C1.Win.RulesManager.Design.C1RulesManagerDesigner" to C1RulesManagerDesigner in this assembly.
 */
using System.Collections.Generic;
using System.Composition;
using C1.Win.RulesManager.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace C1.Win.RulesManager.Design.Server.TypeRouting
{
	/// <summary>
	/// This type reroutes the design-time surface to use the design-time assembly.
	/// </summary>
	[Shared]
	[ExportTypeRoutingDefinitionProvider]
	internal class RulesManagerRoutingDefinitionProvider : TypeRoutingDefinitionProvider
	{
		public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
		{
			return _definitions;
		}

		/// <summary>
		/// Built once per instance; GetDefinitions returns this same array on every call.
		/// </summary>
		private readonly TypeRoutingDefinition[] _definitions = new[]
		{
			RerouteDesigner<C1RulesManagerDesigner>("C1.Win.RulesManager.Design.C1RulesManagerDesigner")
		};
	}
}
