using System;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// Do not obfuscate this element.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
	internal sealed class DoNotObfuscateAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public DoNotObfuscateAttribute()
		{
		}
	}

	/// <summary>
	/// Do not obfuscate this type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class DoNotObfuscateTypeAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public DoNotObfuscateTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Do not remove this element.
	/// This attribute can be used on Assemblies/Modules, non private members of types, on the types themselves.
	/// If applied to a private element, it will have no effect (It will not prevent the element from being obfuscated or kept if unused).
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	internal sealed class DoNotPruneAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public DoNotPruneAttribute()
		{
		}
	}

	/// <summary>
	/// Do not remove this type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class DoNotPruneTypeAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public DoNotPruneTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Do not change this type to sealed, if possible.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class DoNotSealTypeAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public DoNotSealTypeAttribute()
		{
		}
	}

	/// <summary>
	/// Report exceptions happening in this method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public ReportExceptionAttribute()
		{
		}
	}

	/// <summary>
	/// Obfuscate the control flow in this element.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public ObfuscateControlFlowAttribute()
		{ }
	}

	/// <summary>
	/// Do not obfuscate the control flow in this element.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}

	/// <summary>
	/// Give a new name for this element when obfuscated.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
	internal sealed class ObfuscateToAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		/// <param name="newName">The new name to give to this element when obfuscated.</param>
		public ObfuscateToAttribute(string newName)
		{
		}
	}

	/// <summary>
	/// Give a new name for this namespace when obfuscated.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	internal sealed class ObfuscateNamespaceToAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		/// <param name="newName">The new name to give to this namespace when obfuscated.</param>
		public ObfuscateNamespaceToAttribute(string newName)
		{
		}
	}

	/// <summary>
	/// Do not encode strings in this element.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotEncodeStringsAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public DoNotEncodeStringsAttribute()
		{
		}
	}

	/// <summary>
	/// Encode strings in this element.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public EncodeStringsAttribute()
		{
		}
	}

	/// <summary>
	/// Exclude this assembly from members references proxying.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public ExcludeFromMemberRefsProxyAttribute()
		{
		}
	}
}
