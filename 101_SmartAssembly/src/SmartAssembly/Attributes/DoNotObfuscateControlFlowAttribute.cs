/*
 * Marker attribute without members, allowed at most once on a constructor, method, struct or
 * class.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
	}
}
