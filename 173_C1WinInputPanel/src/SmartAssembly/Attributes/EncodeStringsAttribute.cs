/*
 * Marker attribute without members, applicable to classes, structs, constructors and methods.
 */
namespace SmartAssembly.Attributes
{
	using System;

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct
		| AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
	}
}
