/*
 * Declares an empty internal marker attribute, allowed once on a constructor, method, class or
 * struct.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
		public EncodeStringsAttribute()
		{
		}
	}
}
