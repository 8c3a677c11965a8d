namespace SmartAssembly.Attributes
{
	using System;

	/// <summary>
	/// While applying the code obfuscation(the addition of unverifiable and protected
	/// constructs to the code), SmartAssembly will add 'if' and 'switch' constructs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
	}
}
