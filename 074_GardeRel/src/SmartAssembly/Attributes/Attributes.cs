using System;

namespace SmartAssembly.Attributes
{
	// Specify that the attributed type, method or field should not be renamed by the Renamer feature of SmartAssembly.
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module |
		AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
		AttributeTargets.Interface | AttributeTargets.Delegate)]
	internal sealed class DoNotObfuscateAttribute : Attribute
	{
	}


	// Specify that the attributed type should not be renamed by the Renamer feature of SmartAssembly.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Interface)]
	internal sealed class DoNotObfuscateTypeAttribute : Attribute
	{
	}


	// Specify that the attributed type, method or field should not be removed by the Obfuscator feature of SmartAssembly.
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module |
		AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
		AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	internal sealed class DoNotPruneAttribute : Attribute
	{
	}


	// Specify that the attributed type should not be removed by the Obfuscator feature of SmartAssembly.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Interface)]
	internal sealed class DoNotPruneTypeAttribute : Attribute
	{
	}


	// Specify that the attributed type should not be sealed by the Bloating Obfuscator feature of SmartAssembly.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Interface)]
	internal sealed class DoNotSealTypeAttribute : Attribute
	{
	}


	// Specify that SmartAssembly should report an exception thrown in the attributed method.
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
	}


	// Specify that SmartAssembly should obfuscate the control flow of the attributed method, type or type members using goto.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
	}


	// Specify that control flow obfuscaion should be not applied to the attributed method or type.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
	}


	// Specify the new name that SmartAssembly should use when renaming or obfuscating the attributed type, method or field.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
	internal sealed class ObfuscateToAttribute : Attribute
	{
		public ObfuscateToAttribute(string newName){}
	}


	// Specify the new namespace that SmartAssembly should use when obfuscating the attributed type.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
		AttributeTargets.Interface)]
	internal sealed class ObfuscateNamespaceToAttribute : Attribute
	{
		public ObfuscateNamespaceToAttribute(string newName){}
	}


	// Specify that SmartAssembly should not protect strings defined in the attributed type or method.
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module |
		AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotEncodeStringsAttribute : Attribute
	{
	}


	// Specify that SmartAssembly should protect strings defined in the attributed type or method.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
	}


	// Specify that member references to the attributed type, method or field should not be protected from renaming by the Renamer feature of SmartAssembly.
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module |
		AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
	{
	}
}
