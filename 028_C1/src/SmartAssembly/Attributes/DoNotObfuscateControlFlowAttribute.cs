/*
 * Declares an empty, sealed marker attribute for methods, classes, constructors and structs; it
 * has no behavior of its own.
 */
using System;

namespace SmartAssembly.Attributes;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Struct)]
internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
{
	public DoNotObfuscateControlFlowAttribute()
	{
	}
}
