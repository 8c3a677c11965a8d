/*
 * Defines combinable flag options for comparing expressions, and a choice between reference and
 * content equality.
 */
using System;
using System.Linq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Expressions
{
	[Flags]
	[DoNotObfuscate]
	internal enum ExpressionComparisonOptions
	{
		None = 0x0,
		IgnoreOrder = 0x1,
		[DoNotObfuscate]
		ParametersByIndex = 0x2
	}

	internal enum ExpressionEqualityComparison
	{
		Reference,
		Content
	}
}
