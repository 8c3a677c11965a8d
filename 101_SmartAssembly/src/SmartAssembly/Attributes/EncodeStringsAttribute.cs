/*
 * Empty marker attribute, allowed once on a method, constructor, struct or class.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
	}
}
