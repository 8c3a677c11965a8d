/*
 * Sealed attribute with no data, usable on classes, structs, constructors and methods as a plain
 * marker.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}
}
