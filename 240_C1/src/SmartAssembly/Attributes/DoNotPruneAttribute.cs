/*
 * Declares an empty internal marker attribute whose usage list covers nearly every target,
 * parameters included, from assemblies to delegates. It carries no data and does nothing by
 * itself.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	internal sealed class DoNotPruneAttribute : Attribute
	{
		public DoNotPruneAttribute()
		{
		}
	}
}
