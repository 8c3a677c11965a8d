/*
 * Marker attribute without members, usable once on a struct, enum, class or interface.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
	internal sealed class DoNotObfuscateTypeAttribute : Attribute
	{
	}
}
