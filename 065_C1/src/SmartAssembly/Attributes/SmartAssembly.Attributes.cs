using System;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// The exceptions in the attributed method should be reported to developer.
	/// This attribute has been added by SmartAssembly Patcher.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the ReportException
		/// </summary>
		public ReportExceptionAttribute() {}
	}

	/// <summary>
	/// Control flow should be obfuscated in the attributed code. 
	/// This attribute has been added by SmartAssembly Patcher.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the ObfuscateControlFlow
		/// </summary>
		public ObfuscateControlFlowAttribute() {}
	}

	/// <summary>
	/// Control flow should not be obfuscated in the attributed code.
	/// This attribute has been added by SmartAssembly Patcher.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the DoNotObfuscateControlFlow
		/// </summary>
		public DoNotObfuscateControlFlowAttribute() {}
	}

	/// <summary>
	/// Strings should be encoded in the attributed code.
	/// This attribute has been added by SmartAssembly Patcher.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the EncodeStrings
		/// </summary>
		public EncodeStringsAttribute() {}
	}
}
