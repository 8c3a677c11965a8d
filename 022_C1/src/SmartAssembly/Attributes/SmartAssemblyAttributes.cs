using System;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// Specifies that the obfuscation tool should not change the names (including namespaces) of the class or class member to which this attribute is applied.
	/// With SmartAssembly a smaller scope attribute overrides the scope of a larger scope attribute. 
	/// To totally exclude an item from being obfuscate make sure no [DoNotObfuscate] attribute is applied to it
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class |
	   AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property |
		AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
	sealed class DoNotObfuscateAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of DoNotObfuscateAttribute.
		/// </summary>
		public DoNotObfuscateAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that the obfuscation tool should not change the names (including namespaces) of the class or its members.
	/// With SmartAssembly a smaller scope attribute overrides the scope of a larger scope attribute. 
	/// To totally exclude an item from being obfuscate make sure no [DoNotObfuscate] attribute is applied to it
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Enum | AttributeTargets.Interface)]
	sealed class DoNotObfuscateTypeAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of DoNotObfuscateTypeAttribute.
		/// </summary>
		public DoNotObfuscateTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that the obfuscation tool should not prune or propagate renaming to the class or member to which this attribute is applied.
	/// This attribute has precedence over [DoNotObfuscate]
	/// With SmartAssembly a smaller scope attribute overrides the scope of a larger scope attribute. 
	/// To totally exclude an item from being obfuscate make sure no [DoNotObfuscate] attribute is applied to it
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | 
        AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | 
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | 
		AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	sealed class DoNotPruneAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of DoNotPruneAttribute.
		/// </summary>
		public DoNotPruneAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that the obfuscation tool should not prune or change renaming to the class or member to which this attribute is applied.
	/// This attribute has precedence over [DoNotObfuscateType]
	/// With SmartAssembly a smaller scope attribute overrides the scope of a larger scope attribute. 
	/// To totally exclude an item from being obfuscate make sure no [DoNotObfuscate] attribute is applied to it
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Enum | AttributeTargets.Interface)]
	sealed class DoNotPruneTypeAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of DoNotPruneTypeAttribute.
		/// </summary>
		public DoNotPruneTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that the obfuscation tool should not mark this type as sealed.
	/// This attribute is ignored if SmartAssembly Professional is being used.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Enum | AttributeTargets.Interface)]
	sealed class DoNotSealTypeAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of DoNotSealTypeAttribute.
		/// </summary>
		public DoNotSealTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that all try/catch blocks should catch the exception and send an error report for any exception.
	/// You can also exclude catch blocks caugth only specified exceptions. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ReportExceptionAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of ReportExceptionAttribute.
		/// </summary>
		public ReportExceptionAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that the obfuscation tool should protect this member against reverse engineering by using several advanced obfuscations techniques.
	/// This includes code and variables reordering, advanced control flow obfuscation and "dead code" injection.
	/// With SmartAssembly You can exclude specific methods from Control Flow Obfuscation by using [DoNotObfuscateControlFlow].
	/// Caution: This attribute can also make reading the obfuscated code harder in the SmartAssembly Report.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method )]
	sealed class ObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of ObfuscateControlFlowAttribute.
		/// </summary>
		public ObfuscateControlFlowAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that the obfuscation tool should not protect this member against reverse engineering by control flow obfuscation. 
	/// Use this atribute to exclude specific methods from Control Flow Obfuscation.
	/// With SmartAssembly a smaller scope attribute overrides the scope of a larger scope attribute. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of DoNotObfuscateControlFlowAttribute.
		/// </summary>
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}


	/// <summary>
	/// Specifies the new obfuscated name for an element (such as a field or class) during the obfuscation process.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | 
		AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
	sealed class ObfuscateToAttribute : Attribute
	{
		/// <summary>
		/// Specifies the new obfuscated name as a string.
		/// </summary>
		/// <param name="newName">New name of the element after obfuscation</param>
		public ObfuscateToAttribute(String newName)
		{
		}
	}

	/// <summary>
	/// Specifies the new obfuscated namespace for a class during the obfuscation process.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	sealed class ObfuscateNamespaceToAttribute : Attribute
	{
		/// <summary>
		/// Specifies the new obfuscated namespace as a string.
		/// </summary>
		/// <param name="newName">New namespace of the class after obfuscation</param>
		public ObfuscateNamespaceToAttribute(String newName)
		{
		}
	}

	/// <summary>
	/// This is the default behaviour of SmartAssembly.
	/// Specifies that the string values in your application should be encoded to avoid them being read in the file.
	/// With SmartAssembly small scope attributes override larger-scope attributes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Constructor | AttributeTargets.Method)]
	sealed class DoNotEncodeStringsAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of DoNotEncodeStringsAttribute.
		/// </summary>
		public DoNotEncodeStringsAttribute()
		{
		}
	}

	/// <summary>
	/// Specifies that all the string values in your application should be encoded to avoid them being read in the file.
	/// Post-Build SmartAssembly only attribute. 
	/// In the Post-Build step, this attribute is ignored unless the [DoNotEncodeStrings] attribute is applied to the assembly.
	/// <para>For maximum security make sure the [EncodeStrings] attribute is applied at the module scope, and can not be overriden by smaller scope attributes.</para>
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	sealed class EncodeStringsAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of EncodeStringsAttribute.
		/// </summary>
		public EncodeStringsAttribute()
		{
		}
	}

	/// <summary>
	/// This is the default behaviour of SmartAssembly. SmartAssembly will generate proxy methods in 
	/// the other namespace/classes. If this causes problem with pipeline virtuals that means marked by this attribute 
	/// so that its members are not generating proxy methods in the other namespace/classes.
	/// With SmartAssembly a smaller scope attribute overrides the scope of a larger scope attribute. 
	/// To totally exclude an item from being obfuscate make sure no [DoNotObfuscate] attribute is applied to it
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct |
		AttributeTargets.Constructor | AttributeTargets.Method)]
	sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of ExcludeFromMemberRefsProxyAttribute.
		/// </summary>
		public ExcludeFromMemberRefsProxyAttribute()
		{
		}
	}
}
