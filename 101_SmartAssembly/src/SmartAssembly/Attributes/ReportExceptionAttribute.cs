/*
 * Marker attribute without members, allowed only on methods and at most once.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
	}
}
