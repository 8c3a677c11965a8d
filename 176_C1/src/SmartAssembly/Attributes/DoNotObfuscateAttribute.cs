/*
 * Declares marker attributes that carry no data: every constructor is empty, so each attribute
 * only records in metadata that it was applied to a target. The AttributeUsage lists set which
 * targets each one may be placed on. None of them sets AllowMultiple, so each may appear at most
 * once per target, and code reading them finds them by type alone.
 */
using System;

namespace SmartAssembly.Attributes
{

	/// <summary>
	/// Accepts the assembly, module, types, methods, properties, fields and delegates, but not
	/// constructors, events or parameters.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Method|AttributeTargets.Property|AttributeTargets.Field|AttributeTargets.Interface|AttributeTargets.Delegate)]
	internal sealed class DoNotObfuscateAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DoNotObfuscateAttribute()
		{
		}
	}

	/// <summary>
	/// Restricted to the four type kinds, unlike the wider attribute above.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class DoNotObfuscateTypeAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DoNotObfuscateTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Has the widest target list here, adding constructors, events and parameters to those of the
	/// first attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Property|AttributeTargets.Field|AttributeTargets.Event|AttributeTargets.Interface|AttributeTargets.Parameter|AttributeTargets.Delegate)]
	internal sealed class DoNotPruneAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DoNotPruneAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class DoNotPruneTypeAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DoNotPruneTypeAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class DoNotSealTypeAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DoNotSealTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Applies to methods only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ReportExceptionAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ObfuscateControlFlowAttribute()
		{
		}
	}

	/// <summary>
	/// Takes exactly the same four targets as the attribute above, so the two can appear together
	/// on one member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}

	/// <summary>
	/// The newName argument is kept in no field or property; its value remains only as the
	/// constructor argument recorded in the attribute's metadata where it is applied.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Method|AttributeTargets.Field|AttributeTargets.Interface)]
	internal sealed class ObfuscateToAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ObfuscateToAttribute(string newName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class ObfuscateNamespaceToAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ObfuscateNamespaceToAttribute(string newName)
		{
		}
	}

	/// <summary>
	/// Unlike its counterpart below, this one can also mark the assembly or a module.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class DoNotEncodeStringsAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DoNotEncodeStringsAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EncodeStringsAttribute()
		{
		}
	}

	/// <summary>
	/// Has the same six targets as the assembly-and-module string attribute above.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute:Attribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ExcludeFromMemberRefsProxyAttribute()
		{
		}
	}
}
