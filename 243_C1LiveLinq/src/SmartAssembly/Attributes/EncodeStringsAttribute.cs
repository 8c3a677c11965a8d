namespace SmartAssembly.Attributes
{
	using System;

	/// <summary>
	/// While applying obfuscation, SmartAssembly will add an encoding construct wherever there is a
	/// string assignment or a string comparison within the specified object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
	}
}
