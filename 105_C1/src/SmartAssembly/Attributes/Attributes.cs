using System;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// Marks a method with this attribute; the class has no members, so only its presence on a
	/// method is read.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ReportExceptionAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:SmartAssembly.Attributes.ReportExceptionAttribute" /> class.
		/// </summary>
		public ReportExceptionAttribute()
		{
		}
	}

	/// <summary>Indicates that the control flow in the method, or all methods in a type, must be obfuscated.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Struct | AttributeTargets.Class)]
	sealed class ObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:SmartAssembly.Attributes.ObfuscateControlFlowAttribute" /> class.
		/// </summary>
		public ObfuscateControlFlowAttribute()
		{
		}
	}

	/// <summary>Indicates that the control flow in the method, or all methods in a type, must not be obfuscated.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Struct | AttributeTargets.Class)]
	sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:SmartAssembly.Attributes.DoNotObfuscateControlFlowAttribute" /> class.
		/// </summary>
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}

	/// <summary>
	/// Applies to methods, constructors, structs and classes; like the other markers here it
	/// carries no data, so only its presence counts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Struct | AttributeTargets.Class)]
	sealed class EncodeStringsAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:SmartAssembly.Attributes.EncodeStringsAttribute" /> class.
		/// </summary>
		public EncodeStringsAttribute()
		{
		}
	}
}
