/*
 * Declares four sealed, internal attribute classes with no fields and only empty constructors.
 * They only mark code elements, so any effect comes from code that looks for them.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// This one is limited to methods. The other three also accept classes, structs and
	/// constructors.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
		public ReportExceptionAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
		public ObfuscateControlFlowAttribute()
		{
		}
	}

	/// <summary>
	/// This has the same targets as the previous attribute, and nothing here stops both from being
	/// applied to one element.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
		public EncodeStringsAttribute()
		{
		}
	}
}
