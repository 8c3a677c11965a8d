/*
 * Declares internal, sealed marker attributes that carry no data. Each has only an empty public
 * constructor and no fields or properties, so applying one adds nothing but its presence to the
 * target's metadata. Their AttributeUsage lists decide where each may be placed. None sets
 * AllowMultiple or Inherited, so the defaults apply: one use per target, inherited by derived
 * classes and overriding members.
 */
using System;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// Accepts assemblies, modules, types, methods, properties, fields and delegates, but not
	/// constructors, events, parameters or return values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
	internal sealed class DoNotObfuscateAttribute : Attribute
	{
		public DoNotObfuscateAttribute()
		{
		}
	}

	/// <summary>
	/// Narrower form of the attribute above, limited to classes, structs, enums and interfaces.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class DoNotObfuscateTypeAttribute : Attribute
	{
		public DoNotObfuscateTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Widest target list in this group: everything the first attribute accepts, plus constructors,
	/// events and parameters.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	internal sealed class DoNotPruneAttribute : Attribute
	{
		public DoNotPruneAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class DoNotPruneTypeAttribute : Attribute
	{
		public DoNotPruneTypeAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class DoNotSealTypeAttribute : Attribute
	{
		public DoNotSealTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Allowed on methods only, so constructors are excluded.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
		public ReportExceptionAttribute()
		{
		}
	}

	/// <summary>
	/// This attribute and the next one accept exactly the same targets, so the compiler allows both
	/// on one member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
		public ObfuscateControlFlowAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
	internal sealed class ObfuscateToAttribute : Attribute
	{
		public ObfuscateToAttribute(string newName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class ObfuscateNamespaceToAttribute : Attribute
	{
		public ObfuscateNamespaceToAttribute(string newName)
		{
		}
	}

	/// <summary>
	/// Same targets as the attribute that follows it, plus assemblies and modules.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotEncodeStringsAttribute : Attribute
	{
		public DoNotEncodeStringsAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
		public EncodeStringsAttribute()
		{
		}
	}

	/// <summary>
	/// Accepts assemblies, modules, classes, structs, constructors and methods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
	{
		public ExcludeFromMemberRefsProxyAttribute()
		{
		}
	}
}
