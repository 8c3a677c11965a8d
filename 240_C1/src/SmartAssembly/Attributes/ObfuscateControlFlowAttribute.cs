/*
 * Declares an empty internal marker attribute limited to classes, structs, constructors and
 * methods; it carries no data.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
		public ObfuscateControlFlowAttribute()
		{
		}
	}
}
