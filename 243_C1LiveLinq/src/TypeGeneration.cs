/*
 * Creates one run-only dynamic assembly with a single module when the type is first initialized.
 * It exposes that module through Module so code can emit types at runtime. Both names come from
 * DynamicAssemblyName.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

using SecurityHelper = C1.LiveLinq.Utils.SecurityHelper;
using LiveLinq = C1.LiveLinq;
using C1.LiveLinq.Utils;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	#pragma warning disable 1591

	[DoNotObfuscateType]
	internal class TypeGeneration
	{
		private const string DynamicAssemblyName = "LiveLinqDynamicCode";
		[DoNotObfuscate, DoNotPrune]
		public static ModuleBuilder Module
		{
			get { return _module; }
		}
		static AssemblyBuilder _asm = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(DynamicAssemblyName), AssemblyBuilderAccess.Run);
		static ModuleBuilder _module = _asm.DefineDynamicModule(DynamicAssemblyName);
	}

	#pragma warning restore 1591
}
