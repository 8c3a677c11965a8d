/*
 * Declares an empty marker attribute that can be applied only to methods.
 */
using System;

namespace SmartAssembly.Attributes;

[AttributeUsage(AttributeTargets.Method)]
internal sealed class ReportExceptionAttribute : Attribute
{
	public ReportExceptionAttribute()
	{
	}
}
