/*
 * Declares four empty, sealed marker attributes that carry no data. Each is restricted only by its
 * AttributeUsage: the first applies to methods alone, and the other three apply to classes,
 * structs, constructors and methods.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct | AttributeTargets.Class)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
	}
}
