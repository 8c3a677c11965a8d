/*
 * Declares an empty internal marker attribute limited to type declarations: classes, structs,
 * enums and interfaces.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class DoNotSealTypeAttribute : Attribute
	{
		public DoNotSealTypeAttribute()
		{
		}
	}
}
