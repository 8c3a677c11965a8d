/*
 * Sealed, data-free marker attribute that only methods can carry.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ReportExceptionAttribute : Attribute
	{
		public ReportExceptionAttribute()
		{
		}
	}
}
