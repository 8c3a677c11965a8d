/*
 * Declares four marker attributes with no members and a design-time type-routing provider. The
 * attributes carry no data, and their AttributeUsage sets where each may go: ReportException goes
 * only on methods, and the other three go on classes, structs, constructors and methods. The
 * provider is exported through ExportTypeRoutingDefinitionProvider, and Shared makes the
 * composition container hand out one instance. Its GetDefinitions answers with a fixed table that
 * maps two designer type names onto C1FontPickerDesigner and C1ColorPickerDesigner.
 */
namespace SmartAssembly.Attributes {
	[global::System.AttributeUsage(global::System.AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : global::System.Attribute {

		public ReportExceptionAttribute() { }
	}

	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : global::System.Attribute {

		public ObfuscateControlFlowAttribute() { }
	}

	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute {

		public DoNotObfuscateControlFlowAttribute() { }
	}

	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : global::System.Attribute {

		public EncodeStringsAttribute() { }
	}
}
namespace C1.Win.Input.Pickers.Design.Server.TypeRouting {
using System;
using System.Collections.Generic;

using System.Composition;
using System.Runtime.CompilerServices;

using C1.Win.Input.Pickers.Design.Server.Designers;

using Microsoft.DotNet.DesignTools.TypeRouting;

	[ExportTypeRoutingDefinitionProvider]
	[SharedAttribute]
	class PickersRoutingDefinitionProvider : TypeRoutingDefinitionProvider
	{
		public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
		{
			return _definitions;
		}

		/// <summary>
		/// Each entry pairs a designer type name with the local designer class that replaces it.
		/// GetDefinitions returns this same array on every call rather than a copy, so every caller
		/// shares one instance.
		/// </summary>
		private readonly TypeRoutingDefinition[] _definitions = new[] {
			TypeRoutingDefinitionProvider.RerouteDesigner<C1FontPickerDesigner>("C1.Win.Input.Pickers.Design.C1FontPickerDesigner"),
			TypeRoutingDefinitionProvider.RerouteDesigner<C1ColorPickerDesigner>("C1.Win.Input.Pickers.Design.C1ColorPickerDesigner"),
		};
	}
}
