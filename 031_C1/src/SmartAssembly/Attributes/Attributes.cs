/*
 * Declares four sealed, internal marker attributes that carry no data; each has only a
 * parameterless constructor. AttributeUsage limits ReportException to methods, while the other
 * three may be placed on classes, structs, constructors and methods. Nothing in these types reads
 * them; they act only through their presence as metadata. The constructors are marked
 * DebuggerStepThrough so the debugger steps over them.
 */
namespace SmartAssembly.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : global::System.Attribute
	{
		[global::System.Diagnostics.DebuggerStepThrough]
		public ReportExceptionAttribute()
		{
		}
	}
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct
	 | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : global::System.Attribute
	{
		[global::System.Diagnostics.DebuggerStepThrough]
		public ObfuscateControlFlowAttribute()
		{
		}
	}
	/// <summary>
	/// Has the same target set as the attribute declared just above, so one member may carry both;
	/// nothing here orders or resolves the two.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct
	 | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
	{
		[global::System.Diagnostics.DebuggerStepThrough]
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct
	 | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : global::System.Attribute
	{
		[global::System.Diagnostics.DebuggerStepThrough]
		public EncodeStringsAttribute()
		{
		}
	}
}
