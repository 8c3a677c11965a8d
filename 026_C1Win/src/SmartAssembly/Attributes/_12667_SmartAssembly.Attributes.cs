/*
 * Declares four sealed, parameterless attributes with no fields or properties, so applying one
 * conveys nothing beyond its presence on the target.
 */
using System;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// Valid only on methods.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : global::System.Attribute
	{
		public ReportExceptionAttribute()
		{
		}
	}
	/// <summary>
	/// This attribute and the next two accept the same targets: classes, structs, constructors and
	/// methods.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : global::System.Attribute
	{
		public ObfuscateControlFlowAttribute()
		{
		}
	}
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
	{
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : global::System.Attribute
	{
		public EncodeStringsAttribute()
		{
		}
	}
}
