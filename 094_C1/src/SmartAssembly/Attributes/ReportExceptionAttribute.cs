/*
 * Defines a data-free marker attribute that may be applied to methods only.
 */
#nullable enable
#pragma warning disable 414

namespace SmartAssembly.Attributes;
[global::System.AttributeUsage(global::System.AttributeTargets.Method)]
internal sealed class ReportExceptionAttribute : global::System.Attribute
{
	public ReportExceptionAttribute()
	{
	}
}
