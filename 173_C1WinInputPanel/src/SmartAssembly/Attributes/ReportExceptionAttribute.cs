/*
 * Marker attribute with no members that may be placed only on methods.
 */
namespace SmartAssembly.Attributes
{
	using System;

	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
	}
}
