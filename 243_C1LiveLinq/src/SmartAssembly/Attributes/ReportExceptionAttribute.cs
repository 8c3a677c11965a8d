/*
 * Defines an empty attribute that can be applied only to methods.
 */
namespace SmartAssembly.Attributes
{
	using System;


	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
	}
}
