using System;

namespace SmartAssembly.Attributes
{
	// Attributes belonging to category Obfuscation
	// These attributes control the obfuscation

	/// <summary>
	/// Specifies not to obfuscate/rename an element.
	/// Applicable to assembly, module, class, struct, enum, method, field, interface and delegate.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class
		| AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field
		| AttributeTargets.Interface | AttributeTargets.Delegate)]
	internal sealed class DoNotObfuscateAttribute : Attribute
	{
	}


	/// <summary>
	/// Specifies not to obfuscate/rename a type and its members.
	/// Applicable to class, interface, struct and enum.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum
		| AttributeTargets.Interface)]
	internal sealed class DoNotObfuscateTypeAttribute : Attribute
	{
	}

	// Attributes belonging to category Pruning
	// These attributes control the pruning

	/// <summary>
	/// Specifies not to prune an element.
	/// Applicable to assembly, module, class, struct, enum, constructor, method, property, field, event, interface, parameter and delegate.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class
		| AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method
		| AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface
		| AttributeTargets.Parameter | AttributeTargets.Delegate)]
	internal sealed class DoNotPruneAttribute : Attribute
	{
	}


	/// <summary>
	/// Specifies not to prune a type and its members.
	/// Applicable to class, interface, struct and enum.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum
		| AttributeTargets.Interface)]
	internal sealed class DoNotPruneTypeAttribute : Attribute
	{
	}

	// Attributes belonging to category Removing sealed
	// These attributes control the removing of the keyword sealed

	/// <summary>
	/// Specifies that the keyword sealed shouldn't be removed for this class.
	/// Applicable to class, struct, enum and interface types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum
		| AttributeTargets.Interface)]
	internal sealed class DoNotSealTypeAttribute : Attribute
	{
	}

	// Attributes belonging to category Error handling
	// These attributes control the reporting of exceptions

	/// <summary>
	/// Specifies that all exceptions thrown from the decorated methods should be reported.
	/// Applicable to method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
	}


	// Attributes belonging to category Code obfuscation
	// These attributes control the obfuscation of the control flow in methods.

	/// <summary>
	/// Specifies that the methods of the type is an obfuscation candidate.
	/// Applicable to class, struct, constructor and method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor
		| AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
	}


	/// <summary>
	/// Specifies that the methods of the type is not an obfuscation candidate.
	/// Applicable to class, struct, constructor and method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor
		| AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
	}

	// Attributes belonging to category Renaming
	// These attributes control the renaming of an element

	/// <summary>
	/// Specifies the new name of the renamed element.
	/// Applicable to class, struct, enum, method, field and interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum
		| AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
	internal sealed class ObfuscateToAttribute : Attribute
	{
		/// <summary>
		/// <param name="newName">The new name of the renamed element.</param>
		/// </summary>
		public ObfuscateToAttribute(string newName)
		{
		}
	}


	/// <summary>
	/// Specifies the new namespace of the renamed type and its members.
	/// Applicable to class, struct, enum and interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum
		| AttributeTargets.Interface)]
	internal sealed class ObfuscateNamespaceToAttribute : Attribute
	{
		/// <summary>
		/// <param name="newName">The new namespace name.</param>
		/// </summary>
		public ObfuscateNamespaceToAttribute(string newName)
		{
		}
	}

	// Attributes belonging to category String encoding
	// These attributes control the encoding of an element

	/// <summary>
	/// Specifies not to encode the string constants in a type/method.
	/// Applicable to assembly, module, class, struct, constructor and method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class
		| AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotEncodeStringsAttribute : Attribute
	{
	}


	/// <summary>
	/// Specifies to encode the string constants in a type/method.
	/// Applicable to class, struct, constructor and method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor
		| AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
	}

	// Attributes belonging to category Members Reference Proxy
	// These attributes control the rerouting of methods/field references through a special stub

	/// <summary>
	/// Specifies not to redirect references to a method/field of the type/method through a special stub.
	/// When this attribute is applied to a type, it will have an effect only on references done from the same assembly
	/// as the type containing this attribute is defined.
	/// Applicable to assembly, module, class, struct, constructor and method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class
		| AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
	{
	}
}
