/*
 * Declares an empty internal marker attribute for assemblies, modules, classes, structs,
 * constructors and methods; it carries no data.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
	{
		public ExcludeFromMemberRefsProxyAttribute()
		{
		}
	}
}
