namespace SmartAssembly.Attributes
{
	using System;

	/// <summary>
	/// The code contained in a method or class with this attribute will not be altered
	/// with 'if' or 'switch' constructs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
	}
}
